/*
 * A WinForms user control that previews a CSV file without a header row and lets the user map each
 * column to a user field through a ColumnMapper. Columns are named from their index, and their
 * number comes from the first row. Every assignment to Rows rebuilds the preview at once. The open
 * button only raises NameChanged with the chosen path. The mapper's column changes are re-raised
 * as UserFieldChanged, and messages, prompts and card editing are forwarded to the mapper, which
 * was built on pnlMessages.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Net2CSVSyncServerMgr.DAOs;
using Net2CSVSyncServerMgr.Resources;
using Globals;
namespace AccessSync
{
    /// <summary>
    /// CsvNet2User Manager Control when no header in CSV.
    /// </summary>
    public class CsvImportView : UserControl , ISyncManager
    {
        /// <summary>
        /// Caps the data rows copied into each column's preview list, so a 250-row file shows rows
        /// 0 to 99.
        /// </summary>
        private const int MaxPreviewRows = 100;

        private readonly ColumnMapper _mapper;
        /// <summary>
        /// The last rows assigned; with no header row, the first of them also sets the column
        /// count.
        /// </summary>
        private List<CsvRow> _csvRows;
        private IContainer components;
        private Panel pnlMain;
        private GroupBox grpFieldMappings;
        private Panel pnlFieldMappings;
        private Panel pnlMessages;
        private FlowLayoutPanel _tlFieldMappingsPanel;
        private Label lblCsvFile;
        private Button btnOpenCsv;
        private Label lblHeader;
        private OpenFileDialog _openFileDialog1;
        
        #region Properties

        /// <summary>
        /// Text shown in the CSV file label.
        /// </summary>
        public string ExampleFile { get => lblCsvFile.Text; set => lblCsvFile.Text = value; }

        /// <summary>
        /// Write-only: every assignment replaces the rows and rebuilds the preview immediately,
        /// since there is no header row to wait for.
        /// </summary>
        public List<CsvRow> Rows
        {
            set => SetCsvFileTable(value);
        }

        /// <summary>
        /// Folder the open file dialog starts in.
        /// </summary>
        public string InitialFolder { get => _mapper.InitialFolder; set => _mapper.InitialFolder = value; }

        /// <summary>
        /// Write-only; passed straight to the mapper without rebuilding the preview.
        /// </summary>
        public List<CsvNet2UserField> UserFields
        {
            set => _mapper.UserFields = value;
        }

        public List<ColumnNameIndex> CardTypes
        {
            get => _mapper.CardTypes;
            set => _mapper.CardTypes = value;
        }
        #endregion

        #region Events

        /// <summary>
        /// Csv file selected within this control.
        /// </summary>
        public event NameChangedHandler NameChanged;

        /// <summary>
        /// A user field mapping has changed.
        /// </summary>
        public event UserFieldChangedHandler UserFieldChanged;

        #endregion

        #region Public methods

        public CsvImportView(ToolTip toolTip1)
        {
            InitializeComponent();
            // The mapper needs pnlMessages, so it is created after InitializeComponent. It then
            // gets the field rows through the callback.
            _mapper = new ColumnMapper(pnlMessages, toolTip1);
            _mapper.ControlsProvider += GetPreviewControls;
            _mapper.ColumnChanged += OnColumnChanged;
            ApplyLanguage(toolTip1);
        }

        /// <summary>
        /// Does nothing here: this view keeps no header row, and _csvRows is replaced on the next
        /// Rows assignment.
        /// </summary>
        public void ClearRows()
        {
        }

        /// <summary>
        /// This method and the prompt and message methods after it only forward to the mapper.
        /// </summary>
        public bool EditCard(CsvNet2Card card)
        {
            return _mapper.EditCard(card);
        }

        public bool Confirm(CsvNet2UserField field, string question)
        {
            return _mapper.Confirm(field, question);
        }

        public string PromptChoice(CsvNet2UserField field, string message, List<string> choices)
        {
            return _mapper.PromptChoice(field, message, choices);
        }

        public void ClearMessages()
        {
            _mapper.ClearPanel();
        }

        /// <summary>
        /// Given to the mapper as ControlsProvider; returns the flow panel's live collection of
        /// field rows.
        /// </summary>
        protected Control.ControlCollection GetPreviewControls()
        {
            return _tlFieldMappingsPanel.Controls;
        }

        public void AddMessage(
            string message,
            bool isInfo,
            bool isError,
            bool isWarning)
        {
            _mapper.AddMessage(
                message,
                isInfo,
                isError,
                isWarning);
        }

        #endregion

        #region Event Handlers

        private void BtnOpenCsvClick(object sender, System.EventArgs e)
        {
            // Extension, start folder and file name are reset before every showing. The control
            // reads no file itself, and a cancelled dialog raises nothing.
            _openFileDialog1.DefaultExt           = ResourceStrings.StringTable.GetString222();
            _openFileDialog1.InitialDirectory     = InitialFolder;
            _openFileDialog1.FileName             = ResourceStrings.StringTable.GetString41();
            if(_openFileDialog1.ShowDialog() == DialogResult.OK)
                NameChanged?.Invoke(this, _openFileDialog1.FileName);
        }

        private void GrpFieldMappingsResize(object sender, System.EventArgs e)
        {
            // The Y just below the flow panel, where the messages panel belongs.
            var fpPosY = _tlFieldMappingsPanel.Height + _tlFieldMappingsPanel.Top + 1;
            // Null while InitializeComponent rescales the group box, before the mapper exists.
            _mapper?.LayoutMessages(fpPosY);
        }

        /// <summary>
        /// Re-raises the mapper's change with this view as sender.
        /// </summary>
        private void OnColumnChanged(object sender, CsvNet2UserField newField, CsvNet2UserField previousField)
        {
            UserFieldChanged?.Invoke(this, newField, previousField);
        }
        #endregion

        private void ApplyLanguage(ToolTip toolTip1)
        {
            // Runs after InitializeComponent, so these texts replace the designer's.
            grpFieldMappings.Text = Lang.hdrWithHeader;
            _openFileDialog1.Title = Lang.dlgOpenCsvFile;
            lblCsvFile.Text = Lang.lblCsvFile;
            btnOpenCsv.Text = Lang.btnOpenCsv;
            lblHeader.Text = Lang.lblHeader;
        }

        /// <summary>
        /// User has selected a CSV file. Now read it in.
        /// </summary>
        /// <param name="value"></param>
        private void SetCsvFileTable(List<CsvRow> value)
        {
            _csvRows = value;
            BuildUiControls();
        }

        /// <summary>
        /// Fill in the Csv file nd the mapping menus
        /// </summary>
        private void BuildUiControls()
        {
            // The combo boxes are refreshed only after PopulateColumns has emptied the mapper's
            // lists and built the new field rows.
            PopulateColumns();
            _mapper.RefreshComboBoxes();
        }

        /// <summary>
        /// Create a ListBox for each csv column, named by its index.
        /// </summary>
        private void PopulateColumns()
        {
            // Drawing stays suspended while old field rows are removed and new ones added.
            DrawingSuspender.Suspend(_tlFieldMappingsPanel);
            DrawingSuspender.ClearControls(_tlFieldMappingsPanel);
            // Clearing, building and repositioning all run inside one ActivationScope, disposed
            // when the block ends.
            using (new ActivationScope())
            {
                _mapper.ComboColumns.Clear();
                _mapper.AssignedFields.Clear();
                // An empty list leaves no field rows, but drawing still resumes and the messages
                // panel moves to the top.
                if (_csvRows.Count > 0)
                {
                    // The column count comes from the first row only: with three cells in row 0,
                    // the field rows are named by formatting Lang.columnWithIndex with 0, 1 and 2.
                    for (var column = 0; column < _csvRows[0].Count; column++)
                    {
                        var listBox = new ListBox();
                        var columnName = string.Format(Lang.columnWithIndex, column);
                        var fieldRow = _mapper.BuildFieldRow(listBox, columnName, column);
                        // Stops at whichever comes first, the end of the data or MaxPreviewRows.
                        for (var row = 0; row < _csvRows.Count && row < MaxPreviewRows; row++)
                            listBox.Items.Add(_csvRows[row][column]);
                        _tlFieldMappingsPanel.Controls.Add(fieldRow);
                    }
                }
                DrawingSuspender.Resume(_tlFieldMappingsPanel);
                // The flow panel auto-sizes to its field rows, so the messages panel moves just
                // below it: with Top 0 and Height 180 it lands at 181.
                pnlMessages.Top = _tlFieldMappingsPanel.Height + _tlFieldMappingsPanel.Top + 1;
            }
        }

        /// <summary>
        /// Active here simply means visible.
        /// </summary>
        bool ISyncManager.IsActive
        {
            get => Visible;
            set => Visible = value;
        }

        /// <summary>
        /// Disposes the designer container only when disposing, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, suspended while controls are configured and then resumed. The flow
        /// panel is docked to the top and grows and shrinks with its content, which the messages
        /// panel's position is computed from.
        /// </summary>
        private void InitializeComponent()
        {
            pnlMain = new Panel();
            lblHeader = new Label();
            grpFieldMappings = new GroupBox();
            pnlFieldMappings = new Panel();
            pnlMessages = new Panel();
            _tlFieldMappingsPanel = new FlowLayoutPanel();
            lblCsvFile = new Label();
            btnOpenCsv = new Button();
            _openFileDialog1 = new OpenFileDialog();
            pnlMain.SuspendLayout();
            grpFieldMappings.SuspendLayout();
            pnlFieldMappings.SuspendLayout();
            SuspendLayout();
            // 
            // pnlMain
            // 
            pnlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlMain.Controls.Add(lblHeader);
            pnlMain.Controls.Add(grpFieldMappings);
            pnlMain.Controls.Add(lblCsvFile);
            pnlMain.Controls.Add(btnOpenCsv);
            pnlMain.Location = new Point(0, 0);
            pnlMain.Name = ResourceStrings.StringTable.GetString226();
            pnlMain.Size = new Size(574, 388);
            pnlMain.TabIndex = 0;
            // 
            // lblHeader
            // 
            lblHeader.AutoSize = true;
            lblHeader.Font = new Font(ResourceStrings.StringTable.GetString7(), 26.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblHeader.Location = new Point(12, 4);
            lblHeader.Name = ResourceStrings.StringTable.GetString8();
            lblHeader.Size = new Size(317, 42);
            lblHeader.TabIndex = 39;
            lblHeader.Text = ResourceStrings.StringTable.GetString234();
            // 
            // grpFieldMappings
            // 
            grpFieldMappings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpFieldMappings.Controls.Add(pnlFieldMappings);
            grpFieldMappings.Location = new Point(3, 50);
            grpFieldMappings.Name = ResourceStrings.StringTable.GetString227();
            grpFieldMappings.Size = new Size(568, 295);
            grpFieldMappings.TabIndex = 38;
            grpFieldMappings.TabStop = false;
            grpFieldMappings.Text = ResourceStrings.StringTable.GetString64();
            grpFieldMappings.Resize += GrpFieldMappingsResize;
            // 
            // pnlFieldMappings
            // 
            pnlFieldMappings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlFieldMappings.AutoScroll = true;
            pnlFieldMappings.Controls.Add(pnlMessages);
            pnlFieldMappings.Controls.Add(_tlFieldMappingsPanel);
            pnlFieldMappings.Location = new Point(1, 23);
            pnlFieldMappings.Name = ResourceStrings.StringTable.GetString13();
            pnlFieldMappings.Size = new Size(566, 266);
            pnlFieldMappings.TabIndex = 5;
            // 
            // pnlMessages
            // 
            pnlMessages.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlMessages.BackColor = SystemColors.Control;
            pnlMessages.Location = new Point(4, 23);
            pnlMessages.Name = ResourceStrings.StringTable.GetString228();
            pnlMessages.Size = new Size(559, 23);
            pnlMessages.TabIndex = 5;
            // 
            // _tlFieldMappingsPanel
            // 
            _tlFieldMappingsPanel.AutoScroll = true;
            _tlFieldMappingsPanel.AutoSize = true;
            _tlFieldMappingsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlFieldMappingsPanel.BackColor = SystemColors.Control;
            _tlFieldMappingsPanel.Dock = DockStyle.Top;
            _tlFieldMappingsPanel.Location = new Point(0, 0);
            _tlFieldMappingsPanel.Name = ResourceStrings.StringTable.GetString229();
            _tlFieldMappingsPanel.Size = new Size(566, 0);
            _tlFieldMappingsPanel.TabIndex = 4;
            // 
            // lblCsvFile
            // 
            lblCsvFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblCsvFile.AutoSize = true;
            lblCsvFile.Location = new Point(3, 356);
            lblCsvFile.Name = ResourceStrings.StringTable.GetString230();
            lblCsvFile.Size = new Size(65, 19);
            lblCsvFile.TabIndex = 36;
            lblCsvFile.Text = ResourceStrings.StringTable.GetString231();
            lblCsvFile.UseMnemonic = false;
            // 
            // btnOpenCsv
            // 
            btnOpenCsv.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOpenCsv.Location = new Point(318, 348);
            btnOpenCsv.Name = ResourceStrings.StringTable.GetString232();
            btnOpenCsv.Size = new Size(250, 34);
            btnOpenCsv.TabIndex = 37;
            btnOpenCsv.Text = ResourceStrings.StringTable.GetString236();
            btnOpenCsv.UseVisualStyleBackColor = true;
            btnOpenCsv.Click += BtnOpenCsvClick;
            // 
            // _openFileDialog1
            // 
            _openFileDialog1.FileName = ResourceStrings.StringTable.GetString223();
            _openFileDialog1.Filter = ResourceStrings.StringTable.GetString224();
            _openFileDialog1.Title = ResourceStrings.StringTable.GetString225();
            // 
            // CsvImportView
            // 
            AutoScaleDimensions = new SizeF(8F, 19F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlMain);
            Font = new Font(ResourceStrings.StringTable.GetString7(), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(4);
            Name = ResourceStrings.StringTable.GetString237();
            Size = new Size(574, 388);
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            grpFieldMappings.ResumeLayout(false);
            pnlFieldMappings.ResumeLayout(false);
            pnlFieldMappings.PerformLayout();
            ResumeLayout(false);
        }
    }
}
