/*
 * Polls a network share for CSV files on a single-shot timer. StartWatching runs the first
 * transfer on the caller's thread. Each transfer connects to the share with the stored
 * credentials, picks one file, waits for a stable copy and reports it through NotifyFileReady or
 * NotifyError. It then schedules the next tick unless StopWatching has run.
 */
using System;
using App.Notifications;
using App.Text;

namespace SyncStrategies
{
    public class SharedFolderSync : FileProcessorBase
    {
        private System.Timers.Timer _transferTimer;

        private string _userName;

        private string _password;

        private string _domain;

        private double _transferInterval;

        // Guards _transferTimer and _stopped between StopWatching and a tick's restart.
        private readonly object _timerLock = new object();

        private bool _stopped;

        public SharedFolderSync(string inboundCsvFolder,
         string username,
         string password,
         string domain,
         double transferIntervalInSeconds)
        {
            WatchFolder = inboundCsvFolder;
            _domain = domain;
            _password = password;
            _userName = username;
            // Converted to milliseconds for System.Timers.Timer, so 30 seconds becomes 30000.
            _transferInterval = transferIntervalInSeconds * 1000;
        }
        public override void StartWatching()
        {
            _stopped = false;
            OnTransferTimer(this, null);
        }

        public override void StopWatching()
        {
            lock (_timerLock)
            {
                _stopped = true;
                StopTimer();
            }
        }

        private void StopTimer()
        {
            if (_transferTimer != null)
            {
                _transferTimer.Enabled = false;
                _transferTimer.Dispose();
                _transferTimer = null;
            }
        }

        private void RestartTimer()
        {
            StopTimer();
            _transferTimer = new System.Timers.Timer(_transferInterval);
            // With AutoReset false each timer fires once, so ticks never overlap and the next wait
            // begins only after the previous transfer ends. Example: a 30 second interval and a 10
            // second transfer start transfers 40 seconds apart.
            _transferTimer.AutoReset = false;
            _transferTimer.Elapsed += OnTransferTimer;
            _transferTimer.Enabled = true;
        }

        private void OnTransferTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                TransferFile();
            }
            finally
            {
                // A tick that was still transferring when StopWatching ran schedules no next one.
                lock (_timerLock)
                {
                    if (!_stopped)
                    {
                        RestartTimer();
                    }
                }
            }
        }

        private void TransferFile()
        {
            string targetfile = null;
            string srcfile = StringTable.GetString112();

            try
            {
                var nC = new System.Net.NetworkCredential(_userName, _password, _domain);
                // The using block disposes the SharedFolder when the block ends, including on the
                // early return below.
                using (new NetworkUtils.SharedFolder(WatchFolder, nC))
                {
                    srcfile = PickFileToProcess();
                    if (null == srcfile) return;

                    SetLastSeenPath(srcfile);

                    // A null copy is not reported through NotifyFileReady.
                    targetfile = WaitForStableCopy(srcfile);

                    if (targetfile != null)
                    {
                        NotifyFileReady(targetfile);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and passed to NotifyError instead of being thrown out of
                // TransferFile, and polling goes on at the next tick.
                FileProcessorBase.Log.Error(StringTable.GetString338() + srcfile + StringTable.GetString330() + targetfile + StringTable.GetString331() + e.Message + StringTable.GetString4());
                NotifyError(e.Message);
            }
            finally
            {
                // Runs on success, on failure and on the early return, and changes the extension
                // of whatever srcfile holds at that point to StringTable.GetString337().
                ChangeFileExtension(srcfile, StringTable.GetString337());
            }
        }
    }
}
