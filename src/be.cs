/// <summary>
/// State of a report entry; FindActive looks for Active.
/// </summary>
public enum be
{
    Inactive = 0,
    Active = 1
}
