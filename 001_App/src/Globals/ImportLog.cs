using System;
using System.Collections.Generic;
using System.Threading;
using App.Mailing;
using log4net;

namespace Globals
{
    /// <summary>
    /// Collects the errors, warnings, changes and notes of the imports and mails them: once a day at
    /// the time given to Initialize, and with every SendReport. Each kind goes into the mail only
    /// when its reports are enabled; every line is logged.
    /// </summary>
    public static class ImportLog
    {
        private static readonly ILog _log = LogManager.GetLogger("ImportLog");
        private static readonly object _sync = new object();
        private static readonly List<string> _runLines = new List<string>();
        private static readonly List<string> _pending = new List<string>();
        private static bool _errors, _warnings, _info, _changes, _summary;
        private static int _errorCount, _warningCount, _changeCount;
        private static Timer _dailyTimer;

        public static void EnableErrorReports(bool enabled) { _errors = enabled; }

        public static void EnableWarningReports(bool enabled) { _warnings = enabled; }

        public static void EnableInfoReports(bool enabled) { _info = enabled; }

        public static void EnableChangeReports(bool enabled) { _changes = enabled; }

        public static void EnableSummaryReports(bool enabled) { _summary = enabled; }

        /// <summary>
        /// Mails the collected lines every day at hour:minute; other values leave only SendReport.
        /// </summary>
        public static void Initialize(int hour, int minute)
        {
            if (_dailyTimer != null)
            {
                _dailyTimer.Dispose();
                _dailyTimer = null;
            }
            if (hour < 0 || hour > 23 || minute < 0 || minute > 59)
            {
                return;
            }
            DateTime due = DateTime.Today.AddHours(hour).AddMinutes(minute);
            if (due <= DateTime.Now)
            {
                due = due.AddDays(1);
            }
            _dailyTimer = new Timer(state => SendPending("CSV import report", null), null, due - DateTime.Now, TimeSpan.FromDays(1));
        }

        public static void AddError(string text)
        {
            _log.Error(text);
            Add(_errors, "Error: " + text, ref _errorCount);
        }

        public static void AddWarning(string text)
        {
            _log.Warn(text);
            Add(_warnings, "Warning: " + text, ref _warningCount);
        }

        /// <summary>
        /// A change made to the server, or a count of them.
        /// </summary>
        public static void AddChange(string text)
        {
            _log.Info(text);
            Add(_changes, text, ref _changeCount);
        }

        /// <summary>
        /// A note on how a value was taken.
        /// </summary>
        public static void WriteLine(string text)
        {
            int notCounted = 0;
            _log.Info(text);
            Add(_info, text, ref notCounted);
        }

        /// <summary>
        /// Ends a sync run with its summary line.
        /// </summary>
        public static void EndRun()
        {
            lock (_sync)
            {
                string summary = string.Format("Import ended: {0} errors, {1} warnings, {2} changes", _errorCount, _warningCount, _changeCount);
                _log.Info(summary);
                if (_summary)
                {
                    _runLines.Add(summary);
                }
                _errorCount = _warningCount = _changeCount = 0;
            }
        }

        /// <summary>
        /// Moves the lines of the last file into the next report.
        /// </summary>
        public static void Flush()
        {
            lock (_sync)
            {
                if (_runLines.Count > 0)
                {
                    _pending.Add(string.Format("Import of {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now));
                    _pending.AddRange(_runLines);
                    _runLines.Clear();
                }
            }
        }

        /// <summary>
        /// Mails the body at once, followed by the lines not mailed yet.
        /// </summary>
        public static void SendReport(string body, string subject)
        {
            SendPending(subject, body);
        }

        private static void Add(bool reported, string line, ref int counter)
        {
            lock (_sync)
            {
                counter++;
                if (reported)
                {
                    _runLines.Add(line);
                }
            }
        }

        private static void SendPending(string subject, string body)
        {
            List<string> lines = new List<string>();
            lock (_sync)
            {
                if (body == null && _pending.Count == 0)
                {
                    return;
                }
                if (body != null)
                {
                    lines.Add(body);
                }
                lines.AddRange(_pending);
                _pending.Clear();
            }
            try
            {
                Mailer.SendTo(subject, new MailBodyBuilder().BuildHtmlDocument(lines, subject));
            }
            catch (Exception e)
            {
                _log.Error("Report not mailed: " + e.Message);
            }
        }
    }
}
