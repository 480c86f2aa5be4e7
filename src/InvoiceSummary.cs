/*
 * Holds six values: three decimals, an operation string, an index and a code string. The
 * constructor passes every argument through its setter, and each field is read and written only
 * through its Get/Set pair. No value is checked, so null strings and any numbers are kept exactly
 * as given.
 */
using System.Data.SqlClient;

internal sealed class InvoiceSummary
{
	private decimal amount;
	private decimal weight;
	private decimal volume;
	private string operation;
	private int index;
	private string code;

	/// <summary>
	/// One code of a formula: its three values, the operator before it and the array index.
	/// </summary>
	public InvoiceSummary(decimal amount, decimal weight, decimal volume, string operation, int index, string code)
	{
		SetAmount(amount);
		SetWeight(weight);
		SetVolume(volume);
		SetOperation(operation);
		SetIndex(index);
		SetCode(code);
	}

	public decimal GetAmount()
	{
		return amount;
	}

	public void SetAmount(decimal argvalue)
	{
		amount = argvalue;
	}

	public decimal GetWeight()
	{
		return weight;
	}

	public void SetWeight(decimal argvalue)
	{
		weight = argvalue;
	}

	public decimal GetVolume()
	{
		return volume;
	}

	public void SetVolume(decimal argvalue)
	{
		volume = argvalue;
	}

	public string GetOperation()
	{
		return operation;
	}

	public void SetOperation(string argvalue)
	{
		operation = argvalue;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int argvalue)
	{
		index = argvalue;
	}

	public string GetCode()
	{
		return code;
	}

	public void SetCode(string argvalue)
	{
		code = argvalue;
	}
}
