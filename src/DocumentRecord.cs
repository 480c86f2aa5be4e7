using System;

/// <summary>
/// One recent action on a document as uploaded by the document report.
/// </summary>
internal sealed class DocumentRecord
{
    public DateTime DatumCas { get; set; }
    public string Popis { get; set; }
    public string Uzivatel { get; set; }
    public int TypSeznamu { get; set; }
    public int TypAkce { get; set; }
    public int DokladID { get; set; }
    public int DokladYear { get; set; }
    public decimal Cena { get; set; }
    public string DokladZkratka { get; set; }
}
