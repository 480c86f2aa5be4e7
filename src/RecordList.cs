using System.Collections.Generic;

/// <summary>
/// The periods that the engine gives back, in the order it sends them.
/// </summary>
public sealed class RecordList : List<TimeSlot>
{
}
