/// <summary>
/// State of a report entry; FindActive looks for Active.
/// </summary>
public enum EntryState
{
    Inactive = 0,
    Active = 1
}
