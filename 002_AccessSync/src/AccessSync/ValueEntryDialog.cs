/*
 * Borderless prompt that shows a message and collects one string, typed into a text box or picked
 * from a drop-down list. Calling SetChoices switches the dialog to the drop-down for good; the
 * drop-down sits over the text box's place. GetValue and SetValue then use the drop-down instead
 * of the text box. The buttons' captions and results follow a yes/no or OK/Cancel flag.
 */
namespace AccessSync
{
    using Net2CSVSyncServerMgr.Resources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ComboBox = System.Windows.Forms.ComboBox;

    public class ValueEntryDialog : Form
    {
        private bool yesNoMode = false;
        /// <summary>
        /// False until FillChoices runs and never reset after that. It decides which control
        /// ReadValue and WriteValue use.
        /// </summary>
        private bool useChoices;
        private IContainer components;
        private Label lblMessage;
        private TextBox txtInput;
        private Button btnNo;
        private Button btnYes;
        private ComboBox cmbInput;

        public void SetMessage(string value) => lblMessage.Text = value;

        public void SetChoices(List<string> value) => this.FillChoices(value);

        public string GetValue() => this.ReadValue();

        public void SetValue(string value) => this.WriteValue(value);

        public bool GetYesNoMode() => yesNoMode;

        public void SetYesNoMode(bool value)
        {
            yesNoMode = value;
            this.UpdateButtonTexts(value);
        }

        public bool GetOkCancelMode() => !yesNoMode;

        public void SetOkCancelMode(bool value)
        {
            yesNoMode = !value;
            this.UpdateButtonTexts(!value);
        }

        public ValueEntryDialog(ToolTip toolTip)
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

        /// <summary>
        /// In choice mode this returns null when nothing is selected, because SelectedItem as
        /// string yields null.
        /// </summary>
        private string ReadValue() => useChoices ? cmbInput.SelectedItem as string : txtInput.Text;

        /// <summary>
        /// Call SetChoices before SetValue. Otherwise the value goes into the text box, which
        /// SetChoices then hides and ReadValue no longer reads.
        /// </summary>
        private void WriteValue(string value)
        {
            if (useChoices)
            {
                cmbInput.SelectedItem = value;
                return;
            }
            txtInput.Text = value;
        }

        /// <summary>
        /// Appends to any existing items without clearing them, so two calls list both sets. With
        /// an empty list nothing is selected, and GetValue returns null.
        /// </summary>
        private void FillChoices(List<string> choices)
        {
            useChoices = true;
            txtInput.Visible = false;
            cmbInput.Visible = true;
            var collection = cmbInput.Items;
            var array = choices.ToArray();
            collection.AddRange(array);
            if (choices.Count > 0)
            {
                cmbInput.SelectedIndex = 0;
            }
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
            txtInput = new TextBox();
            btnNo = new Button();
            btnYes = new Button();
            cmbInput = new ComboBox();
            base.SuspendLayout();
            lblMessage.BorderStyle = BorderStyle.FixedSingle;
            lblMessage.Location = new System.Drawing.Point(2, 2);
            lblMessage.Margin = new Padding(4, 0, 4, 0);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new System.Drawing.Size(315, 108);
            lblMessage.TabIndex = 1;
            txtInput.Location = new System.Drawing.Point(2, 114);
            txtInput.Name = "txtInput";
            txtInput.Size = new System.Drawing.Size(315, 27);
            txtInput.TabIndex = 2;
            btnNo.Location = new System.Drawing.Point(234, 144);
            btnNo.Name = "btnNo";
            btnNo.Size = new System.Drawing.Size(84, 34);
            btnNo.TabIndex = 5;
            btnNo.Text = "Cancel";
            btnNo.UseVisualStyleBackColor = true;
            btnNo.Click += new EventHandler(this.btnNo_Click);
            btnYes.Location = new System.Drawing.Point(147, 144);
            btnYes.Name = "btnYes";
            btnYes.Size = new System.Drawing.Size(84, 34);
            btnYes.TabIndex = 4;
            btnYes.Text = "OK";
            btnYes.UseVisualStyleBackColor = true;
            btnYes.Click += new EventHandler(this.btnYes_Click);
            cmbInput.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbInput.FormattingEnabled = true;
            cmbInput.Location = new System.Drawing.Point(2, 113);
            cmbInput.Name = "cmbInput";
            cmbInput.Size = new System.Drawing.Size(316, 27);
            cmbInput.TabIndex = 6;
            base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 19f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            base.ClientSize = new System.Drawing.Size(320, 180);
            base.Controls.Add(btnNo);
            base.Controls.Add(btnYes);
            base.Controls.Add(txtInput);
            base.Controls.Add(lblMessage);
            base.Controls.Add(cmbInput);
            base.Font = new System.Drawing.Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(4);
            base.Name = "F5065";
            Text = "F5065";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
