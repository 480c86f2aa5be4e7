/*
 * Holds the dated periods for one code and looks them up by day. Load queries the rows matching
 * the code, sorted by start date, and turns each row into a ReportRequest that ends the day before
 * the next row starts; FillItems adds that request's payment lines. FindPeriod then returns the
 * period containing a given day, so Load must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;

sealed class PeriodSchedule
{
    private ConnectionInfo session;
    private String code;
    private List<ReportRequest> periods;

    public PeriodSchedule(ConnectionInfo connection, String code)
    {
        this.SetSession(connection);
        this.SetCode(code);
        this.SetPeriods(new List<ReportRequest>());
    }

    public ConnectionInfo GetSession()
    {
        return this.session;
    }
    private void SetSession(ConnectionInfo value)
    {
        this.session = value;
    }

    public String GetCode()
    {
        return this.code;
    }
    private void SetCode(String value)
    {
        this.code = value;
    }

    public List<ReportRequest> GetPeriods()
    {
        return this.periods;
    }
    private void SetPeriods(List<ReportRequest> value)
    {
        this.periods = value;
    }

    /// <summary>
    /// Only the date part is compared, and both ends are inclusive. Periods built by Load don't
    /// overlap, so the first match is the only one; an empty list gives null.
    /// </summary>
    public ReportRequest FindPeriod(DateTime date)
    {
        // Metoda vyhodi vysledek, pokud se soucasny cas nachazi v nekterem z obdobi
        // v nasem detailu trid/slev. V opacnem pripade vyhodi null.

        ReportRequest found = null;
        ReportRequest period = null; // Aktualni found.
        date = date.Date;

        for (Int32 i = 0; i < this.GetPeriods().Count; i++)
        {
            period = this.GetPeriods()[i];
            if (date >= period.GetStart() && date <= period.GetEnd())
            {
                found = period;
                break;
            }
        }

        return found;
    }

    /// <summary>
    /// Returns false and adds nothing when no rows match. Rows are appended to the existing list,
    /// which is not cleared first.
    /// </summary>
    public Boolean Load()
    {
        Int32 i;
        DataTable table;
        PeriodKind kind;
        DateTime start;
        DateTime end;
        QueryOptions options = new QueryOptions();
        options.Reset();

        String keyColumn = StringResources.acq(-798631927);

        FilterSet filters = new FilterSet();
        filters.Add(keyColumn, FilterOperator.Equal, FieldValue.FromText(this.GetCode()));

        QueryParameters sortOrder = new QueryParameters();
        // Ascending order by start is what lets each end date be taken from the next row.
        sortOrder.Add(StringResources.acq(-798631932), ParameterKind.Ascending);

        table = QueryExecutor.QueryTable(this.GetSession(), StringResources.acq(-798631886), filters, options, sortOrder, 0, -1, true);


        if (table.Rows.Count == 0)
            return false;

        start = DateTime.MinValue;
        end = DateTime.MinValue;

        for (i = 0; i < table.Rows.Count; i++)
        {
            start = (DateTime)table.Rows[i][StringResources.acq(-798631932)];


            // Example: rows starting on days 1 and 10 give periods 1 to 9 and 10 to
            // DateTime.MaxValue.
            if (i == table.Rows.Count - 1)
                end = DateTime.MaxValue;
            else
                end = ((DateTime)table.Rows[i + 1][StringResources.acq(-798631932)]).AddDays(-1);

            kind = PeriodKind.None;
            // Codes 0, 1 and 2 map directly; any other code falls back to Regular.
            switch ((Int32)table.Rows[i][StringResources.acq(-798631903)])
            {
                case 0: kind = PeriodKind.None; break;
                case 1: kind = PeriodKind.Regular; break;
                case 2: kind = PeriodKind.Special; break;
                default: kind = PeriodKind.Regular; break;
            }

            ReportRequest request = new ReportRequest((Int32)table.Rows[i][StringResources.acq(-798631856)],
                                start, end, kind);
            this.FillItems(table.Rows[i], request);

            this.GetPeriods().Add(request);
        }

        return true;
    }

    /// <summary>
    /// Adds a zero-amount line with index 0 first, then up to six lines from slots 1 to 6; a slot
    /// holding index 0 ends the scan.
    /// </summary>
    private void FillItems(DataRow row, ReportRequest request)
    {
        request.GetItems().Add(new PaymentLine(0m, StringResources.acq(-798631857), ItemCategory.None, 0));

        String name;
        ItemCategory category;
        Int32 index;
        Int32 slot;
        Decimal amount = 0m;
        name = String.Empty;
        category = ItemCategory.None;

        for (slot = 1; slot <= 6; slot++)
        {
            index = (Int32)row[String.Format(StringResources.acq(-798631812), slot.ToString())];
            if (index == 0)
                break;

            // Amount, name and category columns are keyed by the index read from the slot, not by
            // the slot number. Example: slots holding 2, 5, 0 add a Secondary line for index 2 and
            // a line for index 5 named and categorized from its own columns, then stop.
            amount = (Decimal)row[String.Format(StringResources.acq(-798631827), index.ToString())];

            if (index == 1)
            {
                name = StringResources.acq(-798631779);
                category = ItemCategory.Primary;
            }
            else if (index == 2)
            {
                name = StringResources.acq(-798631768);
                category = ItemCategory.Secondary;
            }
            else
            {
                name = row[String.Format(StringResources.acq(-798631726), index.ToString())].ToString();
                category = MapCategory((Int32)row[String.Format(StringResources.acq(-798631742), index.ToString())]);

            }

            request.GetItems().Add(new PaymentLine(amount, name, category, index));
        }
    }

    /// <summary>
    /// Maps 1 to Amount and 2 to Percent; every other code gives None.
    /// </summary>
    private ItemCategory MapCategory(Int32 code)
    {
        ItemCategory vysledek = ItemCategory.None;

        switch (code)
        {
            case 1: vysledek = ItemCategory.Amount; break;
            case 2: vysledek = ItemCategory.Percent; break;
        }

        return vysledek;
    }

}
