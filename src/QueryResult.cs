/*
 * Decodes an engine answer into column names, upper-cased declared types and rows of nullable
 * text, all read in the constructor. It then serves them row by row or as one DataTable. Read()
 * advances a cursor that starts before the first row, and GetField reads the row that cursor
 * points at. ToTable ignores the cursor and maps each declared type to a .NET column type.
 */
using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// The rows of a query as the engine gives them, read one at a time. The result starts before its
/// first row; Read() moves to the next row and says whether there was one.
/// </summary>
public sealed class QueryResult
{
    private readonly List<string> names = new List<string>();
    private readonly List<string> types = new List<string>();
    private readonly List<string[]> rows = new List<string[]>();
    private int current = -1;

    internal QueryResult(BinaryRecordWriter answer)
    {
        // The answer holds the column count, then a name and a type per column, then the row
        // count, then each cell as a presence byte followed by its text only when that byte is not
        // zero.
        uint columnCount = answer.ReadUInt32();
        for (uint i = 0; i < columnCount; i++)
        {
            names.Add(answer.ReadString());
            // Upper-casing here lets GetColumnType match prefixes such as DATE whatever case the
            // engine sends.
            types.Add(answer.ReadString().ToUpperInvariant());
        }
        uint rowCount = answer.ReadUInt32();
        for (uint r = 0; r < rowCount; r++)
        {
            string[] row = new string[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                row[i] = answer.ReadByte() == 0 ? null : answer.ReadString();
            }
            rows.Add(row);
        }
    }

    /// <summary>
    /// The number of rows.
    /// </summary>
    public int Count
    {
        get { return rows.Count; }
    }

    public bool Read()
    {
        // With three rows, current goes to 0, 1 and 2, and the fourth call returns false, leaving
        // current at 2.
        if (current + 1 >= rows.Count)
        {
            return false;
        }
        current++;
        return true;
    }

    public FieldValue GetField(string name)
    {
        // Read() must have returned true first: before that, current is -1 and the list indexer
        // throws.
        string text = rows[current][GetIndex(name)];
        return new FieldValue(text == null ? 0 : 1, text);
    }

    /// <summary>
    /// All rows as a table; typed, its columns take the types the engine declares for them,
    /// otherwise every column is text.
    /// </summary>
    internal DataTable ToTable(string name, bool typed)
    {
        DataTable table = new DataTable(name);
        for (int i = 0; i < names.Count; i++)
        {
            table.Columns.Add(names[i], typed ? GetColumnType(types[i]) : typeof(string));
        }
        foreach (string[] row in rows)
        {
            DataRow dataRow = table.NewRow();
            for (int i = 0; i < names.Count; i++)
            {
                // Null cells are skipped, so they stay DBNull in the table.
                if (row[i] != null)
                {
                    dataRow[i] = GetValue(new FieldValue(1, row[i]), table.Columns[i].DataType);
                }
            }
            table.Rows.Add(dataRow);
        }
        return table;
    }

    private int GetIndex(string name)
    {
        int index = names.IndexOf(name);
        if (index < 0)
        {
            // An exact, case-sensitive match wins; only when there is none is the first
            // case-insensitive match used, so asking for Name finds a column named NAME.
            index = names.FindIndex(column => string.Equals(column, name, StringComparison.OrdinalIgnoreCase));
        }
        if (index < 0)
        {
            throw new ArgumentException("The result has no column " + name, "name");
        }
        return index;
    }

    private static Type GetColumnType(string declared)
    {
        // Prefix checks on the upper-cased type: DATETIME gives DateTime, INTEGER gives int,
        // NUMERIC(10,2) gives decimal, and an unmatched type such as VARCHAR stays text.
        if (declared.StartsWith("DATE"))
        {
            return typeof(DateTime);
        }
        if (declared.StartsWith("INT"))
        {
            return typeof(int);
        }
        if (declared.StartsWith("DECIMAL") || declared.StartsWith("NUMERIC") || declared.StartsWith("REAL"))
        {
            return typeof(decimal);
        }
        if (declared.StartsWith("BOOL"))
        {
            return typeof(bool);
        }
        return typeof(string);
    }

    private static object GetValue(FieldValue value, Type type)
    {
        if (type == typeof(DateTime))
        {
            return value.GetDate();
        }
        if (type == typeof(int))
        {
            return value.GetInt();
        }
        if (type == typeof(decimal))
        {
            return value.GetDecimal();
        }
        if (type == typeof(bool))
        {
            return value.GetInt() != 0;
        }
        return value.GetText();
    }
}
