/*
 * Checks Mailer's sending against a local SMTP listener. Settings written to a fresh SettingsFile
 * decide host, port, sender, recipients, login and subject prefix, and each send is read back from
 * the listener's log of commands and messages. The test then covers inline pictures, throttled
 * repeats, a refused connection, address checks, mail switched off and parallel throttled sends.
 * SmtpListener accepts clients on a background thread, upgrades to TLS with a certificate built at
 * run time, and records AUTH and DATA under a lock so the test thread can read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using App.Mailing;
using Globals;
using Xunit;

public class MailTests
{
    [Fact]
    public void SendsConfiguredMailWithAttachmentsThrottlesAndFails()
    {
        var dir = Stand.Fresh();
        using (var smtp = new SmtpListener())
        {
            // The listener's certificate is self-signed, so validation is set to accept any
            // certificate; the setting is process-wide and is reset in finally.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            try
            {
                var settings = new SettingsFile();
                // The recipient list has a blank entry between separators, and the password is
                // stored encoded with TextCodec.
                foreach (var kv in new Dictionary<string, string> {
                    { SettingsStoreBase.MailEnabledKey, "True" }, { SettingsStoreBase.MailHostKey, "127.0.0.1" },
                    { SettingsStoreBase.MailPortKey, smtp.Port.ToString() }, { SettingsStoreBase.MailFromKey, "sync@example.test" },
                    { SettingsStoreBase.MailToKey, "ops@example.test; ;boss@example.test" }, { SettingsStoreBase.MailUserKey, "mailuser" },
                    { SettingsStoreBase.MailPasswordKey, TextCodec.Encode("s3cret", true) }, { SettingsStoreBase.MailSubjectPrefixKey, "[Sync] " } })
                {
                    settings.Set(kv.Key, kv.Value);
                }
                settings.Save();
                var builder = new MailBodyBuilder();
                var csv = Path.Combine(dir, "report.csv");
                File.WriteAllText(csv, "id,name\n1,Ann\n");

                Assert.True(Mailer.SendTo("Import report", builder.BuildTextDocument(new[] { "3 users added", "1 card <removed>" }, "Status")));
                // Three attachments: a file path, a data URI with a name and a base64 body, and a
                // data URI whose body is not base64.
                Assert.True(Mailer.SendToWithContent(null, "Files", builder.BuildHtmlDocument(new[] { "row 1 ok", "row 2 & 3 skipped" }), new List<string> {
                    csv, "data:text/plain;name=note.txt;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes("hello note")),
                    "data:text/plain;name=bad.txt;base64,@@not base64@@" }));
                var mails = smtp.Mails();
                Assert.Equal(2, mails.Count);
                // AUTH PLAIN decodes to NUL-separated parts, shown here with '|': an empty
                // authorisation id, then the user and password from settings.
                Assert.Contains("AUTH |mailuser|s3cret", smtp.Log);
                Assert.Contains("MAIL FROM:<sync@example.test>", smtp.Log);
                // Each of the two mails reaches the second recipient once, so the blank entry
                // added no recipient.
                Assert.Equal(2, smtp.Log.Count(l => l == "RCPT TO:<boss@example.test>"));
                Assert.Contains("Subject: [Sync] Import report", mails[0]);
                // The text document underlines the title with as many dashes as it has letters,
                // six for Status, and prefixes each item with '- '.
                Assert.Contains("Status\n------\n- 3 users added\n- 1 card <removed>", mails[0]);
                // The same mail also carries an HTML part, where < and > are escaped and items are
                // wrapped in strong.
                Assert.Contains("<strong>1 card &lt;removed&gt;</strong>", mails[0]);
                // The HTML document's plain text numbers its items, with the & left as typed.
                Assert.Contains("1. row 1 ok\n2. row 2 & 3 skipped", mails[1]);
                Assert.Contains("filename=report.csv", mails[1]);
                Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("hello note")), mails[1]);
                // The undecodable data URI is dropped without failing the send.
                Assert.DoesNotContain("bad.txt", mails[1]);

                // An inline picture: the HTML's placeholder names the linked resource's content id.
                Assert.True(Mailer.SendToWithContent(null, "Inline", new MailContent { PlainText = "see it", HtmlText = "<img src=\"cid:placeholder-0\">" }, new List<string> { csv }, true));
                // Lower-cased so the header name matches; the regex takes the id after 'cid:', and
                // the attachment must carry that id as its Content-ID, so placeholder-0 was
                // replaced.
                var inline = smtp.Mails()[2].ToLowerInvariant();
                var contentId = System.Text.RegularExpressions.Regex.Match(inline, "cid:([0-9a-f-]+)\"").Groups[1].Value;
                Assert.NotEmpty(contentId);
                Assert.Contains("content-id: <" + contentId + ">", inline);
                // The attachment helpers give HTML alone: its picture is linked the same way.
                Assert.True(Mailer.SendWithAttachment("ops@example.test", "sync@example.test", "Linked", "<img src=\"cid:placeholder-0\">", csv, true));
                // Same check for the helper that takes HTML alone: its placeholder also became the
                // attachment's content id.
                var linked = smtp.Mails()[3].ToLowerInvariant();
                Assert.Contains("content-id: <" + System.Text.RegularExpressions.Regex.Match(linked, "cid:([0-9a-f-]+)\"").Groups[1].Value + ">", linked);

                // The throttled send waits out its interval: a repeat inside it is not sent, one after it is.
                var subject = "Throttled " + Guid.NewGuid();
                // Same subject twice inside an interval of 1: both calls return true but only one
                // mail goes out. With interval 0 and 20 ms between, both go out.
                Assert.True(Mailer.SendThrottledHtmlTo(1, subject, "same"));
                Assert.True(Mailer.SendThrottledHtmlTo(1, subject, "same"));
                Assert.True(Mailer.SendThrottledHtmlTo(0, subject + "0", "same"));
                Thread.Sleep(20);
                Assert.True(Mailer.SendThrottledHtmlTo(0, subject + "0", "same"));
                // The trailing newline stops the first subject from also counting its '0' variant.
                Assert.Equal(1, smtp.Mails().Count(m => m.Contains("Subject: [Sync] " + subject + "\n")));
                Assert.Equal(2, smtp.Mails().Count(m => m.Contains("Subject: [Sync] " + subject + "0")));

                // Binding port 0 gets a free port from the system; the listener then stops, so
                // nothing listens there and the connection is refused.
                var closedPort = new TcpListener(IPAddress.Loopback, 0);
                closedPort.Start();
                var port = ((IPEndPoint)closedPort.LocalEndpoint).Port;
                closedPort.Stop();
                // SendOrThrow takes its server and login as arguments and turns the failure into
                // MailException.
                var failure = Assert.Throws<MailException>(() => Mailer.SendOrThrow("ops@example.test", "sync@example.test", "x", "y", "u", "p", "127.0.0.1", port));
                Assert.Contains("Failed to send mail", failure.Message);
                Assert.True(Mailer.IsValidEmail("ops@example.test"));
                // Only a bare address passes; a display-name form and plain words are rejected.
                Assert.False(Mailer.IsValidEmail("Ops <ops@example.test>"));
                Assert.False(Mailer.IsValidEmail("not an address"));

                // With mail switched off, sending still reports true but the listener receives
                // nothing.
                settings.Set(SettingsStoreBase.MailEnabledKey, "False");
                settings.Save();
                var count = smtp.Mails().Count;
                Assert.True(Mailer.SendHtmlTo("Switched off", "nothing"));
                Assert.Equal(count, smtp.Mails().Count);

                // Throttled sends from several threads at once: none throws.
                var errors = 0;
                // Eight background threads send 500 throttled mails each over ten subjects,
                // counting any exception.
                var threads = Enumerable.Range(0, 8).Select(t => new Thread(() => { for (var i = 0; i < 500; i++) try { Mailer.SendThrottledHtmlTo(0, "Busy " + i % 10, "same"); } catch (Exception) { Interlocked.Increment(ref errors); } }) { IsBackground = true }).ToList();
                threads.ForEach(t => t.Start());
                // Each thread gets up to 20 seconds; all must finish and none may have thrown.
                Assert.True(threads.All(t => t.Join(20000)));
                Assert.Equal(0, errors);
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = null;
            }
        }
    }

    /// <summary>SMTP listener on 127.0.0.1 with STARTTLS and AUTH PLAIN (the Mailer uses SSL on any port but 25); records each command and message.</summary>
    private class SmtpListener : IDisposable
    {
        /// <summary>
        /// Every recorded command and message in arrival order; Record and Mails lock on this list.
        /// </summary>
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, read back through Port.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly X509Certificate2 certificate = SelfSigned();

        public SmtpListener()
        {
            listener.Start();
            // Serves one client at a time on a background thread; when Dispose stops the listener,
            // AcceptTcpClient throws and the catch ends the loop.
            new Thread(() => { try { while (true) Serve(listener.AcceptTcpClient()); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public List<string> Mails()
        {
            // Copies the DATA entries under the lock, so the returned list does not change as more
            // mail arrives.
            lock (Log) return Log.Where(l => l.StartsWith("DATA ")).ToList();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                var reader = new StreamReader(stream);
                // say captures the variable stream, so once STARTTLS swaps in the SslStream, every
                // later reply goes out encrypted.
                Action<string> say = s => { var b = Encoding.ASCII.GetBytes(s + "\r\n"); stream.Write(b, 0, b.Length); };
                say("220 test");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var verb = line.Split(' ')[0].ToUpperInvariant();
                    // A multi-line EHLO reply: '250-' lines continue and the '250 ' line ends it,
                    // offering STARTTLS and AUTH PLAIN.
                    if (verb == "EHLO") say("250-test\r\n250-STARTTLS\r\n250 AUTH PLAIN");
                    else if (verb == "STARTTLS")
                    {
                        say("220 go");
                        // The 220 reply goes out in plain text first; the handshake then runs on
                        // the same socket, and a new reader replaces the old one.
                        var ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(certificate);
                        stream = ssl;
                        reader = new StreamReader(ssl);
                    }
                    else if (verb == "AUTH") { Record("AUTH " + Encoding.UTF8.GetString(Convert.FromBase64String(line.Split(' ')[2])).Replace('\0', '|')); say("235 ok"); }
                    else if (verb == "DATA")
                    {
                        say("354 go");
                        // Message lines are gathered until the lone '.' line and joined with
                        // newlines, which is why the asserts match on '\n'.
                        var data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".") data.Append(line).Append('\n');
                        Record("DATA " + data);
                        say("250 ok");
                    }
                    else if (verb == "QUIT") { say("221 bye"); break; }
                    else { Record(line); say("250 ok"); }
                }
            }
        }

        private void Record(string s)
        {
            lock (Log) Log.Add(s);
        }

        /// <summary>A throwaway certificate for 127.0.0.1, built with Mono's Mono.Security (loaded by name: the test project does not reference it).</summary>
        private static X509Certificate2 SelfSigned()
        {
            // Loaded by its full name at run time; all its types are reached through reflection.
            var ms = Assembly.Load("Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            // Mono's PKCS#12 drops a key part's leading zero byte, and the key then fails the handshake: draw until no part has one.
            RSACryptoServiceProvider rsa;
            RSAParameters key;
            do { rsa = new RSACryptoServiceProvider(2048); key = rsa.ExportParameters(true); }
            while (new[] { key.D, key.P, key.Q, key.DP, key.DQ, key.InverseQ }.Any(part => part[0] == 0));
            // Builder for version 3 certificates; issuer and subject are the same, so the
            // certificate signs itself with its own key.
            var builder = Activator.CreateInstance(ms.GetType("Mono.Security.X509.X509CertificateBuilder"), (byte)3);
            // Valid from one day before now to one day after, with a one-byte serial and a SHA-256
            // signature.
            foreach (var p in new Dictionary<string, object> { { "SerialNumber", new byte[] { 1 } }, { "IssuerName", "CN=127.0.0.1" }, { "SubjectName", "CN=127.0.0.1" },
                { "NotBefore", DateTime.Now.AddDays(-1) }, { "NotAfter", DateTime.Now.AddDays(1) }, { "SubjectPublicKey", rsa }, { "Hash", "SHA256" } })
            {
                builder.GetType().GetProperty(p.Key).SetValue(builder, p.Value);
            }
            // Sign returns the encoded certificate bytes.
            var raw = builder.GetType().GetMethod("Sign", new[] { typeof(AsymmetricAlgorithm) }).Invoke(builder, new object[] { rsa });
            // Packs the certificate and private key into a PKCS#12 blob with password 't', which
            // X509Certificate2 then loads with the key attached, so AuthenticateAsServer can use
            // it.
            var p12 = Activator.CreateInstance(ms.GetType("Mono.Security.X509.PKCS12"));
            p12.GetType().GetProperty("Password").SetValue(p12, "t");
            p12.GetType().InvokeMember("AddCertificate", BindingFlags.InvokeMethod, null, p12, new[] { Activator.CreateInstance(ms.GetType("Mono.Security.X509.X509Certificate"), raw) });
            p12.GetType().InvokeMember("AddPkcs8ShroudedKeyBag", BindingFlags.InvokeMethod, null, p12, new object[] { rsa });
            return new X509Certificate2((byte[])p12.GetType().GetMethod("GetBytes", Type.EmptyTypes).Invoke(p12, null), "t");
        }

        public void Dispose()
        {
            // Stopping the listener also ends the accept thread.
            listener.Stop();
        }
    }
}
