/*
 * Finds the first NamedColumnSet whose LowerName equals the lowercased code; returns null when
 * none matches.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

public sealed class ItemList : List<NamedColumnSet>
{
	public NamedColumnSet FindByCode(string code)
	{
		code = code.ToLower();
		foreach (NamedColumnSet item in this)
		{
			if (item.LowerName == code)
			{
				return item;
			}
		}
		return null;
	}
}
