/*
 * Searches an organisation's documents for user-supplied text and turns the hits into a capped
 * list of report records plus captions. Options come from LoadSettings or the setters. BuildReport
 * picks time slots with GetTimeSlots, splits the search text into terms, and for each slot
 * SearchSlot runs one search method per checked box. Each search method pages through a remote
 * table. For every document it joins chosen field values with AppendFields and, when those do not
 * match, the values of the document's items too, then tests the text with Matches and adds each
 * matching document as a row to the shared resultTable. BuildReport then sorts that table, copies
 * at most 1000 rows into records and fills the header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

/// <summary>
/// An instance is set up first, through LoadSettings or the setters, and BuildReport is called
/// after that. The search methods share resultTable and searchTerms, which hold the state between
/// calls.
/// </summary>
internal sealed class ReportBuilder {
    /// <summary>
    /// Slots to search, filled by BuildReport in descending Id order, so the highest Id is searched
    /// first.
    /// </summary>
    private List<TimeSlot> timeSlots;
    /// <summary>
    /// Created once by the constructor, filled by the three search methods and read by BuildReport.
    /// No shown method clears it, so a second BuildReport on the same instance also sees the rows
    /// found by the first.
    /// </summary>
    private DataTable resultTable;
    /// <summary>
    /// Rebuilt by BuildReport before any search and read only by Matches. Entries are lowercased
    /// unless match case is on. In Phrase mode the list holds exactly one entry.
    /// </summary>
    private List<string> searchTerms;
    /// <summary>
    /// Supplies the engine session (channel, currency, current period) and the cancel flag that
    /// BuildReport and every search loop poll.
    /// </summary>
    private AppContext context;
    private string orgID;
    private string errorMessage;
    /// <summary>
    /// Lower bound for GetTimeSlots: slots ending before 1 January of this year are dropped. It
    /// stays 0 until LoadSettings or SetYear runs, and it must be in 1..9999 for the DateTime built
    /// there.
    /// </summary>
    private int year;
    /// <summary>
    /// Zero means no module filter. Any other value is written into each main query as an extra
    /// condition and switches the sub-caption to the form that includes moduleName.
    /// </summary>
    private int moduleMode;
    private string moduleName;
    private string searchTerm;
    /// <summary>
    /// Used only outside Phrase mode. It wraps each word in the same format that AppendFields
    /// applies to every field value.
    /// </summary>
    private bool quoteTerms;
    private bool matchCase;
    /// <summary>
    /// Chooses how Matches combines searchTerms (Any, All or Phrase). Any other value falls to the
    /// default branch, which matches nothing.
    /// </summary>
    private MatchMode matchMode;
    /// <summary>
    /// Each check flag from here to checkExport enables one search call in SearchSlot. With every
    /// flag false, no document is searched and the report is empty.
    /// </summary>
    private bool checkOwner;
    private bool checkDelivery;
    private bool checkSupplier;
    private bool checkPayment;
    private bool checkCarrier;
    private bool checkReturns;
    private bool checkWarranty;
    private bool checkGift;
    private bool checkSurcharge;
    private bool checkDiscount;
    private bool checkExport;

    /// <summary>
    /// The context and orgID must be given here. orgID is read by LoadSettings and context by every
    /// search.
    /// </summary>
    public ReportBuilder(AppContext context, string orgID) {
        this.SetContext(context);
        this.SetOrgID(orgID);
        // Must run before any search, because the search methods add rows to resultTable without
        // checking that it exists.
        CreateTable();
    }

    public AppContext GetContext() {
        return context;
    }

    public void SetContext(AppContext value) {
        context = value;
    }

    public string GetOrgID() {
        return orgID;
    }

    public void SetOrgID(string value) {
        orgID = value;
    }

    public string GetErrorMessage() {
        return errorMessage;
    }

    public int GetYear() {
        return year;
    }

    /// <summary>
    /// No range check is made here. A year outside 1..9999 only fails later, when GetTimeSlots
    /// builds its DateTime.
    /// </summary>
    public void SetYear(int value) {
        year = value;
    }

    public int GetModuleMode() {
        return moduleMode;
    }

    /// <summary>
    /// Any int is accepted. Zero is treated as "all modules" by the query builders and by the
    /// caption in BuildReport.
    /// </summary>
    public void SetModuleMode(int value) {
        moduleMode = value;
    }

    public string GetModuleName() {
        return moduleName;
    }

    public void SetModuleName(string value) {
        moduleName = value;
    }

    public string GetSearchTerm() {
        return searchTerm;
    }

    /// <summary>
    /// BuildReport splits or lowercases this value without a null check, so it must be set, for
    /// example by LoadSettings, before a build.
    /// </summary>
    public void SetSearchTerm(string value) {
        searchTerm = value;
    }

    public bool IsQuoteTerms() {
        return quoteTerms;
    }

    public void SetQuoteTerms(bool value) {
        quoteTerms = value;
    }

    public bool IsMatchCase() {
        return matchCase;
    }

    public void SetMatchCase(bool value) {
        matchCase = value;
    }

    public MatchMode GetMatchMode() {
        return matchMode;
    }

    public void SetMatchMode(MatchMode value) {
        matchMode = value;
    }

    public bool IsCheckOwner() {
        return checkOwner;
    }

    public void SetCheckOwner(bool value) {
        checkOwner = value;
    }

    public bool IsCheckDelivery() {
        return checkDelivery;
    }

    public void SetCheckDelivery(bool value) {
        checkDelivery = value;
    }

    public bool IsCheckSupplier() {
        return checkSupplier;
    }

    public void SetCheckSupplier(bool value) {
        checkSupplier = value;
    }

    public bool IsCheckPayment() {
        return checkPayment;
    }

    public void SetCheckPayment(bool value) {
        checkPayment = value;
    }

    public bool IsCheckCarrier() {
        return checkCarrier;
    }

    public void SetCheckCarrier(bool value) {
        checkCarrier = value;
    }

    public bool IsCheckReturns() {
        return checkReturns;
    }

    public void SetCheckReturns(bool value) {
        checkReturns = value;
    }

    public bool IsCheckWarranty() {
        return checkWarranty;
    }

    public void SetCheckWarranty(bool value) {
        checkWarranty = value;
    }

    public bool IsCheckGift() {
        return checkGift;
    }

    public void SetCheckGift(bool value) {
        checkGift = value;
    }

    public bool IsCheckSurcharge() {
        return checkSurcharge;
    }

    public void SetCheckSurcharge(bool value) {
        checkSurcharge = value;
    }

    public bool IsCheckDiscount() {
        return checkDiscount;
    }

    public void SetCheckDiscount(bool value) {
        checkDiscount = value;
    }

    public bool IsCheckExport() {
        return checkExport;
    }

    public void SetCheckExport(bool value) {
        checkExport = value;
    }

    /// <summary>
    /// Reads every search option from one section of the organisation's settings. Each value
    /// has a default: the current year, mode 0, empty texts and unchecked boxes.
    /// </summary>
    public bool LoadSettings() {
        // Settings are read for the organisation given to the constructor. Each GetValue call
        // takes this section, a key and a default whose type matches the setter it feeds: int for
        // year and mode, string for texts, bool for check boxes.
        ApiClient settings = new ApiClient(GetOrgID(), false);
        string section = StringResources.acq(-798652026);
        // The fallback is the year of the local clock at the time of loading, not a fixed value.
        SetYear(settings.GetValue(section, StringResources.acq(-798627514), DateTime.Now.Year));
        SetModuleMode(settings.GetValue(section, StringResources.acq(-798627478), 0));
        SetModuleName(settings.GetValue(section, StringResources.acq(-798627428), string.Empty));
        SetSearchTerm(settings.GetValue(section, StringResources.acq(-798651991), string.Empty));
        SetQuoteTerms(settings.GetValue(section, StringResources.acq(-798651942), false));
        SetMatchCase(settings.GetValue(section, StringResources.acq(-798651953), false));
        // The match mode is stored as an int and cast without checking. A stored number with no
        // MatchMode member still loads, and Matches then returns false for every document.
        SetMatchMode((MatchMode)settings.GetValue(section, StringResources.acq(-798651914), 0));
        SetCheckOwner(settings.GetValue(section, StringResources.acq(-798627442), false));
        SetCheckDelivery(settings.GetValue(section, StringResources.acq(-798627402), false));
        SetCheckSupplier(settings.GetValue(section, StringResources.acq(-798627363), false));
        SetCheckPayment(settings.GetValue(section, StringResources.acq(-798627336), false));
        SetCheckCarrier(settings.GetValue(section, StringResources.acq(-798627358), false));
        SetCheckReturns(settings.GetValue(section, StringResources.acq(-798628339), false));
        SetCheckWarranty(settings.GetValue(section, StringResources.acq(-798628297), false));
        SetCheckGift(settings.GetValue(section, StringResources.acq(-798628263), false));
        SetCheckSurcharge(settings.GetValue(section, StringResources.acq(-798628287), false));
        SetCheckDiscount(settings.GetValue(section, StringResources.acq(-798628248), false));
        SetCheckExport(settings.GetValue(section, StringResources.acq(-798628207), false));
        // Close() is called after all values are read. The method returns true whenever no
        // exception is raised.
        settings.Close();
        return true;
    }

    /// <summary>
    /// Both out values are created first, so the caller always receives non-null objects, even when
    /// the method returns false.
    /// </summary>
    public bool BuildReport(out List<InvoiceRecord> records, out ReportHeader2 header) {
        records = new List<InvoiceRecord>();
        header = new ReportHeader2();
        // Slots are chosen from the year setting. If none qualifies, GetTimeSlots supplies the
        // current period, so the list holds at least one entry.
        List<TimeSlot> slots = GetTimeSlots();
        timeSlots = slots.OrderByDescending(slot => slot.Id).ToList();
        // When the context's GetIsCancelDownload() reports true, the build returns false before any
        // search runs and hands back empty records and header.
        if (this.GetContext().GetIsCancelDownload()) {
            return false;
        }
        // Terms are rebuilt on every call, so option changes made between builds take effect.
        searchTerms = new List<string>();
        // Phrase mode keeps the whole search text, spaces included, as one entry. Quoting is not
        // applied here.
        if (GetMatchMode() == MatchMode.Phrase) {
            if (IsMatchCase()) {
                searchTerms.Add(GetSearchTerm());
            } else {
                // ToLower here and in AppendFields makes the test case-insensitive: both sides are
                // lowered with the same culture rules.
                searchTerms.Add(GetSearchTerm().ToLower());
            }
        } else {
            // The split is on single spaces only. "red  box" gives "red", "" and "box"; the empty
            // piece fails the Trim test below, so the terms are "red" and "box".
            string[] words = GetSearchTerm().Split(new char[] { ' ' });
            string term;
            foreach (string word in words) {
                // If the search text is empty or only spaces, no term is added and the list stays
                // empty. Matches then finds nothing in Any and All mode, and the report gets the
                // no-rows note.
                if (!string.IsNullOrEmpty(word.Trim())) {
                    // The same format string is used in AppendFields for each whole field value. A
                    // quoted word therefore has the same shape as a complete field line in the
                    // searched text.
                    term = IsQuoteTerms() ? string.Format(StringResources.acq(-798652902), word) : word;
                    if (!IsMatchCase()) {
                        term = term.ToLower();
                    }
                    searchTerms.Add(term);
                }
            }
        }
        // Each slot is searched in turn. A false result from SearchSlot or a raised
        // GetIsCancelDownload() ends the build with false, and the rows collected so far are not
        // turned into records.
        foreach (TimeSlot slot in timeSlots) {
            // Polled again before every slot, so a cancel between slots stops the build without
            // searching the remaining slots.
            if (this.GetContext().GetIsCancelDownload()) {
                return false;
            }
            if (!SearchSlot(slot.Id)) {
                return false;
            }
        }
        // Caps the records handed back. The full row count is still used for the notes below. With
        // 1250 rows, 1000 records are returned and the note reports 250.
        int maxRows = 1000;
        // Count starts at 1 and the loop breaks once it exceeds maxRows, so exactly maxRows
        // records are copied at most.
        int count = 1;
        // An empty filter selects every row, and the second argument is a DataTable sort
        // expression. The cap above therefore keeps the first 1000 rows in that order.
        foreach (DataRow row in resultTable.Select(string.Empty, StringResources.acq(-798628167))) {
            if (count > maxRows) {
                break;
            }
            InvoiceRecord record = new InvoiceRecord();
            // These direct casts rely on the column types set in CreateTable. Every search method
            // fills all ten columns, so no cast meets DBNull.
            record.DatumVystaveni = (DateTime)row[StringResources.acq(-798628189)];
            record.Popis = row[StringResources.acq(-798625938)].ToString();
            record.ModuleType = (int)row[StringResources.acq(-798628152)];
            record.ModuleID = (int)row[StringResources.acq(-798628103)];
            record.ModuleYear = (int)row[StringResources.acq(-798628120)];
            record.CenaCelkemSDPH = (decimal)row[StringResources.acq(-798628071)];
            record.CisloDokladu = row[StringResources.acq(-798628082)].ToString();
            record.Mena = row[StringResources.acq(-798630925)].ToString();
            record.OdbDodNazev = row[StringResources.acq(-798652906)].ToString();
            records.Add(record);
            count++;
        }
        // The caption shows the search text as it was entered, not the lowercased or quoted terms.
        header.ReportCaption = string.Format(StringResources.acq(-798652872), GetSearchTerm());
        // Mode 0 yields a caption with only the year. Any other mode adds the module name, which
        // is therefore expected to be set when a module is chosen.
        if (GetModuleMode() == 0) {
            header.SubReportCaption = string.Format(StringResources.acq(-798628007), GetYear());
        } else {
            header.SubReportCaption = string.Format(StringResources.acq(-798652825), GetModuleName(), GetYear());
        }
        // The two notes exclude each other: more than maxRows rows and zero rows cannot both hold.
        if (resultTable.Rows.Count > maxRows) {
            header.PoznamkaNaKonci = string.Format(StringResources.acq(-798628031), resultTable.Rows.Count - maxRows);
        }
        if (resultTable.Rows.Count == 0) {
            header.PoznamkaNaKonci = StringResources.acq(-798652764);
        }
        return true;
    }

    /// <summary>
    /// Runs the enabled searches for one slot in a fixed order, all adding to the same resultTable.
    /// The first search that returns false stops the rest and makes BuildReport return false.
    /// </summary>
    private bool SearchSlot(int slotId) {
        if (IsCheckOwner()) {
            // Owner and delivery both use SearchInvoices. Owner passes issued = false and delivery
            // passes issued = true, which picks the table, the field set and the module type
            // written to each row.
            if (!this.SearchInvoices(slotId, false)) {
                return false;
            }
        }
        if (IsCheckDelivery() && !this.SearchInvoices(slotId, true)) {
            return false;
        }
        // Warranty, returns and carrier go through SearchLedgerDocuments, which queries its own
        // table by document type. Warranty passes the same type string that the gift check later
        // passes to SearchDocuments.
        if (IsCheckWarranty() && !this.SearchLedgerDocuments(slotId, StringResources.acq(-798625844))) {
            return false;
        }
        if (IsCheckReturns() && !this.SearchLedgerDocuments(slotId, StringResources.acq(-798627956))) {
            return false;
        }
        if (IsCheckCarrier() && !this.SearchLedgerDocuments(slotId, StringResources.acq(-798632889))) {
            return false;
        }
        // The remaining six kinds share SearchDocuments. Only the document-type string differs,
        // and it also decides the row's module kind and the address fields searched.
        if (IsCheckSupplier() && !SearchDocuments(slotId, StringResources.acq(-798632833))) {
            return false;
        }
        if (IsCheckPayment() && !SearchDocuments(slotId, StringResources.acq(-798627964))) {
            return false;
        }
        if (IsCheckGift() && !SearchDocuments(slotId, StringResources.acq(-798625844))) {
            return false;
        }
        if (IsCheckSurcharge() && !SearchDocuments(slotId, StringResources.acq(-798627908))) {
            return false;
        }
        if (IsCheckDiscount() && !SearchDocuments(slotId, StringResources.acq(-798627916))) {
            return false;
        }
        if (IsCheckExport() && !SearchDocuments(slotId, StringResources.acq(-798632736))) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Searches invoice headers of one slot and, when the header text does not match, the text of
    /// their items too. Each match adds one row to resultTable. Results are read in pages of
    /// pageSize rows.
    /// </summary>
    private bool SearchInvoices(int slotId, bool issued) {
        // Header fields to search. The first eight are common to both directions, and the branch
        // below adds the party and address fields of the chosen direction.
        List<string> fields = new List<string>();
        fields.Add(StringResources.acq(-798626741));
        fields.Add(StringResources.acq(-798625938));
        fields.Add(StringResources.acq(-798652697));
        fields.Add(StringResources.acq(-798652649));
        fields.Add(StringResources.acq(-798652667));
        fields.Add(StringResources.acq(-798652621));
        fields.Add(StringResources.acq(-798652639));
        fields.Add(StringResources.acq(-798652592));
        // The two branches add different party and address fields. The field list must match the
        // columns the chosen table returns, or Read is asked for fields that table lacks.
        if (issued) {
            fields.Add(StringResources.acq(-798652608));
            fields.Add(StringResources.acq(-798652546));
            fields.Add(StringResources.acq(-798652562));
            fields.Add(StringResources.acq(-798652514));
            fields.Add(StringResources.acq(-798652530));
            fields.Add(StringResources.acq(-798652484));
            fields.Add(StringResources.acq(-798652501));
            fields.Add(StringResources.acq(-798652455));
            fields.Add(StringResources.acq(-798652457));
            fields.Add(StringResources.acq(-798652475));
            fields.Add(StringResources.acq(-798652431));
            fields.Add(StringResources.acq(-798652434));
            fields.Add(StringResources.acq(-798653412));
            fields.Add(StringResources.acq(-798653430));
            fields.Add(StringResources.acq(-798653434));
            fields.Add(StringResources.acq(-798653385));
            fields.Add(StringResources.acq(-798653402));
            fields.Add(StringResources.acq(-798653353));
            fields.Add(StringResources.acq(-798653370));
            fields.Add(StringResources.acq(-798653321));
        } else {
            fields.Add(StringResources.acq(-798653337));
            fields.Add(StringResources.acq(-798653291));
            fields.Add(StringResources.acq(-798653307));
            fields.Add(StringResources.acq(-798653259));
            fields.Add(StringResources.acq(-798653275));
            fields.Add(StringResources.acq(-798653229));
            fields.Add(StringResources.acq(-798653246));
            fields.Add(StringResources.acq(-798621920));
        }
        QueryResult result;
        DataRow row;
        // Fields read from the direct item rows of a header.
        List<string> itemFields = new List<string>();
        itemFields.Add(StringResources.acq(-798625938));
        itemFields.Add(StringResources.acq(-798621920));
        itemFields.Add(StringResources.acq(-798653197));
        itemFields.Add(StringResources.acq(-798652667));
        itemFields.Add(StringResources.acq(-798652592));
        itemFields.Add(StringResources.acq(-798652649));
        itemFields.Add(StringResources.acq(-798652621));
        itemFields.Add(StringResources.acq(-798625936));
        itemFields.Add(StringResources.acq(-798653214));
        // Fields read from the item rows of a linked document. Each value becomes its own line in
        // the text, so the list order changes only the layout of the text, not whether a term is
        // found inside a value.
        List<string> linkedItemFields = new List<string>();
        linkedItemFields.Add(StringResources.acq(-798625938));
        linkedItemFields.Add(StringResources.acq(-798621920));
        linkedItemFields.Add(StringResources.acq(-798653156));
        linkedItemFields.Add(StringResources.acq(-798652621));
        linkedItemFields.Add(StringResources.acq(-798625936));
        linkedItemFields.Add(StringResources.acq(-798652667));
        linkedItemFields.Add(StringResources.acq(-798652649));
        linkedItemFields.Add(StringResources.acq(-798652592));
        linkedItemFields.Add(StringResources.acq(-798653214));
        QueryResult items;
        QueryResult linkedDocument;
        RemoteDataChannel channel;
        string table;
        string[] conditions;
        StringBuilder text;
        // Both flags are reused across rows, but each is assigned for a row before it is read, so
        // no value carries over from a previous document.
        bool found = false;
        bool isLinked = false;
        string documentKind;
        // Each pass of the outer loop asks for one page. Offsets go 0, 10000, 20000 and so on.
        int pageSize = 10000;
        int offset = 0;
        while (true) {
            // Both branches query the same table. The module branch only adds a second condition,
            // whose format is filled with one of two values picked by direction plus the module
            // mode.
            if (GetModuleMode() == 0) {
                channel = this.GetContext().GetEngineSession().GetChannel();
                table = issued ? StringResources.acq(-798627877) : StringResources.acq(-798627924);
                conditions = new string[1];
                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                // Returns null when there is nothing to read, which is the only way out of the
                // surrounding while loop.
                result = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);
            } else {
                channel = this.GetContext().GetEngineSession().GetChannel();
                table = issued ? StringResources.acq(-798627877) : StringResources.acq(-798627924);
                conditions = new string[2];
                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                conditions[1] = string.Format(StringResources.acq(-798627894), issued ? StringResources.acq(-798627862) : StringResources.acq(-798627846), GetModuleMode());
                result = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);
            }
            if (result == null) {
                break;
            }
            _ = result.Count;
            // The body reads the current row before the first Read(), so a returned result is
            // treated as already positioned on its first row.
            do {
                // This break leaves only the row loop of the current page. The outer loop still
                // advances the offset.
                if (this.GetContext().GetIsCancelDownload()) {
                    break;
                }
                // A header is searched only when its number field is non-empty, the flag read by
                // IsNull() is false, and the field read by GetInt() is 0.
                if (!string.IsNullOrEmpty(result.GetField(StringResources.acq(-798626741)).GetText()) && !result.GetField(StringResources.acq(-798628838)).IsNull() && result.GetField(StringResources.acq(-798626589)).GetInt() == 0) {
                    // The kind picks the extra text source: one kind searches its own items, four
                    // kinds search the items of a linked document, and any other kind is skipped.
                    documentKind = result.GetField(StringResources.acq(-798628856)).GetText();
                    if (documentKind != null) {
                        if (documentKind == StringResources.acq(-798627908)) {
                            isLinked = false;
                        } else if (documentKind == StringResources.acq(-798628861) || documentKind == StringResources.acq(-798628805) || documentKind == StringResources.acq(-798628813) || documentKind == StringResources.acq(-798625844)) {
                            isLinked = true;
                        } else {
                            // Inside a do-while, continue jumps to the result.Read() condition, so
                            // the row is skipped and reading goes on with the next one.
                            continue;
                        }
                        // A fresh buffer per document keeps one document's text from matching
                        // another.
                        text = new StringBuilder();
                        this.AppendFields(ref text, result, fields);
                        // Header text is tested first. Item queries run only when it fails, which
                        // saves one or two remote queries per matching header.
                        found = this.Matches(text);
                        if (!found) {
                            if (isLinked) {
                                channel = this.GetContext().GetEngineSession().GetChannel();
                                // The linked document is looked up in the table that
                                // SearchDocuments uses. The type value is chosen by direction, and
                                // the reference is this header's ID field.
                                table = StringResources.acq(-798628666);
                                conditions = new string[3];
                                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                                conditions[1] = string.Format(StringResources.acq(-798628619), issued ? StringResources.acq(-798653174) : StringResources.acq(-798628813));
                                conditions[2] = string.Format(StringResources.acq(-798653182), result.GetField(StringResources.acq(-798628773)).GetInt());
                                linkedDocument = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, 0, -1);
                                // Only the first row of the lookup is used. Its ID then selects
                                // the item rows that are appended.
                                if (linkedDocument != null) {
                                    channel = this.GetContext().GetEngineSession().GetChannel();
                                    table = StringResources.acq(-798653131);
                                    conditions = new string[2];
                                    conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                                    conditions[1] = string.Format(StringResources.acq(-798653148), linkedDocument.GetField(StringResources.acq(-798628773)).GetInt());
                                    items = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, 0, -1);
                                    if (items != null) {
                                        do {
                                            // Item values are appended after the header values in
                                            // the same buffer. In All mode, one term can be found
                                            // in the header and another in an item.
                                            this.AppendFields(ref text, items, linkedItemFields);
                                        } while (items.Read());
                                        found = this.Matches(text);
                                    }
                                }
                            } else {
                                channel = this.GetContext().GetEngineSession().GetChannel();
                                // The direct item table differs by direction. Items are found by
                                // the header's ID field, using the same condition format as the
                                // linked-item query.
                                table = issued ? StringResources.acq(-798653115) : StringResources.acq(-798653098);
                                conditions = new string[2];
                                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                                conditions[1] = string.Format(StringResources.acq(-798653148), result.GetField(StringResources.acq(-798628773)).GetInt());
                                items = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, 0, -1);
                                if (items != null) {
                                    do {
                                        this.AppendFields(ref text, items, itemFields);
                                    } while (items.Read());
                                    found = this.Matches(text);
                                }
                            }
                        }
                        // For a match, the row's columns follow CreateTable. Module type is 0 for
                        // issued invoices and 1 otherwise, and the slot id goes into the year
                        // column that BuildReport copies to ModuleYear.
                        if (found) {
                            // A document with its own currency takes its total from one amount
                            // field and its currency code from the row. Without a currency,
                            // another amount field is used and the currency comes from the
                            // context's GetEngineSession().GetCurrency().
                            bool hasCurrency = !string.IsNullOrEmpty(result.GetField(StringResources.acq(-798630925)).GetText());
                            row = resultTable.NewRow();
                            // A new Guid per row keeps rows apart even when two documents share a
                            // date.
                            row[StringResources.acq(-798633314)] = Guid.NewGuid();
                            row[StringResources.acq(-798628189)] = result.GetField(StringResources.acq(-798628821)).GetDate();
                            row[StringResources.acq(-798625938)] = result.GetField(StringResources.acq(-798625938)).GetText();
                            row[StringResources.acq(-798628152)] = issued ? 0 : 1;
                            row[StringResources.acq(-798628103)] = result.GetField(StringResources.acq(-798628773)).GetInt();
                            row[StringResources.acq(-798628120)] = slotId;
                            // Math.Round on a decimal uses banker's rounding by default, so 12.345
                            // becomes 12.34 and 12.355 becomes 12.36.
                            row[StringResources.acq(-798628071)] = Math.Round(result.GetField(hasCurrency ? StringResources.acq(-798626665) : StringResources.acq(-798628777)).GetDecimal(), 2);
                            row[StringResources.acq(-798628082)] = result.GetField(StringResources.acq(-798626741)).GetText();
                            row[StringResources.acq(-798630925)] = hasCurrency ? result.GetField(StringResources.acq(-798630925)).GetText() : this.GetContext().GetEngineSession().GetCurrency();
                            // The partner name is taken from a field that appears only in the
                            // matching branch of the field list above, so each direction reads a
                            // field its own table supplies.
                            row[StringResources.acq(-798652906)] = result.GetField(issued ? StringResources.acq(-798652546) : StringResources.acq(-798653291)).GetText();
                            resultTable.Rows.Add(row);
                        }
                    }
                }
            } while (result.Read());
            // The next page is requested even when GetIsCancelDownload() ended reading this page
            // early. Only a null result ends the paging loop.
            offset += pageSize;
        }
        // The return is reached only after the paging loop ends on a null page.
        return true;
    }

    /// <summary>
    /// Works like SearchInvoices on a ledger table filtered by documentType. Every header without a
    /// match gets an item lookup, and each match adds one row. The module kind written is derived
    /// from documentType.
    /// </summary>
    private bool SearchLedgerDocuments(int slotId, string documentType) {
        // One fixed field list serves all three ledger document types, unlike the branches in the
        // two sibling methods.
        List<string> fields = new List<string>();
        fields.Add(StringResources.acq(-798628723));
        fields.Add(StringResources.acq(-798653370));
        fields.Add(StringResources.acq(-798653068));
        fields.Add(StringResources.acq(-798652546));
        fields.Add(StringResources.acq(-798652562));
        fields.Add(StringResources.acq(-798652514));
        fields.Add(StringResources.acq(-798652530));
        fields.Add(StringResources.acq(-798652484));
        fields.Add(StringResources.acq(-798652501));
        fields.Add(StringResources.acq(-798652455));
        fields.Add(StringResources.acq(-798652457));
        fields.Add(StringResources.acq(-798652475));
        fields.Add(StringResources.acq(-798652431));
        fields.Add(StringResources.acq(-798652434));
        fields.Add(StringResources.acq(-798653412));
        fields.Add(StringResources.acq(-798653430));
        fields.Add(StringResources.acq(-798652592));
        fields.Add(StringResources.acq(-798652649));
        fields.Add(StringResources.acq(-798652667));
        fields.Add(StringResources.acq(-798625938));
        fields.Add(StringResources.acq(-798652639));
        fields.Add(StringResources.acq(-798653086));
        fields.Add(StringResources.acq(-798653037));
        fields.Add(StringResources.acq(-798653052));
        fields.Add(StringResources.acq(-798628694));
        fields.Add(StringResources.acq(-798653004));
        fields.Add(StringResources.acq(-798653021));
        fields.Add(StringResources.acq(-798652621));
        fields.Add(StringResources.acq(-798652697));
        QueryResult result;
        DataRow row;
        List<string> itemFields = new List<string>();
        itemFields.Add(StringResources.acq(-798629037));
        itemFields.Add(StringResources.acq(-798653156));
        itemFields.Add(StringResources.acq(-798652621));
        itemFields.Add(StringResources.acq(-798625936));
        itemFields.Add(StringResources.acq(-798652667));
        itemFields.Add(StringResources.acq(-798652649));
        itemFields.Add(StringResources.acq(-798652592));
        itemFields.Add(StringResources.acq(-798621920));
        itemFields.Add(StringResources.acq(-798653214));
        bool found = false;
        ModuleKind kind;
        QueryResult items;
        RemoteDataChannel channel;
        string table;
        string[] conditions;
        int linkedId = 0;
        int pageSize = 10000;
        int offset = 0;
        while (true) {
            if (GetModuleMode() == 0) {
                channel = this.GetContext().GetEngineSession().GetChannel();
                table = StringResources.acq(-798628744);
                conditions = new string[2];
                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                conditions[1] = string.Format(StringResources.acq(-798628745), documentType);
                result = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);
            } else {
                channel = this.GetContext().GetEngineSession().GetChannel();
                table = StringResources.acq(-798628744);
                conditions = new string[3];
                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                conditions[1] = string.Format(StringResources.acq(-798628745), documentType);
                // The module condition here uses its own format string, distinct from the ones in
                // SearchInvoices and SearchDocuments.
                conditions[2] = string.Format(StringResources.acq(-798628711), GetModuleMode());
                result = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);
            }
            // Paging ends only on a null page, as in SearchInvoices. Offsets advance by pageSize
            // on every pass.
            if (result == null) {
                break;
            }
            _ = result.Count;
            do {
                if (this.GetContext().GetIsCancelDownload()) {
                    break;
                }
                // Rows whose number field is empty are passed over. They are neither matched nor
                // added.
                if (!string.IsNullOrEmpty(result.GetField(StringResources.acq(-798628723)).GetText())) {
                    StringBuilder text = new StringBuilder();
                    this.AppendFields(ref text, result, fields);
                    found = this.Matches(text);
                    if (!found) {
                        // One ID field is preferred and the other is the fallback. If the first is
                        // 0 and the second is 57, linkedId is 57; if the first is 12, it is 12
                        // whatever the second holds.
                        linkedId = result.GetField(StringResources.acq(-798652972)).GetInt() != 0 ? result.GetField(StringResources.acq(-798652972)).GetInt() : result.GetField(StringResources.acq(-798628697)).GetInt();
                        channel = this.GetContext().GetEngineSession().GetChannel();
                        table = StringResources.acq(-798652989);
                        conditions = new string[3];
                        conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                        // Items are found by a text field of the header together with linkedId,
                        // not by the header's own ID alone.
                        conditions[1] = string.Format(StringResources.acq(-798652942), result.GetField(StringResources.acq(-798653925)).GetText());
                        conditions[2] = string.Format(StringResources.acq(-798653940), linkedId);
                        items = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, 0, -1);
                        if (items != null) {
                            do {
                                this.AppendFields(ref text, items, itemFields);
                            } while (items.Read());
                            found = this.Matches(text);
                        }
                    }
                    if (found) {
                        bool hasCurrency = !string.IsNullOrEmpty(result.GetField(StringResources.acq(-798630925)).GetText());
                        row = resultTable.NewRow();
                        row[StringResources.acq(-798633314)] = Guid.NewGuid();
                        row[StringResources.acq(-798628189)] = result.GetField(StringResources.acq(-798628674)).GetDate();
                        row[StringResources.acq(-798625938)] = result.GetField(StringResources.acq(-798628694)).GetText();
                        // Warranty is the starting value, so a documentType matching none of the
                        // three strings is recorded as Warranty. SearchSlot passes only these
                        // three strings.
                        kind = ModuleKind.Warranty;
                        if (documentType == StringResources.acq(-798625844)) {
                            kind = ModuleKind.Warranty;
                        } else if (documentType == StringResources.acq(-798632889)) {
                            kind = ModuleKind.Carrier;
                        } else if (documentType == StringResources.acq(-798627956)) {
                            kind = ModuleKind.Returns;
                        }
                        row[StringResources.acq(-798628152)] = (int)kind;
                        // The module ID comes from the field that also serves as the fallback for
                        // linkedId above.
                        row[StringResources.acq(-798628103)] = result.GetField(StringResources.acq(-798628697)).GetInt();
                        row[StringResources.acq(-798628120)] = slotId;
                        // The amount and currency pair is the same one SearchDocuments uses.
                        // SearchInvoices reads different amount fields.
                        row[StringResources.acq(-798628071)] = Math.Round(result.GetField(hasCurrency ? StringResources.acq(-798628650) : StringResources.acq(-798626632)).GetDecimal(), 2);
                        row[StringResources.acq(-798628082)] = result.GetField(StringResources.acq(-798628723)).GetText();
                        row[StringResources.acq(-798630925)] = hasCurrency ? result.GetField(StringResources.acq(-798630925)).GetText() : this.GetContext().GetEngineSession().GetCurrency();
                        row[StringResources.acq(-798652906)] = result.GetField(StringResources.acq(-798652546)).GetText();
                        resultTable.Rows.Add(row);
                    }
                }
            } while (result.Read());
            offset += pageSize;
        }
        return true;
    }

    /// <summary>
    /// Searches one document type of one slot. The header fields are tested first and the item
    /// lines second, and each match adds a row whose module kind follows documentType.
    /// </summary>
    private bool SearchDocuments(int slotId, string documentType) {
        List<string> fields = new List<string>();
        fields.Add(StringResources.acq(-798626741));
        fields.Add(StringResources.acq(-798625938));
        fields.Add(StringResources.acq(-798621920));
        fields.Add(StringResources.acq(-798653037));
        fields.Add(StringResources.acq(-798653052));
        fields.Add(StringResources.acq(-798653068));
        fields.Add(StringResources.acq(-798652546));
        fields.Add(StringResources.acq(-798652562));
        fields.Add(StringResources.acq(-798652514));
        fields.Add(StringResources.acq(-798652530));
        fields.Add(StringResources.acq(-798652484));
        // Three of the six document types add six more address fields to the searched text. The
        // other three search without them.
        if (documentType == StringResources.acq(-798632833) || documentType == StringResources.acq(-798627908) || documentType == StringResources.acq(-798627916)) {
            fields.Add(StringResources.acq(-798652501));
            fields.Add(StringResources.acq(-798652455));
            fields.Add(StringResources.acq(-798652457));
            fields.Add(StringResources.acq(-798652475));
            fields.Add(StringResources.acq(-798652431));
            fields.Add(StringResources.acq(-798652434));
        }
        fields.Add(StringResources.acq(-798653412));
        fields.Add(StringResources.acq(-798653430));
        fields.Add(StringResources.acq(-798652592));
        fields.Add(StringResources.acq(-798652649));
        fields.Add(StringResources.acq(-798652667));
        fields.Add(StringResources.acq(-798652639));
        fields.Add(StringResources.acq(-798653903));
        fields.Add(StringResources.acq(-798653021));
        fields.Add(StringResources.acq(-798652697));
        fields.Add(StringResources.acq(-798652621));
        QueryResult result;
        DataRow row;
        List<string> itemFields = new List<string>();
        itemFields.Add(StringResources.acq(-798625938));
        itemFields.Add(StringResources.acq(-798621920));
        itemFields.Add(StringResources.acq(-798653156));
        itemFields.Add(StringResources.acq(-798652621));
        itemFields.Add(StringResources.acq(-798625936));
        itemFields.Add(StringResources.acq(-798652667));
        itemFields.Add(StringResources.acq(-798652649));
        itemFields.Add(StringResources.acq(-798652592));
        itemFields.Add(StringResources.acq(-798653214));
        ModuleKind kind;
        bool found = false;
        QueryResult items;
        RemoteDataChannel channel;
        string table;
        string[] conditions;
        int pageSize = 10000;
        int offset = 0;
        while (true) {
            if (GetModuleMode() == 0) {
                channel = this.GetContext().GetEngineSession().GetChannel();
                // This table is also the one SearchInvoices consults to find a linked document.
                table = StringResources.acq(-798628666);
                conditions = new string[2];
                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                conditions[1] = string.Format(StringResources.acq(-798628619), documentType);
                result = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);
            } else {
                channel = this.GetContext().GetEngineSession().GetChannel();
                table = StringResources.acq(-798628666);
                conditions = new string[3];
                conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                conditions[1] = string.Format(StringResources.acq(-798628619), documentType);
                conditions[2] = string.Format(StringResources.acq(-798628580), GetModuleMode());
                result = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);
            }
            if (result == null) {
                break;
            }
            _ = result.Count;
            do {
                if (this.GetContext().GetIsCancelDownload()) {
                    break;
                }
                // As in the ledger search, a header with an empty number field is skipped
                // entirely.
                if (!string.IsNullOrEmpty(result.GetField(StringResources.acq(-798626741)).GetText())) {
                    StringBuilder text = new StringBuilder();
                    this.AppendFields(ref text, result, fields);
                    found = this.Matches(text);
                    if (!found) {
                        // The item table and its condition format are shared with the linked-item
                        // path of SearchInvoices.
                        channel = this.GetContext().GetEngineSession().GetChannel();
                        table = StringResources.acq(-798653131);
                        conditions = new string[2];
                        conditions[0] = string.Format(StringResources.acq(-798625866), slotId);
                        conditions[1] = string.Format(StringResources.acq(-798653148), result.GetField(StringResources.acq(-798628773)).GetInt());
                        items = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, 0, -1);
                        if (items != null) {
                            do {
                                this.AppendFields(ref text, items, itemFields);
                            } while (items.Read());
                            found = this.Matches(text);
                        }
                    }
                    if (found) {
                        bool hasCurrency = !string.IsNullOrEmpty(result.GetField(StringResources.acq(-798630925)).GetText());
                        row = resultTable.NewRow();
                        row[StringResources.acq(-798633314)] = Guid.NewGuid();
                        row[StringResources.acq(-798628189)] = result.GetField(StringResources.acq(-798628821)).GetDate();
                        row[StringResources.acq(-798625938)] = result.GetField(StringResources.acq(-798625938)).GetText();
                        // Supplier is the starting value, so a type string matching none of the
                        // six branches is recorded as Supplier.
                        kind = ModuleKind.Supplier;
                        if (documentType == StringResources.acq(-798632833)) {
                            kind = ModuleKind.Supplier;
                        } else if (documentType == StringResources.acq(-798627908)) {
                            kind = ModuleKind.Surcharge;
                        } else if (documentType == StringResources.acq(-798627916)) {
                            kind = ModuleKind.Discount;
                        } else if (documentType == StringResources.acq(-798627964)) {
                            kind = ModuleKind.Payment;
                        } else if (documentType == StringResources.acq(-798625844)) {
                            kind = ModuleKind.Gift;
                        } else if (documentType == StringResources.acq(-798632736)) {
                            kind = ModuleKind.Export;
                        }
                        row[StringResources.acq(-798628152)] = (int)kind;
                        row[StringResources.acq(-798628103)] = result.GetField(StringResources.acq(-798628773)).GetInt();
                        row[StringResources.acq(-798628120)] = slotId;
                        row[StringResources.acq(-798628071)] = Math.Round(result.GetField(hasCurrency ? StringResources.acq(-798628650) : StringResources.acq(-798626632)).GetDecimal(), 2);
                        row[StringResources.acq(-798628082)] = result.GetField(StringResources.acq(-798626741)).GetText();
                        row[StringResources.acq(-798630925)] = hasCurrency ? result.GetField(StringResources.acq(-798630925)).GetText() : this.GetContext().GetEngineSession().GetCurrency();
                        row[StringResources.acq(-798652906)] = result.GetField(StringResources.acq(-798652546)).GetText();
                        resultTable.Rows.Add(row);
                    }
                }
            } while (result.Read());
            // Paging continues as in the other two methods until a query returns null.
            offset += pageSize;
        }
        return true;
    }

    /// <summary>
    /// Reads every slot from the session's channel and keeps each one that ends on or after 1
    /// January of the chosen year. Slots that start in earlier years but reach into that year are
    /// kept, and so are later ones.
    /// </summary>
    private List<TimeSlot> GetTimeSlots() {
        List<TimeSlot> slots = new List<TimeSlot>();
        foreach (TimeSlot slot in this.GetContext().GetEngineSession().GetChannel().ReadRecords()) {
            // A slot ending exactly at midnight on 1 January of the chosen year is kept, while one
            // ending a moment earlier is dropped.
            if (!(slot.End < new DateTime(GetYear(), 1, 1))) {
                slots.Add(slot);
            }
        }
        // When no slot qualifies, the single slot from the context's
        // GetEngineSession().GetCurrentPeriod() is searched instead, so the search never runs over
        // zero slots.
        if (slots.Count == 0) {
            slots.Add(this.GetContext().GetEngineSession().GetCurrentPeriod());
        }
        return slots;
    }

    /// <summary>
    /// Each non-empty field value is written on its own line through the same format used for
    /// quoted terms, and lowercased unless match case is on. Empty or missing values add nothing.
    /// </summary>
    private void AppendFields(ref StringBuilder text, QueryResult result, List<string> fields) {
        foreach (string field in fields) {
            if (string.IsNullOrEmpty(result.GetField(field).GetText())) {
                continue;
            }
            if (IsMatchCase()) {
                text.AppendLine(string.Format(StringResources.acq(-798652902), result.GetField(field).GetText()));
            } else {
                text.AppendLine(string.Format(StringResources.acq(-798652902), result.GetField(field).GetText().ToLower()));
            }
        }
    }

    /// <summary>
    /// The buffer is tested with ordinal-style substring checks against searchTerms, which
    /// BuildReport must have built first.
    /// </summary>
    private bool Matches(StringBuilder text) {
        bool found = false;
        switch (GetMatchMode()) {
        // Covers enum values outside the three handled members: found stays false, so nothing
        // matches.
        default:
            break;
        // Stops at the first term found. With terms "red" and "box" and text containing only
        // "box", the result is true. An empty term list leaves found false.
        case MatchMode.Any:
            foreach (string term in searchTerms) {
                found = text.ToString().Contains(term);
                if (found) {
                    break;
                }
            }
            break;
        // Stops at the first term missing. With "red" and "box" and text containing only "box",
        // the result is false. An empty term list also yields false, because found starts false.
        case MatchMode.All:
            foreach (string term in searchTerms) {
                found = text.ToString().Contains(term);
                if (!found) {
                    break;
                }
            }
            break;
        case MatchMode.Phrase:
            // Only the single phrase entry is tested. An empty phrase is contained in any string,
            // so in Phrase mode an empty search text matches every document that is checked.
            found = text.ToString().Contains(searchTerms[0]);
            break;
        }
        return found;
    }

    private void CreateTable() {
        // Column names here are the same keys the search methods write and BuildReport reads. The
        // column types must match the casts in BuildReport (DateTime, int and decimal).
        resultTable = new DataTable(StringResources.acq(-798628593));
        resultTable.Columns.Add(StringResources.acq(-798633314), typeof(Guid));
        resultTable.Columns.Add(StringResources.acq(-798628189), typeof(DateTime));
        resultTable.Columns.Add(StringResources.acq(-798625938), typeof(string));
        resultTable.Columns.Add(StringResources.acq(-798628152), typeof(int));
        resultTable.Columns.Add(StringResources.acq(-798628103), typeof(int));
        resultTable.Columns.Add(StringResources.acq(-798628120), typeof(int));
        resultTable.Columns.Add(StringResources.acq(-798628071), typeof(decimal));
        resultTable.Columns.Add(StringResources.acq(-798628082), typeof(string));
        resultTable.Columns.Add(StringResources.acq(-798630925), typeof(string));
        resultTable.Columns.Add(StringResources.acq(-798652906), typeof(string));
        DataColumn[] keyColumns = new DataColumn[3];
        keyColumns[0] = resultTable.Columns[StringResources.acq(-798628189)];
        keyColumns[1] = resultTable.Columns[StringResources.acq(-798633314)];
        resultTable.PrimaryKey = keyColumns;
    }
}
