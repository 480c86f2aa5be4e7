/*
 * Runs the data layer against freshly loaded engine data: typed setting records per owner, dated
 * period schedules, the text channel and its period records. It also covers queries with paging,
 * combined conditions, ordering, sums and quoted values. Each test gets its own connection from
 * Engine.Connect. The expectations rest on the loaded rows, such as periods with ids 2024 to 2027
 * and an existing LastRun setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class EngineTests
{
    /// <summary>
    /// Collects the Id of the current row and of each following row. A null result means no rows,
    /// and the do-while reflects that a returned result already stands on its first row.
    /// </summary>
    private static List<int> Ids(QueryResult result)
    {
        List<int> ids = new List<int>();
        if (result != null)
        {
            do
            {
                ids.Add(result.GetField("Id").GetInt());
            }
            while (result.Read());
        }
        return ids;
    }

    [Fact]
    public void SettingsStoreSetsAndReadsTypedRecords()
    {
        ConnectionInfo connection = Engine.Connect<ConnectionInfo>();
        // The last argument is the owner: stores for owners 0 and 5 keep separate values under the
        // same section and key.
        SettingsStore store = new SettingsStore(connection, "Settings", 0);

        // The apostrophe and backslashes check that string values are stored and read back
        // unchanged.
        Assert.True(store.SetStringValue("Sync", "Folder", "C:\\Data\\O'Neil"));
        Assert.True(store.SetIntValue("Sync", "Pages", 12));
        Assert.True(store.SetBoolValue("Sync", "Enabled", true));
        Assert.True(store.SetDecimalValue("Sync", "Limit", 1500.25m));
        Assert.Equal("C:\\Data\\O'Neil", store.GetStringValue("Sync", "Folder", string.Empty));
        Assert.Equal(12, store.GetIntValue("Sync", "Pages", 0));
        Assert.True(store.GetBoolValue("Sync", "Enabled", false));
        Assert.Equal(1500.25m, store.GetDecimalValue("Sync", "Limit", 0m));
        // The test never writes LastRun, so this value comes from the loaded data.
        Assert.Equal("2026-12-01", store.GetStringValue("Sync", "LastRun", string.Empty));

        // Setting an existing key again updates it in place: the filter on RecordPrefix finds
        // exactly one Pages record, not two.
        Assert.True(store.SetIntValue("Sync", "Pages", 13));
        Assert.Equal(13, store.GetIntValue("Sync", "Pages", 0));
        FilterSet pages = new FilterSet();
        pages.Add("RecordPrefix", FilterOperator.Equal, FieldValue.FromText("Pages"));
        Assert.Equal(1, connection.Query("Settings", null, pages, null, 0, -1).Count);

        // A missing key, or a missing section, gives back the caller's default for every type.
        Assert.Equal("none", store.GetStringValue("Sync", "Missing", "none"));
        Assert.Equal(7, store.GetIntValue("Other", "Pages", 7));
        Assert.True(store.GetBoolValue("Sync", "Missing", true));

        // The store for owner 5 does not see owner 0's value. Writing its own 99 leaves owner 0's
        // 13 unchanged.
        SettingsStore owned = new SettingsStore(connection, "Settings", 5);
        Assert.Equal(-1, owned.GetIntValue("Sync", "Pages", -1));
        Assert.True(owned.SetIntValue("Sync", "Pages", 99));
        Assert.Equal(99, owned.GetIntValue("Sync", "Pages", -1));
        Assert.Equal(13, store.GetIntValue("Sync", "Pages", 0));
    }

    [Fact]
    public void PeriodScheduleLoadsTheDatedPeriodsOfACodeAndFindsTheOneForADate()
    {
        // Load returns false when no periods are stored under the code, as the last assert shows
        // with NONE.
        PeriodSchedule schedule = new PeriodSchedule(Engine.Connect<ConnectionInfo>(), "SLEVY");
        Assert.True(schedule.Load());

        List<ReportRequest> periods = schedule.GetPeriods();
        Assert.Equal(new[] { 1, 2, 3 }, periods.Select(p => p.GetId()));
        Assert.Equal(new DateTime(2024, 2, 29), periods[0].GetEnd());
        Assert.Equal(new DateTime(2024, 6, 30), periods[1].GetEnd());
        // The last period has no end, reported as DateTime.MaxValue, so any later date falls into
        // it.
        Assert.Equal(DateTime.MaxValue, periods[2].GetEnd());
        Assert.Equal(new[] { PeriodKind.None, PeriodKind.Regular, PeriodKind.Special }, periods.Select(p => p.GetCategory()).ToArray());
        Assert.Single(periods[0].GetItems());
        Assert.Equal(150m, periods[1].GetItems()[1].Amount);
        Assert.Equal(ItemCategory.Primary, periods[1].GetItems()[1].Category);
        Assert.Equal("Věrnostní", periods[2].GetItems()[1].Name);
        Assert.Equal(ItemCategory.Percent, periods[2].GetItems()[1].Category);

        // FindPeriod compares by day: an afternoon time or a late-evening time on period 1's last
        // day still finds period 1. The following day finds period 2, and a date before the first
        // period gives null.
        Assert.Equal(1, schedule.FindPeriod(new DateTime(2024, 2, 10, 15, 30, 0)).GetId());
        Assert.Equal(1, schedule.FindPeriod(new DateTime(2024, 2, 29, 23, 0, 0)).GetId());
        Assert.Equal(2, schedule.FindPeriod(new DateTime(2024, 3, 1)).GetId());
        Assert.Equal(3, schedule.FindPeriod(new DateTime(2031, 1, 1)).GetId());
        Assert.Null(schedule.FindPeriod(new DateTime(2023, 12, 31)));

        Assert.False(new PeriodSchedule(Engine.Connect<ConnectionInfo>(), "NONE").Load());
    }

    [Fact]
    public void RemoteDataChannelAndTextExporterTakeTextGiveItBackAndGiveThePeriods()
    {
        RemoteDataChannel channel = Engine.Connect<RemoteDataChannel>();
        // Whatever WriteText or ExportText writes is what the next ReadValue returns. The exporter
        // takes the channel's loader, so both reach the same engine.
        channel.WriteText("<Data Hodnota=\"1\"/>");
        Assert.Equal("<Data Hodnota=\"1\"/>", channel.ReadValue().Text);

        TextExporter exporter = new TextExporter();
        exporter.SetLoader(channel.GetLoader());
        exporter.ExportText("Účetní období");
        Assert.Equal("Účetní období", channel.ReadValue().Text);

        // ReadRecords gives the yearly periods in id order. FindPeriod matches a period by its
        // label and returns null for an unknown label.
        RecordList periods = channel.ReadRecords();
        Assert.Equal(new[] { 2024, 2025, 2026, 2027 }, periods.Select(p => p.Id));
        Assert.Equal(new DateTime(2025, 1, 1), periods[1].Start);
        Assert.Equal(new DateTime(2025, 12, 31), periods[1].End);
        Assert.Equal("2025", periods[1].Label);
        Assert.Equal(2026, QueryExecutor.FindPeriod(channel, "2026").Id);
        Assert.Null(QueryExecutor.FindPeriod(channel, "1999"));
    }

    [Fact]
    public void QueriesPageJoinConditionsAndBindValues()
    {
        ConnectionInfo connection = Engine.Connect<ConnectionInfo>();
        QueryParameters byId = new QueryParameters();
        byId.Add("Id", ParameterKind.Ascending);

        // The last two arguments act as offset and count over rows ordered by Id. Skipping 1 of
        // the four rows and taking 2 gives 2025 and 2026, and skipping 3 leaves only 2027.
        // Skipping 4, or filtering out every row, returns null rather than an empty result, and a
        // count of -1 takes all rows.
        Assert.Equal(new[] { 2025, 2026 }, Ids(QueryExecutor.Query(connection, "Periods", null, null, byId, 1, 2)));
        Assert.Equal(new[] { 2027 }, Ids(QueryExecutor.Query(connection, "Periods", null, null, byId, 3, 2)));
        Assert.Null(QueryExecutor.Query(connection, "Periods", null, null, byId, 4, 2));
        Assert.Null(QueryExecutor.Query(connection, "Periods", QueryExecutor.ParamBuilder.AddConditions(new[] { "Id > 3000" }), null, null, 0, -1));

        // The conditions are joined with AND, each kept whole, so the OR inside the first one does
        // not spread and only 2025 is left.
        FilterSet joined = QueryExecutor.ParamBuilder.AddConditions(new[] { "Id = 2024 OR Id = 2025", "Id <> 2024" });
        Assert.Equal(new[] { 2025 }, Ids(QueryExecutor.Query(connection, "Periods", joined, null, null, 0, -1)));
        // Group wraps the earlier conditions before the ref overload appends Kind = 2. The
        // combined query is expected to match nothing and return null.
        joined.Group();
        QueryExecutor.ParamBuilder.AddConditions(ref joined, new[] { "Kind = 2" });
        Assert.Null(QueryExecutor.Query(connection, "Periods", joined, null, null, 0, -1));

        QueryParameters newestFirst = new QueryParameters();
        newestFirst.Add("Start", ParameterKind.Date);
        // The Date kind on Start orders newest first, so taking one row gives 2027.
        Assert.Equal(new[] { 2027 }, Ids(QueryExecutor.Query(connection, "Periods", null, null, newestFirst, 0, 1)));
        QueryParameters sum = new QueryParameters();
        sum.Add("Id", ParameterKind.Sum);
        // A Sum parameter gives a single row whose Id field holds the total of all ids: 2024 +
        // 2025 + 2026 + 2027 = 8102.
        Assert.Equal(2024 + 2025 + 2026 + 2027, QueryExecutor.Query(connection, "Periods", null, null, sum, 0, 1).GetField("Id").GetInt());

        EntryList entries = new EntryList();
        entries.AddEntry("ModuleName", FieldValue.FromText("Zákazník 'A'"));
        entries.AddEntry("ModuleType", FieldValue.FromInt(3));
        // The inserted row never sets RecordValue, which reads back as null. The quotes in the
        // name must survive binding through a FilterSet value. A hand-written condition with
        // doubled quotes, for a name that was not inserted, must find nothing.
        connection.Insert("Settings", entries);
        FilterSet quoted = new FilterSet();
        quoted.Add("ModuleName", FilterOperator.Equal, FieldValue.FromText("Zákazník 'A'"));
        QueryResult found = QueryExecutor.Query(connection, "Settings", quoted, null, null, 0, -1);
        Assert.Equal(3, found.GetField("ModuleType").GetInt());
        Assert.True(found.GetField("RecordValue").IsNull());
        Assert.False(connection.Exists("Settings", QueryExecutor.ParamBuilder.AddConditions(new[] { "ModuleName = 'Zákazník ''B'''" })));

        // An unknown table throws InvalidOperationException instead of returning null.
        Assert.Throws<InvalidOperationException>(() => QueryExecutor.Query(connection, "NoSuchTable", null, null, null, 0, -1));
    }
}
