/*
 * Runs whole sync runs and checks the documents they send to an Upload, which Run.Document reads
 * back. It also tests how the import settings turn a unit and an offset into a date range.
 * Settings are JSON text with single quotes that Run.Context turns into an app context. The last
 * test invokes the private settings-report step by reflection to see when loaded period data is
 * kept and when it is reloaded.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;

public class PeriodReportTests
{
    /// <summary>
    /// The seven booleans, in order, line up with list types 1 to 7. With the first and fifth
    /// false, the uploaded totals hold only types 2, 3, 4, 6 and 7.
    /// </summary>
    private static string Import(int unit, int offset)
    {
        return "{'-798629127': {'-798625648': 1}, 'Import': {'Nazev': 'Import', 'Popis': 'Převzaté', 'Jednotka': " + unit + ", 'Posun': " + offset
            + ", 'Vydane': false, 'Prijate': true, 'Zalohy': true, 'Dobropisy': true, 'Objednavky': false, 'Prevody': true, 'Pokladna': true}}";
    }

    /// <summary>
    /// Unit 2 with year 2026 makes the Settings report list the four quarters of that year.
    /// </summary>
    private const string Settings = "{'-798629127': {'-798625648': 3}, 'Nastaveni': {'Nazev': 'Přehled', 'LPP': false, 'Jednotka': 2, 'Rok': 2026}}";

    [Fact]
    public void TheSyncRunUploadsTheImportReport()
    {
        using (Upload upload = new Upload())
        {
            // The offset is 2026 minus the current year, so the report lands on 2026 whatever day
            // the test runs. Unit 3 is a whole year, as the later test shows.
            Assert.True(Program.RunSync(Run.Context(upload.Url, Import(3, 2026 - DateTime.Now.Year))));
            JObject values = (JObject)JObject.Parse(Run.Document(upload))["-798629127"];

            Assert.Equal("Import", (string)values["-798650854"]);
            Assert.Equal("Převzaté", (string)values["-798650866"]);
            Assert.Equal(new[] { "D-2", "D-3", "D-4", "D-6", "D-7", "D-8" }, JArray.Parse((string)values["-798650827"]).Select(r => (string)r["Cislo"]));
            JArray entries = JArray.Parse((string)values["-798650843"]);
            Assert.Equal("2026", (string)entries.Single()["Obdobi"]);
            // The single period entry of 745 is the sum of the list totals: 500 + 250 − 120 + 60 +
            // 55.
            Assert.Equal(745m, (decimal)entries.Single()["Castka"]);
            JArray totals = JArray.Parse((string)values["-798650805"]);
            Assert.Equal(new[] { 2, 3, 4, 6, 7 }, totals.Select(t => (int)t["TypSeznamu"]));
            Assert.Equal(new[] { 500m, 250m, -120m, 60m, 55m }, totals.Select(t => (decimal)t["Castka"]));
            Assert.Equal(2, (int)totals[4]["PocetDokladu"]);
        }
    }

    [Fact]
    public void TheSyncRunUploadsTheSettingsReport()
    {
        using (Upload upload = new Upload())
        {
            Assert.True(Program.RunSync(Run.Context(upload.Url, Settings)));
            JObject values = (JObject)JObject.Parse(Run.Document(upload))["-798629127"];

            Assert.Equal("Přehled", (string)values["-798650663"]);
            Assert.Equal("JVP, IV, DOP, RVP, PP", (string)values["-798650866"]);
            Assert.Equal(new[] { "D-1", "D-2", "D-4", "D-5", "D-6", "D-7", "D-8" }, JArray.Parse((string)values["-798650681"]).Select(r => (string)r["Cislo"]));
            JArray entries = JArray.Parse((string)values["-798650655"]);
            // The quarter amounts 1500 − 40 + 60 + 55 add up to 1575. Their document counts 2 + 2
            // + 1 + 2 make 7, the number of documents listed above.
            Assert.Equal(new[] { "2026/Q1", "2026/Q2", "2026/Q3", "2026/Q4" }, entries.Select(e => (string)e["Obdobi"]));
            Assert.Equal(new[] { 1500m, -40m, 60m, 55m }, entries.Select(e => (decimal)e["Castka"]));
            Assert.Equal(new[] { 2, 2, 1, 2 }, entries.Select(e => (int)e["PocetDokladu"]));
        }
    }

    [Fact]
    public void ThePeriodFollowsFromTheUnitAndTheOffset()
    {
        // Taken once, so every expectation in this test uses the same day.
        DateTime today = DateTime.Now.Date;
        DateTime start;
        DateTime end;

        // Each context is built only to get its org id. ImportContext receives null as its first
        // argument and reads its settings by that id.
        ImportContext month = new ImportContext(null, Run.Context(string.Empty, Import(1, 0)).GetData().GetOrgID());
        Assert.True(month.LoadSettings());
        month.GetPeriod(out start, out end);
        Assert.Equal(new DateTime(today.Year, today.Month, 1), start);
        Assert.Equal(start.AddMonths(1).AddDays(-1), end);

        // Unit 2 with offset −1 is the previous quarter. The start is day 1 of a quarter's first
        // month, and the three-month range contains the date three months before today.
        ImportContext lastQuarter = new ImportContext(null, Run.Context(string.Empty, Import(2, -1)).GetData().GetOrgID());
        Assert.True(lastQuarter.LoadSettings());
        lastQuarter.GetPeriod(out start, out end);
        Assert.Equal(1, start.Day);
        Assert.Equal(0, (start.Month - 1) % 3);
        Assert.True(start <= today.AddMonths(-3) && today.AddMonths(-3) <= end);
        Assert.Equal(start.AddMonths(3).AddDays(-1), end);
        // The offset is given back as text, with its sign.
        Assert.Equal("-1", lastQuarter.GetOffsetText());

        ImportContext nextYear = new ImportContext(null, Run.Context(string.Empty, Import(3, 1)).GetData().GetOrgID());
        Assert.True(nextYear.LoadSettings());
        nextYear.GetPeriod(out start, out end);
        Assert.Equal(new DateTime(today.Year + 1, 1, 1), start);
        Assert.Equal(new DateTime(today.Year + 1, 12, 31), end);
        Assert.Equal(today.Year + 1, nextYear.GetYear());

        // Unit 4 is not accepted: LoadSettings fails and the error message contains the unit.
        ImportContext week = new ImportContext(null, Run.Context(string.Empty, Import(4, 0)).GetData().GetOrgID());
        Assert.False(week.LoadSettings());
        Assert.Contains("4", week.GetErrorMessage());
    }

    [Fact]
    public void PeriodDataIsReusedWhenItHasTheUnitAndYearAndCoversThePeriod()
    {
        AppContext context = Run.Context(string.Empty, Settings);
        ReportController controller = new ReportController(context);
        SyncJob job = new SyncJob(context, null);
        MethodInfo settings = typeof(SyncJob).GetMethod("BuildSettingsReport", BindingFlags.Instance | BindingFlags.NonPublic);

        // The range goes beyond 2026 on both sides and has the report's unit 2 and year 2026. So
        // the settings step finds matching unit and year and a range that covers the period, and
        // it keeps the same table.
        Assert.True(controller.LoadPeriod(new DateTime(2025, 12, 1), new DateTime(2027, 1, 31), 2, 2026, 0));
        System.Data.DataTable loaded = controller.GetPeriodDocuments();
        Assert.Equal(10, loaded.Rows.Count);
        Assert.True((bool)settings.Invoke(job, new object[] { controller }));
        Assert.Same(loaded, controller.GetPeriodDocuments());

        // A half-year range does not cover the whole year, so the step reloads the data and the
        // end moves to the last day of the year.
        Assert.True(controller.LoadPeriod(new DateTime(2026, 1, 1), new DateTime(2026, 6, 30), 2, 2026, 0));
        loaded = controller.GetPeriodDocuments();
        Assert.True((bool)settings.Invoke(job, new object[] { controller }));
        Assert.NotSame(loaded, controller.GetPeriodDocuments());
        Assert.Equal(new DateTime(2026, 12, 31), controller.GetPeriodEnd());

        // Unit 1 differs from the report's unit 2, so the step reloads the data and the stored
        // unit becomes 2.
        Assert.True(controller.LoadPeriod(new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), 1, 2026, 0));
        loaded = controller.GetPeriodDocuments();
        Assert.True((bool)settings.Invoke(job, new object[] { controller }));
        Assert.NotSame(loaded, controller.GetPeriodDocuments());
        Assert.Equal(2, controller.GetPeriodUnit());
    }
}
