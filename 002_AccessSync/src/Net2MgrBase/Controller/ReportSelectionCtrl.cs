/*
 * Edits the report-mail settings held in ServerSettings: four flags choosing which kinds of
 * message the report holds, and the hour and minute it is sent at. Values move between these
 * controls and the ServerSettings properties through the PageCtrl load-and-store cycle.
 */
using System.Windows.Forms;
using App.Notifications;
using Net2CSVSyncServerMgr.Resources;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// Which messages the service's daily report mail holds and when it is sent, in the settings
    /// the service reads for its report log.
    /// </summary>
    public class ReportSelectionCtrl : PageCtrl
    {
        private readonly ServerSettings m_settings;
        private readonly CheckBox m_activities;
        private readonly CheckBox m_warnings;
        private readonly CheckBox m_errors;
        private readonly CheckBox m_everyChange;
        private readonly NumericUpDown m_hour;
        private readonly NumericUpDown m_minute;

        public ReportSelectionCtrl(Form baseForm, ServerSettings settings, ToolTip tooltip)
            : base(baseForm, settings, Lang.lblHdrReportSelectionPanel)
        {
            m_settings = settings;
            AddRow(null, new Label { Text = Lang.gbxReports, AutoSize = true });
            m_activities = AddRow(null, new CheckBox { Text = Lang.lblActivities, AutoSize = true });
            m_warnings = AddRow(null, new CheckBox { Text = Lang.lblWarnings, AutoSize = true });
            m_errors = AddRow(null, new CheckBox { Text = Lang.lblErrors, AutoSize = true });
            m_everyChange = AddRow(null, new CheckBox { Text = Lang.lblEveryChange, AutoSize = true });
            AddRow(null, new Label { Text = Lang.gbxDailyRepportage, AutoSize = true });
            m_hour = AddRow(Lang.lblSendAt, Number(0, 23));
            // The minute spinner sits on its own row below the hour, with ":" as its caption.
            m_minute = AddRow(":", Number(0, 59));
            foreach (Control box in new Control[] { m_activities, m_warnings, m_errors, m_everyChange })
            {
                tooltip.SetToolTip(box, Lang.tt_reportTypes);
            }
        }

        protected override void LoadSettings()
        {
            // The box captioned lblActivities holds MailOnAnyModification and the one captioned
            // lblEveryChange holds SendActivityReport. LoadSettings and StoreSettings use the same
            // pairing, so a round trip keeps each flag.
            m_activities.Checked = m_settings.MailOnAnyModification;
            m_warnings.Checked = m_settings.SendWarningReport;
            m_errors.Checked = m_settings.SendErrorReport;
            m_everyChange.Checked = m_settings.SendActivityReport;
            // The service hands these two to ImportLog.Initialize(hour, minute).
            m_hour.Value = m_settings.MailReportHour % 24;
            m_minute.Value = m_settings.MailReportMinute % 60;
        }

        protected override void StoreSettings()
        {
            m_settings.MailOnAnyModification = m_activities.Checked;
            m_settings.SendWarningReport = m_warnings.Checked;
            m_settings.SendErrorReport = m_errors.Checked;
            m_settings.SendActivityReport = m_everyChange.Checked;
            m_settings.MailReportHour = (int)m_hour.Value;
            m_settings.MailReportMinute = (int)m_minute.Value;
        }
    }
}
