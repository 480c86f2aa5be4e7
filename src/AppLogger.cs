using System;

/// <summary>
/// The run's log.
/// </summary>
internal sealed class AppLogger
{
    public void error(string message)
    {
        throw new NotImplementedException("start");
    }
}
