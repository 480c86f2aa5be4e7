/// <summary>
/// The documents of one list type in the Import report: count and sum.
/// </summary>
internal sealed class ImportTotal
{
    public int TypSeznamu { get; set; }
    public int PocetDokladu { get; set; }
    public decimal Castka { get; set; }
}
