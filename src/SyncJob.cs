/*
 * Runs one scheduled report sync: it reads which report kind is due from a stored value, builds
 * that one report, and uploads the result in pieces. RunSyncAsync wraps RunFullSyncAsync with the
 * loader display and busy flag. RunFullSyncAsync picks one Build method through a switch on
 * ReportType. That builder writes its title, settings text and JSON-serialized lists into the
 * shared apiClient. The collected values are then turned into JSON, compressed, encrypted with the
 * security key and split into 10000-character pieces. Each piece is sent in order, then a closing
 * call passes the piece count.
 */
using selvario;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using static StringResources;

sealed class SyncJob
{
    /// <summary>
    /// Source of everything the job reads: the loader, logger, organisation data and token,
    /// security key and debug-file options.
    /// </summary>
    private AppContext settings;
    /// <summary>
    /// May be null; every builder checks it before posting progress text.
    /// </summary>
    private Label statusLabel;
    private DateTime lastRunTime;
    private bool isEnabled;
    private decimal tolerance;
    /// <summary>
    /// Written only by RunSyncAsync after a run: false after success, true after a failure or an
    /// exception.
    /// </summary>
    private bool isBusy;
    /// <summary>
    /// Collects every value the builders set during a run; RunFullSyncAsync serializes this object
    /// for both the debug file and the upload. It is built with an empty organisation ID, unlike
    /// the reading client made in RunFullSyncAsync.
    /// </summary>
    private ApiClient apiClient = new ApiClient(string.Empty, false);

    /// <summary>
    /// Starts with the picker's minimum date as the last run time, disabled and zero tolerance;
    /// isBusy keeps its default of false until the first run.
    /// </summary>
    public SyncJob(AppContext context, Label label)
    {
        SetSettings(context);
        SetStatusLabel(label);
        SetLastRunTime(DateTimePicker.MinimumDateTime.Date);
        SetIsEnabled(false);
        SetTolerance(0);
    }

    public AppContext GetSettings()
    {
        return settings;
    }

    public void SetSettings(AppContext _val)
    {
        this.settings = _val;
    }

    public Label GetStatusLabel()
    {
        return statusLabel;
    }

    public void SetStatusLabel(Label _val)
    {
        this.statusLabel = _val;
    }

    public DateTime GetLastRunTime()
    {
        return lastRunTime;
    }

    public void SetLastRunTime(DateTime _val)
    {
        this.lastRunTime = _val;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool _val)
    {
        this.isEnabled = _val;
    }

    public decimal GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(decimal _val)
    {
        this.tolerance = _val;
    }

    public bool GetIsBusy()
    {
        return isBusy;
    }

    public void SetIsBusy(bool _val)
    {
        this.isBusy = _val;
    }

    /// <summary>
    /// Returns true only when RunFullSyncAsync returned true. If that call throws, the finally
    /// block still sets the busy flag, logs and hides the loader, and then the exception reaches
    /// the caller with no return value.
    /// </summary>
    public async Task<bool> RunSyncAsync()
    {
        // The loader is shown before any report is built and hidden only after the upload attempt,
        // so a failure anywhere still reaches Hide; the finally block brings an exception thrown
        // inside RunFullSyncAsync there too.
        GetSettings().GetLoader().Show();
        bool succeeded = false;
        try
        {
            succeeded = await RunFullSyncAsync();
        }
        finally
        {
            // Storing the inverse of the result lets the return line below read the outcome back
            // through GetIsBusy.
            SetIsBusy(!succeeded);
            // The cancel flag is read from settings after the run, so a cancel set by other code
            // during the run is logged here even if the run succeeded.
            if (GetSettings().GetIsCancelDownload() && GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(GetString(-798625707));
            }
            GetSettings().GetLoader().Hide();
        }
        return !GetIsBusy();
    }

    /// <summary>
    /// Returns false as soon as a builder or an upload call fails, so nothing is sent after a
    /// failed build and no later piece is sent after a failed one.
    /// </summary>
    public async Task<bool> RunFullSyncAsync()
    {
        ReportController request = new ReportController(GetSettings());
        // This client is used only to read which report kind is due; the values to upload go into
        // the apiClient field instead.
        ApiClient session = new ApiClient(GetSettings().GetData().GetOrgID(), false);
        // The stored number is cast straight to ReportType with a default of 0 when nothing is
        // stored.
        ReportType step = (ReportType)session.GetValue(GetString(-798629127), GetString(-798625648), 0);
        // A value matching no case runs no builder, yet the code still goes on to finish and
        // upload whatever apiClient holds.
        switch (step)
        {
            case ReportType.Import:
                // The controller is passed by ref to the builders that load period, receivables or
                // aging data into it; the others build their data on their own.
                if (!BuildImportReport(ref request))
                {
                    return false;
                }
                break;
            case ReportType.Profit:
                if (!BuildProfitReport())
                {
                    return false;
                }
                break;
            case ReportType.Settings:
                if (!BuildSettingsReport(ref request))
                {
                    return false;
                }
                break;
            case ReportType.Receivables:
                if (!BuildReceivablesReport(ref request))
                {
                    return false;
                }
                break;
            case ReportType.Aging:
                if (!BuildAgingReport(ref request))
                {
                    return false;
                }
                break;
            case ReportType.Reminders:
                if (!BuildReminderReport(ref request))
                {
                    return false;
                }
                break;
            case ReportType.Ledger:
                if (!BuildLedgerReport())
                {
                    return false;
                }
                break;
            case ReportType.Documents:
                if (!BuildDocumentReport())
                {
                    return false;
                }
                break;
            case ReportType.Sales:
                if (!BuildSalesReport())
                {
                    return false;
                }
                break;
            case ReportType.Generated:
                if (!BuildGeneratedReport())
                {
                    return false;
                }
                break;
            case ReportType.Invoices:
                if (!BuildInvoiceReport())
                {
                    return false;
                }
                break;
        }
        // Finish is called before ToJson, so both the debug file and the upload see the completed
        // object.
        apiClient.Finish();
        if (GetSettings().GetSaveDebugFile())
        {
            // Any exception while writing the debug file is swallowed, so a bad folder or locked
            // file never stops the upload.
            try
            {
                DateTime now = DateTime.Now;
                // The timestamp is built from the local clock down to the second, so two runs in
                // the same second produce the same name.
                string stamp = string.Format(GetString(-798625663), now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                // The debug file holds the plain JSON, before compression and encryption.
                File.WriteAllText(string.Format(GetString(-798625617), GetSettings().GetDebugFolder(), stamp), apiClient.ToJson());
            }
            catch
            {
            }
        }
        // Order matters: the JSON is compressed first, then encrypted to Base64 text with the key,
        // then split; reversing compression and encryption would undo most of the size gain.
        List<string> chunks = SplitIntoChunks(XteaCipher.EncryptTextToBase64ByTextKey(GzipText.Compress(apiClient.ToJson()), GetSettings().GetSecurity().GetKey()), 10000);
        PageUploader pageClient = new PageUploader(GetSettings());
        // Piece numbers start at 1, so chunks[chunkIndex - 1] maps piece 1 to list index 0.
        for (int chunkIndex = 1; chunkIndex <= chunks.Count; chunkIndex++)
        {
            // new Guid throws FormatException when the token is not GUID text; that exception
            // escapes to RunSyncAsync.
            if (!await pageClient.SendAsync(new Guid(GetSettings().GetData().GetToken()), chunks[chunkIndex - 1], chunkIndex))
            {
                if (GetSettings().GetLogger() != null)
                {
                    GetSettings().GetLogger().Error(pageClient.GetLastError());
                }
                return false;
            }
        }
        // Sent only after every piece went through; it passes the piece count so the receiver
        // knows how many pieces to expect.
        if (!await pageClient.SendAsync(new Guid(GetSettings().GetData().GetToken()), 2, chunks.Count, string.Empty))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(pageClient.GetLastError());
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Cuts text into consecutive pieces of exactly size characters with the remainder last.
    /// Example with size 10000: 25000 characters give 10000, 10000 and 5000; 20000 give two pieces
    /// of 10000; empty text gives one empty piece.
    /// </summary>
    private List<string> SplitIntoChunks(string text, int size)
    {
        List<string> chunks = new List<string>();
        while (true)
        {
            // The strict comparison keeps a piece of exactly size characters as the final piece
            // instead of adding an empty one after it.
            if (text.Length > size)
            {
                chunks.Add(text.Substring(0, size));
                text = text.Substring(size);
            }
            else
            {
                break;
            }
        }
        // Always adds the remainder, so the list is never empty.
        chunks.Add(text);
        return chunks;
    }

    /// <summary>
    /// The profit report builds its own data and needs no shared controller; the title is written
    /// only after Build succeeds.
    /// </summary>
    private bool BuildProfitReport()
    {
        string text = GetString(-798625572);
        // The progress text goes to the log first, then to the label.
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            // Invoke runs the assignment on the thread that owns the label and waits for it, since
            // the sync may run on another thread.
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        ProfitReport report = new ProfitReport(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.Build())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.StatusMessage);
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798625505), report.GetTitle(), false);
        List<ReportDetail> details = null;
        List<ReportGroup> groups = null;
        List<ChartRecord> charts = null;
        // BuildReport fills three lists through out parameters; each is serialized separately
        // under its own key.
        if (!report.BuildReport(out details, out groups, out charts))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.StatusMessage);
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798625529), JsonConvert.SerializeObject(details), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798625493), JsonConvert.SerializeObject(groups), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798625451), JsonConvert.SerializeObject(charts), false);
        return true;
    }

    /// <summary>
    /// Loads the report settings, fills the controller with period data when needed, then builds
    /// rows, entries and totals from that controller.
    /// </summary>
    private bool BuildImportReport(ref ReportController request)
    {
        string text = GetString(-798625424);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        ImportContext report = new ImportContext(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        // When the offset is nonzero, the offset text is formatted into the base value; with zero
        // offset the base value is stored as it is.
        string value = GetString(-798625365);
        if (report.GetOffset() != 0)
        {
            value = string.Format(GetString(-798625330), value, report.GetOffsetText());
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798625290), value, false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650854), report.GetTitle(), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650866), report.GetDescription(), false);
        DateTime periodStart;
        DateTime periodEnd;
        report.GetPeriod(out periodStart, out periodEnd);
        bool reuse = false;
        // Reuse needs the same unit and year and a loaded range that covers the requested one.
        // Example: loaded 1 Jan to 31 Mar, request 1 Feb to 28 Feb with equal unit and year, so no
        // reload; a request to 30 Apr forces a reload.
        if (request.HasPeriodData() && request.GetPeriodUnit() == report.GetUnit() && request.GetPeriodYear() == report.GetYear() && request.GetPeriodStart() <= periodStart && request.GetPeriodEnd() >= periodEnd)
        {
            reuse = true;
        }
        // The import report passes its own offset to LoadPeriod, unlike the settings report, which
        // passes 0.
        if (!reuse && !request.LoadPeriod(periodStart, periodEnd, report.GetUnit(), report.GetYear(), report.GetOffset()))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(request.GetErrorMessage());
            }
            return false;
        }
        List<ImportRow> rows = null;
        List<ImportEntry> entries = null;
        List<ImportTotal> totals = null;
        // The report reads its data from the controller, so this must follow a successful load or
        // reuse.
        if (!report.BuildReport(request, out rows, out entries, out totals))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798650827), JsonConvert.SerializeObject(rows), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650843), JsonConvert.SerializeObject(entries), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650805), JsonConvert.SerializeObject(totals), false);
        return true;
    }

    /// <summary>
    /// Follows the same load, reuse-or-load, build order as the import report, but writes the title
    /// and description under its own keys and loads the period with zero offset.
    /// </summary>
    private bool BuildSettingsReport(ref ReportController request)
    {
        string text = GetString(-798650774);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        ReportSettings report = new ReportSettings(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798650663), report.GetTitle(), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650866), report.GetDescription(), false);
        DateTime periodStart;
        DateTime periodEnd;
        report.GetPeriod(out periodStart, out periodEnd);
        bool reuse = false;
        // Same coverage rule as the import report: equal unit and year and a loaded range that
        // spans the requested start and end.
        if (request.HasPeriodData() && request.GetPeriodUnit() == report.GetUnit() && request.GetPeriodYear() == report.GetYear() && request.GetPeriodStart() <= periodStart && request.GetPeriodEnd() >= periodEnd)
        {
            reuse = true;
        }
        if (!reuse && !request.LoadPeriod(periodStart, periodEnd, report.GetUnit(), report.GetYear(), 0))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(request.GetErrorMessage());
            }
            return false;
        }
        List<SettingRow> rows = null;
        List<SettingEntry> entries = null;
        if (!report.BuildReport(request, out rows, out entries))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798650681), JsonConvert.SerializeObject(rows), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650655), JsonConvert.SerializeObject(entries), false);
        return true;
    }

    /// <summary>
    /// Loads receivables into the controller once its settings are known, then builds grouped lines
    /// and records from it.
    /// </summary>
    private bool BuildReceivablesReport(ref ReportController request)
    {
        string text = GetString(-798650623);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        ReceivablesReport report = new ReceivablesReport(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        // The status text is stored before the data load, so it is already in apiClient when a
        // later step fails.
        apiClient.SetValue(GetString(-798629127), GetString(-798650546), report.BuildStatusText(), false);
        bool reuse = false;
        // Unlike the period check, every value must match exactly; a changed date or minimum
        // amount forces a reload.
        if (request.HasReceivablesData() && request.GetShowZeroBalances() == report.GetShowZeroBalances() && request.GetReceivablesDate() == report.GetReportDate() && request.GetReceivablesMinimum() == report.GetMinimumAmount())
        {
            reuse = true;
        }
        if (!reuse && !request.LoadReceivables(report.GetShowZeroBalances(), report.GetReportDate(), report.GetMinimumAmount()))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(request.GetErrorMessage());
            }
            return false;
        }
        List<InvoiceGroup> lines = null;
        List<ReportRecord> records = null;
        if (!report.BuildAgingReport(request, out lines, out records))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798650508), JsonConvert.SerializeObject(lines), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650522), JsonConvert.SerializeObject(records), false);
        return true;
    }

    /// <summary>
    /// Shares the controller's aging data with the reminder report; both call LoadAging with a
    /// flag, a date and an amount.
    /// </summary>
    private bool BuildAgingReport(ref ReportController request)
    {
        string text = GetString(-798650482);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        AgingReport report = new AgingReport(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798650421), report.BuildSummaryMessage(), false);
        bool reuse = false;
        // The report's enabled flag is compared with the controller's skip-sent flag and its
        // threshold with the stored aging threshold; all three must be equal for reuse.
        if (request.HasAgingData() && request.GetAgingSkipSent() == report.GetIsEnabled() && request.GetAgingDate() == report.GetReportDate() && request.GetAgingThreshold() == report.GetThreshold())
        {
            reuse = true;
        }
        if (!reuse && !request.LoadAging(report.GetIsEnabled(), report.GetReportDate(), report.GetThreshold()))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(request.GetErrorMessage());
            }
            return false;
        }
        List<InvoiceGroup> groups = null;
        List<PaymentItem> items = null;
        if (!report.BuildAgingReport(request, out groups, out items))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798650383), JsonConvert.SerializeObject(groups), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798650397), JsonConvert.SerializeObject(items), false);
        return true;
    }

    /// <summary>
    /// Uses the same aging data as the aging report, so matching flag, date and amount let both
    /// share one load.
    /// </summary>
    private bool BuildReminderReport(ref ReportController request)
    {
        string text = GetString(-798651381);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        ReminderBuilder report = new ReminderBuilder(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798651274), report.BuildReminderText(), false);
        bool reuse = false;
        // The report's minimum amount plays the role of the aging threshold here, so an aging load
        // with an equal threshold, flag and date is reused.
        if (request.HasAgingData() && request.GetAgingSkipSent() == report.GetSkipSent() && request.GetAgingDate() == report.GetReportDate() && request.GetAgingThreshold() == report.GetMinimumAmount())
        {
            reuse = true;
        }
        if (!reuse && !request.LoadAging(report.GetSkipSent(), report.GetReportDate(), report.GetMinimumAmount()))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        List<ReminderLine> lines = null;
        if (!report.BuildReminderList(request, out lines))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798651245), JsonConvert.SerializeObject(lines), false);
        // The status message is read after BuildReminderList, so it reflects the list that was
        // just built.
        apiClient.SetValue(GetString(-798629127), GetString(-798651204), report.GetStatusMessage(), false);
        return true;
    }

    /// <summary>
    /// Needs no controller; it loads credentials and then builds a summary as of the current time.
    /// </summary>
    private bool BuildLedgerReport()
    {
        string text = GetString(-798651184);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        LedgerSummary report = new LedgerSummary(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadCredentials())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.ErrorMessage());
            }
            return false;
        }
        List<PaymentItem2> items = null;
        List<CurrencyTotal> totals = null;
        // DateTime.Now is local time taken at this call, so the summary date follows the machine
        // clock and time zone.
        if (!report.BuildSummary(DateTime.Now, out items, out totals))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.ErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798651103), JsonConvert.SerializeObject(items), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798651060), JsonConvert.SerializeObject(totals), false);
        return true;
    }

    /// <summary>
    /// Loads the settings, then the document list, and stores that list as one JSON value.
    /// </summary>
    private bool BuildDocumentReport()
    {
        string text = GetString(-798651032);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        DocumentListLoader report = new DocumentListLoader(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.ErrorMessage());
            }
            return false;
        }
        List<DocumentRecord> documents = null;
        if (!report.LoadDocuments(out documents))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.ErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798650931), JsonConvert.SerializeObject(documents), false);
        return true;
    }

    /// <summary>
    /// Builds rows and a header in one call; both are serialized under separate keys.
    /// </summary>
    private bool BuildSalesReport()
    {
        string text = GetString(-798650882);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        SalesReportBuilder report = new SalesReportBuilder(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        List<ProductSalesRow> rows = null;
        ReportHeader2 header = null;
        if (!report.BuildReport(out rows, out header))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798651861), JsonConvert.SerializeObject(rows), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798651821), JsonConvert.SerializeObject(header), false);
        return true;
    }

    /// <summary>
    /// Uses LoadConfiguration instead of LoadSettings, and fails the run if it returns false.
    /// </summary>
    private bool BuildGeneratedReport()
    {
        string text = GetString(-798651791);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        ReportGenerator report = new ReportGenerator(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadConfiguration())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        List<InvoiceRecord> rows = null;
        ReportHeader2 header = null;
        if (!report.BuildReport(out rows, out header))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798651684), JsonConvert.SerializeObject(rows), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798651651), JsonConvert.SerializeObject(header), false);
        return true;
    }

    /// <summary>
    /// Produces the same InvoiceRecord rows and header types as the generated report, but through
    /// ReportBuilder and under different keys.
    /// </summary>
    private bool BuildInvoiceReport()
    {
        string text = GetString(-798651618);
        if (GetSettings().GetLogger() != null)
        {
            GetSettings().GetLogger().Error(text);
        }
        if (GetStatusLabel() != null)
        {
            GetStatusLabel().Invoke(new Action(delegate ()
            {
                GetStatusLabel().Text = text;
            }));
        }
        ReportBuilder report = new ReportBuilder(GetSettings(), GetSettings().GetData().GetOrgID());
        if (!report.LoadSettings())
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        List<InvoiceRecord> records = null;
        ReportHeader2 header = null;
        if (!report.BuildReport(out records, out header))
        {
            if (GetSettings().GetLogger() != null)
            {
                GetSettings().GetLogger().Error(report.GetErrorMessage());
            }
            return false;
        }
        apiClient.SetValue(GetString(-798629127), GetString(-798651569), JsonConvert.SerializeObject(records), false);
        apiClient.SetValue(GetString(-798629127), GetString(-798651540), JsonConvert.SerializeObject(header), false);
        return true;
    }
}
