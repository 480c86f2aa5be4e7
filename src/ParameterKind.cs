/// <summary>
/// What a query parameter asks of its column: an ascending sort, the type of a date or date and
/// time column, or a sum.
/// </summary>
public enum ParameterKind
{
    Ascending = 1,
    Date = 2,
    DateTime = 3,
    Sum = 4
}
