/*
 * Immutable slot with an ID, start, end, a FieldDefinition named Zone and a label, all set once by
 * the constructor without checks.
 */
using System;

public sealed class TimeSlot
{
	public readonly int Id;
	public readonly DateTime Start;
	public readonly DateTime End;
	public readonly FieldDefinition Zone;
	public readonly string Label;

	public TimeSlot(int id, DateTime start, DateTime end, FieldDefinition zone, string label)
	{
		Id = id;
		Start = start;
		End = end;
		Zone = zone;
		Label = label;
	}
}
