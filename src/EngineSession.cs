using System;

/// <summary>
/// The session on the accounting engine that AppContext.bri() gives: its channels, the current
/// period and the engine's settings.
/// </summary>
internal sealed class EngineSession
{
    public RemoteDataChannel bsn()
    {
        throw new NotImplementedException("start");
    }

    public ConnectionInfo bsm()
    {
        throw new NotImplementedException("start");
    }

    public TimeSlot bsp()
    {
        throw new NotImplementedException("start");
    }

    public int bsk()
    {
        throw new NotImplementedException("start");
    }

    public bool bsr()
    {
        throw new NotImplementedException("start");
    }

    public bool bsj()
    {
        throw new NotImplementedException("start");
    }

    public string beo()
    {
        throw new NotImplementedException("start");
    }

    public string bek()
    {
        throw new NotImplementedException("start");
    }

    public string bej()
    {
        throw new NotImplementedException("start");
    }

    public string beg()
    {
        throw new NotImplementedException("start");
    }

    public void bss()
    {
        throw new NotImplementedException("start");
    }

    public void bsq()
    {
        throw new NotImplementedException("start");
    }
}
