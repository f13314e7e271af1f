/*
 * Lets the user map each row name to one entry of an option list, with one ChoiceRow per name
 * inside a scrolling panel. Setting RowNames rebuilds the rows only when the names changed, and
 * each row is seeded from the dictionary given through ValueMap. Entering a row loads the full
 * options into it. Reading ValueMap clears and refills that same dictionary from the rows that
 * hold a choice, so the caller's own object comes back.
 */
namespace AccessSync {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// One non-clearable ChoiceRow per access level. Options (non-empty) and ValueMap must be set
    /// before RowNames, since BuildRows reads allOptions[0] and valueMap.
    /// </summary>
    public class CsvAlMappingPanel : System.Windows.Forms.UserControl {
        
        /// <summary>
        /// Index 0 is the only item a row holds until the row is entered.
        /// </summary>
        private System.Collections.Generic.List<string> allOptions;
        
        private System.Collections.Generic.List<string> rowNames;
        
        /// <summary>
        /// The caller's dictionary: it supplies starting choices in BuildRows and is rewritten in
        /// place by the getter.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> valueMap;
        
        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.Label lblHeaderMP;
        
        private System.Windows.Forms.GroupBox gbxAl;
        
        private System.Windows.Forms.Panel tblPanel;
        
        private System.Windows.Forms.Panel scrList;
        
        private System.Windows.Forms.Panel pnlMain;
        
        private System.Windows.Forms.Label lblNet2AL;
        
        private System.Windows.Forms.Label lblCsvAL;
        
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

        public CsvAlMappingPanel(System.Windows.Forms.ToolTip toolTip) {
            this.InitializeComponent();
            this.ApplyLanguage(toolTip);
        }
        
        private void ApplyLanguage(System.Windows.Forms.ToolTip toolTip) {
            lblHeaderMP.Text = Net2CSVSyncServerMgr.Resources.Lang.lblHeaderMP;
            gbxAl.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxAccessLevelHandling;
            lblNet2AL.Text = Net2CSVSyncServerMgr.Resources.Lang.lblNet2AL;
            lblCsvAL.Text = Net2CSVSyncServerMgr.Resources.Lang.lblCsvAL;
        }
        
        /// <summary>
        /// Compares as sets: order is ignored and repeats are not weighed, so [A, A, B] and [A, B,
        /// B] test equal and cause no rebuild. A null current list, as before the first RowNames,
        /// always differs.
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
            // The same names in another order keep the existing rows and the picks the user made
            // in them.
            if (this.ListsDiffer(rowNames, names)) {
                rowNames = names;
                this.BuildRows();
            }
        }
        
        private System.Collections.Generic.Dictionary<string, string> BuildValueMap() {
            // Row names must be distinct, since Add throws on a repeated caption. Rows never given
            // a value and never picked from are skipped.
            valueMap.Clear();
            foreach (ChoiceRow row in rows) {
                if (row.HasSelection) {
                    valueMap.Add(row.Caption, row.SelectedValue);
                }
            }
            return valueMap;
        }
        
        private void BuildRows() {
            // Dropping the old rows first means BuildValueMap reads only the rows built below.
            rows.Clear();
            DrawingSuspender.Suspend(this);
            DrawingSuspender.ClearControls(pnlMain);
            // Each row starts with only option 0, unselected, so an unmapped row has no choice and
            // no map entry. Because these rows pass allowNone false, picking option 0 from the
            // full list later does count.
            System.Collections.Generic.List<string> initialOptions = new System.Collections.Generic.List<string>() {allOptions[0]};
            int top = 3;
            foreach (string value in rowNames) {
                ChoiceRow row = new ChoiceRow(false);
                row.Options = initialOptions;
                row.Caption = value;
                row.SelectionChanged += this.OnRowEntered;
                rows.Add(row);
                // Done after Caption, so a mapped value equal to the row's name locks the row.
                if ((valueMap.ContainsKey(value) == true)) {
                    row.SelectedValue = valueMap[value];
                }
                row.Left = 0;
                row.Top = top;
                // Width is set here as well as on resize, since a rebuild of the same height
                // raises no resize.
                row.Width = pnlMain.Width;
                pnlMain.Controls.Add(row);
                top = (top + row.Height);
                // Past 32700 pixels the loop warns and stops, so the remaining names get no row
                // and drop out of the map on the next read.
                if ((top > 32700)) {
                    Net2Base.Generic.FlexibleMessageBox.Show(App.Text.StringTable.GetString5(), App.Text.StringTable.GetString6());
                    break;
                }
            }
            // Adds 3 pixels below to match the 3 above; e.g. three rows of 33 give top 102 and
            // height 105. Because pnlMain sits in the autoscrolling scrList, this height decides
            // the scroll range.
            pnlMain.Height = (top + 3);
            DrawingSuspender.Resume(this);
        }
        
        /// <summary>
        /// Reached through ChoiceRow.SelectionChanged on focus. A row disabled by the lock takes no
        /// focus, so it keeps its single item.
        /// </summary>
        private void OnRowEntered(object sender, System.EventArgs e) {
            (sender as ChoiceRow).Options = allOptions;
        }
        
        /// <summary>
        /// Rows get their width here and when they are created.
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
            this.lblHeaderMP = new System.Windows.Forms.Label();
            this.gbxAl = new System.Windows.Forms.GroupBox();
            this.tblPanel = new System.Windows.Forms.Panel();
            this.scrList = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblNet2AL = new System.Windows.Forms.Label();
            this.lblCsvAL = new System.Windows.Forms.Label();
            this.gbxAl.SuspendLayout();
            this.tblPanel.SuspendLayout();
            this.scrList.SuspendLayout();
            this.SuspendLayout();
            //
            // lblHeaderMP
            //
            this.lblHeaderMP.AutoSize = true;
            this.lblHeaderMP.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderMP.Location = new System.Drawing.Point(13, 4);
            this.lblHeaderMP.Name = App.Text.StringTable.GetString8();
            this.lblHeaderMP.Size = new System.Drawing.Size(489, 42);
            this.lblHeaderMP.TabIndex = 36;
            this.lblHeaderMP.Text = App.Text.StringTable.GetString9();
            //
            // gbxAl
            //
            this.gbxAl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxAl.Controls.Add(this.tblPanel);
            this.gbxAl.Location = new System.Drawing.Point(4, 49);
            this.gbxAl.Name = App.Text.StringTable.GetString27();
            this.gbxAl.Size = new System.Drawing.Size(567, 336);
            this.gbxAl.TabIndex = 35;
            this.gbxAl.TabStop = false;
            this.gbxAl.Text = App.Text.StringTable.GetString11();
            //
            // tblPanel
            //
            this.tblPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tblPanel.Controls.Add(this.scrList);
            this.tblPanel.Controls.Add(this.lblNet2AL);
            this.tblPanel.Controls.Add(this.lblCsvAL);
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
            this.pnlMain.Location = new System.Drawing.Point(3, 3);
            this.pnlMain.Name = App.Text.StringTable.GetString14();
            this.pnlMain.Size = new System.Drawing.Size(544, 28);
            this.pnlMain.TabIndex = 2;
            this.pnlMain.Resize += new System.EventHandler(this.pnlMain_Resize);
            //
            // lblNet2AL
            //
            this.lblNet2AL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNet2AL.AutoSize = true;
            this.lblNet2AL.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNet2AL.Location = new System.Drawing.Point(212, 12);
            this.lblNet2AL.Name = App.Text.StringTable.GetString15();
            this.lblNet2AL.Size = new System.Drawing.Size(166, 19);
            this.lblNet2AL.TabIndex = 1;
            this.lblNet2AL.Text = App.Text.StringTable.GetString16();
            this.lblNet2AL.UseMnemonic = false;
            //
            // lblCsvAL
            //
            this.lblCsvAL.AutoSize = true;
            this.lblCsvAL.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCsvAL.Location = new System.Drawing.Point(12, 12);
            this.lblCsvAL.Name = App.Text.StringTable.GetString17();
            this.lblCsvAL.Size = new System.Drawing.Size(158, 19);
            this.lblCsvAL.TabIndex = 0;
            this.lblCsvAL.Text = App.Text.StringTable.GetString18();
            this.lblCsvAL.UseMnemonic = false;
            //
            // CsvAlMappingPanel
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHeaderMP);
            this.Controls.Add(this.gbxAl);
            this.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = App.Text.StringTable.GetString28();
            this.Size = new System.Drawing.Size(574, 388);
            this.gbxAl.ResumeLayout(false);
            this.tblPanel.ResumeLayout(false);
            this.tblPanel.PerformLayout();
            this.scrList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
