/*
 * Borderless message box with two buttons. One flag sets both their captions and the DialogResult
 * they return: Yes/No when yesNoMode is true, OK/Cancel otherwise. Callers set the message and the
 * mode before showing the form and read DialogResult after it closes.
 */
namespace AccessSync
{
    using Net2CSVSyncServerMgr.Resources;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ConfirmDialog : Form
    {
        /// <summary>
        /// Starts false, so a dialog whose mode is never set returns OK or Cancel.
        /// </summary>
        private bool yesNoMode = false;
        private IContainer components;
        private Label lblMessage;
        private Button btnYes;
        private Button btnNo;

        public void SetMessage(string value)
        {
            lblMessage.Text = value;
        }

        public bool GetYesNoMode() => yesNoMode;

        public void SetYesNoMode(bool value)
        {
            yesNoMode = value;
            this.UpdateButtonTexts(value);
        }

        public bool GetOkCancelMode() => !yesNoMode;

        /// <summary>
        /// Stores the inverse in the yes/no flag, so SetOkCancelMode(true) behaves exactly like
        /// SetYesNoMode(false).
        /// </summary>
        public void SetOkCancelMode(bool value)
        {
            yesNoMode = !value;
            this.UpdateButtonTexts(!value);
        }

        public ConfirmDialog(ToolTip toolTip)
        {
            this.InitializeComponent();
            this.ApplyLanguage(toolTip);
        }

        private void ApplyLanguage(ToolTip toolTip)
        {
            btnNo.Text = Lang.cancel;
            btnYes.Text = Lang.yes;
        }

        private void UpdateButtonTexts(bool yesNo)
        {
            btnYes.Text = yesNo ? Lang.yes : Lang.ok;
            btnNo.Text = yesNo ? Lang.no : Lang.cancel;
        }

        /// <summary>
        /// Returns Yes in yes/no mode and OK otherwise. The second button mirrors this with No or
        /// Cancel.
        /// </summary>
        private void btnYes_Click(object sender, EventArgs e)
        {
            DialogResult = yesNoMode ? DialogResult.Yes : DialogResult.OK;
            Close();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            DialogResult = yesNoMode ? DialogResult.No : DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblMessage = new Label();
            btnYes = new Button();
            btnNo = new Button();
            SuspendLayout();
            lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblMessage.BorderStyle = BorderStyle.FixedSingle;
            lblMessage.Location = new System.Drawing.Point(2, 2);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new System.Drawing.Size(310, 119);
            lblMessage.TabIndex = 0;
            btnYes.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnYes.Location = new System.Drawing.Point(141, 124);
            btnYes.Name = "btnYes";
            btnYes.Size = new System.Drawing.Size(84, 34);
            btnYes.TabIndex = 2;
            btnYes.Text = "OK";
            btnYes.UseVisualStyleBackColor = true;
            btnYes.Click += new EventHandler(this.btnYes_Click);
            btnNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnNo.Location = new System.Drawing.Point(228, 124);
            btnNo.Name = "btnNo";
            btnNo.Size = new System.Drawing.Size(84, 34);
            btnNo.TabIndex = 3;
            btnNo.Text = "Cancel";
            btnNo.UseVisualStyleBackColor = true;
            btnNo.Click += new EventHandler(this.btnNo_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 19f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            base.ClientSize = new System.Drawing.Size(314, 160);
            base.Controls.Add(btnNo);
            base.Controls.Add(btnYes);
            base.Controls.Add(lblMessage);
            base.Font = new System.Drawing.Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(4);
            base.Name = "F6205";
            Text = "Message";
            ResumeLayout(false);
        }
    }
}
