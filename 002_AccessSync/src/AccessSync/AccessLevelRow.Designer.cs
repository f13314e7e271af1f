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
            this.cmbNet2AccessLevels = new System.Windows.Forms.ComboBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.panelNet2CsvAccessLevelHandling = new System.Windows.Forms.Panel();
            this.panelNet2AccessLevels = new System.Windows.Forms.Panel();
            this.btnAdd = new AccessSync.NoFocusButton();
            this.panel1.SuspendLayout();
            this.panelNet2CsvAccessLevelHandling.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.cmbNet2AccessLevels);
            this.panel1.Controls.Add(this.lblCaption);
            this.panel1.Location = new System.Drawing.Point(0, 1);
            this.panel1.Name = ResourceStrings.StringTable.GetString20();
            this.panel1.Size = new System.Drawing.Size(544, 29);
            this.panel1.TabIndex = 1;
            this.cmbNet2AccessLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbNet2AccessLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNet2AccessLevels.FormattingEnabled = true;
            this.cmbNet2AccessLevels.Items.AddRange(new object[] {
            ResourceStrings.StringTable.GetString21()});
            this.cmbNet2AccessLevels.Location = new System.Drawing.Point(209, 1);
            this.cmbNet2AccessLevels.Name = ResourceStrings.StringTable.GetString22();
            this.cmbNet2AccessLevels.Size = new System.Drawing.Size(296, 27);
            this.cmbNet2AccessLevels.TabIndex = 1;
            this.cmbNet2AccessLevels.SelectedIndexChanged += new System.EventHandler(this.cmbNet2AccessLevels_SelectedIndexChanged);
            this.cmbNet2AccessLevels.Enter += new System.EventHandler(this.cmbNet2AccessLevels_Enter);
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCaption.Location = new System.Drawing.Point(1, 5);
            this.lblCaption.Name = ResourceStrings.StringTable.GetString23();
            this.lblCaption.Size = new System.Drawing.Size(203, 19);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = ResourceStrings.StringTable.GetString24();
            this.lblCaption.UseMnemonic = false;
            this.lblCaption.Resize += new System.EventHandler(this.lblCaption_Resize);
            this.panelNet2CsvAccessLevelHandling.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNet2CsvAccessLevelHandling.AutoScroll = true;
            this.panelNet2CsvAccessLevelHandling.Controls.Add(this.panelNet2AccessLevels);
            this.panelNet2CsvAccessLevelHandling.Location = new System.Drawing.Point(0, 34);
            this.panelNet2CsvAccessLevelHandling.Name = ResourceStrings.StringTable.GetString13();
            this.panelNet2CsvAccessLevelHandling.Size = new System.Drawing.Size(544, 38);
            this.panelNet2CsvAccessLevelHandling.TabIndex = 2;
            this.panelNet2AccessLevels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNet2AccessLevels.Location = new System.Drawing.Point(0, 0);
            this.panelNet2AccessLevels.Name = ResourceStrings.StringTable.GetString14();
            this.panelNet2AccessLevels.Size = new System.Drawing.Size(544, 14);
            this.panelNet2AccessLevels.TabIndex = 0;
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
        private System.Windows.Forms.ComboBox cmbNet2AccessLevels;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Panel panelNet2CsvAccessLevelHandling;
        private System.Windows.Forms.Panel panelNet2AccessLevels;
        private AccessSync.NoFocusButton btnAdd;
    }

}
