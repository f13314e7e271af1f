/*
 * Configures how a CSV file without a header maps onto Net2 user fields, identifying columns
 * purely by zero-based index. Column "names" are the index as a decimal string. The settings store
 * key, card and field relations by index, the department and access-level indexes as ints, and the
 * width of the first data row (-1 when there is none). When a new example file arrives,
 * RemoveInvalidSettings keeps the whole mapping only if every index fits that width; otherwise it
 * clears everything. Changes are reported or written only after Activate and while MustBeConcealed
 * is false.
 */
using AccessSync;
using System;
using System.Linq;
using Net2CSVSyncServerMgr.DAOs;
using System.Collections.Generic;
using Net2MgrBase.Controller;
using System.Windows.Forms;
using Globals;

namespace Net2CSVSyncServerMgr.Controller {
  public class CsvWithoutHeaderCtrl : CsvBaseCtrl, I_Controller {
    public bool MustBeConcealed { get; set; }

    public CsvWithoutHeaderCtrl(Form baseForm, SyncSettings settings, ToolTip tooltip) {
      m_settings = settings;
      m_panel = new CsvImportView(tooltip);
      m_panel.NameChanged += new NameChangedHandler(HandleCsvFileAvailable);
      m_panel.UserFieldChanged += new UserFieldChangedHandler(HandleColumnAssigned);
      baseForm.Controls.Add(m_panel as CsvImportView);
      (m_panel as CsvImportView).Location = new System.Drawing.Point(38, 68);
      (m_panel as CsvImportView).Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      (m_panel as CsvImportView).Visible = false;
      // Starts empty so the Count checks in IsChanged, WriteSettings and RemoveInvalidSettings
      // work before any file is loaded.
      m_lstCsvDataRows = new List<CsvRow>();
    }

    protected override List<string> GetCardColumnFromSettings() {
      return m_settings.getCardCols();
    }
    protected override List<string> GetKeyColumnsFromSettings() {
      return m_settings.getKeyCols();
    }
    protected override List<string> GetColumnNameFieldNameRelationFromSetting() {
      return m_settings.getFieldNameCsvColIdxRelation();
    }
    protected override bool HasHeaderRow() {
      return false;
    }

    /// <summary>
    /// A stored index of -1 means not configured and is skipped silently. Any other index that
    /// fails IsValidCsvColumnIndex is logged and left unassigned.
    /// </summary>
    protected override void AssignDepartmentCsvColumnFromSettings() {

      int depCsvColIdx = m_settings.getDeptColIdxInCsv();
      if (!IsValidCsvColumnIndex(depCsvColIdx)) {
        if (depCsvColIdx != -1) {
          m_logger.Info(
            string.Format("Department col index: '{0}' is not present in the current example csvFile: '{1}'",
              depCsvColIdx, m_panel.ExampleFile));
        }
        return ;
      }

      var depCnuf =
        m_allCnufList.First(x => x is CsvNet2Department) as CsvNet2Department;

      depCnuf.CsvColumnIndex = depCsvColIdx;
    }

    /// <summary>
    /// Same handling as the department index, applied to the access-level index and its
    /// CsvNet2AccessLevel entry.
    /// </summary>
    protected override void AssignAccessLevelCsvColumnFromSettings() {

      int acclevCsvColIdx = m_settings.getAccLevColIdxInCsv();
      if (!IsValidCsvColumnIndex(acclevCsvColIdx)) {
        if (acclevCsvColIdx != -1) {
          m_logger.Info(
            string.Format("Access col index: '{0}' is not present in the current example csvFile: '{1}'",
              acclevCsvColIdx, m_panel.ExampleFile));
        }
        return ;
      }

      var alCnuf =
        m_allCnufList.First(x => x is CsvNet2AccessLevel) as CsvNet2AccessLevel;

      alCnuf.CsvColumnIndex = acclevCsvColIdx;
    }

    public bool IsValid() {
      return MustBeConcealed || m_valid;
    }

    /// <summary>
    /// Besides the mappings, compares the column count. For example, stored settings for 5 columns
    /// against a new example with 6 columns count as changed even if no assignment moved.
    /// </summary>
    public bool IsChanged() {

      if (MustBeConcealed || !m_activated) { return false; }

      List<string> fieldNamesCsvColumNames = new List<string>();
      List<string> keyColNames = new List<string>();
      List<string> cardColNames = new List<string>();

      int csvDepCol = GetDepartmentColumnIndex();
      int csvAccLevCol = GetAccessLevelColumnIndex();
      // Uses the same -1-for-no-rows rule as WriteSettings, so both agree when no file is loaded.
      int settingsNumCsvCols = m_lstCsvDataRows.Count > 0 ? m_lstCsvDataRows[0].Count : -1;

      GetCurrentSettings(fieldNamesCsvColumNames, keyColNames, cardColNames);

      return IsDifferent(m_settings.getFieldNameCsvColIdxRelation(), fieldNamesCsvColumNames) ||
             IsDifferent(m_settings.getCardCols(), cardColNames) ||
             IsDifferent(m_settings.getKeyCols(), keyColNames) ||
             m_settings.getCsvSeparator() != m_sepCharUsed ||
             m_settings.getDeptColIdxInCsv() !=  csvDepCol ||
             m_settings.getAccLevColIdxInCsv() != csvAccLevCol ||
             m_settings.getNumCsvColumns() != settingsNumCsvCols ||
             m_settings.getCsvExampleFileNoHeader() != m_panel.ExampleFile;
    }

    /// <summary>
    /// A key column is stored as its index text, for example column 3 as "3".
    /// </summary>
    protected override string GetKeyFieldByIndex(int colIdx) {
      return colIdx.ToString();
    }

    protected override string GetExampleFileFromSettings() {
      return m_settings.getCsvExampleFileNoHeader();
    }

    public void WriteSettings() {

      //if transfer of data is off, don't touch the settings
      if (MustBeConcealed || !m_activated) { return; }

      List<string> fieldNamesCsvColumNames = new List<string>();
      List<string> keyColNames = new List<string>();
      List<string> cardColNames = new List<string>();

      int csvDepCol = GetDepartmentColumnIndex();
      int csvAccLevCol = GetAccessLevelColumnIndex();

      GetCurrentSettings(fieldNamesCsvColumNames, keyColNames, cardColNames);

      m_settings.setCardCols(cardColNames);
      m_settings.setKeyCols(keyColNames);
      m_settings.setFieldNameCsvColIdxRelation(fieldNamesCsvColumNames);

      m_settings.setCsvSeparator(m_sepCharUsed);
      m_settings.setAccLevColIdxInCsv(csvAccLevCol);
      m_settings.setDeptColIdxInCsv(csvDepCol);

      int settingsNumCsvCols = m_lstCsvDataRows.Count > 0 ? m_lstCsvDataRows[0].Count : -1;
      m_settings.setNumCsvColumns(settingsNumCsvCols);

      //just save example file for later comparisons
      m_logger.Debug("Example file used: '" + m_panel.ExampleFile + "'");
      m_settings.setCsvExampleFileNoHeader(m_panel.ExampleFile);

      foreach (string keyField in keyColNames) {
        m_logger.Debug("Key: '" + keyField + "'");
      }
      foreach (string cardNumber in cardColNames) {
        m_logger.Debug("Card: '" + cardNumber + "'");
      }
      foreach (string userField in fieldNamesCsvColumNames) {
        m_logger.Debug("User field: '" + userField + "'");
      }
      m_logger.Debug(string.Format("Department col index: {0}, access level col index: {1}, sep char: '{2}', num columns defined: {3}",
        csvDepCol, csvAccLevCol, m_sepCharUsed, settingsNumCsvCols));
    }

    /// <summary>
    /// Returns the raw index, which is -1 after ClearAllSettings. There is no separate "assigned"
    /// check as in the header variant.
    /// </summary>
    private int GetDepartmentColumnIndex() {
      var depCnuf =
        m_allCnufList.First(x => x is CsvNet2Department) as CsvNet2Department;

      return depCnuf.CsvColumnIndex;
    }
    private int GetAccessLevelColumnIndex() {
      var cnaclnf =
        m_allCnufList.First(x => x is CsvNet2AccessLevel) as CsvNet2AccessLevel;

      return cnaclnf.CsvColumnIndex;
    }

    /// <summary>
    /// For example, a field on column 2 gives "2|" followed by its reference.
    /// </summary>
    protected override string GetKey(CsvNet2UserField cnuf) {
      return string.Format("{0}|{1}", cnuf.CsvColumnIndex, cnuf.Net2FieldReference);
    }

    /// <summary>
    /// numCols is the highest usable zero-based index, the width minus 1. With no rows it is 0, so
    /// only column 0 fits. For example, a 4-column first row gives 3, and any field or key at index
    /// 4 makes the whole mapping get cleared. The inner break leaves only the key loop, but the
    /// flag is already false.
    /// </summary>
    protected override void RemoveInvalidSettings() {

      bool settingsAreTakeOverable = true;

      int numCols = m_lstCsvDataRows.Count > 0 ? m_lstCsvDataRows[0].Count - 1 : 0;

      foreach (var cnuf in m_allCnufList) {
        if (cnuf is CsvNet2Card) {
          //check the encoding flag of a card
          (cnuf as CsvNet2Card).AccessMeansInfo.IsCardTypeEncoded = false;
        }
        // The outer break stops the scan at the first misfit, so cards after it keep their
        // encoding flag. ClearAllSettings then runs regardless.
        if (cnuf.CsvColumnIndex > numCols) {
          settingsAreTakeOverable = false;
          break;
        }
        if (cnuf is CsvNet2Key) {
          foreach (ColumnNameIndex nameIndex in (cnuf as CsvNet2Key).CsvKeyColumnNameIndexes) {
            if (nameIndex.Index > numCols) {
              settingsAreTakeOverable = false;
              break;
            }
          }
        }
      }

      if (!settingsAreTakeOverable) {
        ClearAllSettings();
      }
    }

    /// <summary>
    /// Without a header there is no text to copy; the index itself serves as the name.
    /// </summary>
    protected override void SetColumnName(CsvNet2UserField cnuf) {}
    /// <summary>
    /// Reverses the decimal naming used for key columns. Non-numeric text makes Int32.Parse throw
    /// FormatException.
    /// </summary>
    protected override int GetCsvColIndexByCsvColName(string csvColumnName) {
      if (string.IsNullOrEmpty(csvColumnName)) { return -1; }
      return Int32.Parse(csvColumnName);
    }
    /// <summary>
    /// Expects m_lstCsvDataRows to hold at least one row. An out-of-range index returns marker text
    /// containing the index instead of null.
    /// </summary>
    protected override string GetCsvColNameByIndex(int colIdx) {
      if (colIdx < m_lstCsvDataRows[0].Count && colIdx >= 0) {
        return colIdx.ToString();
      }
      return string.Format("<invalid column index: {0}>", colIdx);
    }
    /// <summary>
    /// Resets every index to -1 and empties every key's index list. Column names are left as they
    /// are.
    /// </summary>
    private void ClearAllSettings() {
      foreach (var cnuf in m_allCnufList) {
        if (cnuf is CsvNet2Key) {
          (cnuf as CsvNet2Key).CsvKeyColumnNameIndexes.Clear();
        }
        cnuf.CsvColumnIndex = -1;
      }
    }
  }
}
