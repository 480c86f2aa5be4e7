using System;
using System.Collections.Generic;
using System.Data;

internal sealed partial class ReportSettings
{
    private string m_WofoVoucherServiceErrorMessage;

    private void SetSite(AppContext goSite)
    {
        m_WofoVoucherServiceSite = goSite;
    }

    private void SetOrgID(string orgID)
    {
        m_WofoVoucherServiceOrgID = orgID;
    }

    /// <summary>
    /// Reads from the organisation's settings (section Nastaveni) the title, which of the six
    /// document kinds are listed (JVP, IV, LPP, DOP, RVP, PP), the unit (1 month, 2 quarter,
    /// 3 year) and the year; false for a unit that is none of these.
    /// </summary>
    public bool LoadSettings()
    {
        ApiClient settings = new ApiClient(m_WofoVoucherServiceOrgID, false);
        m_WofoVoucherServiceTitle = settings.GetValue("Nastaveni", "Nazev", "Nastavení");
        m_WofoVoucherServiceJVP = settings.GetValue("Nastaveni", "JVP", true);
        m_WofoVoucherServiceIV = settings.GetValue("Nastaveni", "IV", true);
        m_WofoVoucherServiceLpp = settings.GetValue("Nastaveni", "LPP", true);
        m_WofoVoucherServiceDop = settings.GetValue("Nastaveni", "DOP", true);
        m_WofoVoucherServiceRvp = settings.GetValue("Nastaveni", "RVP", true);
        m_WofoVoucherServicePp = settings.GetValue("Nastaveni", "PP", true);
        m_WofoVoucherServiceUnit = settings.GetValue("Nastaveni", "Jednotka", 1);
        m_WofoVoucherServiceYear = settings.GetValue("Nastaveni", "Rok", DateTime.Now.Year);
        settings.Close();
        if (ReportController.GetUnitMonths(m_WofoVoucherServiceUnit) == 0)
        {
            m_WofoVoucherServiceErrorMessage = string.Format("Jednotka {0} není měsíc (1), čtvrtletí (2) ani rok (3).", m_WofoVoucherServiceUnit);
            return false;
        }
        return true;
    }

    public string GetErrorMessage()
    {
        return m_WofoVoucherServiceErrorMessage;
    }

    public string GetTitle()
    {
        return m_WofoVoucherServiceTitle;
    }

    /// <summary>
    /// The kinds that the report lists, for example "JVP, IV, PP".
    /// </summary>
    public string GetDescription()
    {
        return string.Join(", ", GetKinds());
    }

    public int GetUnit()
    {
        return m_WofoVoucherServiceUnit;
    }

    public int GetYear()
    {
        return m_WofoVoucherServiceYear;
    }

    /// <summary>
    /// The whole year.
    /// </summary>
    public void GetPeriod(out DateTime start, out DateTime end)
    {
        start = new DateTime(m_WofoVoucherServiceYear, 1, 1);
        end = new DateTime(m_WofoVoucherServiceYear, 12, 31);
    }

    /// <summary>
    /// The documents of the listed kinds in the year from the controller: each one, and the
    /// count and sum of each period of the unit.
    /// </summary>
    public bool BuildReport(ReportController controller, out List<SettingRow> rows, out List<SettingEntry> entries)
    {
        List<string> kinds = GetKinds();
        DateTime start;
        DateTime end;
        GetPeriod(out start, out end);
        rows = new List<SettingRow>();
        entries = new List<SettingEntry>();
        foreach (DataRow document in controller.GetPeriodDocuments().Rows)
        {
            DateTime date = (DateTime)document["Datum"];
            if (date < start || date > end || !kinds.Contains(document["Druh"].ToString()))
            {
                continue;
            }
            SettingRow row = new SettingRow();
            row.Datum = date;
            row.Cislo = document["Cislo"].ToString();
            row.Popis = document["Popis"].ToString();
            row.Druh = document["Druh"].ToString();
            row.Castka = (decimal)document["Castka"];
            row.Mena = document["Mena"].ToString();
            rows.Add(row);

            SettingEntry entry = entries.Find(e => e.Obdobi == document["Obdobi"].ToString());
            if (entry == null)
            {
                entry = new SettingEntry();
                entry.Poradi = entries.Count + 1;
                entry.Obdobi = document["Obdobi"].ToString();
                entries.Add(entry);
            }
            entry.PocetDokladu++;
            entry.Castka += row.Castka;
        }
        return true;
    }

    private List<string> GetKinds()
    {
        List<string> kinds = new List<string>();
        bool[] listed = { m_WofoVoucherServiceJVP, m_WofoVoucherServiceIV, m_WofoVoucherServiceLpp, m_WofoVoucherServiceDop, m_WofoVoucherServiceRvp, m_WofoVoucherServicePp };
        string[] names = { "JVP", "IV", "LPP", "DOP", "RVP", "PP" };
        for (int i = 0; i < names.Length; i++)
        {
            if (listed[i])
            {
                kinds.Add(names[i]);
            }
        }
        return kinds;
    }
}
