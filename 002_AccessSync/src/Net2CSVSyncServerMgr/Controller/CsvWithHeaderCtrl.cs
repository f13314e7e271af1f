/*
 * Configures how a CSV file that has a header row maps onto Net2 user fields. It overrides the
 * base controller's hooks so that every column is resolved through the header text in
 * m_csvHeaderRow. SetHeaderRow accepts a header only if no cell is blank and no text repeats.
 * Otherwise it empties the header, so every name lookup returns -1. Key, card and field relations,
 * the department and access-level column names, the separator and the example file path are stored
 * by column name. MustBeConcealed starts true, so until it is cleared the controller reports valid
 * and unchanged and writes nothing.
 */
using AccessSync;
using Net2CSVSyncServerMgr.DAOs;
using Net2CSVSyncServerMgr.Resources;
using System.Linq;
using System.Collections.Generic;
using System;
using Net2Base.Generic;
using Net2MgrBase.Controller;
using System.Windows.Forms;
using Globals;

namespace Net2CSVSyncServerMgr.Controller {
  /// <summary>
  /// Maps CSV columns to user fields by header name. Stored settings refer to columns by name, and
  /// lookups match case.
  /// </summary>
  class CsvWithHeaderCtrl : CsvBaseCtrl, I_Controller {

    /// <summary>
    /// Starts empty, so lookups return -1 until a valid header has been set. SetHeaderRow replaces
    /// this reference, while the invalid-header paths clear it in place.
    /// </summary>
    private CsvRow m_csvHeaderRow = new CsvRow();

    /// <summary>
    /// Defaults to hidden, unlike the other controllers. It must be set to false before any change
    /// is reported or written.
    /// </summary>
    public bool MustBeConcealed { get; set; } = true;

    public CsvWithHeaderCtrl(Form baseForm, SyncSettings settings, ToolTip tooltip) {
      m_settings = settings;
      m_panel = new CsvImportControl(tooltip);
      m_panel.NameChanged += new NameChangedHandler(HandleCsvFileAvailable);
      m_panel.UserFieldChanged += new UserFieldChangedHandler(HandleColumnAssigned);
      baseForm.Controls.Add(m_panel as CsvImportControl);
      (m_panel as CsvImportControl).Location = new System.Drawing.Point(38, 68);
      (m_panel as CsvImportControl).Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      (m_panel as CsvImportControl).Visible = false;
    }

    protected override List<string> GetCardColumnFromSettings() {
      return m_settings.getCardColName();
    }
    protected override List<string> GetKeyColumnsFromSettings() {
      return m_settings.getKeyColName();
    }
    protected override List<string> GetColumnNameFieldNameRelationFromSetting() {
      return m_settings.getFieldNameCsvColNameRelation();
    }
    protected override bool HasHeaderRow() {
      return true;
    }

    /// <summary>
    /// Resolves the stored department column name against the current header. If the name is
    /// absent, the department entry is left untouched. An empty stored name means nothing was
    /// configured, so only a non-empty missing name is logged. m_allCnufList must contain a
    /// CsvNet2Department, or First throws.
    /// </summary>
    protected override void AssignDepartmentCsvColumnFromSettings() {

      string depColName = m_settings.getDeptColumnName();
      int depCsvColIdx = GetCsvColIndexByCsvColName(depColName);
      if (depCsvColIdx == -1) {
        if (depColName != "") { 
          m_logger.Info("Department col name: '" + 
            depColName + "' is not present in the current example csvFile: '" + 
            m_panel.ExampleFile + "'");
        }
        return;
      }

      var depCnuf =
      m_allCnufList.First(x => x is CsvNet2Department) as CsvNet2Department;

      depCnuf.CsvColumnName = depColName;
      depCnuf.CsvColumnIndex = depCsvColIdx;
    }

    /// <summary>
    /// Same resolution as the department column, but for the access-level column and its
    /// CsvNet2AccessLevel entry.
    /// </summary>
    protected override void AssignAccessLevelCsvColumnFromSettings() {

      string acclevColName = m_settings.getAccLevelColumnName();
      int acclevCsvColIdx = GetCsvColIndexByCsvColName(acclevColName);
      if (acclevCsvColIdx == -1) {
        if (acclevColName != "") { 
          m_logger.Info("Access col name: '" + 
            acclevColName + "' is not present in the current example csvFile: '" + 
            m_panel.ExampleFile + "'");
        }
        return;
      }

      var alCnuf =
      m_allCnufList.First(x => x is CsvNet2AccessLevel) as CsvNet2AccessLevel;

      alCnuf.CsvColumnName = acclevColName;
      alCnuf.CsvColumnIndex = acclevCsvColIdx;
    }


    /// <summary>
    /// While concealed, the controller always counts as valid. Otherwise the result follows the
    /// m_valid flag.
    /// </summary>
    public bool IsValid() {
      return MustBeConcealed || m_valid;
    }

    /// <summary>
    /// Rebuilds the key, card and field lists from the current assignments and compares each with
    /// its stored list. It then compares the separator, department and access-level names, and
    /// example file path. The first difference short-circuits to true.
    /// </summary>
    public bool IsChanged() {

      if (MustBeConcealed || !m_activated) { return false; }

      List<string> fieldNamesCsvColumNames = new List<string>();
      List<string> keyColNames = new List<string>();
      List<string> cardColNames = new List<string>();

      string csvDepCol = GetDepartmentColumnName();
      string csvAccLevCol = GetAccessLevelColumnName();

      GetCurrentSettings(fieldNamesCsvColumNames, keyColNames, cardColNames);

      return IsDifferent(m_settings.getFieldNameCsvColNameRelation(),
                         fieldNamesCsvColumNames) ||
             IsDifferent(m_settings.getCardColName(),
                         cardColNames) ||
             IsDifferent(m_settings.getKeyColName(),
                         keyColNames) ||
             m_settings.getCsvSeparator() != m_sepCharUsed ||
             m_settings.getDeptColumnName() != csvDepCol ||
             m_settings.getAccLevelColumnName() != csvAccLevCol ||
             m_settings.getCsvExampleFile() != m_panel.ExampleFile;
    }

    /// <summary>
    /// Key columns are stored by header text, so a key survives columns being reordered in a later
    /// file.
    /// </summary>
    protected override string GetKeyFieldByIndex(int colIdx) {
      return GetCsvColNameByIndex(colIdx);
    }
    protected override string GetExampleFileFromSettings() {
      return m_settings.getCsvExampleFile();
    }

    public void WriteSettings() {
      //if transfer of data is off, don't touch the settings
      if (MustBeConcealed || !m_activated) { return; }

      List<string> fieldNamesCsvColumNames = new List<string>();
      List<string> keyColNames = new List<string>();
      List<string> cardColNames = new List<string>();

      string csvDepCol = GetDepartmentColumnName();
      string csvAccLevCol = GetAccessLevelColumnName();

      GetCurrentSettings(fieldNamesCsvColumNames, keyColNames, cardColNames);

      m_settings.setKeyColName(keyColNames);
      m_settings.setCardColName(cardColNames);
      m_settings.setFieldNameCsvColNameRelation(fieldNamesCsvColumNames);

      m_settings.setCsvSeparator(m_sepCharUsed);
      m_settings.setAccLevelColumnName(csvAccLevCol);
      m_settings.setDeptColumnName(csvDepCol);

      //just save example file for later comparisons
      m_logger.Debug("Example file used: '" + m_panel.ExampleFile + "'");
      m_settings.setCsvExampleFile(m_panel.ExampleFile);

      foreach (string keyField in keyColNames) {
        m_logger.Debug("Key: '" + keyField + "'");
      }
      foreach (string cardNumber in cardColNames) {
        m_logger.Debug("Card: '" + cardNumber + "'");
      }
      foreach (string userField in fieldNamesCsvColumNames) {
        m_logger.Debug("User field: '" + userField + "'");
      }
      m_logger.Debug(String.Format("Department col name: {0}, access level col name: {1}, sep char: '{2}'.",
        csvDepCol, csvAccLevCol, m_sepCharUsed));
    }
    /// <summary>
    /// An unassigned department yields "", the same value AssignDepartmentCsvColumnFromSettings
    /// treats as not configured, so saving and reloading round-trips.
    /// </summary>
    private string GetDepartmentColumnName() {

      var depCnuf = m_allCnufList.First(x => x is CsvNet2Department) as CsvNet2Department;

      if (depCnuf.IsAssigned) {
        return depCnuf.CsvColumnName;
      }
      return "";
    }
    private string GetAccessLevelColumnName() {

      var cnaclnf = m_allCnufList.First(x => x is CsvNet2AccessLevel) as CsvNet2AccessLevel;

      if (cnaclnf.IsAssigned) {
        return cnaclnf.CsvColumnName;
      }
      return "";
    }

    /// <summary>
    /// Identifies a field assignment by header name plus field reference. For example, a field on
    /// column "Email" gives "Email|" followed by its reference.
    /// </summary>
    protected override string GetKey(CsvNet2UserField cnuf) {
      return cnuf.CsvColumnName + "|" + cnuf.Net2FieldReference;
    }

    /// <summary>
    /// Re-resolves assignments by name after a new header is loaded. For keys, the index list is
    /// rebuilt with fresh indexes and names no longer present are dropped: a key on "Id" at 0
    /// becomes (1, "Id") under header "Name,Id". Cards only have their encoding flag reset. Other
    /// assigned fields get their index looked up again, which is -1 if the name is gone, while the
    /// name itself is kept.
    /// </summary>
    protected override void RemoveInvalidSettings() {
      foreach (var cnuf in m_allCnufList) {
        if (cnuf is CsvNet2Key) {
          //check the csv col names and indexes of a key
          var key = cnuf as CsvNet2Key;
          List<ColumnNameIndex> itemsToBeRemoved = new List<ColumnNameIndex>(key.CsvKeyColumnNameIndexes);
          key.CsvKeyColumnNameIndexes.Clear();

          foreach (var nameIndex in itemsToBeRemoved) {
            int newIndex = GetCsvColIndexByCsvColName(nameIndex.Name);
            if (newIndex >= 0) {
              key.CsvKeyColumnNameIndexes.Add(new ColumnNameIndex(newIndex, nameIndex.Name));
            }
          }
        } else if (cnuf is CsvNet2Card) {
          //check the encoding flag of a card
          (cnuf as CsvNet2Card).AccessMeansInfo.IsCardTypeEncoded = false;
        } else if (cnuf.CsvColumnIndex >= 0) {
          //check the csv col name and indexes of a user field
          int newIndex = GetCsvColIndexByCsvColName(cnuf.CsvColumnName);
          cnuf.CsvColumnIndex = newIndex;
        }
      }
    }

    /// <summary>
    /// Copies header text for an in-range index. An out-of-range index leaves the existing name
    /// unchanged.
    /// </summary>
    protected override void SetColumnName(CsvNet2UserField cnuf) {
      if (cnuf.CsvColumnIndex >= 0 && cnuf.CsvColumnIndex < m_csvHeaderRow.Count) {
        cnuf.CsvColumnName = m_csvHeaderRow[cnuf.CsvColumnIndex];
      }
    }
    /// <summary>
    /// If the example file failed to load, the header is emptied so the panel shows no columns
    /// rather than those of a previous file.
    /// </summary>
    protected override void HandleCsvFileAvailable(object sender, string fileName) {
      base.HandleCsvFileAvailable(sender, fileName);
      if (!m_exampleCsvSuccessfullyLoaded) {
        m_csvHeaderRow.Clear();
      }
      (m_panel as CsvImportControl).SetHeaderRow(m_csvHeaderRow);
    }
    /// <summary>
    /// Same follow-up as HandleCsvFileAvailable: the panel always receives the current header row
    /// after the base processing runs.
    /// </summary>
    public override void UserFieldsReady() {
      base.UserFieldsReady();
      if (!m_exampleCsvSuccessfullyLoaded) {
        m_csvHeaderRow.Clear();
      }
      (m_panel as CsvImportControl).SetHeaderRow(m_csvHeaderRow);
    }

    /// <summary>
    /// Returns the first matching position, or -1 for a null, empty or absent name. Duplicates
    /// cannot occur in a header that SetHeaderRow accepted.
    /// </summary>
    protected override int GetCsvColIndexByCsvColName(string csvColumnName) {
      if (string.IsNullOrEmpty(csvColumnName)) { return -1; }
      for (int n = 0; n < m_csvHeaderRow.Count; n++) {
        // Matching is case-sensitive, like IsValidHeaderRow and the service.
        if (m_csvHeaderRow[n].Equals(csvColumnName, System.StringComparison.Ordinal)) {
          return n;
        }
      }
      return -1;
    }
    /// <summary>
    /// A rejected header does not replace the old one. The old row is emptied, so all name lookups
    /// then return -1.
    /// </summary>
    protected override bool SetHeaderRow(CsvRow headerRow) {
      if (IsValidHeaderRow(headerRow)) {
        m_csvHeaderRow = headerRow;
        return true;
      } else {
        m_csvHeaderRow.Clear();
        return false;
      }
    }
    /// <summary>
    /// Returns null, not a placeholder, for an index outside the header.
    /// </summary>
    protected override string GetCsvColNameByIndex(int colIdx) {
      if (colIdx < m_csvHeaderRow.Count && colIdx >= 0) {
        return m_csvHeaderRow[colIdx];
      }
      return null;
    }
    /// <summary>
    /// Scans left to right and stops at the first problem: a blank or whitespace cell (reported by
    /// its zero-based position) or a repeated text. For example, "Id,Name,Id" fails on the second
    /// "Id". The HashSet uses the default string comparer, so "id" and "Id" are distinct. A row
    /// with no cells passes. The warning is always logged, but the message box appears only while
    /// the panel is active.
    /// </summary>
    private bool IsValidHeaderRow(CsvRow headerRow) {
      string message = null;
      HashSet<string> headerItems = new HashSet<string>();
      for (int n = 0; n < headerRow.Count; n++) {
        string headerItem = headerRow[n];
        if (string.IsNullOrWhiteSpace(headerItem)) {
          message = string.Format(Lang.emptyHeaderColumn, n);
          break;
        } else if (headerItems.Contains(headerItem)) {
          message = string.Format(Lang.doubleHeaderColumn, headerItem);
          break;
        }
        headerItems.Add(headerItem);
      }
      if (message != null) {
        m_logger.Warn(message);
        if (m_panel.IsActive) {
          FlexibleMessageBox.Show(message);
        }
        return false;
      }
      return true;
    }
  }
}
