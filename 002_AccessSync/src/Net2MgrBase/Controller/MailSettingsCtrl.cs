/*
 * Edits the mail settings in the shared settings store. LoadSettings fills the fields from stored
 * values or defaults, StoreSettings writes them back, and the send-mails checkbox enables or
 * disables every other field and tells listeners through OnMailHandlingEnabledChanged. The on/off
 * switch is kept through ReportingEnabled rather than a plain key, and the password goes through
 * the secret read and write helpers.
 */
using System.Windows.Forms;
using Globals;
using Net2CSVSyncServerMgr.Resources;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// Mail settings read by the service's mailer; the fields follow the "send mails" switch.
    /// </summary>
    public class MailSettingsCtrl : PageCtrl
    {
        private readonly CheckBox m_enabled;
        private readonly TextBox m_host;
        private readonly NumericUpDown m_port;
        private readonly TextBox m_from;
        private readonly TextBox m_to;
        private readonly TextBox m_user;
        private readonly TextBox m_password;
        private readonly TextBox m_subjectPrefix;

        public event BoolValueChangeHandler OnMailHandlingEnabledChanged;

        public MailSettingsCtrl(Form baseForm, SettingsStoreBase settings, ToolTip tooltip)
            : base(baseForm, settings, "Mail")
        {
            m_enabled = AddRow(null, new CheckBox { Text = "Send mails", AutoSize = true });
            m_host = AddRow("SMTP server", new TextBox());
            // Limits the port to 1–65535; the NumericUpDown Value setter throws if a stored port
            // falls outside that range.
            m_port = AddRow("Port", Number(1, 65535));
            m_from = AddRow("From", new TextBox());
            m_to = AddRow("To", new TextBox());
            m_user = AddRow(Lang.user, new TextBox());
            m_password = AddRow(Lang.password, new TextBox { UseSystemPasswordChar = true });
            m_subjectPrefix = AddRow("Subject prefix", new TextBox());
            tooltip.SetToolTip(m_to, "Several addresses are separated by ';'");
            m_enabled.CheckedChanged += (sender, e) => ApplyEnabled();
        }

        private void ApplyEnabled()
        {
            foreach (Control field in new Control[] { m_host, m_port, m_from, m_to, m_user, m_password, m_subjectPrefix })
            {
                field.Enabled = m_enabled.Checked;
            }
            // Raised on every call, including the one from LoadSettings, so listeners also learn
            // the state after a load.
            OnMailHandlingEnabledChanged?.Invoke(this, m_enabled.Checked);
        }

        protected override void LoadSettings()
        {
            // Host falls back to localhost and port to 25; the other text fields fall back to
            // empty strings.
            m_host.Text = Read(SettingsStoreBase.MailHostKey, "localhost");
            m_port.Value = ReadInt(SettingsStoreBase.MailPortKey, 25);
            m_from.Text = Read(SettingsStoreBase.MailFromKey, "");
            m_to.Text = Read(SettingsStoreBase.MailToKey, "");
            m_user.Text = Read(SettingsStoreBase.MailUserKey, "");
            m_password.Text = ReadSecret(SettingsStoreBase.MailPasswordKey);
            m_subjectPrefix.Text = Read(SettingsStoreBase.MailSubjectPrefixKey, "");
            m_enabled.Checked = m_store.ReportingEnabled();
            // Called directly because CheckedChanged fires only when the value changes; if the
            // stored switch matches the current box, the fields and listeners would otherwise not
            // be updated.
            ApplyEnabled();
        }

        protected override void StoreSettings()
        {
            // The switch is saved first, through its own store method rather than a key.
            m_store.SetReportingEnabled(m_enabled.Checked);
            m_store.SetSetting(SettingsStoreBase.MailHostKey, m_host.Text);
            m_store.SetSetting(SettingsStoreBase.MailPortKey, m_port.Value.ToString());
            m_store.SetSetting(SettingsStoreBase.MailFromKey, m_from.Text);
            m_store.SetSetting(SettingsStoreBase.MailToKey, m_to.Text);
            m_store.SetSetting(SettingsStoreBase.MailUserKey, m_user.Text);
            WriteSecret(SettingsStoreBase.MailPasswordKey, m_password.Text);
            m_store.SetSetting(SettingsStoreBase.MailSubjectPrefixKey, m_subjectPrefix.Text);
        }
    }
}
