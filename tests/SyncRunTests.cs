/*
 * Runs whole syncs against the local upload server. One test decodes the generated report and
 * checks its rows and header. Another checks each way a run can fail: a wrong path, a stop by the
 * user, an unreachable address. A third checks SplitIntoChunks, called by reflection, on lengths
 * around its chunk size. The first two tests share the settings in Generated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

public class SyncRunTests
{
    /// <summary>
    /// Shared by both run tests. Its keys and flags are passed to the run as given.
    /// </summary>
    private const string Generated = "{'-798629127': {'-798625648': 10}, '角度': {'スケール': 2025, '角度': 1, '重力加速度': 'Přijaté', 'その他円柱': true, '収納容器': true, 'a軸回転': true, 'b軸回転': true, 'c軸回転': true, '受皿': true, '上下': true, 'x軸回転': true, 'y軸回転': true, 'z軸回転': true, '無回転': true}}";

    [Fact]
    public void TheSyncRunUploadsTheGeneratedReport()
    {
        using (Upload upload = new Upload())
        {
            AppContext context = Run.Context(upload.Url, Generated);
            Assert.True(Program.RunSync(context));

            JObject document = JObject.Parse(Run.Document(upload));
            // The rows are stored as a JSON string holding an array, so they are parsed a second
            // time.
            JArray rows = JArray.Parse((string)document["-798629127"]["-798651684"]);
            // Rows run newest first, so the 2026 documents come before the 2025 ones whatever
            // their type.
            Assert.Equal(new[] { "IN-2026-1", "ZF-2026-1", "ZV-2026-1", "OP-2026-1", "PD-2026-1", "PF-2025-2", "FV-2025-1", "PF-2025-1", "OV-2025-1" }, rows.Select(r => (string)r["CisloDokladu"]));
            Assert.Equal(new[] { 0m, 40m, 150m, 200.5m, 99.12m, 100m, 2420m, 1210.50m, 300m }, rows.Select(r => (decimal)r["CenaCelkemSDPH"]));
            Assert.Equal(new[] { "CZK", "USD", "CZK", "EUR", "CZK", "EUR", "CZK", "CZK", "CZK" }, rows.Select(r => (string)r["Mena"]));
            Assert.Equal(new[] { 9, 5, 2, 3, 8, 4, 1, 4, 7 }, rows.Select(r => (int)r["ModuleType"]));
            Assert.Equal(new[] { 22, 23, 36, 35, 21, 12, 31, 11, 15 }, rows.Select(r => (int)r["ModuleID"]));
            JObject header = JObject.Parse((string)document["-798629127"]["-798651651"]);
            // The caption ends with the '重力加速度' value 'Přijaté' in parentheses.
            Assert.Equal("解析結果\u3000(Přijaté)", (string)header["ReportCaption"]);
            // The subcaption carries the 'スケール' year 2025.
            Assert.Equal("分類：2025", (string)header["SubReportCaption"]);
            Assert.Contains("-798651791", Run.Log(context));
            // The same message goes both to the log and to the loader's info label.
            Assert.Equal("-798651791", context.GetLoader().InfoLabel().Text);
        }
    }

    [Fact]
    public void ARefusedChunkOrAStopEndsTheRunWithFalseAndLogsWhy()
    {
        using (Upload upload = new Upload())
        {
            // Changing the path makes the server answer 404, and the log records both the status
            // and the reply text.
            AppContext refused = Run.Context(upload.Url.Replace("/upload", "/elsewhere"), Generated);
            Assert.False(Program.RunSync(refused));
            Assert.Contains("404", Run.Log(refused));
            Assert.Contains("no such upload", Run.Log(refused));

            AppContext stopped = Run.Context(upload.Url, Generated);
            StatusForm loader = stopped.GetLoader();
            // Invoking the loader's link handler before the run makes the run stop early.
            typeof(StatusForm).GetMethod("linkHideFrmSyn_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(loader, new object[] { null, null });
            Assert.False(Program.RunSync(stopped));
            Assert.Contains("-798625707", Run.Log(stopped));
            // A stopped run uploads nothing, so no file named after the token is written.
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(upload.Folder, Run.Token + ".txt")));
        }
        // Nothing answers on this port here, so the connection fails and the log records it.
        AppContext unreachable = Run.Context("http://127.0.0.1:9/upload", Generated);
        Assert.False(Program.RunSync(unreachable));
        Assert.Contains("could not be reached", Run.Log(unreachable));
    }

    [Fact]
    public void SplitIntoChunksCutsAtTheSizeAndKeepsTheRest()
    {
        // Null arguments suffice, since only the split method is called.
        SyncJob job = new SyncJob(null, null);
        MethodInfo split = typeof(SyncJob).GetMethod("SplitIntoChunks", BindingFlags.Instance | BindingFlags.NonPublic);
        // Maps a length to the lengths of the pieces cut from a string of that many characters,
        // with a chunk size of 10000.
        Func<int, IEnumerable<int>> sizes = length => ((List<string>)split.Invoke(job, new object[] { new string('x', length), 10000 })).Select(s => s.Length);

        // Empty input still gives one empty chunk, an exact multiple leaves no empty trailing
        // piece, and 25000 becomes 10000, 10000 and 5000.
        Assert.Equal(new[] { 0 }, sizes(0));
        Assert.Equal(new[] { 10000 }, sizes(10000));
        Assert.Equal(new[] { 10000, 1 }, sizes(10001));
        Assert.Equal(new[] { 10000, 10000 }, sizes(20000));
        Assert.Equal(new[] { 10000, 10000, 5000 }, sizes(25000));
    }
}
