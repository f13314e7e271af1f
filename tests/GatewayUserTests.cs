/*
 * Drives OemGateway's user, card, department, access-level, temporary-access and query calls
 * against the database that Stand.Connected() opens, and checks each result by reading it back
 * through other gateway calls. Every test builds its own gateway. Seeded inserts access levels
 * 1–2, areas 1–3 and timezones 1–2 with fixed ids through RunQuery, so later calls can name them
 * by number. Add creates a plain user and returns its id, which the tests then pass to lookups,
 * updates and deletes. A gateway made with new OemGateway() and never connected shows that calls
 * throw GatewayException rather than returning false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bridges;
using Net2Base.DAO;
using Paxton.Net2.OemClientLibrary;
using Xunit;

public class GatewayUserTests
{
    /// <summary>
    /// Activation date for every user the tests create; Until is the matching expiry, so each
    /// user's window spans both.
    /// </summary>
    private static readonly DateTime From = new DateTime(2024, 1, 1);

    private static readonly DateTime Until = new DateTime(2030, 1, 1);

    /// <summary>
    /// Returns a connected gateway whose lookup ids the tests rely on: level 1 is 'Office', 2 is
    /// 'Lab', area 3 is 'Roof', and timezone 2 is 'Work hours'.
    /// </summary>
    private static OemGateway Seeded()
    {
        var gateway = Stand.Connected();
        gateway.RunQuery("INSERT INTO AccessLevels (AccessLevelID, AccessLevelName) VALUES (1, 'Office'), (2, 'Lab')");
        gateway.RunQuery("INSERT INTO Areas (AreaID, ReaderAreaName) VALUES (1, 'Front'), (2, 'Back'), (3, 'Roof')");
        gateway.RunQuery("INSERT INTO Timezones (TimezoneID, TimezoneName) VALUES (1, 'Always'), (2, 'Work hours')");
        return gateway;
    }

    private static int Add(OemGateway gateway, int accessLevelId, string firstName, string surname)
    {
        // Department 0, both flags false, no middle name, PIN or other optional text, active from
        // From until Until; the gateway picks the id and returns it.
        return gateway.AddUserRecord(accessLevelId, 0, false, false, firstName, null, surname, null, null, null, From, true, null, Until);
    }

    [Fact]
    public void AddsFindsUpdatesBlanksAndPurgesUsers()
    {
        var gateway = Seeded();
        // The field array is indexed by field number; only entry 1 is set, and GetUserFieldValues
        // must give it back at the same index.
        var fields = gateway.CreateEmptyFieldValues();
        fields[1] = "Street 1";
        Assert.True(gateway.AddUserWithFields(50, 1, false, false, "Ann", null, "Able", "111", null, "1234", From, true, null, Until, fields));
        // Id 50 already belongs to Ann, so the second add reports false instead of throwing or
        // overwriting.
        Assert.False(gateway.AddUser(50, 1, false, false, "Dup", null, "Dup", null, null, null, From, true, null, Until));
        int bob = Add(gateway, 2, "Bob", "Baker");
        // The id Add returned must equal the gateway's record of the last created user.
        Assert.Equal(bob, gateway.GetLastCreatedUserId());

        Assert.Equal("Street 1", gateway.GetUserFieldValues(gateway.GetUserView(50, false))[1]);
        // The argument is a row filter: 'B%' matches Baker but not Able, so exactly one surname
        // comes back.
        Assert.Equal(new[] { "Baker" }, gateway.GetUserRecords("Surname LIKE 'B%'").UsersList().Values.Select(u => u.Surname));
        Assert.Equal("User 50: 1 record(s)", gateway.GetUserSummary(50));
        // Moves user 50 from level 1 to level 2 and changes surname and PIN; the next two asserts
        // read the new level name and find the user by first name and surname joined with one
        // space.
        Assert.True(gateway.UpdateUserByLevel(50, 2, 0, false, false, "Ann", null, "Able-Smith", "111", null, "4321", From, true, null, Until, null));
        Assert.Equal("Lab", gateway.GetUserView(50, false).AccessLevel);
        Assert.Equal(50, gateway.GetUserIdByName("Ann Able-Smith"));
        // An id that does not exist gives false.
        Assert.False(gateway.UpdateUserByLevel(999, 1, 0, false, false, "X", null, "Y", null, null, null, From, true, null, Until, null));

        // After DeleteUserRecord the two-argument GetUserView finds nothing, yet the
        // three-argument call still returns user 50 with an empty PIN, and GetAllUsersDataSet
        // still lists id 50: the record stays but is blanked.
        Assert.True(gateway.DeleteUserRecord(50));
        Assert.Null(gateway.GetUserView(50, false));
        Assert.Equal("", gateway.GetUserView(50, false, false).PIN);
        // PurgeUser removes Bob's row entirely, so a second purge finds nothing and returns false,
        // and id 50 is the only one left.
        Assert.True(gateway.PurgeUser(bob));
        Assert.False(gateway.PurgeUser(bob));
        // No active names remain: Ann was blanked and Bob purged.
        Assert.Empty(gateway.GetActiveUserNames());
        Assert.Equal(new[] { 50 }, gateway.GetAllUsersDataSet().Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["UserID"]));
    }

    [Fact]
    public void ReaderAreaUsersKeepCardsAndAreasAndRefuseWhenOffline()
    {
        var gateway = Seeded();
        // One individual area, Roof (3) on timezone 1, shared by both new users.
        var areas = new IndividualReaderAreasSet();
        areas.IndividualReaderAreas.AddIndividualReaderAreasRow(3, "Roof", 1);
        int first = gateway.AddNewUserForAreas(areas, 0, false, false, "Cid", null, "Cole", null, null, null, 0, 0, From, true, null, Until, null);
        int second = gateway.AddNewUserForAreas(areas, 0, false, false, "Dee", null, "Dunn", null, null, null, 0, 0, From, true, null, Until, null);
        // GetUserIds(3) lists everyone holding area 3, in creation order.
        Assert.Equal(new[] { first, second }, gateway.GetUserIds(3));

        int withCard = gateway.AddNewUserWithImage(1, 0, false, false, "Eve", null, "Evans", null, null, null, "9001", From, 0, 0, true, null, Until, null, null);
        // The card number given at creation is attached to that user.
        Assert.True(gateway.CardExists("9001", withCard));
        Assert.True(gateway.CardExists("9002", gateway.AddUserWithPhotoId(2, 0, false, false, "Fay", null, "Fox", null, null, null, "9002", From, true, null, Until, null, null)));

        // Built in memory for the existing user first; the update calls write its fields over the
        // stored record.
        var user = new Net2UserInfo { UserId = first, FirstName = "Cid", Surname = "Cole", Active = true, ActivationDate = From, ExpiryDate = Until };
        // Replaces first's areas with area 1 on timezone 2 and area 2 on timezone 0.
        Assert.True(gateway.UpdateUser(user, new List<ReaderAreaView> { new ReaderAreaView { AreaId = 1, TimezoneId = 2 }, new ReaderAreaView { AreaId = 2, TimezoneId = 0 } }));
        user.Surname = "Cole-Two";
        // With null areas, UpdateUserKeepAreas changes only the user fields.
        Assert.True(gateway.UpdateUserKeepAreas(user, null));
        // Only area 1 on timezone 2 is left: the area given timezone 0 is not stored, and the Roof
        // area from creation was replaced by UpdateUser.
        Assert.Equal(new[] { "1/2" }, gateway.LoadReaderAreaViews(first).Select(a => a.AreaId + "/" + a.TimezoneId));
        Assert.Equal("Cole-Two", gateway.GetUserView(first, false).Surname);

        // Never connected, so each call below throws GatewayException instead of reporting false.
        var offline = new OemGateway();
        Assert.Throws<GatewayException>(() => offline.UpdateUserInfoAreas(user, new List<ReaderAreaView>()));
        Assert.Throws<GatewayException>(() => offline.UpdateUserByLevelWithPhoto(first, 1, 0, false, false, "F", null, "G", null, null, null, null, From, true, null, Until, null, null, false));
        Assert.Throws<GatewayException>(() => offline.AddNewUserForAreas(areas, 0, false, false, "F", null, "G", null, null, null, 0, 0, From, true, null, Until, null));
    }

    [Fact]
    public void AddsLooksUpAndDeletesCardsAndPlates()
    {
        var gateway = Seeded();
        int ann = Add(gateway, 1, "Ann", "Able");
        int bob = Add(gateway, 1, "Bob", "Baker");
        Assert.True(gateway.AddCard("1001", (int)CardType.Keyfob, ann));
        Assert.True(gateway.AddCard("2001", (int)CardType.ProximityCard, bob));
        // Type 7 is the licence plate type, as the CardTypeNames check below shows, so a
        // registration with spaces is accepted.
        Assert.True(gateway.AddCard("AB 12 CD", 7, bob));
        // A number containing a letter is refused for card type 1, although the plate type took
        // letters above.
        Assert.False(gateway.AddCard("12A", 1, ann));

        Assert.Equal("Vehicle registration AB 12 CD belongs to Bob Baker", gateway.GetCardDescription("AB 12 CD", 7));
        // Columns 1 and 3 of each row hold number and type; Bob's card comes before his plate.
        Assert.Equal(new[] { "2001/1", "AB 12 CD/7" }, gateway.GetCardsForUser(bob).Tables[0].Rows.Cast<DataRow>().Select(r => r[1] + "/" + r[3]));
        // CardExists also checks the owner: 1001 exists but belongs to Ann.
        Assert.False(gateway.CardExists("1001", bob));
        // Eleven card types; the row for type 7 carries the CardTypeNames name for LicensePlate,
        // while Keyfob's alternate name differs from its main one.
        Assert.Equal(11, gateway.GetCardTypeTable().Tables[0].Rows.Count);
        Assert.Equal(OemGateway.CardTypeNames[CardType.LicensePlate], gateway.GetCardTypeTable().Tables[0].Select("CardTypeID = 7")[0][1]);
        Assert.NotEqual(OemGateway.CardTypeNames[CardType.Keyfob], OemGateway.AlternateCardTypeNames[CardType.Keyfob]);

        // Deleting 'AB12CD' removes the plate stored as 'AB 12 CD', so spaces are ignored in the
        // match.
        Assert.True(gateway.DeleteCardByNumber("AB12CD"));
        Assert.True(gateway.DeleteCardByNumber("1001"));
        // A card already deleted gives false, and only 2001 is left in the summary.
        Assert.False(gateway.DeleteCardByNumber("1001"));
        Assert.Equal(new[] { "2001" }, gateway.GetCardsSummary().Tables[0].Rows.Cast<DataRow>().Select(r => (string)r[1]));
    }

    [Fact]
    public void AddsRenamesListsAndDeletesDepartments()
    {
        var gateway = Seeded();
        Assert.True(gateway.AddDepartment("Sales"));
        // The ampersand and apostrophe must survive the name lookups below.
        Assert.True(gateway.AddDepartment("R&D O'Brien"));
        // A duplicate department name is refused with false.
        Assert.False(gateway.AddDepartment("Sales"));
        int rd = gateway.GetDepartmentId("R&D O'Brien");
        Assert.True(gateway.UpdateDepartment(gateway.GetDepartmentId("Sales"), "Marketing"));
        // Sales was created first and got id 1, so the rename shows under id 1.
        Assert.Equal("Marketing", gateway.GetDepartmentName(1));
        // An unknown name throws GatewayException rather than returning an id.
        Assert.Throws<GatewayException>(() => gateway.GetDepartmentId("Sales"));

        // The second argument is the department id, so Ann joins 'R&D O'Brien'.
        int user = gateway.AddUserRecord(0, rd, false, false, "Ann", null, "Able", null, null, null, From, true, null, Until);
        Assert.Equal("R&D O'Brien", gateway.GetUserView(user, false).Department);
        // Deleting the department moves its users to department 0, and a second delete returns
        // false.
        Assert.True(gateway.DeleteDepartment(rd));
        Assert.False(gateway.DeleteDepartment(rd));
        Assert.Equal(0, gateway.GetUserView(user, false).DepartmentId);
        Assert.Equal(new[] { "Marketing" }, gateway.GetDepartments().Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["DepartmentName"]));
    }

    [Fact]
    public void AddsUpdatesAndDeletesAccessLevelsAndReadsAUsersRights()
    {
        // No Seeded here: the access levels are created through AddAccessLevel, so Office gets id
        // 1 and Lab the next id.
        var gateway = Stand.Connected();
        gateway.RunQuery("INSERT INTO Areas (AreaID, ReaderAreaName) VALUES (1, 'Front'), (2, 'Back'), (3, 'Roof')");
        gateway.RunQuery("INSERT INTO Timezones (TimezoneID, TimezoneName) VALUES (1, 'Always'), (2, 'Work hours')");
        // Each detail item pairs an area id with a timezone id, as the '1/1', '2/2' readback
        // shows.
        Assert.True(gateway.AddAccessLevel("Office", new[] { new AccessLevelDetailItem(1, 1), new AccessLevelDetailItem(2, 2) }));
        Assert.True(gateway.AddAccessLevel("Lab", new[] { new AccessLevelDetailItem(3, 1) }));
        int lab = gateway.GetAccessLevelIdByName("Lab");
        Assert.Equal("Office", gateway.GetAccessLevelName(1));
        Assert.Equal(new[] { "1/1", "2/2" }, gateway.GetAccessLevelAreas(1).IndividualReaderAreasDataSource.IndividualReaderAreas.Rows.Cast<DataRow>().Select(r => r["AreaID"] + "/" + r["TimezoneID"]));

        // An empty detail list renames Lab but keeps its Roof/Always detail.
        Assert.True(gateway.UpdateAccessLevel(lab, "Lab2", new AccessLevelDetailItem[0]));
        Assert.Equal(new[] { "Lab2/Roof/Always" }, gateway.GetAccessLevelDetailDataSet(lab).Tables[0].Rows.Cast<DataRow>().Select(r => r["AccessLevelName"] + "/" + r["ReaderAreaName"] + "/" + r["TimezoneName"]));
        // A blank name keeps 'Office', while the new detail list replaces both of its old rows.
        Assert.True(gateway.UpdateAccessLevel(1, " ", new[] { new AccessLevelDetailItem(3, 2) }));
        Assert.Equal(new[] { "Office/Roof/Work hours" }, gateway.GetAccessLevelDetailDataSet(1).Tables[0].Rows.Cast<DataRow>().Select(r => r["AccessLevelName"] + "/" + r["ReaderAreaName"] + "/" + r["TimezoneName"]));
        // Unknown level id 42 throws.
        Assert.Throws<GatewayException>(() => gateway.UpdateAccessLevel(42, "x", new AccessLevelDetailItem[0]));

        // The rows carry empty names; the level names read back below come from the stored levels.
        var levels = new AccessLevelsSet();
        levels.AccessLevel.AddAccessLevelRow(1, "");
        levels.AccessLevel.AddAccessLevelRow(lab, "");
        var areas = new IndividualReaderAreasSet();
        areas.IndividualReaderAreas.AddIndividualReaderAreasRow(2, "Back", 1);
        // Creates Ann with both levels and one individual area, Back on timezone 1.
        int user = gateway.AddNewUserRecord(levels.AccessLevel, areas.IndividualReaderAreas, 0, false, false, "Ann", null, "Able", null, null, null, null, From, 0, 0, true, null, Until, null, false);
        Assert.Equal(new[] { "Office", "Lab2" }, gateway.GetUserAccessLevels(user).AccessLevelsDataSource.AccessLevel.Rows.Cast<DataRow>().Select(r => (string)r[1]));
        // Only individual areas are listed: Back, not the areas reached through the levels.
        Assert.Equal(new[] { "Back" }, gateway.GetUserReaderAreasDataSet(user).Tables[0].Rows.Cast<DataRow>().Select(r => (string)r[1]));
        // Timeslots come from the reader area (timezone 1) and from both levels (2 and 1).
        gateway.RunQuery("INSERT INTO Timeslots (TimezoneID, StartTime, EndTime, Day) VALUES (1, '1899-12-30 08:00', '1899-12-30 17:00', 1), (2, '1899-12-30 07:00', '1899-12-30 12:00', 1), (2, '1899-12-30 13:00', '1899-12-30 19:00', 1)");
        // Timezone 1 appears once although Back and Lab2 both use it, and timezone 2 from Office
        // gives its two slots.
        Assert.Equal(new[] { 1, 2, 2 }, gateway.GetCleanedRecordsFor(user).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["TimezoneID"])));

        // Deleting Lab2 also drops it from Ann's levels; the level list starts with a 'No access'
        // row that was never added here.
        Assert.True(gateway.DeleteAccessLevel(lab));
        Assert.False(gateway.DeleteAccessLevel(lab));
        Assert.Equal(new[] { "No access", "Office" }, gateway.GetAccessLevelsDataSet().Tables[0].Rows.Cast<DataRow>().Select(r => (string)r[1]));
        Assert.Equal(new[] { "Office" }, gateway.GetUserAccessLevels(user).AccessLevelsDataSource.AccessLevel.Rows.Cast<DataRow>().Select(r => (string)r[1]));
    }

    [Fact]
    public void SetsChecksAndRevokesTemporaryAccess()
    {
        var gateway = Seeded();
        int ann = Add(gateway, 0, "Ann", "Able");
        int bob = Add(gateway, 0, "Bob", "Baker");
        int cid = Add(gateway, 0, "Cid", "Cole");
        // Until tomorrow, for two hours, and until yesterday: the last is accepted but grants no
        // access.
        Assert.True(gateway.SetUserTemporaryAccessUntil(ann, 1, DateTime.Now.AddDays(1)));
        Assert.True(gateway.SetUserTemporaryAccessFor(bob, 2, TimeSpan.FromHours(2)));
        Assert.True(gateway.SetUserTemporaryAccessUntil(cid, 1, DateTime.Now.AddDays(-1)));
        // Unknown user 999 returns false.
        Assert.False(gateway.SetUserTemporaryAccessFor(999, 1, TimeSpan.FromHours(1)));
        // HasTemporaryAccess is passed as a method group; only the two future end times count.
        Assert.Equal(new[] { true, true, false }, new[] { ann, bob, cid }.Select(gateway.HasTemporaryAccess));

        // Revoking twice: the second call finds nothing and returns false, while Bob keeps his
        // access.
        Assert.True(gateway.RevokeTemporaryAccess(ann));
        Assert.False(gateway.RevokeTemporaryAccess(ann));
        Assert.Equal(new[] { false, true }, new[] { ann, bob }.Select(gateway.HasTemporaryAccess));
    }

    [Fact]
    public void QueriesReturnTheStandInRows()
    {
        var gateway = Seeded();
        int ann = Add(gateway, 0, "Ann", "Able");
        int bob = Add(gateway, 0, "Bob", "O'Hara");
        int cid = Add(gateway, 0, "Cid", "Cole");
        // RunQuery runs raw SQL; rows come back in id order with the apostrophe intact.
        Assert.Equal(new[] { "Able", "O'Hara", "Cole" }, gateway.RunQuery("SELECT Surname FROM Users ORDER BY UserID").Tables[0].Rows.Cast<DataRow>().Select(r => (string)r[0]));
        // QueryEscaped looks a user up by the given text: Bob's id as a string finds O'Hara.
        Assert.Equal("O'Hara", gateway.QueryEscaped(bob.ToString()).Tables[0].Rows[0]["Surname"]);
        // Text with quotes and OR is matched as one literal value, so no user matches.
        Assert.Equal(0, gateway.QueryEscaped("x' OR '1'='1").Tables[0].Rows.Count);
        // QueryByIds returns only the listed users, leaving Bob out, and needs a connection.
        Assert.Equal(new[] { ann, cid }, gateway.QueryByIds(new[] { ann, cid }).Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["UserID"]));
        Assert.Throws<GatewayException>(() => new OemGateway().QueryByIds(new[] { ann }));
    }
}
