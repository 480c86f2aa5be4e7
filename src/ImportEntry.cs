/// <summary>
/// The documents of one period of the unit in the Import report: its order, label, count and sum.
/// </summary>
internal sealed class ImportEntry
{
    public int Poradi { get; set; }
    public string Obdobi { get; set; }
    public int PocetDokladu { get; set; }
    public decimal Castka { get; set; }
}
