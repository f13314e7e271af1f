/*
 * Shows one bit of the stored integer log level as a checkbox and writes the level back with only
 * that bit changed, leaving the other bits as they were read.
 */
using System.Windows.Forms;
using Globals;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// Logging options kept in the log level setting; flag 4096 logs every mail the service sends.
    /// </summary>
    public class LogCtrl : PageCtrl
    {
        private const int VerboseMailLogFlag = 4096;

        private readonly CheckBox m_verboseMailLog;
        private int m_logLevel;

        public LogCtrl(Form baseForm, SettingsStoreBase settings)
            : base(baseForm, settings, "Logging")
        {
            m_verboseMailLog = AddRow(null, new CheckBox { Text = "Log every mail that is sent", AutoSize = true });
            AddRow("Settings file", new Label { Text = settings.SettingsFilePath, AutoSize = true });
        }

        protected override void LoadSettings()
        {
            m_logLevel = ReadInt(SettingsStoreBase.LogLevelKey, 0);
            m_verboseMailLog.Checked = (m_logLevel & VerboseMailLogFlag) != 0;
        }

        protected override void StoreSettings()
        {
            // The other bits come from the value read in LoadSettings; for example, 4097 unchecked
            // becomes 1, and 1 checked becomes 4097.
            m_logLevel = m_verboseMailLog.Checked ? m_logLevel | VerboseMailLogFlag : m_logLevel & ~VerboseMailLogFlag;
            m_store.SetSetting(SettingsStoreBase.LogLevelKey, m_logLevel.ToString());
        }
    }
}
