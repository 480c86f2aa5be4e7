using System.IO;

/// <summary>
/// The profile that ProfileDialog edits: the name, and the engine's user and database that it was
/// checked against. bjv() keeps it, encrypted, in the program's folder, where the next start
/// finds it.
/// </summary>
internal sealed class UserProfile
{
    private readonly AppContext context;
    private readonly string path;
    private string name = string.Empty;
    private int userId;
    private string database;
    private string login;
    private string message;

    public UserProfile(AppContext context)
    {
        this.context = context;
        path = Path.Combine(context.brd(), "profile.dat");
        string kept;
        if (CryptoUtil.TryReadEncryptedFile(path, out kept))
        {
            name = kept.Split('\n')[0];
        }
    }

    public AppContext ua()
    {
        return context;
    }

    public void ua(int userId)
    {
        this.userId = userId;
    }

    public void ua(string database)
    {
        this.database = database;
    }

    public void ub(string login)
    {
        this.login = login;
    }

    public string uc()
    {
        return name;
    }

    public void uc(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Why the profile could not be kept.
    /// </summary>
    public string ud()
    {
        return message;
    }

    public bool bjv()
    {
        if (!CryptoUtil.TryWriteEncryptedFile(path, string.Join("\n", name, database, login, userId)))
        {
            message = "Profil se nepodařilo uložit do " + path;
            return false;
        }
        return true;
    }
}
