/*
 * Shows one labelled dropdown row that the mapping panels stack in a list. A row holds a single
 * item until its owner loads more, and setting SelectedValue collapses the list back to that one
 * value. When the dropdown gains focus, SelectionChanged fires so the owner can swap in the full
 * options. Picks are written back to selectedValue by the index-change handler, which HasSelection
 * and SelectedValue read.
 */
namespace AccessSync {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Net2Base.Generic;

    public class ChoiceRow : System.Windows.Forms.UserControl {
        
        /// <summary>
        /// Null means no choice; HasSelection reports that, and the panels leave such rows out of
        /// their maps.
        /// </summary>
        private string selectedValue;

        private string caption;

        /// <summary>
        /// When true, item 0 of a list with more than one item clears the choice instead of storing
        /// it.
        /// </summary>
        private bool allowNone;
        
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel pnlMain;

        private System.Windows.Forms.ComboBox cmbItem;

        private System.Windows.Forms.Label lblLhs;

        /// <summary>
        /// Raised when the dropdown gains focus, not when the pick changes; the panels answer by
        /// loading the full option list.
        /// </summary>
        public event System.EventHandler SelectionChanged;

        public string Caption {
            get {
                return caption;
            }
            set {
                caption = value;
                // The raw caption is kept for resizes, for the lock test in SetValue and as the
                // key the panels save; only the label shows it shortened.
                lblLhs.Text = TextFormatter.FitToWidth(lblLhs, value, 203, null);
            }
        }

        public System.Collections.Generic.List<string> Options {
            set {
                this.SetOptions(value);
            }
        }

        public string SelectedValue {
            get {
                return selectedValue;
            }
            set {
                this.SetValue(value, true);
            }
        }

        public bool HasSelection {
            get {
                return this.HasValue();
            }
        }

        public ChoiceRow(bool allowNone) {
            this.InitializeComponent();
            this.allowNone = allowNone;
        }

        private bool HasValue() {
            return (selectedValue != null);
        }

        private void SetOptions(System.Collections.Generic.List<string> options) {
            cmbItem.Items.Clear();
            cmbItem.Items.AddRange(options.ToArray());
        }

        /// <summary>
        /// Leaves the dropdown holding only value (empty for null, none), so the full list must be
        /// reloaded before another pick. Setting index 0 raises SelectedIndexChanged, which stores
        /// value as well, since the list has one item.
        /// </summary>
        private void SetValue(string value, bool store) {
            if (store) {
                selectedValue = value;
            }
            bool locked;
            // Caption must already be set, because a stored value equal to the caption disables
            // the dropdown; e.g. caption "Sales" with value "Sales" gives a fixed row.
            locked = (store && (value == caption));
            cmbItem.Items.Clear();
            cmbItem.Enabled = (locked == false);
            if (value != null) {
                cmbItem.Items.Add(value);
                cmbItem.SelectedIndex = 0;
            }
        }

        private void cmbItem_SelectedIndexChanged(object sender, System.EventArgs e) {
            // A single-item list, as left by SetValue, never takes this branch, so item 0 there is
            // stored. E.g. with three options loaded and allowNone on, picking index 0 sets
            // selectedValue to null.
            if (((allowNone && (cmbItem.Items.Count > 1)) 
                        && (cmbItem.SelectedIndex == 0))) {
                selectedValue = null;
                return;
            }
            selectedValue = cmbItem.SelectedItem as string;
        }

        private void cmbItem_Enter(object sender, System.EventArgs e) {
            if ((SelectionChanged != null)) {
                SelectionChanged(this, System.EventArgs.Empty);
            }
        }

        private void lblLhs_Resize(object sender, System.EventArgs e) {
            // Refits the raw caption to the label's current width, where the Caption setter used
            // the designer width of 203.
            lblLhs.Text = TextFormatter.FitToWidth(lblLhs, caption, lblLhs.Width, null);
        }

        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cmbItem = new System.Windows.Forms.ComboBox();
            this.lblLhs = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlMain
            //
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Controls.Add(this.cmbItem);
            this.pnlMain.Controls.Add(this.lblLhs);
            this.pnlMain.Location = new System.Drawing.Point(0, 1);
            this.pnlMain.Name = App.Text.StringTable.GetString20();
            this.pnlMain.Size = new System.Drawing.Size(531, 29);
            this.pnlMain.TabIndex = 0;
            //
            // cmbItem
            //
            this.cmbItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbItem.FormattingEnabled = true;
            this.cmbItem.Items.AddRange(new object[] {
                        App.Text.StringTable.GetString21()});
            this.cmbItem.Location = new System.Drawing.Point(212, 1);
            this.cmbItem.Name = App.Text.StringTable.GetString29();
            this.cmbItem.Size = new System.Drawing.Size(314, 27);
            this.cmbItem.TabIndex = 1;
            this.cmbItem.SelectedIndexChanged += new System.EventHandler(this.cmbItem_SelectedIndexChanged);
            this.cmbItem.Enter += new System.EventHandler(this.cmbItem_Enter);
            //
            // lblLhs
            //
            this.lblLhs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLhs.Location = new System.Drawing.Point(1, 5);
            this.lblLhs.Name = App.Text.StringTable.GetString30();
            this.lblLhs.Size = new System.Drawing.Size(203, 19);
            this.lblLhs.TabIndex = 0;
            this.lblLhs.Text = App.Text.StringTable.GetString31();
            this.lblLhs.UseMnemonic = false;
            this.lblLhs.Resize += new System.EventHandler(this.lblLhs_Resize);
            //
            // ChoiceRow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.pnlMain);
            this.Font = new System.Drawing.Font(App.Text.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = App.Text.StringTable.GetString32();
            this.Size = new System.Drawing.Size(531, 33);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
