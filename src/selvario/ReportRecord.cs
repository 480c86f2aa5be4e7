/*
 * A plain data holder for one report entry. Each property maps directly onto one private field,
 * with no checks or derived values.
 */
namespace selvario
{
	internal sealed class ReportRecord
	{
		private int id;

		private int order;

		private int reportTypeId;

		private string name;

		private string noteAtStart;

		private string noteAtEnd;

		/// <summary>
		/// This defaults to zero. It is stored independently of highestRemainingTotal, and nothing
		/// here keeps either value at or below the other.
		/// </summary>
		private decimal remainingTotal;

		private decimal highestRemainingTotal;

		/// <summary>
		/// The setter accepts any int, including zero or negative values. Uniqueness is not checked
		/// in this class.
		/// </summary>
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

		public decimal ZbyvaUhraditCelkem_DM
		{
			get
			{
				return remainingTotal;
			}
			set
			{
				remainingTotal = value;
			}
		}

		public decimal NejvyssiCastkaZbyvaUhraditCelkem_DM
		{
			get
			{
				return highestRemainingTotal;
			}
			set
			{
				highestRemainingTotal = value;
			}
		}
	}
}
