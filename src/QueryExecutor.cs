using System;
using System.Data;
using System.Globalization;

/// <summary>
/// Runs queries on a connection for the reports.
/// </summary>
internal static class QueryExecutor
{
    /// <summary>
    /// The rows as a result that starts on the first of them, or null when there is none.
    /// </summary>
    public static QueryResult Query(ConnectionInfo connection, string table, FilterSet filters, QueryOptions options, QueryParameters parameters, int offset, int count)
    {
        QueryResult result = connection.Query(table, options, filters, parameters, offset, count);
        return result.Read() ? result : null;
    }

    /// <summary>
    /// The rows as a table; with typed set its columns take the types that the engine declares,
    /// otherwise every column is text.
    /// </summary>
    public static DataTable QueryTable(ConnectionInfo connection, string table, FilterSet filters, QueryOptions options, QueryParameters parameters, int offset, int count, bool typed)
    {
        return connection.Query(table, options, filters, parameters, offset, count).ToTable(table, typed);
    }

    /// <summary>
    /// The engine's period of that name, or null.
    /// </summary>
    public static TimeSlot FindPeriod(ConnectionInfo connection, string periodName)
    {
        foreach (TimeSlot slot in ((RemoteDataChannel)connection).ReadRecords())
        {
            if (slot.Label == periodName)
            {
                return slot;
            }
        }
        return null;
    }

    internal static class ParamBuilder
    {
        public static FilterSet AddConditions(string[] conditions)
        {
            FilterSet filters = new FilterSet();
            AddConditions(ref filters, conditions);
            return filters;
        }

        public static void AddConditions(ref FilterSet filters, string[] conditions)
        {
            if (filters == null)
            {
                filters = new FilterSet();
            }
            foreach (string condition in conditions)
            {
                filters.AddCondition(condition);
            }
        }

        /// <summary>
        /// A date as a literal for a condition text, for example '2024-05-17'.
        /// </summary>
        public static string DateLiteral(DateTime date)
        {
            return "'" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
        }
    }
}
