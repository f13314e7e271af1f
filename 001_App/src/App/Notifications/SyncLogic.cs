/*
 * Runs a CSV user import service. A folder watcher hands each ready CSV copy to OnFileReady, which
 * only queues it. A single worker thread in ProcessMessages dequeues messages and imports each
 * file through the chosen importer (by header name or by column index) and then CsvUserSyncer.
 * Connection events share the volatile _suspended flag with the worker: while it is set, queued
 * files are skipped and a scheduler-driven retry loop calls TryConnect until it succeeds.
 * CustomStart must build the queue, syncer and importer before starting the watcher, and
 * CustomStop stops the watcher, then queues a message and joins the worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using log4net;

using Net2CSVSyncServer.DAOs;
using Net2SrvBase;

using App.Text;
using SyncStrategies;

namespace App.Notifications
{
    public class SyncLogic : BaseLogic<ServerSettings>
    {
        private static readonly ILog _log = LogManager.GetLogger(StringTable.GetString191());

        /// <summary>
        /// Written by connection and timer callbacks and read by the worker in ProcessFile, hence
        /// volatile; while it is true each dequeued file is skipped with a warning.
        /// </summary>
        private volatile bool _suspended; // worker thread suspended
        /// <summary>
        /// Set only by CustomStop; Continue returns its negation.
        /// </summary>
        private bool _stopRequested;
        private SyncDataService _dataService;
        /// <summary>
        /// Carries work from the watcher and connection callbacks to the single worker thread, so
        /// files are imported one at a time.
        /// </summary>
        private Globals.MessageQueue<SyncTarget> _messageQueue;
        private Thread _messageThread;
        /// <summary>
        /// True while ProcessMessages loops; CustomStop reads it from another thread to decide
        /// whether to queue a message and join.
        /// </summary>
        private volatile bool _running;
        private FileProcessorBase _fileWatcher;
        private CsvUserSyncer _syncer;
        /// <summary>
        /// Either a CsvColumnSync or an IdColumnSync, chosen in CustomStart by CsvHasHeaderLine; it
        /// is set before the watcher starts and used only by the worker.
        /// </summary>
        private UserRowImporter _importer; //Reader
        /// <summary>
        /// Handle of the pending retry returned by m_scheduler; null when no retry is scheduled.
        /// </summary>
        private System.Timers.Timer _reconnectTimer;
        private readonly object _reconnectLock = new object(); // the event, worker and timer threads swap _reconnectTimer

        public SyncLogic()
        {
        }


        /// <summary>
        /// Builds the importer that locates columns by header name; used when CsvHasHeaderLine is set.
        /// </summary>
        private void CreateColumnImporter()
        {
            // Setup a csv reader
            _importer = new CsvColumnSync();

            // The setters here come from UserRowImporter. The casts below reach setters that only
            // CsvColumnSync has, and the as cast cannot yield null because _importer was just
            // assigned that type.
            _importer.SetDelimiter(m_settings.CsvSeparator);
            _importer.LoadAccessLevelRenames(m_settings.AccessLevelTranslationList);
            _importer.LoadDepartmentRenames(m_settings.DepartmentTranslationList);
            _importer.SetCommentChar(m_settings.CommentCharacter);

            (_importer as CsvColumnSync).SetUfpColumns(m_settings.UserFieldColumnNames);
            (_importer as CsvColumnSync).SetCardTypeColumns(m_settings.CardTypeColumnNames);
            (_importer as CsvColumnSync).SetKeyColumnNames(m_settings.KeyColumnNames);
            (_importer as CsvColumnSync).SetDepartmentColumnName(m_settings.DepartmentColumnName);
            (_importer as CsvColumnSync).SetAccessLevelColumnName(m_settings.AccessLevelColumnName);

        }

        /// <summary>
        /// Builds the importer that locates columns by fixed index; used when CsvHasHeaderLine is not
        /// set.
        /// </summary>
        private void CreateIdImporter()
        {
            // Setup a csv reader
            _importer = new IdColumnSync();

            // As in CreateColumnImporter, the shared settings come first; the index setters below
            // also fix the exact cell count that every row must have.
            _importer.SetDelimiter(m_settings.CsvSeparator);
            _importer.LoadAccessLevelRenames(m_settings.AccessLevelTranslationList);

            _importer.LoadDepartmentRenames(m_settings.DepartmentTranslationList);
            _importer.SetCommentChar(m_settings.CommentCharacter);

            (_importer as IdColumnSync).SetIdUfpMappings(m_settings.UserFieldColumnIndexes);
            (_importer as IdColumnSync).SetCardTypeColumns(m_settings.CardTypeColumnIndexes);
            (_importer as IdColumnSync).SetKeyColumns(m_settings.KeyColumnIndexes);
            (_importer as IdColumnSync).SetDepartmentColumn(m_settings.DepartmentColumnIndex);
            (_importer as IdColumnSync).SetAccessLevelColumn(m_settings.AccessLevelColumnIndex);
            (_importer as IdColumnSync).SetColumnCount(m_settings.NumCsvColumnsDefined);
        }

        /// <summary>
        /// Picks the shared-folder watcher when UseRemoteFolder is set, otherwise the plain
        /// folder watcher; both feed the same two handlers.
        /// </summary>
        private void StartFileWatcher()
        {
            if (m_settings.UseRemoteFolder)
            {
                // SharedFolderSync treats CheckCsvFileInterval as seconds and multiplies it by
                // 1000 for its timer.
                _fileWatcher = new SharedFolderSync(
                    m_settings.RemoteCsvFolder,
                    m_settings.RemoteUserName,
                    m_settings.RemoteUserPassword,
                    m_settings.RemoteDomain,
                    m_settings.CheckCsvFileInterval);
            }
            else
            {
                _fileWatcher = new FolderWatcher(m_settings.LocalCsvFolder);
            }

            // The handlers are subscribed before StartWatching because SharedFolderSync runs its
            // first transfer synchronously inside StartWatching, and a file found then must
            // already reach OnFileReady.
            _fileWatcher.SubscribeFileError(new NotificationHandler(this.OnFileError));
            _fileWatcher.SubscribeFileReady(new DetailedNotificationHandler(this.OnFileReady));

            _fileWatcher.StartWatching();
        }

        private void StartMessageThread()
        {
            // The worker started here loops on _messageQueue.Dequeue until a KindStop message or
            // repeated failures end it.
            _messageQueue = new Globals.MessageQueue<SyncTarget>();
            _messageThread = new Thread(ProcessMessages);
            _messageThread.Start();
            _log.Debug(StringTable.GetString120());
        }

        /// <summary>
        /// Writes the effective settings to the log at startup and changes nothing; the boolean
        /// locals only steer which lines are written.
        /// </summary>
        private void LogSettings()
        {
            _log.Info(StringTable.GetString121());

            if (m_settings.UseRemoteFolder)
            {
                _log.Info( StringTable.GetString122()  + m_settings.RemoteCsvFolder + StringTable.GetString123() + m_settings.RemoteDomain  + StringTable.GetString124() + string.Format(StringTable.GetString125(), m_settings.CheckCsvFileInterval) + StringTable.GetString126() + m_settings.RemoteUserName + StringTable.GetString127());
            }
            else
            {
                _log.Info(StringTable.GetString128()  + m_settings.LocalCsvFolder + StringTable.GetString129());
            }
            if (m_settings.AllowLicencePlateSharing)
            {
                _log.Info(StringTable.GetString130());
            }


            _log.Info( string.Format (StringTable.GetString131(),m_settings.CsvSeparator));

            // hasAccessLevelColumn and hasDepartmentColumn are set here and read again further
            // down, so the later sections depend on which branch below ran.
            bool hasAccessLevelColumn = false, hasDepartmentColumn = false, hasCardColumns = false;


            // Name mode logs the configured header names, and index mode logs column indexes,
            // where a negative index means the column is absent.
            if (m_settings.CsvHasHeaderLine)
            {
                _log.Info(StringTable.GetString132());
                foreach (string s in m_settings.KeyColumnNames)
                {
                    _log.Info(StringTable.GetString133() + s + StringTable.GetString4());
                }
                foreach (string s in m_settings.CardTypeColumnNames)
                {
                    _log.Info(StringTable.GetString134() + s + StringTable.GetString4());
                    // hasCardColumns records that at least one entry was listed; only the
                    // index-based branch reads it.
                    hasCardColumns = true;
                }
                foreach (string s in m_settings.UserFieldColumnNames)
                {
                    _log.Info(StringTable.GetString135() + s + StringTable.GetString4());
                }
                // In name mode a column counts as present when its configured name differs from
                // StringTable.GetString12().
                hasAccessLevelColumn = m_settings.AccessLevelColumnName != StringTable.GetString12();
                hasDepartmentColumn = m_settings.DepartmentColumnName != StringTable.GetString12();
                if (hasAccessLevelColumn)
                {
                    _log.Info(StringTable.GetString136() + m_settings.AccessLevelColumnName + StringTable.GetString4());
                }
                if (hasDepartmentColumn)
                {
                    _log.Info(StringTable.GetString137() + m_settings.DepartmentColumnName + StringTable.GetString4());
                }
            }
            else
            {
                _log.Info(string.Format(StringTable.GetString138(), m_settings.NumCsvColumnsDefined));

                foreach (string s in m_settings.KeyColumnIndexes)
                {
                    _log.Info(StringTable.GetString133() + s + StringTable.GetString4());
                }

                foreach (string s in m_settings.CardTypeColumnIndexes)
                {
                    _log.Info(StringTable.GetString134() + s + StringTable.GetString4());
                    hasCardColumns = true;
                }

                foreach (string s in m_settings.UserFieldColumnIndexes)
                {
                    _log.Info(StringTable.GetString135() + s + StringTable.GetString4());
                }

                // Example: DepartmentColumnIndex -1 makes hasDepartmentColumn false, so the
                // department section further down logs the default department name instead of the
                // translations.
                hasAccessLevelColumn = m_settings.AccessLevelColumnIndex >= 0;
                hasDepartmentColumn = m_settings.DepartmentColumnIndex >= 0;

                if (hasDepartmentColumn)
                {
                    _log.Info(string.Format(StringTable.GetString139(), m_settings.DepartmentColumnIndex));
                }
                if (hasAccessLevelColumn)
                {
                    _log.Info(string.Format(StringTable.GetString140(), m_settings.AccessLevelColumnIndex));
                }

                if(!hasCardColumns)
                {
                    _log.Info(StringTable.GetString141());
                }
            }

            // A value of RemovedUsersAction or DisabledUsersAction that no case matches logs
            // nothing.
            switch (m_settings.RemovedUsersAction)
            {
                case ToggleState.Disabled:
                    _log.Info(StringTable.GetString143());
                    break;

                case ToggleState.Enabled:
                    _log.Info(StringTable.GetString142() + m_settings.BarredRemovedUsersDepartment);
                    break;
            }

            switch (m_settings.DisabledUsersAction)
            {
                case Severity.Warning:
                    _log.Info(StringTable.GetString144() + m_settings.BarredDisabledUsersDepartment);
                    break;

                case Severity.Info:
                    _log.Info(StringTable.GetString145());
                    break;

                    case Severity.Error:
                    _log.Info(StringTable.GetString146());
                    break;
            }


            // hasAccessLevelColumn is true when an access level column name is set (name mode) or
            // an access level column index is 0 or more (index mode).
            if (hasAccessLevelColumn)
            {
                // With the column present, each translation entry is logged on its own line
                // between a header message and a footer message, and a null entry is logged as
                // StringTable.GetString12().
                if (m_settings.AccessLevelTranslationList.Count > 0)
                {
                    _log.Info(StringTable.GetString147());

                    foreach (string s in m_settings.AccessLevelTranslationList)
                    {
                        _log.Info( s ?? StringTable.GetString12());
                    }

                    _log.Info(StringTable.GetString148());
                }
                else
                {
                    _log.Info(StringTable.GetString149());
                }
            }
            else
            {
                // Without the column, the configured default name is logged instead, unless it
                // equals StringTable.GetString12().
                string defaultName = m_settings.AccessLevelDefaultName;
                if (defaultName != StringTable.GetString12())
                {
                    _log.Info(StringTable.GetString150() + defaultName + StringTable.GetString151());
                }
                else
                {
                    _log.Info(StringTable.GetString152());
                }
            }

            if(m_settings.IgnoreAccessLevels)
            {
                _log.Info(StringTable.GetString153());
            }

            if (m_settings.IgnoreTempAccessLevels)
            {
                _log.Info(StringTable.GetString154());
            }

            // hasDepartmentColumn mirrors hasAccessLevelColumn, using the department column name
            // or index.
            if (hasDepartmentColumn)
            {
                if (m_settings.DepartmentTranslationList.Count > 0)
                {
                    _log.Info(StringTable.GetString155());

                    foreach (string s in m_settings.DepartmentTranslationList)
                    {
                        _log.Info(s ?? StringTable.GetString12());
                    }

                    _log.Info(StringTable.GetString156());
                }
                else
                {
                    _log.Info(StringTable.GetString157());
                }
            }
            else
            {
                string defaultName = m_settings.DepartmentDefaultName;

                if (defaultName != StringTable.GetString12())
                {
                    _log.Info(StringTable.GetString158() + defaultName + StringTable.GetString151());
                }
                else
                {
                    _log.Info(StringTable.GetString159());
                }
            }

            if (m_settings.IgnoreDepartments)
            {
                _log.Info(StringTable.GetString160());
            }

            _log.Info(StringTable.GetString161());
        }



        /// <summary>
        /// The startup order matters. Invalid settings abort with an exception before anything is
        /// created. The worker thread starts before the syncer and importer exist, but only
        /// ProcessFile uses them. The watcher starts last, so no file can be queued before
        /// _importer and _syncer are set.
        /// </summary>
        protected override void CustomStart()
        {
            _log.Debug(StringTable.GetString162());

            if (!m_settings.IsValid())
            {
                throw new Exception(StringTable.GetString163());
            }

            SetupReporting();
            LogSettings();

            m_net2XS.AddConnected(new Networking.ConnectedHandler(OnConnectionRestored));

            m_net2XS.AddDisconnected(new Networking.DisconnectedHandler(OnConnectionLost));

            _dataService = new SyncDataService(m_net2XS);

            Net2Base.DAO.UF.SetUIFieldNames(m_net2XS.GetSystemInfoRows(true, true));
            Net2Base.DAO.UF.SetPINLength(m_net2XS.GetPinLength());


            StartMessageThread();

            _syncer = new CsvUserSyncer(m_net2XS, _dataService, m_settings);


            if (m_settings.CsvHasHeaderLine)
            {
                CreateColumnImporter();
            }
            else
            {
                CreateIdImporter();
            }

            Thread.Sleep(0);

            StartFileWatcher();

        }


        /// <summary>
        /// When reporting is enabled, each report kind follows its own setting, and
        /// SendActivityReport switches both the change and the summary reports. The mail time is
        /// initialised only if at least one kind is on; otherwise an informational line is logged.
        /// </summary>
        private void SetupReporting()
        {
            if (m_settings.ReportingEnabled())
            {
                Globals.ImportLog.EnableErrorReports(m_settings.SendErrorReport);
                Globals.ImportLog.EnableWarningReports(m_settings.SendWarningReport);
                Globals.ImportLog.EnableInfoReports(m_settings.MailOnAnyModification);
                Globals.ImportLog.EnableChangeReports(m_settings.SendActivityReport);
                Globals.ImportLog.EnableSummaryReports(m_settings.SendActivityReport);

                if(m_settings.SendErrorReport || m_settings.SendWarningReport || m_settings.MailOnAnyModification || m_settings.SendActivityReport)
                {
                    Globals.ImportLog.Initialize(m_settings.MailReportHour, m_settings.MailReportMinute);
                }
                else
                { 
                    _log.Info(StringTable.GetString164());
                }
            } 
            else
            {
                // With reporting off, every report kind is disabled explicitly and Initialize is
                // never called.
                Globals.ImportLog.EnableErrorReports(false); 
                Globals.ImportLog.EnableWarningReports(false); 
                Globals.ImportLog.EnableInfoReports(false);  
                Globals.ImportLog.EnableChangeReports(false); 
                Globals.ImportLog.EnableSummaryReports(false);
                _log.Info(StringTable.GetString165());
            }
        }

        protected override void OnFailedToStart(string message)
        {
            // Logs the failure message as fatal and also sends it as a report through ImportLog.
            _log.Fatal(message);
            Globals.ImportLog.SendReport(message,StringTable.GetString166());
        }

        //handle unexpected issue 
        private void OnFileError(object sender, String message)
        {
            // The message is combined with the watcher's last seen path, which SharedFolderSync
            // records before it copies a file.
            Globals.ImportLog.AddError(StringTable.GetString167() + message + StringTable.GetString168() + _fileWatcher.GetLastSeenPath() + StringTable.GetString6());
        }

        private void OnFileReady(object sender, string sourcePath, string copyPath)
        {
            // Runs on the watcher's thread and only queues the source and copy paths, so the
            // import itself runs on the worker thread; ProcessFile deletes the copy when it is
            // done.
            _messageQueue.Enqueue(new PairTarget(sourcePath, copyPath));
        }

        private void OnConnectionRestored()
        {
            _messageQueue.Enqueue(new UserTarget());
        }

        private void OnConnectionLost()
        {
            // Sets the flag first, so files dequeued from now on are skipped, and then schedules a
            // reconnect attempt. The worker also calls this when a sync throws
            // ConnectionLostException.
            _suspended = true;
            StartReconnectTimer();
        }

        /// <summary>
        /// Runs on the worker thread when a KindResume message is dequeued; it clears the flag and
        /// cancels any pending retry.
        /// </summary>
        private void Resume()
        {
            _suspended = false;
            StopReconnectTimer();
        }

        private void StopReconnectTimer()
        {
            lock (_reconnectLock)
            {
                if(_reconnectTimer!=null)
                {
                    m_scheduler.Cancel(_reconnectTimer);
                    _reconnectTimer = null;
                }
            }
        }

        private void StartReconnectTimer()
        {
            lock (_reconnectLock)
            {
                // Monitor locks are re-entrant, so StopReconnectTimer can take _reconnectLock
                // again here; cancelling first leaves at most one retry pending.
                StopReconnectTimer();
                _reconnectTimer = m_scheduler.Schedule(5000d, new SchedulerCallback(this.OnReconnectTimer), null);
            }
        }

        /// <summary>
        /// Each failed TryConnect schedules a fresh retry, so attempts repeat until one succeeds or
        /// CustomStop cancels the pending one.
        /// </summary>
        private void OnReconnectTimer(object o)
        {
            if (m_net2XS.TryConnect())
            {
                _log.Info(StringTable.GetString169());
                _suspended = false;
                StopReconnectTimer();
            }
            else
            {
                StartReconnectTimer();
            }
        }

        protected override void CustomStop()
        {
            _log.Debug(StringTable.GetString170());
            _log.Info(string.Format(StringTable.GetString171(), _messageThread.ThreadState));

            // _stopRequested is set and the retry is cancelled before the watcher stops, and the
            // watcher is stopped before the worker is joined.
            _stopRequested = true;
            StopReconnectTimer();


            if (_fileWatcher != null)
            {
                _fileWatcher.StopWatching();
            }


            // The message is queued and joined only while the thread is in one of these states and
            // _running is still true; if the worker has already left its loop, for example after
            // repeated failures, Join is skipped.
            if (_messageThread.ThreadState == ThreadState.Running || _messageThread.ThreadState == ThreadState.WaitSleepJoin ||
                _messageThread.ThreadState == ThreadState.Suspended)
            {
                if (_running) //if we are running
                {
                    _messageQueue.Enqueue(new CardTarget());
                    _log.Info(StringTable.GetString172());
                    // Join returns only once ProcessMessages exits, which the loop shown does
                    // after a KindStop message or after an exception escapes it.
                    _messageThread.Join();
                    _log.Info(StringTable.GetString173());
                }
            }

            _log.Debug(StringTable.GetString174());
        }

        public override bool Continue()
        {
            return !_stopRequested;
        }



        /// <summary>
        /// Imports one queued file on the worker thread. Only SyncException, InvalidValueException
        /// and FormatException are caught and logged. Any other exception, such as
        /// ConnectionLostException, goes on to ProcessMessages. The finally block runs on every
        /// path, including the suspended early return, so the log is flushed and the copy at
        /// GetCopyPath is deleted each time.
        /// </summary>
        private void ProcessFile(PairTarget target)
        {
            try
            {
                App.Mailing.LogDeduplicator.Reset();

                if (_suspended)
                {
                    Globals.ImportLog.AddWarning(StringTable.GetString175() + target.GetSourcePath() + StringTable.GetString176());
                    return;
                }

                // StartImport gets both the copy path and the source path; a null result from
                // ReadUsers is logged as a warning and nothing is synced.
                _importer.StartImport(target.GetCopyPath(), target.GetSourcePath());
                List<CsvNet2User> users = _importer.ReadUsers();

                if (users != null)
                {
                    _syncer.RunSync(users);
                }
                else
                {
                    Globals.ImportLog.AddWarning(StringTable.GetString177() + target.GetSourcePath() + StringTable.GetString178());
                }
            }
            catch (Exception e) when (e is SyncException || e is Globals.InvalidValueException || e is FormatException)
            {
                // we do not want to re-throw in this case
                Globals.ImportLog.AddError(StringTable.GetString179() + target.GetSourcePath() + StringTable.GetString27() + e.Message + StringTable.GetString6());
            }
            finally
            {
                _log.Debug(StringTable.GetString180() + target.GetCopyPath() + StringTable.GetString6());
                Globals.ImportLog.Flush();
                File.Delete(target.GetCopyPath());
            }
        }


        /// <summary>
        /// Handles each message by its kind, and a message of any other kind is only logged. A
        /// ConnectionLostException suspends imports and starts the retry loop without counting as a
        /// failure. Any other exception is counted, and fatalCounter goes back to 0 after each
        /// message handled without error.
        /// </summary>
        private void ProcessMessages()
        {
            _log.Debug(StringTable.GetString181());

            try
            {
                _running = true;
                int fatalCounter = 0;

                while (_running)
                {
                    try
                    {
                        SyncTarget mess = _messageQueue.Dequeue();

                        _log.DebugFormat(StringTable.GetString182(), mess.GetLabel());


                        switch (mess.GetId())
                        {
                            case SyncTarget.KindStop:
                                _running = false;
                                break;

                            case SyncTarget.KindResume:
                                Resume();
                                break;

                            case SyncTarget.KindFile:
                                this.ProcessFile((PairTarget)mess);
                                break;
                        }

                        // we did not crash, so reset counter
                        fatalCounter = 0;
                    }
                    // our exceptions should not crash the thread
                    catch (ConnectionLostException e)
                    {
                        Globals.ImportLog.AddError(StringTable.GetString183() + e.Message + StringTable.GetString184());
                        OnConnectionLost();
                    }
                    // either net2 or lower level exception, both are considered fatal
                    catch (Exception e)
                    {
                        // The counter is compared before it is incremented. Failures one to five
                        // in a row log an error, and the sixth (5 > 4) rethrows to the outer
                        // catch, which ends the worker.
                        if (fatalCounter++ > 4)
                        {
                            throw e;
                        }
                        else
                        {
                            Globals.ImportLog.AddError(StringTable.GetString185() + e.Message + StringTable.GetString6());
                        }
                    }
                }

                // Reached only when a KindStop message ends the loop. The outer catch sends a
                // different report and also clears _running, so CustomStop then skips the queued
                // message and the Join.
                Globals.ImportLog.Flush();
                Globals.ImportLog.SendReport(StringTable.GetString186(), StringTable.GetString187());
            }
            catch (Exception e)
            {
                _running = false;
                _log.FatalFormat(string.Format(StringTable.GetString188(), e.Message, e), Array.Empty<object>());
                Globals.ImportLog.SendReport(StringTable.GetString189(), StringTable.GetString190());
            }
        }
    }
}
