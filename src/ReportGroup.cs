/// <summary>
/// Costs, revenues and profit of one group of the profit report.
/// </summary>
internal sealed class ReportGroup
{
    public int ID { get; set; }
    public int ParentID { get; set; }
    public int Poradi { get; set; }
    public string Nazev { get; set; }
    public decimal Naklady { get; set; }
    public decimal Vynosy { get; set; }
    public decimal Zisk { get; set; }
}
