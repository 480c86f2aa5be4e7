using System;
using System.IO;
using System.Windows.Forms;
using selvario.Properties;

/// <summary>
/// What a run shares: the settings, the log, the loader, the engine session and the stop request.
/// Declared in the global namespace, where it wins over System.AppContext.
/// </summary>
internal sealed class AppContext
{
    private readonly Settings settings;
    private readonly AppLogger logger;
    private readonly AppData data;
    private readonly AppSecurity security;
    private StatusForm loader;
    private EngineSession session;
    private bool cancelDownload;

    public AppContext(Settings settings)
    {
        this.settings = settings;
        logger = new AppLogger(GetPath(settings.LogFile));
        data = new AppData(GetPath(settings.OrganisationSettings), settings.Token);
        security = new AppSecurity(settings.Key);
    }

    public AppLogger GetLogger()
    {
        return logger;
    }

    public StatusForm GetLoader()
    {
        if (loader == null)
        {
            loader = new StatusForm(this);
        }
        return loader;
    }

    public AppData GetData()
    {
        return data;
    }

    public AppSecurity GetSecurity()
    {
        return security;
    }

    public string GetUploadUrl()
    {
        return settings.UploadUrl;
    }

    public bool GetSaveDebugFile()
    {
        return settings.SaveDebugFile;
    }

    public string GetDebugFolder()
    {
        return GetPath(settings.DebugFolder);
    }

    /// <summary>
    /// Whether the user asked the run to stop.
    /// </summary>
    public bool GetIsCancelDownload()
    {
        return cancelDownload;
    }

    public void SetIsCancelDownload(bool value)
    {
        cancelDownload = value;
    }

    /// <summary>
    /// An error for the user: logged and shown.
    /// </summary>
    public void ShowError(string message, bool flag)
    {
        logger.Error(message);
        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// A warning for the user: logged and shown.
    /// </summary>
    public void ShowWarning(string message, bool flag)
    {
        logger.Error(message);
        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// The program's folder, ending with a separator.
    /// </summary>
    public string GetProgramFolder()
    {
        return AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>
    /// The session on the engine, opened on first use.
    /// </summary>
    public EngineSession GetEngineSession()
    {
        if (session == null)
        {
            session = new EngineSession(settings, GetPath(settings.EngineIni));
        }
        return session;
    }

    private string GetPath(string path)
    {
        return Path.Combine(GetProgramFolder(), path);
    }
}
