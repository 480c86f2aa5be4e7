using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Reads reminder settings and lists up to 50 documents with a positive amount due, sorted by the
/// comparison column.
/// </summary>
internal sealed class ReminderBuilder
{
	private AppContext session;
	private string connectionString;
	private string reminderTitle;
	private bool excludeDisputed;
	private bool excludeCredited;
	private bool includeLateFee;
	private bool useReferenceDate;
	private int graceDays;
	private decimal minimumAmount;
	private bool skipSent;
	private DateTime reportDate;
	private string statusMessage;

	public ReminderBuilder(AppContext argDvVstup, string argOznIzasID)
	{
		SetSession(argDvVstup);
		SetConnectionString(argOznIzasID);
	}

	public AppContext GetSession()
	{
		return session;
	}

	public void SetSession(AppContext argvalue)
	{
		session = argvalue;
	}

	public string GetConnectionString()
	{
		return connectionString;
	}

	public void SetConnectionString(string argvalue)
	{
		connectionString = argvalue;
	}

	public string GetReminderTitle()
	{
		return reminderTitle;
	}

	private void SetReminderTitle(string argvalue)
	{
		reminderTitle = argvalue;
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

	public bool LoadSettings()
	{
		ApiClient client = new ApiClient(GetConnectionString(), false);
		// The defaults here differ from the FormMain section, for example exclude-disputed is true
		// and the grace period is 365 days.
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

	public string BuildReminderText()
	{
		QueryParameters parameters;
		string res = string.Empty;
		string dateText = StringResources.acq(-798623687);
		parameters = new QueryParameters();
		parameters.Add("Splatnost", ParameterKind.DateTime);
		RemoteDataChannel WS = GetSession().GetEngineSession().GetChannel();
		string SemenoTabulky = "FormMain";
		string[] Columns = new string[3];
		Columns[0] = string.Format("PouzivatelskaAplikaceID={0}", GetSession().GetEngineSession().GetCurrentPeriod().Id);
		Columns[1] = "KlicAPoradi=\'FormMain/PosledniDatumSplatnosti\'";
		Columns[2] = "(KdoVlozil=\'na stitku=UzivatelskeNastaveni\' OR KdoVlozil LIKE \'na strance=FormMain.aspx%\')";
		QueryResult settingResult = QueryExecutor.Query(WS, SemenoTabulky, QueryExecutor.ParamBuilder.AddConditions(Columns), null, parameters, 0, 1);
		if (settingResult != null)
		{
			System.DateTime settingDate = settingResult.GetField("Splatnost").GetDate();
			dateText = settingDate.ToString("yyyy-MM-dd");
		}
		string lateFeeValue = GetIncludeLateFee() ? "1" : string.Empty;
		// Both late-fee pieces are empty when the fee is off, so the format string must tolerate
		// empty arguments.
		string lateFeeSetting = GetIncludeLateFee() ? "\n<UzivatelskeNastaveni Hodnota=\"1\" PredVychozi=\"\" />" : string.Empty;
		string invoiceDate = string.Empty;
		if (GetIncludeLateFee())
		{
			// If no invoice row is found, invoiceDate stays empty, as when the fee is off.
			parameters = new QueryParameters();
			parameters.Add("Faktury_1", ParameterKind.DateTime);
			RemoteDataChannel WS0 = GetSession().GetEngineSession().GetChannel();
			SemenoTabulky = "MMHOTOVECPODNIKY_ZAKL_VZORFAKTURY";
			string[] instance = new string[2];
			instance[0] = string.Format("PouzivatelskaAplikaceID={0}", GetSession().GetEngineSession().GetCurrentPeriod().Id);
			instance[1] = "lfaktura_1.ID=x.Faktura_1";
			QueryResult invoiceResult = QueryExecutor.Query(WS0, SemenoTabulky, QueryExecutor.ParamBuilder.AddConditions(instance), null, parameters, 0, 1);
			if (invoiceResult != null)
			{
				invoiceDate = invoiceResult.GetField("Faktury_1").GetDate().ToString("yyyy-MM-dd");
			}
		}
		string format = StringResources.acq(-798646311);
		// The format from resources must take exactly placeholders {0} to {3} in this order, or
		// string.Format throws or drops values.
		res = string.Format(format, lateFeeValue, dateText, lateFeeSetting, invoiceDate);
		return res;
	}

	public bool BuildReminderList(ReportController argdb, out List<ReminderLine> argclsFirmyDetail)
	{
		bool res = false;
		argclsFirmyDetail = new List<ReminderLine>();
		int lineNumber;
		string text = string.Empty;
		if (GetUseReferenceDate())
		{
			string filterFormat = StringResources.acq(-798646980);
			DateTime today = DateTime.Now.Date;
			// The cutoff is today minus the grace days; for example, with 365 days the filter date
			// is one year back.
			text = string.Format(filterFormat, Convert.ToString(today.AddDays(GetGraceDays() * -1), System.Globalization.CultureInfo.InvariantCulture));
		}
		lineNumber = 0;
		int lngMaxPocetZaznamu = 50;
		int matched = 0;
		foreach (DataRow drwTabulka in argdb.GetAgingDocuments().Select(text, "PodminkovanaPolozkaPorovnavani"))
		{
			// When this returns true, the method stops with false, and the lines already added are
			// left in the output list.
			if (GetSession().GetIsCancelDownload())
			{
				return res;
			}
			if (!GetExcludeDisputed() || !(bool)drwTabulka["PrimarniNabidkaMS"])
			{
				if (!GetExcludeCredited() || !(bool)drwTabulka["BankSpojeniOverenoIS"])
				{
					decimal amount = 0;
					if (GetIncludeLateFee())
					{
						// With the late fee on, the amount is the smaller of the remaining balance
						// and the payment amount; for example, 800 against 1000 gives 800.
						if (Convert.ToDecimal(drwTabulka["ZbyvaPredepsatUhraditCelkem_DM"]) >= Convert.ToDecimal(drwTabulka["BankSpojeniCastkaPlatby_DM"]))
						{
							amount = Convert.ToDecimal(drwTabulka["BankSpojeniCastkaPlatby_DM"]);
						}
						else
						{
							amount = Convert.ToDecimal(drwTabulka["ZbyvaPredepsatUhraditCelkem_DM"]);
						}
					}
					else
					{
						amount = Convert.ToDecimal(drwTabulka["ZbyvaPredepsatUhraditCelkem_DM"]);
					}
					// Rows with zero or negative amounts are neither listed nor counted toward the
					// overflow message.
					if (!(amount <= 0))
					{
						matched++;
						// matched keeps counting past 50 so the status message can report how many
						// rows were left out.
						if (matched <= lngMaxPocetZaznamu)
						{
							lineNumber++;
							ReminderLine line = new ReminderLine();
							line.Poradi = lineNumber;
							line.NazevFirmy = drwTabulka["NazevFirmy"].ToString();
							line.PopisDokladu = drwTabulka["BankSpojeniCastka_DM_1"].ToString();
							line.Splatno = (DateTime)drwTabulka["PotrebaRozhodnoutDatum"];
							line.VS = drwTabulka["BankSpojeniVS"].ToString();
							line.CisloUctu = drwTabulka["BankSpojeniUcet"].ToString();
							line.Castka = amount;
							// An empty currency falls back to the session's currency.
							line.Mena = string.IsNullOrEmpty(drwTabulka["BankSpojeniCastkaPlatbyMena"].ToString()) ? GetSession().GetEngineSession().GetCurrency() : drwTabulka["BankSpojeniCastkaPlatbyMena"].ToString();
							argclsFirmyDetail.Add(line);
						}
					}
				}
			}
		}
		// StatusMessage is only set, never cleared, so a message from an earlier run stays when
		// nothing overflows.
		if (matched > argclsFirmyDetail.Count)
		{
			int remaining = matched - argclsFirmyDetail.Count;
			switch (remaining)
			{
			case 1:
				SetStatusMessage(string.Format("Pozor sestava je uceleně vypsaná pouze pro {0} dokladů, v pohledávkách firmy je další doklad, ale není svázaný se žádnou žádostí", argclsFirmyDetail.Count));
				break;
			case 2:
			case 3:
			case 4:
				SetStatusMessage(string.Format("Pozor sestava je uceleně vypsaná pouze pro {0} dokladů, v pohledávkách firmy jsou další {1} doklady, ale nejsou svázané se žádnou žádostí", argclsFirmyDetail.Count, remaining));
				break;
			default:
				SetStatusMessage(string.Format("Pozor sestava je uceleně vypsaná pouze pro {0} dokladů, v pohledávkách jsou další {1} doklady, ale nejsou svázané se žádnou žádostí", argclsFirmyDetail.Count, remaining));
				break;
			}
		}
		res = true;
		return res;
	}
}
