using System.Data.SqlClient;

internal sealed class InvoiceSummary
{
	private decimal totalAmount;
	private decimal paidAmount;
	private decimal balanceAmount;
	private string customerName;
	private int daysOverdue;
	private string currency;

	/// <summary>
	/// The arguments are stored by position, so callers must pass them in this order regardless of
	/// their parameter names.
	/// </summary>
	public InvoiceSummary(decimal argZadanaCena, decimal argKusu, decimal argJednotkovaCenaNetto, string argMena, int argOsDoby, string argZadanyPocetOsDob)
	{
		SetTotalAmount(argZadanaCena);
		SetPaidAmount(argKusu);
		SetBalanceAmount(argJednotkovaCenaNetto);
		SetCustomerName(argMena);
		SetDaysOverdue(argOsDoby);
		SetCurrency(argZadanyPocetOsDob);
	}

	public decimal GetTotalAmount()
	{
		return totalAmount;
	}

	public void SetTotalAmount(decimal argvalue)
	{
		totalAmount = argvalue;
	}

	public decimal GetPaidAmount()
	{
		return paidAmount;
	}

	public void SetPaidAmount(decimal argvalue)
	{
		paidAmount = argvalue;
	}

	public decimal GetBalanceAmount()
	{
		return balanceAmount;
	}

	public void SetBalanceAmount(decimal argvalue)
	{
		balanceAmount = argvalue;
	}

	public string GetCustomerName()
	{
		return customerName;
	}

	public void SetCustomerName(string argvalue)
	{
		customerName = argvalue;
	}

	public int GetDaysOverdue()
	{
		return daysOverdue;
	}

	public void SetDaysOverdue(int argvalue)
	{
		daysOverdue = argvalue;
	}

	public string GetCurrency()
	{
		return currency;
	}

	public void SetCurrency(string argvalue)
	{
		currency = argvalue;
	}
}
