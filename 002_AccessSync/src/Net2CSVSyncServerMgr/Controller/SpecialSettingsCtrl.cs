/*
 * Presents the options for disabled, barred and removed users, plus user defaults, on one panel
 * and keeps them in sync with SyncSettings. Init copies the saved values into the panel. The main
 * controller then supplies the department and access level lists through SetDepartments and
 * SetAccessLevels, and these also select the saved defaults. IsChanged compares each panel value
 * with its setting, and WriteSettings copies each one back. Both do nothing until the page has
 * been activated once.
 */
using AccessSync;
using log4net;
using Net2CSVSyncServerMgr.Resources;
using Net2MgrBase.Controller;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Net2CSVSyncServerMgr.Controller
{
    /// <summary>
    /// Options for disabled, barred and removed users, default department and access level,
    /// alarm and anti-passback user defaults, temporary access and licence plate sharing.
    /// </summary>
    class SpecialSettingsCtrl : I_Controller
    {
        private SyncSettings m_settings;
        private AccessLevelPanel m_panel;
        /// <summary>
        /// Applied to the panel only in Activate, so a new value takes effect on the next
        /// activation.
        /// </summary>
        private bool m_barredDepEnabled = true;
        /// <summary>
        /// Set by Activate and not reset by DeActivate.
        /// </summary>
        private bool m_activated;

        private static readonly ILog m_logger = LogManager.GetLogger("SpecialSettingsCtrl");

        #region I_SpecialSettingsCtrl
        public bool IsBarredDisabledDepartmentEnabled { set { m_barredDepEnabled = value; } }

        public string DefaultDepartmentName { get; set; }

        public string DefaultAccessLevelName { set { } }

        /// <summary>
        /// Locks the plate sharing option when the CSV contains duplicate licence plates.
        /// </summary>
        public bool ForceShareLicencePlates { set { m_panel.SetLicencePlateLocked(value); } }

        /// <summary>
        /// The main controller passes true when the CSV has no access level column.
        /// </summary>
        public bool ShowAccessLevels { set { m_panel.SetSyncOnceLayout(value); } }

        public bool ShowDepartments { set { m_panel.SetDepartmentLayout(value); } }

        public SpecialSettingsCtrl(System.Windows.Forms.Form baseForm, SyncSettings settings, ToolTip tooltip)
        {
            m_settings = settings;
            m_panel = new AccessLevelPanel(tooltip);
            baseForm.Controls.Add(m_panel);
            m_panel.Location = new System.Drawing.Point(38, 68);
            m_panel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            // Hidden until Activate.
            m_panel.Visible = false;
        }

        /// <summary>
        /// Default department and access level are not selected here; they need their lists, which
        /// arrive through SetDepartments and SetAccessLevels.
        /// </summary>
        public void Init()
        {
            m_panel.SelectPurgeDisabled(m_settings.getDeleteDisabledUsers());
            m_panel.SelectBarDisabled(m_settings.getBarDisabledUsers());
            m_panel.SelectIgnoreDisabled(m_settings.getIgnoreDisabledUsers());

            m_panel.SetBarredUserDepartment(m_settings.getBarredDisabledUsersDepartment());
            m_panel.SelectRemoveNotPresent(m_settings.getDeleteRemovedUsers());
            m_panel.SelectBarNotPresent(m_settings.getBarRemovedUsers());

            m_panel.SetBarredRemovedDepartment(m_settings.getBarredRemovedUsersDepartment());
            m_panel.SetSyncOnceChecked(m_settings.getSyncAccessLevelsOnce());

            m_panel.SetIgnoreDepartmentChecked(m_settings.getIgnoreDepartment());
            m_panel.SelectAlarmUser(m_settings.getAlarmUserDefault());

            m_panel.SelectAntiPassbackUser(m_settings.getAntiPassbackUserDefault());
            m_panel.SetTempAccessChecked(m_settings.getAllowTempAccessLevels());

            m_panel.SetMaxUsersToRemove(m_settings.getMaxUsersToRemove());

            m_panel.SetLicencePlateSharing(m_settings.getLicencePlateSharing());
        }

        public void SetDepartments(List<string> lstDepartmentNames)
        {
            // The barred and default department choices use the same names. The saved default is
            // selected only after the list is loaded, so that it can be found.
            m_panel.LoadBarredDepartments(lstDepartmentNames);
            m_panel.LoadDefaultDepartments(lstDepartmentNames);
            m_panel.SetDefaultDepartment(m_settings.getDefaultDepartment());
        }

        public void SetAccessLevels(List<string> lstAccessLevelNames)
        {
            // As with departments, the list is loaded before the saved default is selected.
            m_panel.LoadDefaultAccessLevels(lstAccessLevelNames);
            m_panel.SetDefaultAccessLevel(m_settings.getDefaultAccessLevel());
        }
        #endregion I_SpecialSettingsCtrl

        #region Abstract Base

        public bool MustBeConcealed { get; set; }

        public void Activate()
        {
            m_panel.Visible = true;
            m_activated = true;
            m_logger.Debug("Activated");
            // Enables or disables the bar options to match the value last set through
            // IsBarredDisabledDepartmentEnabled.
            m_panel.SetBarOptionsEnabled(m_barredDepEnabled);
        }

        public void DeActivate()
        {
            m_panel.Visible = false;
        }

        public bool IsValid()
        {
            return true;
        }

        public bool IsChanged()
        {
            // Until the page was shown, its default department and access level read "".
            if (!m_activated) { return false; }

            // One differing option is enough; || stops at the first difference.
            bool IsChanged =
                ((m_panel.IsIgnoreDisabledSelected() != m_settings.getIgnoreDisabledUsers()) ||
                (m_panel.PurgeDisabledSelected() != m_settings.getDeleteDisabledUsers()) ||
                (m_panel.IsSyncOnceChecked() != m_settings.getSyncAccessLevelsOnce()) ||
                (m_panel.IsIgnoreDepartmentChecked() != m_settings.getIgnoreDepartment()) ||
                (m_panel.IsAlarmUserSelected() != m_settings.getAlarmUserDefault()) ||
                (m_panel.IsAntiPassbackUserSelected() != m_settings.getAntiPassbackUserDefault()) ||
                (m_panel.IsRemoveNotPresentSelected() != m_settings.getDeleteRemovedUsers()) ||
                (m_panel.IsBarNotPresentSelected() != m_settings.getBarRemovedUsers()) ||
                (m_panel.IsBarDisabledSelected() != m_settings.getBarDisabledUsers()) ||
                (!m_panel.GetBarredRemovedDepartment().Equals(m_settings.getBarredRemovedUsersDepartment())) ||
                (!m_panel.GetBarredUserDepartment().Equals(m_settings.getBarredDisabledUsersDepartment())) ||
                (m_panel.IsTempAccessChecked() != m_settings.getAllowTempAccessLevels()) ||
                (m_panel.GetMaxUsersToRemove() != m_settings.getMaxUsersToRemove()) ||
                (m_panel.IsLicencePlateSharing() != m_settings.getLicencePlateSharing()) ||
                (m_panel.GetDefaultAccessLevel() != m_settings.getDefaultAccessLevel()) ||
                (m_panel.GetDefaultDepartment() != m_settings.getDefaultDepartment()));
            m_logger.DebugFormat("IsChanged(): {0}.", IsChanged);
            return IsChanged;
        }

        public void WriteSettings()
        {
            // If the page was never shown, the stored values stay as they are.
            if (!m_activated) { return; }

            // Every option is written, whether it changed or not.
            m_settings.setIgnoreDisabledUsers(m_panel.IsIgnoreDisabledSelected());
            m_settings.setDeleteDisabledUsers(m_panel.PurgeDisabledSelected());
            m_settings.setSyncAccessLevelsOnce(m_panel.IsSyncOnceChecked());
            m_settings.setIgnoreDepartment(m_panel.IsIgnoreDepartmentChecked());
            m_settings.setAlarmUserDefault(m_panel.IsAlarmUserSelected());
            m_settings.setAntiPassbackUserDefault(m_panel.IsAntiPassbackUserSelected());
            m_settings.setDeleteRemovedUsers(m_panel.IsRemoveNotPresentSelected());
            m_settings.setBarRemovedUsers(m_panel.IsBarNotPresentSelected());
            m_settings.setBarDisabledUsers(m_panel.IsBarDisabledSelected());
            m_settings.setBarredDisabledUsersDepartment(m_panel.GetBarredUserDepartment());
            m_settings.setBarredRemovedUsersDepartment(m_panel.GetBarredRemovedDepartment());
            m_settings.setAllowTempAccessLevels(m_panel.IsTempAccessChecked());
            m_settings.setLicencePlateSharing(m_panel.IsLicencePlateSharing());
            m_settings.setMaxUsersToRemove(m_panel.GetMaxUsersToRemove());
            m_settings.setDefaultDepartment(m_panel.GetDefaultDepartment());
            m_settings.setDefaultAccessLevel(m_panel.GetDefaultAccessLevel());

            // Reads the values back from the settings, so the log shows what the settings now
            // hold.
            m_logger.DebugFormat("WriteSettings(): ignore disabled users: {0}, delete disabled users: {1}, sync AL once: {2}, sync DEP once: {3}, alarmUserDefault: {4}, antiPbUserDefault: {5}, delete removed users: {6}, bar removed users: {7}, bar disabled users: {8}, barred disabled dep: '{9}', barred removed dep: '{10}', allow Temporary Access Levels: {11},allow lp sharing: {12}, max users to remove: {13},default department name: '{14}',default access level name: '{15}'.",
                m_settings.getIgnoreDisabledUsers(), m_settings.getDeleteDisabledUsers(), m_settings.getSyncAccessLevelsOnce(), m_settings.getIgnoreDepartment(), m_settings.getAlarmUserDefault(), m_settings.getAntiPassbackUserDefault(), m_settings.getDeleteRemovedUsers(), m_settings.getBarRemovedUsers(), m_settings.getBarDisabledUsers(), m_settings.getBarredDisabledUsersDepartment(), m_settings.getBarredRemovedUsersDepartment(), m_settings.getAllowTempAccessLevels(), m_settings.getLicencePlateSharing(), m_settings.getMaxUsersToRemove(), m_settings.getDefaultDepartment(), m_settings.getDefaultAccessLevel());
        }
        #endregion //I_Controller
    }
}
