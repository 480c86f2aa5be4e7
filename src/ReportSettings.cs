/*
 * Holds per-organisation report settings: the context, organisation id, a title, six bool flags,
 * and unit and year integers. The constructor stores the context and then the organisation id.
 */
using System;

internal sealed partial class ReportSettings
{
    #region Variables

    private AppContext m_WofoVoucherServiceSite;

    private string m_WofoVoucherServiceOrgID;
    private string m_WofoVoucherServiceTitle;
    private bool m_WofoVoucherServiceJVP;
    private bool m_WofoVoucherServiceIV;
    private bool m_WofoVoucherServiceLpp;
    private bool m_WofoVoucherServiceDop;
    private bool m_WofoVoucherServiceRvp;
    private bool m_WofoVoucherServicePp;
    private int m_WofoVoucherServiceUnit;
    private int m_WofoVoucherServiceYear;

    #endregion

    #region Konstruktor

    /// <summary>
    /// SetSite takes the context and SetOrgID the organisation whose settings are read.
    /// </summary>
    public ReportSettings(AppContext goSite, string orgID)
    {
        SetSite(goSite); SetOrgID(orgID);
    }

    #endregion
}
