/*
 * Builds a ledger summary for one OrgID up to a given day. LoadCredentials reads two boolean
 * settings through ApiClient that decide whether each of the two sides is queried, so it has to
 * run before BuildSummary; both flags start false. BuildSummary calls getDataTable once per side.
 * getDataTable lists the current period's accounts keyed by an upper-cased code, then adjusts each
 * account's amount from paged records dated on or before the requested day. BuildSummary flattens
 * both tables into PaymentItem2 entries and groups them by currency into CurrencyTotal entries.
 */
using System;
using System.Collections.Generic;
using System.Data;

internal sealed class LedgerSummary
{
    private AppContext m_Context;
    private string m_sOrgID;
    private string m_sErrorMessage;
    /// <summary>
    /// Set by LoadCredentials or IsIncoming(bool); while false, getDataTable(..., true) returns an
    /// empty table without running any query.
    /// </summary>
    private bool m_bPrijmyPovoleny;
    /// <summary>
    /// Same rule for the other side: while false, getDataTable(..., false) returns an empty table.
    /// </summary>
    private bool m_bVydajePovoleny;

    /// <summary>
    /// Only stores the context and OrgID; both side flags keep their default false until
    /// LoadCredentials or the setters run.
    /// </summary>
    public LedgerSummary(AppContext context, string sOrgID)
    {
        Context(context);
        OrgID(sOrgID);
    }

    public AppContext Context()
    {
        return this.m_Context;
    }

    public void Context(AppContext context)
    {
        this.m_Context = context;
    }

    public string OrgID()
    {
        return this.m_sOrgID;
    }

    public void OrgID(string sOrgID)
    {
        this.m_sOrgID = sOrgID;
    }

    public string ErrorMessage()
    {
        return this.m_sErrorMessage;
    }

    private void setErrorMessage(string sErrorMessage)
    {
        this.m_sErrorMessage = sErrorMessage;
    }

    public bool IsIncoming()
    {
        return this.m_bPrijmyPovoleny;
    }

    public void IsIncoming(bool bPrijmyPovoleny)
    {
        this.m_bPrijmyPovoleny = bPrijmyPovoleny;
    }

    public bool IsOutgoing()
    {
        return this.m_bVydajePovoleny;
    }

    public void IsOutgoing(bool bVydajePovoleny)
    {
        this.m_bVydajePovoleny = bVydajePovoleny;
    }

    public bool LoadCredentials()
    {
        ApiClient settings = new ApiClient(this.OrgID(), false);
        // Both reads share the same first key and differ only in the second, so the two flags come
        // from neighbouring settings of one group.
        this.IsIncoming(settings.GetValue(StringResources.acq(-798626062), StringResources.acq(-798626074), false));
        this.IsOutgoing(settings.GetValue(StringResources.acq(-798626062), StringResources.acq(-798626040), false));
        settings.Close();
        // The client is only used for these two reads and is released right after Close().
        settings = null;
        // Returns true on every path, so the result cannot signal a failed read.
        return true;
    }

    /// <summary>
    /// Returns false only when getDataTable returns null, which happens when a cancel was
    /// requested; both out lists are created first, so callers get empty lists rather than null in
    /// that case.
    /// </summary>
    public bool BuildSummary(DateTime dDatum, out List<PaymentItem2> sumVykaz, out List<CurrencyTotal> detailVykaz)
    {
        DataRow dRow;
        sumVykaz = new List<PaymentItem2>();
        detailVykaz = new List<CurrencyTotal>();

        DataTable dtUcet;

        DataTable dtPrijmy;
        DataTable dtUcetDetail = this.getDataTable(dDatum, true);
        if(dtUcetDetail == null)
        {
            return false;
        }

        DataTable dtPrijmyDetail;
        dtPrijmyDetail = this.getDataTable(dDatum, false);
        if (dtPrijmyDetail == null)
        {
            return false;
        }

        DataRow[] foundRow;
        int i;

        //SUMA
        dtUcet = new DataTable(StringResources.acq(-798625990));
        // The first column holds the raw currency value used as the grouping key; the three
        // decimal columns are filled below as the pass 1 sum, the pass 2 sum and their total.
        dtUcet.Columns.Add(StringResources.acq(-798630925), typeof(string));
        dtUcet.Columns.Add(StringResources.acq(-798625993), typeof(decimal));
        dtUcet.Columns.Add(StringResources.acq(-798625960), typeof(decimal));
        dtUcet.Columns.Add(StringResources.acq(-798625971), typeof(decimal));

        foundRow = null;
        dRow = null;

        // Pass 1 reads the table built with bUcet true, pass 2 the one built with bUcet false; a
        // side whose flag is off contributes no rows.
        for (i = 1; i <= 2; i++)
        {
            dtPrijmy = (i == 1 ? dtUcetDetail : dtPrijmyDetail);

            foreach (DataRow dRow2 in dtPrijmy.Rows)
            {
                PaymentItem2 vydaje = new PaymentItem2();
                vydaje.Zkratka = dRow2[StringResources.acq(-798625936)].ToString();
                vydaje.Popis = dRow2[StringResources.acq(-798625938)].ToString();
                vydaje.Castka = (decimal)dRow2[StringResources.acq(-798625894)];
                // An empty currency falls back to the session currency for the item, but the
                // grouping below still uses the raw empty value.
                vydaje.Mena = (!string.IsNullOrEmpty(dRow2[StringResources.acq(-798630925)].ToString()) ? dRow2[StringResources.acq(-798630925)].ToString() : this.Context().GetEngineSession().GetCurrency());

                sumVykaz.Add(vydaje);
                // Looks up an existing group for this row's currency; at most one match exists
                // because a group is added only when none is found.
                foundRow = dtUcet.Select(string.Format(StringResources.acq(-798625897), dRow2[StringResources.acq(-798630925)].ToString()));

                if (foundRow.Length == 0)
                {
                    dRow = dtUcet.NewRow();

                    dRow[StringResources.acq(-798630925)] = dRow2[StringResources.acq(-798630925)].ToString();

                    // A new group starts at zero in all three columns so the additions below never
                    // meet DBNull.
                    dRow[StringResources.acq(-798625993)] = (decimal)0;
                    dRow[StringResources.acq(-798625960)] = (decimal)0;
                    dRow[StringResources.acq(-798625971)] = (decimal)0;

                    dtUcet.Rows.Add(dRow);
                }
                else
                    dRow = foundRow[0];

                dRow.BeginEdit();

                // Example: a currency with 100 from pass 1 and 40 from pass 2 ends with 100, 40
                // and 140 in the three columns.
                if (i == 1) // PRIJMY
                    dRow[StringResources.acq(-798625993)] = (decimal)dRow[StringResources.acq(-798625993)] + (decimal)dRow2[StringResources.acq(-798625894)];
                else
                    dRow[StringResources.acq(-798625960)] = (decimal)dRow[StringResources.acq(-798625960)] + (decimal)dRow2[StringResources.acq(-798625894)];
                dRow[StringResources.acq(-798625971)] = (decimal)dRow[StringResources.acq(-798625971)] + (decimal)dRow2[StringResources.acq(-798625894)];

                // AcceptChanges ends the edit opened by BeginEdit and commits the new values.
                dRow.AcceptChanges();
            }
        }

        foreach (DataRow dr in dtUcet.Rows)
        {
            CurrencyTotal total = new CurrencyTotal();
            // The empty-currency group gets the session currency here, the same fallback the items
            // use.
            total.Mena = (!string.IsNullOrEmpty(dr[StringResources.acq(-798630925)].ToString()) ? dr[StringResources.acq(-798630925)].ToString() : this.Context().GetEngineSession().GetCurrency());
            total.CastkaUcet = (decimal)dr[StringResources.acq(-798625993)];
            total.CastkaHotovost = (decimal)dr[StringResources.acq(-798625960)];
            total.CastkaCelkem = (decimal)dr[StringResources.acq(-798625971)];
            detailVykaz.Add(total);
        }

        return true;
    }

    private DataTable getDataTable(DateTime dDatum, bool bUcet)
    {
        DataTable dt;
        QueryResult page;
        QueryResult ucetData;

        // Every table built here has the same four columns, which BuildSummary reads by name.
        dt = new DataTable(StringResources.acq(-798625862));
        dt.Columns.Add(StringResources.acq(-798625936), typeof(string));
        dt.Columns.Add(StringResources.acq(-798625938), typeof(string));
        dt.Columns.Add(StringResources.acq(-798625894), typeof(decimal));
        dt.Columns.Add(StringResources.acq(-798630925), typeof(string));
        DataColumn[] dcKeys = new DataColumn[1];
        dcKeys[0] = dt.Columns[StringResources.acq(-798625936)];
        // The code column is the primary key, so adding a second row with the same code would
        // throw; the Select check below prevents that.
        dt.PrimaryKey = dcKeys;

        // A disabled side returns an empty table, not null, so BuildSummary still succeeds for it.
        if (bUcet)
        {
            if (!this.IsIncoming())
                return dt;
        }
        else
        {
            if (!this.IsOutgoing())
                return dt;
        }

        string[] aQuery;
        string sUcet;

        aQuery = new string[2];
        aQuery[0] = string.Format(StringResources.acq(-798625866), this.Context().GetEngineSession().GetCurrentPeriod().Id);
        // The second filter picks one of two values depending on bUcet; the first limits results
        // to the current period.
        sUcet = string.Format(StringResources.acq(-798625881), (bUcet ? StringResources.acq(-798625852) : StringResources.acq(-798625844)));
        aQuery[1] = sUcet;

        FilterSet filters = QueryExecutor.ParamBuilder.AddConditions(aQuery);
        // This account query is not paged, unlike the record query below.
        ucetData = QueryExecutor.Query(this.Context().GetEngineSession().GetChannel(), StringResources.acq(-798625796), filters, null, null, 0, -1);

        if (ucetData != null)
        {
            DataRow dRow;

            // The body runs once before Read is first called, so the current record is handled
            // before advancing.
            do
            {
                // Codes are upper-cased before storing, and duplicates within the result are
                // skipped so the first occurrence wins.
                string sKod = ucetData.GetField(StringResources.acq(-798625813)).GetText().ToUpper();
                DataRow[] foundRow = dt.Select(string.Format(StringResources.acq(-798625817), sKod));

                if (foundRow.Length > 0)
                    continue;

                dRow = dt.NewRow();

                dRow[StringResources.acq(-798625936)] = sKod;
                dRow[StringResources.acq(-798625938)] = ucetData.GetField(StringResources.acq(-798625938)).GetText();
                dRow[StringResources.acq(-798625894)] = ucetData.GetField(StringResources.acq(-798626803)).GetDecimal();

                dRow[StringResources.acq(-798630925)] = ucetData.GetField(StringResources.acq(-798630925)).GetText();

                dt.Rows.Add(dRow);
            }
            while (ucetData.Read());
        }

        // The record query runs only when at least one account was found, since no record could
        // match an empty table.
        if (dt.Rows.Count > 0)
        {
            string sDate;
            string sNazev;

            sDate = string.Format(StringResources.acq(-798625866), this.Context().GetEngineSession().GetCurrentPeriod().Id);
            sNazev = StringResources.acq(-798626757);

            aQuery = new string[2];
            aQuery[0] = sDate;
            aQuery[1] = sNazev;

            filters = QueryExecutor.ParamBuilder.AddConditions(aQuery);

            DataRow[] foundRows;
            decimal castka = (decimal)0;
            // Records are fetched 10000 at a time; the outer loop leaves only when Query returns
            // null.
            int iRows = 10000;
            int iStart = 0;
            while (true)
            {
                // The query source depends on bUcet, matching the account side loaded above.
                page = QueryExecutor.Query(this.Context().GetEngineSession().GetChannel(), (bUcet ? StringResources.acq(-798626724) : StringResources.acq(-798626771)), filters, null, null, iStart, iRows);
                if (page == null)
                    break;

                foundRows = null;

                do
                {
                    // A cancel leaves only the current page; the null return at the end reports it
                    // to BuildSummary.
                    if (this.Context().GetIsCancelDownload())
                        break;

                    // In a do-while, continue jumps to the Read condition, so skipped records
                    // still advance the cursor.
                    if (string.IsNullOrEmpty(page.GetField(StringResources.acq(-798626741)).GetText()))
                        continue;

                    // Records with an unset date (year 1) are skipped.
                    if (page.GetField(StringResources.acq(-798626696)).GetDate() == new DateTime(1, 1, 1))
                        continue;

                    if (page.GetField(StringResources.acq(-798630925)).GetText() == StringResources.acq(-798626698))
                        continue;

                    // Comparing against dDatum.Date includes every record dated on the requested
                    // day, whatever its time.
                    if (page.GetField(StringResources.acq(-798626696)).GetDate() > dDatum.Date)
                        continue;

                    // The code field used for matching differs by side; records whose code has no
                    // account row are ignored.
                    foundRows = dt.Select(string.Format(StringResources.acq(-798625817), page.GetField(bUcet ? StringResources.acq(-798626660) : StringResources.acq(-798626719)).GetText()));
                    if (foundRows.Length == 0)
                    {
                        continue;
                    }

                    foundRows[0].BeginEdit();

                    // The amount field depends on whether the record's currency is empty.
                    castka = (string.IsNullOrEmpty(page.GetField(StringResources.acq(-798630925)).GetText()) ? page.GetField(StringResources.acq(-798626632)).GetDecimal() : page.GetField(StringResources.acq(-798626665)).GetDecimal());

                    // Example: an account at 500 and a record of 120 becomes 380 when this field
                    // is null and 620 otherwise.
                    if (page.GetField(StringResources.acq(-798626635)).IsNull())
                    {
                        foundRows[0][StringResources.acq(-798625894)] = (decimal)foundRows[0][StringResources.acq(-798625894)] - castka;
                    }
                    else
                    {
                        foundRows[0][StringResources.acq(-798625894)] = (decimal)foundRows[0][StringResources.acq(-798625894)] + castka;
                    }

                    foundRows[0].AcceptChanges();
                }
                while (page.Read());

                // Advances the start offset by the page size for the next request.
                iStart = iStart + iRows;
            }
        }

        // Checked after all queries so a cancel during either stage discards the partly adjusted
        // table.
        if (this.Context().GetIsCancelDownload())
            return null;

        return dt;
    }
}
