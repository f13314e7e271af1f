/*
 * Two controllers that each own a hidden panel on the host form and move values between that panel
 * and a shared SyncSettings object. The licence controller shows the stored licence type and
 * revalidates it through the licence control when the type changes or validation is asked for.
 * After validation events it writes the type back and saves the XML config, and it can also export
 * the settings as a licence file. The access-level controller turns stored "csv|net2~net2" strings
 * into a per-CSV-level dictionary for the editor, mirrors the editor's validity through
 * OnValidityChanged, and turns edits back into strings. Its IsChanged and WriteSettings do nothing
 * until Activate has run once.
 */
using Net2Base;
using Net2Base.Generic;
using Net2CSVSyncServerMgr.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Net2MgrBase.Controller;
using AccessSync;
using LicenceKind = Globals.ListItemType;
using SettingsBase2 = Globals.SettingsStoreBase;

namespace Net2CSVSyncServerMgr.Controller
{
    /// <summary>
    /// Implements the I_Controller interface.
    /// Takes care of a single license handler controller.
    /// </summary>
    public class CsvLicenceCtrl<T> : I_LicenceController<T> where T : SettingsBase2
    {
        protected static readonly log4net.ILog m_logger = log4net.LogManager.GetLogger("LicenceHandlerCtrl");

        ///<summary>
        /// changed delegate, called when the licence changed
        ///</summary>
        public event Net2MgrBase.Controller.IntValueChangeHandler OnLicenceTypeChanged;

        protected SyncSettings m_settings;
        protected LicencePanel m_panel;
        protected I_LicenceControl m_licenceController;
        /// <summary>
        /// Field initialisers run before the constructor body, so this default image is the one
        /// handed to the panel in the constructor unless the property is set later.
        /// </summary>
        private Image m_exportLicenceImg = Images.BitmapTertiary();

        /// <summary>
        /// Reads the panel's current selection, not the settings, so it can differ from the stored
        /// type until WriteSettings copies it across.
        /// </summary>
        public LicenceKind LicenceType
        {
            get
            {
                return m_panel.CurrentLicenceType;
            }
        }

        public bool MustBeConcealed { get; set; }
        
        public Image ExportLicenceImageHigh
        {
            get
            {
                return m_exportLicenceImg;
            }
            set
            {
                // The image is kept here and also pushed to the panel, so the getter and the panel
                // stay in step.
                m_exportLicenceImg = value;
                if(m_panel != null)
                {
                    m_panel.ExportLicenceImageHigh = value;
                }
            }
        }
        public CsvLicenceCtrl(Form baseForm, SyncSettings settings, I_LicenceControl licenceController, ToolTip tooltip)
        {
            m_settings = settings;
            m_licenceController = licenceController;

            m_panel = new LicencePanel(tooltip);
            // The panel is filled from settings before any handlers are attached below.
            m_panel.Init(m_settings.CurrentLicenceType);
            // to react on validation
            m_panel.AddLicenceEventHandler(HandleValidation);
            // to react on a change of LicenceType
            m_panel.AddChangeEventHandler(HandleLicenceTypeChange);

            m_panel.OnWriteLicenceFile += new MessageHandler(HandleWriteLicenceFile);
            m_panel.OnLicenceFileValidation += new EventHandler(HandleLicenceFileValidation);
            m_panel.ExportLicenceImageHigh = m_exportLicenceImg;

            baseForm.Controls.Add(m_panel);
            // Anchored on all four sides, the panel resizes with the form; it stays hidden until
            // Activate makes it visible.
            m_panel.Location = new System.Drawing.Point(38, 68);
            m_panel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            m_panel.Visible = false;
        }
        /// <summary>
        /// called when value should be stored, but no validation is wanted
        /// </summary>
        public void WriteSettings()
        {
            // Only the licence type is stored here; the log line takes its text from the licence
            // control, not from the panel.
            m_settings.CurrentLicenceType = m_panel.CurrentLicenceType;

            m_logger.DebugFormat("WriteSettings() -> licenceType: {0}.", m_licenceController.GetLicenceTypeAsString());
        }
        /// <summary>
        /// called when form layer should be initialised
        /// </summary>
        public void Init()
        {
            // Reloads every panel field from settings; validation runs silently so no message box
            // appears when the layer is set up.
            m_panel.Init(m_settings.CurrentLicenceType);
            m_panel.LicenceFilePath = m_settings.GetLicenceFileName(m_settings.CurrentLicenceType);
            m_panel.LicenceDetails = m_settings.LicenceDetails;
            m_panel.CameFromLicenceFile = true;
            m_panel.AllowLicenceFileWrite = true;
            CheckValidation(true);
        }
        /// <summary>
        /// called when form layer get's activated by user
        /// </summary>
        public void Activate()
        {
            m_panel.Visible = true;
            m_logger.Debug("Activated");
        }
        /// <summary>
        /// called when layer gets deactivated by user
        /// </summary>
        public void DeActivate()
        {
            m_panel.Visible = false;
        }
        /// <summary>
        /// called before deactivation
        /// </summary>
        public bool IsValid()
        {
            // This layer never blocks deactivation.
            return true;
        }
        /// <summary>
        /// called before saving to check if something changed
        /// </summary>
        public bool IsChanged()
        {
            // HandleLicenceTypeChange already copies the panel type into settings, so this is
            // normally false after a type change made through the panel.
            bool modified = (m_settings.CurrentLicenceType != m_panel.CurrentLicenceType);
            m_logger.DebugFormat("IsChanged() -> {0}.", modified);
            return modified;
        }

        #region handler
        private void HandleValidation(object sender, EventArgs e)
        {
            // Stores the type first so that validation and the XML save both work from the panel's
            // selection; validation here is not silent and shows a message box.
            WriteSettings();
            CheckValidation(false);
            m_settings.WriteXMLConfig();
        }
        private void HandleLicenceFileValidation(object sender, EventArgs e)
        {
            // Validates with a message box but, unlike HandleValidation, does not copy the panel
            // type into settings before saving the config.
            CheckValidation(false, true);
            m_settings.WriteXMLConfig();
        }
        private void HandleLicenceTypeChange(object sender, EventArgs e)
        {
            // The licence file path is looked up for the newly selected type before the settings
            // are written, then validation runs silently.
            m_panel.LicenceFilePath = m_settings.GetLicenceFileName(m_panel.CurrentLicenceType);
            WriteSettings();
            CheckValidation(true);

            // Subscribers receive the new type as its integer value; with no subscribers nothing
            // is raised.
            OnLicenceTypeChanged?.Invoke(this, (int)LicenceType);
        }
        /// <summary>
        /// Builds the expiration text for the panel and sets its validity flag. A licensed type
        /// with a known date gives "name - licenced-text expiration-text yyyy-MM-dd", while an
        /// unlicensed type gives the not-licensed text. When silent is false, the result is also
        /// shown in a message box.
        /// </summary>
        private void CheckValidation(bool silent, bool checkFile = false)
        {
            LicenceKind licence = LicenceType;

            string str = m_licenceController.GetLicenceTypeAsString();
            m_logger.DebugFormat("Licence: {0}.", str);
            string exp = "";

            if (m_licenceController.IsLicensed(licence))
            {
                var licenceName = m_licenceController.GetLicenceTypeAsString();
                var dateTime = m_licenceController.GetLicenceExpirationDate();
                // A licensed type with no expiration date leaves the text empty rather than
                // showing the not-licensed text.
                if (dateTime != null)
                {
                    exp = string.Format("{0} - {1} {2} {3:yyyy-MM-dd}", licenceName.ToString(), Lang.licenced, Lang.ExpirationDate, dateTime.Value);
                }
                if (silent == false)
                {
                    FlexibleMessageBox.Show(Lang.appIsLicenced, Lang.mbSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                m_logger.Debug("Licence is valid.");

                m_panel.LicenceIsValid = true;
            }
            else
            {
                exp = Lang.notLicenced;

                if (silent == false)
                {
                    FlexibleMessageBox.Show(Lang.notLicenced, Lang.mbWarningMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                m_logger.Debug("Licence is expired.");

                m_panel.LicenceIsValid = false;
            }
            m_panel.ExpirationDate = exp;
        }
        private void HandleWriteLicenceFile(string path)
        {
            try
            {
                // write the settings file as new licence
                LicenceFileWriter<SyncSettings>.WriteSettingsFile(m_settings, m_panel.CurrentLicenceType, path);

                FlexibleMessageBox.Show(Lang.licenceFileWritten + ": " + path, Lang.mbSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                // Failures are logged and shown to the user, not rethrown, so the caller never
                // sees the exception.
                m_logger.Error("Problem creating licence file: " + exc.Message);
                FlexibleMessageBox.Show(exc.Message, Lang.mbErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }

    /// <summary>
    /// Edits which Net2 access levels each CSV access level maps to, where one CSV level can map to
    /// several Net2 levels.
    /// </summary>
    public class CsvALToMultipleNet2ALsCtrl : I_Controller
    {
        protected static readonly log4net.ILog m_logger = log4net.LogManager.GetLogger("CsvALToNet2AL");

        private AccessLevelEditor m_panel;
        /// <summary>
        /// Mirrors the editor's AllSelected state and changes only through Activate or
        /// HandleChange.
        /// </summary>
        bool m_valid;
        /// <summary>
        /// Set by the first Activate and never cleared; until then IsChanged reports false and
        /// WriteSettings stores nothing.
        /// </summary>
        bool m_activated;
        public bool MustBeConcealed { get; set; }

        private SyncSettings m_settings;
        /// <summary>
        /// Write-only: the list is passed straight to the editor as its selectable Net2 level
        /// names.
        /// </summary>
        public List<string> AllNet2ALNames { 
            set 
            { 
                m_panel.Options = value; 
            } 
        }
        public List<string> AllCsvALNames
        {
            set
            {
                // Passing AllSelected to HandleChange raises OnValidityChanged only if the new
                // rows changed the validity.
                m_panel.RowNames = value;
                // The rows are rebuilt with the stored levels, shown or not.
                HandleChange(m_panel, m_panel.AllSelected);
            }
        }

        public event BoolValueChangeHandler OnValidityChanged;
        public CsvALToMultipleNet2ALsCtrl(Form baseForm, SyncSettings settings, ToolTip tooltip)
        {
            m_settings = settings;
            m_panel = new AccessLevelEditor(tooltip);
            baseForm.Controls.Add(m_panel);
            m_panel.Location = new System.Drawing.Point(38, 68);
            m_panel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            m_panel.Visible = false;
            m_panel.AccessLevelChanged += new FlagChangedHandler(HandleChange);
        }
        public void Activate()
        {
            using (new ActivationScope())
            {
                m_panel.Visible = true;
            }
            m_activated = true;
            // current valid state
            m_valid = m_panel.AllSelected;
            // Raised on every activation even when validity is unchanged, so listeners always get
            // the current state when the layer is shown.
            OnValidityChanged?.Invoke(this, m_valid);
            m_logger.Debug("Activated");
        }
        public void DeActivate()
        {
            m_panel.Visible = false;
            m_logger.Debug("Deactivated");
        }
        /// <summary>
        /// called when form layer should be initialised
        /// </summary>
        public void Init()
        {
            // Fills the editor from the parsed settings strings.
            m_panel.ItemValues = GetSelectedNet2ALsByCsvAL();
        }

        public bool IsChanged()
        {
            // A concealed or never-shown layer reports no change, so it cannot trigger a save on
            // its own.
            if (MustBeConcealed || !m_activated) { return false; }

            var net2ALsByCsvAL = GetSelectedNet2ALsByCsvAL();
            var panelNet2ALsByCsvAL = m_panel.ItemValues;

            // Compares the stored and edited maps by key count, key presence, list length and list
            // membership, so order inside a list is ignored. For example, stored {A:[x,y]} against
            // edited {A:[y,x]} counts as unchanged.
            if (panelNet2ALsByCsvAL.Count != net2ALsByCsvAL.Count)
            {
                return true;
            }
            foreach (var pair in net2ALsByCsvAL)
            {
                if (!panelNet2ALsByCsvAL.ContainsKey(pair.Key))
                {
                    return true;
                }
                if (panelNet2ALsByCsvAL[pair.Key].Count != pair.Value.Count)
                {
                    return true;
                }
                foreach (var alName in pair.Value)
                {
                    if (!panelNet2ALsByCsvAL[pair.Key].Contains(alName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsValid()
        {
            // A concealed layer is always valid, whatever the editor's state.
            return MustBeConcealed || m_valid;
        }

        void HandleChange(object sender, bool pnlIsValid)
        {
            // The event is raised only on an actual flip of validity, so repeated editor
            // notifications with the same state are quiet.
            if (m_valid != pnlIsValid)
            {
                m_valid = pnlIsValid;
                OnValidityChanged?.Invoke(this, m_valid);
            }
        }

        public void WriteSettings()
        {
            // Same gating as IsChanged, so a concealed or never-shown layer leaves the stored
            // mapping untouched.
            if (MustBeConcealed || !m_activated) { return; }

            var net2ALsByCsvAL = m_panel.ItemValues;
            var correspondingNet2ALs = new List<string>();
            m_logger.Debug("CsvALToMultipleNet2ALsCtrl() saving:");
            foreach (var pair in net2ALsByCsvAL)
            {
                // CSV levels with no Net2 level selected are dropped, so they disappear from
                // settings. For example, Staff mapped to Main and Lab becomes "Staff|Main~Lab".
                if (pair.Value.Count > 0)
                {
                    string entry = pair.Key + "|" + string.Join("~", pair.Value);
                    correspondingNet2ALs.Add(entry);
                    m_logger.Debug(entry);
                }
            }
            // Replaces the whole stored list rather than merging with it.
            m_settings.CsvNet2CorrespondingAccessLevel = correspondingNet2ALs;
        }

        private Dictionary<string, List<string>> GetSelectedNet2ALsByCsvAL()
        {
            var correspondingAccessLevelData = m_settings.CsvNet2CorrespondingAccessLevel;
            var net2ALsByCsvAL = new Dictionary<string, List<string>>();
            foreach (var corrAL in correspondingAccessLevelData)
            {
                // Entries that do not split into exactly two parts on '|' are skipped silently.
                var alPair = corrAL.Split('|');
                if (alPair.Length == 2)
                {
                    var net2ALs = new List<string>();
                    // Dictionary.Add throws ArgumentException if the same CSV level appears in two
                    // stored entries.
                    net2ALsByCsvAL.Add(alPair[0], net2ALs);
                    // An entry such as "Staff|" yields a list holding one empty string.
                    foreach (var net2AL in alPair[1].Split('~'))
                    {
                        net2ALs.Add(net2AL);
                    }
                }
            }
            return net2ALsByCsvAL;
        }
    }
}
