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
    /// letter-case flags, temporary access and licence plate sharing.
    /// </summary>
    class SpecialSettingsCtrl : I_Controller
    {
        private SyncSettings m_settings;
        private AccessLevelPanel m_panel;
        private bool m_barredDepEnabled = true;
        private bool m_activated;

        private static readonly ILog m_logger = LogManager.GetLogger("SpecialSettingsCtrl");

        #region I_SpecialSettingsCtrl
        public bool IsBarredDisabledDepartmentEnabled { set { m_barredDepEnabled = value; } }

        public string DefaultDepartmentName { get; set; }

        /// <summary>
        /// Ignored on purpose; the default access level is read from the settings in
        /// SetAccessLevels.
        /// </summary>
        public string DefaultAccessLevelName { set { } }

        /// <summary>
        /// When the CSV holds duplicate licence plates, sharing is locked on the panel.
        /// </summary>
        public bool ForceShareLicencePlates { set { m_panel.SetLicencePlateLocked(value); } }

        public bool ShowAccessLevels { set { m_panel.SetSyncOnceLayout(value); } }

        public bool ShowDepartments { set { m_panel.SetDepartmentLayout(value); } }

        public SpecialSettingsCtrl(System.Windows.Forms.Form baseForm, SyncSettings settings, ToolTip tooltip)
        {
            m_settings = settings;
            m_panel = new AccessLevelPanel(tooltip);
            baseForm.Controls.Add(m_panel);
            m_panel.Location = new System.Drawing.Point(38, 68);
            m_panel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            m_panel.Visible = false;
        }

        public void Init()
        {
            m_panel.SelectPurgeDisabled(m_settings.aG());
            m_panel.SelectBarDisabled(m_settings.aC());
            m_panel.SelectIgnoreDisabled(m_settings.ad());

            m_panel.SetBarredUserDepartment(m_settings.aF());
            m_panel.SelectRemoveNotPresent(m_settings.aE());
            m_panel.SelectBarNotPresent(m_settings.ae());

            m_panel.SetBarredRemovedDepartment(m_settings.af());
            m_panel.SetSyncOnceChecked(m_settings.ar());

            m_panel.SetIgnoreDepartmentChecked(m_settings.aR());
            m_panel.SelectUpperFlag(m_settings.Z());

            m_panel.SelectLowerFlag(m_settings.z());
            m_panel.SetTempAccessChecked(m_settings.ab());

            m_panel.SetMaxUsersToRemove(m_settings.aH());

            m_panel.SetLicencePlateSharing(m_settings.aB());
        }

        /// <summary>
        /// Both department lists are filled before the saved default is selected, so that selection
        /// can find its entry.
        /// </summary>
        public void SetDepartments(List<string> lstDepartmentNames)
        {
            m_panel.LoadBarredDepartments(lstDepartmentNames);
            m_panel.LoadDefaultDepartments(lstDepartmentNames);
            m_panel.SetDefaultDepartment(m_settings.aa());
        }

        public void SetAccessLevels(List<string> lstAccessLevelNames)
        {
            m_panel.LoadDefaultAccessLevels(lstAccessLevelNames);
            m_panel.SetDefaultAccessLevel(m_settings.aA());
        }
        #endregion I_SpecialSettingsCtrl

        #region Abstract Base

        public bool MustBeConcealed { get; set; }

        public void Activate()
        {
            m_panel.Visible = true;
            m_activated = true;
            m_logger.Debug("Activated");
            // Applied on each activation so a change made while the page was hidden takes effect.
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

            // Any of these differences marks the page as changed. The department names are
            // compared with Equals, so the panel getters must not return null.
            bool IsChanged =
                ((m_panel.IsIgnoreDisabledSelected() != m_settings.ad()) ||
                (m_panel.PurgeDisabledSelected() != m_settings.aG()) ||
                (m_panel.IsSyncOnceChecked() != m_settings.ar()) ||
                (m_panel.IsIgnoreDepartmentChecked() != m_settings.aR()) ||
                (m_panel.IsUpperTrueSelected() != m_settings.Z()) ||
                (m_panel.IsLowerTrueSelected() != m_settings.z()) ||
                (m_panel.IsRemoveNotPresentSelected() != m_settings.aE()) ||
                (m_panel.IsBarNotPresentSelected() != m_settings.ae()) ||
                (m_panel.IsBarDisabledSelected() != m_settings.aC()) ||
                (!m_panel.GetBarredRemovedDepartment().Equals(m_settings.af())) ||
                (!m_panel.GetBarredUserDepartment().Equals(m_settings.aF())) ||
                (m_panel.IsTempAccessChecked() != m_settings.ab()) ||
                (m_panel.GetMaxUsersToRemove() != m_settings.aH()) ||
                (m_panel.IsLicencePlateSharing() != m_settings.aB()) ||
                (m_panel.GetDefaultAccessLevel() != m_settings.aA()) ||
                (m_panel.GetDefaultDepartment() != m_settings.aa()));
            m_logger.DebugFormat("IsChanged(): {0}.", IsChanged);
            return IsChanged;
        }

        public void WriteSettings()
        {
            if (!m_activated) { return; }

            // Each panel value is written to its own setter; the log line below reads them back in
            // the same order so the saved result can be checked.
            m_settings.g(m_panel.IsIgnoreDisabledSelected());
            m_settings.I(m_panel.PurgeDisabledSelected());
            m_settings.k(m_panel.IsSyncOnceChecked());
            m_settings.K(m_panel.IsIgnoreDepartmentChecked());
            m_settings.E(m_panel.IsUpperTrueSelected());
            m_settings.e(m_panel.IsLowerTrueSelected());
            m_settings.H(m_panel.IsRemoveNotPresentSelected());
            m_settings.h(m_panel.IsBarNotPresentSelected());
            m_settings.G(m_panel.IsBarDisabledSelected());
            m_settings.Q(m_panel.GetBarredUserDepartment());
            m_settings.q(m_panel.GetBarredRemovedDepartment());
            m_settings.f(m_panel.IsTempAccessChecked());
            m_settings.F(m_panel.IsLicencePlateSharing());
            // Same setter name as the line above, but the argument type picks a different
            // overload: a bool sets plate sharing and a number sets the user removal limit.
            m_settings.F(m_panel.GetMaxUsersToRemove());
            m_settings.p(m_panel.GetDefaultDepartment());
            m_settings.P(m_panel.GetDefaultAccessLevel());

            m_logger.DebugFormat("WriteSettings(): ignore disabled users: {0}, delete disabled users: {1}, sync AL once: {2}, sync DEP once: {3}, alarmUserDefault: {4}, antiPbUserDefault: {5}, delete removed users: {6}, bar removed users: {7}, bar disabled users: {8}, barred disabled dep: '{9}', barred removed dep: '{10}', allow Temporary Access Levels: {11},allow lp sharing: {12}, max users to remove: {13},default department name: '{14}',default access level name: '{15}'.",
                m_settings.ad(), m_settings.aG(), m_settings.ar(), m_settings.aR(), m_settings.Z(), m_settings.z(), m_settings.aE(), m_settings.ae(), m_settings.aC(), m_settings.aF(), m_settings.af(), m_settings.ab(), m_settings.aB(), m_settings.aH(), m_settings.aa(), m_settings.aA());
        }
        #endregion //I_Controller
    }
}
