using System.Collections.Generic;

/// <summary>
/// What a query asks of its columns: an ascending sort, a date or date-and-time column read newest
/// first, or a sum in place of the rows.
/// </summary>
public sealed class QueryParameters
{
    private readonly List<string> columns = new List<string>();
    private readonly List<ParameterKind> kinds = new List<ParameterKind>();

    public void Add(string column, ParameterKind kind)
    {
        columns.Add(column);
        kinds.Add(kind);
    }

    internal void Write(BinaryRecordWriter writer)
    {
        writer.Write(columns.Count);
        for (int i = 0; i < columns.Count; i++)
        {
            writer.Write(columns[i]);
            writer.Write((int)kinds[i]);
        }
    }
}
