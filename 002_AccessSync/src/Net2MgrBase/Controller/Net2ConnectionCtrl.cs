/*
 * Shows the server host, port, operator ID and password on a wizard page and tries a live
 * connection with them through the gateway. Settings load into the controls on Init and go back to
 * the store only after an edit. A connection attempt uses the values on screen, saved or not. The
 * page counts as valid only after an attempt succeeds, and listeners learn of each change in
 * validity through OnValidityChanged.
 */
using System;
using System.Windows.Forms;
using AccessSync;
using Bridges;
using Globals;
using Net2CSVSyncServerMgr.Resources;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// Connection to the access-control server. The page is valid while the gateway is connected;
    /// it connects when first shown and on the Connect button.
    /// </summary>
    public class Net2ConnectionCtrl<T> : PageCtrl where T : SettingsStoreBase
    {
        private readonly OemGateway m_net2;
        private readonly TextBox m_host;
        private readonly NumericUpDown m_port;
        private readonly NumericUpDown m_operatorId;
        private readonly TextBox m_password;
        private readonly Label m_state;
        /// <summary>
        /// False until a Connect call succeeds. Each new result is compared with it, so
        /// OnValidityChanged fires only when validity really changes, not on every retry.
        /// </summary>
        private bool m_valid;

        public event BoolValueChangeHandler OnValidityChanged;

        public Net2ConnectionCtrl(Form baseForm, T settings, OemGateway net2, ToolTip tooltip)
            : base(baseForm, settings, "Server")
        {
            m_net2 = net2;
            m_host = AddRow("Host", new TextBox());
            m_port = AddRow("Port", Number(1, 65535));
            // The ceiling of int.MaxValue means the later (int) cast of the spinner value cannot
            // overflow.
            m_operatorId = AddRow("Operator ID", Number(0, int.MaxValue));
            m_password = AddRow(Lang.password, new TextBox { UseSystemPasswordChar = true });
            Button connect = AddRow(null, new Button { Text = "Connect", AutoSize = true });
            connect.Click += (sender, e) => Connect();
            m_state = AddRow(null, new Label { AutoSize = true });
        }

        protected override void LoadSettings()
        {
            // Uses the same keys and defaults that OemCredentials reads, so a store without these
            // entries shows the values the gateway would fall back to.
            m_host.Text = Read(SettingsStoreBase.HostKey, OemCredentials.DefaultHost);
            m_port.Value = ReadInt(SettingsStoreBase.PortKey, OemCredentials.DefaultPort);
            m_operatorId.Value = ReadInt(SettingsStoreBase.OperatorIdKey, OemCredentials.DefaultOperatorId);
            m_password.Text = ReadSecret(SettingsStoreBase.PasswordKey);
        }

        protected override void StoreSettings()
        {
            m_store.SetSetting(SettingsStoreBase.HostKey, m_host.Text);
            m_store.SetSetting(SettingsStoreBase.PortKey, m_port.Value.ToString());
            m_store.SetSetting(SettingsStoreBase.OperatorIdKey, m_operatorId.Value.ToString());
            WriteSecret(SettingsStoreBase.PasswordKey, m_password.Text);
        }

        public override void Activate()
        {
            base.Activate();
            // Connects each time the page is shown while not connected. Once connected, showing
            // the page again does not reconnect.
            if (!m_valid)
            {
                Connect();
            }
        }

        public override bool IsValid()
        {
            return m_valid;
        }

        private void Connect()
        {
            bool valid;
            using (new ActivationScope())
            {
                try
                {
                    // Any exception thrown here lands in the catch below. Its message goes to the
                    // status label, and the page stays invalid.
                    m_net2.Connect((int)m_operatorId.Value, m_password.Text, m_host.Text, (int)m_port.Value);
                    m_state.Text = "Connected";
                    valid = true;
                }
                catch (Exception ex)
                {
                    m_state.Text = "Not connected: " + ex.Message;
                    valid = false;
                }
            }
            if (valid != m_valid)
            {
                m_valid = valid;
                OnValidityChanged?.Invoke(this, valid);
            }
        }
    }
}
