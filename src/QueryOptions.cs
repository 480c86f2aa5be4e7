using System;

/// <summary>
/// Options of a query.
/// </summary>
public sealed class QueryOptions
{
    public void pd()
    {
        throw new NotImplementedException("data layer");
    }
}
