/*
 * Drives the CSV sync manager's configuration wizard in process. Each test builds a Manager, which
 * creates the main form controller and shows its form. The test then works the form by finding
 * controls in the tree and clicking buttons, and reaches private fields by reflection to get the
 * page list, the panels and the mapping rows. Each test calls Stand.Fresh before building a
 * Manager, and the settings store written by Save is read back through ServerSettings. The Next
 * and Back click counts below land on particular pages only while the wizard keeps its page order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AccessSync;
using Net2Base.DAO;
using Net2CSVSyncServerMgr;
using Net2CSVSyncServerMgr.Controller;
using Net2CSVSyncServerMgr.Resources;
using Net2MgrBase.Controller;
using Xunit;

/// <summary>The manager's start, connection page and save, through its own wizard under Xvfb.</summary>
public class ManagerStartTests
{
    /// <summary>
    /// Runs once, before the first test in the class. CreateDelegate binds the private static
    /// method only if its signature matches ResolveEventHandler, taking object and ResolveEventArgs
    /// and returning Assembly. Otherwise it throws and no test here can start. The handler stays on
    /// the AppDomain for the rest of the run.
    /// </summary>
    static ManagerStartTests()
    {
        // The manager's start answers the missing art lookup; the tests skip that start.
        MethodInfo answer = typeof(ControllerBase).GetMethod("AnswerMissingResource", BindingFlags.NonPublic | BindingFlags.Static);
        AppDomain.CurrentDomain.ResourceResolve += (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler), answer);
    }

    /// <summary>
    /// Owns one main form for a test. The constructor shows it, the properties reach into the
    /// controller's private page list and the connection page's panel, and Dispose closes and
    /// disposes the form, so each using block gets its own wizard.
    /// </summary>
    private sealed class Manager : IDisposable
    {
        public readonly MainNet2CSVSyncServerConfigFormCtrl Ctrl = new MainNet2CSVSyncServerConfigFormCtrl();
        public Form Form => Ctrl.MainForm;

        public Manager()
        {
            // DoEvents drains the window messages queued by Show, so the controls are laid out
            // before any test reads them.
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// The field is looked up on this exact closed generic base type, so this works only while
        /// the controller derives from MainConfigFormCtrl with these two type arguments. The cast
        /// returns the controller's own list, in wizard order.
        /// </summary>
        public List<I_Controller> Pages => (List<I_Controller>)typeof(MainConfigFormCtrl<SyncSettings, LookupDataProvider>)
            .GetField("m_controllers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ctrl);

        /// <summary>
        /// The first page is taken as the connection page. It must be a PageCtrl, because
        /// ConnectionPanel reads PageCtrl's private m_panel from it.
        /// </summary>
        public I_Controller Connection => Pages[0];

        public Control ConnectionPanel => (Control)typeof(PageCtrl).GetField("m_panel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Connection);

        public void Connect(string password)
        {
            // Single throws unless the panel holds exactly one masked text box here and exactly
            // one button on the next line. A second control of either kind on the connection page
            // breaks every test that connects.
            All(ConnectionPanel).OfType<TextBox>().Single(t => t.UseSystemPasswordChar).Text = password;
            All(ConnectionPanel).OfType<Button>().Single().PerformClick();
        }

        /// <summary>
        /// The last label in depth-first order is read as the status line. In the wrong-password
        /// test it must contain the refusal text.
        /// </summary>
        public string ConnectionState => All(ConnectionPanel).OfType<Label>().Last().Text;

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }

    /// <summary>
    /// Walks the tree depth first and yields each control before its own children. For a panel
    /// holding a group box that holds a label, the order is group box, then label. The parent
    /// itself is not yielded.
    /// </summary>
    private static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandChild in All(child))
            {
                yield return grandChild;
            }
        }
    }

    private static List<string> ComboItems(Form form)
    {
        // Flattens the items of every combo box on the form into their ToString texts, whatever
        // page they sit on. A lookup value therefore counts as shown if any combo lists it.
        return All(form).OfType<ComboBox>().SelectMany(c => c.Items.Cast<object>()).Select(i => i.ToString()).ToList();
    }

    [Fact]
    public void TheStartShowsTheWizardWithEveryPageAndSaysItIsUnlicensed()
    {
        Stand.Fresh();
        using (var manager = new Manager())
        {
            // Only the form's direct children are searched, so the wizard buttons must sit on the
            // form itself and not inside a panel.
            var buttons = manager.Form.Controls.OfType<Button>().Select(b => b.Text).ToList();
            Assert.Contains("< Back", buttons);
            Assert.Contains("Next >", buttons);
            Assert.Contains("Save", buttons);
            Assert.Contains(Lang.notLicenced, manager.Form.Text);

            List<I_Controller> pages = manager.Pages;
            Assert.Equal(13, pages.Count);
            foreach (Type type in new[] { typeof(CsvSettingsCtrl), typeof(CsvWithHeaderCtrl), typeof(CsvWithoutHeaderCtrl), typeof(CsvLicenceCtrl<SyncSettings>), typeof(CsvALToMultipleNet2ALsCtrl) })
            {
                // Each of these five page types must appear exactly once among the 13 pages.
                Assert.Single(pages, p => p.GetType() == type);
            }
            foreach (I_Controller page in pages)
            {
                // Every page is deactivated before the one under test is activated, so the check
                // sees only that page. Exactly one visible non-button child on the form means the
                // page shows its own panel and the others stay hidden.
                pages.ForEach(p => p.DeActivate());
                page.Activate();
                Application.DoEvents();
                Assert.Single(manager.Form.Controls.Cast<Control>(), c => c.Visible && !(c is Button));
            }
        }
    }

    [Fact]
    public void TheConnectionPageRefusesAWrongPasswordAndFillsTheLaterPagesFromTheServer()
    {
        // A stored column map with a level column and its level mapping, but no stored password.
        string sample = Path.Combine(Stand.Fresh(), "sample.csv");
        // With the header Key;First;Extra;Dept;AL, the columns are indexed 0 to 4. Extra is column
        // 2 and AL is column 4, which the assign calls below use.
        File.WriteAllText(sample, "Key;First;Extra;Dept;AL\nK1;Ann;x;Sales;Lvl\n");
        var store = new SyncSettings();
        store.setLocalFolder(Path.GetDirectoryName(sample));
        store.setHasHeaderLine(true);
        store.setCsvExampleFile(sample);
        store.setCsvSeparator(';');
        store.setKeyColName(new List<string> { "Key" });
        store.setFieldNameCsvColNameRelation(new List<string> { "First|FirstName" });
        store.setDeptColumnName("Dept");
        store.setAccLevelColumnName("AL");
        store.CsvNet2CorrespondingAccessLevel = new List<string> { "Lvl|Day shift" };
        store.CurrentLicenceType = (Globals.ListItemType)2;
        store.Save();
        using (var manager = new Manager())
        {
            // A wrong password must leave the page invalid and put the refusal text into the
            // status label.
            manager.Connect("wrong");
            Assert.False(manager.Connection.IsValid());
            Assert.Contains("Invalid operator ID or password.", manager.ConnectionState);

            // A fresh server has no departments.
            manager.Connect("engineer");
            Assert.True(manager.Connection.IsValid());

            // A second gateway session on localhost port 8025 writes the rows straight into the
            // server, without going through the manager.
            using (var gateway = new Bridges.OemGateway())
            {
                gateway.Connect(1, "engineer", "localhost", 8025);
                gateway.RunQuery("INSERT INTO Departments (DepartmentName) VALUES ('Sales'), ('Stores')");
                gateway.RunQuery("INSERT INTO AccessLevels (AccessLevelName) VALUES ('Day shift')");
                gateway.RunQuery("INSERT INTO UserFieldNames (FieldIndex, FieldName) VALUES (1, 'Badge')");
            }
            // As shown above, the wrong password leaves the page invalid. The sign-in that follows
            // is the one whose lookups the combo checks below read.
            manager.Connect("wrong");
            manager.Connect("engineer");
            Assert.True(manager.Connection.IsValid());

            List<string> items = ComboItems(manager.Form);
            Assert.Contains("Sales", items);
            Assert.Contains("Stores", items);
            Assert.Contains("Day shift", items);
            Assert.Contains(UF.AllEditableStringFields, f => f.UIFieldName == "Badge");

            CsvWithHeaderCtrl withHeader = manager.Pages.OfType<CsvWithHeaderCtrl>().Single();
            // The header page's card type list is a private field of its CsvBaseCtrl base. It must
            // be filled once the sign-in has succeeded.
            var cardTypes = (List<Net2CSVSyncServerMgr.DAOs.ColumnNameIndex>)typeof(CsvBaseCtrl).GetField("m_allCardTypes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(withHeader);
            Assert.NotEmpty(cardTypes);

            // Next on to the access-level page, which shows the stored mapping, and Save keeps it.
            for (int page = 0; page < 5; page++)
            {
                // Five Next clicks from the start page reach the access-level page, whose panel
                // must then be visible. Single fails unless there is exactly one Next button.
                manager.Form.Controls.OfType<Button>().Single(b => b.Text == "Next >").PerformClick();
            }
            CsvALToSingleNet2ALCtrl levels = manager.Pages.OfType<CsvALToSingleNet2ALCtrl>().Single();
            object panel = typeof(CsvALToSingleNet2ALCtrl).GetField("m_panel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(levels);
            var rows = (List<ChoiceRow>)typeof(CsvAlMappingPanel).GetField("rows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            Assert.True(((Control)panel).Visible);
            // Each row renders as caption|selected value. The stored "Lvl|Day shift" entry must
            // therefore come back as exactly one row, with caption Lvl and Day shift selected.
            Assert.Equal("Lvl|Day shift", string.Join(";", rows.Select(r => r.Caption + "|" + r.SelectedValue)));
            manager.Form.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            // A new ServerSettings reads what Save wrote, so this shows the mapping reached the
            // shared store and not only the page.
            Assert.Equal(new[] { "Lvl|Day shift" }, new App.Notifications.ServerSettings().AccessLevelTranslationList);

            // Back on the column page the level column moves to Extra, and the mapping page lists its values.
            for (int page = 0; page < 3; page++)
            {
                // Three Back clicks reach the column page. The three Next clicks further down
                // return to the same level page, since 5 - 3 + 3 = 5 steps from the start.
                manager.Form.Controls.OfType<Button>().Single(b => b.Text == "< Back").PerformClick();
            }
            // The column mapper lives in the header page's panel. It is reached through
            // CsvBaseCtrl's m_panel and then CsvImportControl's _mapper.
            var mapper = (ColumnMapper)typeof(CsvImportControl).GetField("_mapper", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(typeof(CsvBaseCtrl).GetField("m_panel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(withHeader));
            // Finds the combo bound to the given column index and selects its first item of the
            // given field type. OnEnter is protected, so it is invoked by reflection to raise the
            // combo's Enter event before the selection changes.
            Action<int, Type> assign = (column, field) =>
            {
                ComboBox combo = mapper.ComboColumns.Single(c => c.Value == column).Key;
                typeof(Control).GetMethod("OnEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
                combo.SelectedItem = combo.Items.Cast<object>().First(f => f.GetType() == field);
            };
            // Column 4 (AL) is unassigned first, and then column 2 (Extra) becomes the
            // access-level column.
            assign(4, typeof(Net2CSVSyncServerMgr.DAOs.CsvNet2NotAssigned));
            assign(2, typeof(Net2CSVSyncServerMgr.DAOs.CsvNet2AccessLevel));
            for (int page = 0; page < 3; page++)
            {
                manager.Form.Controls.OfType<Button>().Single(b => b.Text == "Next >").PerformClick();
            }
            Assert.True(((Control)panel).Visible);
            // The only data row has x under Extra, so the mapping page now lists the single
            // caption x instead of Lvl. rows is the list object read earlier, which the page has
            // refilled.
            Assert.Equal("x", string.Join(";", rows.Select(r => r.Caption)));
        }
    }

    [Fact]
    public void SaveWritesTheSharedStoreAndTheNextStartShowsIt()
    {
        Stand.Fresh();
        using (var manager = new Manager())
        {
            // The first text box and the first numeric box of the connection panel, in depth-first
            // order, are used as host and port.
            All(manager.ConnectionPanel).OfType<TextBox>().First().Text = "127.0.0.1";
            All(manager.ConnectionPanel).OfType<NumericUpDown>().First().Value = 8026;
            manager.Connect("engineer");
            // The special settings page as the wizard shows it for a CSV without a department
            // column, on a server without departments.
            SpecialSettingsCtrl special = manager.Pages.OfType<SpecialSettingsCtrl>().Single();
            // ShowDepartments is set by hand and the page is activated before Save is clicked.
            special.ShowDepartments = true;
            special.Activate();
            manager.Form.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
        }

        // After the form is disposed, a new ServerSettings reads the stored host and port back as
        // strings. A default gateway must then connect.
        var stored = new App.Notifications.ServerSettings();
        Assert.Equal("127.0.0.1", stored.GetSetting(Globals.SettingsStoreBase.HostKey));
        Assert.Equal("8026", stored.GetSetting(Globals.SettingsStoreBase.PortKey));
        Assert.True(new Bridges.OemGateway().TryConnect());

        using (var manager = new Manager())
        {
            Assert.Equal("127.0.0.1", All(manager.ConnectionPanel).OfType<TextBox>().First().Text);
            Assert.Equal(8026, All(manager.ConnectionPanel).OfType<NumericUpDown>().First().Value);
            // No Connect call is made here, so the page is valid from the stored settings alone.
            Assert.True(manager.Connection.IsValid());
        }
    }
}
