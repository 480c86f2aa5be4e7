using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using selvario.Properties;

/// <summary>
/// The program's start. With no argument it runs the sync and exits 0 when the report was
/// uploaded, 1 when not.
/// </summary>
internal static class Program
{
    [STAThread]
    private static int Main(string[] args)
    {
        Application.EnableVisualStyles();
        AppContext context = new AppContext(Settings.GetDefault());
        return RunSync(context) ? 0 : 1;
    }

    /// <summary>
    /// Runs the sync on a worker thread while this thread, which shows the loader, keeps it
    /// responsive, so that its link can ask the run to stop.
    /// </summary>
    internal static bool RunSync(AppContext context)
    {
        StatusForm loader = context.get_Loader();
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
            context.get_Logger().error(e.InnerException.ToString());
            return false;
        }
    }
}
