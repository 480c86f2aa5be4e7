using System.Collections.Generic;

public sealed class ItemList2 : List<ReportEntry>
{
	// Methods
	public ReportEntry FindActive()
	{
		ReportEntry item = default(ReportEntry);
		foreach (ReportEntry obj in this)
		{
			item = obj;
			if (item.State != EntryState.Active)
			{
				continue;
			}
			ReportEntry result = item;
			return result;
		}
		return null;
	}

	public ReportEntry FindByName(string name)
	{
		ReportEntry item = default(ReportEntry);
		name = name.ToLower();
		foreach (ReportEntry obj in this)
		{
			item = obj;
			if (item.LowerName == name)
			{
				ReportEntry result = item;
				return result;
			}
		}
		return null;
	}
}
