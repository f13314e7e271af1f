/*
 * Writes one debug line with the managed heap size, the working set and the paged memory of the
 * current process, each in megabytes, adding the when label if it is not empty.
 * GetTotalMemory(true) forces a collection before measuring, and 52428800 bytes show as 50.
 */
using System.Diagnostics;
using log4net;
using Localization;

namespace App.Mailing
{
    public static class MemoryDiagnostics
    {
        private static readonly ILog log = LogManager.GetLogger(StringTable.cH());

        public static void LogMemoryUsage(string when = null)
        {
            var currentProcess = Process.GetCurrentProcess();
            var workingSet = currentProcess.WorkingSet64;
            var pagedMemory = currentProcess.PagedMemorySize64;
            // Both sizes are read before the Process object is disposed of.
            currentProcess.Dispose();
            var total = string.Format("{0}", (System.GC.GetTotalMemory(true) / (1024.0 * 1024.0)));
            var resident = string.Format("{0}", (workingSet / (1024.0 * 1024.0)));
            var pageable = string.Format("{0}", (pagedMemory / (1024.0 * 1024.0)));
            if (string.IsNullOrEmpty(when))
            {
                log.Debug("mem: total=" + total + " m; resident=" + resident + " m; pageable=" + pageable + " m");
            }
            else
            {
                log.Debug("mem: total=" + total + " m; when=" + when + " resident=" + resident + " m; pageable=" + pageable + " m");
            }
        }
    }
}
