using System;

/// <summary>
/// The key that the uploaded document is encrypted with.
/// </summary>
internal sealed class AppSecurity
{
    public string get_Key()
    {
        throw new NotImplementedException("start");
    }
}
