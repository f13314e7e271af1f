/*
 * Edits a mapping from CSV access level names to lists of Net2 access level names, with one
 * AccessLevelRow per CSV level stacked inside panelControls. The host sets Options first, then
 * RowNames and ItemValues in either order; rows are rebuilt only once both of these are present.
 * Each add or delete in a row raises SelectionChanged, which becomes AccessLevelChanged carrying
 * whether every row has at least one entry. Reading ItemValues collects the current selections
 * from the rows back into the dictionary that was last assigned.
 */
using Net2Base.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AccessSync {
    public partial class AccessLevelEditor : UserControl {

        /// <summary>
        /// Raised with this editor and a flag that is true only when every row holds at least one
        /// mapped level.
        /// </summary>
        public event FlagChangedHandler AccessLevelChanged;

        private List<string> net2AccessLevels = null;
        private List<string> csvAccessLevels = null;
        /// <summary>
        /// This is the same dictionary instance passed to ItemValues; reading ItemValues clears and
        /// refills it, so the caller's object is changed.
        /// </summary>
        private Dictionary<string, List<string>> csvNet2AccessLevelMapping = null;

        /// <summary>
        /// Rows in display order, top to bottom; OnRowResized relies on this order to shift the
        /// rows below a resized one.
        /// </summary>
        private List<AccessLevelRow> mappingControlsList = new List<AccessLevelRow>();

        #region Constructor

        public AccessLevelEditor(ToolTip toolTip) {
            InitializeComponent();

            this.AssignLanguageStrings(toolTip);
        }

        private void AssignLanguageStrings(ToolTip toolTip) {

            lblHeaderMP.Text = Net2CSVSyncServerMgr.Resources.Lang.lblHeaderMP;
            gbxAccessLevelHandling.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxAccessLevelHandling;
            lblNet2AL.Text = Net2CSVSyncServerMgr.Resources.Lang.lblNet2AL;
            lblCsvAL.Text = Net2CSVSyncServerMgr.Resources.Lang.lblCsvAL;
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Compares by count and membership, ignoring order: [A, B] against [B, A] gives false, so
        /// a reordered list causes no rebuild. A null first list always counts as different, so the
        /// first assignment always takes effect.
        /// </summary>
        private bool ListsDiffer(List<String> l1, List<String> l2) {
            if (l1 == null) {
                return true;
            }

            if (l1.Count != l2.Count) {
                return true;
            }

            foreach (string item in l1) {
                if (!l2.Contains(item)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the new names and rebuilds only when they differ from the current ones and a
        /// mapping has already been assigned.
        /// </summary>
        private void SetCsvAccessLevels(List<string> csvAccessLevels) {
            if (this.ListsDiffer(this.csvAccessLevels, csvAccessLevels)) {
                this.csvAccessLevels = csvAccessLevels;

                if (this.csvNet2AccessLevelMapping != null) {
                    this.CreateControls();
                }
            }
        }

        /// <summary>
        /// Rebuilds the mapping from the rows, keyed by each row's caption; two rows with the same
        /// caption would make Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, List<string>> GetCsvNet2AccessLevelMapping() {

            csvNet2AccessLevelMapping.Clear();
            foreach (AccessLevelRow control in mappingControlsList) {

                string csvAccessLevel = control.Caption;
                List<string> net2AccessLevels = control.SelectedValues;
                csvNet2AccessLevelMapping.Add(csvAccessLevel, net2AccessLevels);
            }
            return csvNet2AccessLevelMapping;
        }

        /// <summary>
        /// Disposes all existing rows and creates one per CSV level. Each row gets the Net2 options
        /// and the stored mapping for its name, or an empty list when there is none.
        /// </summary>
        private void CreateControls() {
            foreach (AccessLevelRow row in mappingControlsList) {
                row.Dispose();
            }
            mappingControlsList.Clear();
            panelControls.Controls.Clear();
            DrawingSuspender.Suspend(this);
            DrawingSuspender.ClearControls(panelControls);

            // Rows start 3 px down and stack by their heights: two rows still at the initial 46 px
            // get tops 3 and 49, and panelControls ends 98 px tall.
            int top = 3;
            // The first Net2 level becomes every row's placeholder, so Options must be set and
            // non-empty before rows are built.
            string first = this.net2AccessLevels[0];
            foreach (string csvAccessLevel in this.csvAccessLevels) {
                AccessLevelRow row = new AccessLevelRow();

                row.Placeholder = first;
                row.Caption = csvAccessLevel;

                row.Options = net2AccessLevels;

                if (this.csvNet2AccessLevelMapping.ContainsKey(csvAccessLevel)) {
                    List<string> mapping = this.csvNet2AccessLevelMapping[csvAccessLevel];
                    row.SelectedValues = mapping;
                }
                else {
                    row.SelectedValues = new List<string>();
                }

                mappingControlsList.Add(row);

                // This handler is subscribed after SelectedValues is set, so height changes caused
                // by the stored entries are not reported here; the stacking below reads the row's
                // resulting Height instead.
                row.RowResized += new CellChangedHandler(OnRowResized);

                row.Left = 0;
                row.Top = top;
                panelControls.Controls.Add(row);
                top += row.Height;

                row.SelectionChanged += new EventHandler(row_SelectionChanged);
            }
            // Adds 3 px below the last row to match the top margin.
            panelControls.Height = top + 3;
            DrawingSuspender.Resume(this);
        }

        /// <summary>
        /// Returns true only when there is at least one row and every row has an entry. An editor
        /// with no rows reports false, and the loop stops at the first row without entries.
        /// </summary>
        private bool IsValid() {

            bool valid = false;
            foreach (AccessLevelRow mapControl in mappingControlsList) {
                if (mapControl.HasEntries) {
                    valid = true;
                }
                else {
                    valid = false;
                    break;
                }
            }

            return valid;
        }

        private void row_SelectionChanged(object sender, EventArgs e) {
            bool valid = this.IsValid();
            if (AccessLevelChanged != null) {
                AccessLevelChanged(this, valid);
            }
        }

        /// <summary>
        /// Moves every row after the sender by the change in its height, keeping the stack gapless;
        /// a row going from 46 to 63 px shifts all later rows down 17 px. The panel grows only
        /// while its new height stays below 32768; otherwise the height is left unchanged and a
        /// message is shown.
        /// </summary>
        private void OnRowResized(AccessLevelRow sender, int oldHeight, int height) {
            int delta = height - oldHeight;
            bool belowSender = false;
            foreach (AccessLevelRow control in this.mappingControlsList) {
                if (belowSender) {
                    control.Top += delta;
                }

                if (control == sender) {
                    belowSender = true;
                }
            }

            if (panelControls.Height + delta < 32768) {
                panelControls.Height += delta;
            }
            else {
                FlexibleMessageBox.Show(ResourceStrings.StringTable.GetString5(), ResourceStrings.StringTable.GetString6());
            }
        }

        /// <summary>
        /// Keeps every row as wide as the panel, since the rows are placed by code rather than by
        /// layout.
        /// </summary>
        private void panelControls_Resize(object sender, EventArgs e) {
            int width = panelControls.Width;

            foreach (AccessLevelRow control in this.mappingControlsList) {

                control.Width = width;
            }
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Setting Options does not rebuild the rows by itself; the new list takes effect at the
        /// next CreateControls.
        /// </summary>
        public List<string> Options {
            set {
                this.net2AccessLevels = value;
            }
        }

        public List<string> RowNames {
            set {
                this.SetCsvAccessLevels(value);
            }
        }

        public bool AllSelected {
            get {
                return this.IsValid();
            }
        }

        /// <summary>
        /// The getter refills and returns the dictionary stored by the setter, so ItemValues must
        /// have been set before it is read.
        /// </summary>
        public Dictionary<string, List<string>> ItemValues {
            get {
                return this.GetCsvNet2AccessLevelMapping();
            }
            set {
                this.csvNet2AccessLevelMapping = value;

                if (csvAccessLevels != null) {
                    this.CreateControls();
                }
            }
        }

        #endregion Public Properties

    }

}
