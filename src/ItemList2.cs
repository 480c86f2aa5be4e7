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
			if (item.ts != be.Active)
			{
				continue;
			}
			ReportEntry result = item;
			return result;
		}
		return null;
	}

	public ReportEntry FindByName(string TISK)
	{
		ReportEntry item = default(ReportEntry);
		TISK = TISK.ToLower();
		foreach (ReportEntry obj in this)
		{
			item = obj;
			if (item.tr == TISK)
			{
				ReportEntry result = item;
				return result;
			}
		}
		return null;
	}
}
