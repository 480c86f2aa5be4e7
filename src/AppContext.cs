using System;

/// <summary>
/// What a run shares: the settings, the log, the loader, the engine session and the stop request.
/// Declared in the global namespace, where it wins over System.AppContext.
/// </summary>
internal sealed class AppContext
{
    public AppLogger get_Logger()
    {
        throw new NotImplementedException("start");
    }

    public StatusForm get_Loader()
    {
        throw new NotImplementedException("start");
    }

    public AppData get_Data()
    {
        throw new NotImplementedException("start");
    }

    public AppSecurity get_Security()
    {
        throw new NotImplementedException("start");
    }

    public bool get_SaveDebugFile()
    {
        throw new NotImplementedException("start");
    }

    public string get_DebugFolder()
    {
        throw new NotImplementedException("start");
    }

    public bool get_IsCancelDownLoad()
    {
        throw new NotImplementedException("start");
    }

    public bool brv()
    {
        throw new NotImplementedException("start");
    }

    public void bcz(bool value)
    {
        throw new NotImplementedException("start");
    }

    public void bcw(string message, bool flag)
    {
        throw new NotImplementedException("start");
    }

    public void bse(string message, bool flag)
    {
        throw new NotImplementedException("start");
    }

    public string brd()
    {
        throw new NotImplementedException("start");
    }

    public EngineSession bri()
    {
        throw new NotImplementedException("start");
    }
}
