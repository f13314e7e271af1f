/*
 * Exercises OemGateway against a connected stand server. Each test seeds tables with RunQuery SQL,
 * calls the gateway, then checks the result through the gateway's readers or by querying the
 * tables directly. Rows written to Events are told apart by EventTypeID, so counts of a type show
 * which calls log and how many rows each one writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bridges;
using Localization;
using Paxton.Net2.OemClientLibrary;
using Xunit;

public class GatewayDeviceTests
{
    /// <summary>
    /// Appends the caller's raw SQL clause to a COUNT(*) over Events and casts the single result
    /// cell to int.
    /// </summary>
    private static int Count(OemGateway gateway, string where)
    {
        return (int)gateway.RunQuery("SELECT COUNT(*) FROM Events WHERE " + where).Tables[0].Rows[0][0];
    }

    [Fact]
    public void CommandsDoorsAndReadsWhatWasCommanded()
    {
        var gateway = Stand.Connected();
        gateway.RunQuery("INSERT INTO Doors (Address, OpenTime) VALUES (101, 5000), (102, 3000), (103, 7000)");

        // An unknown address gives false instead of an exception, as 999 shows here;
        // GetDoorStatusFlag(999) returns -1.
        Assert.True(gateway.OpenDoor(101));
        Assert.False(gateway.OpenDoor(999));
        Assert.True(gateway.CloseDoor(101));
        // ControlDoor leaves door 102 open, so its StatusFlag reads 1, while 101 reads 0 after
        // CloseDoor; GetAllDoorStatuses lists all three doors by address.
        Assert.True(gateway.ControlDoor(102, 1, 2, 4000, 3));
        Assert.True(gateway.IsDoorOpen(102));
        Assert.False(gateway.IsDoorOpen(101));
        Assert.Equal(1, gateway.GetDoorStatus(102).StatusFlag);
        Assert.Equal(-1, gateway.GetDoorStatusFlag(999));
        Assert.Equal(new[] { "101:0", "102:1", "103:0" }, gateway.GetAllDoorStatuses().Select(d => d.Address + ":" + d.StatusFlag));
        Assert.Equal(3, gateway.GetAllDoorsDataSet().Tables[0].Rows.Count);

        // With the last argument true, one type-28 row is written for the door. With false, no
        // type-47 row appears anywhere. An unknown door throws here, where OpenDoor returned
        // false.
        gateway.ControlDoorAndLog(103, 1, 2, 4, true);
        gateway.ControlDoorAndLog(101, 1, 0, 0, false);
        Assert.Throws<GatewayException>(() => gateway.ControlDoorAndLog(999, 1, 0, 0, true));
        Assert.Equal(1, Count(gateway, "EventTypeID = 28 AND Address = 103"));
        Assert.Equal(0, Count(gateway, "EventTypeID = 47"));
        // The logged duration is 7000, which is door 103's stored OpenTime and none of the numbers
        // passed to ControlDoorAndLog.
        Assert.Contains("duration 7000", (string)gateway.RunQuery("SELECT EventDetails FROM Events WHERE Address = 103 AND EventTypeID = 5").Tables[0].Rows[0][0]);
        gateway.ControlDoorSimple(101, 3, true);
        Assert.Equal(3, gateway.RunQuery("SELECT DoorModeOnClose FROM Doors WHERE Address = 101").Tables[0].Rows[0][0]);
        Assert.Contains("flags 0", (string)gateway.RunQuery("SELECT EventDetails FROM Events WHERE Address = 101 AND EventTypeID = 5").Tables[0].Rows[0][0]);

        // These two calls leave exactly one type-7 row and no type-6 row.
        gateway.FlashPermitted(101, 2);
        gateway.FlashDenied(102, 3);
        Assert.Equal(1, Count(gateway, "EventTypeID = 7"));
        Assert.Equal(0, Count(gateway, "EventTypeID = 6"));

        Assert.True(gateway.InitiateLockdown());
        Assert.True(gateway.IsLockdownActive());
        Assert.True(gateway.EndLockdown());
        Assert.False(gateway.IsLockdownActive());
        // One type-8 row is written per id, so two ids give two rows.
        Assert.True(gateway.SilenceAlarms(new[] { 5, 6 }));
        Assert.Equal(2, Count(gateway, "EventTypeID = 8"));
    }

    [Fact]
    public void FillsIoBoardsAndSetsTheirRelays()
    {
        var gateway = Stand.Connected();
        gateway.RunQuery("INSERT INTO IoBoards (Address, IoBoardName, Description) VALUES (201, 'IO-A', 'Gate board'), (202, 'IO-B', 'Lift board')");
        gateway.RunQuery("INSERT INTO IoBoardInputs (Address, InputIndex, Description, Active) VALUES (201, 0, 'Smoke', 1), (201, 1, 'Tamper', 0)");
        gateway.RunQuery("INSERT INTO IoBoardOutputs (Address, RelayIndex, Description, RelayActive) VALUES (201, 0, 'Gate', 1), (201, 1, 'Siren', 0), (202, 0, 'Lift', 0)");
        // Devices links a description to a board address. IsRelayActive and ActivateRelayByName
        // find boards by that description, and IsRelayActiveAlt finds them by IoBoardName.
        gateway.RunQuery("INSERT INTO Devices (DeviceID, DeviceDescription, DeviceAddress) VALUES (1, 'Gate IO', 201), (2, 'Lift IO', 202)");

        List<IoBoard> boards = gateway.GetIoBoardList();
        Assert.Equal(new[] { "201:IO-A", "202:IO-B" }, boards.Select(b => b.GetAddress() + ":" + b.GetName()));
        gateway.AddIoBoards(boards);
        gateway.UpdateIoBoards(boards);
        // After AddIoBoards and UpdateIoBoards, board 201 reports two relays, with relay 0 active
        // as seeded.
        IoBoard board = boards[0];
        Assert.Equal(2, board.GetRelayCount());
        Assert.True(board.GetRelayState(0));
        Assert.Equal(2, gateway.GetIoBoardInputs(201).Tables[0].Rows.Count);

        // All relays are cleared first, so the next check sees only what ActivateRelay set.
        gateway.RunQuery("UPDATE IoBoardOutputs SET RelayActive = 0");
        gateway.ActivateRelay(board, 0);
        Assert.True(gateway.IsRelayActive("Gate IO", 0));
        gateway.RunQuery("UPDATE IoBoardOutputs SET RelayActive = 0");
        gateway.ActivateAllRelays(board);
        Assert.True(gateway.IsRelayActiveAlt("IO-A", 0));
        Assert.False(gateway.IsRelayActiveAlt("IO-A", 1));

        // Durations go in as seconds and are stored as milliseconds: 5 becomes 5000 here, and 3
        // below becomes 3000.
        Assert.True(gateway.ActivateRelayForDuration(202, 0, 5, true));
        Assert.Equal(5000, gateway.GetIoBoardOutputs(202).Tables[0].Rows[0]["RelayOpenDuration"]);
        gateway.ActivateRelayByName("Lift IO", 0, false);
        Assert.False(gateway.IsRelayActive("Lift IO", 0));
        gateway.ActivateRelayByName("Lift IO", 0, true, 3);
        Assert.True(gateway.IsRelayActive("Lift IO", 0));
        Assert.Equal(3000, gateway.GetIoBoardOutputs(202).Tables[0].Rows[0]["RelayOpenDuration"]);
        Assert.Throws<GatewayException>(() => gateway.ActivateRelayByName("Nowhere", 0, true));
    }

    [Fact]
    public void ReadsEventsLogsAndServerNotifications()
    {
        var gateway = Stand.Connected();
        gateway.RunQuery("INSERT INTO Users (UserID, FirstName, Surname) VALUES (5, 'Ann', 'Lee'), (6, 'Bob', 'Ray')");
        gateway.RunQuery("INSERT INTO Devices (DeviceID, DeviceName, SerialNumber, DeviceAddress) VALUES (1, 'Front reader', '1234567', 101)");
        // The two seeded events fall on 1 and 2 March. The two records the gateway adds below fall
        // outside those dates, so the date-bounded queries never count them.
        gateway.RunQuery("INSERT INTO Events (EventDateTime, EventTypeID, Address, UserID, CardNumber) VALUES ('2024-03-01 08:00:00', 20, 101, 5, 1001), ('2024-03-02 09:30:00', 21, 101, 6, 1002)");
        // Casting 20 gives a Net2EventTypes value the enum does not name; the raw form takes the
        // type and subtype as plain numbers.
        Assert.True(gateway.AddEventRecord((EventViewEnums.Net2EventTypes)20, EventViewEnums.Net2EventSubTypes.None, 101, 1, "granted", 5, "1001", 0, 0, 0, 0));
        Assert.True(gateway.AddEventRecordRaw(22, 3, 101, 2, "denied", 6, "bad", 0, 0, 0, 0));

        var march = gateway.GetEventLog(new DateTime(2024, 3, 1), new DateTime(2024, 3, 2, 23, 59, 59), new[] { 20, 21 }, new int[0]);
        Assert.Equal(2, march.Tables[0].Rows.Count);
        // With both bounds at DateTime.MinValue and an empty type list, all four events come back.
        Assert.Equal(4, gateway.GetEventLog(DateTime.MinValue, DateTime.MinValue, new int[0], new[] { 1, 2 }).Tables[0].Rows.Count);

        var day = gateway.GetLogRecordsForDay(new DateTime(2024, 3, 1));
        Assert.Equal("1001 Ann Front reader 1234567", string.Join(" ", day.Select(r => r.CardNumber + " " + r.FirstName + " " + r.PeripheralName + " " + r.SerialNumber)));
        // The range ends at midnight on 2 March, yet it still includes the 09:30 event that day,
        // so the end date counts as a whole day.
        Assert.Equal(2, gateway.GetLogRecordsForRange(new DateTime(2024, 3, 1), new DateTime(2024, 3, 2)).Count);
        // User 6 gives the seeded type 21 and then the added type 22; an unknown user gives an
        // empty list.
        Assert.Equal(new int?[] { 21, 22 }, gateway.GetLogRecordsForUser(6).Select(r => r.EventTypeID));
        Assert.Empty(gateway.GetLogRecordsForUser(77));

        var seen = new List<string>();
        // The handler gets the event time plus seven values, in the order EventId, EventType,
        // EventSubType, Address, SubAddress, UserId, CardNumber.
        gateway.SubscribeAccessEvent((time, a, b, c, d, e, f, g) => seen.Add(string.Join(" ", a, b, c, d, e, f, g)));
        gateway.GetOemClient().RaiseAccessEvent(new EventView { EventDateTime = DateTime.Now, EventId = 900, EventType = 20, EventSubType = 1, Address = 101, SubAddress = 2, UserId = 5, CardNumber = 1001 });
        Assert.Equal(new[] { "900 20 1 101 2 5 1001" }, seen);

        // A reconnect that needs no new login carries on with the same session.
        int connected = 0;
        gateway.AddConnected(() => connected++);
        // A disconnect clears IsConnected. A reconnect with ReAuthenticationRequired false sets it
        // again and fires the connected callback once.
        gateway.GetOemClient().RaiseDisconnected();
        Assert.False(gateway.IsConnected);
        gateway.GetOemClient().RaiseReconnected(false);
        Assert.True(gateway.IsConnected);
        Assert.Equal(1, connected);
    }

    [Fact]
    public void AddsUpdatesAndDeletesTimezones()
    {
        var gateway = Stand.Connected();
        // Slot times sit on 30 December 1899, day zero of OLE Automation dates, so only the hours
        // added to it differ.
        var day = new DateTime(1899, 12, 30);
        Assert.True(gateway.AddTimezone("Office", new[] { new TimeslotItem(day.AddHours(8), day.AddHours(17), 1), new TimeslotItem(day.AddHours(9), day.AddHours(13), 6) }));
        Assert.True(gateway.AddTimezone("Night", new[] { new TimeslotItem(day.AddHours(20), day.AddHours(23), 0) }));
        // Timezones get ids 1 and 2 in the order they are added, and the summary reads, for
        // example, "Timezone 1: 2 timeslot(s)".
        Assert.Equal("Timezone 1: 2 timeslot(s)", gateway.GetTimezoneSummary(1));

        // An update replaces the slot list, so Office drops to one slot. An empty name and an
        // empty slot array leave Night's name and its single slot unchanged.
        Assert.True(gateway.UpdateTimezone(1, "Office hours", new[] { new TimeslotItem(day.AddHours(7), day.AddHours(19), 2) }));
        Assert.True(gateway.UpdateTimezone(2, "", new TimeslotItem[0]));
        // The list is not in id order: Night, with id 2, comes first.
        Assert.Equal(new[] { "2:Night", "1:Office hours" }, gateway.GetTimezones().Select(t => t.GetId() + ":" + t.GetName()));
        Assert.Equal("Timezone 1: 1 timeslot(s)", gateway.GetTimezoneSummary(1));
        Assert.Equal("Timezone 2: 1 timeslot(s)", gateway.GetTimezoneSummary(2));

        // Rows naming the timezone go with it.
        gateway.RunQuery("INSERT INTO AccessLevelDetails (AccessLevelID, AreaID, TimezoneID) VALUES (1, 1, 2), (1, 2, 1)");
        gateway.RunQuery("INSERT INTO UserReaderAreas (UserID, AreaID, TimezoneID) VALUES (1, 1, 2), (1, 2, 1)");
        // An id with no timezone gives false. Afterwards only timezone 1's rows and its single
        // timeslot remain, and asking for the deleted timezone's name throws.
        Assert.True(gateway.DeleteTimezone(2));
        Assert.False(gateway.DeleteTimezone(99));
        Assert.Equal("1|1", string.Join("|", new[] { "AccessLevelDetails", "UserReaderAreas" }.Select(t => gateway.RunQuery("SELECT TimezoneID FROM " + t).Tables[0].Rows.Cast<DataRow>().Single()[0])));
        Assert.Throws<GatewayException>(() => gateway.GetTimezoneName(2));
        Assert.Equal(1, gateway.RunQuery("SELECT * FROM Timeslots").Tables[0].Rows.Count);
    }

    [Fact]
    public void ReadsSystemInfoVersionsSettingsAndDevices()
    {
        var gateway = Stand.Connected();
        // The StringTable result changes as devices are added and again once the application
        // setting below is stored.
        Assert.Equal(StringTable.GetString567(), gateway.DetectControllerType());
        gateway.RunQuery("INSERT INTO UserFieldNames (FieldIndex, FieldName) VALUES (1, 'Badge'), (13, 'Permission type')");
        gateway.RunQuery("INSERT INTO Devices (DeviceID, DeviceName, DeviceDescription, SerialNumber, DeviceAddress, DeviceTypeID, MacAddress) VALUES (1, 'ctl-1', 'CLS door', 'SN-1', 301, 10, '00:11:22:33:44:55'), (2, 'ctl-2', 'PLS door', 'SN-2', 302, 11, NULL)");
        gateway.RunQuery("INSERT INTO DeviceAreas (DeviceID, AreaID, AreaTypeID, Description) VALUES (1, 10, 1, 'Lobby'), (1, 11, 2, 'Street'), (2, 12, 1, 'Lab')");
        Assert.Equal(StringTable.GetString565(), gateway.DetectControllerType());
        var rows = gateway.GetSystemInfoRows(false, false);
        // Without the two flags, 18 rows come back, and row 5 holds user field 1's name. With both
        // flags, 20 rows come back, and row 18 holds field 13's name.
        Assert.Equal(18, rows.Count);
        Assert.Equal("Badge", rows[5].GetValue());
        var withAll = gateway.GetSystemInfoRows(true, true);
        Assert.Equal(20, withAll.Count);
        Assert.Equal("Permission type", withAll[18].GetValue());
        gateway.SetApplicationSetting(StringTable.GetString860(), StringTable.GetString693(), StringTable.GetString861(), new byte[] { 0, 0, 0, 3 });
        Assert.Equal(StringTable.GetString572(), gateway.DetectControllerType());

        // The parts 6, 6, 0, 0 show as "6.06", with the minor part padded to two digits; 6.6.0 is
        // supported and 5.2.9999 is not.
        Assert.Equal(new[] { 6, 6, 0, 0 }, gateway.GetServerVersionParts());
        Assert.Equal(gateway.GetServerVersion(), OemGateway.GetClientVersion());
        Assert.Equal("6.06", gateway.VersionText());
        Assert.True(OemGateway.IsSupportedVersion(new[] { 6, 6, 0 }));
        Assert.False(OemGateway.IsSupportedVersion(new[] { 5, 2, 9999 }));

        // With no setting stored, the PIN length is 4. A stored byte 6 raises it to 6, and
        // clearing the setting brings it back to 4.
        Assert.Equal(4, gateway.GetPinLength());
        gateway.SetApplicationSetting(StringTable.GetString860(), StringTable.GetString1139(), StringTable.GetString1137(), new byte[] { 6 });
        gateway.SetApplicationSetting(StringTable.GetString860(), StringTable.GetString1136(), StringTable.GetString1137(), new byte[] { 1 });
        Assert.Equal(6, gateway.GetPinLength());
        // The second setting turns auto lock on but leaves auto unlock off; clearing the setting
        // turns auto lock off again.
        Assert.True(gateway.IsAutoLockEnabled());
        Assert.False(gateway.IsAutoUnlockEnabled());
        Assert.True(gateway.ClearApplicationSetting(StringTable.GetString860(), StringTable.GetString1139()));
        Assert.True(gateway.ClearApplicationSetting(StringTable.GetString860(), StringTable.GetString1136()));
        Assert.Equal(4, gateway.GetPinLength());
        Assert.False(gateway.IsAutoLockEnabled());

        var devices = gateway.GetDeviceRecords();
        // devices[1] is the ctl-1 device. Its host name comes from DeviceName, ToArea from its
        // area of type 1 and FromArea from its area of type 2.
        Assert.Equal("ctl-1 Lobby Street", devices[1].HostName + " " + devices[1].ToArea.Description + " " + devices[1].FromArea.Description);
        // Only address 301 counts as a primary id here. GetDeviceSerial looks a device up by
        // DeviceID and throws for an unknown one.
        Assert.Equal(new[] { 301 }, gateway.GetPrimaryIds());
        Assert.Equal("SN-2", gateway.GetDeviceSerial(2));
        Assert.Throws<GatewayException>(() => gateway.GetDeviceSerial(99));
    }
}
