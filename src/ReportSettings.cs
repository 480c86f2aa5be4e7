using System;

internal sealed partial class ReportSettings
{
    #region Variables

    private AppContext m_WofoVoucherServiceSite;

    private string m_WofoVoucherServiceFilter;
    private string m_WofoVoucherServiceTokenKey;
    private bool m_WofoVoucherServiceJVP;
    private bool m_WofoVoucherServiceIV;
    private bool m_WofoVoucherServiceLpp;
    private bool m_WofoVoucherServiceDop;
    private bool m_WofoVoucherServiceRvp;
    private bool m_WofoVoucherServicePp;
    private int m_WofoVoucherServiceCasyAsk_Tik;
    private int m_WofoVoucherServiceCasOdes;

    #endregion

    #region Konstruktor

    /// <summary>
    /// SetSite is called twice: once with the context, once with the filter string.
    /// </summary>
    public ReportSettings(AppContext goSite, string strFilter)
    {
        SetSite(goSite); SetOrgID(strFilter);
    }

    #endregion
}
