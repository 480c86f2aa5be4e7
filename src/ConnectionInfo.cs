using System;
using System.Data;

/// <summary>
/// A connection to the accounting engine: frames calls and runs queries and writes on its tables.
/// </summary>
public class ConnectionInfo
{
    public BinaryRecordWriter afp(string name, bool flag)
    {
        throw new NotImplementedException("data layer");
    }

    public ValueResult afp(BinaryRecordWriter writer)
    {
        throw new NotImplementedException("data layer");
    }

    public QueryResult afp(string table, QueryOptions options, FilterSet filters, QueryParameters parameters, int offset, int count)
    {
        throw new NotImplementedException("data layer");
    }

    public bool afp(string table, FilterSet filters)
    {
        throw new NotImplementedException("data layer");
    }

    public int afp(string table, EntryList entries, FilterSet filters)
    {
        throw new NotImplementedException("data layer");
    }

    public void afp(string table, EntryList entries)
    {
        throw new NotImplementedException("data layer");
    }

    internal EngineUser bie()
    {
        throw new NotImplementedException("data layer");
    }
}
