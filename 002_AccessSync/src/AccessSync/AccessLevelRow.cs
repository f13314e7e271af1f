using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AccessSync {
    public partial class AccessLevelRow : UserControl {

        public event CellChangedHandler RowResized;
        public event EventHandler SelectionChanged;

        private class RowEntry {

            private string csvAccessLevel;
            private Label labelName;
            private Button deleteButton;
            private Panel panel;

            #region Constructor

            public RowEntry(Button deleteButton, Label label, Panel panel, string csvAccessLevel) {

                this.ValueLabel = label;
                this.RemoveButton = deleteButton;
                this.EntryPanel = panel;
                this.Value = csvAccessLevel;
            }

            #endregion Constructor

            #region Public Properties

            public string Value {
                get {
                    return this.csvAccessLevel;
                }
                set {
                    this.csvAccessLevel = value;
                }
            }

            public Label ValueLabel {
                get {
                    return this.labelName;
                }
                set {
                    this.labelName = value;
                }
            }

            public Button RemoveButton {
                get {
                    return this.deleteButton;
                }
                set {
                    this.deleteButton = value;
                }
            }

            public Panel EntryPanel {
                get {
                    return this.panel;
                }
                set {
                    this.panel = value;
                }
            }

            #endregion Public Properties
        }

        private string net2AccessLevel;
        private List<string> csvAccessLevels;
        private string employeeN2EmploymentStatus;
        private List<string> net2CsvAccessLevelMapping;

        private List<RowEntry> mappingControlList = new List<RowEntry>();
        private bool color = true;

        #region Constructor

        public AccessLevelRow() {
            InitializeComponent();

            panelCsvAccessLevels.Height = 0;
            panelNet2CsvAccessLevelHandling.Height = 0;
            this.Height = 46;
        }

        #endregion Constructor

        #region Private Methods

        private List<string> GetCsvAccessLevels() {

            List<string> csvAccessLevels = new List<string>();
            foreach (RowEntry control in mappingControlList) {

                csvAccessLevels.Add(control.Value);
            }
            return csvAccessLevels;
        }

        private void SetNet2AccessLevel(string net2AL) {

            this.net2AccessLevel = net2AL;

            cmbCsvAccessLevels.Items.Clear();
            cmbCsvAccessLevels.Items.Add(net2AL);
            cmbCsvAccessLevels.SelectedIndex = 0;
        }

        private bool HasCsvAccessLevelMappings() {
            return mappingControlList.Count > 0;
        }

        private void SetNet2CsvAccessLevels(List<string> net2CsvAccessLevels) {
            this.net2CsvAccessLevelMapping = net2CsvAccessLevels;

            if (net2CsvAccessLevels.Count > 0) {
                cmbCsvAccessLevels.Items.Clear();
                cmbCsvAccessLevels.Items.AddRange(this.SelectedValues.ToArray());

                if (this.employeeN2EmploymentStatus != null) {
                    if (cmbCsvAccessLevels.Items.Count > 0) {
                        this.AddNet2CsvAccessLevels();
                    }
                }
            }
        }

        private void SetEmployeeStatus(string status) {
            this.employeeN2EmploymentStatus = status;

            lblEmployeeN2Status.Text = TextFormatter.FitToWidth(lblEmployeeN2Status, status, lblEmployeeN2Status.Width, null);
        }

        private void AddNet2CsvAccessLevels() {

            List<string> mappedCsvAccessLevels;

            foreach (string str in this.SelectedValues) {
                if (str.Equals(employeeN2EmploymentStatus)) {
                    cmbCsvAccessLevels.Enabled = false;
                    cmbCsvAccessLevels.SelectedItem = str;
                    btnAdd.Enabled = false;

                    AddMappingControl(str, false);
                    return;
                }
            }

            mappedCsvAccessLevels = new List<string>();
            foreach (string str in this.SelectedValues) {
                if (net2CsvAccessLevelMapping.Contains(str)) {
                    mappedCsvAccessLevels.Add(str);
                }
            }

            foreach (var mappedCsvAccessLevel in mappedCsvAccessLevels) {
                AddMappingControl(mappedCsvAccessLevel, true);
            }
        }

        private void AddMappingControl(string csvAccessLevels, bool showClose) {
            int oldHeight = this.Height;
            int panelY = panelCsvAccessLevels.Height;

            Panel rowPanel = new Panel();
            rowPanel.Width = panelCsvAccessLevels.Width;
            rowPanel.Height = 32;
            rowPanel.Location = new Point(0, panelY);
            rowPanel.BackColor = color ? Color.White : Color.FloralWhite;
            rowPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            color = !color;

            int x = panelCsvAccessLevels.Width - 340;
            Label label = new Label();
            label.Text = csvAccessLevels;
            label.AutoSize = false;
            label.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label.Location = new Point(x, 6);
            label.Size = new System.Drawing.Size(296, 19);
            rowPanel.Controls.Add(label);

            panelCsvAccessLevels.Controls.Add(rowPanel);

            NoFocusButton buttonClose = null;
            if (showClose) {
                buttonClose = new NoFocusButton();
                buttonClose.BackgroundImage = Images.BitmapFifth();
                buttonClose.BackgroundImageLayout = ImageLayout.Center;
                buttonClose.Location = new Point(rowPanel.Width -33, 1);
                buttonClose.Size = new Size(29, 29);
                buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                buttonClose.Click += new EventHandler(DeleteMapping);
                rowPanel.Controls.Add(buttonClose);

                cmbCsvAccessLevels.Items.Remove(csvAccessLevels);
                cmbCsvAccessLevels.SelectedIndex = 0;
            }

            panelCsvAccessLevels.Height = panelY + rowPanel.Height;
            if (panelCsvAccessLevels.Height <= 128) {
                panelNet2CsvAccessLevelHandling.Height = panelCsvAccessLevels.Height;
                this.Height = panelCsvAccessLevels.Height + panel1.Height + 2;

                if (RowResized != null) {
                    RowResized(this, oldHeight, this.Height);
                }
            }

            mappingControlList.Add(new RowEntry(buttonClose, label, rowPanel, csvAccessLevels));

            if (SelectionChanged != null) {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        private void DeleteMapping(object sender, EventArgs e) {
            bool found = false;
            int oldHeight = this.Height;
            RowEntry foundMapping = null;

            foreach (RowEntry control in mappingControlList) {
                if (sender == control.RemoveButton) {
                    control.EntryPanel.Controls.Remove(control.ValueLabel);
                    control.RemoveButton.Click -= new EventHandler(DeleteMapping);
                    control.EntryPanel.Controls.Remove(control.RemoveButton);
                    color = control.EntryPanel.BackColor == Color.White;

                    string csvAccessLevels = control.Value;
                    cmbCsvAccessLevels.Items.Add(csvAccessLevels);

                    panelCsvAccessLevels.Controls.Remove(control.EntryPanel);
                    control.ValueLabel.Dispose();
                    control.RemoveButton.Dispose();
                    control.EntryPanel.Dispose();

                    panelCsvAccessLevels.Height -= 32;
                    found = true;
                    foundMapping = control;
                }
                else if (found) {
                    control.EntryPanel.Top -= 32;
                    control.EntryPanel.BackColor = color ? Color.White : Color.FloralWhite;
                    color = !color;
                }
            }

            if (foundMapping != null) {
                mappingControlList.Remove(foundMapping);
            }

            if (panelCsvAccessLevels.Height <= 128) {
                panelNet2CsvAccessLevelHandling.Height = panelCsvAccessLevels.Height;
                this.Height = panelCsvAccessLevels.Height + panel1.Height + 2;

                if (RowResized != null) {
                    RowResized(this, oldHeight, this.Height);
                }
            }

            if (SelectionChanged != null) {
                SelectionChanged(this, EventArgs.Empty);
            }
        }


        private void cmbCsvAccessLevels_SelectedIndexChanged(object sender, EventArgs e) {
            btnAdd.Enabled = this.cmbCsvAccessLevels.SelectedIndex > 0;
        }

        private void AddMapping(object sender, EventArgs e) {
            if (cmbCsvAccessLevels.SelectedIndex > 0 && cmbCsvAccessLevels.Enabled) {
                string csvAccessLevel = cmbCsvAccessLevels.SelectedItem as string;

                AddMappingControl(csvAccessLevel, true);
            }
        }

        private void btnAdd_EnabledChanged(object sender, EventArgs e) {
            if (btnAdd.Enabled) {
                btnAdd.BackgroundImage = Images.BitmapSixth();
            } else {
                btnAdd.BackgroundImage = Images.BitmapSeventh();
            }
            btnAdd.BackgroundImageLayout = ImageLayout.Center;
        }

        private void cmbCsvAccessLevels_Enter(object sender, EventArgs e) {
            if (cmbCsvAccessLevels.Items.Count <= 1) {
                cmbCsvAccessLevels.Items.Clear();
                // Levels already mapped in this row stay out of the list, so none is added twice.
                cmbCsvAccessLevels.Items.AddRange(this.SelectedValues.Except(this.GetCsvAccessLevels()).ToArray());
            }
        }

        private void lblEmployeeN2Status_Resize(object sender, EventArgs e) {
            lblEmployeeN2Status.Text = TextFormatter.FitToWidth(lblEmployeeN2Status, employeeN2EmploymentStatus, lblEmployeeN2Status.Width, null);
        }

        #endregion Private Methods

        #region Public Properties

        public string Caption {
            get {
                return employeeN2EmploymentStatus;
            }
            set {
                this.SetEmployeeStatus(value);
            }
        }

        public string Key {
            get {
                return this.net2AccessLevel;
            }
            set {
                this.SetNet2AccessLevel(value);
            }
        }

        public List<string> SelectedValues {
            get {
                return this.csvAccessLevels;
            }
            set {
                this.csvAccessLevels = value;
            }
        }

        public List<string> Options {
            get {
                return this.GetCsvAccessLevels();
            }
            set {
                this.SetNet2CsvAccessLevels(value);
            }
        }

        public bool HasSelection {
            get {
                return cmbCsvAccessLevels.SelectedIndex > 0;
            }
        }

        public bool HasEntries {
            get {
                return this.HasCsvAccessLevelMappings();
            }
        }

        #endregion Public Properties
    }

}
