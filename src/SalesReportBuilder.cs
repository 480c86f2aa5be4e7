/*
 * Builds the rows and header of a per-card sales report from engine data. LoadSettings (or
 * SetYear) must run before BuildReport, because the year bounds the slot filter and year 0 makes
 * that DateTime constructor throw. BuildReport takes time slots and loads, for each one, movements
 * and two kinds of document groups. Each of these ends in LoadDocumentLines, which appends rows to
 * the in-memory sales table and registers card ids. From those two shared collections, created
 * once in the constructor and only ever added to, BuildReport then forms one row per card (at most
 * 300), fills descriptive fields with one query per row, and sets captions. The cancel flag is
 * checked throughout, and a cancel makes BuildReport return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

internal sealed class SalesReportBuilder
{
    /// <summary>
    /// Sorted by Id, highest first, in BuildReport.
    /// </summary>
    List<TimeSlot> _timeSlots;
    /// <summary>
    /// Holds one row per loaded document line; its primary key is card, date and a fresh Guid.
    /// </summary>
    DataTable _salesTable;
    /// <summary>
    /// Only the keys are used, as the set of card ids seen. Every value stays 0.
    /// </summary>
    Dictionary<int, int> _cardSales;
    AppContext _context;

    string _orgID;
    string _errorMessage;

    int _year;
    /// <summary>
    /// Used as an exclusive lower bound "ce &gt; value" in the movement and group queries; read
    /// from key "den_zacatku".
    /// </summary>
    int _branchId;

    /// <summary>
    /// Appended to the report caption; read from key "den_konce".
    /// </summary>
    string _reportCode;

    /// <summary>
    /// Only builds the empty table and dictionary; settings are not read until LoadSettings.
    /// </summary>
    public SalesReportBuilder(AppContext context, string orgID)
    {
        this.SetContext(context);
        this.SetOrgID(orgID);
        InitializeTable();
    }

    public AppContext GetContext()
    {
        return _context;
    }
    public void SetContext(AppContext context)
    {
        _context = context;
    }
    public string GetOrgID()
    {
        return _orgID;
    }
    public void SetOrgID(string orgID)
    {
        _orgID = orgID;
    }
    public string GetErrorMessage()
    {
        return _errorMessage;
    }
    private void SetErrorMessage(string errorMessage)
    {
        _errorMessage = errorMessage;
    }

    public int GetYear()
    {
        return _year;
    }
    public void SetYear(int year)
    {
        _year = year;
    }

    public int GetBranchId()
    {
        return _branchId;
    }
    public void SetBranchId(int branchId)
    {
        _branchId = branchId;
    }

    public string GetReportCode()
    {
        return _reportCode;
    }
    public void SetReportCode(string reportCode)
    {
        _reportCode = reportCode;
    }

    /// <summary>
    /// Reads three values from section "SoftKontrola", with defaults of the current year, 0 and an
    /// empty string. Always returns true.
    /// </summary>
    public bool LoadSettings()
    {
        DateTime now = DateTime.Now;
        ApiClient settingsReader = new ApiClient(GetOrgID(), false);

        SetYear(settingsReader.GetValue("SoftKontrola", StringResources.acq(-798627514), now.Year));
        SetBranchId(settingsReader.GetValue("SoftKontrola", "den_zacatku", 0));
        SetReportCode(settingsReader.GetValue("SoftKontrola", "den_konce", string.Empty));

        settingsReader.Close();
        settingsReader = null;

        return true;
    }
    //========================================================================================================
    public bool BuildReport(out List<ProductSalesRow> rows, out ReportHeader2 report)
    {
        // The outputs are assigned first, so a caller gets an empty list and header even when a
        // cancel or a failed load returns false.
        rows = new List<ProductSalesRow>();
        report = new ReportHeader2();

        _timeSlots = GetTimeSlots().OrderByDescending(GetSlotId).ToList();

        // A true result from GetIsCancelDownload() aborts the whole build with false, before or
        // between slots.
        if (this.GetContext().GetIsCancelDownload())
        {
            return false;
        }

        ProductSalesRow row;

        foreach (TimeSlot slot in _timeSlots)
        {
            if (this.GetContext().GetIsCancelDownload())
            {
                return false;
            }

            // The first slot whose load fails ends the build with false.
            if (!LoadSlotSales(slot.Id))
            {
                return false;
            }
        }

        // At most this many card rows are built; the remaining count goes into the closing note.
        int limit = 300;

        // The counter starts at 1 and stops when it passes 300, so exactly the first 300 cards in
        // dictionary order get rows.
        int counter = 1;
        foreach (var cardSale in _cardSales)
        {
            if (counter > limit)
            {
                break;
            }

            row = new ProductSalesRow();
            row.Popis = string.Empty;
            row.Katalog = string.Empty;
            row.CarovyKod = string.Empty;
            row.Zkratka = string.Empty;
            row.PLU = string.Empty;
            row.TextMJ = string.Empty;
            row.CisloKmKarty = cardSale.Key;

            // The first three sales by ascending date fill the Prodej1 to Prodej3 fields, and
            // every sale adds to the total. A card with five sales of 1, 2, 3, 4 and 5 units fills
            // three sale slots and totals 15.
            int saleIndex = 1;

            decimal totalQuantity = 0; // suma ks

            // Selects this card's rows and sorts them by date, oldest first.
            foreach (DataRow dataRow in _salesTable.Select(string.Format("cc_k_miteval={0}", cardSale.Key), "ddniddoklad ASC"))
            {
                if (saleIndex == 1)
                {
                    row.Prodej1_Datum = (DateTime)dataRow["ddniddoklad"];
                    row.Prodej1_CenaMJ = (decimal)dataRow["mcenamj"];
                    row.Prodej1_CenaMJTypCeny = (int)dataRow["mcenamjtypceny"];
                    row.Prodej1_PocetMJ = (decimal)dataRow["msmnozstvi"];
                    row.Prodej1_CisloDokladu = dataRow["cstrcislodokladu"].ToString();
                    // These two fields receive the record id and slot id that LoadDocumentLines
                    // stored in these columns.
                    row.Prodej1_CisloRadkuDokladu = (int)dataRow["mcisloradkuvtabulce"];
                    row.Prodej1_RokDokladu = (int)dataRow["crok"];
                }
                else if (saleIndex == 2)
                {
                    row.Prodej2_Datum = (DateTime)dataRow["ddniddoklad"];
                    row.Prodej2_CenaMJ = (decimal)dataRow["mcenamj"];
                    row.Prodej2_CenaMJTypCeny = (int)dataRow["mcenamjtypceny"];
                    row.Prodej2_PocetMJ = (decimal)dataRow["msmnozstvi"];
                    row.Prodej2_CisloDokladu = dataRow["cstrcislodokladu"].ToString();
                    row.Prodej2_CisloRadkuDokladu = (int)dataRow["mcisloradkuvtabulce"];
                    row.Prodej2_RokDokladu = (int)dataRow["crok"];
                }
                else if (saleIndex == 3)
                {
                    row.Prodej3_Datum = (DateTime)dataRow["ddniddoklad"];
                    row.Prodej3_CenaMJ = (decimal)dataRow["mcenamj"];
                    row.Prodej3_CenaMJTypCeny = (int)dataRow["mcenamjtypceny"];
                    row.Prodej3_PocetMJ = (decimal)dataRow["msmnozstvi"];
                    row.Prodej3_CisloDokladu = dataRow["cstrcislodokladu"].ToString();
                    row.Prodej3_CisloRadkuDokladu = (int)dataRow["mcisloradkuvtabulce"];
                    row.Prodej3_RokDokladu = (int)dataRow["crok"];
                }

                totalQuantity += (decimal)dataRow["msmnozstvi"];

                saleIndex++;
            }

            row.CelkemProdanoMJ = totalQuantity;

            rows.Add(row);

            counter++;
        }

        // Runs one lookup per built row, keyed on the card id. When the result is null, the empty
        // strings set above remain.
        foreach (ProductSalesRow item in rows)
        {
            RemoteDataChannel channel = this.GetContext().GetEngineSession().GetChannel();
            string[] conditions = new string[1];
            conditions[0] = string.Format("cc_k_miteval={0}", item.CisloKmKarty);
            QueryResult queryResult = QueryExecutor.Query(channel, "cc_m_miteval", QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, 0, -1);
            if (queryResult != null)
            {
                item.Popis = queryResult.GetField("cstrtext").GetText();
                item.Katalog = queryResult.GetField("cstrkatalogcis").GetText();
                item.CarovyKod = queryResult.GetField("cstreancislo").GetText();
                item.Zkratka = queryResult.GetField("cstrzkracenik").GetText();
                item.PLU = queryResult.GetField("cintpluminimzaloha").GetText();
                item.TextMJ = queryResult.GetField("cstrmjnazev").GetText();
            }
        }

        // The subcaption's format string comes from StringResources and is given the year.
        report.ReportCaption = string.Format("Proda{0}", GetReportCode());
        report.SubReportCaption = string.Format(StringResources.acq(-798642903), GetYear());
        // With 350 cards, for example, the note reports the 50 cards left out.
        if (_cardSales.Count > limit)
        {
            report.PoznamkaNaKonci = string.Format("a dále {0} karet", _cardSales.Count - limit);
        }

        return true;
    }

    /// <summary>
    /// The three loads run in order, and the first false stops the rest.
    /// </summary>
    private bool LoadSlotSales(int slotId)
    {
        if (!LoadCardMovements(slotId))
        {
            return false;
        }

        if (!LoadDocumentGroups(slotId, StringResources.acq(-798625844)))
        {
            return false;
        }

        if (!LoadDocumentGroups(slotId, StringResources.acq(-798627956)))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pages through movements 10000 at a time until a page query returns null; a cancel stops it
    /// with false.
    /// </summary>
    private bool LoadCardMovements(int slotId)
    {
        QueryResult queryResult;

        int pageSize = 10000;
        int offset = 0;

        string[] conditions;

        while (true)
        {
            RemoteDataChannel channel = this.GetContext().GetEngineSession().GetChannel();
            conditions = new string[2];
            conditions[0] = string.Format("cc_k_karty={0}", slotId);
            // Only movements whose "ce" is greater than the branch id are requested.
            conditions[1] = string.Format("ce > {0}", GetBranchId());
            queryResult = QueryExecutor.Query(channel, "cc_m_miteval", QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);

            if (queryResult == null) { break; }

            // The current record is handled before Read advances, so a non-null result's first
            // record is processed too.
            do
            {
                // A cancel ends the paging at once with false, as it does between slots.
                if (this.GetContext().GetIsCancelDownload()) { return false; }
                // A movement leads to a document lookup only when all five field conditions hold.
                if (!string.IsNullOrEmpty(queryResult.GetField("cstrtypdokladu").GetText())
                  && !queryResult.GetField("cintertypinternihopohybu").IsNull()
                  && queryResult.GetField("cnintkvyratypdokladu").GetInt() == 0
                  && queryResult.GetField("cstrpromennakoment").GetText() == StringResources.acq(-798627908)
                  && !queryResult.GetField("mcislokarty").IsNull()
                  )
                {
                    // This movement's "mint64karta" value is passed as the document id.
                    if (!LoadDocumentLines(StringResources.acq(-798653174), queryResult.GetField("mint64karta").GetInt(), slotId))
                    {
                        return false;
                    }
                }
            } while (queryResult.Read());

            // Moves to the next page of 10000. The loop ends only when a query returns null, on a
            // cancel, or on a failed line load.
            offset += pageSize;
        }

        return true;
    }

    /// <summary>
    /// Pages like LoadCardMovements, but over document groups of the given kind. Each record with a
    /// non-empty "cstrcisloradkuc" loads document lines using its "mnint64docasperado" id.
    /// </summary>
    private bool LoadDocumentGroups(int slotId, string kind)
    {
        QueryResult queryResult;
        string[] conditions;

        int pageSize = 10000;
        int offset = 0;

        while (true)
        {
            RemoteDataChannel channel = this.GetContext().GetEngineSession().GetChannel();
            conditions = new string[3];
            conditions[0] = string.Format("cc_k_karty={0}", slotId);
            conditions[1] = string.Format("cstrzkracenikovc='{0}'", kind);
            conditions[2] = string.Format("ce > {0}", GetBranchId());
            queryResult = QueryExecutor.Query(channel, "cc_m_skupvelko", QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, offset, pageSize);

            if (queryResult == null) { break; }

            do
            {
                if (this.GetContext().GetIsCancelDownload()) { return false; }

                if (!string.IsNullOrEmpty(queryResult.GetField("cstrcisloradkuc").GetText()))
                {
                    if (!LoadDocumentLines(StringResources.acq(-798652195), queryResult.GetField("mnint64docasperado").GetInt(), slotId))
                    {
                        return false;
                    }
                }
            } while (queryResult.Read());

            offset += pageSize;
        }

        return true;
    }

    /// <summary>
    /// Reads every matching document record for the slot, kind and document id. A record whose flag
    /// field is 0 adds one sales-table row and registers its card id. Always returns true,
    /// including when the query returns null.
    /// </summary>
    private bool LoadDocumentLines(string kind, int recordId, int slotId)
    {
        int cardId = 0;

        RemoteDataChannel channel = this.GetContext().GetEngineSession().GetChannel();
        string[] conditions = new string[3];
        conditions[0] = string.Format("cc_k_karty={0}", slotId);
        conditions[1] = string.Format(StringResources.acq(-798652942), kind);
        conditions[2] = string.Format("cc_k_doklad={0}", recordId);
        QueryResult queryResult = QueryExecutor.Query(channel, "cc_m_doklad", QueryExecutor.ParamBuilder.AddConditions(conditions), null, null, 0, -1);
        if (queryResult != null)
        {
            do
            {
                if (queryResult.GetField(StringResources.acq(-798642810)).GetInt() == 0)
                {
                    cardId = queryResult.GetField(StringResources.acq(-798642761)).GetInt();

                    System.Data.DataRow newRow = _salesTable.NewRow();
                    // The fresh Guid keeps the primary key unique when one card has several lines
                    // on the same date.
                    newRow["cguidradap"] = System.Guid.NewGuid();
                    newRow["cc_k_miteval"] = cardId;
                    newRow["ddniddoklad"] = queryResult.GetField("ddniddoklad").GetDate();
                    newRow["mcenamj"] = queryResult.GetField("mcena").GetDecimal();
                    newRow["mcenamjtypceny"] = (VatType)queryResult.GetField("cintertypceny").GetInt();
                    newRow["msmnozstvi"] = queryResult.GetField("msmnozstvi").GetDecimal();
                    newRow["cstrcislodokladu"] = queryResult.GetField("cstrcislodokladu").GetText();
                    // The record id and slot id are stored in these two columns, and BuildReport
                    // later copies them into the row's sale fields.
                    newRow["mcisloradkuvtabulce"] = recordId;
                    newRow["crok"] = slotId;
                    _salesTable.Rows.Add(newRow);

                    // Adds each card only once; repeated lines for a card add only to the table.
                    if (!_cardSales.ContainsKey(cardId))
                    {
                        _cardSales.Add(cardId, 0);
                    }
                }
            } while (queryResult.Read());
        }
        return true;
    }
    //========================================================================================================
    private List<TimeSlot> GetTimeSlots()
    {
        // Keeps the slots whose End falls on or after 1 January of GetYear(). When none qualify,
        // the engine's current period is used instead, so at least one slot is returned.
        bool include;

        List<TimeSlot> slots = new List<TimeSlot>();
        foreach (TimeSlot slot in this.GetContext().GetEngineSession().GetChannel().ReadRecords())
        {
            include = true;
            // Throws ArgumentOutOfRangeException when the year is outside 1 to 9999, for example
            // when it is still 0 because neither LoadSettings nor SetYear has run.
            if (slot.End < new DateTime(GetYear(), 1, 1))
            {
                include = false;
            }

            if (include)
            {
                slots.Add(slot);
            }
        }

        if (slots.Count == 0)
        {
            slots.Add(this.GetContext().GetEngineSession().GetCurrentPeriod());
        }

        return slots;
    }

    /// <summary>
    /// The table has nine columns. Cards are filtered by "cc_k_miteval" and sorted by "ddniddoklad"
    /// in BuildReport.
    /// </summary>
    private void InitializeTable()
    {
        this._salesTable = new System.Data.DataTable("tg");
        this._salesTable.Columns.Add("cguidradap", typeof(System.Guid));
        this._salesTable.Columns.Add("cc_k_miteval", typeof(int));
        this._salesTable.Columns.Add("ddniddoklad", typeof(DateTime));
        this._salesTable.Columns.Add("mcenamj", typeof(decimal));
        this._salesTable.Columns.Add("mcenamjtypceny", typeof(int));
        this._salesTable.Columns.Add("msmnozstvi", typeof(decimal));
        this._salesTable.Columns.Add("cstrcislodokladu", typeof(string));
        this._salesTable.Columns.Add("mcisloradkuvtabulce", typeof(int));
        this._salesTable.Columns.Add("crok", typeof(int));
        DataColumn[] keyColumns = new DataColumn[3];
        keyColumns[0] = this._salesTable.Columns["cc_k_miteval"];
        keyColumns[1] = this._salesTable.Columns["ddniddoklad"];
        keyColumns[2] = this._salesTable.Columns["cguidradap"];

        this._salesTable.PrimaryKey = keyColumns;
        this._cardSales = new Dictionary<int, int>();
    }
    /// <summary>
    /// Sort key for ordering the slots in BuildReport.
    /// </summary>
    private static int GetSlotId(TimeSlot slot)
    {
        TimeSlot current = slot;
        return current.Id;
    }

}
