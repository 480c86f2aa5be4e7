/// <summary>
/// The user that a connection to the engine is logged in as: id and login name.
/// </summary>
internal sealed class EngineUser
{
    public int Id;
    public string Login;
}
