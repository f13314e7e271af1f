/*
 * Works out a per-application log location and acts on the first log4net FileAppender in the
 * repository. GetLogFilePathFor builds a path under the common application data folder from a
 * directory name and the entry assembly's name; the parameterless forms pass DefaultLogName.
 * ExportLogFileTo writes the appender's current file path, as text, into that location.
 * RenameLogFile points the appender at a new file name in its existing directory.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;

namespace App.Mailing
{
    public class LogFiles
    {
        public const string LogFileName = "logfile.dat";

        public static string GetLogFilePath()
        {
            return GetLogFilePathFor(DefaultLogName);
        }

        public static string GetLogFilePathFor(string logsDirName)
        {
            var currentDirNameString =
                Assembly.GetEntryAssembly().GetName().Name;
            // The check ignores case, and the seven characters removed are the length of the
            // ".vshost" suffix.
            if (currentDirNameString.ToLower().EndsWith(".vshost"))
            {
                // "App.vshost" becomes "App"; the result is used as a folder name.
                currentDirNameString = currentDirNameString.Substring(0, currentDirNameString.Length - 7);
            }

            // Example: CommonApplicationData\NetworkServers\App\Logs\logfile.dat.
            return
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + Path.DirectorySeparatorChar + logsDirName
                + Path.DirectorySeparatorChar + currentDirNameString
                + Path.DirectorySeparatorChar + "Logs"
                + Path.DirectorySeparatorChar + LogFileName;
        }

        public static void ExportLogFile()
        {
            ExportLogFileTo(DefaultLogName);
        }

        public static void ExportLogFileTo(string logsDirName)
        {
            // Only the first FileAppender is used: the break runs whether or not writing
            // succeeded, and any failure, such as an unwritable folder, is swallowed.
            foreach (var appender in LogManager.GetRepository().GetAppenders())
            {
                if (appender is FileAppender)
                {
                    try
                    {
                        var logFilePath = GetLogFilePathFor(logsDirName);
                        var directoryName = Path.GetDirectoryName(logFilePath);
                        if (!Directory.Exists(directoryName))
                        {
                            Directory.CreateDirectory(directoryName);
                        }
                        File.WriteAllText(logFilePath, ((FileAppender)appender).File);
                    }
                    catch
                    {
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns 0 when the first FileAppender was switched, 2 when setting or activating the new
        /// file threw, and 1 when the repository has no FileAppender.
        /// </summary>
        public static int RenameLogFile(string fileName)
        {
            foreach (var appender in LogManager.GetRepository().GetAppenders())
            {
                if (appender is FileAppender)
                {
                    try
                    {
                        var theAppender = ((FileAppender)appender);
                        var dirName = Path.GetDirectoryName(theAppender.File);
                        theAppender.File = dirName +
                            Path.DirectorySeparatorChar + fileName;
                        // ActivateOptions makes the appender reopen using the changed File value.
                        theAppender.ActivateOptions();
                    }
                    catch
                    {
                        return 2;
                    }
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Mutable and static, so changing it redirects every later GetLogFilePath and
        /// ExportLogFile call.
        /// </summary>
        public static string DefaultLogName = "NetworkServers";
    }
}
