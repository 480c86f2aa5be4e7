using System;

/// <summary>
/// The rows of a query, read one at a time; the result starts on its first row.
/// </summary>
public sealed class QueryResult
{
    public int azn
    {
        get { throw new NotImplementedException("data layer"); }
    }

    public bool azo()
    {
        throw new NotImplementedException("data layer");
    }

    public FieldValue azo(string name)
    {
        throw new NotImplementedException("data layer");
    }
}
