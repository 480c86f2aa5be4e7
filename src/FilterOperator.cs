/// <summary>
/// Comparison of a filter column with its value.
/// </summary>
public enum FilterOperator
{
    Equal = 0
}
