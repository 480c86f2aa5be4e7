using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using selvario.Properties;

/// <summary>
/// The program's start. With no argument it runs the sync and exits 0 when the report was
/// uploaded, 1 when not. With the name of a screen (profile, about, main, tabs, report) it opens
/// that screen instead.
/// </summary>
internal static class Program
{
    [STAThread]
    private static int Main(string[] args)
    {
        Application.EnableVisualStyles();
        AppContext context = new AppContext(Settings.GetDefault());
        if (args.Length == 0)
        {
            return RunSync(context) ? 0 : 1;
        }
        Form screen = OpenScreen(context, Settings.GetDefault(), args[0]);
        if (screen == null)
        {
            context.GetLogger().Error("No screen is named " + args[0]);
            return 1;
        }
        screen.ShowDialog();
        return 0;
    }

    internal static Form OpenScreen(AppContext context, Settings settings, string name)
    {
        switch (name)
        {
            case "profile":
                ProfileDialog profile = new ProfileDialog();
                profile.SetProfile(new UserProfile(context));
                return profile;
            case "about":
                selvario.InfoDialog about = new selvario.InfoDialog();
                about.SetSession(new AppSession(settings));
                return about;
            case "main":
                return new MainForm();
            case "tabs":
                return new selvario.TabHostForm();
            case "report":
                return new ReportForm();
            default:
                return null;
        }
    }

    /// <summary>
    /// Runs the sync on a worker thread while this thread, which shows the loader, keeps it
    /// responsive, so that its link can ask the run to stop.
    /// </summary>
    internal static bool RunSync(AppContext context)
    {
        StatusForm loader = context.GetLoader();
        loader.LinkVisible(true);
        loader.Show();
        SyncJob job = new SyncJob(context, loader.InfoLabel());
        Task<bool> run = Task.Run(() => job.RunSyncAsync());
        run.ContinueWith(done => loader.BeginInvoke(new Action(Application.ExitThread)));
        Application.Run();
        try
        {
            return run.Result;
        }
        catch (AggregateException e)
        {
            context.GetLogger().Error(e.InnerException.ToString());
            return false;
        }
    }
}
