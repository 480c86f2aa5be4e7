/// <summary>
/// A connection to the accounting engine through its loaded library: frames calls, and runs
/// queries, existence checks, updates and inserts on the engine's tables.
/// </summary>
public class ConnectionInfo
{
    private LibraryLoader loader;

    public LibraryLoader GetLoader()
    {
        return loader;
    }

    public void SetLoader(LibraryLoader value)
    {
        loader = value;
    }

    public BinaryRecordWriter CreateCall(string name, bool flag)
    {
        return new BinaryRecordWriter(loader, null, null, name, flag);
    }

    /// <summary>
    /// Reads the text that a sent call gave back.
    /// </summary>
    public ValueResult ReadResult(BinaryRecordWriter writer)
    {
        return new ValueResult(writer.ReadString());
    }

    /// <summary>
    /// The rows of the table that pass the filters, sorted and summed as the parameters ask, from
    /// offset on and at most count of them (all for -1).
    /// </summary>
    public QueryResult Query(string table, QueryOptions options, FilterSet filters, QueryParameters parameters, int offset, int count)
    {
        BinaryRecordWriter writer = CreateCall("Query", false);
        writer.Write(table);
        writer.Write((options ?? new QueryOptions()).GetColumns());
        (filters ?? new FilterSet()).Write(writer);
        (parameters ?? new QueryParameters()).Write(writer);
        writer.Write(offset);
        writer.Write(count);
        writer.Send();
        return new QueryResult(writer);
    }

    /// <summary>
    /// Whether a row of the table passes the filters.
    /// </summary>
    public bool Exists(string table, FilterSet filters)
    {
        BinaryRecordWriter writer = CreateCall("Exists", false);
        writer.Write(table);
        filters.Write(writer);
        writer.Send();
        return writer.ReadInt32() != 0;
    }

    /// <summary>
    /// Writes the entries into every row that passes the filters, and gives their count.
    /// </summary>
    public int Update(string table, EntryList entries, FilterSet filters)
    {
        BinaryRecordWriter writer = CreateCall("Update", false);
        writer.Write(table);
        WriteEntries(writer, entries);
        filters.Write(writer);
        writer.Send();
        return writer.ReadInt32();
    }

    /// <summary>
    /// Adds one row of the entries.
    /// </summary>
    public void Insert(string table, EntryList entries)
    {
        BinaryRecordWriter writer = CreateCall("Insert", false);
        writer.Write(table);
        WriteEntries(writer, entries);
        writer.Send();
    }

    /// <summary>
    /// The user that the engine works for: the first of its users.
    /// </summary>
    internal EngineUser GetUser()
    {
        QueryResult users = Query("Uzivatele", null, null, null, 0, 1);
        EngineUser user = new EngineUser();
        if (users.Read())
        {
            user.Id = users.GetField("Id").GetInt();
            user.Login = users.GetField("Login").GetText();
        }
        return user;
    }

    private static void WriteEntries(BinaryRecordWriter writer, EntryList entries)
    {
        writer.Write(entries.Count);
        foreach (FieldEntry entry in entries)
        {
            writer.Write(entry.Name);
            entry.Value.Write(writer);
        }
    }
}
