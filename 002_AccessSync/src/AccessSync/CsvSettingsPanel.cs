/*
 * A WinForms user control for editing CSV sync settings: the folder path, network user, password
 * and domain, the read interval in seconds, a header-line flag and an optional comment character.
 * The controls themselves hold every value, and callers read and write them through the
 * getter/setter pairs. Text edits in the path, user, password and domain boxes reach handlers
 * registered with AddSettingsChanged through OnSettingChanged. Checkbox, comment-character and
 * interval changes raise nothing.
 */
using App.Text;
using Net2CSVSyncServerMgr.Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using WK.Libraries.BetterFolderBrowserNS;

namespace AccessSync
{
    public class CsvSettingsPanel : UserControl
    {
        /// <summary>
        /// Handlers are added and removed through AddSettingsChanged/RemoveSettingsChanged and
        /// invoked only from OnSettingChanged.
        /// </summary>
        private EventHandler settingsChanged;
        private IContainer components;
        private Panel pnlMain;
        private Label lblTitle;
        private Panel pnlScroll;
        private Panel pnlContent;
        private GroupBox gbCredentials;
        private TextBox tbDomain;
        private Label lblDomain;
        private TextBox tbPassword;
        private Label lblPassword;
        private TextBox tbUser;
        private Label lblUser;
        private GroupBox gbFile;
        private PictureBox pbBrowse;
        private TextBox tbUrnPath;
        private Label lblUrnPath;
        private GroupBox gbCsvProperty;
        private CheckBox cbWithHeader;
        private Label lblRemark;
        private TextBox tbRemarkChar;
        private CheckBox cbMayContainRemarks;
        private Label lblChar;
        private GroupBox gbTiming;
        private Label lblSeconds;
        private NumericUpDown nudInterval;
        private Label lblReadInterval;

        public void AddSettingsChanged(EventHandler handler)
        {
            settingsChanged += handler;
        }

        public void RemoveSettingsChanged(EventHandler handler)
        {
            settingsChanged -= handler;
        }

        /// <summary>
        /// Replaces the originating text box with this panel as sender, so subscribers need not
        /// know which field changed; nothing is raised while no handler is registered.
        /// </summary>
        private void OnSettingChanged(object sender, EventArgs e)
        {
            settingsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Passing true disables the whole credentials group, and with it the timing group and
        /// interval box, because gbTiming is a child of gbCredentials.
        /// </summary>
        public void SetCredentialsDisabled(bool disabled)
        {
            ApplyCredentialsDisabled(disabled);
        }

        public void setCsvHasHeaderLine(bool value)
        {
            cbWithHeader.Checked = value;
        }

        public bool CsvHasHeaderLine()
        {
            return cbWithHeader.Checked;
        }

        /// <summary>
        /// Only ticks the checkbox; the CheckedChanged handler updates the enabled state, and the
        /// character text is left as it is.
        /// </summary>
        public void setUseCustomCommentChar(bool value)
        {
            cbMayContainRemarks.Checked = value;
        }

        public bool GetMayContainRemarks()
        {
            return cbMayContainRemarks.Checked;
        }

        public void setCommentChar(char value)
        {
            ApplyRemarkChar(value);
        }

        public char getCommentChar()
        {
            return ReadRemarkChar();
        }

        /// <summary>
        /// InitializeComponent must run first because ApplyLocalizedText writes to the controls it
        /// creates; a null toolTip makes SetToolTip throw.
        /// </summary>
        public CsvSettingsPanel(ToolTip toolTip)
        {
            InitializeComponent();
            ApplyLocalizedText(toolTip);
        }

        /// <summary>
        /// Overwrites the designer's StringTable texts with Lang resources and attaches the
        /// tooltips to the caller's ToolTip.
        /// </summary>
        public void ApplyLocalizedText(ToolTip ToolTip1)
        {
            // here we set the ToolTips
            lblTitle.Text = Lang.csvSettings;
            gbTiming.Text = Lang.timing;
            lblReadInterval.Text = Lang.readInterval;
            lblSeconds.Text = Lang.seconds;
            gbFile.Text = Lang.file;
            lblUrnPath.Text = Lang.urnPath;
            gbCredentials.Text = Lang.networkCredentials;
            lblUser.Text = Lang.user;
            lblPassword.Text = Lang.password;
            lblDomain.Text = Lang.domain;
            gbCsvProperty.Text = Lang.gbCsvProperty;
            lblChar.Text = Lang.lblChar;
            cbMayContainRemarks.Text = Lang.cbxMayContainRemarks;
            lblRemark.Text = Lang.lblRemark;
            cbWithHeader.Text = Lang.cbxWithHeader;
            ToolTip1.SetToolTip(nudInterval, Lang.ttInterval);
            ToolTip1.SetToolTip(tbUrnPath, Lang.ttUrnPath);
            ToolTip1.SetToolTip(tbUser, Lang.ttUser);
            ToolTip1.SetToolTip(tbPassword, Lang.ttPassword);
            ToolTip1.SetToolTip(tbDomain, Lang.ttDomain);
        }

        // Hier kommen alle getter / setter Methoden
        public int getSyncIntervalSec()
        {
            // The decimal value is cast to int; the designer limits it to 10..172800 and starts it
            // at 10.
            return (int)nudInterval.Value;
        }

        public void setSyncIntervalSec(int value)
        {
            // Values outside the control's Minimum/Maximum make NumericUpDown throw
            // ArgumentOutOfRangeException.
            nudInterval.Value = value;
        }

        // hier kommen die CSV Einstellungen
        public string CsvFolder()
        {
            return tbUrnPath.Text;
        }

        public void setCsvFolder(string value)
        {
            tbUrnPath.Text = value;
        }

        public string getUserName()
        {
            return tbUser.Text;
        }

        public void setUserName(string value)
        {
            tbUser.Text = value;
        }

        public string getPassword()
        {
            return tbPassword.Text;
        }

        public void setPassword(string value)
        {
            tbPassword.Text = value;
        }

        public string getDomain()
        {
            return tbDomain.Text;
        }

        public void setDomain(string value)
        {
            tbDomain.Text = value;
        }

        /// <summary>
        /// '\0' means no comment character: an empty box or an unchecked checkbox both yield it, so
        /// "#" with the checkbox off still returns '\0'.
        /// </summary>
        private char ReadRemarkChar()
        {

            string remarkText = tbRemarkChar.Text;

            if (remarkText.Length > 0 && GetMayContainRemarks())
            {
                return remarkText[0];
            }

            return '\0';
        }

        /// <summary>
        /// '\0' unchecks the checkbox and disables the related controls; any other character checks
        /// it. The enabled lines repeat the CheckedChanged handler because that event does not fire
        /// when Checked keeps its value. For '\0' the box gets a one-character text, but
        /// ReadRemarkChar still returns '\0' because the checkbox is unchecked.
        /// </summary>
        private void ApplyRemarkChar(char remarkChar)
        {
            cbMayContainRemarks.Checked = remarkChar != '\0';
            lblChar.Enabled = cbMayContainRemarks.Checked;
            lblRemark.Enabled = cbMayContainRemarks.Checked;
            tbRemarkChar.Enabled = cbMayContainRemarks.Checked;
            tbRemarkChar.Text = remarkChar.ToString();
        }

        /// <summary>
        /// The picker opens at the current path text. Only OK replaces the path, and that change
        /// reaches subscribers through tbUrnPath.TextChanged; cancelling leaves the path unchanged.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {

            BetterFolderBrowser fileDialog = new BetterFolderBrowser();

            fileDialog.Title = StringTable.GetString76();
            fileDialog.RootFolder = tbUrnPath.Text;
            fileDialog.Multiselect = false;

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbUrnPath.Text = fileDialog.SelectedPath;
            }
        }

        private void ApplyCredentialsDisabled(bool value)
        {
            gbCredentials.Enabled = !value;
        }

        /// <summary>
        /// Disabling keeps the typed character, and ReadRemarkChar ignores it while unchecked.
        /// </summary>
        private void OnMayContainRemarksChanged(object sender, EventArgs e)
        {
            lblChar.Enabled = cbMayContainRemarks.Checked;
            lblRemark.Enabled = cbMayContainRemarks.Checked;
            tbRemarkChar.Enabled = cbMayContainRemarks.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. tbRemarkChar allows one character, and only the four text boxes are
        /// wired to OnSettingChanged.
        /// </summary>
        private void InitializeComponent()
        {
            pnlMain = new Panel();
            pnlScroll = new Panel();
            pnlContent = new Panel();
            gbCsvProperty = new GroupBox();
            lblChar = new Label();
            tbRemarkChar = new TextBox();
            cbMayContainRemarks = new CheckBox();
            lblRemark = new Label();
            cbWithHeader = new CheckBox();
            gbFile = new GroupBox();
            pbBrowse = new PictureBox();
            tbUrnPath = new TextBox();
            lblUrnPath = new Label();
            gbCredentials = new GroupBox();
            gbTiming = new GroupBox();
            lblSeconds = new Label();
            nudInterval = new NumericUpDown();
            lblReadInterval = new Label();
            tbDomain = new TextBox();
            lblDomain = new Label();
            tbPassword = new TextBox();
            lblPassword = new Label();
            tbUser = new TextBox();
            lblUser = new Label();
            lblTitle = new Label();
            pnlMain.SuspendLayout();
            pnlScroll.SuspendLayout();
            pnlContent.SuspendLayout();
            gbCsvProperty.SuspendLayout();
            gbFile.SuspendLayout();
            ((ISupportInitialize)pbBrowse).BeginInit();
            gbCredentials.SuspendLayout();
            gbTiming.SuspendLayout();
            ((ISupportInitialize)nudInterval).BeginInit();
            SuspendLayout();
            // 
            // pnlMain
            // 
            pnlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlMain.Controls.Add(pnlScroll);
            pnlMain.Controls.Add(lblTitle);
            pnlMain.Font = new Font(StringTable.GetString7(), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            pnlMain.Location = new Point(0, 0);
            pnlMain.Name = StringTable.GetString77();
            pnlMain.Size = new Size(574, 385);
            pnlMain.TabIndex = 46;
            // 
            // pnlScroll
            // 
            pnlScroll.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlScroll.AutoScroll = true;
            pnlScroll.Controls.Add(pnlContent);
            pnlScroll.Location = new Point(3, 52);
            pnlScroll.Name = StringTable.GetString13();
            pnlScroll.Size = new Size(568, 330);
            pnlScroll.TabIndex = 62;
            // 
            // pnlContent
            // 
            pnlContent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlContent.BackColor = SystemColors.Control;
            pnlContent.Controls.Add(gbCsvProperty);
            pnlContent.Controls.Add(gbFile);
            pnlContent.Controls.Add(gbCredentials);
            pnlContent.Location = new Point(0, 3);
            pnlContent.Name = StringTable.GetString78();
            pnlContent.Size = new Size(548, 376);
            pnlContent.TabIndex = 0;
            // 
            // gbCsvProperty
            // 
            gbCsvProperty.Anchor = AnchorStyles.Top;
            gbCsvProperty.Controls.Add(lblChar);
            gbCsvProperty.Controls.Add(tbRemarkChar);
            gbCsvProperty.Controls.Add(cbMayContainRemarks);
            gbCsvProperty.Controls.Add(lblRemark);
            gbCsvProperty.Controls.Add(cbWithHeader);
            gbCsvProperty.Location = new Point(45, 260);
            gbCsvProperty.Name = StringTable.GetString79();
            gbCsvProperty.Size = new Size(460, 112);
            gbCsvProperty.TabIndex = 11;
            gbCsvProperty.TabStop = false;
            gbCsvProperty.Text = StringTable.GetString80();
            // 
            // lblChar
            // 
            lblChar.AutoSize = true;
            lblChar.Location = new Point(384, 82);
            lblChar.Name = StringTable.GetString81();
            lblChar.Size = new Size(70, 19);
            lblChar.TabIndex = 15;
            lblChar.Text = StringTable.GetString82();
            // 
            // tbRemarkChar
            // 
            tbRemarkChar.Location = new Point(357, 79);
            tbRemarkChar.MaxLength = 1;
            tbRemarkChar.Name = StringTable.GetString83();
            tbRemarkChar.Size = new Size(21, 27);
            tbRemarkChar.TabIndex = 14;
            tbRemarkChar.Text = StringTable.GetString84();
            // 
            // cbMayContainRemarks
            // 
            cbMayContainRemarks.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbMayContainRemarks.Location = new Point(7, 55);
            cbMayContainRemarks.Name = StringTable.GetString85();
            cbMayContainRemarks.Size = new Size(447, 23);
            cbMayContainRemarks.TabIndex = 13;
            cbMayContainRemarks.Text = StringTable.GetString86();
            cbMayContainRemarks.UseVisualStyleBackColor = true;
            cbMayContainRemarks.CheckedChanged += new EventHandler(OnMayContainRemarksChanged);
            // 
            // lblRemark
            // 
            lblRemark.AutoSize = true;
            lblRemark.Location = new Point(6, 82);
            lblRemark.Name = StringTable.GetString87();
            lblRemark.Size = new Size(250, 19);
            lblRemark.TabIndex = 12;
            lblRemark.Text = StringTable.GetString88();
            // 
            // cbWithHeader
            // 
            cbWithHeader.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbWithHeader.Location = new Point(7, 26);
            cbWithHeader.Name = StringTable.GetString89();
            cbWithHeader.Size = new Size(447, 23);
            cbWithHeader.TabIndex = 11;
            cbWithHeader.Text = StringTable.GetString90();
            cbWithHeader.UseVisualStyleBackColor = true;
            // 
            // gbFile
            // 
            gbFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbFile.Controls.Add(pbBrowse);
            gbFile.Controls.Add(tbUrnPath);
            gbFile.Controls.Add(lblUrnPath);
            gbFile.Location = new Point(4, 5);
            gbFile.Name = StringTable.GetString91();
            gbFile.Size = new Size(539, 63);
            gbFile.TabIndex = 9;
            gbFile.TabStop = false;
            gbFile.Text = StringTable.GetString92();
            // 
            // pbBrowse
            // 
            pbBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pbBrowse.Cursor = Cursors.Hand;
            pbBrowse.Image = Images.BitmapQuaternary();
            pbBrowse.Location = new Point(507, 29);
            pbBrowse.Name = StringTable.GetString93();
            pbBrowse.Size = new Size(24, 24);
            pbBrowse.TabIndex = 9;
            pbBrowse.TabStop = false;
            pbBrowse.Click += new EventHandler(OnBrowseClick);
            // 
            // tbUrnPath
            // 
            tbUrnPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbUrnPath.Location = new Point(175, 29);
            tbUrnPath.Name = StringTable.GetString94();
            tbUrnPath.Size = new Size(326, 27);
            tbUrnPath.TabIndex = 8;
            tbUrnPath.TextChanged += new EventHandler(OnSettingChanged);
            // 
            // lblUrnPath
            // 
            lblUrnPath.AutoSize = true;
            lblUrnPath.Location = new Point(9, 32);
            lblUrnPath.Name = StringTable.GetString95();
            lblUrnPath.Size = new Size(85, 19);
            lblUrnPath.TabIndex = 7;
            lblUrnPath.Text = StringTable.GetString96();
            // 
            // gbCredentials
            // 
            gbCredentials.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbCredentials.Controls.Add(gbTiming);
            gbCredentials.Controls.Add(tbDomain);
            gbCredentials.Controls.Add(lblDomain);
            gbCredentials.Controls.Add(tbPassword);
            gbCredentials.Controls.Add(lblPassword);
            gbCredentials.Controls.Add(tbUser);
            gbCredentials.Controls.Add(lblUser);
            gbCredentials.Location = new Point(3, 74);
            gbCredentials.Name = StringTable.GetString97();
            gbCredentials.Size = new Size(539, 181);
            gbCredentials.TabIndex = 10;
            gbCredentials.TabStop = false;
            gbCredentials.Text = StringTable.GetString98();
            // 
            // gbTiming
            // 
            gbTiming.Anchor = AnchorStyles.Top;
            gbTiming.Controls.Add(lblSeconds);
            gbTiming.Controls.Add(nudInterval);
            gbTiming.Controls.Add(lblReadInterval);
            gbTiming.Location = new Point(42, 121);
            gbTiming.Name = StringTable.GetString99();
            gbTiming.Size = new Size(460, 53);
            gbTiming.TabIndex = 18;
            gbTiming.TabStop = false;
            gbTiming.Text = StringTable.GetString100();
            // 
            // lblSeconds
            // 
            lblSeconds.AutoSize = true;
            lblSeconds.Location = new Point(227, 25);
            lblSeconds.Name = StringTable.GetString101();
            lblSeconds.Size = new Size(62, 19);
            lblSeconds.TabIndex = 9;
            lblSeconds.Text = StringTable.GetString102();
            // 
            // nudInterval
            // 
            nudInterval.Location = new Point(149, 23);
            nudInterval.Maximum = new decimal(new int[] { 172800, 0, 0, 0 });
            nudInterval.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            nudInterval.Name = StringTable.GetString103();
            nudInterval.Size = new Size(72, 27);
            nudInterval.TabIndex = 8;
            nudInterval.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lblReadInterval
            // 
            lblReadInterval.AutoSize = true;
            lblReadInterval.Location = new Point(12, 25);
            lblReadInterval.Name = StringTable.GetString104();
            lblReadInterval.Size = new Size(99, 19);
            lblReadInterval.TabIndex = 7;
            lblReadInterval.Text = StringTable.GetString105();
            // 
            // tbDomain
            // 
            tbDomain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbDomain.Location = new Point(170, 88);
            tbDomain.Name = StringTable.GetString106();
            tbDomain.Size = new Size(361, 27);
            tbDomain.TabIndex = 6;
            tbDomain.TextChanged += new EventHandler(OnSettingChanged);
            // 
            // lblDomain
            // 
            lblDomain.AutoSize = true;
            lblDomain.Location = new Point(6, 91);
            lblDomain.Name = StringTable.GetString107();
            lblDomain.Size = new Size(63, 19);
            lblDomain.TabIndex = 9;
            lblDomain.Text = StringTable.GetString108();
            // 
            // tbPassword
            // 
            tbPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbPassword.Location = new Point(170, 55);
            tbPassword.Name = StringTable.GetString109();
            tbPassword.PasswordChar = '*';
            tbPassword.Size = new Size(361, 27);
            tbPassword.TabIndex = 5;
            tbPassword.TextChanged += new EventHandler(OnSettingChanged);
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(9, 58);
            lblPassword.Name = StringTable.GetString110();
            lblPassword.Size = new Size(75, 19);
            lblPassword.TabIndex = 7;
            lblPassword.Text = StringTable.GetString111();
            // 
            // tbUser
            // 
            tbUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbUser.Location = new Point(170, 22);
            tbUser.Name = StringTable.GetString112();
            tbUser.Size = new Size(361, 27);
            tbUser.TabIndex = 4;
            tbUser.TextChanged += new EventHandler(OnSettingChanged);
            // 
            // lblUser
            // 
            lblUser.AutoSize = true;
            lblUser.Location = new Point(9, 25);
            lblUser.Name = StringTable.GetString113();
            lblUser.Size = new Size(43, 19);
            lblUser.TabIndex = 5;
            lblUser.Text = StringTable.GetString114();
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font(StringTable.GetString7(), 26.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblTitle.Location = new Point(12, 4);
            lblTitle.Name = StringTable.GetString115();
            lblTitle.Size = new Size(190, 42);
            lblTitle.TabIndex = 60;
            lblTitle.Text = StringTable.GetString116();
            // 
            // CsvSettingsPanel
            // 
            AutoScaleDimensions = new SizeF(8F, 19F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlMain);
            Font = new Font(StringTable.GetString7(), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(4);
            Name = StringTable.GetString117();
            Size = new Size(574, 388);
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            pnlScroll.ResumeLayout(false);
            pnlContent.ResumeLayout(false);
            gbCsvProperty.ResumeLayout(false);
            gbCsvProperty.PerformLayout();
            gbFile.ResumeLayout(false);
            gbFile.PerformLayout();
            ((ISupportInitialize)pbBrowse).EndInit();
            gbCredentials.ResumeLayout(false);
            gbCredentials.PerformLayout();
            gbTiming.ResumeLayout(false);
            gbTiming.PerformLayout();
            ((ISupportInitialize)nudInterval).EndInit();
            ResumeLayout(false);
        }

    }
}
