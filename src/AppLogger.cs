using System;
using System.IO;

/// <summary>
/// The run's log: each line, with its time, goes to the log file and to the error output.
/// </summary>
internal sealed class AppLogger
{
    private readonly string path;

    public AppLogger(string path)
    {
        this.path = path;
    }

    public void Error(string message)
    {
        string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message);
        Console.Error.WriteLine(line);
        File.AppendAllText(path, line + Environment.NewLine);
    }
}
