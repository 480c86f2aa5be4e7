/*
 * Finds the engine's configuration by walking up from the test binaries' folder, then hands the
 * loaded library to a new connection of any ConnectionInfo type. The assembly attribute turns off
 * parallel test runs, so tests that use the engine's data never run at the same time.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Connects the program's data layer to the engine's stand-in (stubs/engine), freshly seeded.
/// </summary>
internal static class Engine
{
    public static string IniPath()
    {
        DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        // Climbs to parent folders until the ini file appears. If no folder has it, Parent becomes
        // null and the next check throws.
        while (!File.Exists(Path.Combine(folder.FullName, "stubs", "engine", "engine.ini")))
        {
            folder = folder.Parent;
        }
        return Path.Combine(folder.FullName, "stubs", "engine", "engine.ini");
    }

    public static T Connect<T>() where T : ConnectionInfo, new()
    {
        LibraryLoader loader = new LibraryLoader();
        Assert.True(loader.Load(IniPath()));
        T connection = new T();
        connection.SetLoader(loader);
        return connection;
    }
}
