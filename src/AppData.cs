using System;

/// <summary>
/// The organisation that a run works for: the source of its settings and its upload token.
/// </summary>
internal sealed class AppData
{
    public string getOrgID()
    {
        throw new NotImplementedException("start");
    }

    public string getToken()
    {
        throw new NotImplementedException("start");
    }
}
