namespace AccessSync {

    partial class AccessLevelEditor {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lblHeaderMP = new System.Windows.Forms.Label();
            this.gbxAccessLevelHandling = new System.Windows.Forms.GroupBox();
            this.panelAccessLevels = new System.Windows.Forms.Panel();
            this.panelScroll = new System.Windows.Forms.Panel();
            this.panelControls = new System.Windows.Forms.Panel();
            this.lblNet2AL = new System.Windows.Forms.Label();
            this.lblCsvAL = new System.Windows.Forms.Label();
            this.gbxAccessLevelHandling.SuspendLayout();
            this.panelAccessLevels.SuspendLayout();
            this.panelScroll.SuspendLayout();
            this.SuspendLayout();
            this.lblHeaderMP.AutoSize = true;
            this.lblHeaderMP.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderMP.Location = new System.Drawing.Point(13, 4);
            this.lblHeaderMP.Name = ResourceStrings.StringTable.GetString8();
            this.lblHeaderMP.Size = new System.Drawing.Size(489, 42);
            this.lblHeaderMP.TabIndex = 38;
            this.lblHeaderMP.Text = ResourceStrings.StringTable.GetString9();
            this.gbxAccessLevelHandling.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxAccessLevelHandling.Controls.Add(this.panelAccessLevels);
            this.gbxAccessLevelHandling.Location = new System.Drawing.Point(4, 49);
            this.gbxAccessLevelHandling.Name = ResourceStrings.StringTable.GetString10();
            this.gbxAccessLevelHandling.Size = new System.Drawing.Size(567, 336);
            this.gbxAccessLevelHandling.TabIndex = 37;
            this.gbxAccessLevelHandling.TabStop = false;
            this.gbxAccessLevelHandling.Text = ResourceStrings.StringTable.GetString11();
            this.panelAccessLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAccessLevels.Controls.Add(this.panelScroll);
            this.panelAccessLevels.Controls.Add(this.lblNet2AL);
            this.panelAccessLevels.Controls.Add(this.lblCsvAL);
            this.panelAccessLevels.Location = new System.Drawing.Point(3, 26);
            this.panelAccessLevels.Name = ResourceStrings.StringTable.GetString12();
            this.panelAccessLevels.Size = new System.Drawing.Size(561, 309);
            this.panelAccessLevels.TabIndex = 2;
            this.panelScroll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelScroll.AutoScroll = true;
            this.panelScroll.Controls.Add(this.panelControls);
            this.panelScroll.Location = new System.Drawing.Point(6, 34);
            this.panelScroll.Name = ResourceStrings.StringTable.GetString13();
            this.panelScroll.Size = new System.Drawing.Size(550, 272);
            this.panelScroll.TabIndex = 3;
            this.panelControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControls.Location = new System.Drawing.Point(3, 3);
            this.panelControls.Name = ResourceStrings.StringTable.GetString14();
            this.panelControls.Size = new System.Drawing.Size(544, 28);
            this.panelControls.TabIndex = 2;
            this.panelControls.Resize += new System.EventHandler(this.panelControls_Resize);
            this.lblNet2AL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNet2AL.AutoSize = true;
            this.lblNet2AL.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNet2AL.Location = new System.Drawing.Point(212, 12);
            this.lblNet2AL.Name = ResourceStrings.StringTable.GetString15();
            this.lblNet2AL.Size = new System.Drawing.Size(166, 19);
            this.lblNet2AL.TabIndex = 1;
            this.lblNet2AL.Text = ResourceStrings.StringTable.GetString16();
            this.lblNet2AL.UseMnemonic = false;
            this.lblCsvAL.AutoSize = true;
            this.lblCsvAL.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCsvAL.Location = new System.Drawing.Point(12, 12);
            this.lblCsvAL.Name = ResourceStrings.StringTable.GetString17();
            this.lblCsvAL.Size = new System.Drawing.Size(158, 19);
            this.lblCsvAL.TabIndex = 0;
            this.lblCsvAL.Text = ResourceStrings.StringTable.GetString18();
            this.lblCsvAL.UseMnemonic = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHeaderMP);
            this.Controls.Add(this.gbxAccessLevelHandling);
            this.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = ResourceStrings.StringTable.GetString19();
            this.Size = new System.Drawing.Size(574, 388);
            this.gbxAccessLevelHandling.ResumeLayout(false);
            this.panelAccessLevels.ResumeLayout(false);
            this.panelAccessLevels.PerformLayout();
            this.panelScroll.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblHeaderMP;
        private System.Windows.Forms.GroupBox gbxAccessLevelHandling;
        private System.Windows.Forms.Panel panelAccessLevels;
        private System.Windows.Forms.Panel panelScroll;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.Label lblNet2AL;
        private System.Windows.Forms.Label lblCsvAL;
    }

}
