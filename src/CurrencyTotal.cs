/// <summary>
/// Ledger totals of one currency: the first pass, the second pass and both together.
/// </summary>
internal sealed class CurrencyTotal
{
    public string Mena { get; set; }
    public decimal CastkaUcet { get; set; }
    public decimal CastkaHotovost { get; set; }
    public decimal CastkaCelkem { get; set; }
}
