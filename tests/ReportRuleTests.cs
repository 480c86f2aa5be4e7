/*
 * Checks the report rules end to end and piece by piece. Two sync runs upload to a local server,
 * and the tests read fields of the decoded document. A formula calculator sums the code columns of
 * one product. Invoice text is matched in three modes. A generated report is capped at a thousand
 * rows. Private members of ReportBuilder are reached by reflection, so renaming them breaks these
 * tests. Each test gets its own AppContext from Run.Context, which writes the organisation JSON
 * into a fresh temp folder, so the tests share no settings file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

public class ReportRuleTests
{
    [Fact]
    public void TheSyncRunUploadsTheDocumentsReport()
    {
        // The server is killed when this block ends, so the uploaded file is read and checked
        // inside it.
        using (Upload upload = new Upload())
        {
            Assert.True(Program.RunSync(Run.Context(upload.Url, "{'-798629127': {'-798625648': 8}, '-798651511': {'-798652360': 2}}")));
            // The uploaded document is JSON whose nested value is itself a string; here that
            // string is an empty JSON array.
            Assert.Equal("[]", (string)JObject.Parse(Run.Document(upload))["-798629127"]["-798650931"]);
        }
    }

    [Fact]
    public void TheSyncRunUploadsTheSalesReport()
    {
        using (Upload upload = new Upload())
        {
            Assert.True(Program.RunSync(Run.Context(upload.Url, "{'-798629127': {'-798625648': 9}, 'SoftKontrola': {'-798627514': 2025, 'den_konce': 'Q4'}}")));
            // The values object holds report parts as JSON strings, so the header is parsed a
            // second time below.
            JObject values = (JObject)JObject.Parse(Run.Document(upload))["-798629127"];
            Assert.Equal("[]", (string)values["-798651861"]);
            // The caption ends with Q4, the 'den_konce' value given in the settings above.
            Assert.Equal("ProdaQ4", (string)JObject.Parse((string)values["-798651821"])["ReportCaption"]);
        }
    }

    [Fact]
    public void FormulaCalculatorAddsAndSubtractsTheCodesOfAProduct()
    {
        Guid product = Guid.NewGuid();
        // The column names are the ones FormulaCalculator reads; the types matter for the decimal
        // sums.
        DataTable codes = new DataTable();
        codes.Columns.Add("cguidradap", typeof(string));
        codes.Columns.Add("cc_k_kodunecteny", typeof(string));
        codes.Columns.Add("cintertypkodu", typeof(int));
        codes.Columns.Add("mint64nbcmnozstvivlsml", typeof(decimal));
        codes.Columns.Add("mint64nbcmnozstvivlmlkacky", typeof(decimal));
        codes.Columns.Add("mint64nbcmnozstvikacekpalet", typeof(decimal));
        codes.Columns.Add("mnint64delkaevcislardcobody1", typeof(decimal));
        // Three rows belong to the product under test; their six-digit codes are picked up by
        // three-digit formula codes.
        codes.Rows.Add(product.ToString(), "501000", 0, 100m, 10m, 1m, 7m);
        codes.Rows.Add(product.ToString(), "502000", 0, 50m, 5m, 2m, 3m);
        codes.Rows.Add(product.ToString(), "601000", 0, 30m, 1m, 4m, 1m);
        // This row has the same code 501000 but another product, and its 999s must never appear in
        // any total.
        codes.Rows.Add(Guid.NewGuid().ToString(), "501000", 0, 999m, 9m, 9m, 9m);
        FormulaCalculator calculator = new FormulaCalculator(Run.Context(string.Empty, "{}"), codes, 1);

        // The formula adds 501 and 502 and subtracts 601 through '*-'. Amounts: 100+50-30=120 and
        // 7+3-1=9. Weights from the second column: 10+5-1=14. Volumes: 1+2-4=-1.
        Assert.True(calculator.ApplyFormula("501+502*-601", product));
        Assert.Equal(new[] { 120m, 9m }, calculator.GetAmounts());
        Assert.Equal(14m, calculator.GetWeights()[0]);
        Assert.Equal(-1m, calculator.GetVolumes()[0]);
        // A single code gives that row's own values, 30 and 1.
        Assert.True(calculator.ApplyFormula("601", product));
        Assert.Equal(new[] { 30m, 1m }, calculator.GetAmounts());
        // A product with no rows and an unknown code 777 still succeeds, with zero totals rather
        // than an error.
        Assert.True(calculator.ApplyFormula("501+777", Guid.NewGuid()));
        Assert.Equal(new[] { 0m, 0m }, calculator.GetAmounts());

        // A lone '+' leaves an empty code, so validation fails and the message says the code is
        // empty.
        Assert.False(calculator.ValidateFormula("+"));
        Assert.Equal("kod nemůže být prázdný", calculator.GetErrorMessage());
        // A lone digit 5 is refused, and the message quotes the offending text.
        Assert.False(calculator.ValidateFormula("5"));
        Assert.Equal("5 obsahuje neplatný znak!", calculator.GetErrorMessage());
    }

    [Theory]
    [InlineData((int)MatchMode.Any, "faktura zalohova", true)]
    [InlineData((int)MatchMode.Any, "dobropis storno", false)]
    [InlineData((int)MatchMode.All, "faktura licence", true)]
    [InlineData((int)MatchMode.All, "faktura zalohova", false)]
    [InlineData((int)MatchMode.Phrase, "za licence", true)]
    [InlineData((int)MatchMode.Phrase, "licence za", false)]
    public void InvoiceSearchMatchesAnyAllOrThePhrase(int modeNumber, string terms, bool found)
    {
        MatchMode mode = (MatchMode)modeNumber;
        // Null arguments suffice, since only the mode, the terms and Matches are used.
        ReportBuilder builder = new ReportBuilder(null, null);
        builder.SetMatchMode(mode);
        // Phrase mode stores the whole text as one term; the other modes store one term per
        // space-separated word.
        typeof(ReportBuilder).GetField("searchTerms", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(builder, mode == MatchMode.Phrase ? new List<string> { terms } : terms.Split(' ').ToList());
        // Any succeeds on 'faktura' alone. All fails because 'zalohova' is absent. The phrase 'za
        // licence' occurs as written, but 'licence za' does not.
        StringBuilder text = new StringBuilder("faktura 2025-17\nplatba za licence\n");
        Assert.Equal(found, (bool)typeof(ReportBuilder).GetMethod("Matches", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(builder, new object[] { text }));
    }

    [Fact]
    public void TheGeneratedReportKeepsTheNewestThousandRowsAndNotesTheRest()
    {
        AppContext context = Run.Context(string.Empty, "{'角度': {'スケール': 2025, '角度': 1, '受皿': true, '上下': true, 'x軸回転': true, 'z軸回転': true}}");
        // 1001 purchase invoices are inserted; i % 300 spreads their dates over 300 days of 2025,
        // so many dates repeat.
        for (int i = 0; i < 1001; i++)
        {
            EntryList document = new EntryList();
            document.AddEntry("InfoModuleYear", FieldValue.FromInt(2025));
            document.AddEntry("InfoModuleType", FieldValue.FromText("PurchaseInvoice"));
            document.AddEntry("InfoFirstTransferModuleId", FieldValue.FromInt(1000 + i));
            document.AddEntry("InfoModuleId", FieldValue.FromInt(1000 + i));
            document.AddEntry("CisloDokladu", FieldValue.FromText("X-" + i));
            document.AddEntry("Datum", FieldValue.FromText(new DateTime(2025, 1, 1).AddDays(i % 300).ToString("yyyy-MM-dd")));
            document.AddEntry("RegCelkem", FieldValue.FromInt(i));
            context.GetEngineSession().GetConnection().Insert("vwFA_ApChronology", document);
        }
        ReportGenerator generator = new ReportGenerator(context, context.GetData().GetOrgID());
        // The configuration must load before BuildReport, which reads it.
        Assert.True(generator.LoadConfiguration());
        List<InvoiceRecord> rows;
        ReportHeader2 header;
        Assert.True(generator.BuildReport(out rows, out header));

        // The report keeps 1000 rows however many match.
        Assert.Equal(1000, rows.Count);
        // The newest row is PD-2026-1, not one of the inserted X- rows, so rows already in the
        // database take part too.
        Assert.Equal("PD-2026-1", rows[0].CisloDokladu);
        // Each row is dated no later than the one before it, so the list runs newest first.
        Assert.True(rows.Zip(rows.Skip(1), (a, b) => a.DatumVystaveni >= b.DatumVystaveni).All(ordered => ordered));
        // The note counts five omitted rows, more than the one extra inserted row, so the count
        // includes rows already in the database.
        Assert.Equal("結果が多すぎます。個の結果を表示しています\u3000(5件除く）", header.PoznamkaNaKonci);
    }
}
