/*
 * Builds a Windows Forms settings page. It covers how disabled users and users not present are
 * treated, the default access level and department, temporary access, licence-plate sharing, the
 * default alarm and anti-passback flags, and a limit on users to remove. A host fills the combo
 * boxes through the Load methods and reads or writes each setting through the public
 * Is/Get/Set/Select methods, which act directly on the controls. Group boxes are stacked inside
 * PanelInner. Showing or hiding an optional group moves every box below it by a fixed amount and
 * resizes PanelInner, so the scrolling PanelContent follows. Four bool flags record which optional
 * parts are open, so each shift is applied or undone only once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AccessSync {
    public class AccessLevelPanel : UserControl {
        public AccessLevelPanel(ToolTip toolTip) {
            this.InitializeComponent();
            // Runs after InitializeComponent so the localized texts replace the designer's texts
            // on the same controls.
            assignLanguageStrings(toolTip);
        }

        #region --- Set visual control properties ---
        //
        private void setLicPlSharingLock(bool state) {
            // Locking forces the box checked and disabled. Unlocking only re-enables it and leaves
            // the check mark as it was.
            if (state) {
                cbxLicPlSharing.Checked = true;
                cbxLicPlSharing.Enabled = false;
            } else {
                cbxLicPlSharing.Enabled = true;
            }
        }

        private void assignLanguageStrings(ToolTip toolTip) {
            gbxSync1x.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxSyncAccessLevelsOnce;
            cbxSync1x.Text = Net2CSVSyncServerMgr.Resources.Lang.cbxSyncAccessLevelsOnce;
            gbxAllowTA.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxAllowTempAccessLevel;
            cbxAllowTAOnly.Text = Net2CSVSyncServerMgr.Resources.Lang.cbxAllowTempAccesLevels;
            gbxRemove.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxRemoved;
            rbDepRem.Text = Net2CSVSyncServerMgr.Resources.Lang.rbBarNotPresent;
            rbDelRem.Text = Net2CSVSyncServerMgr.Resources.Lang.rbRemoveNotPresent;
            gbxBarNoRemDisUser.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxBarredDisabledUsers;
            lblDepToBarUser.Text = Net2CSVSyncServerMgr.Resources.Lang.lblBarredUserDep;
            gbxDisabled.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxDisabled;
            rbIgnDes.Text = Net2CSVSyncServerMgr.Resources.Lang.rbIgnoreDisabled;
            rbDepDes.Text = Net2CSVSyncServerMgr.Resources.Lang.rbBarDisabled;
            rbDelDes.Text = Net2CSVSyncServerMgr.Resources.Lang.rbPurgeDisabled;
            gbxLicPlSharing.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxLicenceplateSharing;
            cbxLicPlSharing.Text = Net2CSVSyncServerMgr.Resources.Lang.cbxLicenceplateSharing;
            gbxDefaultFlags.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxDefaultFlags;
            rbAntFalse.Text = Net2CSVSyncServerMgr.Resources.Lang.False;
            rbAntTrue.Text = Net2CSVSyncServerMgr.Resources.Lang.True;
            rbAlaFalse.Text = Net2CSVSyncServerMgr.Resources.Lang.False;
            rbAlaTrue.Text = Net2CSVSyncServerMgr.Resources.Lang.True;
            lblAntDefUs.Text = Net2CSVSyncServerMgr.Resources.Lang.lblAntiPassbackUser;
            lblAlarmDefUs.Text = Net2CSVSyncServerMgr.Resources.Lang.lblAlarmUser;
            gbxBarred.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxBarredRemovedUsers;
            lblBarDep.Text = Net2CSVSyncServerMgr.Resources.Lang.lblBarredDepartment;
            lblHdrSpecSett.Text = Net2CSVSyncServerMgr.Resources.Lang.lblHdrSpecialSetting;
            gbxSecurity.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxSafetyMeasure;
            lblMaxErase.Text = Net2CSVSyncServerMgr.Resources.Lang.lblMaxUsersToRemove;
            lblDefAccLev.Text = Net2CSVSyncServerMgr.Resources.Lang.lblDefaultAccessLevel;
            lblDefAccDep.Text = Net2CSVSyncServerMgr.Resources.Lang.lblDefaultDepartment;
            gbxDepFunction.Text = Net2CSVSyncServerMgr.Resources.Lang.gbxDepartmentHandling;
            cbxDepIgn.Text = Net2CSVSyncServerMgr.Resources.Lang.cbxIgnoreDepartment;
            //
            toolTip.SetToolTip(this.cbxLicPlSharing, Net2CSVSyncServerMgr.Resources.Lang.ttLicencePlateSharing);
        }
        //
        public void LoadBarredDepartments(List<string> departments) {
            // Both combos are rebuilt from the same list. The names stored through
            // SetBarredRemovedDepartment and SetBarredUserDepartment are preselected when the list
            // contains them. Example: stored "B" with list ["A","B"] selects B, while stored "C"
            // selects A. An empty list selects nothing, and the getters then return the stored
            // name.
            cmbBarDepName.Items.Clear();
            cmbDepToBarUser.Items.Clear();
            string remDef = null;
            string userDef = null;
            foreach(string dep in departments) {
                cmbBarDepName.Items.Add(dep);
                cmbDepToBarUser.Items.Add(dep);
                if(barredRemovedDep.Equals(dep)) {
                    remDef = dep;
                }
                if(barredUserDep.Equals(dep)) {
                    userDef = dep;
                }
            }
            //
            if(remDef != null) {
                cmbBarDepName.SelectedItem = remDef;
            } else if(cmbBarDepName.Items.Count > 0) {
                cmbBarDepName.SelectedIndex = 0;
            }
            if(userDef != null) {
                cmbDepToBarUser.SelectedItem = userDef;
            } else if(cmbDepToBarUser.Items.Count > 0) {
                cmbDepToBarUser.SelectedIndex = 0;
            }
        }
        //
        public void LoadDefaultDepartments(List<string> departments) {
            // Only replaces the items. The selection is made later through SetDefaultDepartment.
            cmbDefAccDep.Items.Clear();
            cmbDefAccDep.Items.AddRange(departments.ToArray());
        }
        //
        public void LoadDefaultAccessLevels(List<string> accessLevels) {
            cmbDefAccLev.Items.Clear();
            cmbDefAccLev.Items.AddRange(accessLevels.ToArray());
        }
        //
        public void showBarRemDisUserGroup(bool ShowAtFirst) {
            // 71 is the 65-pixel height of either optional group plus the 6-pixel gap used between
            // all boxes (gbxDisabled ends at 116, gbxRemove starts at 122).
            int Offset = 65 + 6;
            // The disabled-user group sits at 122, on top of gbxRemove, so gbxRemove and gbxBarred
            // move down to make room. The removed-user group already starts at 210, just below
            // gbxRemove (122+82+6), so only the boxes beneath it move.
            if(ShowAtFirst) {
                gbxBarNoRemDisUser.Visible = true;
                barDisabledGroupShown = true;
                gbxRemove.Top += Offset;
                gbxBarred.Top += Offset;
            } else {
                gbxBarred.Visible = true;
                barRemovedGroupShown = true;
            }
            // These boxes lie below both optional groups and move for either one.
            gbxSync1x.Top += Offset;
            gbxDepFunction.Top += Offset;
            gbxAllowTA.Top += Offset;
            gbxLicPlSharing.Top += Offset;
            gbxDefaultFlags.Top += Offset;
            gbxSecurity.Top += Offset;
            //
            PanelInner.Height += Offset;
        }
        //
        private void collapseDepartmentGroup() {
            moveDepartmentGroup(-45);
        }
        private void expandDepartmentGroup() {
            moveDepartmentGroup(45);
        }
        /// <summary>
        /// Growing the group by 45 reveals its combo, placed at y 61 inside a box only 56 high.
        /// 56+45=101 clears the combo's bottom edge at 88. Only the boxes below move, and
        /// PanelInner grows by the same amount.
        /// </summary>
        private void moveDepartmentGroup(int distance) {
            //
            gbxDepFunction.Height += distance;
            gbxAllowTA.Top += distance;
            gbxLicPlSharing.Top += distance;
            gbxDefaultFlags.Top += distance;
            gbxSecurity.Top += distance;
            //
            PanelInner.Height += distance;
        }
        //
        private void collapseSyncOnceGroup() {
            moveSyncOnceGroup(-45);
        }
        private void expandSyncOnceGroup() {
            moveSyncOnceGroup(45);
        }
        /// <summary>
        /// Same scheme as moveDepartmentGroup, revealing cmbDefAccLev, which also sits at y 61.
        /// </summary>
        private void moveSyncOnceGroup(int distance) {
            //
            gbxSync1x.Height += distance;
            gbxDepFunction.Top += distance;
            gbxAllowTA.Top += distance;
            gbxLicPlSharing.Top += distance;
            gbxDefaultFlags.Top += distance;
            gbxSecurity.Top += distance;
            //
            PanelInner.Height += distance;
        }
        //
        public void showBarRemDisUserGroupClose(bool hideAtFirst) {
            // Exact inverse of showBarRemDisUserGroup, so opening and then closing a group returns
            // every box to its earlier position.
            int Offset = 65 + 6;
            if(hideAtFirst) {
                gbxBarNoRemDisUser.Visible = false;
                barDisabledGroupShown = false;
                gbxBarred.Top -= Offset;
                gbxRemove.Top -= Offset;
            } else {
                gbxBarred.Visible = false;
                barRemovedGroupShown = false;
            }
            gbxSync1x.Top -= Offset;
            gbxDepFunction.Top -= Offset;
            gbxAllowTA.Top -= Offset;
            gbxLicPlSharing.Top -= Offset;
            gbxDefaultFlags.Top -= Offset;
            gbxSecurity.Top -= Offset;
            //
            PanelInner.Height -= Offset;
        }
        //
        private void showBarRemDisUserGroupCheck() {
            // Each optional group is handled on its own. The flags stop a second shift when the
            // state already matches. With both groups open, everything below gbxBarred sits 142
            // pixels lower.
            if(rbDepDes.Checked && !barDisabledGroupShown) {
                showBarRemDisUserGroup(true);
            } else if(barDisabledGroupShown && !rbDepDes.Checked) {
                showBarRemDisUserGroupClose(true);
            }
            //
            if(rbDepRem.Checked && !barRemovedGroupShown) {
                showBarRemDisUserGroup(false);
            } else if(barRemovedGroupShown && !rbDepRem.Checked) {
                showBarRemDisUserGroupClose(false);
            }
        }
        //
        private void rb_CheckedChanged(object sender, EventArgs e) {
            // CheckedChanged fires for the button losing the check and for the one gaining it.
            // Acting only on the gaining one runs the layout check once per switch. Because
            // rbIgnDes and rbDelDes are wired too, choosing them closes any open group.
            RadioButton rb = sender as RadioButton;
            if(rb.Checked) {
                showBarRemDisUserGroupCheck();
            }
        }
        //
        private void PanelContainer_VisibleChanged(object sender, EventArgs e) {
            // The designer leaves both optional groups visible and overlapping gbxRemove and
            // gbxSync1x. They are hidden here unless their flag says they are open.
            if(!barDisabledGroupShown) {
                gbxBarNoRemDisUser.Visible = false;
            }
            if(!barRemovedGroupShown) {
                gbxBarred.Visible = false;
            }
        }
        //
        private void cbxSync1xCheckedChanged(object sender, EventArgs e) {
            // Sync-once and temporary access exclude each other. Checking one clears and disables
            // the other. Clearing the other fires its handler, which keeps this box enabled.
            cbxAllowTAOnly.Enabled = !(cbxSync1x.Checked);
            if(cbxSync1x.Checked) {
                cbxAllowTAOnly.Checked = false;
            }
        }
        //
        private void cbxAllowTACheckedChanged(object sender, EventArgs e) {
            cbxSync1x.Enabled = !(cbxAllowTAOnly.Checked);
            if(cbxAllowTAOnly.Checked) {
                cbxSync1x.Checked = false;
            }
        }
        #endregion

        /// <summary>
        /// Stored barred department names, used before the combos are filled or when nothing is
        /// selected. Both start from the same string-table entry that getDefAccDep and getDefAccLev
        /// return as their fallback.
        /// </summary>
        private string barredRemovedDep = ResourceStrings.StringTable.GetString41();
        private string barredUserDep = ResourceStrings.StringTable.GetString41();
        //
        private void setDefAccDep(string department) {
            // Unknown names fall back to the first entry, if there is one.
            if(cmbDefAccDep.Items.Contains(department)) {
                cmbDefAccDep.SelectedItem = department;
            } else if(cmbDefAccDep.Items.Count > 0) {
                cmbDefAccDep.SelectedIndex = 0;
            }
        }
        //
        private string getDefAccDep() {
            // While the department combo is collapsed, its selection is not used and the fixed
            // string is returned instead, as it is when the server has no departments to select.
            if(departmentLayoutShown && cmbDefAccDep.SelectedItem != null) {
                return cmbDefAccDep.SelectedItem.ToString();
            }
            return ResourceStrings.StringTable.GetString41();
        }
        //
        private void setDefAccLev(string accessLevel) {
            // Unknown names select the first entry.
            if(cmbDefAccLev.Items.Contains(accessLevel)) {
                cmbDefAccLev.SelectedItem = accessLevel;
            } else {
                cmbDefAccLev.SelectedIndex = 0;
            }
        }
        //
        private string getDefAccLev() {
            // While the sync-once group is collapsed, the combo's selection is ignored and the
            // fixed string is returned.
            if(syncOnceLayoutShown) {
                return cmbDefAccLev.SelectedItem.ToString();
            }
            return ResourceStrings.StringTable.GetString41();
        }

        /// <summary>
        /// Releases the designer component container along with the base control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region --- setting GUI control attributes ---        
        #region Forms Designer generated code
        /// <summary>
        /// Creates the controls and places them with layout suspended until all are set. The boxes
        /// are stacked with 6-pixel gaps: gbxDisabled at 3, gbxRemove 122, gbxSync1x 210,
        /// gbxDepFunction 272, gbxAllowTA 334, gbxLicPlSharing 396, gbxDefaultFlags 458,
        /// gbxSecurity 556. The last ends at 639 inside the 640-high PanelInner. The two optional
        /// groups start at 122 and 210, the positions the shift methods assume. numMaxErase allows
        /// -1 to 200 and starts at -1.
        /// </summary>
        private void InitializeComponent() {
            this.PanelContainer = new Panel();
            PanelContent = new Panel();
            PanelInner = new Panel();
            gbxSecurity = new GroupBox();
            numMaxErase = new NumericUpDown();
            lblMaxErase = new Label();
            gbxDepFunction = new GroupBox();
            cmbDefAccDep = new ComboBox();
            lblDefAccDep = new Label();
            cbxDepIgn = new CheckBox();
            gbxLicPlSharing = new GroupBox();
            cbxLicPlSharing = new CheckBox();
            this.gbxSync1x = new GroupBox();
            cmbDefAccLev = new ComboBox();
            lblDefAccLev = new Label();
            cbxSync1x = new CheckBox();
            gbxDefaultFlags = new GroupBox();
            slgAntDefUser = new Panel();
            rbAntFalse = new RadioButton();
            rbAntTrue = new RadioButton();
            slgAlarmDefUser = new Panel();
            rbAlaFalse = new RadioButton();
            rbAlaTrue = new RadioButton();
            lblAntDefUs = new Label();
            lblAlarmDefUs = new Label();
            gbxAllowTA = new GroupBox();
            cbxAllowTAOnly = new CheckBox();
            gbxRemove = new GroupBox();
            rbDepRem = new RadioButton();
            rbDelRem = new RadioButton();
            gbxBarNoRemDisUser = new GroupBox();
            cmbDepToBarUser = new ComboBox();
            lblDepToBarUser = new Label();
            gbxDisabled = new GroupBox();
            rbIgnDes = new RadioButton();
            rbDepDes = new RadioButton();
            rbDelDes = new RadioButton();
            gbxBarred = new GroupBox();
            cmbBarDepName = new ComboBox();
            lblBarDep = new Label();
            lblHdrSpecSett = new Label();
            this.PanelContainer.SuspendLayout();
            PanelContent.SuspendLayout();
            PanelInner.SuspendLayout();
            gbxSecurity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxErase)).BeginInit();
            gbxDepFunction.SuspendLayout();
            gbxLicPlSharing.SuspendLayout();
            this.gbxSync1x.SuspendLayout();
            gbxDefaultFlags.SuspendLayout();
            slgAntDefUser.SuspendLayout();
            slgAlarmDefUser.SuspendLayout();
            gbxAllowTA.SuspendLayout();
            gbxRemove.SuspendLayout();
            gbxBarNoRemDisUser.SuspendLayout();
            gbxDisabled.SuspendLayout();
            gbxBarred.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelContainer
            // 
            this.PanelContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.PanelContainer.Controls.Add(PanelContent);
            this.PanelContainer.Controls.Add(this.lblHdrSpecSett);
            this.PanelContainer.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.PanelContainer.Name = ResourceStrings.StringTable.GetString143();
            this.PanelContainer.Size = new System.Drawing.Size(574, 385);
            this.PanelContainer.TabIndex = 47;
            this.PanelContainer.VisibleChanged += new EventHandler(this.PanelContainer_VisibleChanged);
            // 
            // PanelContent
            // 
            PanelContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            PanelContent.AutoScroll = true;
            PanelContent.BackColor = System.Drawing.SystemColors.Control;
            PanelContent.BorderStyle = BorderStyle.FixedSingle;
            PanelContent.Controls.Add(PanelInner);
            PanelContent.Location = new System.Drawing.Point(19, 60);
            PanelContent.Margin = new Padding(0, 0, 0, 0);
            PanelContent.Name = ResourceStrings.StringTable.GetString13();
            PanelContent.Size = new System.Drawing.Size(536, 325);
            PanelContent.TabIndex = 61;
            // 
            // PanelInner
            // 
            PanelInner.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            PanelInner.Controls.Add(gbxSecurity);
            PanelInner.Controls.Add(gbxDepFunction);
            PanelInner.Controls.Add(gbxLicPlSharing);
            PanelInner.Controls.Add(this.gbxSync1x);
            PanelInner.Controls.Add(gbxDefaultFlags);
            PanelInner.Controls.Add(gbxAllowTA);
            PanelInner.Controls.Add(gbxRemove);
            PanelInner.Controls.Add(gbxBarNoRemDisUser);
            PanelInner.Controls.Add(gbxDisabled);
            PanelInner.Controls.Add(gbxBarred);
            PanelInner.Location = new System.Drawing.Point(1, 1);
            PanelInner.Name = ResourceStrings.StringTable.GetString14();
            PanelInner.Size = new System.Drawing.Size(536, 640);
            PanelInner.TabIndex = 0;
            //
            // gbxSecurity
            //
            gbxSecurity.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxSecurity.BackColor = System.Drawing.Color.WhiteSmoke;
            gbxSecurity.Controls.Add(numMaxErase);
            gbxSecurity.Controls.Add(lblMaxErase);
            gbxSecurity.Location = new System.Drawing.Point(3, 556);
            gbxSecurity.Name = ResourceStrings.StringTable.GetString144();
            gbxSecurity.Size = new System.Drawing.Size(528, 83);
            gbxSecurity.TabIndex = 108;
            gbxSecurity.TabStop = false;
            gbxSecurity.Text = ResourceStrings.StringTable.GetString145();
            // 
            // numMaxErase
            // 
            numMaxErase.Location = new System.Drawing.Point(462, 28);
            numMaxErase.Maximum = new decimal(new int[] {
                        200,
                        0,
                        0,
                        0});
            numMaxErase.Minimum = new decimal(new int[] {
                        1,
                        0,
                        0,
                        -2147483648});
            numMaxErase.Name = ResourceStrings.StringTable.GetString146();
            numMaxErase.Size = new System.Drawing.Size(47, 27);
            numMaxErase.TabIndex = 1;
            numMaxErase.Value = new decimal(new int[] {
                        1,
                        0,
                        0,
                        -2147483648});
            //
            // lblMaxErase
            //
            lblMaxErase.Location = new System.Drawing.Point(8, 21);
            lblMaxErase.Name = ResourceStrings.StringTable.GetString147();
            lblMaxErase.Size = new System.Drawing.Size(441, 57);
            lblMaxErase.TabIndex = 0;
            lblMaxErase.Text = ResourceStrings.StringTable.GetString148();
            // 
            // gbxDepFunction
            // 
            gbxDepFunction.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxDepFunction.BackColor = System.Drawing.Color.WhiteSmoke;
            gbxDepFunction.Controls.Add(cmbDefAccDep);
            gbxDepFunction.Controls.Add(lblDefAccDep);
            gbxDepFunction.Controls.Add(cbxDepIgn);
            gbxDepFunction.Location = new System.Drawing.Point(3, 272);
            gbxDepFunction.Name = ResourceStrings.StringTable.GetString149();
            gbxDepFunction.Size = new System.Drawing.Size(528, 56);
            gbxDepFunction.TabIndex = 107;
            gbxDepFunction.TabStop = false;
            gbxDepFunction.Text = ResourceStrings.StringTable.GetString33();
            // 
            // cmbDefAccDep
            //
            cmbDefAccDep.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbDefAccDep.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDefAccDep.FormattingEnabled = true;
            cmbDefAccDep.Location = new System.Drawing.Point(222, 61);
            cmbDefAccDep.Name = ResourceStrings.StringTable.GetString150();
            cmbDefAccDep.Size = new System.Drawing.Size(293, 27);
            cmbDefAccDep.TabIndex = 72;
            // 
            // lblDefAccDep
            //
            lblDefAccDep.AutoSize = true;
            lblDefAccDep.Location = new System.Drawing.Point(6, 64);
            lblDefAccDep.Name = ResourceStrings.StringTable.GetString151();
            lblDefAccDep.Size = new System.Drawing.Size(140, 19);
            lblDefAccDep.TabIndex = 71;
            lblDefAccDep.Text = ResourceStrings.StringTable.GetString152();
            // 
            // cbxDepIgn
            //
            cbxDepIgn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxDepIgn.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbxDepIgn.Location = new System.Drawing.Point(6, 24);
            cbxDepIgn.Name = ResourceStrings.StringTable.GetString153();
            cbxDepIgn.Size = new System.Drawing.Size(509, 23);
            cbxDepIgn.TabIndex = 68;
            cbxDepIgn.Text = ResourceStrings.StringTable.GetString154();
            cbxDepIgn.UseVisualStyleBackColor = true;
            // 
            // gbxLicPlSharing
            //
            gbxLicPlSharing.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxLicPlSharing.BackColor = System.Drawing.Color.WhiteSmoke;
            gbxLicPlSharing.Controls.Add(cbxLicPlSharing);
            gbxLicPlSharing.Location = new System.Drawing.Point(3, 396);
            gbxLicPlSharing.Name = ResourceStrings.StringTable.GetString155();
            gbxLicPlSharing.Size = new System.Drawing.Size(528, 56);
            gbxLicPlSharing.TabIndex = 106;
            gbxLicPlSharing.TabStop = false;
            gbxLicPlSharing.Text = ResourceStrings.StringTable.GetString156();
            // 
            // cbxLicPlSharing
            //
            cbxLicPlSharing.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxLicPlSharing.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbxLicPlSharing.Location = new System.Drawing.Point(6, 24);
            cbxLicPlSharing.Name = ResourceStrings.StringTable.GetString157();
            cbxLicPlSharing.Size = new System.Drawing.Size(509, 23);
            cbxLicPlSharing.TabIndex = 68;
            cbxLicPlSharing.Text = ResourceStrings.StringTable.GetString158();
            cbxLicPlSharing.UseVisualStyleBackColor = true;
            // 
            // gbxSync1x
            //
            this.gbxSync1x.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbxSync1x.BackColor = System.Drawing.Color.White;
            this.gbxSync1x.Controls.Add(cmbDefAccLev);
            this.gbxSync1x.Controls.Add(lblDefAccLev);
            this.gbxSync1x.Controls.Add(cbxSync1x);
            this.gbxSync1x.Location = new System.Drawing.Point(3, 210);
            this.gbxSync1x.Name = ResourceStrings.StringTable.GetString10();
            this.gbxSync1x.Size = new System.Drawing.Size(528, 56);
            this.gbxSync1x.TabIndex = 104;
            this.gbxSync1x.TabStop = false;
            this.gbxSync1x.Text = ResourceStrings.StringTable.GetString11();
            // 
            // cmbDefAccLev
            //
            cmbDefAccLev.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbDefAccLev.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDefAccLev.FormattingEnabled = true;
            cmbDefAccLev.Location = new System.Drawing.Point(222, 61);
            cmbDefAccLev.Name = ResourceStrings.StringTable.GetString159();
            cmbDefAccLev.Size = new System.Drawing.Size(293, 27);
            cmbDefAccLev.TabIndex = 70;
            // 
            // lblDefAccLev
            //
            lblDefAccLev.AutoSize = true;
            lblDefAccLev.Location = new System.Drawing.Point(6, 64);
            lblDefAccLev.Name = ResourceStrings.StringTable.GetString160();
            lblDefAccLev.Size = new System.Drawing.Size(144, 19);
            lblDefAccLev.TabIndex = 69;
            lblDefAccLev.Text = ResourceStrings.StringTable.GetString161();
            // 
            // cbxSync1x
            //
            cbxSync1x.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxSync1x.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbxSync1x.Location = new System.Drawing.Point(6, 24);
            cbxSync1x.Name = ResourceStrings.StringTable.GetString162();
            cbxSync1x.Size = new System.Drawing.Size(509, 23);
            cbxSync1x.TabIndex = 68;
            cbxSync1x.Text = ResourceStrings.StringTable.GetString154();
            cbxSync1x.UseVisualStyleBackColor = true;
            cbxSync1x.CheckedChanged += new EventHandler(this.cbxSync1xCheckedChanged);
            // 
            // gbxDefaultFlags
            //
            gbxDefaultFlags.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxDefaultFlags.BackColor = System.Drawing.Color.White;
            gbxDefaultFlags.Controls.Add(slgAntDefUser);
            gbxDefaultFlags.Controls.Add(slgAlarmDefUser);
            gbxDefaultFlags.Controls.Add(lblAntDefUs);
            gbxDefaultFlags.Controls.Add(lblAlarmDefUs);
            gbxDefaultFlags.Location = new System.Drawing.Point(3, 458);
            gbxDefaultFlags.Name = ResourceStrings.StringTable.GetString163();
            gbxDefaultFlags.Size = new System.Drawing.Size(528, 92);
            gbxDefaultFlags.TabIndex = 100;
            gbxDefaultFlags.TabStop = false;
            gbxDefaultFlags.Text = ResourceStrings.StringTable.GetString164();
            // 
            // slgAntDefUser
            //
            slgAntDefUser.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            slgAntDefUser.Controls.Add(rbAntFalse);
            slgAntDefUser.Controls.Add(rbAntTrue);
            slgAntDefUser.Location = new System.Drawing.Point(347, 55);
            slgAntDefUser.Name = ResourceStrings.StringTable.GetString165();
            slgAntDefUser.Size = new System.Drawing.Size(173, 31);
            slgAntDefUser.TabIndex = 73;
            // 
            // rbAntFalse
            //
            rbAntFalse.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAntFalse.Checked = true;
            rbAntFalse.Location = new System.Drawing.Point(73, 4);
            rbAntFalse.Name = ResourceStrings.StringTable.GetString166();
            rbAntFalse.Size = new System.Drawing.Size(95, 23);
            rbAntFalse.TabIndex = 1;
            rbAntFalse.TabStop = true;
            rbAntFalse.Text = ResourceStrings.StringTable.GetString167();
            rbAntFalse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAntFalse.UseVisualStyleBackColor = true;
            // 
            // rbAntTrue
            //
            rbAntTrue.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAntTrue.Location = new System.Drawing.Point(3, 4);
            rbAntTrue.Name = ResourceStrings.StringTable.GetString168();
            rbAntTrue.Size = new System.Drawing.Size(64, 23);
            rbAntTrue.TabIndex = 0;
            rbAntTrue.Text = ResourceStrings.StringTable.GetString169();
            rbAntTrue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAntTrue.UseVisualStyleBackColor = true;
            // 
            // slgAlarmDefUser
            //
            slgAlarmDefUser.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            slgAlarmDefUser.Controls.Add(rbAlaFalse);
            slgAlarmDefUser.Controls.Add(rbAlaTrue);
            slgAlarmDefUser.Location = new System.Drawing.Point(347, 19);
            slgAlarmDefUser.Name = ResourceStrings.StringTable.GetString170();
            slgAlarmDefUser.Size = new System.Drawing.Size(173, 31);
            slgAlarmDefUser.TabIndex = 72;
            // 
            // rbAlaFalse
            //
            rbAlaFalse.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAlaFalse.Checked = true;
            rbAlaFalse.Location = new System.Drawing.Point(73, 4);
            rbAlaFalse.Name = ResourceStrings.StringTable.GetString171();
            rbAlaFalse.Size = new System.Drawing.Size(95, 23);
            rbAlaFalse.TabIndex = 1;
            rbAlaFalse.TabStop = true;
            rbAlaFalse.Text = ResourceStrings.StringTable.GetString172();
            rbAlaFalse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAlaFalse.UseVisualStyleBackColor = true;
            // 
            // rbAlaTrue
            //
            rbAlaTrue.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAlaTrue.Location = new System.Drawing.Point(3, 4);
            rbAlaTrue.Name = ResourceStrings.StringTable.GetString173();
            rbAlaTrue.Size = new System.Drawing.Size(64, 23);
            rbAlaTrue.TabIndex = 0;
            rbAlaTrue.Text = ResourceStrings.StringTable.GetString174();
            rbAlaTrue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbAlaTrue.UseVisualStyleBackColor = true;
            // 
            // lblAntDefUs
            //
            lblAntDefUs.Location = new System.Drawing.Point(6, 60);
            lblAntDefUs.Name = ResourceStrings.StringTable.GetString175();
            lblAntDefUs.Size = new System.Drawing.Size(338, 19);
            lblAntDefUs.TabIndex = 71;
            lblAntDefUs.Text = ResourceStrings.StringTable.GetString176();
            // 
            // lblAlarmDefUs
            //
            lblAlarmDefUs.Location = new System.Drawing.Point(8, 28);
            lblAlarmDefUs.Name = ResourceStrings.StringTable.GetString177();
            lblAlarmDefUs.Size = new System.Drawing.Size(333, 19);
            lblAlarmDefUs.TabIndex = 70;
            lblAlarmDefUs.Text = ResourceStrings.StringTable.GetString178();
            // 
            // gbxAllowTA
            //
            gbxAllowTA.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxAllowTA.BackColor = System.Drawing.Color.White;
            gbxAllowTA.Controls.Add(cbxAllowTAOnly);
            gbxAllowTA.Location = new System.Drawing.Point(3, 334);
            gbxAllowTA.Name = ResourceStrings.StringTable.GetString179();
            gbxAllowTA.Size = new System.Drawing.Size(528, 56);
            gbxAllowTA.TabIndex = 105;
            gbxAllowTA.TabStop = false;
            gbxAllowTA.Text = ResourceStrings.StringTable.GetString180();
            // 
            // cbxAllowTAOnly
            //
            cbxAllowTAOnly.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxAllowTAOnly.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbxAllowTAOnly.Location = new System.Drawing.Point(6, 24);
            cbxAllowTAOnly.Name = ResourceStrings.StringTable.GetString181();
            cbxAllowTAOnly.Size = new System.Drawing.Size(509, 23);
            cbxAllowTAOnly.TabIndex = 68;
            cbxAllowTAOnly.Text = ResourceStrings.StringTable.GetString182();
            cbxAllowTAOnly.UseVisualStyleBackColor = true;
            cbxAllowTAOnly.CheckedChanged += new EventHandler(this.cbxAllowTACheckedChanged);
            // 
            // gbxRemove
            //
            gbxRemove.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxRemove.BackColor = System.Drawing.Color.WhiteSmoke;
            gbxRemove.Controls.Add(rbDepRem);
            gbxRemove.Controls.Add(rbDelRem);
            gbxRemove.Location = new System.Drawing.Point(3, 122);
            gbxRemove.Name = ResourceStrings.StringTable.GetString183();
            gbxRemove.Size = new System.Drawing.Size(528, 82);
            gbxRemove.TabIndex = 101;
            gbxRemove.TabStop = false;
            gbxRemove.Text = ResourceStrings.StringTable.GetString184();
            // 
            // rbDepRem
            //
            rbDepRem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rbDepRem.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbDepRem.Location = new System.Drawing.Point(6, 51);
            rbDepRem.Name = ResourceStrings.StringTable.GetString185();
            rbDepRem.Size = new System.Drawing.Size(509, 25);
            rbDepRem.TabIndex = 90;
            rbDepRem.Text = ResourceStrings.StringTable.GetString186();
            rbDepRem.UseVisualStyleBackColor = true;
            rbDepRem.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // rbDelRem
            //
            rbDelRem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rbDelRem.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbDelRem.Checked = true;
            rbDelRem.Location = new System.Drawing.Point(6, 24);
            rbDelRem.Name = ResourceStrings.StringTable.GetString187();
            rbDelRem.Size = new System.Drawing.Size(509, 25);
            rbDelRem.TabIndex = 79;
            rbDelRem.TabStop = true;
            rbDelRem.Text = ResourceStrings.StringTable.GetString188();
            rbDelRem.UseVisualStyleBackColor = true;
            rbDelRem.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // gbxBarNoRemDisUser
            //
            gbxBarNoRemDisUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxBarNoRemDisUser.BackColor = System.Drawing.Color.FloralWhite;
            gbxBarNoRemDisUser.Controls.Add(cmbDepToBarUser);
            gbxBarNoRemDisUser.Controls.Add(lblDepToBarUser);
            gbxBarNoRemDisUser.Location = new System.Drawing.Point(3, 122);
            gbxBarNoRemDisUser.Name = ResourceStrings.StringTable.GetString189();
            gbxBarNoRemDisUser.Size = new System.Drawing.Size(528, 65);
            gbxBarNoRemDisUser.TabIndex = 102;
            gbxBarNoRemDisUser.TabStop = false;
            gbxBarNoRemDisUser.Text = ResourceStrings.StringTable.GetString190();
            // 
            // cmbDepToBarUser
            //
            cmbDepToBarUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbDepToBarUser.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDepToBarUser.FormattingEnabled = true;
            cmbDepToBarUser.Location = new System.Drawing.Point(280, 25);
            cmbDepToBarUser.Name = ResourceStrings.StringTable.GetString191();
            cmbDepToBarUser.Size = new System.Drawing.Size(226, 27);
            cmbDepToBarUser.TabIndex = 1;
            // 
            // lblDepToBarUser
            //
            lblDepToBarUser.AutoSize = true;
            lblDepToBarUser.Location = new System.Drawing.Point(6, 28);
            lblDepToBarUser.Name = ResourceStrings.StringTable.GetString192();
            lblDepToBarUser.Size = new System.Drawing.Size(167, 19);
            lblDepToBarUser.TabIndex = 0;
            lblDepToBarUser.Text = ResourceStrings.StringTable.GetString193();
            // 
            // gbxDisabled
            //
            gbxDisabled.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxDisabled.BackColor = System.Drawing.Color.White;
            gbxDisabled.Controls.Add(rbIgnDes);
            gbxDisabled.Controls.Add(rbDepDes);
            gbxDisabled.Controls.Add(rbDelDes);
            gbxDisabled.Location = new System.Drawing.Point(3, 3);
            gbxDisabled.Name = ResourceStrings.StringTable.GetString194();
            gbxDisabled.Size = new System.Drawing.Size(528, 113);
            gbxDisabled.TabIndex = 98;
            gbxDisabled.TabStop = false;
            gbxDisabled.Text = ResourceStrings.StringTable.GetString195();
            // 
            // rbIgnDes
            //
            rbIgnDes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rbIgnDes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbIgnDes.Location = new System.Drawing.Point(6, 78);
            rbIgnDes.Name = ResourceStrings.StringTable.GetString196();
            rbIgnDes.Size = new System.Drawing.Size(509, 25);
            rbIgnDes.TabIndex = 93;
            rbIgnDes.Text = ResourceStrings.StringTable.GetString197();
            rbIgnDes.UseVisualStyleBackColor = true;
            rbIgnDes.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // rbDepDes
            //
            rbDepDes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rbDepDes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbDepDes.Location = new System.Drawing.Point(6, 51);
            rbDepDes.Name = ResourceStrings.StringTable.GetString198();
            rbDepDes.Size = new System.Drawing.Size(509, 25);
            rbDepDes.TabIndex = 91;
            rbDepDes.Text = ResourceStrings.StringTable.GetString186();
            rbDepDes.UseVisualStyleBackColor = true;
            rbDepDes.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // rbDelDes
            //
            rbDelDes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rbDelDes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbDelDes.Checked = true;
            rbDelDes.Location = new System.Drawing.Point(6, 24);
            rbDelDes.Name = ResourceStrings.StringTable.GetString199();
            rbDelDes.Size = new System.Drawing.Size(509, 25);
            rbDelDes.TabIndex = 81;
            rbDelDes.TabStop = true;
            rbDelDes.Text = ResourceStrings.StringTable.GetString188();
            rbDelDes.UseVisualStyleBackColor = true;
            rbDelDes.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // gbxBarred
            //
            gbxBarred.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbxBarred.BackColor = System.Drawing.Color.FloralWhite;
            gbxBarred.Controls.Add(cmbBarDepName);
            gbxBarred.Controls.Add(lblBarDep);
            gbxBarred.Location = new System.Drawing.Point(3, 210);
            gbxBarred.Name = ResourceStrings.StringTable.GetString200();
            gbxBarred.Size = new System.Drawing.Size(528, 65);
            gbxBarred.TabIndex = 103;
            gbxBarred.TabStop = false;
            gbxBarred.Text = ResourceStrings.StringTable.GetString190();
            // 
            // cmbBarDepName
            //
            cmbBarDepName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbBarDepName.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbBarDepName.FormattingEnabled = true;
            cmbBarDepName.Location = new System.Drawing.Point(280, 25);
            cmbBarDepName.Name = ResourceStrings.StringTable.GetString201();
            cmbBarDepName.Size = new System.Drawing.Size(235, 27);
            cmbBarDepName.TabIndex = 1;
            // 
            // lblBarDep
            //
            lblBarDep.AutoSize = true;
            lblBarDep.Location = new System.Drawing.Point(6, 28);
            lblBarDep.Name = ResourceStrings.StringTable.GetString202();
            lblBarDep.Size = new System.Drawing.Size(167, 19);
            lblBarDep.TabIndex = 0;
            lblBarDep.Text = ResourceStrings.StringTable.GetString193();
            // 
            // lblHdrSpecSett
            // 
            this.lblHdrSpecSett.AutoSize = true;
            this.lblHdrSpecSett.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblHdrSpecSett.Location = new System.Drawing.Point(12, 4);
            this.lblHdrSpecSett.Name = ResourceStrings.StringTable.GetString203();
            this.lblHdrSpecSett.Size = new System.Drawing.Size(234, 42);
            this.lblHdrSpecSett.TabIndex = 60;
            this.lblHdrSpecSett.Text = ResourceStrings.StringTable.GetString204();
            // 
            // AccessLevelPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.PanelContainer);
            this.Font = new System.Drawing.Font(ResourceStrings.StringTable.GetString7(), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Margin = new Padding(4);
            this.Name = ResourceStrings.StringTable.GetString205();
            this.Size = new System.Drawing.Size(574, 388);
            this.PanelContainer.ResumeLayout(false);
            this.PanelContainer.PerformLayout();
            PanelContent.ResumeLayout(false);
            PanelInner.ResumeLayout(false);
            gbxSecurity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMaxErase)).EndInit();
            gbxDepFunction.ResumeLayout(false);
            gbxDepFunction.PerformLayout();
            gbxLicPlSharing.ResumeLayout(false);
            this.gbxSync1x.ResumeLayout(false);
            this.gbxSync1x.PerformLayout();
            gbxDefaultFlags.ResumeLayout(false);
            slgAntDefUser.ResumeLayout(false);
            slgAlarmDefUser.ResumeLayout(false);
            gbxAllowTA.ResumeLayout(false);
            gbxRemove.ResumeLayout(false);
            gbxBarNoRemDisUser.ResumeLayout(false);
            gbxBarNoRemDisUser.PerformLayout();
            gbxDisabled.ResumeLayout(false);
            gbxBarred.ResumeLayout(false);
            gbxBarred.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region properties

        #region property: LicencePlateLocked
        //
        public void SetLicencePlateLocked(bool value) {
            setLicPlSharingLock(value);
        }
        //
        #endregion

        #region property: PurgeDisabled ... rbDelDes
        //
        public bool PurgeDisabledSelected() {
            return rbDelDes.Checked;
        }
        //
        public void SelectPurgeDisabled(bool value) {
            // False does nothing, because a radio button is cleared only by selecting another one
            // in its group.
            if(value) {
                rbDelDes.Checked = true;
            }
        }
        //
        #endregion

        #region property: BarDisabled ... rbDepDes
        //
        public bool IsBarDisabledSelected() {
            return rbDepDes.Checked;
        }
        //
        public void SelectBarDisabled(bool value) {
            // If the bar options were disabled through SetBarOptionsEnabled(false), a request for
            // barring selects purging instead.
            if(value) {
                if(rbDepDes.Enabled) {
                    rbDepDes.Checked = true;
                    return;
                }
                rbDelDes.Checked = true;
            }
        }
        //
        #endregion

        #region property: IgnoreDisabled ... rbIgnDes
        //
        public bool IsIgnoreDisabledSelected() {
            return rbIgnDes.Checked;
        }
        //
        public void SelectIgnoreDisabled(bool value) {
            if(value) {
                rbIgnDes.Checked = true;
            }
        }
        //
        #endregion

        #region property: RemoveNotPresent ... rbDelRem
        //
        public bool IsRemoveNotPresentSelected() {
            return rbDelRem.Checked;
        }
        //
        public void SelectRemoveNotPresent(bool value) {
            if(value) {
                rbDelRem.Checked = true;
            }
        }
        //
        #endregion

        #region property: BarNotPresent ... rbDepRem
        //
        public bool IsBarNotPresentSelected() {
            return rbDepRem.Checked;
        }
        //
        public void SelectBarNotPresent(bool value) {
            // Same fallback as SelectBarDisabled: a disabled bar option selects removal instead.
            if(value) {
                if(rbDepRem.Enabled) {
                    rbDepRem.Checked = true;
                    return;
                }
                rbDelRem.Checked = true;
            }
        }
        //
        #endregion

        #region property: BarOptionsEnabled
        //
        public void SetBarOptionsEnabled(bool value) {
            // Enabling only re-enables the two bar buttons.
            if(value) {
                rbDepDes.Enabled = value;
                rbDepRem.Enabled = value;
            }
            if(!value) {
                // When disabling, any checked bar option first moves to its delete alternative.
                // That fires rb_CheckedChanged, which closes the matching optional group before
                // the button is disabled.
                if(rbDepRem.Checked) {
                    rbDelRem.Checked = true;
                }
                if(rbDepDes.Checked) {
                    rbDelDes.Checked = true;
                }
                rbDepDes.Enabled = value;
                rbDepRem.Enabled = value;
            }
        }
        //
        #endregion

        #region property: TempAccess ... cbxAllowTAOnly
        //
        public bool IsTempAccessChecked() {
            return cbxAllowTAOnly.Checked;
        }
        //
        public void SetTempAccessChecked(bool value) {
            // Mirrors cbxAllowTACheckedChanged but also sets Enabled when Checked does not change,
            // since the handler then does not fire.
            cbxAllowTAOnly.Checked = value;
            cbxSync1x.Enabled = !value;
            if(value) {
                cbxSync1x.Checked = false;
            }
        }
        //
        #endregion

        #region property: SyncOnce ... cbxSync1x
        //
        public bool IsSyncOnceChecked() {
            return cbxSync1x.Checked;
        }
        //
        public void SetSyncOnceChecked(bool value) {
            // Mirrors cbxSync1xCheckedChanged in the same way for the sync-once box.
            cbxSync1x.Checked = value;
            cbxAllowTAOnly.Enabled = !value;
            if(value) {
                cbxAllowTAOnly.Checked = false;
            }
        }
        //
        #endregion

        #region property: LicencePlateSharing
        //
        public bool IsLicencePlateSharing() {
            return cbxLicPlSharing.Checked;
        }
        //
        public void SetLicencePlateSharing(bool value) {
            cbxLicPlSharing.Checked = value;
        }
        //
        #endregion

        #region property: IgnoreDepartment
        //
        public bool IsIgnoreDepartmentChecked() {
            return cbxDepIgn.Checked;
        }
        //
        public void SetIgnoreDepartmentChecked(bool value) {
            cbxDepIgn.Checked = value;
        }
        //
        #endregion

        #region property: AlarmUser ... rbAlaTrue
        //
        public bool IsAlarmUserSelected() {
            // The alarm user default is backed by the rbAla buttons.
            return rbAlaTrue.Checked;
        }
        //
        public void SelectAlarmUser(bool value) {
            // The two buttons share the panel slgAlarmDefUser, so checking one clears the other.
            if(value) {
                rbAlaTrue.Checked = true;
                return;
            }
            rbAlaFalse.Checked = true;
        }
        //
        #endregion

        #region property: AntiPassbackUser ... rbAntTrue
        //
        public bool IsAntiPassbackUserSelected() {
            // The anti-passback user default is backed by the rbAnt buttons.
            return rbAntTrue.Checked;
        }
        //
        public void SelectAntiPassbackUser(bool value) {
            // The two buttons share the panel slgAntDefUser, so checking one clears the other.
            if(value) {
                rbAntTrue.Checked = true;
                return;
            }
            rbAntFalse.Checked = true;
        }
        //
        #endregion

        #region property: MaxUsersToRemove
        //
        public int GetMaxUsersToRemove() {
            // The designer range allows -1 to 200, and the value has no decimal places, so the
            // cast loses nothing.
            return (int)numMaxErase.Value;
        }
        //
        public void SetMaxUsersToRemove(int value) {
            // NumericUpDown throws ArgumentOutOfRangeException for values outside its Minimum and
            // Maximum, here -1 and 200.
            numMaxErase.Value = value;
        }
        //
        #endregion

        #region property: DepartmentLayout
        //
        public void SetDepartmentLayout(bool show) {
            // Layout changes only on a transition, so repeated calls with the same value do
            // nothing. The flag starts false, which matches the designer's collapsed 56-pixel box.
            if(departmentLayoutShown && !show) {
                collapseDepartmentGroup();
            } else if(!departmentLayoutShown && show) {
                expandDepartmentGroup();
            }
            departmentLayoutShown = show;
        }
        //
        #endregion

        #region property: SyncOnceLayout
        //
        public void SetSyncOnceLayout(bool show) {
            // Same transition rule as SetDepartmentLayout, for the sync-once group.
            if(syncOnceLayoutShown && !show) {
                collapseSyncOnceGroup();
            } else if(!syncOnceLayoutShown && show) {
                expandSyncOnceGroup();
            }
            syncOnceLayoutShown = show;
        }
        //
        #endregion

        #region property: DefaultDepartment
        //
        public void SetDefaultDepartment(string department) {
            this.setDefAccDep(department);
        }
        //
        public string GetDefaultDepartment() {
            return this.getDefAccDep();
        }
        //
        #endregion

        #region property: DefaultAccessLevel
        //
        public void SetDefaultAccessLevel(string accessLevel) {
            this.setDefAccLev(accessLevel);
        }
        //
        public string GetDefaultAccessLevel() {
            return this.getDefAccLev();
        }
        //
        #endregion

        #region property: BarredRemovedDepartment
        //
        public string GetBarredRemovedDepartment() {
            // SelectedItem is null before LoadBarredDepartments runs or when its list was empty.
            // The stored name is then returned.
            if(cmbBarDepName.SelectedItem != null) {
                return cmbBarDepName.SelectedItem as string;
            }
            return barredRemovedDep;
        }
        //
        public void SetBarredRemovedDepartment(string department) {
            // Stored first so a later LoadBarredDepartments preselects it. If items are already
            // loaded, the combo is updated now.
            barredRemovedDep = department;
            if(cmbBarDepName.Items.Count > 0) {
                cmbBarDepName.SelectedItem = department;
            }
        }
        //
        #endregion

        #region property: BarredUserDepartment
        //
        public string GetBarredUserDepartment() {
            if(cmbDepToBarUser.SelectedItem != null) {
                return cmbDepToBarUser.SelectedItem as string;
            }
            return barredUserDep;
        }
        //
        public void SetBarredUserDepartment(string department) {
            // Same pattern as SetBarredRemovedDepartment, for the disabled-user combo.
            barredUserDep = department;
            if(cmbDepToBarUser.Items.Count > 0) {
                cmbDepToBarUser.SelectedItem = department;
            }
        }
        #endregion
        #endregion
        #endregion

        private Panel PanelContainer;
        private Panel PanelContent;
        private Panel PanelInner;

        private GroupBox gbxSecurity;
        private NumericUpDown numMaxErase;
        private Label lblMaxErase;

        private GroupBox gbxDepFunction;
        private ComboBox cmbDefAccDep;
        private Label lblDefAccDep;
        private CheckBox cbxDepIgn;

        private GroupBox gbxLicPlSharing;
        private CheckBox cbxLicPlSharing;

        private GroupBox gbxSync1x;
        private ComboBox cmbDefAccLev;
        private Label lblDefAccLev;
        private CheckBox cbxSync1x;

        private GroupBox gbxDefaultFlags;
        private Panel slgAntDefUser;
        private RadioButton rbAntFalse;
        private RadioButton rbAntTrue;
        private Panel slgAlarmDefUser;
        private RadioButton rbAlaFalse;
        private RadioButton rbAlaTrue;
        private Label lblAntDefUs;
        private Label lblAlarmDefUs;

        private GroupBox gbxAllowTA;
        private CheckBox cbxAllowTAOnly;

        private GroupBox gbxRemove;
        private RadioButton rbDepRem;
        private RadioButton rbDelRem;

        private GroupBox gbxBarNoRemDisUser;
        private ComboBox cmbDepToBarUser;
        private Label lblDepToBarUser;

        private GroupBox gbxDisabled;
        private RadioButton rbIgnDes;
        private RadioButton rbDepDes;
        private RadioButton rbDelDes;

        private GroupBox gbxBarred;
        private ComboBox cmbBarDepName;
        private Label lblBarDep;

        private Label lblHdrSpecSett;
        /// <summary>
        /// Set only by the show and close methods for the two optional bar groups. They guard
        /// against shifting the layout twice.
        /// </summary>
        private bool barDisabledGroupShown;
        private bool barRemovedGroupShown;
        /// <summary>
        /// Record whether gbxDepFunction and gbxSync1x are expanded. They also decide whether the
        /// combo selections are returned by the getters.
        /// </summary>
        private bool departmentLayoutShown;
        private bool syncOnceLayoutShown;

        private System.ComponentModel.IContainer components = null;
    }
}
