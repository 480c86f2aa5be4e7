/// <summary>
/// The key that the uploaded document is encrypted with.
/// </summary>
internal sealed class AppSecurity
{
    private readonly string key;

    public AppSecurity(string key)
    {
        this.key = key;
    }

    public string GetKey()
    {
        return key;
    }
}
