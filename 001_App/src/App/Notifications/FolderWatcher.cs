/*
 * Watches one folder for matching files and runs each through the base pipeline: wait until the
 * file can be opened, wait for a stable temporary copy, notify subscribers with it, then rename
 * the source to another extension. StartWatching first handles one file already present and then
 * enables events. Created and Changed events both go through ProcessFile, and lastEventTime
 * together with the last seen path drops repeated Changed events for a file just handled.
 */
using System;
using System.IO;
using log4net;
using System.Threading;
using App.Text;

namespace App.Notifications
{
    public class FolderWatcher : FileProcessorBase
    {
        /// <summary>
        /// Time ProcessFile last started; OnChanged uses it to ignore repeats within 10 seconds.
        /// </summary>
        private DateTime lastEventTime;
        private FileSystemWatcher watcher;

        public FolderWatcher(string folder)
        {
            this.WatchFolder = folder;
            this.lastEventTime = DateTime.MinValue;
            this.watcher = new FileSystemWatcher();
            this.watcher.Filter = StringTable.GetString110();
            this.watcher.NotifyFilter = NotifyFilters.LastWrite;
            this.watcher.Created += new FileSystemEventHandler(this.OnCreated);
            this.watcher.Changed += new FileSystemEventHandler(this.OnChanged);
            // Events stay disabled until StartWatching enables them, so nothing is raised during
            // construction.
            this.watcher.Path = folder;
        }

        public override void StartWatching()
        {
            // Handled before events are turned on, so a file present at start is taken up without
            // needing a change event.
            this.ProcessExistingFile();
            this.watcher.EnableRaisingEvents = true;
        }

        public override void StopWatching()
        {
            this.watcher.EnableRaisingEvents = false;
        }

        private void ProcessExistingFile()
        {
            string text = StringTable.GetString112();
            string text2 = StringTable.GetString112();
            try
            {
                text = this.PickFileToProcess();
                if (text == null)
                {
                    return;
                }
                FileProcessorBase.Log.Debug(StringTable.GetString328() + text + StringTable.GetString4());
                this.ProcessFile(text);
            }
            catch (Exception ex)
            {
                FileProcessorBase.Log.Error(StringTable.GetString329() + text + StringTable.GetString330() + text2 + StringTable.GetString331() + ex.Message + StringTable.GetString4());
                this.NotifyError(ex.Message);
            }
        }

        private void OnCreated(object sender, FileSystemEventArgs args)
        {
            FileProcessorBase.Log.DebugFormat(StringTable.GetString332(), args.Name);
            this.ProcessFile(args.FullPath);
        }

        private void OnChanged(object sender, FileSystemEventArgs args)
        {
            // Skips a Changed event for the same full path as the last processed file when less
            // than 10 seconds have passed since that processing began. Example: processed at 0 s,
            // a Changed event at 3 s is ignored and one at 12 s is processed. Created events have
            // no such check.
            if (!string.IsNullOrEmpty(base.GetLastSeenPath()) && args.FullPath.Equals(base.GetLastSeenPath()) && DateTime.Now.Subtract(this.lastEventTime).TotalSeconds < 10.0)
            {
                return;
            }
            FileProcessorBase.Log.DebugFormat(StringTable.GetString333(), args.Name);
            this.ProcessFile(args.FullPath);
        }

        private bool WaitForAccess(string path)
        {
            int num = 0;
            string text = StringTable.GetString334();
            while (num < 5)
            {
                try
                {
                    // This FileStream constructor asks for read and write access, so opening
                    // succeeds only when no other handle blocks that. The stream is closed at
                    // once.
                    using (FileStream fileStream = new FileStream(path, FileMode.Open))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // Up to five attempts 500 ms apart, about 2.5 seconds in all; the message of
                    // the fifth failure goes into the error notice.
                    num++;
                    Thread.Sleep(500);
                    if (num == 5)
                    {
                        text = ex.Message;
                    }
                }
            }
            this.NotifyError(StringTable.GetString335() + path + StringTable.GetString336() + text + StringTable.GetString6());
            return false;
        }

        private void ProcessFile(string path)
        {
            string text = StringTable.GetString112();
            // Recorded before any waiting, so OnChanged can filter events raised while this file
            // is being handled.
            base.SetLastSeenPath(path);
            this.lastEventTime = DateTime.Now;
            try
            {
                if (!this.WaitForAccess(path))
                {
                    return;
                }
                text = this.WaitForStableCopy(path);
                if (text != null)
                {
                    this.NotifyFileReady(text);
                }
            }
            catch (Exception ex)
            {
                this.NotifyError(ex.Message);
            }
            finally
            {
                // Runs even when access was not gained or copying failed. The source is therefore
                // renamed in every case where the rename itself succeeds.
                this.ChangeFileExtension(path, StringTable.GetString337());
            }
        }
    }
}
