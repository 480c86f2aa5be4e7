using System;

/// <summary>
/// The product's name and version and the two options of the about dialog.
/// </summary>
internal sealed class AppSession
{
    public AppSession ayo()
    {
        throw new NotImplementedException("screens");
    }

    public string bdh()
    {
        throw new NotImplementedException("screens");
    }

    public string bdg()
    {
        throw new NotImplementedException("screens");
    }

    public bool brp()
    {
        throw new NotImplementedException("screens");
    }

    public bool brs()
    {
        throw new NotImplementedException("screens");
    }

    public void bcw(bool value)
    {
        throw new NotImplementedException("screens");
    }

    public void bcx(bool value)
    {
        throw new NotImplementedException("screens");
    }

    public void brt()
    {
        throw new NotImplementedException("screens");
    }
}
