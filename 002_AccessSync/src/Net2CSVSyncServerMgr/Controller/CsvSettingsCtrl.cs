/*
 * Moves the CSV source settings between SyncSettings and a panel: folder, header-line flag,
 * comment character, network credentials and sync interval. Init fills the panel from the
 * settings. Each panel change runs HandleChange, which recomputes validity and raises
 * OnValidityChanged only when it flips. A folder that starts with two backslashes is treated as a
 * network share. For a share, credentials are enabled and the network folder, user, password,
 * domain and interval are stored. For any other path, only the local folder is stored. IsChanged
 * and WriteSettings are inert before Activate and while MustBeConcealed is true.
 */
using AccessSync;
using System;
using Net2MgrBase.Controller;
using System.Windows.Forms;

namespace Net2CSVSyncServerMgr.Controller {
  class CsvSettingsCtrl : I_Controller {

    private static readonly log4net.ILog m_logger =
    log4net.LogManager.GetLogger("CsvSettingsCtrl");

    public event BoolValueChangeHandler OnValidityChanged;

    private SyncSettings m_settings;
    private CsvSettingsPanel m_panel;

    private bool m_valid = false;
    private bool m_activated = false;

    public bool CsvHasHeaderLine { get { return m_panel.CsvHasHeaderLine(); } }
    public string CsvFolder { get { return m_panel.CsvFolder(); } }
    public char CsvCommentChar { get => m_panel.getCommentChar(); set => m_panel.setCommentChar(value); }

    public bool MustBeConcealed { get; set; }

    public CsvSettingsCtrl(Form baseForm, SyncSettings settings, ToolTip tooltip) {
      m_settings = settings;
      m_panel = new CsvSettingsPanel(tooltip);
      m_panel.AddSettingsChanged(new EventHandler(HandleChange));
      baseForm.Controls.Add(m_panel);
      m_panel.Location = new System.Drawing.Point(38, 68);
      m_panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      m_panel.Visible = false;
    }
    public void Init() {
      m_panel.setSyncIntervalSec(m_settings.getSyncIntervalSec());
      // The panel has a single folder box, so it shows either the network folder or the local
      // folder, depending on the stored network flag.
      m_panel.setCsvFolder(m_settings.getIsFileOnNetwork() ? m_settings.getNetworkFolder() : m_settings.getLocalFolder());
      m_panel.setUserName(m_settings.getCsvUserName());
      m_panel.setPassword(m_settings.getCsvPassword());
      m_panel.setDomain(m_settings.getNetworkFileDomain());
      m_panel.setCsvHasHeaderLine(m_settings.getHasHeaderLine());
      m_panel.setCommentChar(m_settings.getCommentChar());
      // A stored comment char of 0 means no custom character, so the custom option is checked only
      // for a non-zero char.
      m_panel.setUseCustomCommentChar(m_settings.getCommentChar() != 0);
      // Seeds m_valid so that the first HandleChange raises OnValidityChanged only on a real
      // transition.
      m_valid = IsValid();
    }
    public void Activate() {
      m_panel.Visible = true;
      m_activated = true;
      m_logger.Debug("Activated");
    }
    public void DeActivate() {
      m_panel.Visible = false;
    }
    /// <summary>
    /// The only check is a non-blank folder. While concealed, the controller always counts as valid
    /// so it cannot block the form.
    /// </summary>
    public bool IsValid() {
      if (MustBeConcealed) { return true; }

      bool isValid = true;
      if (String.IsNullOrWhiteSpace(m_panel.CsvFolder())) { isValid = false; }

      m_logger.Debug(String.Format("Path supplied: '{0}' Valid: {1}.", m_panel.CsvFolder(), isValid));

      // The credential fields follow the typed path on every check. For example, "\\srv\share"
      // enables them and "C:\data" disables them (the literal "\\\\" is two backslashes).
      m_panel.SetCredentialsDisabled(!m_panel.CsvFolder().StartsWith("\\\\"));
      return isValid;
    }

    public bool IsChanged() {
      //if transfer of data is off, don't report changes on the backside
      if (MustBeConcealed || !m_activated) { return false; }

      bool isOnServer = m_settings.getIsFileOnNetwork();
      bool newPathIsOnServer = m_panel.CsvFolder().StartsWith("\\\\");

      // These comparisons apply to both kinds of path. Switching between a local folder and a
      // share counts as a change on its own.
      bool isChanged =
          m_panel.CsvHasHeaderLine() != m_settings.getHasHeaderLine() ||
          m_panel.getCommentChar() != m_settings.getCommentChar() ||
          newPathIsOnServer != isOnServer;

      // For a share, the interval and all credentials are compared against the network fields. For
      // a local path, only the local folder is compared, so interval or credential edits made on a
      // local path are not reported. WriteSettings does not store them either.
      if (newPathIsOnServer) {
        isChanged = (m_settings.getSyncIntervalSec() != m_panel.getSyncIntervalSec() ||
                    m_settings.getNetworkFolder() != m_panel.CsvFolder() ||
                    m_settings.getCsvUserName() != m_panel.getUserName() ||
                    m_settings.getCsvPassword() != m_panel.getPassword() ||
                    m_settings.getNetworkFileDomain() != m_panel.getDomain() ||
                    newPathIsOnServer != isOnServer)
                    || isChanged;
      } else {
        isChanged = m_settings.getLocalFolder() != m_panel.CsvFolder()
                   || isChanged;
      }

      m_logger.DebugFormat("IsChanged(): {0}.", isChanged);
      return isChanged;
    }

    /// <summary>
    /// Wired to the panel's change event in the constructor. The event fires only when the validity
    /// flag flips, not on every edit.
    /// </summary>
    public void HandleChange(object sender, System.EventArgs e) {
      bool formerValidity = m_valid;
      m_valid = IsValid();
      if (formerValidity != m_valid) {
        OnValidityChanged?.Invoke(this, m_valid);
      }
    }

    public void WriteSettings() {

      //if transfer of data is off, don't touch the settings
      if (MustBeConcealed || !m_activated) { return; }

      m_settings.setHasHeaderLine(m_panel.CsvHasHeaderLine());
      m_settings.setCommentChar(m_panel.getCommentChar());

      // The local branch leaves the stored network folder, credentials, domain and interval as
      // they were. Only the network flag switches back.
      if (m_panel.CsvFolder().StartsWith("\\\\")) {
        m_settings.setIsFileOnNetwork(true);
        m_settings.setNetworkFolder(m_panel.CsvFolder());
        m_settings.setCsvUserName(m_panel.getUserName());
        m_settings.setCsvPassword(m_panel.getPassword());

        m_settings.setNetworkFileDomain(m_panel.getDomain());
        m_settings.setSyncIntervalSec(m_panel.getSyncIntervalSec());

        // The log line includes the user name and domain but not the password.
        m_logger.Debug("Write settings: Using a *remote* folder: '" + m_panel.CsvFolder() + "', user name: '" + m_panel.getUserName() + "', " +
          String.Format("remote domain: '{0}', interval: {1} sec, ", m_panel.getDomain(), m_panel.getSyncIntervalSec()) +
          String.Format("has header line: {0}, ", m_panel.CsvHasHeaderLine()) +
          String.Format("comment char: '{0}'.", m_panel.getCommentChar()));
      } else {
        m_settings.setIsFileOnNetwork(false);
        m_settings.setLocalFolder(m_panel.CsvFolder());

        m_logger.Debug("Write settings: Using a *local* folder: '" + m_panel.CsvFolder() + "', " +
          String.Format("has header line: {0}, ", m_panel.CsvHasHeaderLine()) +
          String.Format("comment char: '{0}'.", m_panel.getCommentChar()));
      }
    }
  }
}
