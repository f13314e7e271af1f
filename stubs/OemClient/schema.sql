-- Stand-in for the access-control server's database: a new database file is created from this
-- script by the stand-in client library (OemClient). Names follow the callers' own names.

CREATE TABLE ServerInfo (
    Version TEXT NOT NULL,
    AdvancedPermissions BIT NOT NULL DEFAULT 1
);

CREATE TABLE Operators (
    OperatorID INTEGER PRIMARY KEY,
    OperatorName TEXT NOT NULL,
    Password TEXT NOT NULL,
    OperatorLevel INT NOT NULL DEFAULT 0
);

CREATE TABLE Departments (
    DepartmentID INTEGER PRIMARY KEY,
    DepartmentName TEXT NOT NULL UNIQUE
);

CREATE TABLE AccessLevels (
    AccessLevelID INTEGER PRIMARY KEY,
    AccessLevelName TEXT NOT NULL
);

CREATE TABLE Areas (
    AreaID INTEGER PRIMARY KEY,
    ReaderAreaName TEXT NOT NULL
);

CREATE TABLE Timezones (
    TimezoneID INTEGER PRIMARY KEY,
    TimezoneName TEXT NOT NULL
);

CREATE TABLE Timeslots (
    TimeslotID INTEGER PRIMARY KEY,
    TimezoneID INT NOT NULL,
    StartTime DATETIME NOT NULL,
    EndTime DATETIME NOT NULL,
    Day SMALLINT NOT NULL
);

CREATE TABLE AccessLevelDetails (
    AccessLevelDetailID INTEGER PRIMARY KEY,
    AccessLevelID INT NOT NULL,
    AreaID INT NOT NULL,
    TimezoneID INT NOT NULL
);

CREATE TABLE Users (
    UserID INTEGER PRIMARY KEY,
    AccessLevelID INT NOT NULL DEFAULT 0,
    DepartmentID INT NOT NULL DEFAULT 0,
    FirstName TEXT,
    MiddleName TEXT,
    Surname TEXT,
    Telephone TEXT,
    Extension TEXT,
    Fax TEXT,
    PIN TEXT,
    ActivationDate DATETIME,
    ExpiryDate DATETIME,
    Active BIT NOT NULL DEFAULT 1,
    AlarmUser BIT NOT NULL DEFAULT 0,
    AntiPassbackUser BIT NOT NULL DEFAULT 0,
    Field1_100 TEXT,
    Field2_100 TEXT,
    Field3_50 TEXT,
    Field4_50 TEXT,
    Field5_50 TEXT,
    Field6_50 TEXT,
    Field7_50 TEXT,
    Field8_50 TEXT,
    Field9_50 TEXT,
    Field10_50 TEXT,
    Field11_50 TEXT,
    Field12_50 TEXT,
    Field13_Memo TEXT,
    Field14_50 TEXT,
    Picture BLOB
);

-- Users with their access level and department names (ViewUserRecords reads this view).
CREATE VIEW UsersView AS
    SELECT Users.*, AccessLevels.AccessLevelName AS AccessLevel, Departments.DepartmentName AS Department
    FROM Users
    LEFT JOIN AccessLevels ON AccessLevels.AccessLevelID = Users.AccessLevelID
    LEFT JOIN Departments ON Departments.DepartmentID = Users.DepartmentID;

-- Advanced permissions: several access levels and/or individual reader areas per user.
CREATE TABLE UserAccessLevels (
    UserID INT NOT NULL,
    AccessLevelID INT NOT NULL
);

CREATE TABLE UserReaderAreas (
    UserID INT NOT NULL,
    AreaID INT NOT NULL,
    TimezoneID INT NOT NULL
);

CREATE TABLE UserFieldNames (
    FieldIndex INTEGER PRIMARY KEY,
    FieldName TEXT NOT NULL
);

CREATE TABLE Cards (
    CardNumber INTEGER PRIMARY KEY,
    UserID INT NOT NULL,
    CardTypeID INT NOT NULL DEFAULT 0,
    Lost BIT NOT NULL DEFAULT 0
);

CREATE TABLE VehicleRegistrations (
    VehicleIndex INTEGER PRIMARY KEY,
    UserID INT NOT NULL,
    Registration TEXT NOT NULL
);

CREATE TABLE TemporaryAccess (
    UserID INTEGER PRIMARY KEY,
    AreaID INT NOT NULL,
    ExpiryDate DATETIME NOT NULL
);

CREATE TABLE Devices (
    DeviceID INTEGER PRIMARY KEY,
    DeviceName TEXT,
    DeviceDescription TEXT,
    SerialNumber TEXT,
    DeviceAddress INT NOT NULL DEFAULT 0,
    DeviceTypeID INT NOT NULL DEFAULT 0,
    DomainID INT NOT NULL DEFAULT 0,
    MacAddress TEXT,
    Monitored BIT NOT NULL DEFAULT 0
);

-- AreaTypeID 1: the area a device leads to; 2: the area it leads from.
CREATE TABLE DeviceAreas (
    DeviceID INT NOT NULL,
    AreaID INT NOT NULL,
    AreaTypeID INT NOT NULL,
    SubAddress INT NOT NULL DEFAULT 0,
    Description TEXT
);

-- StatusFlag bit 1 = open; commands (open, close, control) update the row.
CREATE TABLE Doors (
    Address INTEGER PRIMARY KEY,
    SubAddress INT NOT NULL DEFAULT 0,
    DoorName TEXT,
    OpenTime INT NOT NULL DEFAULT 7000,
    DoorOpen BIT NOT NULL DEFAULT 0,
    StatusFlag INT NOT NULL DEFAULT 0,
    DoorModeOnClose INT NOT NULL DEFAULT 0
);

CREATE TABLE IoBoards (
    Address INTEGER PRIMARY KEY,
    IoBoardName TEXT NOT NULL,
    Description TEXT
);

CREATE TABLE IoBoardInputs (
    Address INT NOT NULL,
    InputIndex INT NOT NULL,
    Description TEXT,
    TimeActivated INT NOT NULL DEFAULT 0,
    Active BIT NOT NULL DEFAULT 0,
    PRIMARY KEY (Address, InputIndex)
);

CREATE TABLE IoBoardOutputs (
    Address INT NOT NULL,
    RelayIndex INT NOT NULL,
    Description TEXT,
    RelayOpenDuration INT NOT NULL DEFAULT 0,
    RelayActive BIT NOT NULL DEFAULT 0,
    PRIMARY KEY (Address, RelayIndex)
);

CREATE TABLE EventTypes (
    EventTypeID INTEGER PRIMARY KEY,
    EventTypeDescription TEXT NOT NULL
);

CREATE TABLE EventSubTypes (
    EventSubTypeID INTEGER PRIMARY KEY,
    EventSubTypeDescription TEXT NOT NULL
);

CREATE TABLE Events (
    EventID INTEGER PRIMARY KEY,
    EventDateTime DATETIME NOT NULL,
    EventTypeID INT NOT NULL,
    EventSubTypeID INT NOT NULL DEFAULT 0,
    Address INT NOT NULL DEFAULT 0,
    SubAddress INT NOT NULL DEFAULT 0,
    UserID INT,
    CardNumber INT,
    EventDetails TEXT
);

CREATE TABLE ApplicationSettings (
    Category TEXT NOT NULL,
    SettingName TEXT NOT NULL,
    CategoryPlatform TEXT NOT NULL,
    Value BLOB,
    PRIMARY KEY (Category, SettingName, CategoryPlatform)
);

-- What a fresh server holds.
INSERT INTO ServerInfo (Version, AdvancedPermissions) VALUES ('6.6.0.0', 1);
INSERT INTO Operators (OperatorID, OperatorName, Password, OperatorLevel) VALUES (1, 'System engineer', 'engineer', 47);
INSERT INTO AccessLevels (AccessLevelID, AccessLevelName) VALUES (0, 'No access');
INSERT INTO EventSubTypes (EventSubTypeID, EventSubTypeDescription) VALUES (0, 'None');
INSERT INTO EventTypes (EventTypeID, EventTypeDescription) VALUES
    (1, 'Clock in'), (2, 'Clock out'), (3, 'Door opened'), (4, 'Door closed'), (5, 'Door controlled'),
    (6, 'Access denied flashed'), (7, 'Access permitted flashed'), (8, 'Alarm silenced'),
    (9, 'Relay activated'), (10, 'Lockdown started'), (11, 'Lockdown ended'), (12, 'Monitoring started'),
    (13, 'Monitoring stopped'), (14, 'Anti-passback reset');
