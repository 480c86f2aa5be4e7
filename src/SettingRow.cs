using System;

/// <summary>
/// One document of the Settings report: its date, number, text, kind, amount and currency.
/// </summary>
internal sealed class SettingRow
{
    public DateTime Datum { get; set; }
    public string Cislo { get; set; }
    public string Popis { get; set; }
    public string Druh { get; set; }
    public decimal Castka { get; set; }
    public string Mena { get; set; }
}
