/*
 * Hands off input files. It picks one file from WatchFolder, waits until the file's contents stop
 * changing, copies them to a temporary file and raises a notification carrying both the source
 * path and the copy path. Subclasses decide when to look by overriding StartWatching and
 * StopWatching, then call PickFileToProcess or their own source, WaitForStableCopy and
 * NotifyFileReady in turn. Failures go through NotifyError to the error subscribers. The two
 * handler lists are updated without locks, while lastSeenPath and currentPath are plain fields
 * that the notifications read back.
 */
using System;
using System.IO;
using log4net;
using System.Threading;
using System.Linq;
using App.Text;

namespace App.Notifications
{
    public class FileProcessorBase
    {
        protected static readonly ILog Log = LogManager.GetLogger(StringTable.GetString119());
        /// <summary>
        /// Folder searched by PickFileToProcess. A subclass must set it before that call, because
        /// Directory.GetFiles rejects a null path.
        /// </summary>
        protected string WatchFolder;

        private DetailedNotificationHandler fileReady;
        private NotificationHandler fileError;

        /// <summary>
        /// Source file most recently taken up, set by subclasses; currentPath instead holds the
        /// temporary copy handed to subscribers.
        /// </summary>
        private string lastSeenPath;
        private string currentPath;

        public void SubscribeFileReady(DetailedNotificationHandler handler)
        {
            // Builds a new combined list and swaps it in only if the field still holds the value
            // read. Otherwise it retries with the newer value, so concurrent subscribers are not
            // lost. The other three add and remove methods use the same loop.
            DetailedNotificationHandler c2 = fileReady;
            DetailedNotificationHandler comparand;

            do
            {
                comparand = c2;
                var val = (DetailedNotificationHandler)Delegate.Combine(comparand, handler);
                c2 = Interlocked.CompareExchange(ref fileReady, val, comparand);
            } while (c2 != comparand);
        }

        public void UnsubscribeFileReady(DetailedNotificationHandler handler)
        {
            DetailedNotificationHandler c2 = fileReady;
            DetailedNotificationHandler comparand;

            do
            {
                comparand = c2;
                var val = (DetailedNotificationHandler)Delegate.Remove(comparand, handler);
                c2 = Interlocked.CompareExchange(ref fileReady, val, comparand);
            } while (c2 != comparand);
        }

        public void SubscribeFileError(NotificationHandler handler)
        {
            NotificationHandler c2 = fileError;
            NotificationHandler comparand;

            do
            {
                comparand = c2;
                var val = (NotificationHandler)Delegate.Combine(comparand, handler);
                c2 = Interlocked.CompareExchange(ref fileError, val, comparand);
            } while (c2 != comparand);
        }

        public void UnsubscribeFileError(NotificationHandler handler)
        {
            NotificationHandler c2 = fileError;
            NotificationHandler comparand;

            do
            {
                comparand = c2;
                var val = (NotificationHandler)Delegate.Remove(comparand, handler);
                c2 = Interlocked.CompareExchange(ref fileError, val, comparand);
            } while (c2 != comparand);
        }

        public virtual void StartWatching()
        {
        }

        public virtual void StopWatching()
        {
        }

        public string GetLastSeenPath()
        {
            return this.lastSeenPath;
        }

        protected void SetLastSeenPath(string path)
        {
            this.lastSeenPath = path;
        }

        public string GetCurrentPath()
        {
            return this.currentPath;
        }

        private void SetCurrentPath(string path)
        {
            this.currentPath = path;
        }

        protected void NotifyFileReady(string path)
        {
            FileProcessorBase.Log.Debug(StringTable.GetString102() + path + StringTable.GetString103());
            // Stored before invoking, so handlers and any later NotifyError text see the copy path
            // rather than the source.
            this.SetCurrentPath(path);
            try
            {
                // Handlers receive the source path first and the temporary copy second. A throwing
                // handler is only logged, and under multicast invocation the handlers after it do
                // not run.
                fileReady?.Invoke(this, this.GetLastSeenPath(), this.GetCurrentPath());
            }
            catch(Exception ex)
            {
                FileProcessorBase.Log.Error(StringTable.GetString104() + ex.Message + StringTable.GetString105());
            }
        }

        protected void NotifyError(string message)
        {
           FileProcessorBase.Log.Error(StringTable.GetString106() + message + StringTable.GetString107() + this.GetLastSeenPath() + StringTable.GetString108() + this.GetCurrentPath() + StringTable.GetString6());
           // Unlike NotifyFileReady, exceptions thrown by error handlers are not caught here and
           // reach the caller.
           fileError?.Invoke(this, message);
        }

        /// <summary>
        /// Reads the whole file every 500 ms. It returns once two successful reads are
        /// byte-for-byte equal, after writing those bytes to a new random file in the temp folder,
        /// and the returned path is that copy. It keeps polling for as long as successive reads
        /// differ.
        /// </summary>
        protected string WaitForStableCopy(string path)
        {
            string text = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            byte[] array = null;
            int num2 = 0;
            byte[] array2;
            string result;
            while (true)
            {
                array2 = null;
                try
                {
                    array2 = File.ReadAllBytes(path);
                    // A good read resets the failure count, so only consecutive failures count.
                    // The fourth in a row raises NotifyError and returns null.
                    num2 = 0;
                }
                catch (Exception ex)
                {
                    FileProcessorBase.Log.Warn(ex.Message);
                    num2++;
                    if (num2 >= 4)
                    {
                        this.NotifyError(StringTable.GetString109() + ex.Message);
                        result = null;
                        break;
                    }
                }
                if (array2 != null)
                {
                    // A failed read leaves the previous snapshot in place, so read A, failure,
                    // read A still counts as stable. The first good read only becomes the
                    // snapshot.
                    if (array != null && array.SequenceEqual(array2))
                    {
                        File.WriteAllBytes(text, array2);
                        return text;
                    }
                    array = array2;
                }
                Thread.Sleep(500);
            }
            return result;
        }

        /// <summary>
        /// Returns null when the folder holds no matching file. With several matches, the newest by
        /// creation time is chosen and every other match is renamed to another extension.
        /// </summary>
        protected string PickFileToProcess()
        {
            string[] files = Directory.GetFiles(this.WatchFolder, StringTable.GetString110());
            if (files.Length == 0)
            {
                return null;
            }
            string text;
            if (files.Length == 1)
            {
                text = files[0];
            }
            else
            {
                text = this.FindNewestFile(files);
                this.RenameOtherFiles(files, text);
            }
            return text;
        }

        protected void RenameOtherFiles(string[] files, string keep)
        {
            for (int i = 0; i < files.Length; i++)
            {
                string text = files[i];
                if (text != keep)
                {
                    this.ChangeFileExtension(text, StringTable.GetString111());
                }
            }
        }

        /// <summary>
        /// The strict comparison means that on equal creation times the file earlier in the array
        /// wins.
        /// </summary>
        protected string FindNewestFile(string[] files)
        {
            DateTime dateTime = DateTime.MinValue;
            string result = StringTable.GetString12();
            for (int i = 0; i < files.Length; i++)
            {
                string text = files[i];
                DateTime creationTime = File.GetCreationTime(text);
                if (creationTime > dateTime)
                {
                    result = text;
                    dateTime = creationTime;
                }
            }
            return result;
        }

        /// <summary>
        /// An existing file at the target name is deleted first, because File.Move fails when the
        /// destination exists. I/O and access errors are reported; other exceptions reach the caller.
        /// </summary>
        protected void ChangeFileExtension(string path, string extension)
        {
            // A null or empty path or extension makes this a no-op.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(extension))
            {
                return;
            }
            string destFileName = StringTable.GetString112();
            try
            {
                destFileName = Path.ChangeExtension(path, extension);
                if (File.Exists(destFileName))
                {
                    FileProcessorBase.Log.Debug(StringTable.GetString113() + destFileName + StringTable.GetString114());
                    File.Delete(destFileName);
                }
                File.Move(path, destFileName);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                this.NotifyError(StringTable.GetString115() + path + StringTable.GetString116() + destFileName + StringTable.GetString117() + ex.Message + StringTable.GetString118());
            }
        }
    }
}
