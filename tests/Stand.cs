/*
 * Gives each test its own temp directory and points both environment variables at files inside it,
 * so no settings or database file carries over between tests. Parallel runs are turned off because
 * these variables are shared by the whole process.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Points the server stand-in and the settings store at fresh files of the test's own.</summary>
public static class Stand
{
    public static string Fresh()
    {
        var dir = Path.Combine(Path.GetTempPath(), "accesssync-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("OEMCLIENT_DB", Path.Combine(dir, "oem.db"));
        Environment.SetEnvironmentVariable("ACCESSSYNC_SETTINGS", Path.Combine(dir, "settings.xml"));
        return dir;
    }

    /// <summary>
    /// Starts from a fresh directory, then returns a gateway already connected with fixed
    /// arguments.
    /// </summary>
    public static Bridges.OemGateway Connected()
    {
        Fresh();
        var gateway = new Bridges.OemGateway();
        gateway.Connect(1, "engineer", "localhost", 8025);
        return gateway;
    }
}
