/*
 * Runs the sync service logic end to end against a local folder and a fake SMTP listener, checking
 * mailed reports, log lines and renamed files. Settings writes a full settings store before each
 * SyncLogic is built. log4net output is captured by a MemoryAppender on the root logger, so tests
 * can wait for a given line. Files are dropped into the inbox or share, and WaitFor polls until
 * the service renames them or logs the expected text, after which the logic is stopped. The last
 * test drives SharedFolderSync directly and stops it from inside its own file-ready callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using App.Notifications;
using Globals;
using log4net.Appender;
using log4net.Config;
using Net2SrvBase;
using Xunit;

public class ServiceReportTests
{
    /// <summary>
    /// Row 1's first name is long enough that the mail test expects a FirstName truncation notice.
    /// Row 2 is the user Bob Jones that the tests look for.
    /// </summary>
    private const string Csv = "Key;First;Last;PIN\n1;Annabelle-Maria-Theresa-Josephine-Alexandra-Wilhelmina;Smith;1234\n2;Bob;Jones;12x\n";

    /// <summary>Valid settings for Csv's columns, mail to 127.0.0.1:25, then the given key/value pairs.</summary>
    private static string Settings(string dir, params string[] pairs)
    {
        var inbox = ServiceStartTests.ValidSettings(dir);
        var settings = new ServerSettings();
        // The caller's pairs are appended after the defaults, so a pair that repeats a default
        // key, such as the mail-enabled key set to False, is set after it. The array must have an
        // even length, because the loop reads each key together with the value after it.
        var all = new[] { "key_column_name_0", "Key", "user_field_column_name_0", "First|FirstName", "user_field_column_name_1", "Last|Surname",
            "user_field_column_name_2", "PIN|PIN", "default_department_name", "Staff", "mail_report_hour", "-1",
            SettingsStoreBase.MailEnabledKey, "True", SettingsStoreBase.MailHostKey, "127.0.0.1", SettingsStoreBase.MailPortKey, "25",
            SettingsStoreBase.MailFromKey, "sync@example.test", SettingsStoreBase.MailToKey, "ops@example.test" }.Concat(pairs).ToArray();
        for (int i = 0; i < all.Length; i += 2)
        {
            settings.SetSetting(all[i], all[i + 1]);
        }
        settings.Save();
        return inbox;
    }

    private static void WaitFor(Func<bool> done, int milliseconds)
    {
        // Polls every 100 ms until done holds or the time runs out. It never fails by itself, so
        // callers assert afterwards.
        for (var until = DateTime.Now.AddMilliseconds(milliseconds); !done() && DateTime.Now < until;)
        {
            Thread.Sleep(100);
        }
    }

    private static List<string> Lines(MemoryAppender log)
    {
        // RenderedMessage is the formatted text, so the tests match on substrings of the final
        // message.
        return log.GetEvents().Select(e => e.RenderedMessage).ToList();
    }

    [Fact]
    public void MailsTheSelectedKindsAtStopAndAFailedStartAndNothingWithMailOff()
    {
        using (var smtp = new Smtp())
        {
            // Activity, error and modification reports are on and warnings are off. The single
            // mail at stop must therefore list the added user and the truncation but contain no
            // Warning line.
            var inbox = Settings(Stand.Fresh(), "send_activity_report", "True", "send_error_report", "True",
                "send_warning_report", "False", "mail_on_any_modification", "True");
            var logic = new SyncLogic();
            Assert.True(logic.Start());
            File.WriteAllText(Path.Combine(inbox, "users.csv"), Csv);
            // The wait ends once users.csv has been renamed to users.processed, or after 5 s.
            WaitFor(() => File.Exists(Path.Combine(inbox, "users.processed")), 5000);
            logic.Stop();

            // Single requires that the import and the stop together produced exactly one mail.
            var mail = smtp.Mails.Single();
            Assert.Contains("Subject: CSV sync service stopped", mail);
            Assert.Contains("Added user 'Bob Jones'", mail);
            Assert.Contains("FirstName is truncated", mail);
            Assert.Contains("Import ended:", mail);
            Assert.DoesNotContain("Warning:", mail);

            var settings = new ServerSettings();
            // With the stored settings marked invalid, the next start must fail, log a Fatal
            // not-valid line and mail a failed-start report.
            settings.SetValid(false);
            settings.Save();
            var log = new MemoryAppender();
            BasicConfigurator.Configure(log);
            Assert.False(new SyncLogic().Start());
            Assert.Contains(log.GetEvents(), e => e.Level == log4net.Core.Level.Fatal && e.RenderedMessage.Contains("not valid"));
            Assert.Contains("Subject: CSV sync service failed to start", smtp.Mails.Last());
            // With reporting off, another failed start must send nothing, so the count stays at
            // the two earlier mails.
            settings.SetReportingEnabled(false);
            settings.Save();
            Assert.False(new SyncLogic().Start());
            Assert.Equal(2, smtp.Mails.Count);
        }
    }

    [Fact]
    public void SkipsFilesWhileDisconnectedAndResumesAfterThePoll()
    {
        var inbox = Settings(Stand.Fresh(), SettingsStoreBase.MailEnabledKey, "False");
        var log = new MemoryAppender();
        BasicConfigurator.Configure(log);
        var logic = new SyncLogic();
        Assert.True(logic.Start());
        // The gateway and its client are private fields reached by reflection. After
        // RaiseDisconnected is invoked, the gateway must report not connected and a.csv must be
        // skipped.
        var gateway = (Bridges.OemGateway)typeof(BaseLogic<ServerSettings>).GetField("m_net2XS", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logic);
        var client = typeof(Bridges.OemGateway).GetField("oemClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gateway);
        try
        {
            client.GetType().GetMethod("RaiseDisconnected").Invoke(client, null);
            File.WriteAllText(Path.Combine(inbox, "a.csv"), Csv);
            WaitFor(() => Lines(log).Any(l => l.Contains("a.csv' was not imported")), 5000);
            Assert.DoesNotContain(Lines(log), l => l.Contains("Added user"));
            Assert.False(gateway.IsConnected);

            // The 5 s poll signs in again; the next file is imported.
            WaitFor(() => gateway.IsConnected, 6000);
            File.WriteAllText(Path.Combine(inbox, "b.csv"), Csv);
            WaitFor(() => Lines(log).Any(l => l.Contains("Added user 'Bob Jones'")), 5000);
        }
        finally
        {
            logic.Stop();
        }
        // This is checked after Stop, so it fails here if the wait above timed out.
        Assert.Contains(Lines(log), l => l.Contains("Added user 'Bob Jones'"));
    }

    [Fact]
    public void ImportsTheNewestShareFileAtEachIntervalAndReportsAMissingShare()
    {
        var dir = Stand.Fresh();
        var share = Path.Combine(dir, "share");
        Directory.CreateDirectory(share);
        File.WriteAllText(Path.Combine(share, "old.csv"), "Key;First;Last;PIN\n9;Old;File;9999\n");
        // Backdating old.csv by an hour makes new.csv the newest file. The first check imports
        // new.csv and marks old.csv as skipped.
        File.SetLastWriteTime(Path.Combine(share, "old.csv"), DateTime.Now.AddHours(-1));
        File.WriteAllText(Path.Combine(share, "new.csv"), Csv);
        Settings(dir, SettingsStoreBase.MailEnabledKey, "False", "use_remote_folder", "True", "remote_csv_folder", share, "remote_user_name", "shareuser",
            "remote_user_password", TextCodec.Encode("sh4re", true), "remote_domain", "WORKGRP", "check_csv_file_interval", "1");
        var log = new MemoryAppender();
        BasicConfigurator.Configure(log);
        var logic = new SyncLogic();
        try
        {
            // The first check runs within the start.
            Assert.True(logic.Start());
            // The names are sorted, so the order GetFiles returns does not matter.
            Assert.Equal(new[] { "new.processed", "old.skipped" }, Directory.GetFiles(share).Select(Path.GetFileName).OrderBy(n => n));

            File.WriteAllText(Path.Combine(share, "next.csv"), "Key;First;Last;PIN\n3;Cy;Lee;5678\n");
            WaitFor(() => Lines(log).Any(l => l.Contains("Added user 'Cy Lee'")), 4000);
            Assert.True(File.Exists(Path.Combine(share, "next.processed")));

            // Deleting the share with its files makes the next check fail to open it. That failure
            // must be logged with the share path.
            Directory.Delete(share, true);
            WaitFor(() => Lines(log).Any(l => l.Contains("Cannot open the share")), 4000);
        }
        finally
        {
            logic.Stop();
        }
        Assert.Contains(Lines(log), l => l.Contains("Added user 'Bob Jones'"));
        // Old File's row was only in the skipped file, so it must never have been imported.
        Assert.DoesNotContain(Lines(log), l => l.Contains("Added user 'Old File'"));
        Assert.Contains(Lines(log), l => l.Contains("Cannot open the share " + share));
    }

    [Fact]
    public void AShareCheckStillTransferringWhenTheWatchStopsSchedulesNoNextCheck()
    {
        var share = Path.Combine(Stand.Fresh(), "share");
        Directory.CreateDirectory(share);
        File.WriteAllText(Path.Combine(share, "a.csv"), Csv);
        // The handler gets the share file and a copy. It stops watching and deletes the copy
        // before returning.
        var watcher = new SyncStrategies.SharedFolderSync(share, "shareuser", "", "", 0.2);
        // The stop comes while the first check hands its file over.
        watcher.SubscribeFileReady((sender, original, copy) => { watcher.StopWatching(); File.Delete(copy); });
        watcher.StartWatching();
        File.WriteAllText(Path.Combine(share, "b.csv"), Csv);
        Thread.Sleep(1500);
        // After 1.5 s, b.csv is still unrenamed even though it was written after the start.
        // Stopping inside the callback left no later check scheduled, while a.csv was still marked
        // processed.
        Assert.Equal(new[] { "a.processed", "b.csv" }, Directory.GetFiles(share).Select(Path.GetFileName).OrderBy(n => n));
    }

    /// <summary>SMTP listener on 127.0.0.1:25 (the Mailer sends to port 25 without TLS); keeps the text of each message.</summary>
    private class Smtp : IDisposable
    {
        public readonly List<string> Mails = new List<string>();
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 25);

        public Smtp()
        {
            listener.Start();
            // Accepts clients one at a time on a background thread. Stop in Dispose makes
            // AcceptTcpClient throw, and the catch ends the thread.
            new Thread(() => { try { while (true) Serve(listener.AcceptTcpClient()); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var reader = new StreamReader(client.GetStream());
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                writer.WriteLine("220 test");
                // Every command gets 250 ok, including the end of a message. QUIT ends the loop
                // and gets 221.
                for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT");)
                {
                    if (line == "DATA")
                    {
                        writer.WriteLine("354 go");
                        var data = new StringBuilder();
                        // Lines are read up to the lone dot and joined with \n. A line ending in a
                        // soft-break = therefore becomes =\n, which the replace below removes.
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            data.Append(line).Append('\n');
                        }
                        // Quoted-printable soft line breaks are joined again.
                        Mails.Add(data.ToString().Replace("=\n", ""));
                    }
                    writer.WriteLine("250 ok");
                }
                writer.WriteLine("221 bye");
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
