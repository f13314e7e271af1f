/*
 * Borderless dialog that lets the user pick a card type from a list the caller supplies and set
 * three flags for reading card numbers. The caller fills the list with SetCardTypeItems, then
 * preselects values with SetCardType and the flag setters, shows the form, and reads the choices
 * back through the getters after it closes. Each combo item's Index is cast to CardType in both
 * directions, so the list's Index values must match the enum's integer values.
 */
namespace AccessSync
{
    using Net2Base.DAO;
    using Net2CSVSyncServerMgr.DAOs;
    using Net2CSVSyncServerMgr.Resources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class CardTypeDialog : Form
    {
        private IContainer components;
        private Label lblCardType;
        private ComboBox cmbCardType;
        private CheckBox cbxExpectBytesSwapped;
        private CheckBox cbxExpectHexNumbers;
        private CheckBox cbxExpectMifareCardNos;
        private Button btnCancel;
        private Button btnOk;
        private Label lblFCIW;

        public bool GetExpectHexNumbers() => cbxExpectHexNumbers.Checked;

        public void SetExpectHexNumbers(bool value) => cbxExpectHexNumbers.Checked = value;

        /// <summary>
        /// Locking disables the check box so the user cannot change it, while its checked value can
        /// still be set and read in code.
        /// </summary>
        public void SetExpectHexNumbersLocked(bool value) => cbxExpectHexNumbers.Enabled = !value;

        public bool GetExpectMifareCardNos() => cbxExpectMifareCardNos.Checked;

        public void SetExpectMifareCardNos(bool value) => cbxExpectMifareCardNos.Checked = value;

        public void SetExpectMifareCardNosLocked(bool value) => cbxExpectMifareCardNos.Enabled = !value;

        public bool GetExpectBytesSwapped() => cbxExpectBytesSwapped.Checked;

        public void SetExpectBytesSwapped(bool value) => cbxExpectBytesSwapped.Checked = value;

        public void SetCardTypeItems(List<ColumnNameIndex> value) => this.FillCardTypes(value);

        public CardType GetCardType() => this.ReadSelectedCardType();

        public void SetCardType(CardType value) => this.SelectCardType(value);

        public CardTypeDialog(ToolTip toolTip)
        {
            InitializeComponent();
            this.ApplyLanguage(toolTip);
        }

        private void ApplyLanguage(ToolTip toolTip)
        {
            lblCardType.Text = Lang.lblCardType;
            cbxExpectBytesSwapped.Text = Lang.cbxExpectBytesSwapped;
            cbxExpectHexNumbers.Text = Lang.cbxExpectHexNumbers;
            cbxExpectMifareCardNos.Text = Lang.cbxExpectMifareCardNos;
            btnCancel.Text = Lang.btnCancel;
            btnOk.Text = Lang.btnOk;
            lblFCIW.Text = Lang.lblFCIW;
        }

        /// <summary>
        /// Replaces any earlier items and selects the first one, so the list must not be empty. A
        /// later SetCardType call can move the selection.
        /// </summary>
        private void FillCardTypes(List<ColumnNameIndex> items)
        {
            cmbCardType.Items.Clear();
            cmbCardType.Items.AddRange(items.ToArray());
            cmbCardType.SelectedIndex = 0;
        }

        /// <summary>
        /// Casts the selected item's Index straight to CardType, so an item with Index 2 yields
        /// (CardType)2. With no selection, or a selected object that is not a ColumnNameIndex, it
        /// returns default(CardType).
        /// </summary>
        private CardType ReadSelectedCardType()
        {
            var item = cmbCardType.SelectedItem as ColumnNameIndex;
            if (item != null) { return (CardType)item.Index; }
            return default(CardType);
        }

        /// <summary>
        /// Selects the first item whose Index equals the enum's integer value. If none matches, the
        /// current selection stays, which is the first item after FillCardTypes. The items must be
        /// filled before this is called.
        /// </summary>
        private void SelectCardType(CardType cardType)
        {
            foreach (ColumnNameIndex item in cmbCardType.Items)
            {
                if (item.Index == (int)cardType)
                {
                    cmbCardType.SelectedItem = item;
                    break;
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// OK only sets DialogResult and closes the form. Nothing is copied out here, so the caller
        /// reads the selections through the getters afterwards.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblCardType = new Label();
            cmbCardType = new ComboBox();
            cbxExpectBytesSwapped = new CheckBox();
            cbxExpectHexNumbers = new CheckBox();
            cbxExpectMifareCardNos = new CheckBox();
            btnCancel = new Button();
            btnOk = new Button();
            lblFCIW = new Label();
            base.SuspendLayout();
            lblCardType.AutoSize = true;
            lblCardType.Location = new Point(4, 110);
            lblCardType.Name = "lblCardType";
            lblCardType.Size = new Size(110, 19);
            lblCardType.TabIndex = 97;
            lblCardType.Text = "Card type:";
            cmbCardType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCardType.FormattingEnabled = true;
            cmbCardType.Location = new Point(118, 107);
            cmbCardType.Name = "cmbCardType";
            cmbCardType.Size = new Size(194, 27);
            cmbCardType.TabIndex = 96;
            cbxExpectBytesSwapped.CheckAlign = ContentAlignment.MiddleRight;
            cbxExpectBytesSwapped.Location = new Point(6, 53);
            cbxExpectBytesSwapped.Name = "cbxExpectBytesSwapped";
            cbxExpectBytesSwapped.Size = new Size(307, 23);
            cbxExpectBytesSwapped.TabIndex = 94;
            cbxExpectBytesSwapped.Text = "Serial card nos display HIGH->LOW byte order";
            cbxExpectBytesSwapped.TextAlign = ContentAlignment.MiddleRight;
            cbxExpectBytesSwapped.UseVisualStyleBackColor = true;
            cbxExpectHexNumbers.CheckAlign = ContentAlignment.MiddleRight;
            cbxExpectHexNumbers.Location = new Point(38, 80);
            cbxExpectHexNumbers.Name = "cbxExpectHexNumbers";
            cbxExpectHexNumbers.Size = new Size(275, 23);
            cbxExpectHexNumbers.TabIndex = 93;
            cbxExpectHexNumbers.Text = "Expect card nos in Hex (no leading 0x)";
            cbxExpectHexNumbers.TextImageRelation = TextImageRelation.ImageAboveText;
            cbxExpectHexNumbers.UseVisualStyleBackColor = true;
            cbxExpectMifareCardNos.CheckAlign = ContentAlignment.MiddleRight;
            cbxExpectMifareCardNos.Location = new Point(12, 27);
            cbxExpectMifareCardNos.Name = "cbxExpectMifareSerialNumbers";
            cbxExpectMifareCardNos.Size = new Size(301, 23);
            cbxExpectMifareCardNos.TabIndex = 95;
            cbxExpectMifareCardNos.Text = "Expect Mifare serial nos (ignore bytes 5..8)";
            cbxExpectMifareCardNos.TextAlign = ContentAlignment.MiddleRight;
            cbxExpectMifareCardNos.UseVisualStyleBackColor = true;
            btnCancel.Location = new Point(229, 137);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(84, 34);
            btnCancel.TabIndex = 99;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(this.btnCancel_Click);
            btnOk.Location = new Point(142, 137);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(84, 34);
            btnOk.TabIndex = 98;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(this.btnOk_Click);
            lblFCIW.AutoSize = true;
            lblFCIW.Font = new Font("Segoe UI", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFCIW.Location = new Point(4, 7);
            lblFCIW.Name = "lblFCIW";
            lblFCIW.Size = new Size(125, 19);
            lblFCIW.TabIndex = 100;
            lblFCIW.Text = "File column import";
            base.AutoScaleDimensions = new SizeF(8f, 19f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = SystemColors.ButtonHighlight;
            base.ClientSize = new Size(316, 175);
            base.Controls.Add(lblFCIW);
            base.Controls.Add(btnCancel);
            base.Controls.Add(btnOk);
            base.Controls.Add(lblCardType);
            base.Controls.Add(cmbCardType);
            base.Controls.Add(cbxExpectBytesSwapped);
            base.Controls.Add(cbxExpectHexNumbers);
            base.Controls.Add(cbxExpectMifareCardNos);
            base.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(4);
            base.Name = "F1705";
            Text = "F1705";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
