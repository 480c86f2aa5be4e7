/*
 * Builds a yearly profit report from accounting records that it reads through the context's engine
 * session. Build loads the report-line definitions (name, position and formula) from settings into
 * PeriodTable, or falls back to four default lines, and validates every formula. BuildReport then
 * runs one pass for Year and, if enabled, one for Year - 1. Each pass rebuilds _ds, loads accounts
 * and balances for the periods that overlap that year, and rolls the balances up into group rows
 * and hierarchical summary rows. It then emits chart sections, groups and detail lines. Build must
 * run before BuildReport, because BuildReport reads Year, the include flags and PeriodTable.
 */
using selvario;
using da = StringResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;

/// <summary>
/// Report: Results 
/// </summary>
internal sealed class ProfitReport
{
	// CONST
	private string _CONST_DATUM = da.acq(-798628674);

	// PRIVATE MEMBERS
	private DateTime _DatumOd;
	/// <summary>
	/// This field and _DatumOd are set by each BuildReport pass to 1 January and 31 December of the
	/// pass year. getPeriods and loadBalances read them to bound periods and record dates, and
	/// _CONST_DATUM names the record field that holds the date compared against them.
	/// </summary>
	private DateTime _DatumDo;
	/// <summary>
	/// Holds the periods that overlap the pass year, sorted by descending Id, so loadAccounts and
	/// loadBalances visit the highest Id first.
	/// </summary>
	private List<TimeSlot> _Periods;
	/// <summary>
	/// Holds three tables (accounts, group rows and account/summary rows) that createDataSet
	/// replaces on every BuildReport pass, so no figures carry over from one year to the next.
	/// </summary>
	private DataSet _ds;
	private decimal _AmountCosts; // nakladySUHRN
	private decimal _AmountRevenues; // vynosySUHRN
	private decimal _AmountGainLoss; // ziskZtrataSUHRN
	private AppContext _Context;
	private string _OrgID;
	private string _StatusMessage;
	private bool _IncludeCurrentYear;
	private bool _IncludePreviousYear;
	private int _Year;
	/// <summary>
	/// Holds one row per report line in four columns: a Guid, an int position, a name and a formula
	/// string. Both Build and BuildReport iterate these rows in table order.
	/// </summary>
	private DataTable _PeriodTable;

	// PUBLIC PROPERTY
	public AppContext Context
	{
		get { return this._Context; }
		set { this._Context = value; }
	}
	public string OrgID
	{
		get { return this._OrgID; }
		set { this._OrgID = value; }
	}
	public string StatusMessage
	{
		get { return this._StatusMessage; }
		private set { this._StatusMessage = value; }
	}
	public bool IncludeCurrentYear
	{
		get { return this._IncludeCurrentYear; }
		set { this._IncludeCurrentYear = value; }
	}
	public bool IncludePreviousYear
	{
		get { return this._IncludePreviousYear; }
		set { this._IncludePreviousYear = value; }
	}
	public int Year
	{
		get { return this._Year; }
		set { this._Year = value; }
	}
	/// <summary>
	/// This flag and the next two are constants. loadAccounts filters on the row flags and
	/// isValidRecord consults ExcludesPending.
	/// </summary>
	public bool ShowsCostRows
	{
		get { return true; }
	}
	public bool ShowsRevenueRows
	{
		get { return true; }
	}
	public bool ExcludesPending
	{
		get { return true; }
	}
	/// <summary>
	/// The fixed Costs base makes getPercentChange divide by costs rather than by revenues.
	/// </summary>
	public PercentBase GetPercentBase()
	{
		return PercentBase.Costs;
	}
	public DataTable PeriodTable
	{
		get { return this._PeriodTable; }
		set { this._PeriodTable = value; }
	}

	/// <summary>
	/// Default constructor
	/// </summary>
	public ProfitReport(AppContext context, string orgID)
	{
		this.Context = context;
		this.OrgID = orgID;

		// Creates the four-column PeriodTable schema so that Build can add rows straight away.
		initTableFilter();
	}

	/// <summary>
	/// Nacte nastaveni zpravy a overi vzorce jejich radku
	/// </summary>
	/// <returns></returns>
	public bool Build()
	{
		DateTime m_Now;
		ApiClient m_Settings;
		string m_Lines;
		int m_i;
		int m_Count;
		DataRow m_DataRow;

		// With no engine connection, Build returns false before reading any settings, and
		// StatusMessage holds the reason.
		if (!this.Context.GetEngineSession().CanConnect())
		{
			this.StatusMessage = da.acq(-798628520);
			return false;
		}

		m_Settings = new ApiClient(this.OrgID, false);

		// Without stored values, the current year is included and the previous year is not, and
		// Year defaults to the current calendar year.
		this.IncludeCurrentYear = m_Settings.GetValue(da.acq(-798629279), da.acq(-798629227), true);
		this.IncludePreviousYear = m_Settings.GetValue(da.acq(-798629279), da.acq(-798629189), false);

		m_Now = DateTime.Now;
		this.Year = m_Settings.GetValue(da.acq(-798629279), da.acq(-798629214), m_Now.Year);
		// Clearing the table first lets Build run again without duplicating line definitions.
		this.PeriodTable.Rows.Clear();
		this.PeriodTable.AcceptChanges();

		// A non-empty value is passed to a second ApiClient as the source of the line settings. An
		// empty value selects the four built-in lines instead.
		m_Lines = m_Settings.GetValue(da.acq(-798629279), da.acq(-798629164), string.Empty);
		if (!string.IsNullOrEmpty(m_Lines))
		{
			ApiClient m_LineSettings = new ApiClient(m_Lines, false);

			// The count drives 1-based, index-suffixed keys for each line. A missing or zero count
			// leaves PeriodTable empty rather than falling back to the defaults.
			m_Count = m_LineSettings.GetValue(da.acq(-798629127), da.acq(-798629132), 0);

			if (m_Count > 0)
			{
				for (m_i = 1; m_i <= m_Count; m_i++)
				{
					m_DataRow = this.PeriodTable.NewRow();
					// The Guid(string) constructor throws FormatException if the stored id text is
					// missing or malformed.
					m_DataRow[da.acq(-798633314)] = new Guid(m_LineSettings.GetValue(da.acq(-798629127), string.Format(da.acq(-798629090), m_i), string.Empty));
					m_DataRow[da.acq(-798629064)] = m_LineSettings.GetValue(da.acq(-798629127), string.Format(da.acq(-798629067), m_i), 0);
					m_DataRow[da.acq(-798629037)] = m_LineSettings.GetValue(da.acq(-798629127), string.Format(da.acq(-798629041), m_i), string.Empty);
					m_DataRow[da.acq(-798629012)] = m_LineSettings.GetValue(da.acq(-798629127), string.Format(da.acq(-798628968), m_i), string.Empty);
					this.PeriodTable.Rows.Add(m_DataRow);
					this.PeriodTable.AcceptChanges();
				}
			}

			m_LineSettings.Close();
			m_LineSettings = null;
		}
		else
		{
			setDefaultSchema();
		}

		m_Settings.Close();
		m_Settings = null;

		// The calculator is built with no data table, because here it only checks formula syntax.
		FormulaCalculator m_Calculator = new FormulaCalculator(this.Context, null, 0);

		// Validation stops at the first bad formula and reports that line's position, name and the
		// calculator's error text.
		foreach (DataRow m_Line in this.PeriodTable.Rows)
		{
			if (!m_Calculator.ValidateFormula(m_Line[da.acq(-798629012)].ToString()))
			{
				this.StatusMessage = string.Format(da.acq(-798628987), m_Line[da.acq(-798629064)].ToString(), m_Line[da.acq(-798629037)].ToString(), m_Calculator.GetErrorMessage());
				return false;
			}
		}

		return true;
	}

	public string GetTitle()
	{
		return da.acq(-798629876);
	}

	public bool BuildReport(out List<ReportDetail> aDetails, out List<ReportGroup> aGroups, out List<ChartRecord> aCharts)
	{
		ChartRecord m_Section;
		ChartRecord m_Parent;
		ReportGroup m_RadekNakladVynos;
		ReportDetail m_Detail;
		FormulaCalculator m_Calculator;
		int m_IDparent = 0;
		int m_Order = 0;
		int m_IDgroup = 0;
		int m_Order2;
		int m_OrderDetail;
		int m_section;
		decimal m_abs;
		string m_verticalGraph;

		aDetails = new List<ReportDetail>();
		aGroups = new List<ReportGroup>();
		aCharts = new List<ChartRecord>();

		// Pass 1 covers Year and pass 2 covers Year - 1, and each pass is skipped when its flag is
		// off. With both flags off, the method returns true with three empty lists.
		for (int m_i = 1; m_i <= 2; m_i++)
		{
			m_section = 0;

			switch (m_i)
			{
				case 1:
					if (!this.IncludeCurrentYear)
					{
						continue;
					}
					m_section = this.Year;
					break;
				case 2:
					if (!this.IncludePreviousYear)
					{
						continue;
					}
					m_section = this.Year - 1;
					break;
				default:
					break;
			}

			createDataSet();

			// The calculator is bound to the newly created account-row table, so ApplyFormula
			// evaluates against this pass's figures only.
			m_Calculator = new FormulaCalculator(this.Context, this._ds.Tables[da.acq(-798629575)], 0);
			this._DatumOd = new DateTime(m_section, 1, 1);
			this._DatumDo = new DateTime(m_section, 12, 31);

			// The date range must be set before getPeriods runs, because getPeriods filters
			// periods against it.
			this._Periods = getPeriods().OrderByDescending(m_Period => m_Period.Id).ToList();

			if (this.Context.GetIsCancelDownload())
			{
				return false;
			}

			if (!loadAccounts()) return false;

			if (this.Context.GetIsCancelDownload())
			{
				return false;
			}

			if (!loadBalances()) return false;

			if (this.Context.GetIsCancelDownload())
			{
				return false;
			}

			if (!calculateTotals()) return false;

			if (this.Context.GetIsCancelDownload())
			{
				return false;
			}

			// The ID and order counters keep running across passes. For example, with both years,
			// the chart records get IDs 1 to 3 for Year and 4 to 6 for Year - 1, so records from
			// the two passes never share an ID.
			m_Order++;
			m_IDparent++;

			// This first chart record, of type 0, is the year summary and has the period appended
			// to its name. Its single group carries the totals that calculateTotals accumulated.
			m_Section = new ChartRecord();
			m_Section.ID = m_IDparent;
			m_Section.Poradi = m_Order;
			m_Section.Nazev = da.acq(-798629578);
			m_Section.ZobrazitNazev = true;
			m_Section.PridatObdobiDoNazvu = true;
			m_Section.DatumOd = this._DatumOd;
			m_Section.DatumDo = this._DatumDo;
			m_Section.NejvyssiAbsolutniZisk = 0;
			m_Section.TypSestavyID = 0;
			m_Section.VerticalGraphData = string.Empty;

			aCharts.Add(m_Section);

			m_IDgroup++;

			m_RadekNakladVynos = new ReportGroup();
			m_RadekNakladVynos.ID = m_IDgroup;
			m_RadekNakladVynos.ParentID = m_Section.ID;
			m_RadekNakladVynos.Poradi = 1;
			m_RadekNakladVynos.Nazev = string.Empty;
			m_RadekNakladVynos.Naklady = this._AmountCosts;
			m_RadekNakladVynos.Vynosy = this._AmountRevenues;
			m_RadekNakladVynos.Zisk = this._AmountGainLoss;

			aGroups.Add(m_RadekNakladVynos);

			m_OrderDetail = 0;
			// Each report line gets one detail under the summary group, with its formula's amount
			// summed over all group rows by getFormulaTotal.
			foreach (DataRow m_Line in this.PeriodTable.Rows)
			{
				m_OrderDetail++;
				m_Detail = new ReportDetail();
				m_Detail.ParentID = m_RadekNakladVynos.ID;
				m_Detail.Poradi = m_OrderDetail;
				m_Detail.Nazev = m_Line[da.acq(-798629037)].ToString();
				m_Detail.Castka = getFormulaTotal(m_Calculator, m_Line[da.acq(-798629012)].ToString());
				aDetails.Add(m_Detail);
			}

			m_Order++;
			m_IDparent++;

			// This type 2 record becomes the parent that later receives the graph string and the
			// largest absolute profit. The type 1 record created next owns the per-group rows.
			m_Section = new ChartRecord();
			m_Section.ID = m_IDparent;
			m_Section.Poradi = m_Order;
			m_Section.Nazev = da.acq(-798629593);
			m_Section.ZobrazitNazev = true;
			m_Section.PridatObdobiDoNazvu = false;
			m_Section.DatumOd = this._DatumOd;
			m_Section.DatumDo = this._DatumDo;
			m_Section.NejvyssiAbsolutniZisk = 0;
			m_Section.TypSestavyID = 2;
			m_Section.VerticalGraphData = string.Empty;

			aCharts.Add(m_Section);

			m_Parent = m_Section;

			m_Order++;
			m_IDparent++;

			m_Section = new ChartRecord();
			m_Section.ID = m_IDparent;
			m_Section.Poradi = m_Order;
			m_Section.Nazev = da.acq(-798629593);
			m_Section.ZobrazitNazev = false;
			m_Section.PridatObdobiDoNazvu = false;
			m_Section.DatumOd = this._DatumOd;
			m_Section.DatumDo = this._DatumDo;
			m_Section.NejvyssiAbsolutniZisk = 0;
			m_Section.TypSestavyID = 1;
			m_Section.VerticalGraphData = string.Empty;

			aCharts.Add(m_Section);

			m_Order2 = 0;
			m_verticalGraph = string.Empty;
			// Select with an empty filter and a sort expression returns all group rows as a sorted
			// array, which fixes the order of the groups and the graph points.
			foreach (DataRow dtr in this._ds.Tables[da.acq(-798629528)].Select(string.Empty, da.acq(-798629530)))
			{
				m_Order2++;
				m_IDgroup++;

				m_RadekNakladVynos = new ReportGroup();
				m_RadekNakladVynos.ID = m_IDgroup;
				m_RadekNakladVynos.ParentID = m_Section.ID;
				m_RadekNakladVynos.Poradi = m_Order2;
				m_RadekNakladVynos.Nazev = dtr[da.acq(-798629037)].ToString();
				m_RadekNakladVynos.Naklady = (decimal)dtr[da.acq(-798629496)];
				m_RadekNakladVynos.Vynosy = (decimal)dtr[da.acq(-798629448)];
				m_RadekNakladVynos.Zisk = (decimal)dtr[da.acq(-798629449)];

				aGroups.Add(m_RadekNakladVynos);

				// Tracks the largest absolute profit across the groups. For example, profits of
				// -300 and 200 leave 300 as the maximum.
				m_abs = m_RadekNakladVynos.Zisk;

				if (m_abs < 0)
				{
					m_abs *= -1;
				}

				if (m_abs > m_Section.NejvyssiAbsolutniZisk)
				{
					m_Section.NejvyssiAbsolutniZisk = m_abs;
				}

				// A separator goes in front of every point except the first.
				if (!string.IsNullOrEmpty(m_verticalGraph))
				{
					m_verticalGraph += da.acq(-798626880);
				}

				// The group key is split on '/' and its second part is parsed as the month number.
				// The total number of group rows is passed along so that formatGraphPoint can
				// choose a label style.
				m_verticalGraph += formatGraphPoint(Convert.ToInt32(dtr[da.acq(-798625936)].ToString().Split('/')[1]), m_RadekNakladVynos.Zisk, dtr.Table.Rows.Count);

				m_OrderDetail = 0;
				foreach (DataRow m_Line in this.PeriodTable.Rows)
				{
					// Only lines whose formula applies to this group produce a detail, and the
					// detail takes the calculator's first amount. Because Poradi counts only the
					// lines that applied, the numbering has no gaps.
					if (m_Calculator.ApplyFormula(m_Line[da.acq(-798629012)].ToString(), (Guid)dtr[da.acq(-798633314)]))
					{
						m_OrderDetail++;
						m_Detail = new ReportDetail();
						m_Detail.ParentID = m_RadekNakladVynos.ID;
						m_Detail.Poradi = m_OrderDetail;
						m_Detail.Nazev = m_Line[da.acq(-798629037)].ToString();
						m_Detail.Castka = m_Calculator.GetAmounts()[0];
						aDetails.Add(m_Detail);
					}
				}
			}
			// The graph string and the maximum were gathered while filling the type 1 record, and
			// they are copied onto the type 2 parent here.
			m_Parent.VerticalGraphData = m_verticalGraph;
			m_Parent.NejvyssiAbsolutniZisk = m_Section.NejvyssiAbsolutniZisk;
		}

		return true;
	}

	/// <summary>
	/// Adds the calculator's first amount for every group row where the formula applies. Rows where
	/// it does not apply are skipped, so with no group rows the result is 0.
	/// </summary>
	private decimal getFormulaTotal(FormulaCalculator aCalculator, string aFormula)
	{
		decimal m_Return = 0;

		foreach (DataRow dtr in this._ds.Tables[da.acq(-798629528)].Rows)
		{
			if (!aCalculator.ApplyFormula(aFormula, (Guid)dtr[da.acq(-798633314)]))
			{
				continue;
			}
			m_Return += aCalculator.GetAmounts()[0];
		}
		return m_Return;
	}

	/// <summary>
	/// The label style depends on the point count. Up to 5 points use full month names from
	/// CalendarText. From 6 to 8 points use resource labels, which exist only for months 1 to 8, so
	/// any other month gets an empty label. Above 8 points the bare month number is used.
	/// </summary>
	private string formatGraphPoint(int aMonth, decimal aAmount, int aCount)
	{
		string m_Return = string.Empty;
		string m_Month = string.Empty;
		if (aCount <= 5)
		{
			m_Month = CalendarText.Month.GetName(aMonth);
		}
		else if (aCount <= 8)
		{
			switch (aMonth)
			{
				case 1:
					m_Month = da.acq(-798629466);
					break;
				case 2:
					m_Month = da.acq(-798629424);
					break;
				case 3:
					m_Month = da.acq(-798629430);
					break;
				case 4:
					m_Month = da.acq(-798629433);
					break;
				case 5:
					m_Month = da.acq(-798629391);
					break;
				case 6:
					m_Month = da.acq(-798629394);
					break;
				case 7:
					m_Month = da.acq(-798622181);
					break;
				case 8:
					m_Month = da.acq(-798622200);
					break;
			}
		}
		else
		{
			m_Month = aMonth.ToString();
		}

		// The amount is formatted with the invariant culture, so -1250.5 is always written as
		// "-1250.5", whatever the thread culture.
		m_Return = string.Format(da.acq(-798622206), m_Month, Convert.ToString(aAmount, CultureInfo.InvariantCulture));
		return m_Return;
	}

	/// <summary>
	/// Processes each group row in two stages: first that group's cost accounts, then its revenue
	/// accounts. Each account row gets its net figures and is rolled up into the summary rows, and
	/// the group row then gets the cost and revenue totals, the differences and a percentage. The
	/// three year totals are reset at the start and summed from every group row.
	/// </summary>
	private bool calculateTotals()
	{
		decimal m_Opening;
		decimal m_Turnover;
		decimal m_Costs;
		decimal m_Revenues;
		DataTable m_Groups = this._ds.Tables[da.acq(-798629528)];
		DataTable m_Rows = this._ds.Tables[da.acq(-798629575)];

		this._AmountCosts = 0;
		this._AmountRevenues = 0;
		this._AmountGainLoss = 0;

		foreach (DataRow m_dt in m_Groups.Rows)
		{
			if (this.Context.GetIsCancelDownload())
			{
				return false;
			}

			m_dt.BeginEdit();

			m_Opening = 0;
			m_Turnover = 0;
			// The filter is formatted with the group's Guid, the account kind and 0. Because
			// Select returns an array, the rows that addToParents adds during the loop do not
			// disturb this enumeration.
			foreach (DataRow dtr in m_Rows.Select(string.Format(da.acq(-798622160), ((Guid)m_dt[da.acq(-798633314)]).ToString(), (int)AccountKind.Nakladovy, 0)))
			{
				if (this.Context.GetIsCancelDownload())
				{
					return false;
				}

				// For cost rows, each net value is the first stored side minus the second, and the
				// third column is opening plus turnover. For example, sides of 500 and 120 give a
				// net of 380. DataRow.AcceptChanges also ends the edit that BeginEdit opened.
				dtr.BeginEdit();
				dtr[da.acq(-798622089)] = (decimal)dtr[da.acq(-798622106)] - (decimal)dtr[da.acq(-798622063)];
				dtr[da.acq(-798622069)] = (decimal)dtr[da.acq(-798622022)] - (decimal)dtr[da.acq(-798622027)];
				dtr[da.acq(-798622033)] = (decimal)dtr[da.acq(-798622089)] + (decimal)dtr[da.acq(-798622069)];
				dtr.AcceptChanges();

				m_Opening += (decimal)dtr[da.acq(-798622089)];
				m_Turnover += (decimal)dtr[da.acq(-798622069)];

				// The net values must be computed before addToParents runs, because it adds all
				// seven amount columns into the summary rows.
				addToParents(dtr);
			}

			m_dt[da.acq(-798621986)] = m_Opening;
			m_dt[da.acq(-798629496)] = m_Turnover;
			m_dt[da.acq(-798622002)] = (decimal)m_dt[da.acq(-798621986)] + (decimal)m_dt[da.acq(-798629496)];

			m_Opening = 0;
			m_Turnover = 0;
			foreach (DataRow dtr in m_Rows.Select(string.Format(da.acq(-798622160), ((Guid)m_dt[da.acq(-798633314)]).ToString(), (int)AccountKind.Revenue, 0)))
			{
				if (this.Context.GetIsCancelDownload())
				{
					return false;
				}

				// Revenue rows subtract in the opposite direction to cost rows, so balances in the
				// usual direction come out positive for both kinds.
				dtr.BeginEdit();
				dtr[da.acq(-798622089)] = (decimal)dtr[da.acq(-798622063)] - (decimal)dtr[da.acq(-798622106)];
				dtr[da.acq(-798622069)] = (decimal)dtr[da.acq(-798622027)] - (decimal)dtr[da.acq(-798622022)];
				dtr[da.acq(-798622033)] = (decimal)dtr[da.acq(-798622089)] + (decimal)dtr[da.acq(-798622069)];
				dtr.AcceptChanges();

				m_Opening += (decimal)dtr[da.acq(-798622089)];
				m_Turnover += (decimal)dtr[da.acq(-798622069)];

				addToParents(dtr);
			}

			m_dt[da.acq(-798621954)] = m_Opening;
			m_dt[da.acq(-798629448)] = m_Turnover;
			m_dt[da.acq(-798621971)] = (decimal)m_dt[da.acq(-798621954)] + (decimal)m_dt[da.acq(-798629448)];

			// These three differences are revenue minus cost for opening, turnover and total. The
			// turnover difference is the group's profit, which BuildReport reads back as Zisk.
			m_dt[da.acq(-798621924)] = (decimal)m_dt[da.acq(-798621954)] - (decimal)m_dt[da.acq(-798621986)];
			m_dt[da.acq(-798629449)] = (decimal)m_dt[da.acq(-798629448)] - (decimal)m_dt[da.acq(-798629496)];
			m_dt[da.acq(-798621939)] = (decimal)m_dt[da.acq(-798621971)] - (decimal)m_dt[da.acq(-798622002)];

			m_Costs = (decimal)m_dt[da.acq(-798629496)];
			m_Revenues = (decimal)m_dt[da.acq(-798629448)];

			// Negative sides are normalised before the percentage is taken. If both are negative,
			// they are swapped and negated: costs -50 and revenues -80 become costs 80 and
			// revenues 50, which gives -37.5. If only costs are negative, they move into revenues
			// and costs become 0, which makes the percentage 0.
			if ((decimal)m_dt[da.acq(-798629496)] < 0 && (decimal)m_dt[da.acq(-798629448)] < 0)
			{
				m_Costs = (decimal)m_dt[da.acq(-798629448)] * -1;
				m_Revenues = (decimal)m_dt[da.acq(-798629496)] * -1;
			}
			else if ((decimal)m_dt[da.acq(-798629496)] < 0 && (decimal)m_dt[da.acq(-798629448)] >= 0)
			{
				m_Revenues += (decimal)m_dt[da.acq(-798629496)] * -1;
				m_Costs = 0;
			}
			else if ((decimal)m_dt[da.acq(-798629448)] < 0 && (decimal)m_dt[da.acq(-798629496)] >= 0)
			{
				m_Costs += (decimal)m_dt[da.acq(-798629448)] * -1;
				m_Revenues = 0;
			}

			m_dt[da.acq(-798621890)] = getPercentChange(m_Revenues, m_Costs);

			m_dt[da.acq(-798629037)] = CalendarText.Month.GetName(Convert.ToInt32(m_dt[da.acq(-798625936)].ToString().Split('/')[1]));
			m_dt[da.acq(-798621920)] = string.Empty;

			// The year totals use the raw turnover values, not the normalised ones used for the
			// percentage.
			this._AmountCosts += (decimal)m_dt[da.acq(-798629496)];
			this._AmountRevenues += (decimal)m_dt[da.acq(-798629448)];
			this._AmountGainLoss += (decimal)m_dt[da.acq(-798629449)];

			m_dt.AcceptChanges();
		}

		return true;
	}

	/// <summary>
	/// Returns 0 when the chosen base is zero, which avoids division by zero. Otherwise the result
	/// is rounded to two places away from zero: revenues 300 and costs 200 give 50.00.
	/// </summary>
	private decimal getPercentChange(decimal aRevenues, decimal aCosts)
	{
		decimal m_Return = 0;

		if (GetPercentBase() == PercentBase.Costs)
		{
			if (aCosts == 0)
			{
				return m_Return;
			}
			m_Return = Math.Round((aRevenues - aCosts) / aCosts * 100, 2, MidpointRounding.AwayFromZero);
		}
		else
		{
			if (aRevenues == 0)
			{
				return m_Return;
			}
			m_Return = Math.Round((aRevenues - aCosts) / aRevenues * 100, 2, MidpointRounding.AwayFromZero);
		}
		return m_Return;
	}

	/// <summary>
	/// Rolls one account row up into four summary rows that belong to the same group and kind. Each
	/// summary row is found by a mask of its number string: level 1 is the total, levels 2 and 3
	/// are groups, and level 4 is the account level. Missing summary rows are created with zero
	/// amounts before the row's seven amount columns are added to them.
	/// </summary>
	private void addToParents(DataRow InParentRow)
	{
		DataRow dtrItem = null;
		DataRow[] m_dts = null;
		string m_DG_CinnostNazev;
		int i;
		string m_Mask;
		GroupByCinnostTyp m_Naklad_Vynos;

		// The mask keeps the first i-1 characters and replaces the rest with 'x'. For example,
		// "501100" gives "xxxxxx", "5xxxxx", "50xxxx" and "501xxx". A number shorter than three
		// characters makes Substring throw at i = 4.
		for (i = 1; i <= 4; i++)
		{
			m_Mask = InParentRow[da.acq(-798621857)].ToString().Substring(0, i - 1) +
				new string('x', InParentRow[da.acq(-798621857)].ToString().Length - i + 1);

			if (i == 1)
			{
				m_Naklad_Vynos = GroupByCinnostTyp.Total;
			}
			else if (i == 4)
			{
				m_Naklad_Vynos = GroupByCinnostTyp.Account;
			}
			else
			{
				m_Naklad_Vynos = GroupByCinnostTyp.Group;
			}

			// The lookup matches on mask, group Guid and kind, so each group keeps separate cost
			// and revenue hierarchies.
			m_dts = InParentRow.Table.Select(string.Format(da.acq(-798621875),
																   m_Mask,
																   ((Guid)InParentRow[da.acq(-798621821)]).ToString(),
																   (int)InParentRow[da.acq(-798621772)]));
			// A new summary row gets a fresh Guid and an empty account Guid, which keeps its
			// composite primary key unique. All amounts start at 0, because the additions below
			// cast them to decimal and would fail on DBNull.
			if (m_dts.Length == 0)
			{
				dtrItem = InParentRow.Table.NewRow();
				dtrItem[da.acq(-798633314)] = Guid.NewGuid();
				dtrItem[da.acq(-798621821)] = InParentRow[da.acq(-798621821)];
				dtrItem[da.acq(-798622022)] = 0m;
				dtrItem[da.acq(-798622027)] = 0m;
				dtrItem[da.acq(-798622069)] = 0m;
				dtrItem[da.acq(-798622106)] = 0m;
				dtrItem[da.acq(-798622063)] = 0m;
				dtrItem[da.acq(-798622089)] = 0m;
				dtrItem[da.acq(-798622033)] = 0m;

				dtrItem[da.acq(-798621789)] = Guid.Empty;

				// Group-level rows are named from the mask with one resource substring removed.
				// The level 1 and level 4 rows override this name.
				m_DG_CinnostNazev = string.Format(da.acq(-798621743), m_Mask.Replace(da.acq(-798621746), string.Empty));

				if (m_Naklad_Vynos == GroupByCinnostTyp.Total)
				{
					m_DG_CinnostNazev = da.acq(-798635445);
					m_DG_CinnostNazev += string.Format(da.acq(-798621754), ((AccountKind)(int)InParentRow[da.acq(-798621772)] == AccountKind.Nakladovy ? da.acq(-798621723) : da.acq(-798621711)));
				}
				else if (m_Naklad_Vynos == GroupByCinnostTyp.Account)
				{
					// The level 4 name uses the first account whose number matches the mask's
					// first three characters. If no account matches, only the resource suffix
					// remains.
					m_DG_CinnostNazev = string.Empty;
					if (m_Mask.Length >= 3)
					{
						DataRow[] m_dt = this._ds.Tables[da.acq(-798622710)].Select(string.Format(da.acq(-798622715), m_Mask.Substring(0, 3)));
						if (m_dt.Length > 0)
						{
							m_DG_CinnostNazev += string.Format(da.acq(-798632746), m_dt[0][da.acq(-798629037)].ToString());
						}
					}
					m_DG_CinnostNazev += da.acq(-798622677);
				}

				dtrItem[da.acq(-798629037)] = m_DG_CinnostNazev;
				dtrItem[da.acq(-798621772)] = InParentRow[da.acq(-798621772)];
				dtrItem[da.acq(-798621857)] = m_Mask;
				dtrItem[da.acq(-798622683)] = (int)m_Naklad_Vynos;
				InParentRow.Table.Rows.Add(dtrItem);
			}
			else
			{
				dtrItem = m_dts[0];
			}

			// The same seven amount columns are added at every level, so each summary row is the
			// sum of all the account rows beneath it.
			dtrItem.BeginEdit();
			dtrItem[da.acq(-798622022)] = (decimal)dtrItem[da.acq(-798622022)] + (decimal)InParentRow[da.acq(-798622022)];
			dtrItem[da.acq(-798622027)] = (decimal)dtrItem[da.acq(-798622027)] + (decimal)InParentRow[da.acq(-798622027)];
			dtrItem[da.acq(-798622069)] = (decimal)dtrItem[da.acq(-798622069)] + (decimal)InParentRow[da.acq(-798622069)];
			dtrItem[da.acq(-798622106)] = (decimal)dtrItem[da.acq(-798622106)] + (decimal)InParentRow[da.acq(-798622106)];
			dtrItem[da.acq(-798622063)] = (decimal)dtrItem[da.acq(-798622063)] + (decimal)InParentRow[da.acq(-798622063)];
			dtrItem[da.acq(-798622089)] = (decimal)dtrItem[da.acq(-798622089)] + (decimal)InParentRow[da.acq(-798622089)];
			dtrItem[da.acq(-798622033)] = (decimal)dtrItem[da.acq(-798622033)] + (decimal)InParentRow[da.acq(-798622033)];
			dtrItem.AcceptChanges();
		}
	}

	/// <summary>
	/// Loads the record amounts for every period, account and side, two queries per account per
	/// period. Each amount is added into the account row of its date's group, as opening or as
	/// turnover.
	/// </summary>
	private bool loadBalances()
	{
		QueryResult m_Result = null;
		FilterSet m_Filter = null;
		DataRow m_Row;
		DataRow m_GroupRow;
		DateTime m_Date;
		string m_Side;
		string[] m_Conditions;
		bool m_Opening;
		int m_i;
		DataTable m_Accounts = this._ds.Tables[da.acq(-798622710)];
		DataTable m_Groups = this._ds.Tables[da.acq(-798629528)];
		DataTable m_Rows = this._ds.Tables[da.acq(-798629575)];

		foreach (TimeSlot m_Period in this._Periods)
		{
			if (this.Context.GetIsCancelDownload())
			{
				return false;
			}

			foreach (DataRow m_Account in m_Accounts.Rows)
			{
				if (this.Context.GetIsCancelDownload())
				{
					return false;
				}

				// Pass 1 uses one side and pass 2 the other. The side text is part of the query
				// condition and of the target column names.
				for (m_i = 1; m_i <= 2; m_i++)
				{
					m_Side = m_i == 1 ? da.acq(-798622634) : da.acq(-798627956);
					m_Conditions = new string[2];
					m_Conditions[0] = string.Format(da.acq(-798625866), m_Period.Id);
					m_Conditions[1] = string.Format(da.acq(-798622641), m_Side, m_Account[da.acq(-798626660)].ToString());
					m_Filter = QueryExecutor.ParamBuilder.AddConditions(m_Conditions);
					m_Result = QueryExecutor.Query(this.Context.GetEngineSession().GetChannel(), da.acq(-798622605), m_Filter, null, null, 0, -1);

					if (m_Result != null)
					{
						// The current record is handled before Read is called, so a non-null
						// result must already be positioned on its first record. A continue inside
						// this loop still goes through Read in the while condition.
						do
						{
							if (this.Context.GetIsCancelDownload())
							{
								return false;
							}

							if (isValidRecord(m_Result))
							{
								m_Date = m_Result.GetField(this._CONST_DATUM).GetDate();
								// Records dated after the year end are ignored. Earlier records
								// still count, as opening amounts.
								if (!(m_Date > this._DatumDo))
								{
									m_GroupRow = findOrCreateGroupRow(m_Result, m_Groups);
									m_Opening = false;

									// Records of this special type count only as opening, and only
									// in the period whose Id equals the year of _DatumDo. In any
									// other period they are skipped.
									if (m_Result.GetField(da.acq(-798622623)).GetText() == da.acq(-798622563))
									{
										if (m_Period.Id == this._DatumDo.Year)
										{
											m_Opening = true;
										}
										if (!m_Opening)
										{
											continue;
										}
									}
									else if (m_Date < this._DatumOd)
									{
										// Ordinary records dated before 1 January become opening
										// amounts, and the rest become turnover.
										m_Opening = true;
									}

									// The result is null when the account is absent from the
									// accounts table, and the amount is then dropped.
									m_Row = findOrCreateAccountRow(m_Result, m_Side, m_GroupRow, m_Rows, m_Accounts);
									if (m_Row != null)
									{
										m_Row.BeginEdit();
										if (m_Opening)
										{
											m_Row[string.Format(da.acq(-798622570), m_Side)] = (decimal)m_Row[string.Format(da.acq(-798622570), m_Side)] + m_Result.GetField(da.acq(-798625894)).GetDecimal();
										}
										else
										{
											m_Row[string.Format(da.acq(-798622590), m_Side)] = (decimal)m_Row[string.Format(da.acq(-798622590), m_Side)] + m_Result.GetField(da.acq(-798625894)).GetDecimal();
										}
										m_Row.AcceptChanges();
									}
								}
							}
						} while (m_Result.Read());
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Looks up the account by the number text in the side-specific record field and returns null
	/// if the account is unknown. Otherwise it returns that account's row within the given group,
	/// creating the row on first use.
	/// </summary>
	private DataRow findOrCreateAccountRow(QueryResult aResult, string aSide, DataRow aGroupRow, DataTable aRows, DataTable aAccounts)
	{
		DataRow m_Return = null;
		DataRow[] m_dts = aAccounts.Select(string.Format(da.acq(-798622530), aResult.GetField(string.Format(da.acq(-798622559), aSide)).GetText()));

		if (m_dts.Length == 0)
		{
			return m_Return;
		}

		DataRow m_Account = m_dts[0];
		m_dts = aRows.Select(string.Format(da.acq(-798622499), ((Guid)aGroupRow[da.acq(-798633314)]).ToString(), ((Guid)m_Account[da.acq(-798633314)]).ToString()));
		if (m_dts.Length == 0)
		{
			m_Return = createAccountRow((Guid)aGroupRow[da.acq(-798633314)], aRows, m_Account);
		}
		else
		{
			m_Return = m_dts[0];
		}
		return m_Return;
	}

	/// <summary>
	/// Creates a level 0 account row with zero amounts, which calculateTotals needs so that its
	/// decimal casts do not fail. The row copies the account's Guid, name and kind, and its number
	/// string passes through formatAccountNumber.
	/// </summary>
	private DataRow createAccountRow(Guid aGroupID, DataTable aRows, DataRow aAccount)
	{
		DataRow m_row = aRows.NewRow();
		m_row[da.acq(-798633314)] = Guid.NewGuid();
		m_row[da.acq(-798621821)] = aGroupID;
		m_row[da.acq(-798622022)] = 0m;
		m_row[da.acq(-798622027)] = 0m;
		m_row[da.acq(-798622069)] = 0m;
		m_row[da.acq(-798622106)] = 0m;
		m_row[da.acq(-798622063)] = 0m;
		m_row[da.acq(-798622089)] = 0m;
		m_row[da.acq(-798622033)] = 0m;
		m_row[da.acq(-798621789)] = aAccount[da.acq(-798633314)];
		m_row[da.acq(-798629037)] = aAccount[da.acq(-798629037)];
		m_row[da.acq(-798621772)] = aAccount[da.acq(-798621772)];
		m_row[da.acq(-798621857)] = formatAccountNumber(aAccount[da.acq(-798626660)].ToString());
		m_row[da.acq(-798622683)] = 0;
		aRows.Rows.Add(m_row);
		return m_row;
	}

	/// <summary>
	/// Only a 6-character number is padded, and only when the configured account length is more
	/// than 3. With length 5 and the number "501100", the format receives "501", "00", "100" when
	/// zeros go in the middle, and "501", "100", "00" otherwise.
	/// </summary>
	private string formatAccountNumber(string aNumber)
	{
		string m_Return = aNumber;

		if (this.Context.GetEngineSession().GetAccountLength() > 3)
		{
			if (aNumber.Length == 6)
			{
				if (this.Context.GetEngineSession().GetZerosInMiddle())
				{
					m_Return = string.Format(da.acq(-798622482), aNumber.Substring(0, 3), new string('0', this.Context.GetEngineSession().GetAccountLength() - 3), aNumber.Substring(3, 3));
				}
				else
				{
					m_Return = string.Format(da.acq(-798622482), aNumber.Substring(0, 3), aNumber.Substring(3, 3), new string('0', this.Context.GetEngineSession().GetAccountLength() - 3));
				}
			}
		}
		return m_Return;
	}

	/// <summary>
	/// Builds the group key from the record date's year and a formatted date. Records whose keys
	/// are equal share one group row.
	/// </summary>
	private DataRow findOrCreateGroupRow(QueryResult aResult, DataTable aGroups)
	{
		DataRow m_Return = null;
		DataRow[] m_dts = null;
		string m_Key = string.Empty;

		m_Key = string.Format(da.acq(-798622434), aResult.GetField(this._CONST_DATUM).GetDate().Year, aResult.GetField(this._CONST_DATUM).GetDate().ToString(da.acq(-798622452)));
		m_dts = aGroups.Select(string.Format(da.acq(-798625817), m_Key));
		if (m_dts.Length == 0)
		{
			m_Return = createGroupRow(aGroups, m_Key);
		}
		else
		{
			m_Return = m_dts[0];
		}
		return m_Return;
	}

	/// <summary>
	/// All amount columns start at 0 so that calculateTotals can add to them without hitting
	/// DBNull.
	/// </summary>
	private DataRow createGroupRow(DataTable aGroups, string aKey)
	{
		DataRow m_row = aGroups.NewRow();
		m_row[da.acq(-798633314)] = Guid.NewGuid();
		m_row[da.acq(-798625936)] = aKey;
		m_row[da.acq(-798629037)] = string.Empty;
		m_row[da.acq(-798621920)] = string.Empty;
		m_row[da.acq(-798621986)] = 0m;
		m_row[da.acq(-798629496)] = 0m;
		m_row[da.acq(-798622002)] = 0m;
		m_row[da.acq(-798621954)] = 0m;
		m_row[da.acq(-798629448)] = 0m;
		m_row[da.acq(-798621971)] = 0m;
		m_row[da.acq(-798621924)] = 0m;
		m_row[da.acq(-798629449)] = 0m;
		m_row[da.acq(-798621939)] = 0m;
		m_row[da.acq(-798621890)] = 0m;
		aGroups.Rows.Add(m_row);
		return m_row;
	}

	/// <summary>
	/// A record is rejected if either of two required fields is null. It is also rejected if it is
	/// not of the special type but has an empty text in a third field, or if it has the pending
	/// type while ExcludesPending is true.
	/// </summary>
	private bool isValidRecord(QueryResult aResult)
	{
		if (aResult.GetField(da.acq(-798622459)).IsNull())
		{
			return false;
		}
		if (aResult.GetField(da.acq(-798622401)).IsNull())
		{
			return false;
		}
		if (aResult.GetField(da.acq(-798622623)).GetText() != da.acq(-798622563) && string.IsNullOrEmpty(aResult.GetField(da.acq(-798626741)).GetText()))
		{
			return false;
		}
		if (this.ExcludesPending && aResult.GetField(da.acq(-798622623)).GetText() == da.acq(-798622422))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Collects each distinct account number found across all the periods. When a number appears in
	/// several periods, the first record read supplies the account's name, kind and flags.
	/// </summary>
	private bool loadAccounts()
	{
		QueryResult m_Result;
		DataRow m_row;
		FilterSet m_Filter;
		string[] m_Conditions;
		bool m_IsCost;
		DataTable m_Accounts = this._ds.Tables[da.acq(-798622710)];

		foreach (TimeSlot m_Period in this._Periods)
		{
			if (this.Context.GetIsCancelDownload())
			{
				return false;
			}

			m_Conditions = new string[3];
			m_Conditions[0] = string.Format(da.acq(-798625866), m_Period.Id);
			m_Conditions[1] = da.acq(-798622429);
			m_Conditions[2] = da.acq(-798622378);
			m_Filter = QueryExecutor.ParamBuilder.AddConditions(m_Conditions);
			m_Result = QueryExecutor.Query(this.Context.GetEngineSession().GetChannel(), da.acq(-798622393), m_Filter, null, null, 0, -1);
			if (m_Result == null)
			{
				continue;
			}

			do
			{
				if (this.Context.GetIsCancelDownload())
				{
					return false;
				}

				// The cost flag starts as true and becomes false only when the class field is 4.
				m_IsCost = true;
				if (m_Result.GetField(da.acq(-798622346)).GetInt() == 3)
				{
					m_IsCost = true;
				}
				if (m_Result.GetField(da.acq(-798622346)).GetInt() == 4)
				{
					m_IsCost = false;
				}

				if (!m_IsCost || this.ShowsCostRows)
				{
					if (m_IsCost || this.ShowsRevenueRows)
					{
						// Deduplicates by account number, so one account yields a single row
						// however many periods return it.
						if (m_Accounts.Select(string.Format(da.acq(-798622530), m_Result.GetField(da.acq(-798626660)).GetText())).Length == 0)
						{
							m_row = m_Accounts.NewRow();
							m_row[da.acq(-798633314)] = Guid.NewGuid();
							m_row[da.acq(-798626660)] = m_Result.GetField(da.acq(-798626660)).GetText();
							m_row[da.acq(-798629037)] = m_Result.GetField(da.acq(-798629037)).GetText();
							m_row[da.acq(-798621772)] = (int)(m_Result.GetField(da.acq(-798622361)).GetInt() == 3 ? AccountKind.Nakladovy : AccountKind.Revenue);
							m_row[da.acq(-798622315)] = m_IsCost;
							m_row[da.acq(-798621920)] = m_Result.GetField(da.acq(-798622329)).GetText();
							m_Accounts.Rows.Add(m_row);
						}
					}
				}
			} while (m_Result.Read());
		}

		return true;
	}

	/// <summary>
	/// Keeps the periods that overlap the year, even partially: a period that starts before 1
	/// January and ends inside the year is included.
	/// </summary>
	private List<TimeSlot> getPeriods()
	{
		List<TimeSlot> m_Return = new List<TimeSlot>();
		bool m_Add;

		foreach (TimeSlot m_Period in this.Context.GetEngineSession().GetChannel().ReadRecords())
		{
			m_Add = true;
			if (m_Period.Start > this._DatumDo)
			{
				m_Add = false;
			}
			else if (m_Period.End < this._DatumOd)
			{
				m_Add = false;
			}

			if (m_Add)
			{
				m_Return.Add(m_Period);
			}
		}

		// If no period overlaps the year, the session's current period is used, so the loaders
		// always have at least one period to query.
		if (m_Return.Count == 0)
		{
			m_Return.Add(this.Context.GetEngineSession().GetCurrentPeriod());
		}
		return m_Return;
	}

	/// <summary>
	/// The account-row table carries a composite key of group Guid, account Guid and row Guid.
	/// Every row gets a fresh Guid, so account rows and summary rows never collide on the key.
	/// </summary>
	private void createDataSet()
	{
		this._ds = new DataSet();

		DataTable m_Accounts = new DataTable(da.acq(-798622710));
		m_Accounts.Columns.Add(da.acq(-798633314), typeof(Guid));
		m_Accounts.Columns.Add(da.acq(-798626660), typeof(string));
		m_Accounts.Columns.Add(da.acq(-798629037), typeof(string));
		m_Accounts.Columns.Add(da.acq(-798621772), typeof(int));
		m_Accounts.Columns.Add(da.acq(-798622315), typeof(bool));
		m_Accounts.Columns.Add(da.acq(-798621920), typeof(string));
		this._ds.Tables.Add(m_Accounts);

		DataTable m_Groups = new DataTable(da.acq(-798629528));
		m_Groups.Columns.Add(da.acq(-798633314), typeof(Guid));
		m_Groups.Columns.Add(da.acq(-798625936), typeof(string));
		m_Groups.Columns.Add(da.acq(-798629037), typeof(string));
		m_Groups.Columns.Add(da.acq(-798621920), typeof(string));
		m_Groups.Columns.Add(da.acq(-798621986), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798629496), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798622002), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798621954), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798629448), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798621971), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798621924), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798629449), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798621939), typeof(decimal));
		m_Groups.Columns.Add(da.acq(-798621890), typeof(decimal));
		this._ds.Tables.Add(m_Groups);

		DataTable m_Rows = new DataTable(da.acq(-798629575));
		m_Rows.Columns.Add(da.acq(-798633314), typeof(Guid));
		m_Rows.Columns.Add(da.acq(-798621821), typeof(Guid));
		m_Rows.Columns.Add(da.acq(-798622022), typeof(decimal));
		m_Rows.Columns.Add(da.acq(-798622027), typeof(decimal));
		m_Rows.Columns.Add(da.acq(-798622069), typeof(decimal));
		m_Rows.Columns.Add(da.acq(-798622106), typeof(decimal));
		m_Rows.Columns.Add(da.acq(-798622063), typeof(decimal));
		m_Rows.Columns.Add(da.acq(-798622089), typeof(decimal));
		m_Rows.Columns.Add(da.acq(-798622033), typeof(decimal));
		m_Rows.Columns.Add(da.acq(-798621789), typeof(Guid));
		m_Rows.Columns.Add(da.acq(-798629037), typeof(string));
		m_Rows.Columns.Add(da.acq(-798621772), typeof(int));
		m_Rows.Columns.Add(da.acq(-798621857), typeof(string));
		m_Rows.Columns.Add(da.acq(-798622683), typeof(int));
		DataColumn[] m_Key = new DataColumn[3];
		m_Key[0] = m_Rows.Columns[da.acq(-798621821)];
		m_Key[1] = m_Rows.Columns[da.acq(-798621789)];
		m_Key[2] = m_Rows.Columns[da.acq(-798633314)];
		m_Rows.PrimaryKey = m_Key;
		this._ds.Tables.Add(m_Rows);
	}

	/// <summary>
	/// Fills PeriodTable with four built-in lines at positions 1 to 4, each with a fresh Guid and a
	/// resource name and formula.
	/// </summary>
	private void setDefaultSchema()
	{
		for (int i = 1; i <= 4; i++)
		{
			string m_Name = string.Empty;
			string m_Formula = string.Empty;

			switch (i)
			{
				case 1:
					m_Name = da.acq(-798622286);
					m_Formula = da.acq(-798622219);
					break;
				case 2:
					m_Name = da.acq(-798622225);
					m_Formula = da.acq(-798623176);
					break;
				case 3:
					m_Name = da.acq(-798623182);
					m_Formula = da.acq(-798623125);
					break;
				case 4:
					m_Name = da.acq(-798623131);
					m_Formula = da.acq(-798623010);
					break;
			}
			DataRow m_row = this.PeriodTable.NewRow();
			m_row[da.acq(-798633314)] = Guid.NewGuid();
			m_row[da.acq(-798629064)] = i;
			m_row[da.acq(-798629037)] = m_Name;
			m_row[da.acq(-798629012)] = m_Formula;
			this.PeriodTable.Rows.Add(m_row);
			this.PeriodTable.AcceptChanges();
		}
	}

	/// <summary>
	/// These four columns must match the columns that Build and setDefaultSchema write and that
	/// BuildReport reads.
	/// </summary>
	private void initTableFilter()
	{
		this.PeriodTable = new DataTable();
		this.PeriodTable.Columns.Add(da.acq(-798633314), typeof(Guid));
		this.PeriodTable.Columns.Add(da.acq(-798629064), typeof(int));
		this.PeriodTable.Columns.Add(da.acq(-798629037), typeof(string));
		this.PeriodTable.Columns.Add(da.acq(-798629012), typeof(string));
	}
}
