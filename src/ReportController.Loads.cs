using System;
using System.Data;

internal sealed partial class ReportController
{
    private void auq(AppContext goSite)
    {
        m_Provider = goSite;
    }

    /// <summary>
    /// Nothing is loaded yet, so no reuse check can pass.
    /// </summary>
    private void bpi()
    {
        m_DetailIsNull = true;
        m_VazbyIsNull = true;
        m_SumaDPHIsNull = true;
        m_CenoveVazbyIsNull = true;
    }

    public string GetErrorMessage()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public DataTable bpk()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public bool HasReceivablesData()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public bool GetShowZeroBalances()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public DateTime GetReceivablesDate()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public decimal GetReceivablesMinimum()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public bool LoadReceivables(bool showZeroBalances, DateTime date, decimal minimum)
    {
        throw new NotImplementedException("ReportController loads");
    }

    public DataTable bpn()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public bool HasAgingData()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public bool GetAgingFlag()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public DateTime GetAgingDate()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public decimal GetAgingThreshold()
    {
        throw new NotImplementedException("ReportController loads");
    }

    public bool LoadAging(bool flag, DateTime date, decimal threshold)
    {
        throw new NotImplementedException("ReportController loads");
    }

    public bool HasPeriodData()
    {
        throw new NotImplementedException("ReportController period");
    }

    public int GetPeriodUnit()
    {
        throw new NotImplementedException("ReportController period");
    }

    public int GetPeriodYear()
    {
        throw new NotImplementedException("ReportController period");
    }

    public DateTime GetPeriodStart()
    {
        throw new NotImplementedException("ReportController period");
    }

    public DateTime GetPeriodEnd()
    {
        throw new NotImplementedException("ReportController period");
    }

    public bool LoadPeriod(DateTime start, DateTime end, int unit, int year, int offset)
    {
        throw new NotImplementedException("ReportController period");
    }
}
