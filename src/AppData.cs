/// <summary>
/// The organisation that a run works for: the source of its settings and its upload token.
/// </summary>
internal sealed class AppData
{
    private readonly string orgID;
    private readonly string token;

    public AppData(string orgID, string token)
    {
        this.orgID = orgID;
        this.token = token;
    }

    public string GetOrgID()
    {
        return orgID;
    }

    public string GetToken()
    {
        return token;
    }
}
