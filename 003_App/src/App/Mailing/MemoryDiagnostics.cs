using System.Diagnostics;
using log4net;
using Localization;

namespace App.Mailing
{
    public static class MemoryDiagnostics
    {
        /// <summary>
        /// Logs managed heap, working set and paged memory in MiB.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(StringTable.cH());

        public static void LogMemoryUsage(string m = null)
        {
            var currentProcess = Process.GetCurrentProcess();
            var l3 = currentProcess.WorkingSet64;
            var l5 = currentProcess.PagedMemorySize64;
            currentProcess.Dispose();
            // GetTotalMemory(true) forces a collection first, so this call is costly and changes
            // the managed figure it reports.
            var t = string.Format("{0}", (System.GC.GetTotalMemory(true) / (1024.0 * 1024.0)));
            var resident = string.Format("{0}", (l3 / (1024.0 * 1024.0)));
            var pageable = string.Format("{0}", (l5 / (1024.0 * 1024.0)));
            if (string.IsNullOrEmpty(m))
            {
                log.Debug("mem: total=" + t + " m; resident=" + resident + " m; pageable=" + pageable + " m");
            }
            else
            {
                log.Debug("mem: total=" + t + " m; when=" + m + " resident=" + resident + " m; pageable=" + pageable + " m");
            }
        }
    }
}
