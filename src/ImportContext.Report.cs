using System;
using System.Collections.Generic;
using System.Data;

internal sealed partial class ImportContext
{
    private string errorMessage;

    private void SetContext(AppContext appContext)
    {
        context = appContext;
    }

    private void SetOrgID(string orgID)
    {
        this.orgID = orgID;
    }

    /// <summary>
    /// Reads from the organisation's settings (section Import) the title, the description, the
    /// unit (1 month, 2 quarter, 3 year), the offset in units from today's period, and which of
    /// the seven document lists are imported (list type 1 to 7, DocumentKind); false for a unit
    /// that is none of these.
    /// </summary>
    public bool LoadSettings()
    {
        ApiClient settings = new ApiClient(orgID, false);
        title = settings.GetValue("Import", "Nazev", "Import dokladů");
        description = settings.GetValue("Import", "Popis", string.Empty);
        unit = settings.GetValue("Import", "Jednotka", 1);
        offset = settings.GetValue("Import", "Posun", 0);
        importIssued = settings.GetValue("Import", "Vydane", false);
        importReceived = settings.GetValue("Import", "Prijate", true);
        importAdvances = settings.GetValue("Import", "Zalohy", true);
        importCreditNotes = settings.GetValue("Import", "Dobropisy", true);
        importOrders = settings.GetValue("Import", "Objednavky", false);
        importTransfers = settings.GetValue("Import", "Prevody", true);
        importCash = settings.GetValue("Import", "Pokladna", true);
        settings.Close();
        if (ReportController.GetUnitMonths(unit) == 0)
        {
            errorMessage = string.Format("Jednotka {0} není měsíc (1), čtvrtletí (2) ani rok (3).", unit);
            return false;
        }
        return true;
    }

    public string GetErrorMessage()
    {
        return errorMessage;
    }

    public string GetTitle()
    {
        return title;
    }

    public string GetDescription()
    {
        return description;
    }

    public int GetUnit()
    {
        return unit;
    }

    /// <summary>
    /// The year that the period starts in.
    /// </summary>
    public int GetYear()
    {
        DateTime start;
        DateTime end;
        GetPeriod(out start, out end);
        return start.Year;
    }

    public int GetOffset()
    {
        return offset;
    }

    /// <summary>
    /// The offset with its sign, for example -1.
    /// </summary>
    public string GetOffsetText()
    {
        return offset.ToString("+0;-0;0");
    }

    /// <summary>
    /// The unit's period that holds today, moved by the offset: with a quarter and -1 on
    /// 13 Dec 2026, 1 Jul to 30 Sep 2026.
    /// </summary>
    public void GetPeriod(out DateTime start, out DateTime end)
    {
        int months = ReportController.GetUnitMonths(unit);
        start = ReportController.GetUnitStart(DateTime.Now, unit).AddMonths(months * offset);
        end = start.AddMonths(months).AddDays(-1);
    }

    /// <summary>
    /// The imported documents of the period from the controller: each one, the count and sum of
    /// each period of the unit, and of each list type.
    /// </summary>
    public bool BuildReport(ReportController controller, out List<ImportRow> rows, out List<ImportEntry> entries, out List<ImportTotal> totals)
    {
        bool[] imported = { importIssued, importReceived, importAdvances, importCreditNotes, importOrders, importTransfers, importCash };
        DateTime start;
        DateTime end;
        GetPeriod(out start, out end);
        rows = new List<ImportRow>();
        entries = new List<ImportEntry>();
        totals = new List<ImportTotal>();
        foreach (DataRow document in controller.GetPeriodDocuments().Rows)
        {
            int list = (int)document["TypSeznamu"];
            DateTime date = (DateTime)document["Datum"];
            if (date < start || date > end || list < 1 || list > imported.Length || !imported[list - 1])
            {
                continue;
            }
            ImportRow row = new ImportRow();
            row.Datum = date;
            row.Cislo = document["Cislo"].ToString();
            row.Popis = document["Popis"].ToString();
            row.TypSeznamu = list;
            row.Castka = (decimal)document["Castka"];
            row.Mena = document["Mena"].ToString();
            rows.Add(row);

            ImportEntry entry = entries.Find(e => e.Obdobi == document["Obdobi"].ToString());
            if (entry == null)
            {
                entry = new ImportEntry();
                entry.Poradi = entries.Count + 1;
                entry.Obdobi = document["Obdobi"].ToString();
                entries.Add(entry);
            }
            entry.PocetDokladu++;
            entry.Castka += row.Castka;

            ImportTotal total = totals.Find(t => t.TypSeznamu == list);
            if (total == null)
            {
                total = new ImportTotal();
                total.TypSeznamu = list;
                totals.Add(total);
            }
            total.PocetDokladu++;
            total.Castka += row.Castka;
        }
        totals.Sort((a, b) => a.TypSeznamu.CompareTo(b.TypSeznamu));
        return true;
    }
}
