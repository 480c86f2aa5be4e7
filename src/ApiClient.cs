using System;

/// <summary>
/// A sectioned settings document, read from a settings file, from its own text or new and empty.
/// </summary>
internal sealed class ApiClient
{
    public ApiClient(string source, bool flag)
    {
        throw new NotImplementedException("start");
    }

    public bool pp(string section, string key, bool defaultValue)
    {
        throw new NotImplementedException("start");
    }

    public int pp(string section, string key, int defaultValue)
    {
        throw new NotImplementedException("start");
    }

    public string pp(string section, string key, string defaultValue)
    {
        throw new NotImplementedException("start");
    }

    public int GetValue(string section, string key, int defaultValue)
    {
        throw new NotImplementedException("start");
    }

    public void SetValue(string section, string key, string value, bool flag)
    {
        throw new NotImplementedException("start");
    }

    public void Finish()
    {
        throw new NotImplementedException("start");
    }

    public string ToJson()
    {
        throw new NotImplementedException("start");
    }

    public void pq()
    {
        throw new NotImplementedException("start");
    }
}
