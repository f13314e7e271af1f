using Net2MgrBase.Controller;

namespace Net2CSVSyncServerMgr.Controller
{
    /// <summary>
    /// The pages registered by SetupPanels that need more wiring than the others: validity
    /// events, the licence type event and the service's marker and key user fields.
    /// </summary>
    partial class MainNet2CSVSyncServerConfigFormCtrl
    {
        private I_Controller GetCsvController()
        {
            m_csvSettingController = new CsvSettingsCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            m_csvSettingController.OnValidityChanged += ControllerValidityChanged;
            m_csvSettingController.Init();
            return m_csvSettingController;
        }

        private I_Controller GetCsvWithHeaderController()
        {
            m_csvWithHeaderController = new CsvWithHeaderCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            InitCsvColumnController(m_csvWithHeaderController);
            return m_csvWithHeaderController;
        }

        private I_Controller GetCsvWithoutHeaderController()
        {
            m_csvWithoutHeaderController = new CsvWithoutHeaderCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            InitCsvColumnController(m_csvWithoutHeaderController);
            return m_csvWithoutHeaderController;
        }

        /// <summary>
        /// The service keeps its marker and key in these user fields (MarkerField and
        /// KeyFieldName in its settings), so the CSV pages do not offer them.
        /// </summary>
        private void InitCsvColumnController(CsvBaseCtrl controller)
        {
            controller.UserMarkerFieldName = m_settings.MarkerField;
            controller.UserKeyFieldName = m_settings.KeyFieldName;
            controller.OnValidityChanged += ControllerValidityChanged;
            controller.Init();
        }

        private I_Controller GetLicenceController()
        {
            var controller = new CsvLicenceCtrl<SyncSettings>(this.m_mainForm, this.m_settings, this.m_licenceControl, this.m_tooltip);
            controller.OnLicenceTypeChanged += HandleLicenceTypeChanged;
            controller.Init();
            return controller;
        }

        private I_Controller GetCsvAlToMultipleNet2ALController()
        {
            m_csvALToMultipleNet2ALsController = new CsvALToMultipleNet2ALsCtrl(this.m_mainForm, this.m_settings, this.m_tooltip);
            m_csvALToMultipleNet2ALsController.OnValidityChanged += ControllerValidityChanged;
            m_csvALToMultipleNet2ALsController.Init();
            return m_csvALToMultipleNet2ALsController;
        }
    }
}
