/*
 * Runs SyncLogic's CSV import end to end: each test writes settings into a fresh store, seeds
 * levels, areas, a timezone and a department, drops CSV files into the watched folder, and reads
 * the result back with SQL. Setup must run first, because it sets inbox and the settings the
 * service reads. Import starts the service with the first file already waiting, then feeds the
 * rest one at a time while it runs, waiting for each to be renamed .processed, and stops it. Users
 * and Cards flatten the outcome into one string per table for exact comparison.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using App.Notifications;
using Bridges;
using log4net.Appender;
using log4net.Config;
using Xunit;

/// <summary>
/// The service's import jobs, each through SyncLogic on a settings store and CSV files of its own,
/// checked in the stand-in's data.
/// </summary>
public class ImportTests
{
    /// <summary>
    /// The folder the service watches; Setup sets it and Import writes its files there.
    /// </summary>
    private string inbox;

    private void Setup(params string[] settings)
    {
        // ValidSettings fills a fresh directory with working settings and returns the inbox path;
        // the store opened next adds the test's own keys.
        inbox = ServiceStartTests.ValidSettings(Stand.Fresh());
        var store = new ServerSettings();
        foreach (var setting in settings)
        {
            // Each argument is 'key=value', split at the first '=' so that any later '=' stays in
            // the value.
            int eq = setting.IndexOf('=');
            store.SetSetting(setting.Substring(0, eq), setting.Substring(eq + 1));
        }
        store.Save();
        // The expected strings rely on these ids: level 1 'Day staff' covers area 1, level 2
        // 'Night staff' covers area 2, and department 1 is 'Sales Dept'.
        Sql("INSERT INTO AccessLevels VALUES (1, 'Day staff'), (2, 'Night staff'), (3, 'Visitors')");
        Sql("INSERT INTO Areas VALUES (1, 'Front'), (2, 'Back')");
        Sql("INSERT INTO Timezones VALUES (1, 'Always')");
        Sql("INSERT INTO AccessLevelDetails (AccessLevelID, AreaID, TimezoneID) VALUES (1, 1, 1), (2, 2, 1)");
        Sql("INSERT INTO Departments VALUES (1, 'Sales Dept')");
    }

    /// <summary>
    /// Rows of the stand-in's data as "a|b;c|d".
    /// </summary>
    private static string Sql(string sql)
    {
        // Each call opens its own connection and disposes it in finally, even when the query
        // throws.
        var gateway = new OemGateway();
        gateway.Connect(1, "engineer", "localhost", 8025);
        try
        {
            DataSet data = gateway.RunQuery(sql);
            // Statements that return no table give an empty string; otherwise values are joined
            // with '|' and rows with ';', and a null column shows as empty text.
            return data.Tables.Count == 0 ? "" : string.Join(";", data.Tables[0].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }
        finally
        {
            gateway.Dispose();
        }
    }

    /// <summary>
    /// The service starts on the first file waiting in its folder, the others are dropped in while
    /// it runs, and it stops once they are imported.
    /// </summary>
    private void Import(params string[] files)
    {
        // The first file is in place before Start, so it is the one picked up at startup.
        File.WriteAllText(Path.Combine(inbox, "users.csv"), files[0]);
        var logic = new SyncLogic();
        Assert.True(logic.Start());
        for (int i = 1; i < files.Length; i++)
        {
            // Later files get distinct names, and each is awaited before the next is written, so
            // they import in order.
            File.WriteAllText(Path.Combine(inbox, "users" + i + ".csv"), files[i]);
            WaitFor(Path.Combine(inbox, "users" + i + ".processed"));
        }
        logic.Stop();
    }

    private static void WaitFor(string path)
    {
        // Polls every 100 ms for at most 100 rounds, about ten seconds, and returns silently on
        // timeout; a missed file then shows up as a failed assertion.
        for (int wait = 0; wait < 100 && !File.Exists(path); wait++)
        {
            Thread.Sleep(100);
        }
    }

    private static string Users()
    {
        // Field5_50 holds the key column's value, so ordering by it gives a fixed order.
        return Sql("SELECT FirstName, Field5_50, AccessLevel, Department FROM UsersView ORDER BY Field5_50");
    }

    private static string Cards()
    {
        // Cards as number:type:user and registrations as plate:7:user, merged and sorted as text.
        return Sql("SELECT CAST(CardNumber AS TEXT) || ':' || CardTypeID || ':' || UserID FROM Cards UNION ALL SELECT Registration || ':7:' || UserID FROM VehicleRegistrations ORDER BY 1");
    }

    [Fact]
    public void PicksTheNewestFileAndImportsFilesDroppedLater()
    {
        Setup("key_column_name_0=EmpNo", "user_field_column_name_0=First|FirstName");
        string[] old = { "older.csv", "old.csv" };
        for (int i = 0; i < old.Length; i++)
        {
            string path = Path.Combine(inbox, old[i]);
            File.WriteAllText(path, "EmpNo;First\nO" + i + ";Old\n");
            // older.csv is three minutes old and old.csv two, so both are older than newest.csv.
            File.SetCreationTime(path, DateTime.Now.AddMinutes(i - 3));
            File.SetLastWriteTime(path, DateTime.Now.AddMinutes(i - 3));
        }
        File.WriteAllText(Path.Combine(inbox, "newest.csv"), "EmpNo;First\nE1;Ann\n");
        var logic = new SyncLogic();
        Assert.True(logic.Start());
        // Written after Start, so the running service picks it up; E1 appears again and must
        // update Ann rather than add a second user.
        File.WriteAllText(Path.Combine(inbox, "dropped.csv"), "EmpNo;First\nE1;Ann\nE2;Bob\n");
        WaitFor(Path.Combine(inbox, "dropped.processed"));
        logic.Stop();

        // Only the newest waiting file was imported at startup; the older ones were renamed
        // .skipped.
        Assert.Equal(new[] { "dropped.processed", "newest.processed", "old.skipped", "older.skipped" }, Directory.GetFiles(inbox).Select(Path.GetFileName).OrderBy(f => f));
        Assert.Equal("Ann|E1;Bob|E2", Sql("SELECT FirstName, Field5_50 FROM Users ORDER BY 2"));
    }

    [Fact]
    public void IndexModeCreatesAndUpdatesUsersDepartmentsLevelsAndCards()
    {
        // No header, so columns are addressed by index, 13 per row; a field setting is
        // 'index|field', optionally with a culture, so these dates read as day/month/year.
        Setup("csv_has_header_line=False", "num_csv_columns_defined=13", "key_column_index_0=0",
            "user_field_column_index_0=1|FirstName", "user_field_column_index_1=2|Surname", "user_field_column_index_2=3|ActivateDate,en-GB",
            "user_field_column_index_3=4|ExpiryDate,en-GB", "user_field_column_index_4=5|PIN", "user_field_column_index_5=6|Field1_100",
            "user_field_column_index_6=7|Active", "department_column_index=8", "access_level_column_index=9",
            "card_type_column_index_0=10,1,N,N,N,N", "card_type_column_index_1=11,7,N,N,N,N", "card_type_column_index_2=12,1,Y,Y,Y,N",
            "department_translation_0=Sales|Sales Dept", "department_translation_1=Ops|Operations",
            "access_level_translation_0=All|Day staff~Night staff", "licence_type=3", "ignore_disabled_users=True");

        // Ann's department and level match existing names; Bob's 'Ops' and 'All' go through the
        // translations, and his dates and some card columns are empty.
        Import("K1;Ann;Lee;01/02/2024;31/12/2030;1234;blue;1;Sales;Day staff;12345;ab12cd;0A0B0C0D\nK2;Bob;Marsh;;;5678;green;1;Ops;All;67890;;\n");
        // The merged licence kind is stored, but the service does not support it: no merged level.
        Assert.Equal("Ann|K1|Day staff|Sales Dept;Bob|K2|Day staff|Operations", Users());
        // The plate is stored in upper case, and the thirteenth column's card is stored under the
        // number its column settings convert it to.
        Assert.Equal("12345:1:1;218893066:1:1;67890:1:2;AB12CD:7:1", Cards());
        // The level count stays at four: the merged translation added no level.
        Assert.Equal("4", Sql("SELECT COUNT(*) FROM AccessLevels"));

        // Second pass with the same keys: every field of Ann changes and her Active becomes 0,
        // while Bob moves to Sales and Visitors.
        Import("K1;Anne;Lee;01/03/2024;30/06/2031;4321;navy;0;Ops;All;12346;AB12CD;\nK2;Bob;Marsh;;;5678;green;1;Sales;Visitors;67890;;\n");
        // Empty dates read back as 1900-01-01 and 9999-12-31; 'Ops' maps to Operations again, the
        // department created on the first pass.
        Assert.Equal("Anne|2024-03-01|2031-06-30|4321|navy|0|Day staff|Operations;Bob|1900-01-01|9999-12-31|5678|green|1|Visitors|Sales Dept",
            Sql("SELECT FirstName, date(ActivationDate), date(ExpiryDate), PIN, Field1_100, CAST(Active AS INT), AccessLevel, Department FROM UsersView ORDER BY Field5_50"));
        // Cards follow the file: 12345 is replaced by 12346, the emptied converted card is gone,
        // and the plate stays.
        Assert.Equal("12346:1:1;67890:1:2;AB12CD:7:1", Cards());
    }

    [Fact]
    public void HeaderModeFindsColumnsByNameInEachFile()
    {
        // Header mode with a comma separator: each setting names a column heading, so each file
        // may order its columns freely.
        Setup("csv_separator_char=,", "key_column_name_0=EmpNo", "user_field_column_name_0=First|FirstName", "user_field_column_name_1=Last|Surname",
            "user_field_column_name_2=Colour|Field2_100", "card_type_column_name_0=Badge,1,N,N,N,N", "card_type_column_name_1=Plate,7,N,N,N,N",
            "department_column_name=Dept", "access_level_column_name=Level", "department_translation_0=Sales|Sales Dept",
            "access_level_translation_0=Staff|Day staff", "default_access_level_name=Visitors");

        // The second file has another column order and no access level column: the default level applies.
        Import("EmpNo,Last,First,Dept,Level,Colour,Badge,Plate\nE1,Lee,Ann,Sales,Staff,blue,12345,AB12CD\nE2,Marsh,Bob,Lab,Staff,green,,\nE3,Tan,Cy,Lab,,red,,\n",
            "Plate,Badge,Colour,First,Last,EmpNo,Dept\n,12345,navy,Anne,Lee,E1,Sales\nXY12Z,,green,Bob,Marsh,E2,Lab\n");
        // 'Lab' has no translation and is stored as given; Cy, missing from the second file, is
        // gone.
        Assert.Equal("Anne|Lee|navy|Visitors|Sales Dept;Bob|Marsh|green|Visitors|Lab", Sql("SELECT FirstName, Surname, Field2_100, AccessLevel, Department FROM UsersView ORDER BY Field5_50"));
        // Anne keeps badge 12345 but loses the plate she left empty; Bob gains XY12Z.
        Assert.Equal("12345:1:1;XY12Z:7:2", Cards());
    }

    [Fact]
    public void UsersMissingFromTheFileAreDeletedOrMovedWithinTheLimit()
    {
        // No department column and no default department.
        string[] settings = { "key_column_name_0=EmpNo", "user_field_column_name_0=First|FirstName", "default_access_level_name=Visitors", "max_users_to_remove=2" };
        Setup(settings);
        // Three users, then two of them missing: removing two would reach max_users_to_remove=2,
        // so nobody is removed.
        Import("EmpNo;First\nE1;Ann\nE2;Bob\nE3;Cy\n");
        Import("EmpNo;First\nE1;Ann\n");
        Assert.Equal("Ann|E1|Visitors|;Bob|E2|Visitors|;Cy|E3|Visitors|", Users());
        // Only Cy is missing this time, one below the limit, so Cy is deleted.
        Import("EmpNo;First\nE1;Ann\nE2;Bob\n");
        Assert.Equal("Ann|E1|Visitors|;Bob|E2|Visitors|", Users());

        // Users already barred do not count against the limit.
        Setup(settings.Concat(new[] { "bar_removed_users=True" }).ToArray());
        // Bob goes missing first and is barred; next Cy goes missing as well, but Bob is already
        // barred, so only one removal is due.
        Import("EmpNo;First\nE1;Ann\nE2;Bob\nE3;Cy\n");
        Import("EmpNo;First\nE1;Ann\nE3;Cy\n");
        Import("EmpNo;First\nE1;Ann\n");
        // Barred users keep their rows but move to 'No access' and the Barred_CSV_Users
        // department.
        Assert.Equal("Ann|E1|Visitors|;Bob|E2|No access|Barred_CSV_Users;Cy|E3|No access|Barred_CSV_Users", Users());
    }

    [Fact]
    public void NewUsersGetTheAlarmAndAntiPassbackDefaultsAndIgnoredDepartmentsAndLevelsStay()
    {
        Setup("key_column_name_0=EmpNo", "user_field_column_name_0=Last|Surname", "department_column_name=Dept", "access_level_column_name=Level",
            "alarm_user_default=True", "anti_passback_user_default=True", "ignore_departments=True", "ignore_access_levels=True");
        // Two new users, whose department and level columns the ignore settings are meant to skip.
        Import("EmpNo;Last;Dept;Level\nE1;Lee;Sales Dept;Day staff\nE2;Marsh;Sales Dept;Day staff\n");
        // Both new users took the alarm and anti-passback defaults.
        Assert.Equal("E1|1|1;E2|1|1", Sql("SELECT Field5_50, CAST(AlarmUser AS INT), CAST(AntiPassbackUser AS INT) FROM Users ORDER BY 1"));

        // An updated user keeps their own flags, and neither user changes department or level.
        Sql("UPDATE Users SET AlarmUser = 0 WHERE Field5_50 = 'E1'");
        // E1's alarm flag was cleared by SQL; this file renames E1 and asks for Ops and Night
        // staff.
        Import("EmpNo;Last;Dept;Level\nE1;Lea;Ops;Night staff\nE2;Marsh;Ops;Night staff\n");
        // E1's cleared flag survives, so the defaults apply only at creation, and both users keep
        // the first file's Sales Dept and Day staff.
        Assert.Equal("Lea|0|1|Day staff|Sales Dept;Marsh|1|1|Day staff|Sales Dept", Sql("SELECT Surname, CAST(AlarmUser AS INT), CAST(AntiPassbackUser AS INT), AccessLevel, Department FROM UsersView ORDER BY Field5_50"));
    }

    [Fact]
    public void ImportedUsersAreFoundByAMarkerValueWithAQuote()
    {
        Setup("key_column_name_0=EmpNo", "user_field_column_name_0=Last|Surname");
        Import("EmpNo;Last\nE1;O'Hara\nE2;Marsh\n");
        using (var gateway = new OemGateway())
        {
            gateway.Connect(1, "engineer", "localhost", 8025);
            // Finds users by Surname and returns them keyed by their Field5_50 value; the
            // apostrophe in O'Hara must match literally.
            Assert.Equal(new[] { "E1" }, new SyncDataService(gateway).GetUsersByKeys("Field5_50", "Surname", "O'Hara").Keys);
        }
    }

    [Fact]
    public void UsersNotActiveInTheFileAreBarredOrDeleted()
    {
        // Each mode gets its own fresh Setup, so the first mode's results do not carry into the
        // second.
        foreach (var mode in new[] { "bar_disabled_user=True", "delete_disabled_users=True" })
        {
            Setup("key_column_name_0=EmpNo", "user_field_column_name_0=First|FirstName", "user_field_column_name_1=On|Active", "default_access_level_name=Visitors", mode);
            Import("EmpNo;First;On\nE1;Ann;yes\nE2;Bob;yes\n");
            // Bob's On column turns from 'yes' to 'no': barring sends him to 'No access' and
            // Barred_CSV_Users, and deleting removes him.
            Import("EmpNo;First;On\nE1;Ann;yes\nE2;Bob;no\n");
            Assert.Equal(mode.StartsWith("bar") ? "Ann|E1|Visitors|;Bob|E2|No access|Barred_CSV_Users" : "Ann|E1|Visitors|", Users());
        }
    }

    [Fact]
    public void FaultyRowsAreReportedAndAShortRowStopsTheFile()
    {
        // MemoryAppender keeps every log event, so the error messages can be searched afterwards.
        var log = new MemoryAppender();
        BasicConfigurator.Configure(log);
        Setup("csv_has_header_line=False", "num_csv_columns_defined=4", "key_column_index_0=0", "user_field_column_index_0=1|FirstName",
            "user_field_column_index_1=2|ExpiryDate,en-GB", "card_type_column_index_0=3,1,N,N,N,N");

        // A bad date is reported and means no expiry; a repeated key adds its cards to the first row.
        Import("K1;Ann;31/13/2030;11111\nK2;Bob;;22222\nK1;Ann;;11112\n");
        // Month 13 makes the date invalid: it is logged as an error and stored as no expiry,
        // 9999-12-31.
        Assert.Contains(log.GetEvents(), e => e.Level == log4net.Core.Level.Error && e.RenderedMessage.Contains("'31/13/2030' is not a date"));
        Assert.Equal("Ann|9999-12-31;Bob|9999-12-31", Sql("SELECT FirstName, date(ExpiryDate) FROM Users ORDER BY 1"));
        // K1's repeated row gives Ann a second card, 11112.
        Assert.Equal("11111:1:1;11112:1:1;22222:1:2", Cards());

        // K3's row has two of four fields: the file stops there, so K3 is never created.
        Import("K1;Ann;;11111\nK3;Cy\nK2;Bob;;22222\n");
        Assert.Contains(log.GetEvents(), e => e.Level == log4net.Core.Level.Error && e.RenderedMessage.Contains("expected 4, found 2"));
        Assert.Equal("Ann;Bob", Sql("SELECT FirstName FROM Users ORDER BY 1"));
        // Cards are unchanged, 11112 included, although Ann's row no longer lists it.
        Assert.Equal("11111:1:1;11112:1:1;22222:1:2", Cards());
    }
}
