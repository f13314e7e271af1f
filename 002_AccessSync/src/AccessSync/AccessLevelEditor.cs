using Net2Base.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AccessSync {
    public partial class AccessLevelEditor : UserControl {

        public event FlagChangedHandler AccessLevelChanged;

        private List<string> csvAccessLevels = null;
        private List<string> net2AccessLevels = null;
        private Dictionary<string, List<string>> net2CsvAccessLevelMapping = null;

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

        private bool EqualLists(List<String> l1, List<String> l2) {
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

        private void SetCsvAccessLevels(List<string> csvAccessLevels) {
            if (this.EqualLists(this.net2AccessLevels, csvAccessLevels)) {
                this.net2AccessLevels = csvAccessLevels;

                if (this.net2CsvAccessLevelMapping != null) {
                    this.CreateControls();
                }
            }
        }

        private Dictionary<string, List<string>> GetNet2CsvAccessLevelMapping() {

            net2CsvAccessLevelMapping.Clear();
            foreach (AccessLevelRow control in mappingControlsList) {

                string net2AccessLevel = control.Caption;
                List<string> csvAccessLevels = control.Options;
                net2CsvAccessLevelMapping.Add(net2AccessLevel, csvAccessLevels);
            }
            return net2CsvAccessLevelMapping;
        }

        private void CreateControls() {
            foreach (AccessLevelRow row in mappingControlsList) {
                row.Dispose();
            }
            mappingControlsList.Clear();
            panelControls.Controls.Clear();
            DrawingSuspender.Suspend(this);
            DrawingSuspender.ClearControls(panelControls);

            int top = 3;
            string first = this.csvAccessLevels[0];
            foreach (string net2AccessLevel in this.net2AccessLevels) {
                AccessLevelRow m = new AccessLevelRow();

                m.Key = first;
                m.Caption = net2AccessLevel;

                m.SelectedValues = csvAccessLevels;

                if (this.net2CsvAccessLevelMapping.ContainsKey(net2AccessLevel)) {
                    List<string> mapping = this.net2CsvAccessLevelMapping[net2AccessLevel];
                    m.Options = mapping;
                }
                else {
                    m.Options = new List<string>();
                }

                mappingControlsList.Add(m);

                m.RowResized += new CellChangedHandler(OnReorder);

                m.Left = 0;
                m.Top = top;
                panelControls.Controls.Add(m);
                top += m.Height;

                m.SelectionChanged += new EventHandler(row_SelectionChanged);
            }
            panelControls.Height = top + 3;
            DrawingSuspender.Resume(this);
        }

        private bool IsValid() {

            bool valide = false;
            foreach (AccessLevelRow mapControl in mappingControlsList) {
                if (mapControl.HasEntries) {
                    valide = true;
                }
                else {
                    valide = false;
                    break;
                }
            }

            return valide;
        }

        private void row_SelectionChanged(object sender, EventArgs e) {
            bool valide = this.IsValid();
            if (AccessLevelChanged != null) {
                AccessLevelChanged(this, valide);
            }
        }

        private void OnReorder(AccessLevelRow sender, int oldHeight, int height) {
            int delta = height - oldHeight;
            bool location = false;
            foreach (AccessLevelRow control in this.mappingControlsList) {
                if (location) {
                    control.Top += delta;
                }

                if (control == sender) {
                    location = true;
                }
            }

            if (panelControls.Height + delta < 32768) {
                panelControls.Height += delta;
            }
            else {
                FlexibleMessageBox.Show(ResourceStrings.StringTable.GetString5(), ResourceStrings.StringTable.GetString6());
            }
        }

        private void panelControls_Resize(object sender, EventArgs e) {
            int width = panelControls.Width;

            foreach (AccessLevelRow control in this.mappingControlsList) {

                control.Width = width;
            }
        }

        #endregion Private Methods

        #region Public Properties

        public List<string> HeaderNames {
            set {
                this.csvAccessLevels = value;
            }
        }

        public List<string> SelectedItems {
            set {
                this.SetCsvAccessLevels(value);
            }
        }

        public bool AllSelected {
            get {
                return this.IsValid();
            }
        }

        public Dictionary<string, List<string>> ItemValues {
            get {
                return this.GetNet2CsvAccessLevelMapping();
            }
            set {
                this.net2CsvAccessLevelMapping = value;

                if (net2AccessLevels != null) {
                    this.CreateControls();
                }
            }
        }

        #endregion Public Properties

    }

}
