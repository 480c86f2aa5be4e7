/// <summary>
/// An entry of ItemList2: its state and its name in lower case.
/// </summary>
public sealed class ReportEntry
{
    public EntryState State;
    public string LowerName;
}
