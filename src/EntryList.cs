/*
 * A FieldEntry list whose AddEntry builds and appends one entry.
 */
using System;
using System.Collections.Generic;

public sealed class EntryList : List<FieldEntry>
{
	public void AddEntry(String name, FieldValue keyword)
	{
        Add(new FieldEntry(name, keyword));
	}
}
