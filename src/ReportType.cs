/// <summary>
/// The report that one sync run builds, as stored in the organisation's settings; 0 builds none.
/// </summary>
internal enum ReportType
{
    Import = 1,
    Profit = 2,
    Settings = 3,
    Receivables = 4,
    Aging = 5,
    Reminders = 6,
    Ledger = 7,
    Documents = 8,
    Sales = 9,
    Generated = 10,
    Invoices = 11
}
