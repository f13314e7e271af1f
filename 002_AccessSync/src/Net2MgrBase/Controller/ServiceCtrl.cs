using System;
using System.ServiceProcess;
using System.Windows.Forms;
using Globals;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// Shows the state of the sync service and starts or stops it; a program running as that
    /// service cannot stop itself, so then the buttons are off.
    /// </summary>
    public class ServiceCtrl : PageCtrl
    {
        private readonly string m_serviceName;
        private readonly Label m_state;

        public ServiceCtrl(Form baseForm, SettingsStoreBase settings, string serviceName, bool isRunningAsService)
            : base(baseForm, settings, "Service")
        {
            m_serviceName = serviceName;
            AddRow("Service", new Label { Text = serviceName, AutoSize = true });
            m_state = AddRow("State", new Label { AutoSize = true });
            Button start = AddRow(null, new Button { Text = "Start", AutoSize = true, Enabled = !isRunningAsService });
            Button stop = AddRow(null, new Button { Text = "Stop", AutoSize = true, Enabled = !isRunningAsService });
            start.Click += (sender, e) => Run(service => service.Start(), standIn => standIn.Start());
            stop.Click += (sender, e) => Run(service => service.Stop(), standIn => standIn.Stop());
        }

        public override void Activate()
        {
            base.Activate();
            Run(service => { }, standIn => { });
        }

        /// <summary>
        /// Applies the action and shows the state, or the reason the service cannot be reached.
        /// Where the Windows service manager is absent, its stand-in does the work.
        /// </summary>
        private void Run(Action<ServiceController> action, Action<ServiceStandIn> standInAction)
        {
            try
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    var standIn = new ServiceStandIn();
                    standInAction(standIn);
                    m_state.Text = standIn.Status.ToString();
                    return;
                }
                using (var service = new ServiceController(m_serviceName))
                {
                    action(service);
                    service.Refresh();
                    m_state.Text = service.Status.ToString();
                }
            }
            catch (Exception ex)
            {
                m_state.Text = ex.Message;
            }
        }

        protected override void LoadSettings()
        {
        }

        protected override void StoreSettings()
        {
        }
    }
}
