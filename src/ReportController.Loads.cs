using System;
using System.Data;
using System.Globalization;

internal sealed partial class ReportController
{
    /// <summary>
    /// The engine's view of open documents (receivables) that the loads read.
    /// </summary>
    private const string OpenDocuments = "Pohledavky";

    /// <summary>
    /// The engine's view of documents that LoadPeriod reads.
    /// </summary>
    private const string PeriodDocuments = "Doklady";

    private string m_ErrorMessage;
    private int m_PeriodUnit;
    private int m_PeriodYear;

    private void SetProvider(AppContext goSite)
    {
        m_Provider = goSite;
    }

    /// <summary>
    /// Nothing is loaded yet, so no reuse check can pass.
    /// </summary>
    private void ResetLoads()
    {
        m_PeriodIsNull = true;
        m_AgingIsNull = true;
        m_ReceivablesIsNull = true;
        m_CenoveVazbyIsNull = true;
    }

    public string GetErrorMessage()
    {
        return m_ErrorMessage;
    }

    /// <summary>
    /// The receivables that LoadReceivables loaded.
    /// </summary>
    public DataTable GetReceivables()
    {
        return m_ReceivablesTab;
    }

    public bool HasReceivablesData()
    {
        return !m_ReceivablesIsNull;
    }

    public bool GetShowZeroBalances()
    {
        return m_ShowZeroBalances;
    }

    public DateTime GetReceivablesDate()
    {
        return m_ReceivablesDate;
    }

    public decimal GetReceivablesMinimum()
    {
        return m_ReceivablesMinimum;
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
        m_ReceivablesTab = documents;
        m_ReceivablesIsNull = false;
        m_ShowZeroBalances = showZeroBalances;
        m_ReceivablesDate = date;
        m_ReceivablesMinimum = minimum;
        return true;
    }

    /// <summary>
    /// The documents that LoadAging loaded, for the aging and the reminder reports.
    /// </summary>
    public DataTable GetAgingDocuments()
    {
        return m_AgingTab;
    }

    public bool HasAgingData()
    {
        return !m_AgingIsNull;
    }

    public bool GetAgingSkipSent()
    {
        return m_AgingSkipSent;
    }

    public DateTime GetAgingDate()
    {
        return m_AgingDate;
    }

    public decimal GetAgingThreshold()
    {
        return m_AgingThreshold;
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
        m_AgingTab = documents;
        m_AgingIsNull = false;
        m_AgingSkipSent = skipSent;
        m_AgingDate = date;
        m_AgingThreshold = threshold;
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
            documents = QueryExecutor.QueryTable(m_Provider.GetEngineSession().GetChannel(), OpenDocuments, null, null, null, 0, -1, true);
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
        return !m_PeriodIsNull;
    }

    public int GetPeriodUnit()
    {
        return m_PeriodUnit;
    }

    public int GetPeriodYear()
    {
        return m_PeriodYear;
    }

    public DateTime GetPeriodStart()
    {
        return m_PeriodStart;
    }

    public DateTime GetPeriodEnd()
    {
        return m_PeriodEnd;
    }

    /// <summary>
    /// The documents that LoadPeriod loaded, each with the label of its unit's period in Obdobi.
    /// </summary>
    public DataTable GetPeriodDocuments()
    {
        return m_PeriodTab;
    }

    /// <summary>
    /// Loads the engine's documents dated from start to end, in date order, and labels each with
    /// the period of the unit that it falls in. The offset is already in start and end.
    /// </summary>
    public bool LoadPeriod(DateTime start, DateTime end, int unit, int year, int offset)
    {
        DataTable documents;
        QueryParameters byDate = new QueryParameters();
        byDate.Add("Datum", ParameterKind.Ascending);
        try
        {
            documents = QueryExecutor.QueryTable(m_Provider.GetEngineSession().GetChannel(), PeriodDocuments, null, null, byDate, 0, -1, true);
        }
        catch (InvalidOperationException e)
        {
            m_ErrorMessage = e.Message;
            return false;
        }
        documents.Columns.Add("Obdobi", typeof(string));
        foreach (DataRow document in documents.Select())
        {
            DateTime date = (DateTime)document["Datum"];
            if (date < start || date > end)
            {
                documents.Rows.Remove(document);
                continue;
            }
            document["Obdobi"] = GetUnitLabel(date, unit);
        }
        documents.AcceptChanges();
        m_PeriodTab = documents;
        m_PeriodIsNull = false;
        m_PeriodStart = start;
        m_PeriodEnd = end;
        m_PeriodUnit = unit;
        m_PeriodYear = year;
        m_PocetDokladu = documents.Rows.Count;
        return true;
    }

    /// <summary>
    /// How many months a period of the unit has: 1 a month, 2 a quarter, 3 a year; 0 for any
    /// other unit.
    /// </summary>
    public static int GetUnitMonths(int unit)
    {
        switch (unit)
        {
            case 1: return 1;
            case 2: return 3;
            case 3: return 12;
            default: return 0;
        }
    }

    /// <summary>
    /// The first day of the unit's period that holds the date.
    /// </summary>
    public static DateTime GetUnitStart(DateTime date, int unit)
    {
        int months = GetUnitMonths(unit);
        return new DateTime(date.Year, (date.Month - 1) / months * months + 1, 1);
    }

    /// <summary>
    /// The label of the unit's period that holds the date: 2026-03, 2026/Q1 or 2026.
    /// </summary>
    private static string GetUnitLabel(DateTime date, int unit)
    {
        switch (unit)
        {
            case 1: return date.ToString("yyyy-MM", CultureInfo.InvariantCulture);
            case 2: return string.Format(CultureInfo.InvariantCulture, "{0}/Q{1}", date.Year, (date.Month + 2) / 3);
            default: return date.Year.ToString(CultureInfo.InvariantCulture);
        }
    }
}
