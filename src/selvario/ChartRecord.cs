/*
 * A plain data holder for one chart entry, with no logic of its own. Each public property reads
 * and writes exactly one private field, with no validation, conversion or change notification.
 */
using System;

namespace selvario
{
	internal sealed class ChartRecord
	{
		/// <summary>
		/// Until set, the strings are null, the dates are DateTime.MinValue, and the numbers and
		/// flags are zero or false, as the language defaults give them.
		/// </summary>
		private int id;

		private int order;

		private string noteAtStart;

		private string noteAtEnd;

		private string name;

		/// <summary>
		/// The two dates are stored independently, and neither setter compares them with the other.
		/// </summary>
		private DateTime dateFrom;

		private DateTime dateTo;

		private bool addPeriodToName;

		/// <summary>
		/// This is a decimal, so whole and fractional amounts are kept exactly, without binary
		/// rounding.
		/// </summary>
		private decimal highestAbsoluteProfit;

		private int reportTypeId;

		/// <summary>
		/// The text is stored as given, and nothing here parses or checks its content.
		/// </summary>
		private string verticalGraphData;

		private bool showName;

		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public int Poradi
		{
			get
			{
				return order;
			}
			set
			{
				order = value;
			}
		}

		public string PoznamkaNaZacatku
		{
			get
			{
				return noteAtStart;
			}
			set
			{
				noteAtStart = value;
			}
		}

		public string PoznamkaNaKonci
		{
			get
			{
				return noteAtEnd;
			}
			set
			{
				noteAtEnd = value;
			}
		}

		public string Nazev
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public DateTime DatumOd
		{
			get
			{
				return dateFrom;
			}
			set
			{
				dateFrom = value;
			}
		}

		public DateTime DatumDo
		{
			get
			{
				return dateTo;
			}
			set
			{
				dateTo = value;
			}
		}

		public bool PridatObdobiDoNazvu
		{
			get
			{
				return addPeriodToName;
			}
			set
			{
				addPeriodToName = value;
			}
		}

		public decimal NejvyssiAbsolutniZisk
		{
			get
			{
				return highestAbsoluteProfit;
			}
			set
			{
				highestAbsoluteProfit = value;
			}
		}

		public int TypSestavyID
		{
			get
			{
				return reportTypeId;
			}
			set
			{
				reportTypeId = value;
			}
		}

		public string VerticalGraphData
		{
			get
			{
				return verticalGraphData;
			}
			set
			{
				verticalGraphData = value;
			}
		}

		public bool ZobrazitNazev
		{
			get
			{
				return showName;
			}
			set
			{
				showName = value;
			}
		}
	}
}
