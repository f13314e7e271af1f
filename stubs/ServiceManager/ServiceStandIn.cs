// Stand-in for the Windows service manager (System.ServiceProcess.ServiceController), which Mono on
// Linux does not implement. The service is the service program, SyncService.exe, beside the manager:
// Start runs it in the background in its foreground mode (-console) with the manager's environment,
// the state is Running while such a process lives, and Stop sends it SIGTERM, on which it stops
// cleanly, and waits for it to go.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Mono.Unix.Native;

namespace Net2MgrBase.Controller
{
    internal class ServiceStandIn
    {
        private readonly string m_program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyncService.exe");

        public ServiceControllerStatus Status
        {
            get { return Find() == 0 ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running; }
        }

        public void Start()
        {
            if (Find() == 0)
            {
                Process process = Process.Start(new ProcessStartInfo("mono", "\"" + m_program + "\" -console") { UseShellExecute = false });
                // Until the new process shows the service program's command line, or ends.
                while (Find() == 0 && !process.WaitForExit(100))
                {
                }
            }
        }

        public void Stop()
        {
            int id = Find();
            if (id != 0)
            {
                Syscall.kill(id, Signum.SIGTERM);
            }
            for (int wait = 0; wait < 600 && Find() != 0; wait++)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The process that runs this manager's service program, or 0.
        /// </summary>
        private int Find()
        {
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int id;
                if (int.TryParse(Path.GetFileName(dir), out id))
                {
                    try
                    {
                        if (File.ReadAllText(Path.Combine(dir, "cmdline")).Split('\0').Contains(m_program))
                        {
                            return id;
                        }
                    }
                    catch (IOException)
                    {
                        // The process ended while it was read.
                    }
                }
            }
            return 0;
        }
    }
}
