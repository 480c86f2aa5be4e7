using System.Collections.Generic;

/// <summary>
/// The conditions of a query: condition texts, each in parentheses and joined with AND, and column
/// values that the engine compares as bound parameters.
/// </summary>
public sealed class FilterSet
{
    private readonly List<string> conditions = new List<string>();
    private readonly List<string> columns = new List<string>();
    private readonly List<FilterOperator> operators = new List<FilterOperator>();
    private readonly List<FieldValue> values = new List<FieldValue>();

    public void Add(string column, FilterOperator op, FieldValue value)
    {
        columns.Add(column);
        operators.Add(op);
        values.Add(value);
    }

    public void Clear()
    {
        conditions.Clear();
        columns.Clear();
        operators.Clear();
        values.Clear();
    }

    /// <summary>
    /// Closes the conditions so far into one group; conditions added after it join the group
    /// with AND.
    /// </summary>
    public void Group()
    {
        if (conditions.Count > 1)
        {
            string group = GetConditionText();
            conditions.Clear();
            conditions.Add(group);
        }
    }

    internal void AddCondition(string condition)
    {
        conditions.Add(condition);
    }

    internal string GetConditionText()
    {
        return conditions.Count == 0 ? string.Empty : "(" + string.Join(") AND (", conditions) + ")";
    }

    internal void Write(BinaryRecordWriter writer)
    {
        writer.Write(GetConditionText());
        writer.Write(columns.Count);
        for (int i = 0; i < columns.Count; i++)
        {
            writer.Write(columns[i]);
            writer.Write((int)operators[i]);
            values[i].Write(writer);
        }
    }
}
