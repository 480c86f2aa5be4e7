using System;
using System.Data;

/// <summary>
/// Runs queries on a connection.
/// </summary>
internal static class QueryExecutor
{
    public static QueryResult yh(ConnectionInfo connection, string table, FilterSet filters, QueryOptions options, QueryParameters parameters, int offset, int count)
    {
        throw new NotImplementedException("data layer");
    }

    public static DataTable yh(ConnectionInfo connection, string table, FilterSet filters, QueryOptions options, QueryParameters parameters, int offset, int count, bool flag)
    {
        throw new NotImplementedException("data layer");
    }

    public static TimeSlot yh(ConnectionInfo connection, string periodName)
    {
        throw new NotImplementedException("data layer");
    }

    internal static class ParamBuilder
    {
        public static FilterSet yi(string[] conditions)
        {
            throw new NotImplementedException("data layer");
        }

        public static void yi(ref FilterSet filters, string[] conditions)
        {
            throw new NotImplementedException("data layer");
        }

        public static string yj(DateTime date)
        {
            throw new NotImplementedException("data layer");
        }
    }
}
