/*
 * Sends mail over SMTP through many entry points, with settings mostly read from a new Bp on each
 * call. Every path ends in InternalSendMail. Most go through SendMail, which returns true without
 * sending when mail is disabled, prepends the configured subject prefix, sends under one shared
 * lock and turns any exception into a logged false. SendOrThrowContent calls InternalSendMail
 * directly, so it skips those steps and raises MailException instead. The throttled forms first
 * consult a shared table of hashed subject-plus-body keys and skip any send whose key is still
 * inside its time window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using log4net;
using Bridges;
using Localization;

namespace App.Mailing
{
    public static class Mailer
    {
        private static readonly ILog log = LogManager.GetLogger(StringTable.cB());

        /// <summary>
        /// Bit tested against config.GetLogLevel() to turn on the detailed per-send debug line.
        /// </summary>
        private const int VerboseMailLogsFlag = 4096;

        /// <summary>
        /// SendMail holds this lock around each send, so sends through SendMail run one at a time;
        /// SendOrThrowContent does not take it.
        /// </summary>
        private static object lockObject = new object();

        /// <summary>
        /// Maps a subject-plus-body hash to the time its suppression ends; it is read and written
        /// under its own lock.
        /// </summary>
        private static Dictionary<string, DateTime> throttledMails = new Dictionary<string, DateTime>();

        #region methods

        /// <summary>
        /// The Html forms put the body only into HtmlText, so PrepareMail sends it as an HTML body
        /// with CRLF turned into &lt;br/&gt;.
        /// </summary>
        public static bool SendDefaultHtml(string body)
        {
            var wrapper = new MailContent();
            wrapper.HtmlText = body;
            return SendDefault(wrapper);
        }

        public static bool SendDefault(MailContent wrapper)
        {
            // The subject is the process name as shaped by GetProcessName.
            return SendTo(GetProcessName(), wrapper);
        }

        public static bool SendThrottledHtml(int minutes, string body)
        {
            var wrapper = new MailContent();
            wrapper.HtmlText = body;
            return SendThrottled(minutes, wrapper);
        }

        public static bool SendThrottled(int minutes, MailContent wrapper)
        {
            var subject = GetProcessName();
            return SendThrottledTo(minutes, subject, wrapper);
        }

        public static bool SendHtmlTo(string subject, string body)
        {
            var wrapper = new MailContent();
            wrapper.HtmlText = body;
            return SendTo(subject, wrapper);
        }

        /// <summary>
        /// Credentials are read only for ports above 25; for port 25 and below, the user name and
        /// password are empty strings.
        /// </summary>
        public static bool SendTo(string subject, MailContent wrapper)
        {
            var config = new Bp();
            var recipientsAddress = config.GetMailTo();
            var mailPort = config.GetMailPort();
            var senderAddress = config.GetMailFrom();
            var password = mailPort > 25 ? config.GetMailPassword() : string.Empty;
            var smtpServerName = config.GetMailHost();
            var userName = mailPort > 25 ? config.GetMailUser() : string.Empty;
            return SendMail(recipientsAddress, senderAddress, subject, wrapper, userName, password,
                smtpServerName, mailPort, null, false);
        }

        public static bool SendThrottledHtmlTo(int minutes, string subject, string body)
        {
            var wrapper = new MailContent();
            wrapper.HtmlText = body;
            return SendThrottledTo(minutes, subject, wrapper);
        }

        public static bool SendThrottledTo(int minutes, string subject, MailContent wrapper)
        {
            // The check and the insert share one lock, so two identical calls cannot both pass,
            // and the send itself runs after the lock is released. For example, with minutes = 30,
            // a first call records now plus 30 minutes and sends. An identical call 20 minutes
            // later finds the key and returns true without sending, and one after 31 minutes finds
            // the entry purged and sends again.
            lock (throttledMails)
            {
                RemoveExpiredThrottles();
                var content = wrapper == null ? null : wrapper.BestText;
                // A null wrapper hashes the subject alone, because concatenating null adds
                // nothing. A wrapper with only blank texts hashes the subject plus "!EMPTY!".
                var key = ComputeKey(subject + content);
                if (throttledMails.ContainsKey(key))
                {
                    return true;
                }

                // The window is recorded before sending, so repeats stay suppressed for the full
                // period whatever the send returns. A minutes value of zero or less lets the next
                // purge remove the entry once the clock has moved on.
                throttledMails.Add(key, DateTime.Now.AddMinutes(minutes));
            }
            return SendTo(subject, wrapper);
        }

        /// <summary>
        /// The single-attachment forms wrap the one path or data URI in a list and delegate.
        /// </summary>
        public static bool SendWithAttachment(string recipientsAddress, string senderAddress, string subject,
                                              string body, string attachment, bool onlyFirstLevelAttachments = false)
        {
            return SendWithAttachments(recipientsAddress, senderAddress, subject,
                body, new List<string> { attachment }, onlyFirstLevelAttachments);
        }

        public static bool SendWithAttachmentContent(string recipientsAddress, string senderAddress, string subject,
            MailContent wrapper, string attachment, bool onlyFirstLevelAttachments = false)
        {
            return SendWithAttachmentsContent(recipientsAddress, senderAddress, subject,
                wrapper, new List<string> { attachment }, onlyFirstLevelAttachments);
        }

        public static bool SendWithAttachments(string recipientsAddress, string senderAddress, string subject,
            string body, List<string> attachments = null, bool onlyFirstLevelAttachments = false)
        {
            var wrapper = new MailContent();
            wrapper.HtmlText = body;
            return SendWithAttachmentsContent(recipientsAddress, senderAddress, subject,
                wrapper, attachments, onlyFirstLevelAttachments);
        }

        public static bool SendWithAttachmentsContent(string recipientsAddress, string senderAddress, string subject,
            MailContent wrapper, List<string> attachments = null, bool onlyFirstLevelAttachments = false)
        {
            // Unlike SendTo, this method always reads the user name and password; InternalSendMail
            // still ignores them on port 25.
            var config = new Bp();
            var smtpServerName = config.GetMailHost();
            var mailPort = config.GetMailPort();
            var userName = config.GetMailUser();
            var password = config.GetMailPassword();
            return SendMail(recipientsAddress, senderAddress, subject, wrapper, userName, password,
                smtpServerName, mailPort, attachments, onlyFirstLevelAttachments);
        }

        public static bool SendToWithContent(string recipientsAddress, string subject, MailContent wrapper,
            List<string> attachments = null, bool onlyFirstLevelAttachments = false)
        {
            var config = new Bp();
            var senderAddress = config.GetMailFrom();
            var smtpServerName = config.GetMailHost();
            var mailPort = config.GetMailPort();
            var userName = config.GetMailUser();
            var password = config.GetMailPassword();
            // Null or empty recipients fall back to config.GetMailTo(). Whitespace-only text does
            // not fall back, so it ends with no To address and a false result.
            if (string.IsNullOrEmpty(recipientsAddress))
            {
                recipientsAddress = config.GetMailTo();
            }
            return SendMail(recipientsAddress, senderAddress, subject, wrapper, userName, password,
                smtpServerName, mailPort, attachments, onlyFirstLevelAttachments);
        }

        public static bool SendFull(string recipientsAddress, string senderAddress, string userName,
            string password, string subject, string body, List<string> attachments = null)
        {
            var wrapper = new MailContent();
            wrapper.HtmlText = body;
            return SendFullContent(recipientsAddress, senderAddress, userName, password, subject, wrapper, attachments);
        }

        public static bool SendFullContent(string recipientsAddress, string senderAddress, string userName,
            string password, string subject, MailContent wrapper, List<string> attachments = null)
        {
            // Only the host and port come from configuration here; the caller supplies the
            // addresses and credentials.
            var config = new Bp();
            var smtpServerName = config.GetMailHost();
            var mailPort = config.GetMailPort();
            return SendMail(recipientsAddress, senderAddress, subject, wrapper, userName, password,
                smtpServerName, mailPort, attachments, false);
        }

        public static void SendOrThrow(string recipientsAddress, string senderAddress, string subject,
            string body, string userName, string password, string smtpServerName, int mailPort)
        {
            var wrapper = new MailContent();
            wrapper.HtmlText = body;
            SendOrThrowContent(recipientsAddress, senderAddress, subject, wrapper,
                userName, password, smtpServerName, mailPort);
        }

        /// <summary>
        /// Sends the mail and throws an exception if there is an error during the sending
        /// </summary>
        public static void SendOrThrowContent(string recipientsAddress, string senderAddress, string subject,
            MailContent wrapper, string userName, string password, string smtpServerName, int mailPort)
        {
            // A false result is turned into an exception, so every failure, including a missing To
            // address, reaches the catch. It comes out as a MailException, with the inner message
            // appended when there is one.
            try {
                if (!InternalSendMail(recipientsAddress, senderAddress, userName, password, subject, wrapper,
                        smtpServerName, mailPort, null, false)) {
                    throw new System.Exception("Unexpected error SendMail");
                }
            } catch (System.Exception e) {
                throw new MailException(string.Format("Failed to send mail error:{0} {1}",
                    e.Message, e.InnerException == null ? string.Empty : " innerException: " + e.InnerException.Message));
            }
        }

        /// <summary>
        /// Stricter than CanParseEmail, because the parsed address must equal the input. Input with
        /// a display name and the address in angle brackets parses, but fails here because Address
        /// holds only the bare part. Null or malformed input returns false.
        /// </summary>
        public static bool IsValidEmail(string mailAddress)
        {
            try
            {
                var m = new MailAddress(mailAddress);
                return m.Address == mailAddress;
            }
            catch
            {
                return false;
            }
        }

        public static bool CanParseEmail(string mailAddress)
        {
            try
            {
                new MailAddress(mailAddress);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region privates

        private static bool SendMail(string recipientsAddress, string senderAddress, string subject,
            MailContent wrapper, string userName, string password, string smtpServerName, int mailPort,
            List<string> attachments = null, bool onlyFirstLevelAttachments = false)
        {
            var config = new Bp();
            // When mail is disabled, the method returns true without building a message, so
            // callers see the same result as for a successful send.
            if (!config.IsMailEnabled())
            {
                log.DebugFormat("Emails are disabled in NET2BaseConfig EnableMails:{0}", subject);
                return true;
            }

            var fullSubject = config.GetMailSubjectPrefix() + subject;
            try
            {
                lock (lockObject)
                {
                    return InternalSendMail(recipientsAddress, senderAddress, userName, password, fullSubject,
                        wrapper, smtpServerName, mailPort, attachments, onlyFirstLevelAttachments);
                }
            }
            catch (System.Exception e)
            {
                // Any exception, from a bad address to an SMTP failure, becomes a logged false.
                log.Error(string.Format("Failed to create mail {0} {1} error:{2} innerError:{3}",
                    fullSubject, recipientsAddress, e.Message,
                    e.InnerException == null ? string.Empty : " innerException: " + e.InnerException.Message));
                return false;
            }
        }

        private static bool InternalSendMail(string recipientsAddress, string senderAddress, string userName,
            string password, string subject, MailContent wrapper, string smtpServerName, int mailPort,
            List<string> attachments, bool onlyFirstLevelAttachments)
        {
            NetworkCredential credential;
            // Port 25 sends with empty credentials and without SSL; any other port uses the given
            // user and password with SSL on. A port below 25 still gets SSL, along with the empty
            // user name that SendTo passed.
            if (mailPort == 25) {
                credential = new NetworkCredential();
            } else {
                credential = new NetworkCredential(userName, password);
            }

            using (var smtpClient = new SmtpClient()) {
                smtpClient.Host = smtpServerName;
                smtpClient.Port = mailPort;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = credential;
                smtpClient.EnableSsl = mailPort != 25;

                using (var mailMessage = new MailMessage()) {

                    // Streams decoded from data URIs are gathered here, so the finally block
                    // disposes of them only after Send has read them.
                    var sentStreams = new List<MemoryStream>();
                    try {
                        PrepareMail(mailMessage, senderAddress, recipientsAddress, subject, wrapper,
                            attachments, onlyFirstLevelAttachments, sentStreams);
                        // PrepareMail adds only non-blank recipients, so a list with none returns
                        // false instead of sending.
                        if (mailMessage.To.Count > 0) {
                            var config = new Bp();
                            // For example, a log level of 4097 has the 4096 bit set and logs the
                            // full body and user name; 4095 does not.
                            if ((config.GetLogLevel() & VerboseMailLogsFlag) == VerboseMailLogsFlag) {
                                log.DebugFormat("SendMail to {0}, from {1}, body {2}, host {3}, port {4}, " +
                                " credential domain:[{5}] userName[{6}]",
                                recipientsAddress, senderAddress, mailMessage.Body, smtpServerName, mailPort,
                                credential.Domain, credential.UserName);
                            }
                            //sends the email
                            smtpClient.Send(mailMessage);
                        } else {
                            log.Warn("NO TO address specified, nothing to send");
                            return false;
                        }
                    } finally {
                        foreach (var sentStream in sentStreams) {
                            sentStream.Dispose();
                        }
                    }
                }
            }

            log.Debug("MAIL SENT");
            return true;
        }

        private static string GetProcessName()
        {
            // The main module's file name, without its extension, is cut at the last occurrence of
            // the CU() entry. An occurrence at position 0 leaves the name whole, because the index
            // must be above 0.
            var name = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);
            var index = name.LastIndexOf(StringTable.CU());
            if (index > 0)
            {
                name = name.Remove(index);
            }
            return name;
        }

        private static void RemoveExpiredThrottles()
        {
            var now = DateTime.Now;
            // This is called only inside the throttledMails lock. The keys are copied with ToList
            // so entries can be removed during the loop, and an entry is dropped once its end time
            // is strictly before now.
            foreach (var key in throttledMails.Keys.ToList())
            {
                if (throttledMails[key] < now)
                {
                    throttledMails.Remove(key);
                }
            }
        }

        private static string ComputeKey(string text)
        {
            using (var md5 = MD5.Create())
            {
                // The key is the hex text of the MD5 digest of the UTF-8 bytes, with every Cu()
                // entry removed, so the same text always gives the same key.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    .Replace(StringTable.Cu(), string.Empty);
            }
        }

        private static void PrepareMail(MailMessage mailMessage, string senderAddress, string recipientsAddress,
            string subject, MailContent wrapper, List<string> attachments, bool onlyFirstLevelAttachments,
            List<MemoryStream> sentStreams)
        {
            //set the from
            mailMessage.From = new MailAddress(senderAddress);

            //set the recipents
            foreach (string add in recipientsAddress.Split(new[] { ';' })) {
                // Blank pieces between ';' separators are skipped, so two addresses with an empty
                // piece between them give two To entries. A piece that MailAddress rejects throws,
                // and a null list throws at Split.
                if (!string.IsNullOrWhiteSpace(add)) {
                    mailMessage.To.Add(new MailAddress(add));
                }
            }

            //set the attachments
            if (attachments != null && !onlyFirstLevelAttachments) {
                // Attachments become separate parts only when onlyFirstLevelAttachments is false;
                // when it is true, they are linked into the HTML view further down instead.
                foreach (string att in attachments) {
                    Attachment attachment = null;
                    // A data URI must both start with "data:" and contain "base64,". Anything else
                    // is treated as a file path, and a missing file throws out of PrepareMail.
                    if (att.StartsWith("data:") && att.Contains("base64,")) {
                        //lets try parsing the attachment as a base64 encoded string of the file contents
                        attachment = ParseStreamedAttachment(att, sentStreams);
                    } else {
                        //should be a file (on disk)
                        attachment = new Attachment(att);
                    }

                    // ParseStreamedAttachment returns null for data it cannot use, and such
                    // entries are skipped after a logged warning.
                    if (attachment != null) {
                        mailMessage.Attachments.Add(attachment);
                    }
                }
            }

            if (wrapper == null || !wrapper.HasAny) {
                //prevents empty email
                mailMessage.Body = "EMPTY CONTENT";
            } else {
                // With only one version, that text is sent as the HTML body even when it is the
                // plain text, with CRLF turned into <br/> and no escaping.
                if (!wrapper.HasBoth) {
                    mailMessage.IsBodyHtml = true;
                    mailMessage.Body = wrapper.BestText.Replace("\r\n", "<br/>");
                    // Attachments to link go into an HTML view of that body, sent after it.
                    if (attachments != null && onlyFirstLevelAttachments) {
                        mailMessage.AlternateViews.Add(CreateHtmlBody(mailMessage.Body, attachments, sentStreams));
                    }
                } else {
                    // With both versions, the plain text is the main body and the HTML goes into
                    // an alternate view, which carries linked attachments when they are requested.
                    mailMessage.Body = wrapper.PlainText;
                    mailMessage.IsBodyHtml = false;
                    AlternateView av;

                    if (attachments != null && onlyFirstLevelAttachments) {
                        av = CreateHtmlBody(wrapper.HtmlText, attachments, sentStreams);
                    } else {
                        av = AlternateView.CreateAlternateViewFromString(wrapper.HtmlText, null, MediaTypeNames.Text.Html);
                    }
                    mailMessage.AlternateViews.Add(av);
                }
            }

            mailMessage.Subject = subject;
        }

        /// <summary>
        /// Builds an HTML view whose body refers to attachments by position, with the i-th entry
        /// replacing every "cid:placeholder-i". For example, a body with src="cid:placeholder-0"
        /// and a first entry pointing at logo.png gets src="cid:" plus a new GUID, and the file is
        /// linked with its MIME type and name. An entry that cannot be used erases its placeholder
        /// but still uses up its index.
        /// </summary>
        private static AlternateView CreateHtmlBody(string body, List<string> attachments,
            List<MemoryStream> sentStreams)
        {
            var resources = new List<LinkedResource>();
            var index = 0;
            foreach (var att in attachments) {
                LinkedResource resource = null;
                if (att.StartsWith("data:") && att.Contains("base64,")) {
                    //lets try parsing the attachment as a base64 encoded string of the file contents
                    var attachment = ParseStreamedAttachment(att, sentStreams);
                    if (attachment != null) {
                        // The decoded stream is shared with the linked resource and stays in
                        // sentStreams, to be disposed of after sending.
                        resource = new LinkedResource(attachment.ContentStream, attachment.ContentType);
                    } else {
                        resource = null;
                    }
                } else {
                    //should be a file (on disk); a missing one closes the files opened before it
                    try {
                        // MimeMapping picks the content type from the file extension.
                        resource = new LinkedResource(att, MimeMapping.GetMimeMapping(att));
                    } catch {
                        resources.ForEach(r => r.Dispose());
                        throw;
                    }
                    resource.ContentType.Name = Path.GetFileName(att);
                }


                var placeholder = string.Format("cid:placeholder-{0}", index);
                if (resource != null) {
                    // A fresh GUID becomes the Content-ID, so each resource gets a distinct
                    // reference even when the same file is listed twice.
                    resource.ContentId = Guid.NewGuid().ToString();
                    resources.Add(resource);
                    body = body.Replace(placeholder, string.Format("cid:{0}", resource.ContentId));
                } else {
                    body = body.Replace(placeholder, string.Empty);
                }
                index++;
            }

            var alternateView = AlternateView.CreateAlternateViewFromString(
                body, null, MediaTypeNames.Text.Html);

            foreach (var resource in resources) {
                alternateView.LinkedResources.Add(resource);
            }
            return alternateView;
        }

        private static Attachment ParseStreamedAttachment(string rawAttachment, List<MemoryStream> sentStreams)
        {
            // Each failed check logs a warning and returns null rather than throwing, so a bad
            // entry drops only that attachment.
            if (string.IsNullOrEmpty(rawAttachment) || !rawAttachment.StartsWith("data:")) {
                log.Warn("Unexpected attachment is not an string attachment");
                return null;
            }
            //format = data:image/jpeg;name=theimage.jpg;base64,urlEncodedBase64whatever
            var parts = rawAttachment.Substring("data:".Length).Split(new[] { ';' });
            // For example, "data:image/png;name=a.png;base64,..." splits into image/png,
            // name=a.png and the base64 part. At least two parts are needed so that the MIME type
            // and the data are separate.
            if (parts.Length < 2) {
                log.Warn("Unexpected mime string attachment_1");
                return null;
            }
            var mimeType = parts[0].Trim();
            if (!mimeType.Contains("/")) {
                log.Warn("Unexpected mime string attachment_2 " + mimeType);
                return null;
            }

            // The data must be the last part and must begin with "base64,"; the parts in between
            // are only searched for a name.
            var base64Body = parts[parts.Length - 1];
            if (!base64Body.StartsWith("base64,")) {
                log.Warn("Unexpected mime string attachment_3");
                return null;
            }

            //lets see if there is a name given as "name=whatever.gif"
            string name = null;
            // The key "name" is matched without regard to case after trimming, and a later name
            // part overrides an earlier one. When there is none, the attachment has a null name.
            for (var i = 1; i < parts.Length; i++) {
                var s = parts[i].Split(new[] { '=' }, 2);
                if (s.Length == 2 && "name".Equals(s[0].Trim().ToLower())) {
                    name = s[1].Trim();
                }
            }

            try {
                // Convert.FromBase64String throws on malformed data, which the catch below
                // handles. The stream is added to sentStreams before the Attachment is built, so
                // it is disposed of after sending.
                var str = new MemoryStream(Convert.FromBase64String(base64Body.Substring("base64,".Length)));
                sentStreams.Add(str);
                return new Attachment(str, name, mimeType);
            } catch (System.Exception) {
                log.Warn("Unexpected mime string attachment_4 invalid base64 string");
                return null;
            }
        }

        #endregion
    }
}
