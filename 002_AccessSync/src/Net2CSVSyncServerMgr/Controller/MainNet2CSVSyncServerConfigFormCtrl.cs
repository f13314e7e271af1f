/*
 * Builds the configuration wizard's page controllers and passes data between them as pages are
 * left, entered or change state. The CSV settings page decides which column page is used; that
 * column page decides whether the department and access level mapping pages are shown. The licence
 * type then decides whether the single or the multiple access level mapping page applies. Once the
 * Net2 connection page becomes valid, department, access level, card type and user field names are
 * read from Net2 and handed to the pages that offer them. Shared fields carry the CSV lists, the
 * column-assigned flags, the licence type and the plate-sharing flag from one page event to the
 * next.
 */
using AccessSync;
using log4net;
using Net2Base.DAO;
using Net2CSVSyncServerMgr;
using Net2CSVSyncServerMgr.Resources;
using Net2MgrBase.Controller;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Windows.Forms;
using Net2CSVSyncServerMgr.DAOs;
using SettingsBase2 = Globals.SettingsStoreBase;

namespace Net2CSVSyncServerMgr.Controller
{
    partial class MainNet2CSVSyncServerConfigFormCtrl : MainConfigFormCtrl<SyncSettings, LookupDataProvider>
    {
        #region MainConfigFormCtrl

        /// <summary>
        /// Controllers are created and added in this order. Each getter both constructs a page
        /// controller and keeps it in a field that the page-transition handlers below use.
        /// </summary>
        protected override void SetupPanels()
        {
            //networking
            m_controllers.Add(GetNet2ConnectionController());

            //csv
            m_controllers.Add(GetCsvController());
            // Both column pages exist; OnBeforeDeactivateCurrentPage conceals the one that does
            // not match the CSV header setting.
            m_controllers.Add(GetCsvWithHeaderController());
            m_controllers.Add(GetCsvWithoutHeaderController());

            //licence
            m_controllers.Add(GetLicenceController());

            //map cvs dep to Net2 dep
            m_controllers.Add(GetCsvDepToNet2DepController());

            //map cvs access level to Net2 access levels
            m_controllers.Add(GetCsvAlToSingleNet2ALController());
            // Both access level mapping pages exist; the licence type decides which of them is
            // concealed.
            m_controllers.Add(GetCsvAlToMultipleNet2ALController());

            //mail settings
            m_controllers.Add(GetMailController());
            //mail settings - subscribe to events
            m_mailSettingsController.OnMailHandlingEnabledChanged += HandleMailUsageChanged;

            //report selection
            m_controllers.Add(GetReportSelectionController());

            //specialsettings
            m_controllers.Add(GetSpecialSettingsController());

            //Service settings
            m_controllers.Add(GetServiceController(isRunningAsService: false));

            //log stuff
            m_controllers.Add(GetLogController());
        }

        /// <summary>
        /// Only hides or shows the report selection page. The null check covers the event arriving
        /// before that controller has been created.
        /// </summary>
        private void HandleMailUsageChanged(object sender, bool mailUsageEnabled)
        {
            // This is an event that is triggered inside the Mail Controller.
            // Here we manipulate the ReportSelection controller accordingly.
            if (m_reportSelectionController != null)
            {
                m_reportSelectionController.MustBeConcealed = (mailUsageEnabled == false);
            }
        }
        ReportSelectionCtrl m_reportSelectionController;
        private I_Controller GetReportSelectionController()
        {
            m_reportSelectionController = new ReportSelectionCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            m_reportSelectionController.Init();
            // The report page starts concealed when the saved settings have reporting switched
            // off.
            m_reportSelectionController.MustBeConcealed = !m_settings.ReportingEnabled();
            return m_reportSelectionController;
        }

        private I_Controller GetSpecialSettingsController()
        {
            m_specialSettingsController = new SpecialSettingsCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            m_specialSettingsController.Init();
            return m_specialSettingsController;
        }
        /// <summary>
        /// Only the Net2 connection page matters here, and it must be exactly that type. Becoming
        /// valid triggers loading of all Net2 names; becoming invalid does nothing.
        /// </summary>
        protected override void CustomControllerValidityChanged(object sender, bool isNowValid)
        {
            Type senderType = sender.GetType();
            if (senderType == typeof(Net2ConnectionCtrl<SettingsBase2>))
            {
                if (isNowValid)
                    PerformNet2DependantActions();
            }
        }

        /// <summary>
        /// Licence type values as delivered by the licence page; any other value leaves the
        /// concealment of both access level pages unchanged.
        /// </summary>
        private const int LicenceTypeSingleDepSingleAl = 2;
        private const int LicenceTypeSingleDepMultiAl = 3;

        /// <summary>
        /// -1 matches no licence type, so the first real value always counts as a change.
        /// </summary>
        private int m_licenceType = -1;
        protected override void HandleLicenceTypeChanged(object sender, int licenceTypeAsInt)
        {
            // A repeated event with the same type is ignored.
            if (m_licenceType != licenceTypeAsInt)
            {
                m_licenceType = licenceTypeAsInt;
                HandleLicenceTypeChanged();
            }
        }

        /// <summary>
        /// For example, with type 2 and an access level column assigned, the multiple page is
        /// concealed and the single page is shown with the CSV level names. With no column
        /// assigned, both pages are concealed.
        /// </summary>
        private void HandleLicenceTypeChanged()
        {
            if (m_licenceType == LicenceTypeSingleDepSingleAl)
            {
                m_csvALToMultipleNet2ALsController.MustBeConcealed = true;
                m_csvALToSingleNet2ALController.MustBeConcealed = (m_alsAssigned == false);
                if (m_alsAssigned)
                    m_csvALToSingleNet2ALController.AllCsvALNames = m_lstCsvALs;
            }
            else if (m_licenceType == LicenceTypeSingleDepMultiAl)
            {
                m_csvALToSingleNet2ALController.MustBeConcealed = true;
                m_csvALToMultipleNet2ALsController.MustBeConcealed = !m_alsAssigned;
                if (m_alsAssigned)
                    m_csvALToMultipleNet2ALsController.AllCsvALNames = m_lstCsvALs;
            }
        }

        private I_Controller GetCsvDepToNet2DepController()
        {
            m_csvDepToNet2DepController = new CsvDepToNet2DepCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            // Starts visible; leaving a column page conceals it again if no department column is
            // assigned.
            m_csvDepToNet2DepController.MustBeConcealed = false; // visible
            m_csvDepToNet2DepController.Init();
            return m_csvDepToNet2DepController;
        }

        private I_Controller GetCsvAlToSingleNet2ALController()
        {
            m_csvALToSingleNet2ALController = new CsvALToSingleNet2ALCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            m_csvALToSingleNet2ALController.MustBeConcealed = false; // visible
            m_csvALToSingleNet2ALController.Init();
            return m_csvALToSingleNet2ALController;
        }

        /// <summary>
        /// Needs a valid Net2 connection. Every call re-reads all names and pushes them into the
        /// pages.
        /// </summary>
        private void PerformNet2DependantActions()
        {
            // Field names are set before the column pages are told that user fields are ready, so
            // they build their lists from the new names.
            UF.SetUIFieldNames(m_net2.GetSystemInfoRows(false, true));
            m_csvWithHeaderController.UserFieldsReady(); // set user fiels list and update UI cb lists
            m_csvWithoutHeaderController.UserFieldsReady(); // set user fiels list and update UI cb lists

            Dictionary<CardType, string> dicDisplayNameByCardType = m_net2.GetCardTypeLabels();
            List<ColumnNameIndex> lstCsvCardType = new List<ColumnNameIndex>();
            // Card types are keyed by their enum value cast to int.
            foreach (KeyValuePair<CardType, string> kvpair in dicDisplayNameByCardType)
            {
                // Ignore the "DeletedCard" card type.
                if (kvpair.Key != CardType.DeletedCard) lstCsvCardType.Add(new ColumnNameIndex((int)kvpair.Key, kvpair.Value));
            }
            m_csvWithHeaderController.AllCardTypes = lstCsvCardType;
            m_csvWithoutHeaderController.AllCardTypes = lstCsvCardType;

            List<string> lstNet2Deps = m_net2.GetDepartmentNames();
            m_specialSettingsController.SetDepartments(lstNet2Deps);
            // Duplicate Departments 
            m_specialSettingsController.SetDepartments(new List<string>(lstNet2Deps));
            // The extra entry is inserted after both SetDepartments calls, so only the department
            // mapping page gets it as its first choice.
            lstNet2Deps.Insert(0, Lang.useCsvDep);
            m_csvDepToNet2DepController.AllNet2DepNames = lstNet2Deps;

            List<string> lstNet2ALs = m_net2.GetAccessLevelNames();
            m_csvALToSingleNet2ALController.AllNet2ALNames = lstNet2ALs;
            // The single mapping page and special settings receive the names without a
            // placeholder. Only the multiple mapping page gets Lang.pleaseSelect at index 0.
            m_specialSettingsController.SetAccessLevels(lstNet2ALs);

            // Duplicate the list here so the list used above is not changed
            List<string> lstNet2ALsPlusPleaseSelect = new List<string>(lstNet2ALs);
            lstNet2ALsPlusPleaseSelect.Insert(0, Lang.pleaseSelect);
            m_csvALToMultipleNet2ALsController.AllNet2ALNames = lstNet2ALsPlusPleaseSelect;
        }

        protected override void OnAfterSave()
        {
            // The result is true only if every controller is valid. Because && short-circuits,
            // controllers after the first invalid one are not asked.
            bool isValidNow = true;
            foreach (I_Controller itemController in m_controllers)
            {
                isValidNow = isValidNow && itemController.IsValid();
            }
            m_settings.SetValid(isValidNow);
            m_settings.Save();
        }

        /// <summary>
        /// Leaving a page hands what it decided to the pages that depend on it.
        /// </summary>
        protected override void OnBeforeDeactivateCurrentPage(I_Controller controller)
        {
            if (controller == m_csvSettingController)
            {
                // handle CSVPath
                m_csvWithHeaderController.MustBeConcealed = !m_csvSettingController.CsvHasHeaderLine;
                // Exactly one column page stays visible, and both receive the same folder and
                // comment character.
                m_csvWithoutHeaderController.MustBeConcealed = m_csvSettingController.CsvHasHeaderLine;
                m_csvWithHeaderController.CsvFolder = m_csvSettingController.CsvFolder;
                m_csvWithoutHeaderController.CsvFolder = m_csvSettingController.CsvFolder;
                m_csvWithHeaderController.CommentChar = m_csvSettingController.CsvCommentChar;
                m_csvWithoutHeaderController.CommentChar = m_csvSettingController.CsvCommentChar;
            }
            else if (controller is CsvBaseCtrl)
            {
                // set submodule control visibility
                var currCsvColCtrl = controller as CsvBaseCtrl;

                // section: csv SEL/DEP
                m_depsAssigned = currCsvColCtrl.DepartmentColumnIsAssigned;
                // A department column makes the mapping page visible and supplies its CSV
                // department names; without one, the page is concealed and the list emptied.
                if (m_depsAssigned)
                {
                    m_csvDepToNet2DepController.MustBeConcealed = false;
                    m_lstCsvDep = currCsvColCtrl.AllCsvDepartments;
                }
                else
                {
                    m_csvDepToNet2DepController.MustBeConcealed = true;
                    m_lstCsvDep.Clear();
                }

                // section: csv AL settings
                m_alsAssigned = currCsvColCtrl.AccessLevelColumnIsAssigned;
                if (m_alsAssigned)
                {
                    m_lstCsvALs = currCsvColCtrl.AllCsvAccessLevels;
                }
                else
                {
                    m_lstCsvALs.Clear();
                }

                // Any other licence type, including the unknown -1, governs the multiple page
                // instead.
                if (m_licenceType == LicenceTypeSingleDepSingleAl)
                {
                    m_csvALToSingleNet2ALController.MustBeConcealed = !m_alsAssigned;
                }
                else
                {
                    m_csvALToMultipleNet2ALsController.MustBeConcealed = !m_alsAssigned;
                }
                // Once the licence type is known, the levels of this page reach the mapping page
                // at once, as on a change of licence type.
                HandleLicenceTypeChanged();

                //Plate sharing
                m_licensePlatesAreShared = currCsvColCtrl.CsvContainsDuplicateLicensePlates;
            }
            else if (controller is CsvLicenceCtrl<SyncSettings>)
            {
                // The licence page's type is acted on only when it differs from the stored one,
                // just as in the event handler.
                int type = (int)(controller as CsvLicenceCtrl<SyncSettings>).LicenceType;
                if (type != m_licenceType)
                {
                    m_licenceType = type;
                    HandleLicenceTypeChanged();
                }
            }
        }

        protected override void OnBeforeActivateCurrentPage(I_Controller controller, bool isNextPage)
        {
            // The department mapping page receives the CSV departments each time it is entered, so
            // changes on the column page are picked up.
            if (controller == m_csvDepToNet2DepController)
            {
                m_csvDepToNet2DepController.AllCsvDepNames = m_lstCsvDep;
            }

            if (controller == m_specialSettingsController)
            {
                // Default access level and department choices are shown only when the CSV has no
                // column for them.
                m_specialSettingsController.ShowAccessLevels = !m_alsAssigned;
                m_specialSettingsController.ShowDepartments = !m_depsAssigned;
                m_specialSettingsController.ForceShareLicencePlates = m_licensePlatesAreShared;
            }
        }
        #endregion MainConfigFormCtrl

        #region Fields
        private CsvSettingsCtrl m_csvSettingController;

        private CsvWithHeaderCtrl m_csvWithHeaderController;
        private CsvWithoutHeaderCtrl m_csvWithoutHeaderController;

        private SpecialSettingsCtrl m_specialSettingsController;

        private CsvDepToNet2DepCtrl m_csvDepToNet2DepController;

        private CsvALToSingleNet2ALCtrl m_csvALToSingleNet2ALController;
        private CsvALToMultipleNet2ALsCtrl m_csvALToMultipleNet2ALsController;

        /// <summary>
        /// Start empty so that Clear and hand-over are valid before any column page has been left.
        /// </summary>
        private List<string> m_lstCsvDep = new List<string>();
        private List<string> m_lstCsvALs = new List<string>();

        /// <summary>
        /// Stay false until a column page has been left.
        /// </summary>
        private bool m_alsAssigned = false;
        private bool m_depsAssigned = false;

        private bool m_licensePlatesAreShared = false;
        #endregion Fields
    }
}
