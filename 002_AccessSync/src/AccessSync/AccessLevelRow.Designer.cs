namespace AccessSync {

    partial class AccessLevelRow {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbCsvAccessLevels = new System.Windows.Forms.ComboBox();
            this.lblEmployeeN2Status = new System.Windows.Forms.Label();
            this.panelNet2CsvAccessLevelHandling = new System.Windows.Forms.Panel();
            this.panelCsvAccessLevels = new System.Windows.Forms.Panel();
            this.btnAdd = new AccessSync.NoFocusButton();
            this.panel1.SuspendLayout();
            this.panelNet2CsvAccessLevelHandling.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.cmbCsvAccessLevels);
            this.panel1.Controls.Add(this.lblEmployeeN2Status);
            this.panel1.Location = new System.Drawing.Point(0, 1);
            this.panel1.Name = ResourceStrings.StringTable.GetString20();
            this.panel1.Size = new System.Drawing.Size(544, 29);
            this.panel1.TabIndex = 1;
            this.cmbCsvAccessLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCsvAccessLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCsvAccessLevels.FormattingEnabled = true;
            this.cmbCsvAccessLevels.Items.AddRange(new object[] {
            ResourceStrings.StringTable.GetString21()});
            this.cmbCsvAccessLevels.Location = new System.Drawing.Point(209, 1);
            this.cmbCsvAccessLevels.Name = ResourceStrings.StringTable.GetString22();
            this.cmbCsvAccessLevels.Size = new System.Drawing.Size(296, 27);
            this.cmbCsvAccessLevels.TabIndex = 1;
            this.cmbCsvAccessLevels.SelectedIndexChanged += new System.EventHandler(this.cmbCsvAccessLevels_SelectedIndexChanged);
            this.cmbCsvAccessLevels.Enter += new System.EventHandler(this.cmbCsvAccessLevels_Enter);
            this.lblEmployeeN2Status.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEmployeeN2Status.Location = new System.Drawing.Point(1, 5);
            this.lblEmployeeN2Status.Name = ResourceStrings.StringTable.GetString23();
            this.lblEmployeeN2Status.Size = new System.Drawing.Size(203, 19);
            this.lblEmployeeN2Status.TabIndex = 0;
            this.lblEmployeeN2Status.Text = ResourceStrings.StringTable.GetString24();
            this.lblEmployeeN2Status.UseMnemonic = false;
            this.lblEmployeeN2Status.Resize += new System.EventHandler(this.lblEmployeeN2Status_Resize);
            this.panelNet2CsvAccessLevelHandling.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNet2CsvAccessLevelHandling.AutoScroll = true;
            this.panelNet2CsvAccessLevelHandling.Controls.Add(this.panelCsvAccessLevels);
            this.panelNet2CsvAccessLevelHandling.Location = new System.Drawing.Point(0, 34);
            this.panelNet2CsvAccessLevelHandling.Name = ResourceStrings.StringTable.GetString13();
            this.panelNet2CsvAccessLevelHandling.Size = new System.Drawing.Size(544, 38);
            this.panelNet2CsvAccessLevelHandling.TabIndex = 2;
            this.panelCsvAccessLevels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCsvAccessLevels.Location = new System.Drawing.Point(0, 0);
            this.panelCsvAccessLevels.Name = ResourceStrings.StringTable.GetString14();
            this.panelCsvAccessLevels.Size = new System.Drawing.Size(544, 14);
            this.panelCsvAccessLevels.TabIndex = 0;
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.BackgroundImage = Images.BitmapSixth();
            this.btnAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnAdd.Location = new System.Drawing.Point(511, 2);
            this.btnAdd.Name = ResourceStrings.StringTable.GetString25();
            this.btnAdd.Size = new System.Drawing.Size(24, 24);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.EnabledChanged += new System.EventHandler(this.btnAdd_EnabledChanged);
            this.btnAdd.Click += new System.EventHandler(this.AddMapping);
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelNet2CsvAccessLevelHandling);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = ResourceStrings.StringTable.GetString26();
            this.Size = new System.Drawing.Size(544, 73);
            this.panel1.ResumeLayout(false);
            this.panelNet2CsvAccessLevelHandling.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbCsvAccessLevels;
        private System.Windows.Forms.Label lblEmployeeN2Status;
        private System.Windows.Forms.Panel panelNet2CsvAccessLevelHandling;
        private System.Windows.Forms.Panel panelCsvAccessLevels;
        private AccessSync.NoFocusButton btnAdd;
    }

}
