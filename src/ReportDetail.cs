/// <summary>
/// One formula line of the profit report under its group.
/// </summary>
internal sealed class ReportDetail
{
    public int ParentID { get; set; }
    public int Poradi { get; set; }
    public string Nazev { get; set; }
    public decimal Castka { get; set; }
}
