using System.IO;

/// <summary>
/// The profile that ProfileDialog edits: the name, and the engine's user and database that it was
/// checked against. Save() keeps it, encrypted, in the program's folder, where the next start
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
        path = Path.Combine(context.GetProgramFolder(), "profile.dat");
        string kept;
        if (CryptoUtil.TryReadEncryptedFile(path, out kept))
        {
            name = kept.Split('\n')[0];
        }
    }

    public AppContext GetContext()
    {
        return context;
    }

    public void SetUserId(int userId)
    {
        this.userId = userId;
    }

    public void SetDatabase(string database)
    {
        this.database = database;
    }

    public void SetLogin(string login)
    {
        this.login = login;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Why the profile could not be kept.
    /// </summary>
    public string GetMessage()
    {
        return message;
    }

    public bool Save()
    {
        if (!CryptoUtil.TryWriteEncryptedFile(path, string.Join("\n", name, database, login, userId)))
        {
            message = "Profil se nepodařilo uložit do " + path;
            return false;
        }
        return true;
    }
}
