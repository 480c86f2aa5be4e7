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

    public BinaryRecordWriter afp(string name, bool flag)
    {
        return new BinaryRecordWriter(loader, null, null, name, flag);
    }

    /// <summary>
    /// Reads the text that a sent call gave back.
    /// </summary>
    public ValueResult afp(BinaryRecordWriter writer)
    {
        return new ValueResult(writer.bng());
    }

    /// <summary>
    /// The rows of the table that pass the filters, sorted and summed as the parameters ask, from
    /// offset on and at most count of them (all for -1).
    /// </summary>
    public QueryResult afp(string table, QueryOptions options, FilterSet filters, QueryParameters parameters, int offset, int count)
    {
        BinaryRecordWriter writer = afp("Query", false);
        writer.aod(table);
        writer.aod((options ?? new QueryOptions()).GetColumns());
        (filters ?? new FilterSet()).Write(writer);
        (parameters ?? new QueryParameters()).Write(writer);
        writer.aod(offset);
        writer.aod(count);
        writer.bnt();
        return new QueryResult(writer);
    }

    /// <summary>
    /// Whether a row of the table passes the filters.
    /// </summary>
    public bool afp(string table, FilterSet filters)
    {
        BinaryRecordWriter writer = afp("Exists", false);
        writer.aod(table);
        filters.Write(writer);
        writer.bnt();
        return writer.bnb() != 0;
    }

    /// <summary>
    /// Writes the entries into every row that passes the filters, and gives their count.
    /// </summary>
    public int afp(string table, EntryList entries, FilterSet filters)
    {
        BinaryRecordWriter writer = afp("Update", false);
        writer.aod(table);
        WriteEntries(writer, entries);
        filters.Write(writer);
        writer.bnt();
        return writer.bnb();
    }

    /// <summary>
    /// Adds one row of the entries.
    /// </summary>
    public void afp(string table, EntryList entries)
    {
        BinaryRecordWriter writer = afp("Insert", false);
        writer.aod(table);
        WriteEntries(writer, entries);
        writer.bnt();
    }

    /// <summary>
    /// The user that the engine works for: the first of its users.
    /// </summary>
    internal EngineUser bie()
    {
        QueryResult users = afp("Uzivatele", null, null, null, 0, 1);
        EngineUser user = new EngineUser();
        if (users.azo())
        {
            user.azy = users.azo("Id").blm();
            user.azz = users.azo("Login").blp();
        }
        return user;
    }

    private static void WriteEntries(BinaryRecordWriter writer, EntryList entries)
    {
        writer.aod(entries.Count);
        foreach (FieldEntry entry in entries)
        {
            writer.aod(entry.Name);
            entry.Value.Write(writer);
        }
    }
}
