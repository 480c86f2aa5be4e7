using System;
using System.Data;

internal sealed partial class ReportController
{
    /// <summary>
    /// The engine's view of open documents (receivables) that the loads read.
    /// </summary>
    private const string OpenDocuments = "Pohledavky";

    private string m_ErrorMessage;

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
        return m_ErrorMessage;
    }

    /// <summary>
    /// The receivables that LoadReceivables loaded.
    /// </summary>
    public DataTable bpk()
    {
        return m_SumaDPHTab;
    }

    public bool HasReceivablesData()
    {
        return !m_SumaDPHIsNull;
    }

    public bool GetShowZeroBalances()
    {
        return m_ZuctOrg;
    }

    public DateTime GetReceivablesDate()
    {
        return m_SumaDPHSp;
    }

    public decimal GetReceivablesMinimum()
    {
        return m_SumaDPHUhr;
    }

    /// <summary>
    /// Loads the open documents as of the date (today for DateTime.MinValue) whose amount owed is
    /// at least the minimum; documents with nothing owed only when zero balances are shown.
    /// </summary>
    public bool LoadReceivables(bool showZeroBalances, DateTime date, decimal minimum)
    {
        DataTable documents = LoadOpenDocuments(date, minimum, showZeroBalances, false);
        if (documents == null)
        {
            return false;
        }
        m_SumaDPHTab = documents;
        m_SumaDPHIsNull = false;
        m_ZuctOrg = showZeroBalances;
        m_SumaDPHSp = date;
        m_SumaDPHUhr = minimum;
        return true;
    }

    /// <summary>
    /// The documents that LoadAging loaded, for the aging and the reminder reports.
    /// </summary>
    public DataTable bpn()
    {
        return m_VazbyTab;
    }

    public bool HasAgingData()
    {
        return !m_VazbyIsNull;
    }

    public bool GetAgingFlag()
    {
        return m_Parovani;
    }

    public DateTime GetAgingDate()
    {
        return m_CenoveVazbyDatum;
    }

    public decimal GetAgingThreshold()
    {
        return m_SumaUhr;
    }

    /// <summary>
    /// Loads the open documents as of the date (today for DateTime.MinValue) whose amount owed is
    /// above zero and at least the threshold; with skipSent, documents already reminded are left
    /// out. The aging report reads the same values under its own column names as well.
    /// </summary>
    public bool LoadAging(bool skipSent, DateTime date, decimal threshold)
    {
        DataTable documents = LoadOpenDocuments(date, threshold, false, skipSent);
        if (documents == null)
        {
            return false;
        }
        documents.Columns.Add(StringResources.acq(-798624007), typeof(DateTime), "PotrebaRozhodnoutDatum");
        documents.Columns.Add(StringResources.acq(-798624009), typeof(int), "OznaceniZadostiFormat");
        documents.Columns.Add(StringResources.acq(-798623982), typeof(bool), "PrimarniNabidkaMS");
        documents.Columns.Add(StringResources.acq(-798623944), typeof(bool), "BankSpojeniOverenoIS");
        documents.Columns.Add(StringResources.acq(-798623957), typeof(int), "PrijemceNazev");
        documents.Columns.Add(StringResources.acq(-798623294), typeof(string), "NazevFirmy");
        documents.Columns.Add(StringResources.acq(-798623868), typeof(decimal), "BankSpojeniCastkaPlatby_DM");
        m_VazbyTab = documents;
        m_VazbyIsNull = false;
        m_Parovani = skipSent;
        m_CenoveVazbyDatum = date;
        m_SumaUhr = threshold;
        return true;
    }

    /// <summary>
    /// The engine's open documents issued by the date, each with its days overdue as of that
    /// date (negative before its due date); null, with the error message set, when the engine
    /// fails.
    /// </summary>
    private DataTable LoadOpenDocuments(DateTime date, decimal minimum, bool keepZeroBalances, bool skipSent)
    {
        DateTime asOf = date == DateTime.MinValue ? DateTime.Now.Date : date.Date;
        DataTable documents;
        try
        {
            documents = QueryExecutor.yh(m_Provider.bri().bsn(), OpenDocuments, null, null, null, 0, -1, true);
        }
        catch (InvalidOperationException e)
        {
            m_ErrorMessage = e.Message;
            return null;
        }
        documents.Columns.Add("OznaceniZadostiFormat", typeof(int));
        foreach (DataRow document in documents.Select())
        {
            decimal owed = (decimal)document["BankSpojeniCastkaPlatby_DM"];
            if ((DateTime)document["DatumVystaveni"] > asOf || owed < minimum || (owed == 0 && !keepZeroBalances) || (skipSent && (bool)document["UpominkaOdeslana"]))
            {
                documents.Rows.Remove(document);
                continue;
            }
            document["OznaceniZadostiFormat"] = (asOf - ((DateTime)document["PotrebaRozhodnoutDatum"]).Date).Days;
        }
        documents.AcceptChanges();
        return documents;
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
