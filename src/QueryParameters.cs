using System;

/// <summary>
/// Sorts, column types and sums that a query asks for.
/// </summary>
public sealed class QueryParameters
{
    public void ym(string column, ParameterKind kind)
    {
        throw new NotImplementedException("data layer");
    }
}
