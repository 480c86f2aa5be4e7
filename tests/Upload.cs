/*
 * Starts a Python upload server as a child process on a free loopback port, with a temp folder to
 * write joined uploads to, and waits until it accepts connections. Tests then read Url and Folder,
 * and Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Starts the upload service's stand-in (stubs/upload/server.py) on a free port of this machine,
/// writing joined uploads to a folder of its own.
/// </summary>
internal sealed class Upload : IDisposable
{
    private readonly Process server;
    /// <summary>
    /// A fresh path for each instance; the server script is given it and writes the joined file
    /// there.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    public readonly int Port;

    public Upload()
    {
        // Port 0 lets the system pick a free port; the probe releases it before the server binds
        // it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The script sits in upload/server.py, two levels above the engine ini file.
        string script = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Engine.IniPath())), "upload", "server.py");
        server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" {1} \"{2}\"", script, Port, Folder)) { UseShellExecute = false });
        // Polls up to 100 times, 100 ms apart, about ten seconds in all; the first successful
        // connection returns.
        for (int tries = 0; tries < 100; tries++)
        {
            try
            {
                using (new TcpClient("127.0.0.1", Port))
                {
                    return;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        throw new InvalidOperationException("The upload stand-in did not start.");
    }

    public string Url
    {
        get { return string.Format("http://127.0.0.1:{0}/upload", Port); }
    }

    public void Dispose()
    {
        // Waiting for the exit means the process is gone before the next test starts another one.
        server.Kill();
        server.WaitForExit();
    }
}
