/*
 * Drives the manager's wizard in the same process and reaches its private fields and protected
 * handlers through reflection. The tests check what the CSV pages write to the settings store, and
 * in one test that the sync service imports a CSV file with those settings. Each test instance
 * calls Fresh, which resets the stand, creates the inbox folder, seeds departments, levels and a
 * field caption over SQL, and stores a password. Manager wraps one shown wizard. MapColumns walks
 * that wizard to a column page, opens a sample file and assigns every column, with Answering
 * closing each modal dialog from a timer. Values are read back through new settings objects after
 * the wizard is disposed, and a second Manager shows what a reload restores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AccessSync;
using App.Notifications;
using Net2Base.DAO;
using Net2CSVSyncServerMgr;
using Net2CSVSyncServerMgr.Controller;
using Net2CSVSyncServerMgr.DAOs;
using Net2CSVSyncServerMgr.Resources;
using Net2MgrBase.Controller;
using Xunit;

/// <summary>
/// The manager's CSV pages under Xvfb, driven through its own wizard, and the service importing
/// with what they saved.
/// </summary>
public class ManagerCsvTests
{
    /// <summary>
    /// Private instance members. Field adds Public to these flags, and Assign and the browse click
    /// use them to reach the protected OnEnter and OnClick declared on Control.
    /// </summary>
    private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// Eleven columns in the order MapColumns assigns them, 0 to 10. Bob is inactive (Active 0) and
    /// has no plate. Dates are day first, matching the en-GB culture entered for the Start column,
    /// so 01/02/2024 is expected back as 2024-02-01.
    /// </summary>
    private const string WithHeader = "EmpNo,First,Last,Dept,Level,Badge,Plate,Pin,Colour,Active,Start\n"
        + "E1,Ann,Lee,Sales Dept,Day staff,12345,AB12CD,1234,blue,1,01/02/2024\n"
        + "E2,Bob,Marsh,Lab,Visitors,67890,,5678,green,0,28/02/2024\n"
        + "E3,Cy,Tan,Lab,Visitors,24680,XY12Z,4321,red,1,15/03/2024\n";

    /// <summary>
    /// The same people with ';' as separator and no header row. Their keys are K1 to K3 rather than
    /// E1 to E3, so the import test can tell which mode produced the stored keys.
    /// </summary>
    private const string WithoutHeader = "K1;Ann;Lee;Sales Dept;Day staff;12345;AB12CD;1234;blue;1;01/02/2024\n"
        + "K2;Bob;Marsh;Lab;Visitors;67890;;5678;green;0;28/02/2024\n"
        + "K3;Cy;Tan;Lab;Visitors;24680;XY12Z;4321;red;1;15/03/2024\n";

    /// <summary>
    /// The folder the settings page points at and the service later reads. Sample files are written
    /// to its parent; only the import test's users.csv is written into it.
    /// </summary>
    private string inbox;

    static ManagerCsvTests()
    {
        // The manager's start answers the missing art lookup; the tests skip that start.
        MethodInfo answer = typeof(ControllerBase).GetMethod("AnswerMissingResource", BindingFlags.NonPublic | BindingFlags.Static);
        // The handler is bound by reflection because the method is non-public. If it is renamed,
        // GetMethod returns null, CreateDelegate throws, and every test in the class fails while
        // the type initialises.
        AppDomain.CurrentDomain.ResourceResolve += (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler), answer);
    }

    public ManagerCsvTests()
    {
        // xUnit builds a new instance for each test, so every test starts on a reset server and
        // settings store.
        Fresh();
    }

    /// <summary>
    /// A fresh server with departments, levels and a user-field caption, and a settings store that
    /// lets the manager connect at its start.
    /// </summary>
    private void Fresh()
    {
        // The inbox is created under the directory that Stand.Fresh returns.
        string dir = Stand.Fresh();
        inbox = Path.Combine(dir, "in");
        Directory.CreateDirectory(inbox);
        // These names match values in the samples' Dept and Level columns. Only 'Sales Dept' is
        // seeded as a department; 'Lab' is not.
        Sql("INSERT INTO Departments (DepartmentName) VALUES ('Sales Dept')");
        Sql("INSERT INTO AccessLevels (AccessLevelName) VALUES ('Day staff'), ('Visitors')");
        // Caption 'Colour' at index 1 is how MapColumns finds the field for column 8, which is
        // saved as Field1_100.
        Sql("INSERT INTO UserFieldNames (FieldIndex, FieldName) VALUES (1, 'Colour')");
        var settings = new ServerSettings();
        settings.SetSetting(Globals.SettingsStoreBase.PasswordKey, Globals.TextCodec.Encode("engineer", true));
        // This is saved before any Manager is constructed, because the manager reads the store
        // when it starts.
        settings.Save();
    }

    /// <summary>
    /// One shown wizard per using block. Tests read the store only after Dispose has closed the
    /// form, and every save is an explicit Press("Save").
    /// </summary>
    private sealed class Manager : IDisposable
    {
        public readonly MainNet2CSVSyncServerConfigFormCtrl Ctrl = new MainNet2CSVSyncServerConfigFormCtrl();

        public Manager()
        {
            // Showing the form and pumping messages lets the wizard's start finish before the test
            // touches any page.
            Ctrl.MainForm.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Returns the single controller of type T from the wizard's private list. Single throws if
        /// that page type is absent or present twice.
        /// </summary>
        public T Page<T>() => ((List<I_Controller>)Field(Ctrl, "m_controllers")).OfType<T>().Single();

        /// <summary>
        /// The settings page's private panel, typed so tests can call its setters directly, as the
        /// controls would.
        /// </summary>
        public CsvSettingsPanel CsvSettings => (CsvSettingsPanel)Field(Page<CsvSettingsCtrl>(), "m_panel");

        public void Press(string button)
        {
            // The button is matched by exact caption among the form's direct controls; zero
            // matches or duplicate captions throw.
            Ctrl.MainForm.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            Application.DoEvents();
        }

        public void Dispose()
        {
            Ctrl.MainForm.Close();
            Ctrl.MainForm.Dispose();
        }
    }

    private static object Field(object owner, string name)
    {
        // Walks up through the base types because GetField with these flags does not return
        // private fields declared on a base class. The most derived declaration wins. If no type
        // in the chain has the field, MissingFieldException names the runtime type.
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Hidden | BindingFlags.Public);
            if (field != null)
            {
                return field.GetValue(owner);
            }
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    private static string Sql(string sql)
    {
        // A new connection is opened and disposed for each query.
        using (var gateway = new Bridges.OemGateway())
        {
            gateway.Connect(1, "engineer", "localhost", 8025);
            DataSet data = gateway.RunQuery(sql);
            // Rows are joined with ';' and columns with '|', so two rows of two columns read
            // "a|b;c|d". A statement with no result table yields "". Values appear as their
            // ToString, which is why the import queries cast and format their columns.
            return data.Tables.Count == 0 ? "" : string.Join(";", data.Tables[0].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }
    }

    /// <summary>
    /// A new ServerSettings on every call, so the value comes from the saved store and not from any
    /// object the wizard holds. A missing key throws Globals.SettingNotFoundException, as the last
    /// header test expects.
    /// </summary>
    private static string Stored(string key) => new ServerSettings().GetSetting(key);

    /// <summary>
    /// Runs act while a timer answers the modal dialog of type T that it opens, inside the dialog's
    /// own loop, as a user would.
    /// </summary>
    private static void Answering<T>(Action<T> answer, Action act) where T : Form
    {
        // Records whether a dialog of type T ever appeared. The Assert after the using fails the
        // test if act returned without opening one.
        bool answered = false;
        // A Windows Forms timer ticks through the message loop on the UI thread. It therefore
        // fires inside the modal dialog's own loop while act is blocked waiting for the dialog.
        using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
        {
            timer.Tick += (sender, e) =>
            {
                // Only visible modal forms count, so a T that is built but not yet shown is
                // skipped. When T is Form, any modal form matches.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(d => d.Visible && d.Modal);
                if (dialog != null)
                {
                    // Stopped before answering, so ticks pumped while the answer runs cannot
                    // answer a second time.
                    timer.Stop();
                    answered = true;
                    try
                    {
                        answer(dialog);
                    }
                    finally
                    {
                        // An answer that left the dialog open would block the test.
                        dialog.Close();
                    }
                }
            };
            // The timer must start before act, because act does not return until the dialog
            // closes.
            timer.Start();
            act();
        }
        Assert.True(answered);
    }

    /// <summary>
    /// Only the dialog's direct controls are searched. Captions come from Lang wherever the dialog
    /// uses them, so they follow the UI language.
    /// </summary>
    private static void Click(Form dialog, string text) => dialog.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();

    /// <summary>
    /// The page's panel, cast to ISyncManager. Open and Assign reach its NameChanged delegate and
    /// its mapper through this.
    /// </summary>
    private static ISyncManager View(CsvBaseCtrl page) => (ISyncManager)Field(page, "m_panel");

    /// <summary>
    /// The sample file as the open-file dialog hands it to the page.
    /// </summary>
    private void Open(CsvBaseCtrl page, string name, string content)
    {
        // The file is written next to the inbox, not into it. The event's backing delegate is then
        // read from the panel and invoked with the path, as the page receives it from a chosen
        // file.
        string path = Path.Combine(Path.GetDirectoryName(inbox), name);
        File.WriteAllText(path, content);
        ((NameChangedHandler)Field(View(page), "NameChanged")).Invoke(View(page), path);
    }

    /// <summary>
    /// Picks a field in a column's combo box: entering the box lists the fields still free.
    /// </summary>
    private static void Assign(CsvBaseCtrl page, int column, Func<CsvNet2UserField, bool> field)
    {
        // ComboColumns pairs each combo box with its column index; Single throws if the index has
        // no combo box or more than one.
        var mapper = (ColumnMapper)Field(View(page), "_mapper");
        ComboBox combo = mapper.ComboColumns.Single(c => c.Value == column).Key;
        typeof(Control).GetMethod("OnEnter", Hidden).Invoke(combo, new object[] { EventArgs.Empty });
        // Setting SelectedItem after OnEnter has filled the list lets the combo box's own change
        // handling run. First throws if no listed field matches.
        combo.SelectedItem = combo.Items.Cast<CsvNet2UserField>().First(field);
    }

    /// <summary>
    /// Matches the same reference string that the saved relations hold on their right-hand side,
    /// such as "First|FirstName".
    /// </summary>
    private static Func<CsvNet2UserField, bool> Named(string reference) => f => f.Net2FieldReference == reference;

    /// <summary>
    /// What Describe gives for columns 0 to 10 after a reload, in the order MapColumns assigned
    /// them.
    /// </summary>
    private static readonly string[] Mapped = { "CsvNet2Key", "FirstName", "Surname", "CsvNet2Department", "CsvNet2AccessLevel", "CsvNet2Card",
        "CsvNet2LicencePlate", "CsvNet2PIN", "Field1_100", "Active", "ActivateDate" };

    private static string Describe(CsvNet2UserField field) =>
        new[] { typeof(CsvNet2UserField), typeof(CsvNet2BoolField), typeof(CsvNet2DateField) }.Contains(field.GetType()) ? field.Net2FieldReference : field.GetType().Name;

    private static List<string> Messages(CsvBaseCtrl page) =>
        ((Panel)Field(Field(View(page), "_mapper"), "panel")).Controls.OfType<AutoHeightLabel>().Select(l => l.Text).ToList();

    /// <summary>
    /// From the start: the CSV settings page (folder, header flag), then the column page of that
    /// kind with every sort of column assigned and its dialogs answered.
    /// </summary>
    private CsvBaseCtrl MapColumns(Manager manager, bool header, bool swappedBytes)
    {
        // The first Next leaves the start page for the CSV settings page. The second, after the
        // folder and header flag are set, lands on the column page for that mode.
        manager.Press("Next >");
        manager.CsvSettings.setCsvFolder(inbox);
        manager.CsvSettings.setCsvHasHeaderLine(header);
        manager.Press("Next >");
        // The header flag decides which column page is reached and which sample is opened:
        // sample.csv with a header, sample.txt without.
        CsvBaseCtrl page = header ? (CsvBaseCtrl)manager.Page<CsvWithHeaderCtrl>() : manager.Page<CsvWithoutHeaderCtrl>();
        Open(page, header ? "sample.csv" : "sample.txt", header ? WithHeader : WithoutHeader);

        // Columns are assigned in file order, so each field meets the column that holds its data.
        Assign(page, 0, f => f is CsvNet2Key);
        Assign(page, 1, Named("FirstName"));
        Assign(page, 2, Named("Surname"));
        Assign(page, 3, f => f is CsvNet2Department);
        Assign(page, 4, f => f is CsvNet2AccessLevel);
        // Choosing the card column opens CardTypeDialog. The swap flag chosen here ends up in the
        // stored card entry: "Badge,1,N,Y,N,N" when it is true, "5,1,N,N,N,N" when it is false.
        Answering<CardTypeDialog>(dialog =>
        {
            dialog.SetCardType(CardType.ProximityCard);
            dialog.SetExpectBytesSwapped(swappedBytes);
            Click(dialog, Lang.btnOk);
        }, () => Assign(page, 5, f => f is CsvNet2Card));
        Assign(page, 6, f => f is CsvNet2LicencePlate);
        Assign(page, 7, f => f is CsvNet2PIN);
        Assign(page, 8, f => f.Net2DisplayName == "Colour");
        // The Active column opens a confirmation, answered No.
        Answering<ConfirmDialog>(dialog => Click(dialog, Lang.no), () => Assign(page, 9, Named("Active")));
        // The date column asks for a culture. The entered en-GB is saved after the field
        // reference, as "Start|ActivateDate,en-GB".
        Answering<ValueEntryDialog>(dialog =>
        {
            dialog.SetValue("en-GB");
            Click(dialog, Lang.ok);
        }, () => Assign(page, 10, Named("ActivateDate")));

        // This passes only if every assignment and dialog answer was accepted.
        Assert.True(((I_Controller)page).IsValid());
        return page;
    }

    [Fact]
    public void CsvSettingsPageSavesAShareOrAFolderWithTheHeaderFlagAndCommentChar()
    {
        using (var manager = new Manager())
        {
            // The first Next shows the CSV settings page.
            manager.Press("Next >");
            CsvSettingsPanel panel = manager.CsvSettings;
            Assert.True(panel.Visible);
            // A UNC path turns the credentials group on.
            panel.setCsvFolder(@"\\127.0.0.1\share");
            Assert.True(((GroupBox)Field(panel, "gbCredentials")).Enabled);
            panel.setUserName("svc");
            panel.setPassword("pa$$");
            panel.setDomain("CORP");
            panel.setSyncIntervalSec(120);
            panel.setCsvHasHeaderLine(true);
            panel.setCommentChar('!');
            manager.Press("Save");
            // The password is stored encoded, so it is decoded before the compare. Flags and
            // numbers are stored as text, such as "True" and "120".
            Assert.Equal(new[] { "True", @"\\127.0.0.1\share", "svc", "pa$$", "CORP", "120", "True", "!" },
                new[] { "use_remote_folder", "remote_csv_folder", "remote_user_name", "remote_user_password", "remote_domain", "check_csv_file_interval", "csv_has_header_line", "csv_comment_char" }
                .Select(k => k == "remote_user_password" ? Globals.TextCodec.Decode(Stored(k)) : Stored(k)));

            // A local folder from the folder dialog.
            Answering<Form>(dialog =>
            {
                // The browse button is clicked by raising its OnClick. The modal folder dialog is
                // matched as any Form, and the child captioned Personal under the tree's first
                // root is chosen; the asserts compare that with the Personal special folder.
                var tree = dialog.Controls.OfType<TreeView>().Single();
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Personal");
                Click(dialog, "OK");
            }, () => typeof(Control).GetMethod("OnClick", Hidden).Invoke(Field(panel, "pbBrowse"), new object[] { EventArgs.Empty }));
            // A local folder turns the credentials group off.
            Assert.False(((GroupBox)Field(panel, "gbCredentials")).Enabled);
            // '\0' is saved and read back unchanged by the next manager.
            panel.setCommentChar('\0');
            manager.Press("Save");
        }
        // The second save turns the remote flag off and stores the local folder, while the remote
        // path from the first save stays.
        Assert.Equal("False", Stored("use_remote_folder"));
        string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        Assert.Equal(home, Stored("local_csv_folder"));
        Assert.Equal(@"\\127.0.0.1\share", Stored("remote_csv_folder"));

        using (var manager = new Manager())
        {
            // A new manager shows the local folder, the '\0' comment char and the header flag as
            // they were saved.
            Assert.Equal(home, manager.CsvSettings.CsvFolder());
            Assert.Equal('\0', manager.CsvSettings.getCommentChar());
            Assert.True(manager.CsvSettings.CsvHasHeaderLine());
        }
    }

    [Fact]
    public void WithHeaderPageMapsColumnsByNameChecksTheirContentAndReloadsAsSaved()
    {
        using (var manager = new Manager())
        {
            // Header mode with swapped bytes, which yields the Y in the card entry checked below.
            CsvBaseCtrl page = MapColumns(manager, true, true);
            manager.Press("Save");
            // The separator is found and the rows preview under their header.
            var preview = ((FlowLayoutPanel)Field(View(page), "_tlFieldMappingsPanel")).Controls.Cast<Control>().ToList();
            // The first preview row's first control shows the header name of column 0. The second
            // row's list box holds column 1's values.
            Assert.Equal(new[] { "EmpNo", "Ann|Bob|Cy" }, new[] { preview[0].Controls[0].Text, string.Join("|", preview[1].Controls.OfType<ListBox>().Single().Items.Cast<string>()) });

            // Bad content is reported and makes the page invalid until the column is mapped again.
            Assign(page, 2, Named("AlarmUser"));
            // AlarmUser needs true/false values, and the Last column holds names. The message is
            // formatted with the field and the header name, and the page stays invalid until the
            // column is set back to Surname.
            Assert.False(((I_Controller)page).IsValid());
            Assert.Contains(string.Format(Lang.mustContainBooleanValues, "AlarmUser", "Last"), Messages(page));
            Assign(page, 2, Named("Surname"));
            Assert.True(((I_Controller)page).IsValid());
        }
        // Saved as the first manager closed. The key column is stored by header name with suffix
        // _0; cards give Badge type 1 with bytes swapped and Plate type 7.
        Assert.Equal(",", Stored("csv_separator_char"));
        Assert.Equal("EmpNo", Stored("key_column_name_0"));
        Assert.Equal("Dept|Level", Stored("department_column_name") + "|" + Stored("access_level_column_name"));
        Assert.Equal("Badge,1,N,Y,N,N|Plate,7,N,N,N,N", Stored("card_type_column_name_0") + "|" + Stored("card_type_column_name_1"));
        // Key, department, level and card columns are stored under their own keys above and do not
        // appear in this relation list.
        var fields = new SyncSettings().getFieldNameCsvColNameRelation();
        Assert.Equal(new[] { "First|FirstName", "Last|Surname", "Colour|Field1_100", "Pin|PIN", "Start|ActivateDate,en-GB", "Active|Active" }, fields);

        // The next start shows the page as saved, and saving it again changes nothing.
        using (var manager = new Manager())
        {
            manager.Press("Next >");
            manager.Press("Next >");
            var mapper = (ColumnMapper)Field(View(manager.Page<CsvWithHeaderCtrl>()), "_mapper");
            Assert.Equal(Mapped, mapper.ComboColumns.OrderBy(c => c.Value).Select(c => Describe((CsvNet2UserField)c.Key.SelectedItem)));
            // A reload that restores the saved state counts as unchanged, so saving it again
            // writes nothing new.
            Assert.False(manager.Page<CsvWithHeaderCtrl>().IsChanged());
        }
    }

    [Fact]
    public void WithoutHeaderPageMapsColumnsByIndexAndReloadsAsSaved()
    {
        using (var manager = new Manager())
        {
            CsvBaseCtrl page = MapColumns(manager, false, false);
            manager.Press("Save");
            var preview = ((FlowLayoutPanel)Field(View(page), "_tlFieldMappingsPanel")).Controls.Cast<Control>().ToList();
            // One preview row per column: eleven columns.
            Assert.Equal(11, preview.Count);
            // Column 2 holds the surnames.
            Assert.Equal("Lee|Marsh|Tan", string.Join("|", preview[2].Controls.OfType<ListBox>().Single().Items.Cast<string>()));
        }
        // Without a header, columns are stored by index from 0. The separator ';' was detected,
        // and all 11 columns count as defined.
        Assert.Equal(new[] { ";", "False", "0", "3", "4", "11", "5,1,N,N,N,N", "6,7,N,N,N,N" },
            new[] { "csv_separator_char", "csv_has_header_line", "key_column_index_0", "department_column_index", "access_level_column_index",
                "num_csv_columns_defined", "card_type_column_index_0", "card_type_column_index_1" }.Select(Stored));
        Assert.Equal(new[] { "1|FirstName", "2|Surname", "8|Field1_100", "7|PIN", "10|ActivateDate,en-GB", "9|Active" },
            new SyncSettings().getFieldNameCsvColIdxRelation());

        using (var manager = new Manager())
        {
            manager.Press("Next >");
            manager.Press("Next >");
            var mapper = (ColumnMapper)Field(View(manager.Page<CsvWithoutHeaderCtrl>()), "_mapper");
            Assert.Equal(Mapped, mapper.ComboColumns.OrderBy(c => c.Value).Select(c => Describe((CsvNet2UserField)c.Key.SelectedItem)));
            Assert.False(manager.Page<CsvWithoutHeaderCtrl>().IsChanged());
        }
    }

    [Fact]
    public void TheServiceImportsTheCsvWithTheSettingsTheManagerSavedInBothModes()
    {
        // Header mode runs first, then no-header mode, each through the same steps.
        foreach (bool header in new[] { true, false })
        {
            if (!header)
            {
                // The second pass resets the server and store, because the first pass imported
                // users.
                Fresh();
            }
            using (var manager = new Manager())
            {
                MapColumns(manager, header, false);
                // On through the licence page, which picks the access-level mapping page.
                manager.Press("Next >");
                manager.Press("Next >");
                manager.Press("Save");
            }
            // The store is marked valid only after the whole wizard, mapping pages included, has
            // been saved.
            Assert.Equal("True", Stored("settings_valid"));
            // Saved straight after the next start, the store stays valid.
            using (var manager = new Manager())
            {
                manager.Press("Save");
            }
            Assert.Equal("True", Stored("settings_valid"));

            // Only this file is placed in the inbox; the sample sits in its parent.
            File.WriteAllText(Path.Combine(inbox, "users.csv"), header ? WithHeader : WithoutHeader);
            var logic = new SyncLogic();
            Assert.True(logic.Start());
            logic.Stop();
            // Distinguishes the two modes' key values, E1 against K1.
            string key = header ? "E" : "K";
            // Bob is not active, and the service's default for such users is not to create them.
            Assert.Equal($"Ann|Lee|{key}1|blue|1234|2024-02-01|1|Day staff|Sales Dept;Cy|Tan|{key}3|red|4321|2024-03-15|1|Visitors|Lab",
                Sql("SELECT FirstName, Surname, Field5_50, Field1_100, PIN, date(ActivationDate), CAST(Active AS INT), AccessLevel, Department FROM UsersView ORDER BY FirstName"));
            // Ann has UserID 1 and Cy has UserID 2. Card numbers come back as type 1 and plates as
            // type 7, sorted as text on the first column. Bob's card and Bob himself are absent.
            Assert.Equal("12345|1|1;24680|1|2;AB12CD|7|1;XY12Z|7|2",
                Sql("SELECT CAST(CardNumber AS TEXT), CardTypeID, UserID FROM Cards UNION ALL SELECT Registration, 7, UserID FROM VehicleRegistrations ORDER BY 1"));
        }

        // Without its sample file the column page is not valid, nor is the store saved at once.
        File.Delete(Path.Combine(Path.GetDirectoryName(inbox), "sample.txt"));
        using (var manager = new Manager())
        {
            manager.Press("Save");
        }
        Assert.Equal("False", Stored("settings_valid"));
    }

    [Fact]
    public void SaveBeforeASampleFileKeepsTheStoreWholeAndUnsetTextsEmpty()
    {
        using (var manager = new Manager())
        {
            manager.Press("Next >");
            CsvSettingsPanel panel = manager.CsvSettings;
            // Unset texts on the settings page start empty.
            Assert.Equal(new[] { "", "", "", "" }, new[] { "tbUrnPath", "tbUser", "tbPassword", "tbDomain" }.Select(f => ((Control)Field(panel, f)).Text));
            panel.setCsvFolder(@"\\127.0.0.1\share");
            manager.Press("Next >");
            manager.Press("Save");
        }
        var store = new SyncSettings();
        // Unset credentials come back as empty strings from both the SyncSettings getters and the
        // raw store.
        Assert.Equal(new[] { "", "", "" }, new[] { store.getCsvUserName(), store.getNetworkFileDomain(), store.getCsvPassword() });
        Assert.Equal(new[] { "", "" }, new[] { "remote_user_name", "remote_domain" }.Select(Stored));
        // No separator is found before a sample file, and none is stored.
        Assert.Throws<Globals.SettingNotFoundException>(() => Stored("csv_separator_char"));
    }

    /// <summary>
    /// The page accepts what the service keeps apart and refuses what it cannot match: the values
    /// of several key columns stay apart ("ab"+"c" is not "a"+"bc"), and a header whose case changed
    /// no longer holds the saved name column.
    /// </summary>
    [Fact]
    public void WithHeaderPageJudgesKeysAndColumnNamesAsTheServiceReadsThem()
    {
        using (var manager = new Manager())
        {
            manager.Press("Next >");
            manager.CsvSettings.setCsvFolder(inbox);
            manager.CsvSettings.setCsvHasHeaderLine(true);
            manager.Press("Next >");
            CsvBaseCtrl page = manager.Page<CsvWithHeaderCtrl>();
            // Rows "ab,c" and "a,bc" would give the same key if the two key columns were joined
            // without a separator; the page still accepts them.
            Open(page, "keys.csv", "A,B,First\nab,c,Ann\nx,y,Cy\na,bc,Bob\n");
            Assign(page, 0, f => f is CsvNet2Key);
            // A second key field can be chosen in another column.
            Assign(page, 1, f => f is CsvNet2Key);
            Assign(page, 2, Named("FirstName"));
            Assert.True(((I_Controller)page).IsValid());
            manager.Press("Save");
        }
        // Only the header's case changes, 'FIRST' for 'First', and the saved name column no longer
        // matches it.
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(inbox), "keys.csv"), "A,B,FIRST\nab,c,Ann\n");
        using (var manager = new Manager())
        {
            manager.Press("Next >");
            manager.Press("Next >");
            Assert.False(manager.Page<CsvWithHeaderCtrl>().IsValid());
        }
    }
}
