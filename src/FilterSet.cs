using System;

/// <summary>
/// The conditions of a query: condition texts and column values that are bound as parameters.
/// </summary>
public sealed class FilterSet
{
    public void md(string column, FilterOperator op, FieldValue value)
    {
        throw new NotImplementedException("data layer");
    }

    public void Clear()
    {
        throw new NotImplementedException("data layer");
    }

    public void mf()
    {
        throw new NotImplementedException("data layer");
    }
}
