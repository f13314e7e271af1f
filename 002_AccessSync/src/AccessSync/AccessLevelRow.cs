/*
 * Shows one CSV access level as a caption, a drop-down of Net2 levels with an add button, and
 * below them a list of mapped Net2 levels, each in its own 32 px panel. Adding or deleting an
 * entry grows or shrinks the row and raises RowResized with the old and new heights so the owner
 * can restack. It then raises SelectionChanged. The owner sets Placeholder, Caption and Options
 * before SelectedValues, because loading stored levels reads the caption and the options.
 * SelectedValues reads back the levels currently listed, in display order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AccessSync {
    public partial class AccessLevelRow : UserControl {

        /// <summary>
        /// Raised with the row and its old and new Height whenever an entry change resizes the row;
        /// this stops once the entry list passes 128 px.
        /// </summary>
        public event CellChangedHandler RowResized;
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Keeps the controls of one mapped entry together, so DeleteMapping can find an entry by
        /// its remove button and dispose its controls.
        /// </summary>
        private class RowEntry {

            private string net2AccessLevel;
            private Label labelName;
            private Button deleteButton;
            private Panel panel;

            #region Constructor

            public RowEntry(Button deleteButton, Label label, Panel panel, string net2AccessLevel) {

                this.ValueLabel = label;
                this.RemoveButton = deleteButton;
                this.EntryPanel = panel;
                this.Value = net2AccessLevel;
            }

            #endregion Constructor

            #region Public Properties

            public string Value {
                get {
                    return this.net2AccessLevel;
                }
                set {
                    this.net2AccessLevel = value;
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

        private string placeholder;
        private List<string> net2AccessLevels;
        private string caption;
        /// <summary>
        /// Holds the levels handed in through SelectedValues; it is only consulted while loading,
        /// and the live list is mappingControlList.
        /// </summary>
        private List<string> storedNet2AccessLevels;

        /// <summary>
        /// Entries in display order; an entry's index times 32 is its panel's Top.
        /// </summary>
        private List<RowEntry> mappingControlList = new List<RowEntry>();
        /// <summary>
        /// Sets the colour of the next added entry panel; entries alternate between White and
        /// FloralWhite.
        /// </summary>
        private bool nextRowWhite = true;

        #region Constructor

        public AccessLevelRow() {
            InitializeComponent();

            // Starts with the entry area collapsed, so an empty row shows only the header line.
            panelNet2AccessLevels.Height = 0;
            panelNet2CsvAccessLevelHandling.Height = 0;
            this.Height = 46;
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Builds a new list on each call, so callers can change it without affecting the row; a
        /// locked entry from AddStoredNet2AccessLevels is included.
        /// </summary>
        private List<string> GetMappedNet2AccessLevels() {

            List<string> mappedLevels = new List<string>();
            foreach (RowEntry control in mappingControlList) {

                mappedLevels.Add(control.Value);
            }
            return mappedLevels;
        }

        /// <summary>
        /// Resets the drop-down so it holds only the placeholder at index 0; HasSelection and
        /// AddMapping treat index 0 as no choice.
        /// </summary>
        private void SetPlaceholder(string placeholder) {

            this.placeholder = placeholder;

            cmbNet2AccessLevels.Items.Clear();
            cmbNet2AccessLevels.Items.Add(placeholder);
            cmbNet2AccessLevels.SelectedIndex = 0;
        }

        private bool HasMappings() {
            return mappingControlList.Count > 0;
        }

        /// <summary>
        /// An empty list is only stored and leaves the drop-down unchanged. A non-empty list loads
        /// the full option list into the drop-down and, when a caption is already set, creates the
        /// entries.
        /// </summary>
        private void SetStoredNet2AccessLevels(List<string> mappedLevels) {
            this.storedNet2AccessLevels = mappedLevels;

            if (mappedLevels.Count > 0) {
                cmbNet2AccessLevels.Items.Clear();
                cmbNet2AccessLevels.Items.AddRange(this.Options.ToArray());

                if (this.caption != null) {
                    if (cmbNet2AccessLevels.Items.Count > 0) {
                        this.AddStoredNet2AccessLevels();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the full caption, so later refits in lblCaption_Resize start from it and not from
        /// the shortened text.
        /// </summary>
        private void SetCaption(string caption) {
            this.caption = caption;

            lblCaption.Text = TextFormatter.FitToWidth(lblCaption, caption, lblCaption.Width, null);
        }

        /// <summary>
        /// When the caption equals one of the options, the row is locked to that level and the
        /// stored list is ignored. The drop-down is disabled, the add button is turned off, and a
        /// single entry without a remove button is shown.
        /// </summary>
        private void AddStoredNet2AccessLevels() {

            List<string> mappedNet2AccessLevels;

            foreach (string str in this.Options) {
                if (str.Equals(caption)) {
                    cmbNet2AccessLevels.Enabled = false;
                    cmbNet2AccessLevels.SelectedItem = str;
                    btnAdd.Enabled = false;

                    AddMappingControl(str, false);
                    return;
                }
            }

            // Otherwise, stored levels are added in the order of Options, and any stored level
            // that is not among the options is dropped; options [X, Y, Z] with stored [Z, Q, X]
            // give the entries X then Z.
            mappedNet2AccessLevels = new List<string>();
            foreach (string str in this.Options) {
                if (storedNet2AccessLevels.Contains(str)) {
                    mappedNet2AccessLevels.Add(str);
                }
            }

            foreach (var mappedNet2AccessLevel in mappedNet2AccessLevels) {
                AddMappingControl(mappedNet2AccessLevel, true);
            }
        }

        /// <summary>
        /// Appends one 32 px entry panel below the existing ones. An entry with a remove button
        /// also takes its level out of the drop-down, so it cannot be picked again.
        /// </summary>
        private void AddMappingControl(string net2AccessLevel, bool showClose) {
            int oldHeight = this.Height;
            int panelY = panelNet2AccessLevels.Height;

            Panel rowPanel = new Panel();
            rowPanel.Width = panelNet2AccessLevels.Width;
            rowPanel.Height = 32;
            rowPanel.Location = new Point(0, panelY);
            rowPanel.BackColor = nextRowWhite ? Color.White : Color.FloralWhite;
            rowPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nextRowWhite = !nextRowWhite;

            // Places the 296 px label 44 px from the right edge; at a width of 544 it spans 204 to
            // 500, leaving room for the remove button at 511.
            int x = panelNet2AccessLevels.Width - 340;
            Label label = new Label();
            label.Text = net2AccessLevel;
            label.AutoSize = false;
            label.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label.Location = new Point(x, 6);
            label.Size = new System.Drawing.Size(296, 19);
            rowPanel.Controls.Add(label);

            panelNet2AccessLevels.Controls.Add(rowPanel);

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

                cmbNet2AccessLevels.Items.Remove(net2AccessLevel);
                cmbNet2AccessLevels.SelectedIndex = 0;
            }

            panelNet2AccessLevels.Height = panelY + rowPanel.Height;
            // The row grows only while the entry list is at most 128 px, which is four entries;
            // from the fifth entry on, the scrolling container stays at 128 and the row keeps its
            // height. With panel1 at its designed 29 px, the first entry takes the row from 46 to
            // 63 px, and four entries take it to 159.
            if (panelNet2AccessLevels.Height <= 128) {
                panelNet2CsvAccessLevelHandling.Height = panelNet2AccessLevels.Height;
                this.Height = panelNet2AccessLevels.Height + panel1.Height + 2;

                if (RowResized != null) {
                    RowResized(this, oldHeight, this.Height);
                }
            }

            // The entry is recorded after the resize event; SelectionChanged then lets the owner
            // recheck validity.
            mappingControlList.Add(new RowEntry(buttonClose, label, rowPanel, net2AccessLevel));

            if (SelectionChanged != null) {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes the entry whose remove button was clicked, returns its level to the end of the
        /// drop-down, and closes the gap. Every later entry moves up 32 px and is recoloured, so
        /// the alternation continues from the removed panel's colour. Entries without a remove
        /// button hold null and are never matched.
        /// </summary>
        private void DeleteMapping(object sender, EventArgs e) {
            bool found = false;
            int oldHeight = this.Height;
            RowEntry foundMapping = null;

            foreach (RowEntry control in mappingControlList) {
                if (sender == control.RemoveButton) {
                    control.EntryPanel.Controls.Remove(control.ValueLabel);
                    control.RemoveButton.Click -= new EventHandler(DeleteMapping);
                    control.EntryPanel.Controls.Remove(control.RemoveButton);
                    // The removed panel's colour becomes the starting colour for the entries below
                    // it.
                    nextRowWhite = control.EntryPanel.BackColor == Color.White;

                    string net2AccessLevel = control.Value;
                    cmbNet2AccessLevels.Items.Add(net2AccessLevel);

                    panelNet2AccessLevels.Controls.Remove(control.EntryPanel);
                    control.ValueLabel.Dispose();
                    control.RemoveButton.Dispose();
                    control.EntryPanel.Dispose();

                    panelNet2AccessLevels.Height -= 32;
                    found = true;
                    foundMapping = control;
                }
                else if (found) {
                    control.EntryPanel.Top -= 32;
                    control.EntryPanel.BackColor = nextRowWhite ? Color.White : Color.FloralWhite;
                    nextRowWhite = !nextRowWhite;
                }
            }

            // Removed after the loop, because removing inside the foreach would invalidate the
            // enumerator.
            if (foundMapping != null) {
                mappingControlList.Remove(foundMapping);
            }

            // Uses the same height rule as AddMappingControl. Going from five entries (160 px) to
            // four brings the list back to 128, so the row height is recomputed, here to the same
            // 159 px it already had.
            if (panelNet2AccessLevels.Height <= 128) {
                panelNet2CsvAccessLevelHandling.Height = panelNet2AccessLevels.Height;
                this.Height = panelNet2AccessLevels.Height + panel1.Height + 2;

                if (RowResized != null) {
                    RowResized(this, oldHeight, this.Height);
                }
            }

            if (SelectionChanged != null) {
                SelectionChanged(this, EventArgs.Empty);
            }
        }


        private void cmbNet2AccessLevels_SelectedIndexChanged(object sender, EventArgs e) {
            // The add button is enabled only for a real choice; index 0 is the placeholder.
            btnAdd.Enabled = this.cmbNet2AccessLevels.SelectedIndex > 0;
        }

        private void AddMapping(object sender, EventArgs e) {
            // Also requires the drop-down to be enabled, so a locked row cannot gain entries even
            // if a click arrives.
            if (cmbNet2AccessLevels.SelectedIndex > 0 && cmbNet2AccessLevels.Enabled) {
                string net2AccessLevel = cmbNet2AccessLevels.SelectedItem as string;

                AddMappingControl(net2AccessLevel, true);
            }
        }

        /// <summary>
        /// Swaps the button image to show the enabled or disabled state.
        /// </summary>
        private void btnAdd_EnabledChanged(object sender, EventArgs e) {
            if (btnAdd.Enabled) {
                btnAdd.BackgroundImage = Images.BitmapSixth();
            } else {
                btnAdd.BackgroundImage = Images.BitmapSeventh();
            }
            btnAdd.BackgroundImageLayout = ImageLayout.Center;
        }

        private void cmbNet2AccessLevels_Enter(object sender, EventArgs e) {
            // Fills the list on first focus, when it still holds only the placeholder or nothing.
            if (cmbNet2AccessLevels.Items.Count <= 1) {
                cmbNet2AccessLevels.Items.Clear();
                // Levels already mapped in this row stay out of the list, so none is added twice.
                cmbNet2AccessLevels.Items.AddRange(this.Options.Except(this.GetMappedNet2AccessLevels()).ToArray());
            }
        }

        private void lblCaption_Resize(object sender, EventArgs e) {
            // Refits the stored full caption to the label's new width.
            lblCaption.Text = TextFormatter.FitToWidth(lblCaption, caption, lblCaption.Width, null);
        }

        #endregion Private Methods

        #region Public Properties

        public string Caption {
            get {
                return caption;
            }
            set {
                this.SetCaption(value);
            }
        }

        public string Placeholder {
            get {
                return this.placeholder;
            }
            set {
                this.SetPlaceholder(value);
            }
        }

        /// <summary>
        /// The full list of Net2 levels; it must be set before SelectedValues, which copies it into
        /// the drop-down.
        /// </summary>
        public List<string> Options {
            get {
                return this.net2AccessLevels;
            }
            set {
                this.net2AccessLevels = value;
            }
        }

        /// <summary>
        /// Reading returns the levels now shown; writing loads stored levels through
        /// SetStoredNet2AccessLevels.
        /// </summary>
        public List<string> SelectedValues {
            get {
                return this.GetMappedNet2AccessLevels();
            }
            set {
                this.SetStoredNet2AccessLevels(value);
            }
        }

        public bool HasSelection {
            get {
                return cmbNet2AccessLevels.SelectedIndex > 0;
            }
        }

        /// <summary>
        /// True once at least one entry is listed, including a locked one.
        /// </summary>
        public bool HasEntries {
            get {
                return this.HasMappings();
            }
        }

        #endregion Public Properties
    }

}
