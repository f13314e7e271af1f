// Stand-in for the access-control server's client library. The real server commands door controllers
// and is not rebuilt: this client keeps host and port but opens no socket. The server's data lives in
// an SQLite file (OEMCLIENT_DB, else <CommonApplicationData>/OemClient/oem.db), created from schema.sql;
// commands are recorded there (door and relay state, settings, Events rows) for the reading calls.
using System.Reflection;

[assembly: AssemblyVersion("6.6.0.0")]
[assembly: AssemblyFileVersion("6.6.0.0")]
[assembly: AssemblyInformationalVersion("6.6.0.0")]

namespace Paxton.Net2.OemClientLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using Mono.Data.Sqlite;
    using Net2EventSubTypes = EventViewEnums.Net2EventSubTypes;
    using Net2EventTypes = EventViewEnums.Net2EventTypes;

    public class OemClient : IDisposable
    {
        // Users.AccessLevelID of a user whose rights come from several levels or individual areas.
        public const int AdvancedPermissionsAccessLevelId = 99999999;

        // Where the lockdown state is kept (ApplicationSettings; value {1} during a lockdown, else {0}).
        public const string LockdownCategory = "Gateway";
        public const string LockdownSettingName = "Lockdown";
        public const string LockdownPlatform = "Client";

        private static readonly string[] FieldColumns =
        {
            "Field1_100", "Field2_100", "Field3_50", "Field4_50", "Field5_50", "Field6_50", "Field7_50",
            "Field8_50", "Field9_50", "Field10_50", "Field11_50", "Field12_50", "Field13_Memo", "Field14_50"
        };

        private SqliteConnection connection;

        public delegate void Net2ServerReconnectedHandler(object sender, Net2OemReconnectedEventArgs e);

        public delegate void Net2ServerDisconnectedHandler(object sender, Net2OemDisconnectedEventArgs e);

        public delegate void Net2AcuEventHandler(object sender, IEventView e);

        public event Net2ServerReconnectedHandler Net2ServerReconnected;

        public event Net2ServerDisconnectedHandler Net2ServerDisconnected;

        public event Net2AcuEventHandler Net2AccessEvent;

        public OemClient(string host, int port)
        {
            this.Host = host;
            this.Port = port;
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        public string LastErrorMessage { get; private set; }

        public int LastCreatedUserId { get; private set; }

        public static string DatabasePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("OEMCLIENT_DB");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "OemClient", "oem.db");
                }
                return path;
            }
        }

        public bool CanAuthenticate
        {
            get { return this.Run(() => this.GetConnection() != null, false); }
        }

        public bool AdvancedPermissionsEnabled
        {
            get { return this.Run(() => Convert.ToBoolean(this.Scalar("SELECT AdvancedPermissions FROM ServerInfo")), false); }
        }

        // The server's notifications: raised only by a test's own call.
        public void RaiseDisconnected()
        {
            this.Net2ServerDisconnected?.Invoke(this, new Net2OemDisconnectedEventArgs());
        }

        public void RaiseReconnected(bool reAuthenticationRequired)
        {
            this.Net2ServerReconnected?.Invoke(this, new Net2OemReconnectedEventArgs(reAuthenticationRequired));
        }

        public void RaiseAccessEvent(IEventView accessEvent)
        {
            this.Net2AccessEvent?.Invoke(this, accessEvent);
        }

        public void Dispose()
        {
            if (this.connection != null)
            {
                this.connection.Dispose();
                this.connection = null;
            }
        }

        // Operators and SQL

        public string AuthenticateUser(int operatorId, string password)
        {
            return this.Run(() => this.CheckOperator(operatorId, password) ? (string)this.Scalar("SELECT OperatorName FROM Operators WHERE OperatorID = @p0", operatorId) : null, null);
        }

        public int GetOperatorLevel(int operatorId)
        {
            return this.Run(() =>
            {
                object level = this.Scalar("SELECT OperatorLevel FROM Operators WHERE OperatorID = @p0", operatorId);
                Require(level != null, "Unknown operator " + operatorId + ".");
                return Convert.ToInt32(level);
            }, -1);
        }

        // On success the result holds the operator's name and level.
        public bool ValidateOperator(int operatorId, string password, out Dictionary<string, int> result)
        {
            Dictionary<string, int> found = null;
            bool valid = this.Run(() =>
            {
                if (!this.CheckOperator(operatorId, password))
                {
                    return false;
                }
                DataRow row = this.Fill("SELECT OperatorName, OperatorLevel FROM Operators WHERE OperatorID = @p0", operatorId).Tables[0].Rows[0];
                found = new Dictionary<string, int> { { (string)row[0], (int)row[1] } };
                return true;
            }, false);
            result = found;
            return valid;
        }

        public IOperators GetListOfOperators()
        {
            return this.View("SELECT OperatorID, OperatorName FROM Operators ORDER BY OperatorID");
        }

        public DataSet QueryDb(string sql, params object[] args)
        {
            return this.Run(() => this.Fill(sql, args), null);
        }

        public byte[] GetApplicationSetting(string category, string settingName, string categoryPlatform)
        {
            return this.Run(() => this.Scalar("SELECT Value FROM ApplicationSettings WHERE Category = @p0 AND SettingName = @p1 AND CategoryPlatform = @p2", category, settingName, categoryPlatform) as byte[], null);
        }

        public bool SetApplicationSetting(string category, string settingName, string categoryPlatform, byte[] value)
        {
            return this.Run(() => this.Exec("INSERT OR REPLACE INTO ApplicationSettings (Category, SettingName, CategoryPlatform, Value) VALUES (@p0, @p1, @p2, @p3)", category, settingName, categoryPlatform, value) == 1, false);
        }

        // Users

        public IUsers ViewUserRecords()
        {
            return this.View("SELECT * FROM UsersView ORDER BY UserID");
        }

        public IUsers ViewUserRecords(string where)
        {
            return this.View("SELECT * FROM UsersView WHERE " + where + " ORDER BY UserID");
        }

        // The flag has no meaning for the stand-in's single site.
        public IUsers ViewUserRecords(string where, bool flag)
        {
            return this.ViewUserRecords(where);
        }

        public bool AddUserRecord(int userId, int accessLevelId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, int domainForced, int domainInterlock, bool active, string fax, DateTime expiryDate, string[] fields)
        {
            return this.AddUserRecord(userId, accessLevelId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, domainForced, domainInterlock, active, fax, expiryDate, fields, null);
        }

        public bool AddUserRecord(int userId, int accessLevelId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, int domainForced, int domainInterlock, bool active, string fax, DateTime expiryDate, string[] fields, Image portrait)
        {
            return this.SaveUser(userId, true, accessLevelId, null, null, 0, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, portrait) > 0;
        }

        public int AddNewUser(int accessLevelId, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, int domainForced, int domainInterlock, bool active, string fax, DateTime expiryDate, string[] fields)
        {
            return this.AddNewUser(accessLevelId, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, domainForced, domainInterlock, active, fax, expiryDate, fields, null, false);
        }

        public int AddNewUser(int accessLevelId, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, int domainForced, int domainInterlock, bool active, string fax, DateTime expiryDate, string[] fields, Image portrait, bool overrideExclude)
        {
            return this.SaveUser(0, true, accessLevelId, null, null, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, portrait);
        }

        public int AddNewUser(IIndividualReaderAreas areas, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, int domainForced, int domainInterlock, bool active, string fax, DateTime expiryDate, string[] fields)
        {
            return this.SaveUser(0, true, 0, new AccessLevelsSet.AccessLevelDataTable(), AreasOf(areas), departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, null);
        }

        public int AddNewAdvancedPermissionsUser(AccessLevelsSet.AccessLevelDataTable accessLevels, IndividualReaderAreasSet.IndividualReaderAreasDataTable areas, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, int domainForced, int domainInterlock, bool active, string fax, DateTime expiryDate, string[] fields, bool overrideExclude)
        {
            return this.AddNewAdvancedPermissionsUser(accessLevels, areas, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, domainForced, domainInterlock, active, fax, expiryDate, fields, null, overrideExclude);
        }

        public int AddNewAdvancedPermissionsUser(AccessLevelsSet.AccessLevelDataTable accessLevels, IndividualReaderAreasSet.IndividualReaderAreasDataTable areas, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, int domainForced, int domainInterlock, bool active, string fax, DateTime expiryDate, string[] fields, Image portrait, bool overrideExclude)
        {
            return this.SaveUser(0, true, 0, accessLevels, areas, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, portrait);
        }

        public bool UpdateUserRecord(int userId, int accessLevelId, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] fields)
        {
            return this.UpdateUserRecord(userId, accessLevelId, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, null, false, false);
        }

        public bool UpdateUserRecord(int userId, int accessLevelId, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] fields, Image portrait, bool overrideExclude, bool portraitOnly)
        {
            return this.SaveUser(userId, false, accessLevelId, null, null, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, portrait) > 0;
        }

        public bool UpdateUserRecord(int userId, IIndividualReaderAreas areas, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] fields)
        {
            return this.SaveUser(userId, false, 0, new AccessLevelsSet.AccessLevelDataTable(), AreasOf(areas), departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, null) > 0;
        }

        public bool UpdateUserRecord(int userId, AccessLevelsSet.AccessLevelDataTable accessLevels, IndividualReaderAreasSet.IndividualReaderAreasDataTable areas, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] fields, bool overrideExclude)
        {
            return this.UpdateUserRecord(userId, accessLevels, areas, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, null, overrideExclude, false);
        }

        public bool UpdateUserRecord(int userId, AccessLevelsSet.AccessLevelDataTable accessLevels, IndividualReaderAreasSet.IndividualReaderAreasDataTable areas, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] fields, Image portrait, bool overrideExclude, bool portraitOnly)
        {
            return this.SaveUser(userId, false, 0, accessLevels, areas, departmentId, antiPassbackUser, alarmUser, firstName, middleName, surname, telephone, extension, pin, cardSerial, activationDate, active, fax, expiryDate, fields, portrait) > 0;
        }

        public bool PurgeUser(int userId)
        {
            return this.Run(() =>
            {
                using (SqliteTransaction transaction = this.GetConnection().BeginTransaction())
                {
                    Require(this.Exec("DELETE FROM Users WHERE UserID = @p0", userId) == 1, "User " + userId + " does not exist.");
                    foreach (string table in new[] { "Cards", "VehicleRegistrations", "UserAccessLevels", "UserReaderAreas", "TemporaryAccess" })
                    {
                        this.Exec("DELETE FROM " + table + " WHERE UserID = @p0", userId);
                    }
                    transaction.Commit();
                }
                return true;
            }, false);
        }

        public bool ResetUserAPB(int userId)
        {
            return this.Run(() =>
            {
                this.RequireUser(userId);
                this.Log(Net2EventTypes.AntiPassbackReset, 0, 0, userId, null);
                return true;
            }, false);
        }

        public IIndividualReaderAreas ViewUserIndividualAccessAdvancedPermissions(int userId)
        {
            return this.Run(() => this.Load(new IndividualReaderAreasSet(), "SELECT u.AreaID, a.ReaderAreaName, u.TimezoneID FROM UserReaderAreas u LEFT JOIN Areas a ON a.AreaID = u.AreaID WHERE u.UserID = @p0", userId), null);
        }

        public IAccessLevels ViewUserAccessLevelsAdvancedPermissions(int userId)
        {
            return this.Run(() => this.Load(new AccessLevelsSet(), "SELECT u.AccessLevelID, l.AccessLevelName FROM UserAccessLevels u LEFT JOIN AccessLevels l ON l.AccessLevelID = u.AccessLevelID WHERE u.UserID = @p0", userId), null);
        }

        public ITimesheetUsersDetail ViewTimesheetUsersDetail(int userId)
        {
            return this.View("SELECT * FROM Events WHERE UserID = @p0 AND EventTypeID IN (@p1, @p2) ORDER BY EventDateTime", userId, (int)Net2EventTypes.ClockIn, (int)Net2EventTypes.ClockOut);
        }

        public bool SetUserTemporaryAccess(int userId, int areaId, DateTime until)
        {
            return this.Run(() =>
            {
                this.RequireUser(userId);
                return this.Exec("INSERT OR REPLACE INTO TemporaryAccess (UserID, AreaID, ExpiryDate) VALUES (@p0, @p1, @p2)", userId, areaId, until) == 1;
            }, false);
        }

        public bool SetUserTemporaryAccess(int userId, int areaId, TimeSpan period)
        {
            return this.SetUserTemporaryAccess(userId, areaId, DateTime.Now + period);
        }

        public bool RevokeUserTemporaryAccess(int userId)
        {
            return this.Run(() => Require(this.Exec("DELETE FROM TemporaryAccess WHERE UserID = @p0", userId) == 1, "User " + userId + " has no temporary access."), false);
        }

        public bool UserHasTemporaryAccess(int userId)
        {
            return this.Run(() => this.Scalar("SELECT ExpiryDate FROM TemporaryAccess WHERE UserID = @p0", userId) is DateTime until && until > DateTime.Now, false);
        }

        // Cards and vehicle registrations

        public bool AddCard(int cardNumber, int cardTypeId, int userId)
        {
            return this.Run(() =>
            {
                this.RequireUser(userId);
                return this.Exec("INSERT INTO Cards (CardNumber, UserID, CardTypeID) VALUES (@p0, @p1, @p2)", cardNumber, userId, cardTypeId) == 1;
            }, false);
        }

        public bool UpdateCard(CardsSet.CardRow card)
        {
            return this.Run(() => Require(this.Exec("UPDATE Cards SET UserID = @p1, CardTypeID = @p2, Lost = @p3 WHERE CardNumber = @p0", card["CardNumber"], card["UserID"], card["CardTypeID"], card["Lost"]) == 1, "Card " + card["CardNumber"] + " does not exist."), false);
        }

        public bool DeleteCard(int cardNumber)
        {
            return this.Run(() => Require(this.Exec("DELETE FROM Cards WHERE CardNumber = @p0", cardNumber) == 1, "Card " + cardNumber + " does not exist."), false);
        }

        public bool AddVehicleRegistration(int userId, string registration)
        {
            return this.Run(() =>
            {
                this.RequireUser(userId);
                return this.Exec("INSERT INTO VehicleRegistrations (UserID, Registration) VALUES (@p0, @p1)", userId, registration) == 1;
            }, false);
        }

        public bool DeleteVehicleRegistration(int userId, string registration)
        {
            return this.Run(() => Require(this.Exec("DELETE FROM VehicleRegistrations WHERE UserID = @p0 AND Registration = @p1", userId, registration) > 0, "Vehicle registration " + registration + " of user " + userId + " does not exist."), false);
        }

        // Departments

        public IDepartments ViewDepartments()
        {
            return this.View("SELECT DepartmentID, DepartmentName FROM Departments ORDER BY DepartmentID");
        }

        public bool AddDepartment(string name)
        {
            return this.Run(() => this.Exec("INSERT INTO Departments (DepartmentName) VALUES (@p0)", name) == 1, false);
        }

        public bool UpdateDepartment(int departmentId, string name)
        {
            return this.Run(() => Require(this.Exec("UPDATE Departments SET DepartmentName = @p1 WHERE DepartmentID = @p0", departmentId, name) == 1, "Department " + departmentId + " does not exist."), false);
        }

        public bool DeleteDepartment(int departmentId)
        {
            return this.Run(() =>
            {
                Require(this.Exec("DELETE FROM Departments WHERE DepartmentID = @p0", departmentId) == 1, "Department " + departmentId + " does not exist.");
                this.Exec("UPDATE Users SET DepartmentID = 0 WHERE DepartmentID = @p0", departmentId);
                return true;
            }, false);
        }

        // Access levels

        public IAccessLevels ViewAccessLevels()
        {
            return this.Run(() => this.Load(new AccessLevelsSet(), "SELECT AccessLevelID, AccessLevelName FROM AccessLevels ORDER BY AccessLevelID"), null);
        }

        public IIndividualReaderAreas ViewAccessLevels(int accessLevelId)
        {
            return this.Run(() => this.Load(new IndividualReaderAreasSet(), "SELECT d.AreaID, a.ReaderAreaName, d.TimezoneID FROM AccessLevelDetails d LEFT JOIN Areas a ON a.AreaID = d.AreaID WHERE d.AccessLevelID = @p0", accessLevelId), null);
        }

        public IAccessLevelDetails ViewAccessLevelDetail(int accessLevelId)
        {
            return this.Run(() =>
            {
                this.RequireAccessLevel(accessLevelId);
                return this.Load(new AccessLevelDetailSet(), "SELECT l.AccessLevelName, d.AreaID, a.ReaderAreaName, d.TimezoneID, t.TimezoneName, d.AccessLevelID, d.AccessLevelDetailID, 0 FROM AccessLevelDetails d JOIN AccessLevels l ON l.AccessLevelID = d.AccessLevelID LEFT JOIN Areas a ON a.AreaID = d.AreaID LEFT JOIN Timezones t ON t.TimezoneID = d.TimezoneID WHERE d.AccessLevelID = @p0 ORDER BY d.AccessLevelDetailID", accessLevelId);
            }, null);
        }

        public bool AddAccessLevel(string name, AccessLevelDetailSet details)
        {
            return this.Run(() =>
            {
                using (SqliteTransaction transaction = this.GetConnection().BeginTransaction())
                {
                    this.Exec("INSERT INTO AccessLevels (AccessLevelName) VALUES (@p0)", name);
                    this.SaveAccessLevelDetails(this.LastId(), details);
                    transaction.Commit();
                }
                return true;
            }, false);
        }

        // A null name keeps the current one.
        public bool UpdateAccessLevel(int accessLevelId, string name, AccessLevelDetailSet details)
        {
            return this.Run(() =>
            {
                using (SqliteTransaction transaction = this.GetConnection().BeginTransaction())
                {
                    this.RequireAccessLevel(accessLevelId);
                    this.Exec("UPDATE AccessLevels SET AccessLevelName = COALESCE(@p1, AccessLevelName) WHERE AccessLevelID = @p0", accessLevelId, name);
                    this.SaveAccessLevelDetails(accessLevelId, details);
                    transaction.Commit();
                }
                return true;
            }, false);
        }

        public bool DeleteAccessLevel(int accessLevelId)
        {
            return this.Run(() =>
            {
                Require(this.Exec("DELETE FROM AccessLevels WHERE AccessLevelID = @p0", accessLevelId) == 1, "Access level " + accessLevelId + " does not exist.");
                this.Exec("DELETE FROM AccessLevelDetails WHERE AccessLevelID = @p0", accessLevelId);
                this.Exec("DELETE FROM UserAccessLevels WHERE AccessLevelID = @p0", accessLevelId);
                return true;
            }, false);
        }

        // Timezones

        public bool AddTimezone(string name, TimezonesSet.TimeslotsRow[] timeslots)
        {
            return this.Run(() =>
            {
                using (SqliteTransaction transaction = this.GetConnection().BeginTransaction())
                {
                    this.Exec("INSERT INTO Timezones (TimezoneName) VALUES (@p0)", name);
                    this.SaveTimeslots(this.LastId(), timeslots);
                    transaction.Commit();
                }
                return true;
            }, false);
        }

        public bool UpdateTimezone(int timezoneId, TimezonesSet.TimeslotsRow[] timeslots)
        {
            return this.UpdateTimezone(timezoneId, null, timeslots);
        }

        public bool UpdateTimezone(int timezoneId, string name, TimezonesSet.TimeslotsRow[] timeslots)
        {
            return this.Run(() =>
            {
                using (SqliteTransaction transaction = this.GetConnection().BeginTransaction())
                {
                    Require(this.Exec("UPDATE Timezones SET TimezoneName = COALESCE(@p1, TimezoneName) WHERE TimezoneID = @p0", timezoneId, name) == 1, "Timezone " + timezoneId + " does not exist.");
                    this.SaveTimeslots(timezoneId, timeslots);
                    transaction.Commit();
                }
                return true;
            }, false);
        }

        public bool DeleteTimezone(int timezoneId)
        {
            return this.Run(() =>
            {
                Require(this.Exec("DELETE FROM Timezones WHERE TimezoneID = @p0", timezoneId) == 1, "Timezone " + timezoneId + " does not exist.");
                this.Exec("DELETE FROM Timeslots WHERE TimezoneID = @p0", timezoneId);
                this.Exec("DELETE FROM AccessLevelDetails WHERE TimezoneID = @p0", timezoneId);
                this.Exec("DELETE FROM UserReaderAreas WHERE TimezoneID = @p0", timezoneId);
                return true;
            }, false);
        }

        // Doors, IO boards and controllers

        public IDoors ViewDoors()
        {
            return this.View("SELECT * FROM Doors ORDER BY Address");
        }

        public IDoors ViewDoors(int address)
        {
            return this.View("SELECT * FROM Doors WHERE Address = @p0", address);
        }

        public bool OpenDoor(int address)
        {
            return this.DoorCommand(address, "DoorOpen = 1, StatusFlag = StatusFlag | 1", Net2EventTypes.DoorOpened, null);
        }

        public bool CloseDoor(int address)
        {
            return this.DoorCommand(address, "DoorOpen = 0, StatusFlag = StatusFlag & ~1", Net2EventTypes.DoorClosed, null);
        }

        // Opens the door for the given time (0 = until closed); the mode applies when it closes.
        public bool ControlDoorEx(int address, byte controlType, byte controlFlags, uint duration, byte doorModeOnClose)
        {
            // In this stub the control type, flags and duration only go into the event's details
            // text, and the door row stays marked open until CloseDoor is called; the server
            // closes the door itself once the duration runs out.
            return this.DoorCommand(address, "DoorOpen = 1, StatusFlag = StatusFlag | 1, DoorModeOnClose = @p1", Net2EventTypes.DoorControlled, "type " + controlType + ", flags " + controlFlags + ", duration " + duration, doorModeOnClose);
        }

        /// <summary>
        /// Here the door row is left unchanged (the null change turns into a no-op update that only
        /// checks the door exists), and the count appears only in the logged event; the server
        /// flashes the reader's indicator.
        /// </summary>
        public bool FlashAccessDenied(int address, int count)
        {
            return this.DoorCommand(address, null, Net2EventTypes.AccessDeniedFlashed, count.ToString());
        }

        public bool FlashAccessPermitted(int address, int count)
        {
            return this.DoorCommand(address, null, Net2EventTypes.AccessPermittedFlashed, count.ToString());
        }

        public bool SilenceAlarm(int[] inputIndexes)
        {
            return this.Run(() =>
            {
                foreach (int input in inputIndexes)
                {
                    this.Log(Net2EventTypes.AlarmSilenced, input, 0, null, null);
                }
                return true;
            }, false);
        }

        public bool InitiateLockdown()
        {
            return this.SetLockdown(1, Net2EventTypes.LockdownStarted);
        }

        public bool EndLockdown()
        {
            return this.SetLockdown(0, Net2EventTypes.LockdownEnded);
        }

        public IIoBoards ViewIoBoards()
        {
            return this.View("SELECT * FROM IoBoards ORDER BY Address");
        }

        public IIoBoardInputs ViewIoBoardInputs(int address)
        {
            return this.View("SELECT * FROM IoBoardInputs WHERE Address = @p0 ORDER BY InputIndex", address);
        }

        public IIoBoardOutputs ViewIoBoardOutputs(int address)
        {
            return this.View("SELECT * FROM IoBoardOutputs WHERE Address = @p0 ORDER BY RelayIndex", address);
        }

        public bool ActivateIoBoardRelays(int address, IoBoardRelaySetting[] settings)
        {
            return this.Run(() =>
            {
                Require(this.Scalar("SELECT Address FROM IoBoards WHERE Address = @p0", address) != null, "IO board " + address + " does not exist.");
                foreach (IoBoardRelaySetting setting in settings)
                {
                    this.Exec("INSERT OR IGNORE INTO IoBoardOutputs (Address, RelayIndex) VALUES (@p0, @p1)", address, setting.RelayIndex);
                    this.Exec("UPDATE IoBoardOutputs SET RelayActive = @p2, RelayOpenDuration = @p3 WHERE Address = @p0 AND RelayIndex = @p1", address, setting.RelayIndex, setting.RelaySetting == IoBoardRelaySetting.IoBoardSettingStates.Active, setting.RelayOpenDuration);
                    this.Log(Net2EventTypes.RelayActivated, address, setting.RelayIndex, null, setting.RelaySetting + ", " + setting.RelayOpenDuration + " ms");
                }
                return true;
            }, false);
        }

        public bool MonitorAcu(int address)
        {
            // In this stub monitoring only sets Devices.Monitored and logs an event, so
            // Net2AccessEvent fires only when RaiseAccessEvent is called; with the server,
            // monitoring an ACU is what starts its live events arriving.
            return this.SetMonitoring(address, true, Net2EventTypes.MonitoringStarted);
        }

        public bool StopMonitoringAcu(int address)
        {
            return this.SetMonitoring(address, false, Net2EventTypes.MonitoringStopped);
        }

        // Events

        public IEvents ViewEvents(int maximum, string where, string orderBy)
        {
            string sql = "SELECT * FROM Events" + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where) + (string.IsNullOrEmpty(orderBy) ? string.Empty : " ORDER BY " + orderBy);
            return this.View(sql + " LIMIT @p0", maximum);
        }

        public bool AddEventRecord(Net2EventTypes eventType, Net2EventSubTypes eventSubType, int deviceAddress, short subIndex, string details, int userId, string cardSerialNumber, int requestTimeout, int openTime, int doorModeOnClose, int currentStatus)
        {
            int cardNumber;
            int? card = int.TryParse(cardSerialNumber, out cardNumber) ? cardNumber : (int?)null;
            return this.Run(() => this.Log(eventType, deviceAddress, subIndex, userId, details, (int)eventSubType, card), false);
        }

        public bool AddClockInRecord(int userId)
        {
            return this.Run(() => this.Log(Net2EventTypes.ClockIn, 0, 0, userId, null), false);
        }

        public bool AddClockOutRecord(int userId)
        {
            return this.Run(() => this.Log(Net2EventTypes.ClockOut, 0, 0, userId, null), false);
        }

        // Helpers

        private T Run<T>(Func<T> call, T failed)
        {
            this.LastErrorMessage = string.Empty;
            try
            {
                return call();
            }
            catch (Exception ex)
            {
                this.LastErrorMessage = ex.Message;
                return failed;
            }
        }

        private static bool Require(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
            return true;
        }

        private SqliteConnection GetConnection()
        {
            if (this.connection == null)
            {
                string path = DatabasePath;
                bool create = !File.Exists(path);
                if (create)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                }
                SqliteConnection db = new SqliteConnection("Data Source=" + path);
                db.Open();
                this.connection = db;
                if (create)
                {
                    using (StreamReader reader = new StreamReader(typeof(OemClient).Assembly.GetManifestResourceStream("schema.sql")))
                    using (SqliteTransaction transaction = db.BeginTransaction())
                    {
                        this.Exec(reader.ReadToEnd());
                        transaction.Commit();
                    }
                }
            }
            return this.connection;
        }

        private SqliteCommand Command(string sql, object[] args)
        {
            SqliteCommand command = this.GetConnection().CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            }
            return command;
        }

        private int Exec(string sql, params object[] args)
        {
            using (SqliteCommand command = this.Command(sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        private object Scalar(string sql, params object[] args)
        {
            using (SqliteCommand command = this.Command(sql, args))
            {
                object value = command.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        private int LastId()
        {
            return Convert.ToInt32(this.Scalar("SELECT last_insert_rowid()"));
        }

        private DataSet Fill(string sql, params object[] args)
        {
            DataSet read = new DataSet();
            using (SqliteCommand command = this.Command(sql, args))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
            {
                adapter.Fill(read);
            }
            // The server's integers are 32-bit; SQLite hands back 64-bit ones.
            DataSet result = new DataSet();
            foreach (DataTable table in read.Tables)
            {
                DataTable copy = table.Clone();
                foreach (DataColumn column in copy.Columns)
                {
                    if (column.DataType == typeof(long))
                    {
                        column.DataType = typeof(int);
                    }
                }
                foreach (DataRow row in table.Rows)
                {
                    copy.Rows.Add(row.ItemArray);
                }
                result.Tables.Add(copy);
            }
            return result;
        }

        private RecordView View(string sql, params object[] args)
        {
            return this.Run(() => new RecordView(this.Fill(sql, args)), null);
        }

        private T Load<T>(T set, string sql, params object[] args) where T : DataSet
        {
            foreach (DataRow row in this.Fill(sql, args).Tables[0].Rows)
            {
                set.Tables[0].Rows.Add(row.ItemArray);
            }
            return set;
        }

        private bool Log(Net2EventTypes eventType, int address, short subAddress, int? userId, string details, int eventSubType = 0, int? cardNumber = null)
        {
            return this.Exec("INSERT INTO Events (EventDateTime, EventTypeID, EventSubTypeID, Address, SubAddress, UserID, CardNumber, EventDetails) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", DateTime.Now, (int)eventType, eventSubType, address, subAddress, userId, cardNumber, details) == 1;
        }

        private bool CheckOperator(int operatorId, string password)
        {
            if (this.Scalar("SELECT Password FROM Operators WHERE OperatorID = @p0", operatorId) as string == (password ?? string.Empty))
            {
                return true;
            }
            this.LastErrorMessage = "Invalid operator ID or password.";
            return false;
        }

        private void RequireUser(int userId)
        {
            Require(this.Scalar("SELECT UserID FROM Users WHERE UserID = @p0", userId) != null, "User " + userId + " does not exist.");
        }

        private void RequireAccessLevel(int accessLevelId)
        {
            Require(this.Scalar("SELECT AccessLevelID FROM AccessLevels WHERE AccessLevelID = @p0", accessLevelId) != null, "Access level " + accessLevelId + " does not exist.");
        }

        private bool DoorCommand(int address, string change, Net2EventTypes eventType, string details, object value = null)
        {
            return this.Run(() =>
            {
                Require(this.Exec("UPDATE Doors SET " + (change ?? "Address = Address") + " WHERE Address = @p0", address, value) == 1, "Door " + address + " does not exist.");
                return this.Log(eventType, address, 0, null, details);
            }, false);
        }

        private bool SetLockdown(byte state, Net2EventTypes eventType)
        {
            return this.SetApplicationSetting(LockdownCategory, LockdownSettingName, LockdownPlatform, new byte[] { state }) && this.Run(() => this.Log(eventType, 0, 0, null, null), false);
        }

        private bool SetMonitoring(int address, bool monitored, Net2EventTypes eventType)
        {
            return this.Run(() =>
            {
                Require(this.Exec("UPDATE Devices SET Monitored = @p1 WHERE DeviceAddress = @p0", address, monitored) > 0, "Controller " + address + " does not exist.");
                return this.Log(eventType, address, 0, null, null);
            }, false);
        }

        private void SaveAccessLevelDetails(int accessLevelId, AccessLevelDetailSet details)
        {
            this.Exec("DELETE FROM AccessLevelDetails WHERE AccessLevelID = @p0", accessLevelId);
            foreach (DataRow row in details.AccessLevelDetail.Rows)
            {
                this.Exec("INSERT INTO AccessLevelDetails (AccessLevelID, AreaID, TimezoneID) VALUES (@p0, @p1, @p2)", accessLevelId, row["AreaID"], row["TimezoneID"]);
            }
        }

        private void SaveTimeslots(int timezoneId, TimezonesSet.TimeslotsRow[] timeslots)
        {
            this.Exec("DELETE FROM Timeslots WHERE TimezoneID = @p0", timezoneId);
            foreach (TimezonesSet.TimeslotsRow row in timeslots)
            {
                this.Exec("INSERT INTO Timeslots (TimezoneID, StartTime, EndTime, Day) VALUES (@p0, @p1, @p2, @p3)", timezoneId, row["StartTime"], row["EndTime"], row["Day"]);
            }
        }

        private static DataTable AreasOf(IIndividualReaderAreas areas)
        {
            return areas != null ? (DataTable)areas.IndividualReaderAreasDataSource.IndividualReaderAreas : new IndividualReaderAreasSet.IndividualReaderAreasDataTable();
        }

        // Adds (userId 0: a new id) or updates a user; returns the id, or -1 with LastErrorMessage.
        // With access-level and area tables the user gets exactly those rights (advanced permissions).
        // On update a null text or field keeps the stored value. Domains, exclusion overrides and the
        // portrait-only flag have no meaning for the stand-in.
        private int SaveUser(int userId, bool isNew, int accessLevelId, DataTable accessLevels, DataTable areas, int departmentId, bool antiPassbackUser, bool alarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string cardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] fields, Image portrait)
        {
            return this.Run(() =>
            {
                if (accessLevels != null)
                {
                    int count = accessLevels.Rows.Count + areas.Rows.Count;
                    accessLevelId = count == 0 ? 0 : (count == 1 && accessLevels.Rows.Count == 1 ? (int)accessLevels.Rows[0]["AccessLevelID"] : AdvancedPermissionsAccessLevelId);
                }
                List<string> columns = new List<string> { "AccessLevelID", "DepartmentID", "ActivationDate", "ExpiryDate", "Active", "AlarmUser", "AntiPassbackUser" };
                List<object> values = new List<object> { accessLevelId, departmentId, activationDate, expiryDate, active, alarmUser, antiPassbackUser };
                string[] names = { "FirstName", "MiddleName", "Surname", "Telephone", "Extension", "Fax", "PIN" };
                string[] texts = { firstName, middleName, surname, telephone, extension, fax, pin };
                for (int i = 0; i < names.Length; i++)
                {
                    if (texts[i] != null || isNew)
                    {
                        columns.Add(names[i]);
                        values.Add(texts[i]);
                    }
                }
                if (fields != null)
                {
                    // fields[0] is unused when the array holds 15 entries.
                    int offset = fields.Length > FieldColumns.Length ? 1 : 0;
                    for (int i = 0; i < FieldColumns.Length && i + offset < fields.Length; i++)
                    {
                        if (fields[i + offset] != null || isNew)
                        {
                            columns.Add(FieldColumns[i]);
                            values.Add(fields[i + offset]);
                        }
                    }
                }
                if (portrait != null)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        portrait.Save(stream, ImageFormat.Png);
                        columns.Add("Picture");
                        values.Add(stream.ToArray());
                    }
                }
                using (SqliteTransaction transaction = this.GetConnection().BeginTransaction())
                {
                    if (isNew)
                    {
                        if (userId > 0)
                        {
                            Require(this.Scalar("SELECT UserID FROM Users WHERE UserID = @p0", userId) == null, "User " + userId + " already exists.");
                            columns.Add("UserID");
                            values.Add(userId);
                        }
                        List<string> marks = new List<string>();
                        for (int i = 0; i < columns.Count; i++)
                        {
                            marks.Add("@p" + i);
                        }
                        this.Exec("INSERT INTO Users (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", marks) + ")", values.ToArray());
                        userId = this.LastId();
                    }
                    else
                    {
                        List<string> sets = new List<string>();
                        for (int i = 0; i < columns.Count; i++)
                        {
                            sets.Add(columns[i] + " = @p" + i);
                        }
                        values.Add(userId);
                        Require(this.Exec("UPDATE Users SET " + string.Join(", ", sets) + " WHERE UserID = @p" + columns.Count, values.ToArray()) == 1, "User " + userId + " does not exist.");
                    }
                    this.Exec("DELETE FROM UserAccessLevels WHERE UserID = @p0", userId);
                    this.Exec("DELETE FROM UserReaderAreas WHERE UserID = @p0", userId);
                    if (accessLevelId == AdvancedPermissionsAccessLevelId)
                    {
                        foreach (DataRow row in accessLevels.Rows)
                        {
                            this.Exec("INSERT INTO UserAccessLevels (UserID, AccessLevelID) VALUES (@p0, @p1)", userId, row["AccessLevelID"]);
                        }
                        foreach (DataRow row in areas.Rows)
                        {
                            this.Exec("INSERT INTO UserReaderAreas (UserID, AreaID, TimezoneID) VALUES (@p0, @p1, @p2)", userId, row["AreaID"], row["TimezoneID"]);
                        }
                    }
                    int cardNumber;
                    if (int.TryParse(cardSerial, out cardNumber))
                    {
                        this.Exec("INSERT INTO Cards (CardNumber, UserID) VALUES (@p0, @p1)", cardNumber, userId);
                    }
                    transaction.Commit();
                }
                if (isNew)
                {
                    this.LastCreatedUserId = userId;
                }
                return userId;
            }, -1);
        }
    }
}
