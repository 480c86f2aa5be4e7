/*
 * Builds an aging summary of documents for one organization. LoadSettings reads the filter
 * settings once through an ApiClient. BuildAgingReport then walks the controller's aging
 * documents, filters them by those settings, and sums a document amount per debtor and per band of
 * a day count (30 or less, 31–90, over 90) in two in-memory DataTables. The results come out as
 * two PaymentItem records, one for the bands and one for the largest debtors, plus InvoiceGroup
 * lines linked to them by ParentID. BuildSummaryMessage separately queries the engine session for
 * the current period and formats one value into a message. Call LoadSettings before
 * BuildAgingReport, since the filters read the fields it fills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

internal sealed class AgingReport
{
    /// <summary>
    /// Supplies the engine session used by BuildSummaryMessage and the cancel flag checked in
    /// BuildAgingReport.
    /// </summary>
    private AppContext context;

    private string orgID;

    private string errorMessage;

    private bool includeNotDue;

    private bool includeInactive;

    private bool includeDisputed;

    /// <summary>
    /// Documents whose positive day count is at or below this value are skipped; zero or less turns
    /// that filter off.
    /// </summary>
    private int daysLimit;

    private decimal threshold;

    private bool isEnabled;

    private DateTime reportDate;

    /// <summary>
    /// Caps how many debtor lines BuildAgingReport emits under the second record.
    /// </summary>
    private int topDebtorCount;

    /// <summary>
    /// Only stores the two values; the filter fields keep their type defaults (false and 0) until
    /// LoadSettings runs.
    /// </summary>
    public AgingReport(AppContext context, string orgID)
    {
        SetContext(context);
        SetOrgID(orgID);
    }

    public AppContext GetContext()
    {
        return this.context;
    }

    public void SetContext(AppContext value)
    {
        this.context = value;
    }

    public string GetOrgID()
    {
        return this.orgID;
    }

    public void SetOrgID(string value)
    {
        this.orgID = value;
    }

    public string GetErrorMessage()
    {
        return this.errorMessage;
    }

    private void SetErrorMessage(string value)
    {
        this.errorMessage = value;
    }

    public bool GetIncludeNotDue()
    {
        return this.includeNotDue;
    }

    public void SetIncludeNotDue(bool value)
    {
        this.includeNotDue = value;
    }

    public bool GetIncludeInactive()
    {
        return this.includeInactive;
    }

    public void SetIncludeInactive(bool value)
    {
        this.includeInactive = value;
    }

    public bool GetIncludeDisputed()
    {
        return this.includeDisputed;
    }

    public void SetIncludeDisputed(bool value)
    {
        this.includeDisputed = value;
    }

    public int GetDaysLimit()
    {
        return this.daysLimit;
    }

    public void SetDaysLimit(int value)
    {
        this.daysLimit = value;
    }

    public decimal GetThreshold()
    {
        return this.threshold;
    }

    public void SetThreshold(decimal value)
    {
        this.threshold = value;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public DateTime GetReportDate()
    {
        return this.reportDate;
    }

    public void SetReportDate(DateTime value)
    {
        this.reportDate = value;
    }

    public int GetTopDebtorCount()
    {
        return this.topDebtorCount;
    }

    public void SetTopDebtorCount(int value)
    {
        this.topDebtorCount = value;
    }

    /// <summary>
    /// Reads every setting from one section through a single ApiClient and releases it with Close
    /// afterwards. Each read supplies a default for when the setting is absent. Always returns
    /// true.
    /// </summary>
    public bool LoadSettings()
    {
        ApiClient apiClient = new ApiClient(this.GetOrgID(), false);
        this.SetIncludeNotDue(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622890), false));
        this.SetIncludeInactive(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622867), true));
        this.SetIncludeDisputed(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622826), false));
        this.SetDaysLimit(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622787), 0));
        // The stored value and its default are strings, converted with the invariant culture so a
        // decimal point parses the same on every machine; a stored value that is not a number
        // throws FormatException here.
        this.SetThreshold(Convert.ToDecimal(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622760), StringResources.acq(-798634493)), CultureInfo.InvariantCulture));
        this.SetTopDebtorCount(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622778), 0));
        this.SetIsEnabled(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622744), false));
        // The default is DateTime.MinValue written out in invariant form, so the round trip
        // through a string yields MinValue again when the setting is absent.
        this.SetReportDate(Convert.ToDateTime(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798623726), Convert.ToString(DateTime.MinValue, CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture));
        apiClient.Close();
        apiClient = null;
        return true;
    }

    public string BuildSummaryMessage()
    {
        // Fallback text that is kept when the query returns null.
        string text = StringResources.acq(-798623687);
        QueryParameters queryParameters = new QueryParameters();
        queryParameters.Add(StringResources.acq(-798626696), ParameterKind.Sum);
        RemoteDataChannel remoteDataChannel = this.GetContext().GetEngineSession().GetChannel();
        string krEvidence = StringResources.acq(-798626724);
        string[] conditions = new string[3];
        // Restricts the query to the engine session's current period; the other two conditions are
        // fixed.
        conditions[0] = string.Format(StringResources.acq(-798625866), this.GetContext().GetEngineSession().GetCurrentPeriod().Id);
        conditions[1] = StringResources.acq(-798626757);
        conditions[2] = StringResources.acq(-798623598);
        // The trailing 0 and 1 arguments are passed on to QueryExecutor.Query; only a single Sum
        // value is read from the result.
        QueryResult queryResult = QueryExecutor.Query(remoteDataChannel, krEvidence, QueryExecutor.ParamBuilder.AddConditions(conditions), null, queryParameters, 0, 1);
        if (queryResult != null)
        {
            // The field is looked up by the same key that was registered as the Sum parameter,
            // read as a date, and formatted with a fixed pattern.
            text = queryResult.GetField(StringResources.acq(-798626696)).GetDate().ToString(StringResources.acq(-798623611));
        }
        // The queried text and the fallback text both pass through the same outer format.
        return string.Format(StringResources.acq(-798623564), text);
    }

    /// <summary>
    /// Both out lists are filled only after the loop, so a cancelled run returns false with both
    /// lists empty; a completed run returns true.
    /// </summary>
    public bool BuildAgingReport(ReportController controller, out List<InvoiceGroup> groups, out List<PaymentItem> items)
    {
        groups = new List<InvoiceGroup>();
        items = new List<PaymentItem>();
        // Debtor accumulator keyed by the debtor key string, with a name, an amount sum, the
        // largest day count and a document count, all starting at zero.
        DataTable debtors = new DataTable(StringResources.acq(-798623327));
        debtors.Columns.Add(StringResources.acq(-798623275), typeof(string));
        debtors.Columns.Add(StringResources.acq(-798623294), typeof(string));
        debtors.Columns.Add(StringResources.acq(-798623245), typeof(decimal));
        debtors.Columns.Add(StringResources.acq(-798624225), typeof(int));
        debtors.Columns.Add(StringResources.acq(-798624253), typeof(int));
        DataColumn[] keyColumns = new DataColumn[1];
        keyColumns[0] = debtors.Columns[StringResources.acq(-798623275)];
        debtors.PrimaryKey = keyColumns;
        // Three fixed band rows keyed 1 to 3 are added up front, so every document finds its band
        // row by key.
        DataTable bands = new DataTable(StringResources.acq(-798624202));
        bands.Columns.Add(StringResources.acq(-798624174), typeof(int));
        bands.Columns.Add(StringResources.acq(-798629037), typeof(string));
        bands.Columns.Add(StringResources.acq(-798623245), typeof(decimal));
        bands.Columns.Add(StringResources.acq(-798624253), typeof(int));
        keyColumns = new DataColumn[1];
        keyColumns[0] = bands.Columns[StringResources.acq(-798624174)];
        bands.PrimaryKey = keyColumns;
        DataRow newBand = bands.NewRow();
        newBand[StringResources.acq(-798624174)] = 1;
        newBand[StringResources.acq(-798629037)] = StringResources.acq(-798624185);
        newBand[StringResources.acq(-798623245)] = 0m;
        newBand[StringResources.acq(-798624253)] = 0;
        bands.Rows.Add(newBand);
        newBand = bands.NewRow();
        newBand[StringResources.acq(-798624174)] = 2;
        newBand[StringResources.acq(-798629037)] = StringResources.acq(-798624108);
        newBand[StringResources.acq(-798623245)] = 0m;
        newBand[StringResources.acq(-798624253)] = 0;
        bands.Rows.Add(newBand);
        newBand = bands.NewRow();
        newBand[StringResources.acq(-798624174)] = 3;
        newBand[StringResources.acq(-798629037)] = StringResources.acq(-798624094);
        newBand[StringResources.acq(-798623245)] = 0m;
        newBand[StringResources.acq(-798624253)] = 0;
        bands.Rows.Add(newBand);
        DataRow[] found = null;
        DataRow debtorRow = null;
        int band = 0;
        DataRow bandRow = null;
        decimal total = 0m;
        foreach (DataRow document in controller.GetAgingDocuments().Rows)
        {
            // The cancel flag is checked once per document, before any filtering.
            if (this.GetContext().GetIsCancelDownload())
            {
                return false;
            }
            // When not-due documents are excluded, a document whose date column falls on today or
            // later is skipped; the comparison uses the date only, in local time.
            if (!GetIncludeNotDue())
            {
                DateTime dateTime = (DateTime)document[StringResources.acq(-798624007)];
                if (dateTime.Date >= DateTime.Now.Date)
                {
                    continue;
                }
            }
            // Example with a limit of 15: a document with 10 days is skipped, one with 20 days is
            // kept, and one with 0 days is kept because only positive counts are tested.
            if ((int)document[StringResources.acq(-798624009)] > 0 && GetDaysLimit() > 0 && (int)document[StringResources.acq(-798624009)] <= this.GetDaysLimit())
            {
                continue;
            }
            // Inactive and disputed documents pass only when their include flag is set; both
            // markers are read from the document as bool.
            if (this.GetIncludeInactive() || !(bool)document[StringResources.acq(-798623982)])
            {
                if (this.GetIncludeDisputed() || !(bool)document[StringResources.acq(-798623944)])
                {
                    string debtorKey = document[StringResources.acq(-798623957)].ToString();
                    // Select filters on the key, so the first matching row is reused and later
                    // documents for the same debtor add to it.
                    found = debtors.Select(string.Format(StringResources.acq(-798623908), debtorKey));
                    if (found.Length == 0)
                    {
                        debtorRow = debtors.NewRow();
                        debtorRow[StringResources.acq(-798623275)] = debtorKey;
                        // The column that is read as a string for the key is cast to int here, so
                        // it must hold an int; key 0 gets a fixed name instead of the document's
                        // name.
                        debtorRow[StringResources.acq(-798623294)] =
                            (int)document[StringResources.acq(-798623957)] == 0 ? StringResources.acq(-798623935) : document[StringResources.acq(-798623294)];
                        debtorRow[StringResources.acq(-798623245)] = 0m;
                        debtorRow[StringResources.acq(-798624225)] = 0;
                        debtorRow[StringResources.acq(-798624253)] = 0;
                        debtors.Rows.Add(debtorRow);
                    }
                    else
                    {
                        debtorRow = found[0];
                    }
                    // BeginEdit followed by AcceptChanges commits the edits and leaves the row
                    // marked unchanged.
                    debtorRow.BeginEdit();
                    // Adds this document's amount; the debtor row also keeps the largest day count
                    // seen and counts its documents.
                    debtorRow[StringResources.acq(-798623245)] = (decimal)debtorRow[StringResources.acq(-798623245)] +
                                                   (decimal)document[StringResources.acq(-798623868)];
                    if ((int)document[StringResources.acq(-798624009)] > (int)debtorRow[StringResources.acq(-798624225)])
                    {
                        debtorRow[StringResources.acq(-798624225)] = document[StringResources.acq(-798624009)];
                    }
                    debtorRow[StringResources.acq(-798624253)] = (int)debtorRow[StringResources.acq(-798624253)] + 1;
                    debtorRow.AcceptChanges();
                    // A day count of 91 or more gives band 3, 31 to 90 gives band 2, and 30 or
                    // less, including zero and negatives, gives band 1; for example, 45 days lands
                    // in band 2.
                    if ((int)document[StringResources.acq(-798624009)] > 90)
                    {
                        band = 3;
                    }
                    else if ((int)document[StringResources.acq(-798624009)] > 30)
                    {
                        band = 2;
                    }
                    else
                    {
                        band = 1;
                    }
                    found = bands.Select(string.Format(StringResources.acq(-798623831), band));
                    // The band is always 1, 2 or 3 and those rows were added above, so found[0]
                    // exists.
                    bandRow = found[0];
                    bandRow.BeginEdit();
                    bandRow[StringResources.acq(-798623245)] = (decimal)bandRow[StringResources.acq(-798623245)] +
                                                   (decimal)document[StringResources.acq(-798623868)];
                    bandRow[StringResources.acq(-798624253)] = (int)bandRow[StringResources.acq(-798624253)] + 1;
                    bandRow.AcceptChanges();
                    // Running total of all kept documents, used later for the debtor record
                    // instead of a sum over only the listed debtors.
                    total += (decimal)document[StringResources.acq(-798623868)];
                }
            }
        }
        // The first record holds the band lines; its total and highest amount are rebuilt from the
        // band rows below.
        PaymentItem record = new PaymentItem();
        record.TypSestavyID = 1;
        record.ID = 1;
        record.Poradi = 1;
        record.Nazev = StringResources.acq(-798623788);
        record.ZbyvaUhraditCelkem_DM = 0m;
        record.NejvyssiCastkaZbyvaUhraditCelkem_DM = 0m;
        DataRow[] sorted = bands.Select(string.Empty, StringResources.acq(-798624715));
        foreach (DataRow bandSource in sorted)
        {
            InvoiceGroup bandLine = new InvoiceGroup();
            bandLine.ParentID = record.ID;
            bandLine.Nazev = bandSource[StringResources.acq(-798629037)].ToString();
            bandLine.Poradi = (int)bandSource[StringResources.acq(-798624174)];
            bandLine.DnuPoSplatMax = 0;
            bandLine.PocetDokladu = (int)bandSource[StringResources.acq(-798624253)];
            bandLine.ZbyvaUhraditCelkem_DM = (decimal)bandSource[StringResources.acq(-798623245)];
            // Example: bands of 100, 250 and 50 give a record total of 400 and a highest amount of
            // 250.
            record.ZbyvaUhraditCelkem_DM += bandLine.ZbyvaUhraditCelkem_DM;
            if (bandLine.ZbyvaUhraditCelkem_DM > record.NejvyssiCastkaZbyvaUhraditCelkem_DM)
            {
                record.NejvyssiCastkaZbyvaUhraditCelkem_DM = bandLine.ZbyvaUhraditCelkem_DM;
            }
            groups.Add(bandLine);
        }
        items.Add(record);
        // The second record lists the top debtors; its title is formatted with the configured
        // count.
        record = new PaymentItem();
        record.TypSestavyID = 0;
        record.ID = 2;
        record.Poradi = 2;
        record.Nazev = string.Format(StringResources.acq(-798624674), GetTopDebtorCount());
        record.ZbyvaUhraditCelkem_DM = 0m;
        record.NejvyssiCastkaZbyvaUhraditCelkem_DM = 0m;
        int listed = 0;
        sorted = debtors.Select(string.Empty, StringResources.acq(-798624651));
        foreach (DataRow debtorSource in sorted)
        {
            listed++;
            InvoiceGroup debtorLine = new InvoiceGroup();
            debtorLine.ParentID = record.ID;
            debtorLine.Poradi = listed;
            debtorLine.Nazev = debtorSource[StringResources.acq(-798623294)].ToString();
            debtorLine.DnuPoSplatMax = (int)debtorSource[StringResources.acq(-798624225)];
            debtorLine.PocetDokladu = (int)debtorSource[StringResources.acq(-798624253)];
            debtorLine.ZbyvaUhraditCelkem_DM = (decimal)debtorSource[StringResources.acq(-798623245)];
            if (debtorLine.ZbyvaUhraditCelkem_DM > record.NejvyssiCastkaZbyvaUhraditCelkem_DM)
            {
                record.NejvyssiCastkaZbyvaUhraditCelkem_DM = debtorLine.ZbyvaUhraditCelkem_DM;
            }
            groups.Add(debtorLine);
            // The check follows the Add, so a positive count N yields exactly N lines when at
            // least N debtors exist.
            if (listed >= GetTopDebtorCount())
            {
                break;
            }
        }
        // The total covers every kept document, so it includes debtors beyond the listed ones,
        // while the highest amount covers only the listed lines.
        record.ZbyvaUhraditCelkem_DM = total;
        // Example: 12 debtors with 10 listed leaves 2, which picks the message shared by 2 to 4; a
        // remainder of 1, and one of 5 or more, each use a different message.
        if (debtors.Rows.Count > listed)
        {
            int remaining = debtors.Rows.Count - listed;
            switch (remaining)
            {
                default:
                    record.PoznamkaNaKonci = string.Format(StringResources.acq(-798624486), remaining);
                    break;
                case 2:
                case 3:
                case 4:
                    record.PoznamkaNaKonci = string.Format(StringResources.acq(-798624559), remaining);
                    break;
                case 1:
                    record.PoznamkaNaKonci = StringResources.acq(-798624618);
                    break;
            }
        }
        items.Add(record);
        return true;
    }
}
