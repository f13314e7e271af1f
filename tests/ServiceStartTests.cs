/*
 * Checks that the sync logic starts, keeps running until stopped and then leaves new inbox files
 * alone, and that the service executable, started in console mode under mono, exits cleanly on
 * SIGTERM. Both tests first call ValidSettings, which writes a saved, valid settings file with an
 * inbox folder into the per-test directory from Stand.Fresh.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using App.Notifications;
using Xunit;

public class ServiceStartTests
{
    public static string ValidSettings(string dir)
    {
        var inbox = Path.Combine(dir, "in");
        Directory.CreateDirectory(inbox);
        var settings = new ServerSettings();
        settings.SetSetting(Globals.SettingsStoreBase.PasswordKey, Globals.TextCodec.Encode("engineer", true));
        settings.SetSetting("local_csv_folder", inbox);
        settings.SetSetting("csv_has_header_line", "True");
        // The settings are marked valid before Save, so the saved file holds the valid flag.
        settings.SetValid(true);
        settings.Save();
        return inbox;
    }

    [Fact]
    public void StartsWatchingAndStopsCleanly()
    {
        var inbox = ValidSettings(Stand.Fresh());
        var logic = new SyncLogic();
        Assert.True(logic.Start());
        Assert.True(logic.Continue());

        logic.Stop();
        Assert.False(logic.Continue());
        // The watcher is off: a file dropped after the stop is left as it is.
        File.WriteAllText(Path.Combine(inbox, "late.csv"), "Key;Name\n1;Ann\n");
        // The pause gives any live watcher time to take the file, so its still being there shows
        // nothing picked it up.
        Thread.Sleep(1500);
        Assert.Equal(new[] { "late.csv" }, Directory.GetFiles(inbox).Select(Path.GetFileName));
    }

    [Fact]
    public void WithoutATerminalSigtermStopsTheProgramCleanly()
    {
        ValidSettings(Stand.Fresh());
        // The path is quoted so a base directory containing spaces stays a single argument.
        var program = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyncService.exe") + "\" -console")
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
        };
        using (var service = System.Diagnostics.Process.Start(program))
        {
            string line;
            // Output is read until the foreground banner appears, so the signal is sent only once
            // the program is running; the loop also ends if output closes first.
            while ((line = service.StandardOutput.ReadLine()) != null && !line.Contains("runs in the foreground"))
            {
            }
            System.Diagnostics.Process.Start("kill", "-TERM " + service.Id).WaitForExit();
            // ReadToEnd returns only when the process closes its output, which gathers all
            // shutdown messages.
            string rest = service.StandardOutput.ReadToEnd();
            Assert.True(service.WaitForExit(30000));
            Assert.Contains("Worker thread finished", rest);
        }
    }
}
