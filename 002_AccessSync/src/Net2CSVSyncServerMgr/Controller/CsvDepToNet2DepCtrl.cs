/*
 * Edits the mapping from CSV department names to Net2 department names. Init parses the stored
 * "csv|net2" strings from SyncSettings into the panel's ValueMap. The user edits that map in a
 * panel added to the host form. WriteSettings turns the map back into "key|value" strings.
 * IsChanged compares the panel map with a fresh parse of the settings. Both IsChanged and
 * WriteSettings do nothing until Activate has run and while MustBeConcealed is true.
 */
using AccessSync;
using Net2MgrBase.Controller;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Net2CSVSyncServerMgr.Controller {
  public class CsvDepToNet2DepCtrl : I_Controller {

    private CsvDepPanel m_panel;
    private SyncSettings m_settings;
    private bool m_activated;

    /// <summary>
    /// Write-only feeds for the panel: Net2 names become the selectable options, and CSV names
    /// become the rows.
    /// </summary>
    public List<string> AllNet2DepNames { set => m_panel.Options = value; }
    public List<string> AllCsvDepNames { set => m_panel.RowNames = value; }


    public bool MustBeConcealed { get; set; }

    /// <summary>
    /// The panel sits at a fixed offset, stretches with the form, and stays hidden until Activate.
    /// </summary>
    public CsvDepToNet2DepCtrl(Form baseForm, SyncSettings settings, ToolTip tooltip) {
      m_settings = settings;
      m_panel = new CsvDepPanel(tooltip);
      baseForm.Controls.Add(m_panel);
      m_panel.Location = new System.Drawing.Point(38, 68);
      m_panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      m_panel.Visible = false;
    }
    public void Activate() {
      using (new ActivationScope()) {
        m_panel.Visible = true;
      }
      // m_activated is never reset, so after a later DeActivate, IsChanged and WriteSettings still
      // act on the panel's map.
      m_activated = true;
      m_logger.Debug("Activated");
    }
    public void DeActivate() {
      m_panel.Visible = false;
      m_logger.Debug("Deactivated");
    }
    public void Init() {
      m_panel.ValueMap = GetSelectedNet2DepsByCsvDepFromSettings();
    }
    /// <summary>
    /// Each entry is split on '|' and kept only if it has exactly two parts. For example,
    /// "Sales|HR" maps Sales to HR, while "Sales" or "a|b|c" is dropped. For a repeated CSV name,
    /// the first entry wins.
    /// </summary>
    private Dictionary<string, string> GetSelectedNet2DepsByCsvDepFromSettings() {
      List<string> keyValStrings = m_settings.getCsvDep2Net2DepRelation();
      Dictionary<string, string> retVal = new Dictionary<string, string>();
      foreach (var keyValString in keyValStrings) {
        string[] keyValTmp = keyValString.Split(new char[] { '|' });
        if (keyValTmp.Length == 2 && !retVal.ContainsKey(keyValTmp[0])) {
          retVal.Add(keyValTmp[0], keyValTmp[1]);
        }
      }
      return retVal;
    }
    public bool IsChanged() {
      //if transfer of data is off, don't report changes on the backside
      if (MustBeConcealed || !m_activated) { return false; }

      Dictionary<string, string> net2DepByCsvDepFromSettings = GetSelectedNet2DepsByCsvDepFromSettings();
      Dictionary<string, string> net2DepByCsvDepFromGui = m_panel.ValueMap;

      // Equal counts plus every GUI key having the same value in the settings map means the two
      // maps are identical, because dictionary keys are unique.
      if (net2DepByCsvDepFromSettings.Count != net2DepByCsvDepFromGui.Count) { return true; }

      foreach (var kvFromGui in net2DepByCsvDepFromGui) {
        if (net2DepByCsvDepFromSettings.ContainsKey(kvFromGui.Key)) {
          if (net2DepByCsvDepFromSettings[kvFromGui.Key] != kvFromGui.Value) { return true; }
        } else { return true; }
      }
      return false;
    }

    public bool IsValid() {
      return true;
    }

    public void WriteSettings() {

      //if transfer of data is off, don't touch the settings
      if (!m_activated || MustBeConcealed) { return; }

      Dictionary<string, string> net2DepByCsvDep = m_panel.ValueMap;
      List<string> relations = new List<string>();

      m_logger.Debug("CsvDepToNet2DepCtrl() saving:");

      foreach (KeyValuePair<string, string> kv in net2DepByCsvDep) {
        // Uses the same '|' layout that GetSelectedNet2DepsByCsvDepFromSettings splits on.
        string keyValString = kv.Key + "|" + kv.Value;
        relations.Add(keyValString);
        m_logger.Debug(keyValString);
      }
      m_settings.setCsvDep2Net2DepRelation(relations);
    }

    protected static readonly log4net.ILog m_logger =
    log4net.LogManager.GetLogger("CsvDepToNet2Dep");

  }

}
