/*
 * Tests the manager's other pages. Most tests build a single page controller on a bare Form with a
 * SyncSettings and a ToolTip, then call Init, supply name lists and call Activate. They drive the
 * page's private controls through reflection, then call WriteSettings and Save on the settings.
 * Results are read back through a new ServerSettings or the mailer, so each check sees what the
 * service reads. Tests that need the whole wizard show it with ShownWizard, press its Save button
 * and close its form. Every test starts with Stand.Fresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AccessSync;
using App.Notifications;
using Globals;
using Net2CSVSyncServerMgr;
using Net2CSVSyncServerMgr.Controller;
using Net2CSVSyncServerMgr.Resources;
using Net2MgrBase.Controller;
using Xunit;

/// <summary>The mapping, special settings, licence, mail, report, service and log pages: what each saves, read back by the service.</summary>
public class ManagerPageTests
{
    /// <summary>
    /// A name with several words and spaces, which must appear whole on the left of the saved
    /// translation entries.
    /// </summary>
    private const string LongName = "Contractors with weekend access";

    /// <summary>
    /// Each test class adds its own handler, so the same method can be registered twice when both
    /// classes run in one process.
    /// </summary>
    static ManagerPageTests()
    {
        // The manager's start answers the missing art lookup; the tests skip that start.
        MethodInfo answer = typeof(ControllerBase).GetMethod("AnswerMissingResource", BindingFlags.NonPublic | BindingFlags.Static);
        AppDomain.CurrentDomain.ResourceResolve += (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler), answer);
    }

    private static T Field<T>(object owner, string name)
    {
        // Walks up the base types because private fields declared on a base class are not returned
        // for the derived type. A wrong T throws InvalidCastException at the cast.
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                return (T)field.GetValue(owner);
            }
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    private static IEnumerable<Control> All(Control parent)
    {
        // Depth first: each control comes before its descendants, and the recursion runs lazily as
        // the sequence is read.
        return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }

    /// <summary>Raises a protected event method (OnEnter, OnClick), as the user's focus or click does.</summary>
    private static void Raise(Control control, string method)
    {
        // Invoke wraps any exception thrown by the handler in a TargetInvocationException.
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    /// <summary>Enters a row's dropdown, which loads the full list, and picks an entry.</summary>
    private static void Pick(Control row, string value)
    {
        // The row must hold exactly one combo box. Entering it first loads the full list, so the
        // value can then be selected.
        ComboBox combo = All(row).OfType<ComboBox>().Single();
        Raise(combo, "OnEnter");
        combo.SelectedItem = value;
    }

    /// <summary>Runs the action and closes each message box it shows, returning their captions.</summary>
    private static List<string> Answering(Action action)
    {
        // Captions are kept in the order the boxes were closed. The list is empty if no modal form
        // appeared; callers compare it to show which message box the action raised.
        var captions = new List<string>();
        // A Windows Forms timer, so it ticks inside the message box's modal loop while the action
        // waits on it.
        using (var timer = new Timer { Interval = 200 })
        {
            timer.Tick += (sender, e) =>
            {
                // Copied with ToList before closing, because closing changes Application.OpenForms
                // during the loop. Every modal form open at a tick is closed.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    captions.Add(box.Text);
                    box.Close();
                }
            };
            timer.Start();
            action();
        }
        return captions;
    }

    private static MainNet2CSVSyncServerConfigFormCtrl ShownWizard()
    {
        // Showing the form and pumping messages lets the wizard's start finish. Callers close
        // MainForm themselves.
        var wizard = new MainNet2CSVSyncServerConfigFormCtrl();
        wizard.MainForm.Show();
        Application.DoEvents();
        return wizard;
    }

    private static List<I_Controller> Pages(MainNet2CSVSyncServerConfigFormCtrl wizard)
    {
        return Field<List<I_Controller>>(wizard, "m_controllers");
    }

    private static void Save(MainNet2CSVSyncServerConfigFormCtrl wizard)
    {
        // No messages are pumped after the click; the asserts read the store straight away.
        wizard.MainForm.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
    }

    [Fact]
    public void DepartmentMappingSavesFullCsvNamesAndNoEntryForUseTheCsvDepartment()
    {
        Stand.Fresh();
        var settings = new SyncSettings();
        var page = new CsvDepToNet2DepCtrl(new Form(), settings, new ToolTip());
        page.Init();
        // The first server entry, Lang.useCsvDep, is the choice that keeps a CSV department's own
        // name.
        page.AllNet2DepNames = new List<string> { Lang.useCsvDep, "Operations", "Sales" };
        page.AllCsvDepNames = new List<string> { "Research and Development East Wing", "Hr", "Sales" };
        page.Activate();
        List<ChoiceRow> rows = All(Field<CsvDepPanel>(page, "m_panel")).OfType<ChoiceRow>().ToList();
        Pick(rows[0], "Operations");
        // Clearing a choice leaves the row with none.
        rows[1].SelectedValue = null;
        // WriteSettings copies the page into the settings object, and Save then persists it.
        page.WriteSettings();
        settings.Save();

        // Hr keeps its CSV name; Sales, a server department already, maps to itself.
        Assert.Equal(new[] { "Research and Development East Wing|Operations", "Sales|Sales" }, new ServerSettings().DepartmentTranslationList);
    }

    [Fact]
    public void SingleAccessLevelMappingSavesOneLevelPerPickedCsvLevel()
    {
        Stand.Fresh();
        var settings = new SyncSettings();
        var page = new CsvALToSingleNet2ALCtrl(new Form(), settings, new ToolTip());
        page.Init();
        page.AllNet2ALNames = new List<string> { "All hours", "Lab", "Working hours" };
        page.AllCsvALNames = new List<string> { LongName, "Guest", "Staff" };
        page.Activate();
        List<ChoiceRow> rows = All(Field<CsvAlMappingPanel>(page, "m_panel")).OfType<ChoiceRow>().ToList();
        Pick(rows[0], "Lab");
        Pick(rows[1], "Working hours");
        page.WriteSettings();
        settings.Save();

        // Staff, left unpicked, keeps its CSV name in the service.
        Assert.Equal(new[] { LongName + "|Lab", "Guest|Working hours" }, new ServerSettings().AccessLevelTranslationList);
    }

    [Fact]
    public void MultipleAccessLevelMappingIsValidOnlyWhenEachRowHasALevelAndSavesThemJoined()
    {
        Stand.Fresh();
        var settings = new SyncSettings();
        var page = new CsvALToMultipleNet2ALsCtrl(new Form(), settings, new ToolTip());
        bool valid = true;
        // Holds the last value the page raised, starting true, so the first Assert shows that
        // Activate raised false.
        page.OnValidityChanged += (sender, value) => valid = value;
        page.Init();
        page.AllNet2ALNames = new List<string> { Lang.pleaseSelect, "All hours", "Lab", "Working hours" };
        page.AllCsvALNames = new List<string> { LongName, "Guest" };
        page.Activate();
        List<AccessLevelRow> rows = All(Field<AccessLevelEditor>(page, "m_panel")).OfType<AccessLevelRow>().ToList();
        // Picks a level in the row's list, then presses that row's add button.
        Action<AccessLevelRow, string> add = (row, level) => { Pick(row, level); Raise(Field<Button>(row, "btnAdd"), "OnClick"); };
        Assert.False(valid);

        add(rows[0], "Lab");
        add(rows[0], "All hours");
        add(rows[0], "Working hours");
        // With every level mapped, the row's list offers none of them again.
        ComboBox levels = All(rows[0]).OfType<ComboBox>().Single();
        Raise(levels, "OnEnter");
        // With all three levels added, only the placeholder is left to pick.
        Assert.Equal(new[] { Lang.pleaseSelect }, levels.Items.Cast<string>());
        // Row 1 has no level yet, so the page is invalid.
        Assert.False(page.IsValid());
        add(rows[1], "Lab");
        // Row 1's first level makes every row complete, and the page raises true.
        Assert.True(valid);
        add(rows[1], "Working hours");
        // Removes Lab from row 1 through the button beside its label. Working hours remains, so
        // the page stays valid.
        Raise(All(rows[1]).OfType<Label>().Single(l => l.Text == "Lab").Parent.Controls.OfType<NoFocusButton>().Single(), "OnClick");
        Assert.True(page.IsValid());
        page.WriteSettings();
        settings.Save();

        // A row's levels are joined with '~' in the order they were added.
        Assert.Equal(new[] { LongName + "|Lab~All hours~Working hours", "Guest|Working hours" }, new ServerSettings().AccessLevelTranslationList);
    }

    [Fact]
    public void TheLicenceTypePicksTheSingleOrTheMultipleMappingPageAndTheServiceKeepsToTheKindsItSupports()
    {
        Stand.Fresh();
        // Stored sign-in, so the shown wizard connects and hands the server's levels on.
        var stored = new SyncSettings();
        // A stored sign-in, so the wizard connects at its start and the first page is valid.
        stored.SetSetting(SettingsStoreBase.PasswordKey, TextCodec.Encode("engineer", true));
        stored.Save();
        MainNet2CSVSyncServerConfigFormCtrl wizard = ShownWizard();
        List<I_Controller> pages = Pages(wizard);
        Assert.True(pages[0].IsValid());
        I_Controller single = pages.OfType<CsvALToSingleNet2ALCtrl>().Single();
        I_Controller multiple = pages.OfType<CsvALToMultipleNet2ALsCtrl>().Single();
        ComboBox kind = Field<ComboBox>(Field<LicencePanel>(pages.OfType<CsvLicenceCtrl<SyncSettings>>().Single(), "m_panel"), "cmbKind");
        // As after a CSV column page with an access level column.
        typeof(MainNet2CSVSyncServerConfigFormCtrl).GetField("m_alsAssigned", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wizard, true);

        // Index 1 shows the multiple page and index 0 the single page. The index is set back to 1
        // before saving.
        kind.SelectedIndex = 1;
        Assert.True(single.MustBeConcealed);
        Assert.False(multiple.MustBeConcealed);
        kind.SelectedIndex = 0;
        Assert.False(single.MustBeConcealed);
        Assert.True(multiple.MustBeConcealed);
        kind.SelectedIndex = 1;
        Save(wizard);
        wizard.MainForm.Close();

        // Stored as picked, but unlicensed the service does not merge.
        Assert.Equal("3", new ServerSettings().GetSetting(SettingsStoreBase.LicenceTypeKey));
        Assert.Equal(ListItemType.Users, new ServerSettings().F());
    }

    [Fact]
    public void SpecialSettingsAreKeptUntilThePageIsShownThenSavedAsTheServiceReadsThem()
    {
        Stand.Fresh();
        var settings = new SyncSettings();
        // Defaults set before the page exists.
        settings.setDefaultDepartment("Sales");
        settings.setDefaultAccessLevel("Lab");
        var page = new SpecialSettingsCtrl(new Form(), settings, new ToolTip());
        page.Init();
        page.SetDepartments(new List<string> { "Barred", "Sales", "Stores" });
        page.SetAccessLevels(new List<string> { "All hours", "Lab" });
        // Supplying the lists alone does not mark the page changed.
        Assert.False(page.IsChanged());

        // Both sections must be shown before Activate, so the panel holds the department and level
        // controls.
        page.ShowDepartments = true;
        page.ShowAccessLevels = true;
        page.Activate();
        AccessLevelPanel panel = Field<AccessLevelPanel>(page, "m_panel");
        panel.SelectBarDisabled(true);
        panel.SetBarredUserDepartment("Barred");
        panel.SelectBarNotPresent(true);
        panel.SetBarredRemovedDepartment("Stores");
        panel.SetSyncOnceChecked(true);
        panel.SetTempAccessChecked(true);
        panel.SetLicencePlateSharing(true);
        panel.SelectAlarmUser(true);
        panel.SetMaxUsersToRemove(25);
        // Only the access-level default changes on the page; the department default stays 'Sales'
        // from the settings.
        panel.SetDefaultAccessLevel("All hours");
        Assert.True(page.IsChanged());
        page.WriteSettings();
        settings.Save();

        var service = new ServerSettings();
        // Barring disabled users is read as Severity.Warning, and barring absent users as
        // ToggleState.Enabled.
        Assert.Equal(Severity.Warning, service.DisabledUsersAction);
        Assert.Equal("Barred", service.BarredDisabledUsersDepartment);
        Assert.Equal(ToggleState.Enabled, service.RemovedUsersAction);
        Assert.Equal("Stores", service.BarredRemovedUsersDepartment);
        // Temporary access and access levels set once exclude each other.
        Assert.True(service.IgnoreTempAccessLevels);
        Assert.False(service.IgnoreAccessLevels);
        Assert.True(service.AllowLicencePlateSharing);
        Assert.True(service.AlarmUserDefault);
        // Only the alarm-user default was selected; anti-passback stays false.
        Assert.False(service.AntiPassbackUserDefault);
        Assert.Equal(25, service.MaxUsersToRemove);
        Assert.Equal("Sales", service.DepartmentDefaultName);
        Assert.Equal("All hours", service.AccessLevelDefaultName);
    }

    [Fact]
    public void TheLicencePageSaysUnlicensedAndValidateAndExportDoTheirWorkWithoutALicence()
    {
        string dir = Stand.Fresh();
        var page = new CsvLicenceCtrl<SyncSettings>(new Form(), new SyncSettings(), new LicenceCheck(), new ToolTip());
        page.Init();
        LicencePanel panel = Field<LicencePanel>(page, "m_panel");
        // A fresh stand shows the unlicensed text on the state label.
        Assert.Equal(Lang.notLicenced, Field<Label>(panel, "lblState").Text);

        // Validate without a licence shows one box, with the warning caption.
        Assert.Equal(new[] { Lang.mbWarningMessage }, Answering(() => Raise(Field<Button>(panel, "btnValidate"), "OnClick")));
        // Validate stores the licence type where the service reads it.
        Assert.Equal(ListItemType.Departments, new ServerSettings().F());

        string export = Path.Combine(dir, "export.lic");
        // The panel's private delegate for licence export is invoked with a path. It shows an
        // error box and writes no file.
        Assert.Equal(new[] { Lang.mbErrorMessage }, Answering(() => Field<MessageHandler>(panel, "OnWriteLicenceFile")(export)));
        Assert.False(File.Exists(export));
    }

    [Fact]
    public void MailOffHidesTheReportPageAndBothPagesSaveWhatTheServiceAndMailerRead()
    {
        Stand.Fresh();
        MainNet2CSVSyncServerConfigFormCtrl wizard = ShownWizard();
        List<I_Controller> pages = Pages(wizard);
        MailSettingsCtrl mail = pages.OfType<MailSettingsCtrl>().Single();
        ReportSelectionCtrl reports = pages.OfType<ReportSelectionCtrl>().Single();
        // Mail starts off, so the report page is hidden.
        Assert.True(reports.MustBeConcealed);

        Field<CheckBox>(mail, "m_enabled").Checked = true;
        Assert.False(reports.MustBeConcealed);
        Field<TextBox>(mail, "m_host").Text = "127.0.0.1";
        Field<TextBox>(mail, "m_to").Text = "a@localhost;b@localhost";
        Field<TextBox>(mail, "m_password").Text = "secret";
        // Only warnings are unchecked; the error report keeps its checked state, as the reads
        // below show.
        Field<CheckBox>(reports, "m_warnings").Checked = false;
        Field<CheckBox>(reports, "m_everyChange").Checked = true;
        Field<NumericUpDown>(reports, "m_hour").Value = 7;
        Save(wizard);
        // Unchecking after the save changes only the page: the report page hides again, but the
        // mailer still reads mail as enabled.
        Field<CheckBox>(mail, "m_enabled").Checked = false;
        Assert.True(reports.MustBeConcealed);
        wizard.MainForm.Close();

        var mailer = new App.Mailing.Bp();
        Assert.True(mailer.IsMailEnabled());
        Assert.Equal("127.0.0.1", mailer.GetMailHost());
        Assert.Equal("a@localhost;b@localhost", mailer.GetMailTo());
        Assert.Equal("secret", mailer.GetMailPassword());
        var service = new ServerSettings();
        Assert.False(service.SendWarningReport);
        Assert.True(service.SendErrorReport);
        Assert.True(service.SendActivityReport);
        Assert.Equal(7, service.MailReportHour);
    }

    [Fact]
    public void TheServicePageStartsAndStopsTheServiceAndTheLogPageSavesTheMailLogFlag()
    {
        // The fresh stand is given valid settings before the wizard is shown.
        ServiceStartTests.ValidSettings(Stand.Fresh());
        MainNet2CSVSyncServerConfigFormCtrl wizard = ShownWizard();
        List<I_Controller> pages = Pages(wizard);
        ServiceCtrl service = pages.OfType<ServiceCtrl>().Single();
        service.Activate();
        // Clicks the panel button with the given caption, then returns the state label's text.
        Func<string, string> press = text =>
        {
            Raise(All(Field<Panel>(service, "m_panel")).OfType<Button>().Single(b => b.Text == text), "OnClick");
            return Field<Label>(service, "m_state").Text;
        };
        Assert.Equal("Running", press("Start"));
        Assert.Equal("Stopped", press("Stop"));

        // Saved through the wizard's Save, then read back below as the mailer's log level.
        Field<CheckBox>(pages.OfType<LogCtrl>().Single(), "m_verboseMailLog").Checked = true;
        Save(wizard);
        wizard.MainForm.Close();

        Assert.Equal(4096, new App.Mailing.Bp().GetLogLevel());
    }
}
