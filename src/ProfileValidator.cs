using System;

/// <summary>
/// Checks a profile against the engine.
/// </summary>
internal sealed class ProfileValidator
{
    public ProfileValidator(string folder, string database, RemoteDataChannel channel, string name, string path)
    {
        throw new NotImplementedException("screens");
    }

    public bool bhx()
    {
        throw new NotImplementedException("screens");
    }

    public string oj()
    {
        throw new NotImplementedException("screens");
    }
}
