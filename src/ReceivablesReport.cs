/*
 * Builds a receivables aging report from the controller's receivable rows, using filter values
 * that LoadSettings reads from the FormMain settings section or that the caller sets directly.
 * BuildAgingReport makes one pass over the rows and drops documents by due date, by
 * OznaceniZadostiFormat against the limit, and by two flags. It adds each kept amount both to a
 * per-receiver row and to one of three bucket rows, held in in-memory DataTables. It then reads
 * both tables back sorted and emits two ReportRecord headers, each with InvoiceGroup lines tied to
 * it by ParentID. BuildStatusText separately turns a stored Splatnost date into a settings
 * element.
 */
using selvario;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

internal sealed class ReceivablesReport
{
	private AppContext session;
	private string orgID;
	private string errorMessage;
	private bool includeDueToday;
	private bool excludeBlocked;
	private bool excludeCredited;
	/// <summary>
	/// Compared with each document's OznaceniZadostiFormat in BuildAgingReport; a value of zero or
	/// less turns that check off.
	/// </summary>
	private int maxDaysOverdue;
	private decimal minimumAmount;
	private bool showZeroBalances;
	private DateTime reportDate;
	/// <summary>
	/// Caps the company lines of the second record. The check runs after a line is added, so at
	/// least one company is listed whenever any exists.
	/// </summary>
	private int listLimit;

	public ReceivablesReport(AppContext argContext, string argOrgID)
	{
		SetSession(argContext);
		SetOrgID(argOrgID);
	}

	public AppContext GetSession()
	{
		return session;
	}

	public void SetSession(AppContext argvalue)
	{
		session = argvalue;
	}

	public string GetOrgID()
	{
		return orgID;
	}

	public void SetOrgID(string argvalue)
	{
		orgID = argvalue;
	}

	public string GetErrorMessage()
	{
		return errorMessage;
	}

	private void SetErrorMessage(string argvalue)
	{
		errorMessage = argvalue;
	}

	public bool GetIncludeDueToday()
	{
		return includeDueToday;
	}

	public void SetIncludeDueToday(bool argvalue)
	{
		includeDueToday = argvalue;
	}

	public bool GetExcludeBlocked()
	{
		return excludeBlocked;
	}

	public void SetExcludeBlocked(bool argvalue)
	{
		excludeBlocked = argvalue;
	}

	public bool GetExcludeCredited()
	{
		return excludeCredited;
	}

	public void SetExcludeCredited(bool argvalue)
	{
		excludeCredited = argvalue;
	}

	public int GetMaxDaysOverdue()
	{
		return maxDaysOverdue;
	}

	public void SetMaxDaysOverdue(int argvalue)
	{
		maxDaysOverdue = argvalue;
	}

	public decimal GetMinimumAmount()
	{
		return minimumAmount;
	}

	public void SetMinimumAmount(decimal argvalue)
	{
		minimumAmount = argvalue;
	}

	public bool GetShowZeroBalances()
	{
		return showZeroBalances;
	}

	public void SetShowZeroBalances(bool argvalue)
	{
		showZeroBalances = argvalue;
	}

	public DateTime GetReportDate()
	{
		return reportDate;
	}

	public void SetReportDate(DateTime argvalue)
	{
		reportDate = argvalue;
	}

	public int GetListLimit()
	{
		return listLimit;
	}

	public void SetListLimit(int argvalue)
	{
		listLimit = argvalue;
	}

	/// <summary>
	/// Reads each filter from the FormMain section with a default per key. An exception from a read
	/// or a conversion reaches the caller after the client is closed; otherwise the result is true.
	/// </summary>
	public bool LoadSettings()
	{
		ApiClient client = new ApiClient(GetOrgID(), false);
		try
		{
			SetIncludeDueToday(client.GetValue("FormMain", "PosledniDatumSplatnostiAndVariantResult", false));
			SetExcludeBlocked(client.GetValue("FormMain", "ZobrazitPouzePresneVysledky", false));
			SetExcludeCredited(client.GetValue("FormMain", "ZobrazitPoznamkuKZadosti", false));
			SetMaxDaysOverdue(client.GetValue("FormMain", "NejvetsiPoradoveCislo", 0));
			// The value arrives as text and is parsed with the invariant culture, so a decimal
			// point is expected whatever the user's locale.
			SetMinimumAmount(Convert.ToDecimal(client.GetValue("FormMain", "ErazeAGrafCastka", StringResources.acq(-798634493)), System.Globalization.CultureInfo.InvariantCulture));
			SetListLimit(client.GetValue("FormMain", "ErazeAGrafNejvetsiPoradovaFirma", 0));
			SetShowZeroBalances(client.GetValue("FormMain", "RozdelovatPoradoveFirmyAzbyku", false));
			// The default is DateTime.MinValue written with the invariant culture, so parsing it
			// back gives DateTime.MinValue again.
			SetReportDate(Convert.ToDateTime(client.GetValue("FormMain", "DatumSplatnostiKTerozFirmyAzbyku", Convert.ToString(DateTime.MinValue, System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture));
		}
		finally
		{
			// The client is closed after all reads, and also when one of them throws.
			client.Close();
		}
		client = null;
		return true;
	}

	/// <summary>
	/// Queries the FormMain table for the current period's entry under one key, inserted from
	/// either KdoVlozil source. When a row comes back, its Splatnost date replaces the default text
	/// as yyyy-MM-dd; when the result is null, the StringResources default is kept.
	/// </summary>
	public string BuildStatusText()
	{
		string dateText = StringResources.acq(-798623687);
		QueryParameters parameters = new QueryParameters();
		parameters.Add("Splatnost", ParameterKind.DateTime);
		RemoteDataChannel channel = GetSession().GetEngineSession().GetChannel();
		string table = "FormMain";
		string[] conditions = new string[]
		{
		string.Format("PouzivatelskaAplikaceID={0}", GetSession().GetEngineSession().GetCurrentPeriod().Id),
		"KlicAPoradi=\'FormMain/PosledniDatumSplatnosti\'",
		"(KdoVlozil=\'na stitku=UzivatelskeNastaveni\' OR KdoVlozil LIKE \'na strance=FormMain.aspx%\')"
		};
		QueryResult found = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, parameters, 0, 1);
		if (found != null)
		{
			dateText = found.GetField("Splatnost").GetDate().ToString("yyyy-MM-dd");
		}
		return string.Format("<UzivatelskeNastaveni Hodnota=\"{0}\" PredVychozi=\"0\"/>", dateText);
	}

	/// <summary>
	/// Returns true after filling two new lists: argRecords gets record 1 (buckets) and record 2
	/// (companies), and argLines gets the lines of both, told apart by ParentID. A missing column
	/// or a value of another type in a receivable row makes the indexer or a cast throw.
	/// </summary>
	public bool BuildAgingReport(ReportController argController, out List<InvoiceGroup> argLines, out List<ReportRecord> argRecords)
	{
		argLines = new List<InvoiceGroup>();
		argRecords = new List<ReportRecord>();
		ReportRecord record;
		DataTable companies = new DataTable("Firmy");
		companies.Columns.Add("Nazev", typeof(string));
		companies.Columns.Add("NazevFirmy", typeof(string));
		companies.Columns.Add("DluznaCastka_DM", typeof(decimal));
		companies.Columns.Add("NejvetsiPrupad", typeof(int));
		companies.Columns.Add("PocetDokladu", typeof(int));
		// Keyed by Nazev, the raw receiver value, and rows are looked up by it too, so several
		// documents of one receiver add into one row.
		companies.PrimaryKey = new DataColumn[] { companies.Columns["Nazev"] };

		// Seeded with three zero rows keyed by Poradi 1 to 3, so the bucket lookup below always
		// finds its row. Their Nazev texts become the line titles of record 1.
		DataTable overview = new DataTable("Prehled");
		overview.Columns.Add("Poradi", typeof(int));
		overview.Columns.Add("Nazev", typeof(string));
		overview.Columns.Add("DluznaCastka_DM", typeof(decimal));
		overview.Columns.Add("PocetDokladu", typeof(int));
		overview.PrimaryKey = new DataColumn[] { overview.Columns["Poradi"] };

		DataRow overviewRow = overview.NewRow();
		overviewRow["Poradi"] = 1;
		overviewRow["Nazev"] = "Pokud aplikace najde v doručených poštách odpověď k některé žádosti, uvede ji také v tomto seznamu.";
		overviewRow["DluznaCastka_DM"] = new decimal(0);
		overviewRow["PocetDokladu"] = 0;
		overview.Rows.Add(overviewRow);
		overviewRow = overview.NewRow();
		overviewRow["Poradi"] = 2;
		overviewRow["Nazev"] = "Případná přesná shoda žádostí s uvedeným datem splatnosti firmy dle hlavičky dotazu na žádosti je v tomto seznamu zobrazena v první skupině.";
		overviewRow["DluznaCastka_DM"] = new decimal(0);
		overviewRow["PocetDokladu"] = 0;
		overview.Rows.Add(overviewRow);
		overviewRow = overview.NewRow();
		overviewRow["Poradi"] = 3;
		overviewRow["Nazev"] = "Ve druhé skupině je zobrazeno úplně vše ostatní.";
		overviewRow["DluznaCastka_DM"] = new decimal(0);
		overviewRow["PocetDokladu"] = 0;
		overview.Rows.Add(overviewRow);

		DataRow[] foundRows = null;
		DataRow companyRow = null;
		int bucket = 0;
		DataRow bucketRow = null;
		decimal totalAmount = new decimal(0);

		foreach (DataRow document in argController.GetReceivables().Rows)
		{
			string companyKey;
			// Unless IncludeDueToday is set, only documents whose PotrebaRozhodnoutDatum falls
			// strictly before today's date pass; a document due today is skipped. The comparison
			// uses the clock, not reportDate.
			if (!GetIncludeDueToday())
			{
				DateTime dueDate = (DateTime)document["PotrebaRozhodnoutDatum"];

				if (dueDate.Date >= DateTime.Now.Date)
				{
					continue;
				}
			}
			// A document passes when its value is zero or less, when the limit is zero or less, or
			// when the value exceeds the limit. For example, limit 60 keeps 75 and 0 but drops 45.
			if ((int)document["OznaceniZadostiFormat"] <= 0 || GetMaxDaysOverdue() <= 0 || (int)document["OznaceniZadostiFormat"] > GetMaxDaysOverdue())
			{
				// Each exclusion drops a document only when both the flag and the document's
				// matching column are true.
				if (!GetExcludeBlocked() || !(bool)document["PrimarniNabidkaMS"])
				{
					if (!GetExcludeCredited() || !(bool)document["BankSpojeniOverenoIS"])
					{
						companyKey = document["PrijemceNazev"].ToString();
						// Apostrophes are doubled because the key sits inside a quoted Select
						// literal, so the key A'B becomes 'A''B'.
						foundRows = companies.Select(string.Format("Nazev = '{0}'", companyKey.Replace("'", "''")));

						if (foundRows.Length == 0)
						{
							companyRow = companies.NewRow();
							companyRow["Nazev"] = companyKey;
							// A new receiver row starts at zero totals. Its display name is
							// NazevFirmy, or a fixed warning text when the receiver value is 0.
							companyRow["NazevFirmy"] = (int)document["PrijemceNazev"] == 0 ? "!!! FIRMA NENALEZENA !!! (firmu je třeba ručně doplnit do tabulky FIRMY)" : document["NazevFirmy"];
							companyRow["DluznaCastka_DM"] = new decimal(0);
							companyRow["NejvetsiPrupad"] = 0;
							companyRow["PocetDokladu"] = 0;
							companies.Rows.Add(companyRow);
						}
						else
						{
							companyRow = foundRows[0];
						}
						companyRow.BeginEdit();
						companyRow["DluznaCastka_DM"] = (decimal)companyRow["DluznaCastka_DM"] + (decimal)document["BankSpojeniCastkaPlatby_DM"];

						// NejvetsiPrupad keeps the largest OznaceniZadostiFormat among the
						// receiver's documents.
						if ((int)document["OznaceniZadostiFormat"] > (int)companyRow["NejvetsiPrupad"])
						{
							companyRow["NejvetsiPrupad"] = document["OznaceniZadostiFormat"];
						}
						companyRow["PocetDokladu"] = (int)companyRow["PocetDokladu"] + 1;
						// AcceptChanges ends the edit opened by BeginEdit and commits the row.
						companyRow.AcceptChanges();
						// Values above 90 go to bucket 3, values from 31 to 90 go to bucket 2, and
						// everything else, including zero and negatives, goes to bucket 1; for
						// example, 45 lands in bucket 2.
						if ((int)document["OznaceniZadostiFormat"] > 90)
						{
							bucket = 3;
						}
						else if ((int)document["OznaceniZadostiFormat"] > 30)
						{
							bucket = 2;
						}
						else
						{
							bucket = 1;
						}
						foundRows = overview.Select(string.Format("Poradi = {0}", bucket));
						bucketRow = foundRows[0];
						bucketRow.BeginEdit();
						bucketRow["DluznaCastka_DM"] = (decimal)bucketRow["DluznaCastka_DM"] + (decimal)document["BankSpojeniCastkaPlatby_DM"];

						bucketRow["PocetDokladu"] = (int)bucketRow["PocetDokladu"] + 1;
						bucketRow.AcceptChanges();
						totalAmount += (decimal)document["BankSpojeniCastkaPlatby_DM"];
					}
				}
			}
		}

		// Record 1 totals all bucket amounts, and its highest amount is the largest single bucket.
		record = new ReportRecord();
		record.TypSestavyID = 1;
		record.ID = 1;
		record.Poradi = 1;
		record.Nazev = "Prehled zbyvajici k uhrade dle celeho obsahu zprav od Bankovni identity";
		record.ZbyvaUhraditCelkem_DM = new decimal(0);
		record.NejvyssiCastkaZbyvaUhraditCelkem_DM = new decimal(0);

		// An empty filter selects every row, and sorting by Poradi emits the buckets in the order
		// 1, 2, 3.
		foreach (DataRow bucketSource in overview.Select(string.Empty, "Poradi"))
		{
			InvoiceGroup bucketLine = new InvoiceGroup();
			bucketLine.ParentID = record.ID;
			bucketLine.Nazev = bucketSource["Nazev"].ToString();
			bucketLine.Poradi = (int)bucketSource["Poradi"];
			bucketLine.DnuPoSplatMax = 0;
			bucketLine.PocetDokladu = (int)bucketSource["PocetDokladu"];
			bucketLine.ZbyvaUhraditCelkem_DM = (decimal)bucketSource["DluznaCastka_DM"];
			record.ZbyvaUhraditCelkem_DM = record.ZbyvaUhraditCelkem_DM + bucketLine.ZbyvaUhraditCelkem_DM;
			if (bucketLine.ZbyvaUhraditCelkem_DM > record.NejvyssiCastkaZbyvaUhraditCelkem_DM)
			{
				record.NejvyssiCastkaZbyvaUhraditCelkem_DM = bucketLine.ZbyvaUhraditCelkem_DM;
			}
			argLines.Add(bucketLine);
		}

		argRecords.Add(record);

		record = new ReportRecord();
		record.TypSestavyID = 0;
		record.ID = 2;
		record.Poradi = 2;
		record.Nazev = string.Format("Firmy abecedne - detailni seznam seznam poloz (pouze prvnich {0})", GetListLimit());
		record.ZbyvaUhraditCelkem_DM = new decimal(0);
		record.NejvyssiCastkaZbyvaUhraditCelkem_DM = new decimal(0);

		int listed = 0;

		// Sorted by Nazev, the raw receiver key, while the line shows NazevFirmy. A limit of 10
		// stops after the tenth company, and a limit of zero or less still lists the first one.
		foreach (DataRow companySource in companies.Select(string.Empty, "Nazev"))
		{
			listed++;
			InvoiceGroup companyLine = new InvoiceGroup();
			companyLine.ParentID = record.ID;
			companyLine.Poradi = listed;
			companyLine.Nazev = companySource["NazevFirmy"].ToString();
			companyLine.DnuPoSplatMax = (int)companySource["NejvetsiPrupad"];
			companyLine.PocetDokladu = (int)companySource["PocetDokladu"];
			companyLine.ZbyvaUhraditCelkem_DM = (decimal)companySource["DluznaCastka_DM"];

			// The highest amount is taken over the listed companies only.
			if (companyLine.ZbyvaUhraditCelkem_DM > record.NejvyssiCastkaZbyvaUhraditCelkem_DM)
			{
				record.NejvyssiCastkaZbyvaUhraditCelkem_DM = companyLine.ZbyvaUhraditCelkem_DM;
			}
			argLines.Add(companyLine);
			if (listed >= GetListLimit())
			{
				break;
			}
		}
		// Taken from totalAmount, so the total also covers companies beyond the list limit.
		record.ZbyvaUhraditCelkem_DM = totalAmount;

		// The closing note counts the unlisted companies, and the switch picks the Czech noun form
		// for 1, for 2 to 4, and for 5 or more. With 12 companies and a limit of 10, remaining is
		// 2 and the middle text is used.
		if (companies.Rows.Count > listed)
		{
			int remaining = companies.Rows.Count - listed;
			switch (remaining)
			{
			case 1:
				record.PoznamkaNaKonci = "Pozor sestava je uceleně vypsaná pouze pro nejvyšší pořadovou firmu (jeden subjekt)";
				break;
			case 2:
			case 3:
			case 4:
				record.PoznamkaNaKonci = string.Format("Pozor sestava je uceleně vypsaná pouze pro nejvyšší {0} pořadové firmy (více subjektů)", remaining);
				break;
			default:
				record.PoznamkaNaKonci = string.Format("Pozor sestava je uceleně vypsaná pouze pro nejvyšší {0} pořadových firem (více subjektů)", remaining);
				break;
			}
		}
		argRecords.Add(record);
		return true;
	}
}
