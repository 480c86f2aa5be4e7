using System;
using selvario.Properties;

/// <summary>
/// The session on the accounting engine that AppContext.bri() gives: its channels, the current
/// period, and what the reports take from the settings.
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
    public void bss()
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
    public void bsq()
    {
        if (loader != null)
        {
            loader.Free();
            loader = null;
        }
    }

    public RemoteDataChannel bsn()
    {
        bss();
        return channel;
    }

    public ConnectionInfo bsm()
    {
        bss();
        return connection;
    }

    /// <summary>
    /// The engine's period that holds today, or null.
    /// </summary>
    public TimeSlot bsp()
    {
        DateTime today = DateTime.Now.Date;
        foreach (TimeSlot slot in bsn().ReadRecords())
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
    public bool bsj()
    {
        try
        {
            bss();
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
    public int bsk()
    {
        return settings.AccountLength;
    }

    /// <summary>
    /// Whether an account number is padded with zeros in its middle rather than at its end.
    /// </summary>
    public bool bsr()
    {
        return settings.ZerosInMiddle;
    }

    /// <summary>
    /// The home currency, for documents that name none.
    /// </summary>
    public string beo()
    {
        return settings.Currency;
    }

    /// <summary>
    /// The desk whose documents the document report lists.
    /// </summary>
    public string bek()
    {
        return settings.Desk;
    }

    /// <summary>
    /// The engine's database, as its path.
    /// </summary>
    public string bej()
    {
        bss();
        return loader.GetDatabase();
    }

    /// <summary>
    /// The engine's database, as its name.
    /// </summary>
    public string beg()
    {
        return System.IO.Path.GetFileNameWithoutExtension(bej());
    }
}
