/*
 * Builds a list of DocumentRecord entries from one query per day, filtered by settings.
 * LoadSettings reads thirteen include flags and a day count for the organisation through
 * ApiClient. LoadDocuments then walks back from today one day at a time. It keeps only rows for
 * the session's desk whose list type and action type are both enabled, gets each row's document id
 * and year through GetTypeInfo and ResolveDocument, and copies the row's fields into a record. The
 * context's cancel flag is polled before each day and each row, and a cancel returns false with
 * the records gathered so far.
 */
using System;
using System.Collections.Generic;

internal sealed class DocumentListLoader
{
    #region Variables

    /// <summary>
    /// Context that supplies the engine session (connection, channel and desk) and the cancel flag
    /// polled while loading.
    /// </summary>
    private AppContext m_Provider;

    private string m_OrgID;
    private string m_ErrorMessage;

    /// <summary>
    /// Include flags that gate rows in LoadDocuments: the first seven by list type and the last six
    /// by action type. A row must pass one flag from each group to be kept.
    /// </summary>
    private bool m_IncludeIssued;
    private bool m_IncludeReceived;
    private bool m_IncludeAdvances;
    private bool m_IncludeCredits;
    private bool m_IncludeOrders;
    private bool m_IncludeTransfers;
    private bool m_IncludeCashDocs;
    private bool m_IncludePaid;
    private bool m_IncludeUnpaid;
    private bool m_IncludeOverdue;
    private bool m_IncludeCancelled;
    private bool m_IncludeDrafts;
    private bool m_IncludeArchived;

    /// <summary>
    /// Number of days scanned back from today, with today counted as the first; LoadSettings passes
    /// 3 as its fallback.
    /// </summary>
    private int m_DaysToScan;

    #endregion

    #region Konstruktor

    /// <summary>
    /// Only the context and organisation are set here. Until LoadSettings runs, every flag is false
    /// and DaysToScan is 0, so LoadDocuments would skip its loop and return true with an empty
    /// list.
    /// </summary>
    public DocumentListLoader(AppContext goSite, string orgID)
    {
        Provider(goSite); OrgID(orgID);
    }

    #endregion

    #region Vlastnosti

    /// <summary>
    /// Accessors are overloaded method pairs rather than C# properties: the form with no argument
    /// reads and the form with one argument writes.
    /// </summary>
    public AppContext Provider() { return m_Provider; }
    public void Provider(AppContext value) { m_Provider = value; }

    public string OrgID() { return m_OrgID; }
    public void OrgID(string value) { m_OrgID = value; }

    public string ErrorMessage() { return m_ErrorMessage; }
    /// <summary>
    /// The setter is private, so outside code can read ErrorMessage but cannot change it.
    /// </summary>
    private void ErrorMessage(string value) { m_ErrorMessage = value; }

    public bool IncludeReceived() { return m_IncludeReceived; }
    public void IncludeIssued(bool value) { m_IncludeIssued = value; }

    public bool IncludeIssued() { return m_IncludeIssued; }
    public void IncludeReceived(bool value) { m_IncludeReceived = value; }

    public bool IncludeAdvances() { return m_IncludeAdvances; }
    public void IncludeAdvances(bool value) { m_IncludeAdvances = value; }

    public bool IncludeCredits() { return m_IncludeCredits; }
    public void IncludeCredits(bool value) { m_IncludeCredits = value; }

    public bool IncludeOrders() { return m_IncludeOrders; }
    public void IncludeOrders(bool value) { m_IncludeOrders = value; }

    public bool IncludeTransfers() { return m_IncludeTransfers; }
    public void IncludeTransfers(bool value) { m_IncludeTransfers = value; }

    public bool IncludeCashDocs() { return m_IncludeCashDocs; }
    public void IncludeCashDocs(bool value) { m_IncludeCashDocs = value; }

    public bool IncludePaid() { return m_IncludePaid; }
    public void IncludePaid(bool value) { m_IncludePaid = value; }

    public bool IncludeUnpaid() { return m_IncludeUnpaid; }
    public void IncludeUnpaid(bool value) { m_IncludeUnpaid = value; }

    public bool IncludeOverdue() { return m_IncludeOverdue; }
    public void IncludeOverdue(bool value) { m_IncludeOverdue = value; }

    public bool IncludeCancelled() { return m_IncludeCancelled; }
    public void IncludeCancelled(bool value) { m_IncludeCancelled = value; }

    public bool IncludeDrafts() { return m_IncludeDrafts; }
    public void IncludeDrafts(bool value) { m_IncludeDrafts = value; }

    public bool IncludeArchived() { return m_IncludeArchived; }
    public void IncludeArchived(bool value) { m_IncludeArchived = value; }

    public int DaysToScan() { return m_DaysToScan; }
    public void DaysToScan(int value) { m_DaysToScan = value; }

    #endregion

    #region Metody

    /// <summary>
    /// Reads every value from one settings section for OrgID, and each GetValue call passes a
    /// fallback value. The seven list types and Paid fall back to on; Unpaid, Overdue, Cancelled,
    /// Drafts and Archived fall back to off; DaysToScan falls back to 3. The method ends by
    /// returning true.
    /// </summary>
    public bool LoadSettings()
    {
        // bool

        ApiClient settings = new ApiClient(OrgID(), false);

        // seznamy
        IncludeIssued(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798627442), true));
        IncludeReceived(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798627402), true));
        IncludeAdvances(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798627363), true));
        IncludeCredits(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798627336), true));
        IncludeOrders(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798628339), true));
        IncludeTransfers(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798627358), true));
        IncludeCashDocs(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798628297), true));
        IncludePaid(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798651460), true));
        IncludeUnpaid(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798651487), false));
        IncludeOverdue(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798651436), false));
        IncludeCancelled(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798651400), false));
        IncludeDrafts(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798651410), false));
        IncludeArchived(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798652397), false));

        DaysToScan(settings.GetValue(StringResources.acq(-798651511), StringResources.acq(-798652360), 3));

        // Close runs only after the last read, so all fourteen reads share one open client.
        settings.Close();
        settings = null;

        // done
        return true;
    }

    /// <summary>
    /// Returns false when the load is cancelled or ResolveDocument reports failure, and true
    /// otherwise. In every case, documents holds the records added before the return.
    /// </summary>
    public bool LoadDocuments(out List<DocumentRecord> documents)
    {
        // Created before anything else, so the out list is valid even when the method returns
        // false early.
        documents = new List<DocumentRecord>();

        DocumentTypeInfo typeInfo = null;

        // Compared with the running count across all days; see the break near the end of the row
        // loop.
        int v_maxLimit = 100;

        QueryParameters parameters;
        parameters = new QueryParameters();
        // One Date parameter is passed with every daily query. The same resource key is read later
        // as the row's time field.
        parameters.Add(StringResources.acq(-798652372), ParameterKind.Date);

        // celkový počet záznamů
        int v_pocetZaznamu = 0;

        // Starts at tomorrow because the loop subtracts a day before its first query. With
        // DaysToScan 3, the days queried are today, yesterday and the day before.
        DateTime dtFrom = DateTime.Now.Date.AddDays(1);

        for (int pocetDnu = 1; pocetDnu <= DaysToScan(); pocetDnu++)
        {

            // kontrola na BREAK
            if (Provider().GetIsCancelDownload())
                // Cancel
                return false;

            // -1 day
            dtFrom = dtFrom.AddDays(-1);

            // The connection is fetched again for each day, whereas ResolveDocument queries
            // through the session's channel instead.
            ConnectionInfo connection = Provider().GetEngineSession().GetConnection();
            string viewName = StringResources.acq(-798652378);

            string[] conditions = new string[1];
            // One condition per day: the formatted resource with the day as a date literal, so
            // each query is limited to that day.
            conditions[0] = string.Format(StringResources.acq(-798652333), QueryExecutor.ParamBuilder.DateLiteral(dtFrom));

            QueryResult ds_Loc = QueryExecutor.Query(connection, viewName,
                QueryExecutor.ParamBuilder.AddConditions(conditions),
                null, parameters, 0, -1);

            // A null result skips the day. The do-while handles the current row before calling
            // Read, so the code assumes the result starts positioned on its first row.
            if (ds_Loc != null)
            {
                // Inside this loop, continue jumps to the Read condition, so a skipped row still
                // moves on to the next one. The first filter skips rows whose desk field differs,
                // ignoring case, from the session's desk.
                do
                {
                    // kontrola na BREAK
                    if (Provider().GetIsCancelDownload())
                        // Cancel
                        return false;

                    // Jen pro správné údaje
                    if (ds_Loc.GetField(StringResources.acq(-798652347)).GetText().ToUpper() != Provider().GetEngineSession().GetDesk().ToUpper())
                        continue;

                    // Pokud se nemají stahovat (nastavení aplikace)
                    string listType = ds_Loc.GetField(StringResources.acq(-798652302)).GetText();

                    // Seven list types map to DocumentKind values, each gated by its own include
                    // flag, and an unknown list type skips the row. GetTypeInfo returns a new
                    // object for each row, so setting actionType below never carries over to
                    // another row.
                    if (listType == StringResources.acq(-798652320))
                    {
                        if (!IncludeIssued())
                            continue;
                        typeInfo = GetTypeInfo(DocumentKind.IssuedInvoice);
                    }
                    else if (listType == StringResources.acq(-798652263))
                    {
                        if (!IncludeReceived())
                            continue;
                        typeInfo = GetTypeInfo(DocumentKind.ReceivedInvoice);
                    }
                    else if (listType == StringResources.acq(-798652270))
                    {
                        if (!IncludeAdvances())
                            continue;
                        typeInfo = GetTypeInfo(DocumentKind.Advance);
                    }
                    else if (listType == StringResources.acq(-798652277))
                    {
                        if (!IncludeCredits())
                            continue;
                        typeInfo = GetTypeInfo(DocumentKind.CreditNote);
                    }
                    else if (listType == StringResources.acq(-798652284))
                    {
                        if (!IncludeOrders())
                            continue;
                        typeInfo = GetTypeInfo(DocumentKind.Order);
                    }
                    else if (listType == StringResources.acq(-798652227))
                    {
                        if (!IncludeTransfers())
                            continue;
                        typeInfo = GetTypeInfo(DocumentKind.Transfer);
                    }
                    else if (listType == StringResources.acq(-798652234))
                    {
                        if (!IncludeCashDocs())
                            continue;
                        typeInfo = GetTypeInfo(DocumentKind.CashDocument);
                    }
                    else
                        continue;

                    // Six action types map to ActionKind values in the same way, and an unknown
                    // action type skips the row.
                    string actionType = ds_Loc.GetField(StringResources.acq(-798652241)).GetText();

                    if (actionType == StringResources.acq(-798625844))
                    {
                        if (!IncludePaid())
                            continue;
                        typeInfo.actionType = ActionKind.Paid;
                    }
                    else if (actionType == StringResources.acq(-798628813))
                    {
                        if (!IncludeUnpaid())
                            continue;
                        typeInfo.actionType = ActionKind.Unpaid;
                    }
                    else if (actionType == StringResources.acq(-798652195))
                    {
                        if (!IncludeOverdue())
                            continue;
                        typeInfo.actionType = ActionKind.Overdue;
                    }
                    else if (actionType == StringResources.acq(-798627964))
                    {
                        if (!IncludeCancelled())
                            continue;
                        typeInfo.actionType = ActionKind.Cancelled;
                    }
                    else if (actionType == StringResources.acq(-798632833))
                    {
                        if (!IncludeDrafts())
                            continue;
                        typeInfo.actionType = ActionKind.Draft;
                    }
                    else if (actionType == StringResources.acq(-798652203))
                    {
                        if (!IncludeArchived())
                            continue;
                        typeInfo.actionType = ActionKind.Archived;
                    }
                    else
                        continue;

                    // Both values stay 0 when ResolveDocument finds no period, no DokladZkratka
                    // value or no matching row. A false from ResolveDocument ends the whole load
                    // with false, not just this row.
                    int documentId = 0;
                    int documentYear = 0;

                    // get DokladID and DokladYear
                    if (!ResolveDocument(ds_Loc, typeInfo, out documentId, out documentYear))
                        return false;

                    DocumentRecord record = new DocumentRecord();
                    // datum + cas
                    DateTime datum = ds_Loc.GetField(StringResources.acq(-798628674)).GetDate();
                    TimeSpan cas = ds_Loc.GetField(StringResources.acq(-798652372)).GetTime();
                    // Only the hours and minutes of the time field are added to the date. For
                    // example, a time of 14:35:50 adds 14 h 35 min and drops the 50 s.
                    record.DatumCas = datum.AddHours(cas.Hours).AddMinutes(cas.Minutes);
                    record.Popis = ds_Loc.GetField(StringResources.acq(-798625938)).GetText();
                    record.Uzivatel = ds_Loc.GetField(StringResources.acq(-798652211)).GetText();
                    // The kinds are stored as the integer values of the DocumentKind and
                    // ActionKind enums.
                    record.TypSeznamu = (int)typeInfo.documentType;
                    record.TypAkce = (int)typeInfo.actionType;
                    record.DokladID = documentId;
                    record.DokladYear = documentYear;
                    record.Cena = ds_Loc.GetField(StringResources.acq(-798652164)).GetDecimal();
                    // This is the same field that ResolveDocument uses to look up the document
                    // row.
                    record.DokladZkratka = ds_Loc.GetField(StringResources.acq(-798652169)).GetText();
                    documents.Add(record);

                    // The count runs across all days. Reaching 100 breaks only this day's row
                    // loop, and the outer loop carries on with the next day.
                    v_pocetZaznamu++;
                    // break if Limit
                    if (v_pocetZaznamu == v_maxLimit) break;

                } while (ds_Loc.Read());
            }

        }

        // Reached when every day is scanned without a cancel; an empty list is a valid result
        // here.
        return true;
    }

    #region Vnitrní metody pro LoadDocuments

    /// <summary>
    /// Finds the period from the row's period field through the session channel. It then looks up
    /// the document in the type's list by period id and by the row's DokladZkratka value in
    /// columnName. The first row's idColumn becomes documentId and the period's Id becomes
    /// documentYear; on any miss, both stay 0. Every path here returns true.
    /// </summary>
    private bool ResolveDocument(QueryResult v_ds_Loc, DocumentTypeInfo v_typ, out int documentId, out int documentYear)
    {
        documentId = 0;
        documentYear = 0;

        TimeSlot period = QueryExecutor.FindPeriod(Provider().GetEngineSession().GetChannel(), v_ds_Loc.GetField(StringResources.acq(-798652185)).GetText());

        if (period != null)
        {
            // An empty DokladZkratka value skips the lookup and leaves both outputs at 0.
            if (!string.IsNullOrEmpty(v_ds_Loc.GetField(StringResources.acq(-798652169)).GetText()))
            {
                FilterSet filter;
                QueryResult ds_LocRadek;

                string[] conditions = new string[2];
                conditions[0] = string.Format(StringResources.acq(-798625866), period.Id);
                conditions[1] = string.Format(StringResources.acq(-798652143), v_typ.columnName, v_ds_Loc.GetField(StringResources.acq(-798652169)).GetText());
                filter = QueryExecutor.ParamBuilder.AddConditions(conditions);

                // Only the two invoice kinds get a non-empty label from GetTypeInfo, so only they
                // get this extra grouped condition. Its value is picked by whether the action is
                // Draft.
                if (!string.IsNullOrEmpty(v_typ.label))
                {
                    filter.Group();
                    string[] labelConditions = new string[1];
                    labelConditions[0] = string.Format(StringResources.acq(-798627894), v_typ.label,
                        v_typ.actionType != ActionKind.Draft ? StringResources.acq(-798652098) : StringResources.acq(-798652157));
                    QueryExecutor.ParamBuilder.AddConditions(ref filter, labelConditions);
                }

                ds_LocRadek = QueryExecutor.Query(Provider().GetEngineSession().GetChannel(), v_typ.listName, filter,
                    null, null, 0, -1);

                if (ds_LocRadek != null)
                {
                    // Reads idColumn from the current row of the result.
                    documentId = ds_LocRadek.GetField(v_typ.idColumn).GetInt();
                    // documentYear receives period.Id unchanged.
                    documentYear = period.Id;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Fills a new descriptor for one kind. Invoices get a separate list for each side plus a
    /// label. Advances and credit notes share one list, while orders, transfers and cash documents
    /// share another with their own column names. A kind outside these seven returns an object with
    /// default fields.
    /// </summary>
    private DocumentTypeInfo GetTypeInfo(DocumentKind v_enumTyp)
    {

        DocumentTypeInfo v_type = new DocumentTypeInfo();

        switch (v_enumTyp)
        {
            case DocumentKind.ReceivedInvoice:
            case DocumentKind.IssuedInvoice:
                v_type.documentType = v_enumTyp;
                // Category follows the kind: Issued for issued invoices and Received for received
                // ones.
                v_type.category = v_enumTyp == DocumentKind.IssuedInvoice ? SideCode.Issued : SideCode.Received;
                v_type.listName = v_enumTyp == DocumentKind.IssuedInvoice ? StringResources.acq(-798627877) : StringResources.acq(-798627924);
                v_type.columnName = StringResources.acq(-798626741);
                v_type.idColumn = StringResources.acq(-798628773);
                v_type.label = StringResources.acq(-798628838);
                break;

            case DocumentKind.Advance:
            case DocumentKind.CreditNote:
                v_type.documentType = v_enumTyp;
                v_type.category = SideCode.Advance;
                v_type.listName = StringResources.acq(-798628666);
                v_type.columnName = StringResources.acq(-798626741);
                v_type.idColumn = StringResources.acq(-798628773);
                // An empty label makes ResolveDocument skip its extra condition.
                v_type.label = string.Empty;
                break;

            case DocumentKind.Order:
            case DocumentKind.Transfer:
            case DocumentKind.CashDocument:
                v_type.documentType = v_enumTyp;
                v_type.category = SideCode.Internal;
                v_type.listName = StringResources.acq(-798628744);
                v_type.columnName = StringResources.acq(-798628723);
                v_type.idColumn = StringResources.acq(-798628697);
                v_type.label = string.Empty;
                break;

            default:
                break;
        }

        return v_type;
    }

    #endregion

    #endregion

    /// <summary>
    /// Per-row descriptor: GetTypeInfo fills every field except actionType, which LoadDocuments
    /// sets after matching the row's action.
    /// </summary>
    private sealed class DocumentTypeInfo
    {
        public DocumentKind documentType;
        public SideCode category;
        public ActionKind actionType;
        public string listName;
        public string columnName;
        public string idColumn;
        public string label;
    }
}
