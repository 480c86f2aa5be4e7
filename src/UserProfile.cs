using System;

/// <summary>
/// The profile that ProfileDialog edits.
/// </summary>
internal sealed class UserProfile
{
    public AppContext ua()
    {
        throw new NotImplementedException("screens");
    }

    public void ua(int userId)
    {
        throw new NotImplementedException("screens");
    }

    public void ua(string database)
    {
        throw new NotImplementedException("screens");
    }

    public void ub(string login)
    {
        throw new NotImplementedException("screens");
    }

    public string uc()
    {
        throw new NotImplementedException("screens");
    }

    public void uc(string name)
    {
        throw new NotImplementedException("screens");
    }

    public string ud()
    {
        throw new NotImplementedException("screens");
    }

    public bool bjv()
    {
        throw new NotImplementedException("screens");
    }
}
