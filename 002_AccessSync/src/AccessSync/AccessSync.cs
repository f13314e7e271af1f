using System.Collections.Generic;
using System.Windows.Forms;
using Net2CSVSyncServerMgr.DAOs;

namespace AccessSync
{
    public delegate void FlagChangedHandler(object sender, bool value);
    public delegate void CellChangedHandler(AccessLevelRow row, int x, int y);
    public delegate void UserFieldChangedHandler(object sender, CsvNet2UserField oldField, CsvNet2UserField newField);
    public delegate void MessageHandler(string message);

    public delegate Control.ControlCollection ControlCollectionProvider();
    
    public delegate void NameChangedHandler(object sender, string name);

    /// <summary>
    /// Contract for a sync manager; the sync manager itself, not this interface, decides how open,
    /// reload and flush behave.
    /// </summary>
    public interface ISyncManager
    {
        bool IsActive { get; set; }

        void Reload();
        void Flush();
        void OpenFile(string path, bool firstOption, bool secondOption, bool thirdOption);
        string Title { get; set; }
        /// <summary>
        /// Bindings, Rows and UserFields are set-only, so a caller cannot read them back through
        /// this interface and must keep its own copies.
        /// </summary>
        List<ColumnNameIndex> Bindings { set; }
        List<Globals.CsvRow> Rows { set; }
        event NameChangedHandler NameChanged;
        event UserFieldChangedHandler UserFieldChanged;
        List<CsvNet2UserField> UserFields { set; }
        bool ValidateCard(CsvNet2Card card);
        bool ValidateField(CsvNet2UserField field, string value);
        /// <summary>
        /// Unlike ValidateField, this also takes a list of values alongside the single value.
        /// </summary>
        string FormatField(CsvNet2UserField field, string value, List<string> values);
        string Description { get; set; }
    }
}
