using System.Windows.Forms;
using selvario.Properties;

/// <summary>
/// The product's name and version, and the two options of the about dialog, which Save() saves
/// with the user's settings.
/// </summary>
internal sealed class AppSession
{
    private readonly Settings settings;

    public AppSession(Settings settings)
    {
        this.settings = settings;
    }

    public string GetProductName()
    {
        return Application.ProductName;
    }

    public string GetProductVersion()
    {
        return Application.ProductVersion;
    }

    public bool GetFirstOption()
    {
        return settings.FirstOption;
    }

    public bool GetSecondOption()
    {
        return settings.SecondOption;
    }

    public void SetFirstOption(bool value)
    {
        settings.FirstOption = value;
    }

    public void SetSecondOption(bool value)
    {
        settings.SecondOption = value;
    }

    public void Save()
    {
        settings.Save();
    }
}
