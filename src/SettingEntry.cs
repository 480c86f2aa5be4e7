/// <summary>
/// The documents of one period of the unit in the Settings report: its order, label, count and
/// sum.
/// </summary>
internal sealed class SettingEntry
{
    public int Poradi { get; set; }
    public string Obdobi { get; set; }
    public int PocetDokladu { get; set; }
    public decimal Castka { get; set; }
}
