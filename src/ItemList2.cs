/*
 * A list of report entries with two first-match scans that return null when nothing matches. One
 * matches by Active state; the other compares LowerName with a name lowered in the current
 * culture, which must not be null.
 */
using System.Collections.Generic;

public sealed class ItemList2 : List<ReportEntry>
{
	// Methods
	public ReportEntry FindActive()
	{
		foreach (ReportEntry item in this)
		{
			if (item.State != EntryState.Active)
			{
				continue;
			}
			return item;
		}
		return null;
	}

	public ReportEntry FindByName(string name)
	{
		name = name.ToLower();
		foreach (ReportEntry item in this)
		{
			if (item.LowerName == name)
			{
				return item;
			}
		}
		return null;
	}
}
