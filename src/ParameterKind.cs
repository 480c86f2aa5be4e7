/// <summary>
/// What a query parameter asks of its column: an ascending sort, a date or a date-and-time column
/// read newest first, or a sum.
/// </summary>
public enum ParameterKind
{
    Ascending = 1,
    Date = 2,
    DateTime = 3,
    Sum = 4
}
