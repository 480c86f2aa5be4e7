using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Holds the dated periods for one code and session; Load appends to the list and never clears it,
/// so calling it twice duplicates periods.
/// </summary>
sealed class PeriodSchedule
{
    private ConnectionInfo session;
    private String code;
    private List<ReportRequest> periods;

    public PeriodSchedule(ConnectionInfo uzivatelInformace, String nazevDetailu)
    {
        this.SetSession(uzivatelInformace);
        this.SetCode(nazevDetailu);
        this.SetPeriods(new List<ReportRequest>());
    }

    public ConnectionInfo GetSession()
    {
        return this.session;
    }
    private void SetSession(ConnectionInfo uzivatelInformace)
    {
        this.session = uzivatelInformace;
    }

    public String GetCode()
    {
        return this.code;
    }
    private void SetCode(String nazevDetailu)
    {
        this.code = nazevDetailu;
    }

    public List<ReportRequest> GetPeriods()
    {
        return this.periods;
    }
    private void SetPeriods(List<ReportRequest> detailTridSlevPrislusnichKUzivateli)
    {
        this.periods = detailTridSlevPrislusnichKUzivateli;
    }

    /// <summary>
    /// The time of day is dropped before comparing, and the first period whose inclusive start..end
    /// range holds the date wins; null when none does.
    /// </summary>
    public ReportRequest FindPeriod(DateTime soucasnyCas)
    {
        // Metoda vyhodi vysledek, pokud se soucasny cas nachazi v nekterem z obdobi
        // v nasem detailu trid/slev. V opacnem pripade vyhodi null.

        ReportRequest objekt = null;
        ReportRequest ac = null; // Aktualni objekt.
        soucasnyCas = soucasnyCas.Date;

        for (Int32 w = 0; w < this.GetPeriods().Count; w++)
        {
            ac = this.GetPeriods()[w];
            if (soucasnyCas >= ac.GetStart() && soucasnyCas <= ac.GetEnd())
            {
                objekt = ac;
                break;
            }
        }

        return objekt;
    }

    /// <summary>
    /// Returns false and adds nothing when the query gives no rows.
    /// </summary>
    public Boolean Load()
    {
        Int32 uc;
        DataTable var;
        PeriodKind ee;
        Boolean vysledek = false;
        DateTime undddacticChviliObdobi;
        DateTime undddaconecChviliObdobi;
        QueryOptions options = new QueryOptions();
        options.Reset();

        String nazevKlice = StringResources.acq(-798631927);

        FilterSet mf = new FilterSet();
        mf.Add(nazevKlice, FilterOperator.Equal, FieldValue.FromText(this.GetCode()));

        QueryParameters sortOrder = new QueryParameters();
        // Rows are sorted ascending by start date, which the end-date derivation below relies on.
        sortOrder.Add(StringResources.acq(-798631932), ParameterKind.Ascending);

        var = QueryExecutor.QueryTable(this.GetSession(), StringResources.acq(-798631886), mf, options, sortOrder, 0, -1, true);


        if (var.Rows.Count == 0)
            return vysledek;

        undddacticChviliObdobi = DateTime.MinValue;
        undddaconecChviliObdobi = DateTime.MinValue;

        for (uc = 0; uc < var.Rows.Count; uc++)
        {
            undddacticChviliObdobi = (DateTime)var.Rows[uc][StringResources.acq(-798631932)];


            // Each period ends the day before the next one starts, e.g. starts of 1 Jan and 1 Mar
            // give the first an end of 28 or 29 Feb; the last period is open-ended up to
            // DateTime.MaxValue.
            if (uc == var.Rows.Count - 1)
                undddaconecChviliObdobi = DateTime.MaxValue;
            else
                undddaconecChviliObdobi = ((DateTime)var.Rows[uc + 1][StringResources.acq(-798631932)]).AddDays(-1);

            ee = PeriodKind.None;
            // Unknown codes fall back to Regular rather than None.
            switch ((Int32)var.Rows[uc][StringResources.acq(-798631903)])
            {
                case 0: ee = PeriodKind.None; break;
                case 1: ee = PeriodKind.Regular; break;
                case 2: ee = PeriodKind.Special; break;
                default: ee = PeriodKind.Regular; break;
            }

            ReportRequest request = new ReportRequest((Int32)var.Rows[uc][StringResources.acq(-798631856)],
                                undddacticChviliObdobi, undddaconecChviliObdobi, ee);
            this.FillItems(var.Rows[uc], request);

            this.GetPeriods().Add(request);
        }

        vysledek = true;

        return vysledek;
    }

    /// <summary>
    /// Every period first gets a zero-amount line with category None and index 0, then up to six
    /// lines read from the row.
    /// </summary>
    private void FillItems(DataRow datovyRadekSDetailem, ReportRequest typSlevyTrid)
    {
        typSlevyTrid.GetItems().Add(new PaymentLine(0m, StringResources.acq(-798631857), ItemCategory.None, 0));

        String typCislovaneTridyApdojane;
        ItemCategory indexHodnotyCislovaneTridyApdojane;
        Int32 uc;
        Int32 ctenecHodnotaNaRadku;
        Decimal aktualniHodnota = 0m;
        typCislovaneTridyApdojane = String.Empty;
        indexHodnotyCislovaneTridyApdojane = ItemCategory.None;

        // Slot values are read in order 1..6 and the first zero stops the scan, so later slots are
        // ignored after a gap.
        for (ctenecHodnotaNaRadku = 1; ctenecHodnotaNaRadku <= 6; ctenecHodnotaNaRadku++)
        {
            uc = (Int32)datovyRadekSDetailem[String.Format(StringResources.acq(-798631812), ctenecHodnotaNaRadku.ToString())];
            if (uc == 0)
                break;

            aktualniHodnota = (Decimal)datovyRadekSDetailem[String.Format(StringResources.acq(-798631827), uc.ToString())];

            // Indexes 1 and 2 use fixed names and categories; other indexes take their name and
            // category type from columns numbered by the index.
            if (uc == 1)
            {
                typCislovaneTridyApdojane = StringResources.acq(-798631779);
                indexHodnotyCislovaneTridyApdojane = ItemCategory.Primary;
            }
            else if (uc == 2)
            {
                typCislovaneTridyApdojane = StringResources.acq(-798631768);
                indexHodnotyCislovaneTridyApdojane = ItemCategory.Secondary;
            }
            else
            {
                typCislovaneTridyApdojane = datovyRadekSDetailem[String.Format(StringResources.acq(-798631726), uc.ToString())].ToString();
                indexHodnotyCislovaneTridyApdojane = MapCategory((Int32)datovyRadekSDetailem[String.Format(StringResources.acq(-798631742), uc.ToString())]);

            }

            typSlevyTrid.GetItems().Add(new PaymentLine(aktualniHodnota, typCislovaneTridyApdojane, indexHodnotyCislovaneTridyApdojane, uc));
        }
    }

    /// <summary>
    /// Only 1 and 2 map to Amount and Percent; every other value gives None.
    /// </summary>
    private ItemCategory MapCategory(Int32 typSlevy)
    {
        ItemCategory vysledek = ItemCategory.None;

        switch (typSlevy)
        {
            case 1: vysledek = ItemCategory.Amount; break;
            case 2: vysledek = ItemCategory.Percent; break;
        }

        return vysledek;
    }

}
