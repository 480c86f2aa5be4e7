/*
 * Describes one report request. The ID and item list are fixed at construction, while start, end
 * and period kind can be changed later, with no check that end follows start.
 */
using System.Collections.Generic;
using System;

internal sealed class ReportRequest
{
	// Methods
	public ReportRequest(int id, DateTime start, DateTime end, PeriodKind periodKind)
	{
		SetId(id);
		SetStart(start);
		SetEnd(end);
		SetCategory(periodKind);
		SetItems(new List<PaymentLine>());
	}

	public int GetId()
	{
		return this.id;
	}

	private void SetId(int value)
	{
		this.id = value;
	}

	public DateTime GetStart()
	{
		return this.start;
	}

	public void SetStart(DateTime value)
	{
		this.start = value;
	}

	public DateTime GetEnd()
	{
		return this.end;
	}

	public void SetEnd(DateTime value)
	{
		this.end = value;
	}

	public PeriodKind GetCategory()
	{
		return this.category;
	}

	public void SetCategory(PeriodKind value)
	{
		this.category = value;
	}

	/// <summary>
	/// Returns the list itself, so callers add payment lines to it. It is never null, since only
	/// the constructor sets it.
	/// </summary>
	public List<PaymentLine> GetItems()
	{
		return this.items;
	}

	private void SetItems(List<PaymentLine> value)
	{
		this.items = value;
	}

	// Fields
	private int id;
	private System.DateTime start;
	private System.DateTime end;
	private PeriodKind category;
	private List<PaymentLine> items;
}
