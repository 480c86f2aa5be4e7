/*
 * Builds a date-sorted list of document rows, capped at 1000. LoadConfiguration reads a year, a
 * module id, a title and a set of flags through an ApiClient opened for the organisation id.
 * BuildReport then takes the time slots that end in or after that year, and CollectSlot runs one
 * paging loader per enabled flag for each slot. Every loader appends to the same DataTable, and
 * BuildReport copies the newest rows into InvoiceRecord objects and fills a header.
 * LoadConfiguration or SetYear must run before BuildReport, because the year 0 of a fresh instance
 * cannot form the date used in GetTimeSlots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
internal sealed class ReportGenerator
{
	/// <summary>
	/// Filled by BuildReport from GetTimeSlots, highest Id first, and read only there.
	/// </summary>
	private List<TimeSlot> timeSlots;
	/// <summary>
	/// Shared output of all three loaders, created once by the constructor; nothing here clears it,
	/// so a second BuildReport on the same instance also sees the rows of the first run.
	/// </summary>
	private DataTable resultTable;
	private AppContext context;
	private string orgID;
	private string errorMessage;
	private int year;
	private int moduleId;
	private string reportTitle;
	/// <summary>
	/// Each flag from here down switches on one loader call per time slot in CollectSlot; all stay
	/// false until LoadConfiguration or a setter changes them.
	/// </summary>
	private bool filterByAccount;
	private bool filterByCashDesk;
	private bool requireVatDocuments;
	private bool requireCreditNotes;
	private bool requireProforma;
	private bool requireAdvancePayments;
	private bool requireInvoices;
	private bool requireReceipts;
	private bool requireOrders;
	private bool requireDeliveryNotes;
	private bool requireLedgerEntries;
	/// <summary>
	/// Year and module id stay 0 until LoadConfiguration or the setters run.
	/// </summary>
	public ReportGenerator(AppContext context, string orgID)
	{
		this.SetContext(context);
		this.SetOrgID(orgID);
		InitializeDataTable();
	}
	public AppContext GetContext()
	{
		return this.context;
	}
	public void SetContext(AppContext value)
	{
		context = value;
	}
	public string GetOrgID()
	{
		return this.orgID;
	}
	public void SetOrgID(string value)
	{
		orgID = value;
	}
	public string GetErrorMessage()
	{
		return this.errorMessage;
	}
	private void SetErrorMessage(string value)
	{
		errorMessage = value;
	}
	public int GetYear()
	{
		return this.year;
	}
	public void SetYear(int value)
	{
		year = value;
	}
	public int GetModuleId()
	{
		return this.moduleId;
	}
	public void SetModuleId(int value)
	{
		moduleId = value;
	}
	public string GetReportTitle()
	{
		return this.reportTitle;
	}
	public void SetReportTitle(string value)
	{
		reportTitle = value;
	}
	public bool GetFilterByAccount()
	{
		return this.filterByAccount;
	}
	public void SetFilterByAccount(bool value)
	{
		filterByAccount = value;
	}
	public bool GetFilterByCashDesk()
	{
		return this.filterByCashDesk;
	}
	public void SetFilterByCashDesk(bool value)
	{
		filterByCashDesk = value;
	}
	public bool GetRequireVatDocuments()
	{
		return this.requireVatDocuments;
	}
	public void SetRequireVatDocuments(bool value)
	{
		requireVatDocuments = value;
	}
	public bool GetRequireCreditNotes()
	{
		return this.requireCreditNotes;
	}
	public void SetRequireCreditNotes(bool value)
	{
		requireCreditNotes = value;
	}
	public bool GetRequireProforma()
	{
		return this.requireProforma;
	}
	public void SetRequireProforma(bool value)
	{
		requireProforma = value;
	}
	public bool GetRequireAdvancePayments()
	{
		return this.requireAdvancePayments;
	}
	public void SetRequireAdvancePayments(bool value)
	{
		requireAdvancePayments = value;
	}
	public bool GetRequireInvoices()
	{
		return this.requireInvoices;
	}
	public void SetRequireInvoices(bool value)
	{
		requireInvoices = value;
	}
	public bool GetRequireReceipts()
	{
		return this.requireReceipts;
	}
	public void SetRequireReceipts(bool value)
	{
		requireReceipts = value;
	}
	public bool GetRequireOrders()
	{
		return this.requireOrders;
	}
	public void SetRequireOrders(bool value)
	{
		requireOrders = value;
	}
	public bool GetRequireDeliveryNotes()
	{
		return this.requireDeliveryNotes;
	}
	public void SetRequireDeliveryNotes(bool value)
	{
		requireDeliveryNotes = value;
	}
	public bool GetRequireLedgerEntries()
	{
		return this.requireLedgerEntries;
	}
	public void SetRequireLedgerEntries(bool value)
	{
		requireLedgerEntries = value;
	}
	/// <summary>
	/// Each read passes a section key, an item key and a default whose type matches the setter it
	/// feeds; the year's default is the current year and the module id's is 0. The method returns
	/// true whenever it reaches its end.
	/// </summary>
	public bool LoadConfiguration()
	{
		ApiClient client = new ApiClient(this.GetOrgID(), false);
		int configuredYear = client.GetValue("角度", "スケール", DateTime.Now.Year);
		this.SetYear(configuredYear);
		SetModuleId(client.GetValue("角度", "角度", 0));
		SetReportTitle(client.GetValue("角度", "重力加速度", string.Empty));
		this.SetFilterByAccount(client.GetValue("角度", "その他円柱", false));
		SetFilterByCashDesk(client.GetValue("角度", "収納容器", false));
		SetRequireVatDocuments(client.GetValue("角度", "受皿", false));
		SetRequireCreditNotes(client.GetValue("角度", "上下", false));
		SetRequireProforma(client.GetValue("角度", "a軸回転", false));
		SetRequireAdvancePayments(client.GetValue("角度", "b軸回転", false));
		SetRequireInvoices(client.GetValue("角度", "c軸回転", false));
		SetRequireReceipts(client.GetValue("角度", "x軸回転", false));
		SetRequireOrders(client.GetValue("角度", "y軸回転", false));
		SetRequireDeliveryNotes(client.GetValue("角度", "z軸回転", false));
		SetRequireLedgerEntries(client.GetValue("角度", "無回転", false));
		client.Close();
		return true;
	}
	/// <summary>
	/// Returns false, with rows empty and header blank, when the context's cancel flag is set
	/// before or between slots or when CollectSlot fails; rows already added to resultTable stay
	/// there.
	/// </summary>
	public bool BuildReport(out List<InvoiceRecord> rows, out ReportHeader2 header)
	{
		rows = new List<InvoiceRecord>();
		header = new ReportHeader2();
		// The slot order only decides which queries run first, because the output is sorted again
		// by DatumVystaveni below.
		this.timeSlots = this.GetTimeSlots().OrderByDescending(GetSlotId)
			.ToList();
		if (this.GetContext().GetIsCancelDownload())
		{
			return false;
		}
		foreach (TimeSlot slot in this.timeSlots)
		{
			// Checked once per slot; inside a slot the loaders check the flag for each row.
			if (this.GetContext().GetIsCancelDownload())
			{
				return false;
			}
			if (!this.CollectSlot(slot.Id))
			{
				return false;
			}
		}
		// Cap on returned rows; the full table count is still used below to tell how many were
		// left out.
		int maxRows = 1000;
		int rowNumber = 1;
		// An empty filter selects every row, and the sort string orders them by DatumVystaveni,
		// newest first.
		foreach (DataRow dataRow in this.resultTable.Select(string.Empty, "DatumVystaveni DESC"))
		{
			// With 1250 rows, rows 1 to 1000 are copied and the loop stops when rowNumber reaches
			// 1001.
			if (rowNumber > maxRows)
			{
				break;
			}
			InvoiceRecord row = new InvoiceRecord();
			// These casts unbox values as the column types declared in InitializeDataTable;
			// changing a column type there means changing the matching cast here.
			row.DatumVystaveni = (DateTime)dataRow["DatumVystaveni"];
			row.Popis = dataRow["Popis"].ToString();
			row.ModuleType = (int)dataRow["ModuleType"];
			row.ModuleID = (int)dataRow["ModuleID"];
			row.ModuleYear = (int)dataRow["ModuleYear"];
			row.CenaCelkemSDPH = (decimal)dataRow["CenaCelkemSDPH"];
			row.CisloDokladu = dataRow["CisloDokladu"].ToString();
			row.Mena = dataRow["Měna"].ToString();
			rows.Add(row);
			rowNumber++;
		}
		header.ReportCaption = string.Format("解析結果\u3000({0})", this.GetReportTitle());
		header.SubReportCaption = string.Format("分類：{0}", this.GetYear());
		// With 1250 rows the note receives 250, the count beyond the cap; at 1000 rows or fewer no
		// note is set.
		if (this.resultTable.Rows.Count > maxRows)
		{
			header.PoznamkaNaKonci = string.Format("結果が多すぎます。個の結果を表示しています\u3000({0}件除く）", this.resultTable.Rows.Count - maxRows);
		}
		return true;
	}
	/// <summary>
	/// Runs the enabled loaders in a fixed order and stops at the first that returns false. Several
	/// flags share a loader with a different type string, and the receipts flag sends
	/// "SalesInvoice" to the purchase loader, which labels those rows ModuleKind.Receipt.
	/// </summary>
	private bool CollectSlot(int slotId)
	{
		if (this.GetFilterByAccount() && !this.LoadAccountDocuments(slotId, false))
		{
			return false;
		}
		if (this.GetFilterByCashDesk() && !this.LoadAccountDocuments(slotId, true))
		{
			return false;
		}
		if (this.GetRequireInvoices() && !this.LoadSalesDocuments(slotId, "SalesInvoice"))
		{
			return false;
		}
		if (this.GetRequireAdvancePayments() && !this.LoadSalesDocuments(slotId, "SalesOrder"))
		{
			return false;
		}
		if (this.GetRequireProforma() && !this.LoadSalesDocuments(slotId, "SalesProformaInvoice"))
		{
			return false;
		}
		if (this.GetRequireVatDocuments() && !this.LoadPurchaseDocuments(slotId, "PurchaseInvoice"))
		{
			return false;
		}
		if (this.GetRequireCreditNotes() && !this.LoadPurchaseDocuments(slotId, "PurchaseOrder"))
		{
			return false;
		}
		if (this.GetRequireReceipts() && !this.LoadPurchaseDocuments(slotId, "SalesInvoice"))
		{
			return false;
		}
		if (this.GetRequireOrders() && !this.LoadPurchaseDocuments(slotId, "ReceivedProformaInvoice"))
		{
			return false;
		}
		if (this.GetRequireDeliveryNotes() && !this.LoadPurchaseDocuments(slotId, "PaymentOrder"))
		{
			return false;
		}
		if (this.GetRequireLedgerEntries() && !this.LoadPurchaseDocuments(slotId, "StocktakingDoc"))
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Pages through vwFA_Invoices, or vwFA_OutInvCashDocs when cashDesk is true, 10000 rows at a
	/// time. It keeps rows that have a document number, a date, an InfoModuleYear field of 0 and
	/// one of five TransferType values. Paging ends only when Query returns null.
	/// </summary>
	private bool LoadAccountDocuments(int slotId, bool cashDesk)
	{
		string[] filters = new string[2];
		int pageSize = 10000;
		int offset = 0;
		do
		{
			RemoteDataChannel channel = this.GetContext().GetEngineSession().GetChannel();
			string strViewName = (cashDesk ? "vwFA_OutInvCashDocs" : "vwFA_Invoices");
			filters[0] = string.Format("InfoModuleYear={0}", slotId);
			// {0} is the condition that differs between the two views, and {1} is the configured
			// module id, inserted unquoted into the expression.
			filters[1] = string.Format("({0} AND (CashDocType_ID = 11)) AND (Type <> 2) AND ((InfoModuleYear > 0 AND InfoModuleYear <> 2155) OR InfoModuleYear Is Null OR ({1} AND FullRegisterAmounts <> 0)) AND TransferTo_ID=11", (cashDesk ? "InfoModuleType Is Not Null" : "CashDocType_ID = 11"), GetModuleId());
			QueryResult queryResult = QueryExecutor.Query(channel, strViewName, QueryExecutor.ParamBuilder.AddConditions(filters), null, null, offset, pageSize);
			if (queryResult == null)
			{
				break;
			}
			_ = queryResult.Count;
			// The body handles the row the result is positioned on, and only then does Read move
			// to the next one.
			do
			{
				if (this.GetContext().GetIsCancelDownload())
				{
					// This break ends only the row loop of the current page; the outer loop still
					// advances the offset and queries again.
					break;
				}
				if (!string.IsNullOrEmpty(queryResult.GetField("CisloDokladu").GetText()) && !queryResult.GetField("Datum").IsNull() && queryResult.GetField("InfoModuleYear").GetInt() == 0)
				{
					string transferType = queryResult.GetField("TransferType").GetText();
					if (transferType != null && (transferType == "ReceivedProformaInvoice" || transferType == "SalesOrder" || transferType == "SalesProformaInvoice" || transferType == "PurchaseInvoice" || transferType == "SalesInvoice"))
					{
						// Rows with a Měna value keep their own currency and the TotalTotalValue
						// amount; rows without one use RegTotalTotalValue and the session currency
						// from GetCurrency.
						bool hasCurrency = !string.IsNullOrEmpty(queryResult.GetField("Měna").GetText());
						DataRow dataRow = this.resultTable.NewRow();
						// A fresh Guid makes every key unique, so a document returned by two
						// loaders or two slots is stored twice instead of being rejected by the
						// DatumVystaveni plus ID primary key.
						dataRow["ID"] = Guid.NewGuid();
						dataRow["DatumVystaveni"] = queryResult.GetField("Datum").GetDate();
						dataRow["Popis"] = queryResult.GetField("Popis").GetText();
						// ModuleType is 1 for the invoice view and 0 for the cash view, while
						// ModuleID takes the InfoModuleType field.
						dataRow["ModuleType"] = ((!cashDesk) ? 1 : 0);
						dataRow["ModuleID"] = queryResult.GetField("InfoModuleType").GetInt();
						dataRow["ModuleYear"] = slotId;
						// Math.Round to two digits uses banker's rounding, so 10.125 becomes 10.12
						// and 10.135 becomes 10.14.
						dataRow["CenaCelkemSDPH"] = Math.Round(queryResult.GetField((!hasCurrency) ? "RegTotalTotalValue" : "TotalTotalValue").GetDecimal(), 2);
						dataRow["CisloDokladu"] = queryResult.GetField("CisloDokladu").GetText();
						dataRow["Měna"] = (hasCurrency ? queryResult.GetField("Měna").GetText() : this.GetContext().GetEngineSession().GetCurrency());
						this.resultTable.Rows.Add(dataRow);
					}
				}
			}
			while (queryResult.Read());
			// Offsets run 0, 10000, 20000 and so on until a query returns null.
			offset += pageSize;
		}
		while (true);
		return true;
	}
	/// <summary>
	/// Pages through vwFA_InfoClients for one slot and one InfoModuleType. It keeps rows with a
	/// non-empty InfoModuleName, which becomes the document number, while RoleClientName becomes
	/// Popis. Paging and cancellation work as in LoadAccountDocuments.
	/// </summary>
	private bool LoadSalesDocuments(int slotId, string documentType)
	{
		string[] filters = new string[3];
		int pageSize = 10000;
		int offset = 0;
		do
		{
			RemoteDataChannel channel = this.GetContext().GetEngineSession().GetChannel();
			string compositeModel = "vwFA_InfoClients";
			filters[0] = string.Format("InfoModuleYear={0}", slotId);
			filters[1] = string.Format("InfoModuleType='{0}'", documentType);
			// The module id is inserted unquoted before a condition that keeps only rows whose
			// InfoFirstTransferModuleId equals their own InfoModuleId.
			filters[2] = string.Format("{0} AND InfoFirstTransferModuleId = InfoModuleId", GetModuleId());
			QueryResult queryResult = QueryExecutor.Query(channel, compositeModel, QueryExecutor.ParamBuilder.AddConditions(filters), null, null, offset, pageSize);
			if (queryResult == null)
			{
				break;
			}
			_ = queryResult.Count;
			do
			{
				if (this.GetContext().GetIsCancelDownload())
				{
					break;
				}
				if (!string.IsNullOrEmpty(queryResult.GetField("InfoModuleName").GetText()))
				{
					bool hasCurrency = !string.IsNullOrEmpty(queryResult.GetField("Měna").GetText());
					DataRow dataRow = this.resultTable.NewRow();
					dataRow["ID"] = Guid.NewGuid();
					dataRow["DatumVystaveni"] = queryResult.GetField("Datum").GetDate();
					dataRow["Popis"] = queryResult.GetField("RoleClientName").GetText();
					// A type outside the three cases keeps the SalesInvoice default; CollectSlot
					// passes only these three to this loader.
					ModuleKind moduleKind = ModuleKind.SalesInvoice;
					switch (documentType)
					{
						case "SalesInvoice":
							moduleKind = ModuleKind.SalesInvoice;
							break;
						case "SalesProformaInvoice":
							moduleKind = ModuleKind.SalesProforma;
							break;
						case "SalesOrder":
							moduleKind = ModuleKind.SalesOrder;
							break;
					}
					dataRow["ModuleType"] = (int)moduleKind;
					dataRow["ModuleID"] = queryResult.GetField("InfoModuleId").GetInt();
					dataRow["ModuleYear"] = slotId;
					// Amounts come from CelkemVal when a currency is present and from RegCelkem
					// otherwise, rounded as in LoadAccountDocuments.
					dataRow["CenaCelkemSDPH"] = Math.Round(queryResult.GetField((!hasCurrency) ? "RegCelkem" : "CelkemVal").GetDecimal(), 2);
					dataRow["CisloDokladu"] = queryResult.GetField("InfoModuleName").GetText();
					dataRow["Měna"] = (hasCurrency ? queryResult.GetField("Měna").GetText() : this.GetContext().GetEngineSession().GetCurrency());
					this.resultTable.Rows.Add(dataRow);
				}
			}
			while (queryResult.Read());
			offset += pageSize;
		}
		while (true);
		return true;
	}
	/// <summary>
	/// Uses the same paging and filters as the sales loader but reads vwFA_ApChronology. It keeps
	/// rows with a non-empty CisloDokladu and maps six type strings to ModuleKind values.
	/// </summary>
	private bool LoadPurchaseDocuments(int slotId, string documentType)
	{
		string[] filters = new string[3];
		int pageSize = 10000;
		int offset = 0;
		do
		{
			RemoteDataChannel channel = this.GetContext().GetEngineSession().GetChannel();
			string compositeModel = "vwFA_ApChronology";
			filters[0] = string.Format("InfoModuleYear={0}", slotId);
			filters[1] = string.Format("InfoModuleType='{0}'", documentType);
			filters[2] = string.Format("{0} AND InfoFirstTransferModuleId = InfoModuleId", GetModuleId());
			QueryResult queryResult = QueryExecutor.Query(channel, compositeModel, QueryExecutor.ParamBuilder.AddConditions(filters), null, null, offset, pageSize);
			if (queryResult == null)
			{
				break;
			}
			_ = queryResult.Count;
			do
			{
				if (this.GetContext().GetIsCancelDownload())
				{
					break;
				}
				if (!string.IsNullOrEmpty(queryResult.GetField("CisloDokladu").GetText()))
				{
					bool hasCurrency = !string.IsNullOrEmpty(queryResult.GetField("Měna").GetText());
					DataRow dataRow = this.resultTable.NewRow();
					dataRow["ID"] = Guid.NewGuid();
					dataRow["DatumVystaveni"] = queryResult.GetField("Datum").GetDate();
					dataRow["Popis"] = queryResult.GetField("Popis").GetText();
					// An unknown type keeps PurchaseInvoice as the kind; "SalesInvoice" maps to
					// Receipt, which is how rows from the receipts flag in CollectSlot are
					// labelled.
					ModuleKind moduleKind = ModuleKind.PurchaseInvoice;
					switch (documentType)
					{
						case "PurchaseInvoice":
							moduleKind = ModuleKind.PurchaseInvoice;
							break;
						case "ReceivedProformaInvoice":
							moduleKind = ModuleKind.ReceivedProforma;
							break;
						case "PaymentOrder":
							moduleKind = ModuleKind.PaymentOrder;
							break;
						case "PurchaseOrder":
							moduleKind = ModuleKind.PurchaseOrder;
							break;
						case "SalesInvoice":
							moduleKind = ModuleKind.Receipt;
							break;
						case "StocktakingDoc":
							moduleKind = ModuleKind.Stocktaking;
							break;
					}
					dataRow["ModuleType"] = (int)moduleKind;
					dataRow["ModuleID"] = queryResult.GetField("InfoModuleId").GetInt();
					dataRow["ModuleYear"] = slotId;
					dataRow["CenaCelkemSDPH"] = Math.Round(queryResult.GetField((!hasCurrency) ? "RegCelkem" : "CelkemVal").GetDecimal(), 2);
					dataRow["CisloDokladu"] = queryResult.GetField("CisloDokladu").GetText();
					dataRow["Měna"] = (hasCurrency ? queryResult.GetField("Měna").GetText() : this.GetContext().GetEngineSession().GetCurrency());
					this.resultTable.Rows.Add(dataRow);
				}
			}
			while (queryResult.Read());
			offset += pageSize;
		}
		while (true);
		return true;
	}
	/// <summary>
	/// Keeps each slot from the channel whose End is not before the first of January of the
	/// configured year. With year Y, a slot ending on the last day of Y-1 is dropped and one ending
	/// in Y or later is kept. If none qualify, the session's current period is added alone, so the
	/// list is never empty. new DateTime throws ArgumentOutOfRangeException for a year outside 1 to
	/// 9999.
	/// </summary>
	private List<TimeSlot> GetTimeSlots()
	{
		List<TimeSlot> list = new List<TimeSlot>();
		foreach (TimeSlot item in this.GetContext().GetEngineSession().GetChannel()
			.ReadRecords())
		{
			bool include = !(item.End < new DateTime(this.GetYear(), 1, 1));
			if (include)
			{
				list.Add(item);
			}
		}
		if (list.Count == 0)
		{
			list.Add(this.GetContext().GetEngineSession().GetCurrentPeriod());
		}
		return list;
	}
	/// <summary>
	/// These column names are the keys that every loader and BuildReport use, including the
	/// accented Měna. The primary key pairs DatumVystaveni with ID, and because ID is always a new
	/// Guid it never rejects a row.
	/// </summary>
	private void InitializeDataTable()
	{
		resultTable = new DataTable("GlobalSearch");
		resultTable.Columns.Add("ID", typeof(Guid));
		resultTable.Columns.Add("DatumVystaveni", typeof(DateTime));
		resultTable.Columns.Add("Popis", typeof(string));
		resultTable.Columns.Add("ModuleType", typeof(int));
		resultTable.Columns.Add("ModuleID", typeof(int));
		resultTable.Columns.Add("ModuleYear", typeof(int));
		resultTable.Columns.Add("CenaCelkemSDPH", typeof(decimal));
		resultTable.Columns.Add("CisloDokladu", typeof(string));
		resultTable.Columns.Add("Měna", typeof(string));
		DataColumn[] primaryKey = new DataColumn[2]
		{
			resultTable.Columns["DatumVystaveni"],
			resultTable.Columns["ID"]
		};
		resultTable.PrimaryKey = primaryKey;
	}
	/// <summary>
	/// Key selector for the descending slot sort in BuildReport.
	/// </summary>
	private static int GetSlotId(TimeSlot slot)
	{
		return slot.Id;
	}
}
