/*
 * Checks that ActivationGate refuses each stored activation state listed here, and that the
 * LogFiles, LogDeduplicator and MemoryDiagnostics helpers log what is expected. The first test
 * saves each case's settings to a SettingsFile before it builds the gate, so the gate reads them
 * when it is constructed. The second test compiles a small host program and runs it in a separate
 * AppDomain to get the log path. It then logs through the helpers in this domain and reads the
 * lines back from a MemoryAppender on the root logger.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using App.Mailing;
using Globals;
using Microsoft.CSharp;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Xunit;

public class ActivationAndLogTests
{
    [Fact]
    public void GateRefusesWhatNoKeyCanVerify()
    {
        var future = DateTime.Now.AddDays(30).ToString("s");
        // Each case pairs the status the gate must report with a flat array of setting keys and
        // values, which the loop below reads two at a time.
        var cases = new[]
        {
            // A fresh install, with no activation values at all, starts unlicensed.
            Tuple.Create(au.CK, new string[0]),
            Tuple.Create(au.CK, new[] { Bp.ActivationStatusKey, "CI", Bp.ExpiryKey, future }),
            Tuple.Create(au.CK, new[] { Bp.ActivationStatusKey, "Ci", Bp.GraceKey, "True", Bp.GraceUntilKey, future, Bp.GraceSignatureKey, "abc" }),
            // A stored status equal to the configured one ends the check early, still refused.
            Tuple.Create(au.CI, new[] { Bp.ActivationStatusKey, "CI", Bp.StoredStatusKey, "CI", Bp.ExpiryKey, future }),
        };
        foreach (var c in cases)
        {
            Stand.Fresh();
            var settings = new SettingsFile();
            // Steps by two over key, value pairs, so an array of odd length would read past its
            // end; an empty array saves a file with nothing set.
            for (var i = 0; i < c.Item2.Length; i += 2)
            {
                settings.Set(c.Item2[i], c.Item2[i + 1]);
            }
            settings.Save();
            var gate = new ActivationGate<Bp>(new Bp());
            Assert.False(gate.IsGranted);
            Assert.Equal(c.Item1, gate.Status);
        }
    }

    [Fact]
    public void LogHelpersFindThePathCollapseRepeatsAndLogMemory()
    {
        // LogFiles names the folder after the entry assembly, which the test host lacks: a small
        // program named like a Visual Studio host process runs it in a domain of its own.
        var dir = Stand.Fresh();
        var exe = Path.Combine(dir, "Sync.vshost.exe");
        var logFile = Path.Combine(dir, "run.log");
        var exportName = "accesssync-test-" + Guid.NewGuid().ToString("N");
        var bin = AppDomain.CurrentDomain.BaseDirectory;
        var source = @"public static class P { public static void Main(string[] a) {
            var file = new log4net.Appender.FileAppender { File = a[0], Layout = new log4net.Layout.SimpleLayout() };
            file.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(file);
            App.Mailing.LogFiles.ExportLogFileTo(a[1]);
            System.AppDomain.CurrentDomain.SetData(""path"", App.Mailing.LogFiles.GetLogFilePathFor(a[1])); } }";
        // The output is named Sync.vshost.exe, and the path assertion below expects Sync, without
        // the .vshost part, as the folder name.
        var built = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(
            new[] { Path.Combine(bin, "Bridges.dll"), Path.Combine(bin, "log4net.dll") }, exe) { GenerateExecutable = true }, source);
        Assert.Empty(built.Errors);
        var domain = AppDomain.CreateDomain("logfiles", null, new AppDomainSetup { ApplicationBase = bin });
        var memory = new MemoryAppender();
        var root = ((Hierarchy)LogManager.GetRepository()).Root;
        log4net.Config.BasicConfigurator.Configure(memory);
        try
        {
            domain.ExecuteAssembly(exe, new[] { logFile, exportName });
            var path = (string)domain.GetData("path");
            Assert.EndsWith(Path.Combine(exportName, "Sync", "Logs", LogFiles.LogFileName), path);
            // The file at the exported path must contain exactly the text of logFile.
            Assert.Equal(logFile, File.ReadAllText(path));

            LogDeduplicator.Reset();
            // Within one window the repeated message logs once and null logs nothing. After
            // CountAndReset, repeating user 7 at WARN stays silent, while the same text at ERROR
            // is logged, which gives the three lines asserted below.
            foreach (var message in new[] { "card 5 twice", "card 5 twice", null, "user 7 skipped", "card 5 twice" })
            {
                LogDeduplicator.LogOnce(message, RABBIT_MESSAGE_LEVEL.LOG_LEVEL_WARN);
            }
            LogDeduplicator.FlushLimit = 2;
            LogDeduplicator.CountAndReset();
            LogDeduplicator.LogOnce("user 7 skipped", RABBIT_MESSAGE_LEVEL.LOG_LEVEL_WARN);
            LogDeduplicator.CountAndReset();
            LogDeduplicator.LogOnce("user 7 skipped", RABBIT_MESSAGE_LEVEL.LOG_LEVEL_ERROR);
            MemoryDiagnostics.LogMemoryUsage("after import");

            var lines = memory.GetEvents().Where(e => e.LoggerName.StartsWith("App.Mailing.")).Select(e => e.Level + " " + e.RenderedMessage).ToList();
            Assert.Equal(new[] { "WARN card 5 twice", "WARN user 7 skipped", "ERROR user 7 skipped" }, lines.Where(l => !l.StartsWith("DEBUG")));
            Assert.Contains(lines, l => l.StartsWith("DEBUG mem: total=") && l.Contains(" when=after import resident=") && !l.Contains("resident=0 m"));
        }
        finally
        {
            AppDomain.Unload(domain);
            // FlushLimit is static, so it is set to 10 here whatever the test did to it.
            LogDeduplicator.FlushLimit = 10;
            root.RemoveAppender(memory);
            // The export folder sits under CommonApplicationData with the GUID-based name, so each
            // run removes only its own folder.
            var exported = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), exportName);
            if (Directory.Exists(exported))
            {
                Directory.Delete(exported, true);
            }
        }
    }
}
