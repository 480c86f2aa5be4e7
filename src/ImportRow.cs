using System;

/// <summary>
/// One document of the Import report: its date, number, text, list type, amount and currency.
/// </summary>
internal sealed class ImportRow
{
    public DateTime Datum { get; set; }
    public string Cislo { get; set; }
    public string Popis { get; set; }
    public int TypSeznamu { get; set; }
    public decimal Castka { get; set; }
    public string Mena { get; set; }
}
