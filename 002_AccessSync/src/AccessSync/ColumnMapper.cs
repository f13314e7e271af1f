/*
 * Builds and drives a WinForms screen that maps CSV columns to Net2 user fields. Each column gets
 * a row panel holding a caption label, a caller-supplied list box and a drop-down combo. The
 * combos share two pieces of state: ComboColumns, which maps each combo to its column, and
 * AssignedFields, which keeps a field chosen in one combo out of the others. RefreshComboBoxes
 * seeds each combo with its current mapping, the Enter handler fills in the full choice list, and
 * the SelectedIndexChanged handler moves column indexes and raises ColumnChanged. The class also
 * opens modal card, confirm and value dialogs placed under the matching row, and stacks coloured
 * message labels in the panel passed to the constructor.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Net2CSVSyncServerMgr.DAOs;
using System;
using Net2Base.DAO;
using ResourceStrings;
using System.Linq;
using System.Drawing;

namespace AccessSync
{
    public class ColumnMapper
    {
        private const int PanelWidth = 180;
        private const int LabelHeight = 19;
        /// <summary>
        /// Every combo made by BuildFieldRow is registered here with its CSV column index, which
        /// the selection handler uses to give a newly chosen field its column.
        /// </summary>
        public Dictionary<ComboBox, int> ComboColumns = new Dictionary<ComboBox, int>();
        private const int MessageMargin = 5;
        private const int MessageSpacing = 5;
        /// <summary>
        /// Fields currently mapped to some column, except the key and not-assigned entries; the
        /// Enter handler leaves these out of every other combo's list.
        /// </summary>
        public List<CsvNet2UserField> AssignedFields = new List<CsvNet2UserField>();
        /// <summary>
        /// Set just before the Enter handler re-selects the current item, so the next
        /// SelectedIndexChanged returns early instead of being taken as a user change.
        /// </summary>
        private bool suppressSelectionChange;
        private Panel panel;
        private ToolTip toolTip;
        private List<CsvNet2UserField> userFields;
        private List<ColumnNameIndex> cardTypes;
        private string initialFolder = StringTable.GetString73();

        public event ControlCollectionProvider ControlsProvider;

        public event UserFieldChangedHandler ColumnChanged;

        /// <summary>
        /// Must be set before RefreshComboBoxes or any combo gets focus, since both read it without
        /// further checks beyond the null test in RefreshComboBoxes.
        /// </summary>
        public List<CsvNet2UserField> UserFields
        {
            get { return userFields; }
            set { userFields = value; }
        }

        public List<ColumnNameIndex> CardTypes
        {
            get { return cardTypes; }
            set { cardTypes = value; }
        }

        public string InitialFolder
        {
            get { return initialFolder; }
            set { initialFolder = value; }
        }

        /// <summary>
        /// The panel given here is the message area used by ClearPanel, AddMessage and
        /// LayoutMessages, not the row panels built by BuildFieldRow.
        /// </summary>
        public ColumnMapper(Panel panel, ToolTip toolTip)
        {
            this.panel = panel;
            this.toolTip = toolTip;
        }

        public CardTypeDialog CreateCardDialog(int columnIndex)
        {
            CardTypeDialog cardDialog = new CardTypeDialog(toolTip);
            PositionDialog(columnIndex, cardDialog);
            return cardDialog;
        }

        public void ClearPanel()
        {
            // Resetting the height to the margin means the first label from AddMessage starts at
            // top 5.
            panel.Controls.Clear();
            panel.Height = MessageMargin;
        }

        /// <summary>
        /// Returns a new row panel for the caller to place; the local panel hides the message-panel
        /// field. The label's Tag holds the column index, which PositionDialog later uses to find
        /// this row.
        /// </summary>
        public Panel BuildFieldRow(ListBox listBox, String caption, int columnIndex)
        {
            Panel panel = new Panel
            {
                Width = PanelWidth,
                Location = new Point(1, 1),
                Margin = new Padding(3)
            };
            Label label = new Label
            {
                Text = caption,
                AutoSize = false,
                Location = new Point(5, 3),
                Width = 170,
                Height = LabelHeight,
                Tag = columnIndex,
                UseMnemonic = false
            };
            listBox.Location = new Point(5, 25);
            listBox.Width = 170;
            listBox.Height = 99;
            // The list box ends at 25 + 99 = 124, so the combo sits at 127, and the row height is
            // 127 plus the combo height plus 10.
            int comboTop = listBox.Top + listBox.Height + 3;
            ComboBox comboBox = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(5, comboTop),
                Width = 170
            };
            comboBox.Enter += ComboBox_Enter;
            comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            ComboColumns.Add(comboBox, columnIndex);
            panel.Height = comboBox.Top + comboBox.Height + 10;
            panel.Controls.Add(label);
            panel.Controls.Add(listBox);
            panel.Controls.Add(comboBox);
            return panel;
        }

        /// <summary>
        /// Throws if UserFields is null, and First throws if UserFields holds no CsvNet2Key. Each
        /// combo gets exactly one item, its current mapping, so the closed drop-down shows it; the
        /// full list is built only on Enter.
        /// </summary>
        public void RefreshComboBoxes()
        {
            if (UserFields == null)
            {
                throw new Exception(StringTable.GetString74());
            }

            CsvNet2Key key = UserFields.First(c => c is CsvNet2Key) as CsvNet2Key;
            foreach (KeyValuePair<ComboBox, int> kvp in ComboColumns)
            {
                ComboBox comboBox = kvp.Key;
                int columnIndex = kvp.Value;
                comboBox.Items.Clear();
                CsvNet2UserField csvNet2UserField =
                    UserFields.FirstOrDefault(c => c.CsvColumnIndex == columnIndex);
                if (csvNet2UserField == null)
                {
                    // An unmapped column that is one of the key's columns shows the key; any other
                    // unmapped column shows the first entry of UserFields.
                    if (IsKeyColumn(key, columnIndex))
                    {
                        comboBox.Items.Add(key);
                    }
                    else
                    {
                        comboBox.Items.Add(UserFields[0]);
                    }
                }
                else
                {
                    comboBox.Items.Add(csvNet2UserField);
                    if (!(csvNet2UserField is CsvNet2Key) &&
                        !(csvNet2UserField is CsvNet2NotAssigned))
                    {
                        // Recording mapped fields here is what keeps them out of other combos'
                        // lists when those combos are entered.
                        AssignedFields.Add(csvNet2UserField);
                    }
                }

                // For a newly built combo the Tag is still null, so the SelectedIndexChanged
                // raised here returns before changing any mapping.
                comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The dialog is placed under the card's column row. The Mifare and hex settings are shown
        /// but locked, and only card type and byte order are copied back on OK.
        /// </summary>
        public bool EditCard(CsvNet2Card card)
        {
            using (CardTypeDialog cardDialog = CreateCardDialog(card.CsvColumnIndex))
            {
                cardDialog.SetCardTypeItems(CardTypes);
                cardDialog.SetExpectMifareCardNos(card.AccessMeansInfo.IsMifareCard);
                cardDialog.SetExpectMifareCardNosLocked(true);
                cardDialog.SetExpectHexNumbers(card.AccessMeansInfo.IsInHexFormat);
                cardDialog.SetExpectHexNumbersLocked(true);
                cardDialog.SetExpectBytesSwapped(card.AccessMeansInfo.HasBytesReversed);
                if (cardDialog.ShowDialog() == DialogResult.OK)
                {
                    card.AccessMeansInfo.CardType = cardDialog.GetCardType();
                    card.AccessMeansInfo.HasBytesReversed = cardDialog.GetExpectBytesSwapped();
                    return true;
                }
            }

            // Any result other than OK lands here: the card's access settings are cleared, its
            // column is unmapped with -1, and an error message is stored on it.
            card.AccessMeansInfo.CardType = default(CardType);
            card.AccessMeansInfo.HasBytesReversed = false;
            card.AccessMeansInfo.IsInHexFormat = false;
            card.AccessMeansInfo.IsMifareCard = false;
            card.CsvColumnIndex = -1;
            card.ErrorMessage = StringTable.GetString75();
            return false;
        }

        public bool Confirm(CsvNet2UserField field, String message)
        {
            using (ConfirmDialog confirmDialog = CreateConfirmDialog(field.CsvColumnIndex))
            {
                confirmDialog.SetMessage(message);
                confirmDialog.SetYesNoMode(true);
                // Returns true only for Yes; closing the dialog any other way counts as no.
                return confirmDialog.ShowDialog() == DialogResult.Yes;
            }
        }

        public string PromptChoice(CsvNet2UserField field, String message, List<string> choices)
        {
            using (ValueEntryDialog valueDialog = CreateValueDialog(field.CsvColumnIndex))
            {
                valueDialog.SetChoices(choices);
                valueDialog.SetMessage(message);
                valueDialog.SetOkCancelMode(true);
                // Only Cancel yields null; any other dialog result returns the entered value.
                if (valueDialog.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }

                return valueDialog.GetValue();
            }
        }

        public void AddMessage(String message, bool isInfo, bool isError, bool isWarning)
        {
            int width = panel.Width;
            int height = panel.Height;
            // The new label starts at the panel's current height, so messages stack downward and
            // the panel grows by the label height plus 5.
            AutoHeightLabel label = CreateMessageLabel(height, width, message, isInfo, isError, isWarning);
            panel.Controls.Add(label);
            panel.Height = height + label.Height + MessageSpacing;
        }

        /// <summary>
        /// Moves the message panel to the given top and restacks only the AutoHeightLabel children.
        /// For example, labels 20 and 30 high land at tops 5 and 30, and the panel height becomes
        /// 65, which includes the trailing spacing.
        /// </summary>
        public void LayoutMessages(int top)
        {
            panel.Top = top;
            int labelTop = MessageMargin;
            foreach (Control control in panel.Controls)
            {
                if (control is AutoHeightLabel)
                {
                    control.Top = labelTop;
                    labelTop = labelTop + control.Height + MessageSpacing;
                }
            }

            panel.Height = labelTop;
        }

        private AutoHeightLabel CreateMessageLabel(int top, int width, String message, bool isInfo, bool isError, bool isWarning)
        {
            // Width minus 10 with Left at 5 leaves a 5-pixel margin on each side.
            AutoHeightLabel result = new AutoHeightLabel
            {
                Left = MessageMargin,
                Top = top,
                Width = width - 10,
                Font = new Font(StringTable.GetString7(), 12f, FontStyle.Regular, GraphicsUnit.Point, 0),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            using (Graphics graphics = result.CreateGraphics())
            {
                // Measuring with the wrap width gives the wrapped text height, which is rounded up
                // so the last line is not clipped.
                SizeF sizeF = graphics.MeasureString(message, result.Font, width - 10);
                result.Height = (int)Math.Ceiling(sizeF.Height);
                result.Text = message;
            }

            // Error colour wins over warning; with neither set, info messages are white and all
            // others floral white.
            Color backColor = result.BackColor;
            if (isError)
            {
                backColor = Color.Orange;
            }
            else if (isWarning)
            {
                backColor = Color.NavajoWhite;
            }
            else
            {
                backColor = ((!isInfo) ? Color.FloralWhite : Color.White);
            }

            result.BackColor = backColor;
            return result;
        }

        /// <summary>
        /// Same Cancel-to-null rule as PromptChoice, but the dialog is prefilled with the given
        /// value instead of a choice list.
        /// </summary>
        public string PromptText(CsvNet2UserField field, String message, string value)
        {
            using (ValueEntryDialog valueDialog = CreateValueDialog(field.CsvColumnIndex))
            {
                valueDialog.SetMessage(message);
                valueDialog.SetValue(value);
                valueDialog.SetOkCancelMode(true);
                if (valueDialog.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }

                return valueDialog.GetValue();
            }
        }

        /// <summary>
        /// The selected item is saved in the Tag so SelectedIndexChanged can compare against it.
        /// The list is rebuilt in UserFields order: the current field, matched by
        /// Net2FieldReference, plus every field not yet in AssignedFields.
        /// </summary>
        private void ComboBox_Enter(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            CsvNet2UserField currentField = comboBox.SelectedItem as CsvNet2UserField;
            comboBox.Tag = currentField;
            comboBox.Items.Clear();
            foreach (CsvNet2UserField field in UserFields)
            {
               if (field.Net2FieldReference.Equals(currentField.Net2FieldReference))
                {
                    comboBox.Items.Add(currentField);
                    continue;
                }

               if (AssignedFields.FirstOrDefault(c => {
                       return c.Net2FieldReference.Equals(field.Net2FieldReference);
                   })== null)
               {
                   comboBox.Items.Add(field);
               }
            }

            suppressSelectionChange = true;
            comboBox.SelectedItem = currentField;
        }

        /// <summary>
        /// The previous field comes from the Tag set on Enter; nothing happens when it is missing
        /// or the same field is picked again.
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (suppressSelectionChange)
            {
                suppressSelectionChange = false;
                return;
            }

            ComboBox comboBox = sender as ComboBox;
            CsvNet2UserField previousField = comboBox.Tag as CsvNet2UserField;
            CsvNet2UserField newField = comboBox.SelectedItem as CsvNet2UserField;
            if (previousField == null || previousField == newField)
            {
                return;
            }

            newField.CsvColumnIndex = ComboColumns[comboBox];
            if (newField is CsvNet2NotAssigned)
            {
                // Choosing not-assigned frees the previous field for other combos, unless it was
                // the key or already not-assigned, which are never recorded.
                if (!(previousField is CsvNet2NotAssigned) && !(previousField is CsvNet2Key))
                {
                    AssignedFields.Remove(previousField);
                }
            }
            else if (newField != previousField)
            {
                if (!(previousField is CsvNet2NotAssigned) && !(previousField is CsvNet2Key))
                {
                    AssignedFields.Remove(previousField);
                }

                if (!(newField is CsvNet2Key))
                {
                    AssignedFields.Add(newField);
                }
            }

            comboBox.Tag = newField;
            // When the key is replaced, its CsvColumnIndex is set to this combo's column, the same
            // value just given to the new field.
            if (previousField is CsvNet2Key)
            {
                previousField.CsvColumnIndex = newField.CsvColumnIndex;
            }

            // Subscribers receive both fields, new first, after AssignedFields and the Tag have
            // been updated.
            ColumnChanged?.Invoke(this, newField, previousField);
        }

        /// <summary>
        /// True when any of the key's CSV columns has this index.
        /// </summary>
        private bool IsKeyColumn(CsvNet2Key key, int columnIndex)
        {
            foreach (ColumnNameIndex item in key.CsvKeyColumnNameIndexes)
            {
                if (item.Index == columnIndex)
                {
                    return true;
                }
            }

            return false;
        }

        private ConfirmDialog CreateConfirmDialog(int columnIndex)
        {
            ConfirmDialog confirmDialog = new ConfirmDialog(toolTip);
            PositionDialog(columnIndex, confirmDialog);
            return confirmDialog;
        }

        private ValueEntryDialog CreateValueDialog(int columnIndex)
        {
            ValueEntryDialog valueDialog = new ValueEntryDialog(toolTip);
            PositionDialog(columnIndex, valueDialog);
            return valueDialog;
        }

        /// <summary>
        /// Finds the row label whose Tag equals the column index and opens the dialog just below
        /// that row's panel, centred on it. Only controls of exactly type Panel and Label match.
        /// Example: dialog width 400, panel width 180, offset (400 - 180) / 2 = 110, so the dialog
        /// starts 110 px left of the panel. If no label matches, rowWidth stays -1 and point stays
        /// (0, 0).
        /// </summary>
        private void PositionDialog(int columnIndex, Form dialog)
        {
            Point point = default(Point);
            int rowWidth = -1;
            // ControlsProvider must have a handler before any dialog is created, since it is
            // invoked without a null check.
            foreach (Control item in ControlsProvider())
            {
                if (item.GetType() == typeof(Panel))
                {
                    foreach (Control control in item.Controls)
                    {
                        // A matching row also gives its width, which centres the dialog; the inner
                        // break stops at the first label that matches.
                        if (control.GetType() == typeof(Label) && (int)control.Tag == columnIndex)
                        {
                            Point belowRow = new Point(0, item.Height);
                            point = control.PointToScreen(belowRow);
                            rowWidth = item.Width;
                            break;
                        }
                    }
                }

                if (rowWidth != -1)
                {
                    break;
                }
            }

            // Manual start position makes the Top and Left values set below take effect when the
            // dialog is shown.
            dialog.StartPosition = FormStartPosition.Manual;
            int offset = (dialog.Width - rowWidth) / 2;
            dialog.Top = point.Y;
            dialog.Left = point.X - offset;
        }
    }
}
