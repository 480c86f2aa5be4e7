using System;

/// <summary>
/// Checks a profile against the engine: the engine must answer for the named table of its
/// database.
/// </summary>
internal sealed class ProfileValidator
{
    private readonly string database;
    private readonly RemoteDataChannel channel;
    private readonly string name;
    private string message;

    public ProfileValidator(string folder, string database, RemoteDataChannel channel, string name, string path)
    {
        this.database = database;
        this.channel = channel;
        this.name = name;
    }

    public bool Validate()
    {
        try
        {
            QueryExecutor.Query(channel, name, null, null, null, 0, 1);
            return true;
        }
        catch (InvalidOperationException e)
        {
            message = string.Format("{0} ({1}): {2}", name, database, e.Message);
            return false;
        }
    }

    /// <summary>
    /// Why the check failed.
    /// </summary>
    public string GetMessage()
    {
        return message;
    }
}
