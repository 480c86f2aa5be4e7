/// <summary>
/// The document lists that the document report reads.
/// </summary>
internal enum DocumentKind
{
    IssuedInvoice = 1,
    ReceivedInvoice = 2,
    Advance = 3,
    CreditNote = 4,
    Order = 5,
    Transfer = 6,
    CashDocument = 7
}
