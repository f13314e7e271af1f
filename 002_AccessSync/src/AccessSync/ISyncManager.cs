using System.Collections.Generic;
using System.Windows.Forms;
using Net2CSVSyncServerMgr.DAOs;

namespace AccessSync
{
    public delegate void FlagChangedHandler(object sender, bool value);
    public delegate void CellChangedHandler(AccessLevelRow row, int oldHeight, int newHeight);
    public delegate void UserFieldChangedHandler(object sender, CsvNet2UserField newField, CsvNet2UserField previousField);
    public delegate void MessageHandler(string message);

    public delegate Control.ControlCollection ControlCollectionProvider();
    
    public delegate void NameChangedHandler(object sender, string name);

    /// <summary>
    /// Contract for a sync manager; the sync manager itself, not this interface, decides how
    /// messages are added and cleared and how rows are cleared.
    /// </summary>
    public interface ISyncManager
    {
        bool IsActive { get; set; }

        void ClearMessages();
        void ClearRows();
        void AddMessage(string message, bool isInfo, bool isError, bool isWarning);
        string ExampleFile { get; set; }
        /// <summary>
        /// CardTypes, Rows and UserFields are set-only, so a caller cannot read them back through
        /// this interface and must keep its own copies.
        /// </summary>
        List<ColumnNameIndex> CardTypes { set; }
        List<Globals.CsvRow> Rows { set; }
        event NameChangedHandler NameChanged;
        event UserFieldChangedHandler UserFieldChanged;
        List<CsvNet2UserField> UserFields { set; }
        bool EditCard(CsvNet2Card card);
        bool Confirm(CsvNet2UserField field, string question);
        /// <summary>
        /// Unlike Confirm, this also takes a list of choices alongside the message.
        /// </summary>
        string PromptChoice(CsvNet2UserField field, string message, List<string> choices);
        string InitialFolder { get; set; }
    }
}
