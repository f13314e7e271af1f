using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Threading;
using Globals;
using log4net;
using log4net.Config;
using Mono.Unix;
using Mono.Unix.Native;
using Networking;

namespace Net2SrvBase
{
    /// <summary>
    /// Entry of a service program: runs its logic as a Windows service, or in the foreground when
    /// started with -console or outside the service manager (Ctrl+C, or off Windows SIGTERM, stops it).
    /// </summary>
    public class BaseProgram<T> where T : SettingsStoreBase, new()
    {
        protected static readonly ILog m_logger;
        private static BaseLogic<T> _logic;

        static BaseProgram()
        {
            if (System.Configuration.ConfigurationManager.GetSection("log4net") != null)
            {
                XmlConfigurator.Configure();
            }
            else
            {
                BasicConfigurator.Configure();
            }
            m_logger = LogManager.GetLogger("Program");
        }

        protected static void SetService(Assembly assembly, string serviceName, string displayName)
        {
            ServiceHost.Assembly = assembly;
            ServiceHost.ServiceName = serviceName;
            ServiceHost.DisplayName = displayName;
        }

        protected static void SetLogic(BaseLogic<T> logic)
        {
            _logic = logic;
        }

        protected static void HandleMain(string[] args)
        {
            bool console = args.Any(a => a.Equals("-console", StringComparison.OrdinalIgnoreCase))
                || Environment.UserInteractive || Environment.OSVersion.Platform != PlatformID.Win32NT;
            if (!console)
            {
                ServiceBase.Run(new LogicService(_logic));
                return;
            }

            // Set before the start, so that a SIGTERM during the start stops the service once started.
            Func<bool> terminated = Environment.OSVersion.Platform == PlatformID.Win32NT ? () => false : Terminated();
            m_logger.Info(ServiceHost.DisplayName + " runs in the foreground; Ctrl+C stops it");
            if (!_logic.Start())
            {
                // Exit, not return: a worker or timer the failed start had begun would keep the process alive.
                Environment.Exit(1);
            }
            ManualResetEvent cancelled = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                cancelled.Set();
            };
            while (_logic.Continue() && !cancelled.WaitOne(500) && !terminated())
            {
            }
            _logic.Stop();
        }

        /// <summary>
        /// Without the Windows service manager, SIGTERM stops the service as Ctrl+C does. Mono's
        /// own library is loaded only here, off Windows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Func<bool> Terminated()
        {
            var signal = new UnixSignal(Signum.SIGTERM);
            return () => signal.IsSet;
        }

        private class LogicService : ServiceHost
        {
            private readonly BaseLogic<T> _serviceLogic;

            public LogicService(BaseLogic<T> logic)
            {
                _serviceLogic = logic;
                ((ServiceBase)this).ServiceName = ServiceHost.ServiceName;
            }

            protected override void OnStart(string[] args)
            {
                if (!_serviceLogic.Start())
                {
                    ExitCode = 1;
                    Stop();
                }
            }

            protected override void OnStop()
            {
                _serviceLogic.Stop();
            }
        }
    }
}
