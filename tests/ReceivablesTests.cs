/*
 * Checks the receivables aging report and the reminders report. Each is run once through a full
 * sync run that uploads its documents, and also by calling the report classes directly. Build
 * loads a ReceivablesReport's settings, fills a ReportController with receivables chosen by them,
 * and builds lines and records. One test inserts extra documents into the engine to reach the
 * 50-line limit of the reminders. The last test invokes the private reminder step by reflection to
 * see when loaded aging data is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using selvario;
using Xunit;

public class ReceivablesTests
{
    /// <summary>
    /// includeAll sets the first flag true and the next two false, or the reverse. maxDays, the
    /// minimum amount as text and the list limit fill the numeric entries.
    /// </summary>
    private static string Receivables(bool includeAll, int maxDays, string minimum, int listLimit)
    {
        string include = includeAll ? "true" : "false";
        string exclude = includeAll ? "false" : "true";
        return "{'-798629127': {'-798625648': 4}, 'FormMain': {'PosledniDatumSplatnostiAndVariantResult': " + include + ", 'ZobrazitPouzePresneVysledky': " + exclude
            + ", 'ZobrazitPoznamkuKZadosti': " + exclude + ", 'NejvetsiPoradoveCislo': " + maxDays + ", 'ErazeAGrafCastka': '" + minimum
            + "', 'ErazeAGrafNejvetsiPoradovaFirma': " + listLimit + ", 'RozdelovatPoradoveFirmyAzbyku': true, 'DatumSplatnostiKTerozFirmyAzbyku': '2026-06-30'}}";
    }

    private const string Reminders = "{'-798629127': {'-798625648': 6}, 'Fakturace': {'ZobrazitPouzePresneVysledky': true, 'ZobrazitPoznamkuKZadosti': true, 'DotazKohoPlatime': false, 'PouzeStavajiciPohledavky': false, 'ErazeAGrafCastka': '100', 'RozdelovatPoradoveFirmyAzbyku': true, 'DatumSplatnostiKTerozFirmyAzbyku': '2026-06-30'}}";

    /// <summary>
    /// The order matters: settings load first, the controller then loads receivables using the
    /// flag, date and minimum read from them, and only then is the aging report built from that
    /// controller.
    /// </summary>
    private static void Build(AppContext context, out List<InvoiceGroup> lines, out List<ReportRecord> records)
    {
        ReportController controller = new ReportController(context);
        ReceivablesReport report = new ReceivablesReport(context, context.GetData().GetOrgID());
        Assert.True(report.LoadSettings());
        Assert.True(controller.LoadReceivables(report.GetShowZeroBalances(), report.GetReportDate(), report.GetMinimumAmount()));
        Assert.True(report.BuildAgingReport(controller, out lines, out records));
    }

    [Fact]
    public void TheSyncRunUploadsTheReceivablesReport()
    {
        using (Upload upload = new Upload())
        {
            Assert.True(Program.RunSync(Run.Context(upload.Url, Receivables(false, 0, "100", 2))));
            JObject values = (JObject)JObject.Parse(Run.Document(upload))["-798629127"];
            JArray lines = JArray.Parse((string)values["-798650508"]);
            JArray records = JArray.Parse((string)values["-798650522"]);

            // Lines carry grouped documents: two of them hold two documents each. Both records'
            // total of 2550 is those two lines added, 1050 + 1500, and the records' highest
            // amounts are exactly those two lines.
            Assert.Equal(new[] { 1000m, 500m, 1050m, 300m, 1500m }, lines.Select(l => (decimal)l["ZbyvaUhraditCelkem_DM"]));
            Assert.Equal(new[] { 1, 1, 2, 1, 2 }, lines.Select(l => (int)l["PocetDokladu"]));
            Assert.Equal("Alfa s.r.o.", (string)lines[4]["Nazev"]);
            Assert.Equal(46, (int)lines[4]["DnuPoSplatMax"]);
            // A line whose company cannot be found keeps its amount, but its name starts with the
            // not-found marker.
            Assert.StartsWith("!!! FIRMA NENALEZENA", (string)lines[3]["Nazev"]);
            Assert.Equal(new[] { 2550m, 2550m }, records.Select(r => (decimal)r["ZbyvaUhraditCelkem_DM"]));
            Assert.Equal(new[] { 1050m, 1500m }, records.Select(r => (decimal)r["NejvyssiCastkaZbyvaUhraditCelkem_DM"]));
            Assert.Contains("jeden subjekt", (string)records[1]["PoznamkaNaKonci"]);
        }
    }

    [Fact]
    public void ReceivablesFallIntoTheirBandsAndTheListLimitNotesTheRest()
    {
        List<InvoiceGroup> lines;
        List<ReportRecord> records;
        // With every document included, no day limit, a minimum of 0 and a list limit of 1, the
        // first three lines hold three documents each. Their 2000 + 1320 + 1050 give the 4370
        // expected in both records, and the rest forms one more line.
        Build(Run.Context(string.Empty, Receivables(true, 0, "0", 1)), out lines, out records);

        Assert.Equal(new[] { 2000m, 1320m, 1050m }, lines.Take(3).Select(l => l.ZbyvaUhraditCelkem_DM));
        Assert.Equal(new[] { 3, 3, 3 }, lines.Take(3).Select(l => l.PocetDokladu));
        Assert.Equal(4370m, records[0].ZbyvaUhraditCelkem_DM);
        Assert.Single(lines.Skip(3));
        Assert.Equal(4370m, records[1].ZbyvaUhraditCelkem_DM);
        // The note is compared word for word, so any change to the report's wording breaks this
        // test.
        Assert.Equal("Pozor sestava je uceleně vypsaná pouze pro nejvyšší 7 pořadových firem (více subjektů)", records[1].PoznamkaNaKonci);
    }

    [Fact]
    public void TheExclusionFlagsTheDayLimitAndTheMinimumLeaveDocumentsOut()
    {
        List<InvoiceGroup> lines;
        List<ReportRecord> records;
        // The excluding flags, a 60-day limit and a minimum of 100 leave the first two lines at 0.
        // The last two lines hold 300 and 750, at 91 and 149 days after their due dates, and the
        // second record gets no note.
        Build(Run.Context(string.Empty, Receivables(false, 60, "100", 5)), out lines, out records);

        Assert.Equal(new[] { 0m, 0m, 1050m }, lines.Take(3).Select(l => l.ZbyvaUhraditCelkem_DM));
        Assert.Equal(new[] { 300m, 750m }, lines.Skip(3).Select(l => l.ZbyvaUhraditCelkem_DM));
        Assert.Equal(new[] { 91, 149 }, lines.Skip(3).Select(l => l.DnuPoSplatMax));
        Assert.Null(records[1].PoznamkaNaKonci);
    }

    [Fact]
    public void TheSyncRunUploadsTheRemindersReport()
    {
        using (Upload upload = new Upload())
        {
            // The text replacement turns on one flag for this run only. The upload is then
            // expected to hold a JSON null under the second key.
            Assert.True(Program.RunSync(Run.Context(upload.Url, Reminders.Replace("'DotazKohoPlatime': false", "'DotazKohoPlatime': true"))));
            JObject values = (JObject)JObject.Parse(Run.Document(upload))["-798629127"];
            JArray lines = JArray.Parse((string)values["-798651245"]);

            Assert.Equal(new[] { "FV-1", "FV-3", "FV-4", "FV-5" }, lines.Select(l => (string)l["PopisDokladu"]));
            Assert.Equal(new[] { 1000m, 750m, 300m, 400m }, lines.Select(l => (decimal)l["Castka"]));
            Assert.Equal(new[] { "CZK", "CZK", "CZK", "CZK" }, lines.Select(l => (string)l["Mena"]));
            Assert.Equal(new DateTime(2026, 6, 20), (DateTime)lines[0]["Splatno"]);
            Assert.Equal(JTokenType.Null, values["-798651204"].Type);
        }
    }

    [Fact]
    public void RemindersListFiftyDocumentsAndNoteTheRest()
    {
        AppContext context = Run.Context(string.Empty, Reminders);
        // Inserts 49 extra documents for recipients 201 to 249, all in EUR, numbered FX-1 to
        // FX-49.
        for (int i = 1; i <= 49; i++)
        {
            EntryList document = new EntryList();
            document.AddEntry("PrijemceNazev", FieldValue.FromInt(200 + i));
            document.AddEntry("NazevFirmy", FieldValue.FromText("Firma " + i));
            document.AddEntry("BankSpojeniCastka_DM_1", FieldValue.FromText("FX-" + i));
            document.AddEntry("DatumVystaveni", FieldValue.FromText("2026-01-01"));
            document.AddEntry("PotrebaRozhodnoutDatum", FieldValue.FromText("2026-02-01"));
            document.AddEntry("BankSpojeniCastkaPlatby_DM", FieldValue.FromInt(100 + i));
            // When i is 1 the remaining amount is 0, and the test later expects FX-1 to be absent
            // from the list.
            document.AddEntry("ZbyvaPredepsatUhraditCelkem_DM", FieldValue.FromInt(i == 1 ? 0 : 100 + i));
            document.AddEntry("PrimarniNabidkaMS", FieldValue.FromInt(0));
            document.AddEntry("BankSpojeniOverenoIS", FieldValue.FromInt(0));
            document.AddEntry("BankSpojeniCastkaPlatbyMena", FieldValue.FromText("EUR"));
            document.AddEntry("PodminkovanaPolozkaPorovnavani", FieldValue.FromText("Z" + i.ToString("00")));
            document.AddEntry("UpominkaOdeslana", FieldValue.FromInt(0));
            context.GetEngineSession().GetConnection().Insert("Pohledavky", document);
        }
        ReportController controller = new ReportController(context);
        ReminderBuilder reminders = new ReminderBuilder(context, context.GetData().GetOrgID());
        Assert.True(reminders.LoadSettings());
        Assert.True(controller.LoadAging(reminders.GetSkipSent(), reminders.GetReportDate(), reminders.GetMinimumAmount()));
        List<ReminderLine> lines;
        Assert.True(reminders.BuildReminderList(controller, out lines));

        // The list stops at 50 lines numbered 1 to 50, and the fiftieth is FX-47. The two
        // documents left out are reported in the status message.
        Assert.Equal(50, lines.Count);
        Assert.Equal(Enumerable.Range(1, 50), lines.Select(l => l.Poradi));
        Assert.Equal("FX-47", lines[49].PopisDokladu);
        Assert.Equal("EUR", lines[49].Mena);
        Assert.DoesNotContain(lines, l => l.PopisDokladu == "FX-1");
        Assert.Equal("Pozor sestava je uceleně vypsaná pouze pro 50 dokladů, v pohledávkách firmy jsou další 2 doklady, ale nejsou svázané se žádnou žádostí", reminders.GetStatusMessage());
    }

    [Fact]
    public void LoadedDataIsReusedOnlyWhenTheParametersMatch()
    {
        AppContext context = Run.Context(string.Empty, Reminders);
        ReportController controller = new ReportController(context);
        SyncJob job = new SyncJob(context, null);
        MethodInfo reminders = typeof(SyncJob).GetMethod("BuildReminderReport", BindingFlags.Instance | BindingFlags.NonPublic);

        // A new controller has no aging data before its first LoadAging.
        Assert.False(controller.HasAgingData());
        Assert.True(controller.LoadAging(true, new DateTime(2026, 6, 30), 100m));
        System.Data.DataTable loaded = controller.GetAgingDocuments();
        // The data was loaded with the same flag, date and minimum that the reminder settings ask
        // for, so the step keeps the same table object.
        Assert.True((bool)reminders.Invoke(job, new object[] { controller }));
        Assert.Same(loaded, controller.GetAgingDocuments());

        // A minimum of 200 differs from the settings' 100, so the step loads a new table, and the
        // threshold returns to 100.
        Assert.True(controller.LoadAging(true, new DateTime(2026, 6, 30), 200m));
        loaded = controller.GetAgingDocuments();
        Assert.True((bool)reminders.Invoke(job, new object[] { controller }));
        Assert.NotSame(loaded, controller.GetAgingDocuments());
        Assert.Equal(100m, controller.GetAgingThreshold());
    }
}
