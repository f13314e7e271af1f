/*
 * Keeps the mapping from each CSV access level to one Net2 access level. The saved entries in
 * SyncSettings are parsed into a dictionary for the mapping panel on Init. IsChanged compares that
 * saved dictionary against the panel's current selection. WriteSettings replaces the saved entries
 * with the current selection. MustBeConcealed and the activation flag make both calls do nothing
 * until the page has been shown and is in use.
 */
using AccessSync;
using log4net;
using Net2MgrBase.Controller;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Net2CSVSyncServerMgr.Controller
{
    public class CsvALToSingleNet2ALCtrl : I_Controller
    {
        private CsvAlMappingPanel m_panel;
        /// <summary>
        /// Set by the first Activate and not cleared by DeActivate, so after one visit the page
        /// keeps taking part in IsChanged and WriteSettings.
        /// </summary>
        private bool m_activated = false;
        private SyncSettings m_settings;
        protected static readonly ILog m_logger = LogManager.GetLogger("CsvALToNet2AL");

        public List<string> AllNet2ALNames
        {
            // Write-only. The Net2 access level names become the choices the panel offers for each
            // CSV access level row.
            set { m_panel.Options = value; }
        }

        public List<string> AllCsvALNames
        {
            // Write-only. Each CSV access level name becomes one row of the panel.
            set { m_panel.RowNames = value; }
        }

        /// <summary>
        /// When true, IsChanged reports no change and WriteSettings leaves the saved mapping as it
        /// is.
        /// </summary>
        public bool MustBeConcealed { get; set; }


        public CsvALToSingleNet2ALCtrl(Form baseForm, SyncSettings settings, ToolTip tooltip)
        {
            m_settings = settings;
            m_panel = new CsvAlMappingPanel(tooltip);
            baseForm.Controls.Add(m_panel);
            m_panel.Location = new System.Drawing.Point(38, 68);
            m_panel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            // The panel stays hidden until Activate, so several controllers can share the same
            // spot on the form.
            m_panel.Visible = false;
        }

        //I_Controller start----
        public void Activate()
        {
            using (new ActivationScope())
            {
                m_panel.Visible = true;
            }
            m_activated = true;
            m_logger.Debug("Activated");
        }

        public void DeActivate()
        {
            m_panel.Visible = false;
            m_logger.Debug("Deactivated");

        }

        public void Init()
        {
            // Loads the saved mapping into the panel before the page is shown; it also gives
            // IsChanged its baseline.
            m_panel.ValueMap = GetSelectedNet2ALsByCsvAL();
        }

        /// <summary>
        /// Parses entries of the form "csvAL|net2AL~net2AL" and keeps only the first Net2 level.
        /// For example, "Staff|Main~Car park" gives Staff → Main. When a CSV level repeats, its
        /// first entry wins and later ones are ignored.
        /// </summary>
        private Dictionary<string, string> GetSelectedNet2ALsByCsvAL()
        {
            List<string> lstSavedALsByCsvAL = m_settings.CsvNet2CorrespondingAccessLevel;
            Dictionary<string, string> dicNet2ALsByCsvAL = new Dictionary<string, string>();
            foreach (string entry in lstSavedALsByCsvAL)
            {
                string[] net2AlByCsvAL = entry.Split('|');
                // Entries without exactly one '|' are skipped; both "Staff" and "A|B|C" are
                // dropped.
                if (net2AlByCsvAL.Length == 2)
                {
                    // An empty right side splits into one empty string, so the mapped value
                    // becomes "".
                    string[] lstNet2AL = net2AlByCsvAL[1].Split('~');
                    // for single AL tool: take first used AL only
                    if (!dicNet2ALsByCsvAL.ContainsKey(net2AlByCsvAL[0])) dicNet2ALsByCsvAL.Add(net2AlByCsvAL[0], lstNet2AL[0]);
                }
            }
            return dicNet2ALsByCsvAL;
        }

        public bool IsChanged()
        {
            if (this.MustBeConcealed || !m_activated)
                return false;

            Dictionary<string, string> dicOrgNet2ALsByCsvAL = GetSelectedNet2ALsByCsvAL();
            Dictionary<string, string> dicNet2ALsByCsvAL = m_panel.ValueMap; //return current selection
            // If the number of mapped CSV levels differs, there is a change without comparing
            // keys. Otherwise each saved key must exist in the panel with an identical value.
            if (dicOrgNet2ALsByCsvAL.Count != dicNet2ALsByCsvAL.Count)
                return true;

            foreach (KeyValuePair<string, string> item in dicOrgNet2ALsByCsvAL)
            {
                if (!dicNet2ALsByCsvAL.ContainsKey(item.Key))
                    return true;

                // string.Equals is ordinal and case-sensitive, so "Main" and "main" count as a
                // change.
                if (!dicNet2ALsByCsvAL[item.Key].Equals(dicOrgNet2ALsByCsvAL[item.Key]))
                    return true;
            }

            return false;
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Each saved entry carries a single Net2 level with no '~'. An earlier "Staff|Main~Car
        /// park" is therefore saved back as "Staff|Main".
        /// </summary>
        public void WriteSettings()
        {
            if (this.MustBeConcealed || !m_activated)
                return;

            Dictionary<string, string> dicNet2ALsByCsvAL = m_panel.ValueMap; //return current selection
            List<string> lstSavedALsByCsvAL = new List<string>();
            m_logger.Debug("CsvALToSingleNet2ALCtrl() saving:");
            foreach (KeyValuePair<string, string> item in dicNet2ALsByCsvAL)
            {
                string entry = item.Key + "|" + item.Value;
                lstSavedALsByCsvAL.Add(entry);
                m_logger.Debug(entry);
            }
            // Replaces the whole list, so CSV levels that are absent from the panel's map drop out
            // of the settings.
            m_settings.CsvNet2CorrespondingAccessLevel = lstSavedALsByCsvAL;
        }
        //I_Controller end---
    }
}
