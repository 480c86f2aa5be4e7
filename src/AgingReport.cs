using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

/// <summary>
/// Builds an overdue-receivables report: groups unpaid documents into three age bands and lists the
/// largest debtors. Settings come from LoadSettings and must be loaded before BuildAgingReport
/// runs.
/// </summary>
internal sealed class AgingReport
{
    private AppContext context;

    private string userName;

    private string currency;

    private bool includeNotDue;

    private bool includeInactive;

    private bool includeDisputed;

    private int daysLimit;

    private decimal threshold;

    private bool isEnabled;

    private DateTime reportDate;

    private int topDebtorCount;

    public AgingReport(AppContext context, string userName)
    {
        SetContext(context);
        SetUserName(userName);
    }

    public AppContext GetContext()
    {
        return this.context;
    }

    public void SetContext(AppContext value)
    {
        this.context = value;
    }

    public string GetUserName()
    {
        return this.userName;
    }

    public void SetUserName(string value)
    {
        this.userName = value;
    }

    public string GetCurrency()
    {
        return this.currency;
    }

    private void SetCurrency(string value)
    {
        this.currency = value;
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
        ApiClient apiClient = new ApiClient(this.GetUserName(), false);
        this.SetIncludeNotDue(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622890), false));
        this.SetIncludeInactive(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622867), true));
        this.SetIncludeDisputed(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622826), false));
        this.SetDaysLimit(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622787), 0));
        // The threshold is stored as text and parsed with the invariant culture, so a saved value
        // like "1500.50" reads the same on any regional setting.
        this.SetThreshold(Convert.ToDecimal(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622760), StringResources.acq(-798634493)), CultureInfo.InvariantCulture));
        this.SetTopDebtorCount(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622778), 0));
        this.SetIsEnabled(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798622744), false));
        // The report date is stored as invariant-culture text; when absent it defaults to
        // DateTime.MinValue, which round-trips through the same culture.
        this.SetReportDate(Convert.ToDateTime(apiClient.GetValue(StringResources.acq(-798622938), StringResources.acq(-798623726), Convert.ToString(DateTime.MinValue, CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture));
        apiClient.Close();
        apiClient = null;
        return true;
    }

    /// <summary>
    /// Builds the summary from a single summed value queried from the data source. If the query
    /// returns null, the preset default text is used instead of a number.
    /// </summary>
    public string BuildSummaryMessage()
    {
        string result = string.Empty;
        string text = StringResources.acq(-798623687);
        QueryParameters queryParameters = new QueryParameters();
        queryParameters.Add(StringResources.acq(-798626696), ParameterKind.Sum);
        RemoteDataChannel remoteDataChannel = this.GetContext().GetEngineSession().GetChannel();
        string krEvidence = StringResources.acq(-798626724);
        string[] conditions = new string[3];
        conditions[0] = string.Format(StringResources.acq(-798625866), this.GetContext().GetEngineSession().GetCurrentPeriod().Id);
        conditions[1] = StringResources.acq(-798626757);
        conditions[2] = StringResources.acq(-798623598);
        // The trailing 0 and 1 arguments are passed on to QueryExecutor.Query; only a single Sum
        // value is read from the result.
        QueryResult queryResult = QueryExecutor.Query(remoteDataChannel, krEvidence, QueryExecutor.ParamBuilder.AddConditions(conditions), null, queryParameters, 0, 1);
        if (queryResult != null)
        {
            text = queryResult.GetField(StringResources.acq(-798626696)).GetDate().ToString(StringResources.acq(-798623611));
        }
        result = string.Format(StringResources.acq(-798623564), text);
        return result;
    }

    /// <summary>
    /// Fills the age-band summary (three rows) and the top-debtor list. Returns false when the
    /// context reports cancellation part-way, leaving the outputs partly filled.
    /// </summary>
    public bool BuildAgingReport(ReportController controller, out List<InvoiceGroup> groups, out List<PaymentItem> items)
    {
        groups = new List<InvoiceGroup>();
        items = new List<PaymentItem>();
        // Per-debtor accumulator keyed by the debtor value in string form, so each debtor gets
        // exactly one row.
        DataTable dataTable = new DataTable(StringResources.acq(-798623327));
        dataTable.Columns.Add(StringResources.acq(-798623275), typeof(string));
        dataTable.Columns.Add(StringResources.acq(-798623294), typeof(string));
        dataTable.Columns.Add(StringResources.acq(-798623245), typeof(decimal));
        dataTable.Columns.Add(StringResources.acq(-798624225), typeof(int));
        dataTable.Columns.Add(StringResources.acq(-798624253), typeof(int));
        DataColumn[] array = new DataColumn[1];
        array[0] = dataTable.Columns[StringResources.acq(-798623275)];
        dataTable.PrimaryKey = array;
        // Fixed band table keyed 1 to 3; all three rows exist up front so a band with no documents
        // still reports a zero total.
        DataTable groupTable = new DataTable(StringResources.acq(-798624202));
        groupTable.Columns.Add(StringResources.acq(-798624174), typeof(int));
        groupTable.Columns.Add(StringResources.acq(-798629037), typeof(string));
        groupTable.Columns.Add(StringResources.acq(-798623245), typeof(decimal));
        groupTable.Columns.Add(StringResources.acq(-798624253), typeof(int));
        array = new DataColumn[1];
        array[0] = groupTable.Columns[StringResources.acq(-798624174)];
        groupTable.PrimaryKey = array;
        DataRow dataRow = groupTable.NewRow();
        dataRow[StringResources.acq(-798624174)] = 1;
        dataRow[StringResources.acq(-798629037)] = StringResources.acq(-798624185);
        dataRow[StringResources.acq(-798623245)] = 0m;
        dataRow[StringResources.acq(-798624253)] = 0;
        groupTable.Rows.Add(dataRow);
        dataRow = groupTable.NewRow();
        dataRow[StringResources.acq(-798624174)] = 2;
        dataRow[StringResources.acq(-798629037)] = StringResources.acq(-798624108);
        dataRow[StringResources.acq(-798623245)] = 0m;
        dataRow[StringResources.acq(-798624253)] = 0;
        groupTable.Rows.Add(dataRow);
        dataRow = groupTable.NewRow();
        dataRow[StringResources.acq(-798624174)] = 3;
        dataRow[StringResources.acq(-798629037)] = StringResources.acq(-798624094);
        dataRow[StringResources.acq(-798623245)] = 0m;
        dataRow[StringResources.acq(-798624253)] = 0;
        groupTable.Rows.Add(dataRow);
        DataRow[] array2 = null;
        DataRow dataRow2 = null;
        int num = 0;
        DataRow dataRow3 = null;
        decimal d = 0m;
        foreach (DataRow dataRow4 in controller.GetAgingDocuments().Rows)
        {
            // Checked once per source row so a long run can stop promptly.
            if (this.GetContext().GetIsCancelDownload())
            {
                return false;
            }
            if (!GetIncludeNotDue())
            {
                DateTime dateTime = (DateTime)dataRow4[StringResources.acq(-798624007)];
                // Compares dates only, so a document due today counts as not yet overdue and is
                // skipped.
                if (dateTime.Date >= DateTime.Now.Date)
                {
                    continue;
                }
            }
            // Documents overdue by 1 to daysLimit days are skipped; a limit of 0 turns this filter
            // off. Example: with a limit of 5, a document 3 days overdue is skipped and one 6 days
            // overdue is kept.
            if ((int)dataRow4[StringResources.acq(-798624009)] > 0 && GetDaysLimit() > 0 && (int)dataRow4[StringResources.acq(-798624009)] <= this.GetDaysLimit())
            {
                continue;
            }
            if (this.GetIncludeInactive() || !(bool)dataRow4[StringResources.acq(-798623982)])
            {
                if (this.GetIncludeDisputed() || !(bool)dataRow4[StringResources.acq(-798623944)])
                {
                    string value = dataRow4[StringResources.acq(-798623957)].ToString();
                    // Looks up the existing accumulator row for this debtor; a new zeroed row is
                    // added the first time a debtor is seen.
                    array2 = dataTable.Select(string.Format(StringResources.acq(-798623908), value));
                    if (array2.Length == 0)
                    {
                        dataRow2 = dataTable.NewRow();
                        dataRow2[StringResources.acq(-798623275)] = value;
                        // A debtor value of 0 gets a fixed label instead of the document's own
                        // name.
                        dataRow2[StringResources.acq(-798623294)] =
                            (int)dataRow4[StringResources.acq(-798623957)] == 0 ? StringResources.acq(-798623935) : dataRow4[StringResources.acq(-798623294)];
                        dataRow2[StringResources.acq(-798623245)] = 0m;
                        dataRow2[StringResources.acq(-798624225)] = 0;
                        dataRow2[StringResources.acq(-798624253)] = 0;
                        dataTable.Rows.Add(dataRow2);
                    }
                    else
                    {
                        dataRow2 = array2[0];
                    }
                    dataRow2.BeginEdit();
                    dataRow2[StringResources.acq(-798623245)] = (decimal)dataRow2[StringResources.acq(-798623245)] +
                                                   (decimal)dataRow4[StringResources.acq(-798623868)];
                    // Keeps the largest days-overdue value seen for the debtor.
                    if ((int)dataRow4[StringResources.acq(-798624009)] > (int)dataRow2[StringResources.acq(-798624225)])
                    {
                        dataRow2[StringResources.acq(-798624225)] = dataRow4[StringResources.acq(-798624009)];
                    }
                    dataRow2[StringResources.acq(-798624253)] = (int)dataRow2[StringResources.acq(-798624253)] + 1;
                    // AcceptChanges commits the edit begun above, so the Select calls that follow
                    // see the updated values.
                    dataRow2.AcceptChanges();
                    // Bands: over 90 days is band 3, 31 to 90 is band 2, and anything up to 30
                    // (including zero or negative) is band 1. Example: 45 days goes to band 2.
                    if ((int)dataRow4[StringResources.acq(-798624009)] > 90)
                    {
                        num = 3;
                    }
                    else if ((int)dataRow4[StringResources.acq(-798624009)] > 30)
                    {
                        num = 2;
                    }
                    else
                    {
                        num = 1;
                    }
                    array2 = groupTable.Select(string.Format(StringResources.acq(-798623831), num));
                    // Always finds a row, because all three band keys were pre-created.
                    dataRow3 = array2[0];
                    dataRow3.BeginEdit();
                    dataRow3[StringResources.acq(-798623245)] = (decimal)dataRow3[StringResources.acq(-798623245)] +
                                                   (decimal)dataRow4[StringResources.acq(-798623868)];
                    dataRow3[StringResources.acq(-798624253)] = (int)dataRow3[StringResources.acq(-798624253)] + 1;
                    dataRow3.AcceptChanges();
                    // Grand total of every included document, used as the top-debtor item's total
                    // regardless of how many debtors are listed.
                    d += (decimal)dataRow4[StringResources.acq(-798623868)];
                }
            }
        }
        PaymentItem paymentItem = new PaymentItem();
        paymentItem.TypSestavyID = 1;
        paymentItem.ID = 1;
        paymentItem.Poradi = 1;
        paymentItem.Nazev = StringResources.acq(-798623788);
        paymentItem.ZbyvaUhraditCelkem_DM = 0m;
        paymentItem.NejvyssiCastkaZbyvaUhraditCelkem_DM = 0m;
        // Band rows are emitted in the sort order given by the resource string; the item total is
        // the sum of the bands and its maximum is the largest band.
        DataRow[] array3 = groupTable.Select(string.Empty, StringResources.acq(-798624715));
        foreach (DataRow dataRow5 in array3)
        {
            InvoiceGroup invoiceGroup = new InvoiceGroup();
            invoiceGroup.ParentID = paymentItem.ID;
            invoiceGroup.Nazev = dataRow5[StringResources.acq(-798629037)].ToString();
            invoiceGroup.Poradi = (int)dataRow5[StringResources.acq(-798624174)];
            invoiceGroup.DnuPoSplatMax = 0;
            invoiceGroup.PocetDokladu = (int)dataRow5[StringResources.acq(-798624253)];
            invoiceGroup.ZbyvaUhraditCelkem_DM = (decimal)dataRow5[StringResources.acq(-798623245)];
            paymentItem.ZbyvaUhraditCelkem_DM += invoiceGroup.ZbyvaUhraditCelkem_DM;
            if (invoiceGroup.ZbyvaUhraditCelkem_DM > paymentItem.NejvyssiCastkaZbyvaUhraditCelkem_DM)
            {
                paymentItem.NejvyssiCastkaZbyvaUhraditCelkem_DM = invoiceGroup.ZbyvaUhraditCelkem_DM;
            }
            groups.Add(invoiceGroup);
        }
        items.Add(paymentItem);
        paymentItem = new PaymentItem();
        paymentItem.TypSestavyID = 0;
        paymentItem.ID = 2;
        paymentItem.Poradi = 2;
        paymentItem.Nazev = string.Format(StringResources.acq(-798624674), GetTopDebtorCount());
        paymentItem.ZbyvaUhraditCelkem_DM = 0m;
        paymentItem.NejvyssiCastkaZbyvaUhraditCelkem_DM = 0m;
        int num2 = 0;
        // Debtors are taken in the resource-defined sort order and numbered from 1.
        array3 = dataTable.Select(string.Empty, StringResources.acq(-798624651));
        foreach (DataRow dataRow6 in array3)
        {
            num2++;
            InvoiceGroup invoiceGroup2 = new InvoiceGroup();
            invoiceGroup2.ParentID = paymentItem.ID;
            invoiceGroup2.Poradi = num2;
            invoiceGroup2.Nazev = dataRow6[StringResources.acq(-798623294)].ToString();
            invoiceGroup2.DnuPoSplatMax = (int)dataRow6[StringResources.acq(-798624225)];
            invoiceGroup2.PocetDokladu = (int)dataRow6[StringResources.acq(-798624253)];
            invoiceGroup2.ZbyvaUhraditCelkem_DM = (decimal)dataRow6[StringResources.acq(-798623245)];
            if (invoiceGroup2.ZbyvaUhraditCelkem_DM > paymentItem.NejvyssiCastkaZbyvaUhraditCelkem_DM)
            {
                paymentItem.NejvyssiCastkaZbyvaUhraditCelkem_DM = invoiceGroup2.ZbyvaUhraditCelkem_DM;
            }
            groups.Add(invoiceGroup2);
            // The check comes after the add, so at least one debtor is listed even when the count
            // is 0 or negative.
            if (num2 >= GetTopDebtorCount())
            {
                break;
            }
        }
        paymentItem.ZbyvaUhraditCelkem_DM = d;
        // A trailing note tells how many debtors were left out; the text variant depends on the
        // count (1, 2 to 4, or any other), for example 7 left out uses the default wording.
        if (dataTable.Rows.Count > num2)
        {
            int num3 = dataTable.Rows.Count - num2;
            int num4 = num3;
            switch (num4)
            {
                default:
                    paymentItem.PoznamkaNaKonci = string.Format(StringResources.acq(-798624486), num3);
                    break;
                case 2:
                case 3:
                case 4:
                    paymentItem.PoznamkaNaKonci = string.Format(StringResources.acq(-798624559), num3);
                    break;
                case 1:
                    paymentItem.PoznamkaNaKonci = StringResources.acq(-798624618);
                    break;
            }
        }
        items.Add(paymentItem);
        return true;
    }
}
