/// <summary>
/// What happened to a document in the list of recent actions.
/// </summary>
internal enum ActionKind
{
    Paid = 1,
    Unpaid = 2,
    Overdue = 3,
    Cancelled = 4,
    Draft = 5,
    Archived = 6
}
