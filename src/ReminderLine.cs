using System;

/// <summary>
/// One document of the reminder list as uploaded.
/// </summary>
internal sealed class ReminderLine
{
    public int Poradi { get; set; }
    public string NazevFirmy { get; set; }
    public string PopisDokladu { get; set; }
    public DateTime Splatno { get; set; }
    public string VS { get; set; }
    public string CisloUctu { get; set; }
    public decimal Castka { get; set; }
    public string Mena { get; set; }
}
