using System.Windows.Forms;
using selvario.Properties;

/// <summary>
/// The product's name and version, and the two options of the about dialog, which brt() saves
/// with the user's settings.
/// </summary>
internal sealed class AppSession
{
    private readonly Settings settings;

    public AppSession(Settings settings)
    {
        this.settings = settings;
    }

    public string bdh()
    {
        return Application.ProductName;
    }

    public string bdg()
    {
        return Application.ProductVersion;
    }

    public bool brp()
    {
        return settings.FirstOption;
    }

    public bool brs()
    {
        return settings.SecondOption;
    }

    public void bcw(bool value)
    {
        settings.FirstOption = value;
    }

    public void bcx(bool value)
    {
        settings.SecondOption = value;
    }

    public void brt()
    {
        settings.Save();
    }
}
