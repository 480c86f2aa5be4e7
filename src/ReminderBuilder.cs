/*
 * Builds a list of open receivable documents and a settings text, after LoadSettings has filled
 * the filters from the Fakturace section. BuildReminderList optionally narrows the controller's
 * aging documents with a date filter and drops rows according to two exclusion flags. It then
 * works out each amount and keeps at most 50 lines, setting a status message that counts the rest.
 * BuildReminderText reads the stored Splatnost date and, when IncludeLateFee is on, an invoice
 * date, and passes them to a format string from StringResources.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

internal sealed class ReminderBuilder
{
	private AppContext session;
	private string orgID;
	private string errorMessage;
	private bool excludeDisputed;
	private bool excludeCredited;
	private bool includeLateFee;
	private bool useReferenceDate;
	private int graceDays;
	private decimal minimumAmount;
	private bool skipSent;
	private DateTime reportDate;
	private string statusMessage;

	public ReminderBuilder(AppContext argContext, string argOrgID)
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

	public bool GetExcludeDisputed()
	{
		return excludeDisputed;
	}

	public void SetExcludeDisputed(bool argvalue)
	{
		excludeDisputed = argvalue;
	}

	public bool GetExcludeCredited()
	{
		return excludeCredited;
	}

	public void SetExcludeCredited(bool argvalue)
	{
		excludeCredited = argvalue;
	}

	public bool GetIncludeLateFee()
	{
		return includeLateFee;
	}

	public void SetIncludeLateFee(bool argvalue)
	{
		includeLateFee = argvalue;
	}

	public bool GetUseReferenceDate()
	{
		return useReferenceDate;
	}

	public void SetUseReferenceDate(bool argvalue)
	{
		useReferenceDate = argvalue;
	}

	public int GetGraceDays()
	{
		return graceDays;
	}

	public void SetGraceDays(int argvalue)
	{
		graceDays = argvalue;
	}

	public decimal GetMinimumAmount()
	{
		return minimumAmount;
	}

	public void SetMinimumAmount(decimal argvalue)
	{
		minimumAmount = argvalue;
	}

	public bool GetSkipSent()
	{
		return skipSent;
	}

	public void SetSkipSent(bool argvalue)
	{
		skipSent = argvalue;
	}

	public DateTime GetReportDate()
	{
		return reportDate;
	}

	public void SetReportDate(DateTime argvalue)
	{
		reportDate = argvalue;
	}

	public string GetStatusMessage()
	{
		return statusMessage;
	}

	public void SetStatusMessage(string argvalue)
	{
		statusMessage = argvalue;
	}

	/// <summary>
	/// ExcludeDisputed and UseReferenceDate default to true, and GraceDays defaults to 365. Text
	/// values are parsed with the invariant culture, and the date default parses back to
	/// DateTime.MinValue.
	/// </summary>
	public bool LoadSettings()
	{
		ApiClient client = new ApiClient(GetOrgID(), false);
		SetExcludeDisputed(client.GetValue("Fakturace", "ZobrazitPouzePresneVysledky", true));
		SetExcludeCredited(client.GetValue("Fakturace", "ZobrazitPoznamkuKZadosti", false));
		SetIncludeLateFee(client.GetValue("Fakturace", "DotazKohoPlatime", false));
		SetUseReferenceDate(client.GetValue("Fakturace", "PouzeStavajiciPohledavky", true));
		SetGraceDays(client.GetValue("Fakturace", "PosledniPocetDnuKStazeni", 365));
		SetMinimumAmount(Convert.ToDecimal(client.GetValue("Fakturace", "ErazeAGrafCastka", StringResources.acq(-798634493)), System.Globalization.CultureInfo.InvariantCulture));
		SetSkipSent(client.GetValue("Fakturace", "RozdelovatPoradoveFirmyAzbyku", false));
		SetReportDate(Convert.ToDateTime(client.GetValue("Fakturace", "DatumSplatnostiKTerozFirmyAzbyku", Convert.ToString(DateTime.MinValue, System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture));
		client.Close();
		client = null;
		return true;
	}

	/// <summary>
	/// Reads the Splatnost date with the same FormMain query and the same default as
	/// ReceivablesReport.BuildStatusText.
	/// </summary>
	public string BuildReminderText()
	{
		QueryParameters parameters;
		string dateText = StringResources.acq(-798623687);
		parameters = new QueryParameters();
		parameters.Add("Splatnost", ParameterKind.DateTime);
		RemoteDataChannel channel = GetSession().GetEngineSession().GetChannel();
		string table = "FormMain";
		string[] conditions = new string[3];
		conditions[0] = string.Format("PouzivatelskaAplikaceID={0}", GetSession().GetEngineSession().GetCurrentPeriod().Id);
		conditions[1] = "KlicAPoradi=\'FormMain/PosledniDatumSplatnosti\'";
		conditions[2] = "(KdoVlozil=\'na stitku=UzivatelskeNastaveni\' OR KdoVlozil LIKE \'na strance=FormMain.aspx%\')";
		QueryResult settingResult = QueryExecutor.Query(channel, table, QueryExecutor.ParamBuilder.AddConditions(conditions), null, parameters, 0, 1);
		if (settingResult != null)
		{
			System.DateTime settingDate = settingResult.GetField("Splatnost").GetDate();
			dateText = settingDate.ToString("yyyy-MM-dd");
		}
		// With IncludeLateFee off, the fee value and the extra element are empty strings, and
		// invoiceDate stays empty as well.
		string lateFeeValue = GetIncludeLateFee() ? "1" : string.Empty;
		string lateFeeSetting = GetIncludeLateFee() ? "\n<UzivatelskeNastaveni Hodnota=\"1\" PredVychozi=\"\" />" : string.Empty;
		string invoiceDate = string.Empty;
		if (GetIncludeLateFee())
		{
			// If no invoice row is found, invoiceDate stays empty, as when the fee is off.
			parameters = new QueryParameters();
			parameters.Add("Faktury_1", ParameterKind.DateTime);
			RemoteDataChannel invoiceChannel = GetSession().GetEngineSession().GetChannel();
			table = "MMHOTOVECPODNIKY_ZAKL_VZORFAKTURY";
			string[] invoiceConditions = new string[2];
			invoiceConditions[0] = string.Format("PouzivatelskaAplikaceID={0}", GetSession().GetEngineSession().GetCurrentPeriod().Id);
			invoiceConditions[1] = "lfaktura_1.ID=x.Faktura_1";
			// Takes the Faktury_1 date of the one returned row for the current period as
			// yyyy-MM-dd.
			QueryResult invoiceResult = QueryExecutor.Query(invoiceChannel, table, QueryExecutor.ParamBuilder.AddConditions(invoiceConditions), null, parameters, 0, 1);
			if (invoiceResult != null)
			{
				invoiceDate = invoiceResult.GetField("Faktury_1").GetDate().ToString("yyyy-MM-dd");
			}
		}
		// The arguments fill placeholders 0 to 3 in this order: fee value, due date, fee element,
		// invoice date.
		string format = StringResources.acq(-798646311);
		return string.Format(format, lateFeeValue, dateText, lateFeeSetting, invoiceDate);
	}

	/// <summary>
	/// Fills argLines in PodminkovanaPolozkaPorovnavani order and returns true. It returns false as
	/// soon as the session reports a cancelled download, leaving argLines with the lines added so
	/// far.
	/// </summary>
	public bool BuildReminderList(ReportController argController, out List<ReminderLine> argLines)
	{
		argLines = new List<ReminderLine>();
		int lineNumber;
		string text = string.Empty;
		// The filter date is today minus GraceDays, written with the invariant culture; GraceDays
		// 30 gives the date 30 days back. Without UseReferenceDate, the empty filter makes Select
		// return every row.
		if (GetUseReferenceDate())
		{
			string filterFormat = StringResources.acq(-798646980);
			DateTime today = DateTime.Now.Date;
			text = string.Format(filterFormat, Convert.ToString(today.AddDays(GetGraceDays() * -1), System.Globalization.CultureInfo.InvariantCulture));
		}
		lineNumber = 0;
		// Lines stop at 50, but matched keeps counting so the status message can report how many
		// were left out.
		int maxLines = 50;
		int matched = 0;
		foreach (DataRow document in argController.GetAgingDocuments().Select(text, "PodminkovanaPolozkaPorovnavani"))
		{
			if (GetSession().GetIsCancelDownload())
			{
				return false;
			}
			if (!GetExcludeDisputed() || !(bool)document["PrimarniNabidkaMS"])
			{
				if (!GetExcludeCredited() || !(bool)document["BankSpojeniOverenoIS"])
				{
					decimal amount = 0;
					// With IncludeLateFee on, the amount is the smaller of the two columns, so
					// 1200 remaining and a payment of 1000 give 1000.
					if (GetIncludeLateFee())
					{
						if (Convert.ToDecimal(document["ZbyvaPredepsatUhraditCelkem_DM"]) >= Convert.ToDecimal(document["BankSpojeniCastkaPlatby_DM"]))
						{
							amount = Convert.ToDecimal(document["BankSpojeniCastkaPlatby_DM"]);
						}
						else
						{
							amount = Convert.ToDecimal(document["ZbyvaPredepsatUhraditCelkem_DM"]);
						}
					}
					else
					{
						amount = Convert.ToDecimal(document["ZbyvaPredepsatUhraditCelkem_DM"]);
					}
					// Zero or negative amounts are skipped and not counted in matched.
					if (!(amount <= 0))
					{
						matched++;
						if (matched <= maxLines)
						{
							lineNumber++;
							ReminderLine line = new ReminderLine();
							line.Poradi = lineNumber;
							line.NazevFirmy = document["NazevFirmy"].ToString();
							line.PopisDokladu = document["BankSpojeniCastka_DM_1"].ToString();
							line.Splatno = (DateTime)document["PotrebaRozhodnoutDatum"];
							line.VS = document["BankSpojeniVS"].ToString();
							line.CisloUctu = document["BankSpojeniUcet"].ToString();
							line.Castka = amount;
							// An empty currency, including DBNull, which converts to an empty
							// string, falls back to the engine session's currency.
							line.Mena = string.IsNullOrEmpty(document["BankSpojeniCastkaPlatbyMena"].ToString()) ? GetSession().GetEngineSession().GetCurrency() : document["BankSpojeniCastkaPlatbyMena"].ToString();
							argLines.Add(line);
						}
					}
				}
			}
		}
		// Set only when matched rows exceed the lines; otherwise the previous message stays. For
		// example, 53 matches give 50 lines and remaining 3, and the switch chooses the Czech noun
		// form for 1, for 2 to 4, and for 5 or more.
		if (matched > argLines.Count)
		{
			int remaining = matched - argLines.Count;
			switch (remaining)
			{
			case 1:
				SetStatusMessage(string.Format("Pozor sestava je uceleně vypsaná pouze pro {0} dokladů, v pohledávkách firmy je další doklad, ale není svázaný se žádnou žádostí", argLines.Count));
				break;
			case 2:
			case 3:
			case 4:
				SetStatusMessage(string.Format("Pozor sestava je uceleně vypsaná pouze pro {0} dokladů, v pohledávkách firmy jsou další {1} doklady, ale nejsou svázané se žádnou žádostí", argLines.Count, remaining));
				break;
			default:
				SetStatusMessage(string.Format("Pozor sestava je uceleně vypsaná pouze pro {0} dokladů, v pohledávkách jsou další {1} doklady, ale nejsou svázané se žádnou žádostí", argLines.Count, remaining));
				break;
			}
		}
		return true;
	}
}
