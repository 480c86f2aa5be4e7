/// <summary>
/// Holds one payment line as two strings, a decimal Castka and a string Mena. The properties only
/// read and write their backing fields with no checks, so null strings and any amount are stored as
/// given.
/// </summary>
internal sealed class PaymentItem2
{
    #region Variables

    private string m_WofoVoucherMailZkratka;
    private string m_WofoVoucherMailPopis;
    private decimal m_WofoVoucherMailCastka;
    private string m_WofoVoucherMailMena;

    #endregion

    #region Vlastnosti

    public string Zkratka
    {
        get { return m_WofoVoucherMailZkratka; }
        set { m_WofoVoucherMailZkratka = value; }
    }

    public string Popis
    {
        get { return m_WofoVoucherMailPopis; }
        set { m_WofoVoucherMailPopis = value; }
    }

    public decimal Castka
    {
        get { return m_WofoVoucherMailCastka; }
        set { m_WofoVoucherMailCastka = value; }
    }

    public string Mena
    {
        get { return m_WofoVoucherMailMena; }
        set { m_WofoVoucherMailMena = value; }
    }

    #endregion
}
