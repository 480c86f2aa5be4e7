using System;
using System.Collections.Generic;

internal sealed partial class ReportSettings
{
    private void axg(AppContext goSite)
    {
        m_WofoVoucherServiceSite = goSite;
    }

    private void axg(string strFilter)
    {
        m_WofoVoucherServiceFilter = strFilter;
    }

    public bool LoadSettings()
    {
        throw new NotImplementedException("ReportSettings");
    }

    public string GetErrorMessage()
    {
        throw new NotImplementedException("ReportSettings");
    }

    public string GetTitle()
    {
        throw new NotImplementedException("ReportSettings");
    }

    public string GetDescription()
    {
        throw new NotImplementedException("ReportSettings");
    }

    public int GetUnit()
    {
        throw new NotImplementedException("ReportSettings");
    }

    public int GetYear()
    {
        throw new NotImplementedException("ReportSettings");
    }

    public void GetPeriod(out DateTime start, out DateTime end)
    {
        throw new NotImplementedException("ReportSettings");
    }

    public bool BuildReport(ReportController controller, out List<SettingRow> rows, out List<SettingEntry> entries)
    {
        throw new NotImplementedException("ReportSettings");
    }
}
