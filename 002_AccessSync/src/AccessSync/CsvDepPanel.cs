/*
 * Lets the user map each department name to an entry of an option list, where option 0 means no
 * mapping. Setting RowNames rebuilds the rows only when the set of names changed. Each row starts
 * on the name itself when that name is an option, else on its mapped value, else on option 0. Rows
 * load the full list when entered. Reading ValueMap refills the caller's dictionary with only the
 * rows that point somewhere other than option 0.
 */
namespace AccessSync {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// One clearable ChoiceRow per department; every row starts with a value. Options (non-empty)
    /// and ValueMap must be set before RowNames.
    /// </summary>
    public class CsvDepPanel : System.Windows.Forms.UserControl {

        private System.Collections.Generic.List<string> allOptions;

        private System.Collections.Generic.List<string> rowNames;

        /// <summary>
        /// The caller's dictionary: it gives starting choices and is cleared and refilled in place
        /// by the getter.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> valueMap;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox gbxItem;

        private System.Windows.Forms.Label lblHeaderDep;

        private System.Windows.Forms.Panel tblPanel;

        private System.Windows.Forms.Panel pnlMain;

        private System.Windows.Forms.Label lblNet2Dep;

        private System.Windows.Forms.Label lblCsvDep;

        private System.Windows.Forms.Panel scrList;

        public System.Collections.Generic.List<string> Options {
            set {
                allOptions = value;
            }
        }

        public System.Collections.Generic.List<string> RowNames {
            set {
                this.UpdateRowNames(value);
            }
        }

        public System.Collections.Generic.Dictionary<string, string> ValueMap {
            get {
                return this.BuildValueMap();
            }
            set {
                valueMap = value;
            }
        }

        private System.Collections.Generic.List<ChoiceRow> rows = new System.Collections.Generic.List<ChoiceRow>();

        public CsvDepPanel(System.Windows.Forms.ToolTip toolTip) {
            this.InitializeComponent();
            this.ApplyLanguage(toolTip);
        }

        private void ApplyLanguage(System.Windows.Forms.ToolTip toolTip) {
            gbxItem.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxDepHandling;
            lblNet2Dep.Text = Net2CSVSyncServerMgr.Resources.Lang.lblDepName;
            lblCsvDep.Text = Net2CSVSyncServerMgr.Resources.Lang.lblCsvDep;
            lblHeaderDep.Text = Net2CSVSyncServerMgr.Resources.Lang.lblCsvDepNameHeader;
        }

        /// <summary>
        /// Order-blind: equal counts, with every current name found in other, count as unchanged; a
        /// null current list, before the first RowNames, always forces a build.
        /// </summary>
        private bool ListsDiffer(System.Collections.Generic.List<string> current, System.Collections.Generic.List<string> other) {
            if ((current == null)) {
                return true;
            }
            if ((current.Count != other.Count)) {
                return true;
            }
            foreach (string value in current) {
                if ((other.Contains(value) == false)) {
                    return true;
                }
            }
            return false;
        }

        private void UpdateRowNames(System.Collections.Generic.List<string> names) {
            if (this.ListsDiffer(rowNames, names)) {
                rowNames = names;
                this.BuildRows();
            }
        }

        /// <summary>
        /// A row on option 0 (use the CSV department), whether never entered or chosen from the
        /// full list, is dropped: no entry keeps the CSV name.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> BuildValueMap() {
            valueMap.Clear();
            foreach (ChoiceRow row in rows) {
                // A name that is itself an option stays locked on itself and is saved as mapping
                // to itself, unless it equals option 0. Repeated captions make Add throw.
                if (row.HasSelection && row.SelectedValue != allOptions[0]) {
                    valueMap.Add(row.Caption, row.SelectedValue);
                }
            }
            return valueMap;
        }

        private void BuildRows() {
            rows.Clear();
            DrawingSuspender.Suspend(this);
            DrawingSuspender.ClearControls(pnlMain);
            System.Collections.Generic.List<string> initialOptions = new System.Collections.Generic.List<string>() {allOptions[0]};
            int top = 3;
            // Reassigned on every pass, so no value carries over from the previous row.
            string selection = null;
            foreach (string value in rowNames) {
                // A name found among the options wins over the map and, being equal to the
                // caption, disables the row; e.g. options [X, Sales] and the name Sales give a
                // fixed Sales row.
                if (allOptions.Contains(value)) {
                    selection = value;
                }
                else {
                    if (valueMap.ContainsKey(value)) {
                        selection = valueMap[value];
                    }
                    else {
                        // Unmapped names start on option 0, which BuildValueMap leaves out.
                        selection = allOptions[0];
                    }
                }
                ChoiceRow row = new ChoiceRow(true);
                row.Options = initialOptions;
                row.Caption = value;
                // Done after Caption, which the lock test in SetValue compares against.
                row.SelectedValue = selection;
                row.SelectionChanged += this.OnRowEntered;
                rows.Add(row);
                row.Left = 0;
                row.Top = top;
                row.Width = pnlMain.Width;
                pnlMain.Controls.Add(row);
                top = (top + row.Height);
            }
            // Adds 3 pixels of padding below; e.g. two rows of 33 give top 69 and height 72, which
            // the autoscrolling scrList scrolls.
            pnlMain.Height = (top + 3);
            DrawingSuspender.Resume(this);
        }

        /// <summary>
        /// A locked row cannot take focus, so it never receives the full list.
        /// </summary>
        private void OnRowEntered(object sender, System.EventArgs e) {
            (sender as ChoiceRow).Options = allOptions;
        }

        /// <summary>
        /// Rows also get their width when they are created, since a rebuild that leaves the height
        /// unchanged raises no resize.
        /// </summary>
        private void pnlMain_Resize(object sender, System.EventArgs e) {
            int width = pnlMain.Width;
            foreach (ChoiceRow row in rows) {
                row.Width = width;
            }
        }

        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.gbxItem = new System.Windows.Forms.GroupBox();
            this.tblPanel = new System.Windows.Forms.Panel();
            this.scrList = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblNet2Dep = new System.Windows.Forms.Label();
            this.lblCsvDep = new System.Windows.Forms.Label();
            this.lblHeaderDep = new System.Windows.Forms.Label();
            this.gbxItem.SuspendLayout();
            this.tblPanel.SuspendLayout();
            this.scrList.SuspendLayout();
            this.SuspendLayout();
            //
            // gbxItem
            //
            this.gbxItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxItem.Controls.Add(this.tblPanel);
            this.gbxItem.Location = new System.Drawing.Point(3, 49);
            this.gbxItem.Name = App.Text.StringTable.GetString27();
            this.gbxItem.Size = new System.Drawing.Size(567, 336);
            this.gbxItem.TabIndex = 0;
            this.gbxItem.TabStop = false;
            this.gbxItem.Text = App.Text.StringTable.GetString33();
            //
            // tblPanel
            //
            this.tblPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tblPanel.Controls.Add(this.scrList);
            this.tblPanel.Controls.Add(this.lblNet2Dep);
            this.tblPanel.Controls.Add(this.lblCsvDep);
            this.tblPanel.Location = new System.Drawing.Point(3, 26);
            this.tblPanel.Name = App.Text.StringTable.GetString12();
            this.tblPanel.Size = new System.Drawing.Size(561, 309);
            this.tblPanel.TabIndex = 2;
            //
            // scrList
            //
            this.scrList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.scrList.AutoScroll = true;
            this.scrList.Controls.Add(this.pnlMain);
            this.scrList.Location = new System.Drawing.Point(6, 34);
            this.scrList.Name = App.Text.StringTable.GetString13();
            this.scrList.Size = new System.Drawing.Size(550, 272);
            this.scrList.TabIndex = 3;
            //
            // pnlMain
            //
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = App.Text.StringTable.GetString14();
            this.pnlMain.Size = new System.Drawing.Size(548, 49);
            this.pnlMain.TabIndex = 2;
            this.pnlMain.Resize += new System.EventHandler(this.pnlMain_Resize);
            //
            // lblNet2Dep
            //
            this.lblNet2Dep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNet2Dep.AutoSize = true;
            this.lblNet2Dep.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNet2Dep.Location = new System.Drawing.Point(212, 12);
            this.lblNet2Dep.Name = App.Text.StringTable.GetString34();
            this.lblNet2Dep.Size = new System.Drawing.Size(170, 19);
            this.lblNet2Dep.TabIndex = 1;
            this.lblNet2Dep.Text = App.Text.StringTable.GetString35();
            this.lblNet2Dep.UseMnemonic = false;
            //
            // lblCsvDep
            //
            this.lblCsvDep.AutoSize = true;
            this.lblCsvDep.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCsvDep.Location = new System.Drawing.Point(7, 12);
            this.lblCsvDep.Name = App.Text.StringTable.GetString36();
            this.lblCsvDep.Size = new System.Drawing.Size(162, 19);
            this.lblCsvDep.TabIndex = 0;
            this.lblCsvDep.Text = App.Text.StringTable.GetString37();
            this.lblCsvDep.UseMnemonic = false;
            //
            // lblHeaderDep
            //
            this.lblHeaderDep.AutoSize = true;
            this.lblHeaderDep.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderDep.Location = new System.Drawing.Point(12, 4);
            this.lblHeaderDep.Name = App.Text.StringTable.GetString38();
            this.lblHeaderDep.Size = new System.Drawing.Size(492, 42);
            this.lblHeaderDep.TabIndex = 34;
            this.lblHeaderDep.Text = App.Text.StringTable.GetString39();
            //
            // CsvDepPanel
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHeaderDep);
            this.Controls.Add(this.gbxItem);
            this.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = App.Text.StringTable.GetString40();
            this.Size = new System.Drawing.Size(574, 388);
            this.gbxItem.ResumeLayout(false);
            this.tblPanel.ResumeLayout(false);
            this.tblPanel.PerformLayout();
            this.scrList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
