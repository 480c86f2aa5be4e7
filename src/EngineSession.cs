using System;
using selvario.Properties;

/// <summary>
/// The session on the accounting engine that AppContext.GetEngineSession() gives: its channels, the
/// current period, and what the reports take from the settings.
/// </summary>
internal sealed class EngineSession
{
    private readonly Settings settings;
    private readonly string iniPath;
    private LibraryLoader loader;
    private RemoteDataChannel channel;
    private ConnectionInfo connection;

    public EngineSession(Settings settings, string iniPath)
    {
        this.settings = settings;
        this.iniPath = iniPath;
    }

    /// <summary>
    /// Begins the session: loads the engine that the INI file names, unless it is loaded.
    /// </summary>
    public void Open()
    {
        if (loader != null)
        {
            return;
        }
        LibraryLoader library = new LibraryLoader();
        if (!library.Load(iniPath))
        {
            throw new InvalidOperationException("The engine named in " + iniPath + " could not be loaded.");
        }
        loader = library;
        channel = new RemoteDataChannel();
        channel.SetLoader(loader);
        connection = new ConnectionInfo();
        connection.SetLoader(loader);
    }

    /// <summary>
    /// Ends the session and frees the engine's library.
    /// </summary>
    public void Close()
    {
        if (loader != null)
        {
            loader.Free();
            loader = null;
        }
    }

    public RemoteDataChannel GetChannel()
    {
        Open();
        return channel;
    }

    public ConnectionInfo GetConnection()
    {
        Open();
        return connection;
    }

    /// <summary>
    /// The engine's period that holds today, or null.
    /// </summary>
    public TimeSlot GetCurrentPeriod()
    {
        DateTime today = DateTime.Now.Date;
        foreach (TimeSlot slot in GetChannel().ReadRecords())
        {
            if (slot.Start <= today && today <= slot.End)
            {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// Whether the engine can be reached.
    /// </summary>
    public bool CanConnect()
    {
        try
        {
            Open();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// How many digits an account number has beyond its three-digit group.
    /// </summary>
    public int GetAccountLength()
    {
        return settings.AccountLength;
    }

    /// <summary>
    /// Whether an account number is padded with zeros in its middle rather than at its end.
    /// </summary>
    public bool GetZerosInMiddle()
    {
        return settings.ZerosInMiddle;
    }

    /// <summary>
    /// The home currency, for documents that name none.
    /// </summary>
    public string GetCurrency()
    {
        return settings.Currency;
    }

    /// <summary>
    /// The desk whose documents the document report lists.
    /// </summary>
    public string GetDesk()
    {
        return settings.Desk;
    }

    /// <summary>
    /// The engine's database, as its path.
    /// </summary>
    public string GetDatabasePath()
    {
        Open();
        return loader.GetDatabase();
    }

    /// <summary>
    /// The engine's database, as its name.
    /// </summary>
    public string GetDatabaseName()
    {
        return System.IO.Path.GetFileNameWithoutExtension(GetDatabasePath());
    }
}
