/// <summary>
/// Options of a query: the columns it gives back.
/// </summary>
public sealed class QueryOptions
{
    private string columns = "*";

    /// <summary>
    /// Back to the default: every column.
    /// </summary>
    public void Reset()
    {
        columns = "*";
    }

    internal string GetColumns()
    {
        return columns;
    }
}
