/// <summary>
/// A plain data holder for one group.
/// </summary>
internal sealed class InvoiceGroup
{
    #region Variables

    /// <summary>
    /// Each field backs one property below with no checks, so negatives, a zero count and a null
    /// name are stored as given.
    /// </summary>
    private int m_WofoVoucherIndexParentID;

    private int m_WofoVoucherIndexPoradi;

    private string m_WofoVoucherIndexNazev;

    private decimal m_WofoVoucherIndexZbyvaUhradit;

    private int m_WofoVoucherIndexDnuPoSplatnaMax;

    private int m_WofoVoucherIndexPocetDokladu;

    #endregion

    #region Vlastnosti

    /// <summary>
    /// Plain get/set pairs: nothing here computes a total or a count, so the caller must fill them
    /// in.
    /// </summary>
    public int ParentID
    {
        get { return m_WofoVoucherIndexParentID; }
        set { m_WofoVoucherIndexParentID = value; }
    }

    public int Poradi
    {
        get { return m_WofoVoucherIndexPoradi; }
        set { m_WofoVoucherIndexPoradi = value; }
    }

    public string Nazev
    {
        get { return m_WofoVoucherIndexNazev; }
        set { m_WofoVoucherIndexNazev = value; }
    }

    /// <summary>
    /// This property's name and DnuPoSplatMax do not match their fields' suffixes, so search by
    /// property name when tracing uses. The decimal type keeps the sum exact.
    /// </summary>
    public decimal ZbyvaUhraditCelkem_DM
    {
        get { return m_WofoVoucherIndexZbyvaUhradit; }
        set { m_WofoVoucherIndexZbyvaUhradit = value; }
    }

    public int DnuPoSplatMax
    {
        get { return m_WofoVoucherIndexDnuPoSplatnaMax; }
        set { m_WofoVoucherIndexDnuPoSplatnaMax = value; }
    }

    public int PocetDokladu
    {
        get { return m_WofoVoucherIndexPocetDokladu; }
        set { m_WofoVoucherIndexPocetDokladu = value; }
    }

    #endregion
}
