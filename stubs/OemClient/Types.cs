// Stand-in for the access-control server's client library: the views, data sets, enums and event
// types that OemClient's calls take and return. Only the members the gateway uses.
namespace Paxton.Net2.OemClientLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    public static class EventViewEnums
    {
        // The event types the stand-in writes itself (EventTypes table); others pass through as numbers.
        public enum Net2EventTypes
        {
            None = 0,
            ClockIn = 1,
            ClockOut = 2,
            DoorOpened = 3,
            DoorClosed = 4,
            DoorControlled = 5,
            AccessDeniedFlashed = 6,
            AccessPermittedFlashed = 7,
            AlarmSilenced = 8,
            RelayActivated = 9,
            LockdownStarted = 10,
            LockdownEnded = 11,
            MonitoringStarted = 12,
            MonitoringStopped = 13,
            AntiPassbackReset = 14
        }

        public enum Net2EventSubTypes
        {
            None = 0
        }
    }

    public class IoBoardRelaySetting
    {
        public enum IoBoardSettingStates
        {
            Inactive = 0,
            Active = 1
        }

        public short RelayIndex { get; set; }

        // Milliseconds; -1 keeps the relay in the new state.
        public int RelayOpenDuration { get; set; }

        public IoBoardSettingStates RelaySetting { get; set; }
    }

    public class Net2OemReconnectedEventArgs : EventArgs
    {
        public Net2OemReconnectedEventArgs(bool reAuthenticationRequired)
        {
            this.ReAuthenticationRequired = reAuthenticationRequired;
        }

        public bool ReAuthenticationRequired { get; private set; }
    }

    public class Net2OemDisconnectedEventArgs : EventArgs
    {
    }

    public interface IOperators
    {
        Dictionary<int, string> UsersDictionary();
    }

    public interface IIoBoards
    {
        DataSet IOBoardsDataSource { get; }
    }

    public interface IIoBoardInputs
    {
        DataSet IoBoardInputsDataSource { get; }
    }

    public interface IIoBoardOutputs
    {
        DataSet IoBoardOutputsDataSource { get; }
    }

    public interface IDepartments
    {
        DataSet DepartmentsDataSource { get; }
    }

    public interface IIndividualReaderAreas
    {
        IndividualReaderAreasSet IndividualReaderAreasDataSource { get; }
    }

    public interface IAccessLevels
    {
        AccessLevelsSet AccessLevelsDataSource { get; }
    }

    public interface IAccessLevelDetails
    {
        AccessLevelDetailSet AccessLevelDetailsDataSource { get; }
    }

    public interface IUsers
    {
        DataSet UsersDataSource { get; }

        Dictionary<int, IUserView> UsersList();
    }

    public interface IUserView
    {
        int UserId { get; }
        int AccessLevelId { get; }
        string AccessLevel { get; }
        int DepartmentId { get; }
        string Department { get; }
        DateTime ActivationDate { get; }
        DateTime ExpiryDate { get; }
        bool Active { get; }
        bool AlarmUser { get; }
        bool AntiPassbackUser { get; }
        string FirstName { get; }
        string MiddleName { get; }
        string Surname { get; }
        string Telephone { get; }
        string Extension { get; }
        string Fax { get; }
        string PIN { get; }
        string Field1_100 { get; }
        string Field2_100 { get; }
        string Field3_50 { get; }
        string Field4_50 { get; }
        string Field5_50 { get; }
        string Field6_50 { get; }
        string Field7_50 { get; }
        string Field8_50 { get; }
        string Field9_50 { get; }
        string Field10_50 { get; }
        string Field11_50 { get; }
        string Field12_50 { get; }
        string Field13_Memo { get; }
        string Field14_50 { get; }
    }

    public interface IDoors
    {
        DataSet DoorsDataSource { get; }

        List<IDoorView> DoorsList();
    }

    public interface IDoorView
    {
        int Address { get; }
        int StatusFlag { get; }
    }

    public interface IEvents
    {
        DataSet EventsDataSource { get; }
    }

    public interface IEventView
    {
        DateTime EventDateTime { get; }
        int EventId { get; }
        short EventType { get; }
        short EventSubType { get; }
        int Address { get; }
        short SubAddress { get; }
        int UserId { get; }
        int CardNumber { get; }
    }

    public interface ITimesheetUsersDetail
    {
        Dictionary<int, ITimesheetUsersDetailView> TimesheetUsersDetailList();
    }

    // One clock-in or clock-out record of a user.
    public interface ITimesheetUsersDetailView
    {
        int UserId { get; }
        DateTime ClockTime { get; }
        bool ClockedIn { get; }
    }

    public class EventView : IEventView
    {
        public DateTime EventDateTime { get; set; }
        public int EventId { get; set; }
        public short EventType { get; set; }
        public short EventSubType { get; set; }
        public int Address { get; set; }
        public short SubAddress { get; set; }
        public int UserId { get; set; }
        public int CardNumber { get; set; }
    }

    public class AccessLevelsSet : DataSet, IAccessLevels
    {
        public AccessLevelsSet()
        {
            this.AccessLevel = new AccessLevelDataTable();
            this.Tables.Add(this.AccessLevel);
        }

        public AccessLevelDataTable AccessLevel { get; private set; }

        AccessLevelsSet IAccessLevels.AccessLevelsDataSource
        {
            get { return this; }
        }

        public class AccessLevelDataTable : DataTable
        {
            public AccessLevelDataTable() : base("AccessLevel")
            {
                this.Columns.Add("AccessLevelID", typeof(int));
                this.Columns.Add("AccessLevelName", typeof(string));
            }

            public DataRow AddAccessLevelRow(int AccessLevelID, string AccessLevelName)
            {
                return this.Rows.Add(AccessLevelID, AccessLevelName);
            }
        }
    }

    public class IndividualReaderAreasSet : DataSet, IIndividualReaderAreas
    {
        public IndividualReaderAreasSet()
        {
            this.IndividualReaderAreas = new IndividualReaderAreasDataTable();
            this.Tables.Add(this.IndividualReaderAreas);
        }

        public IndividualReaderAreasDataTable IndividualReaderAreas { get; private set; }

        IndividualReaderAreasSet IIndividualReaderAreas.IndividualReaderAreasDataSource
        {
            get { return this; }
        }

        public class IndividualReaderAreasDataTable : DataTable
        {
            public IndividualReaderAreasDataTable() : base("IndividualReaderAreas")
            {
                this.Columns.Add("AreaID", typeof(int));
                this.Columns.Add("ReaderAreaName", typeof(string));
                this.Columns.Add("TimezoneID", typeof(int));
            }

            public DataRow AddIndividualReaderAreasRow(int AreaID, string ReaderAreaName, int TimezoneID)
            {
                return this.Rows.Add(AreaID, ReaderAreaName, TimezoneID);
            }
        }
    }

    public class AccessLevelDetailSet : DataSet, IAccessLevelDetails
    {
        public AccessLevelDetailSet()
        {
            this.AccessLevelDetail = new AccessLevelDetailDataTable();
            this.Tables.Add(this.AccessLevelDetail);
        }

        public AccessLevelDetailDataTable AccessLevelDetail { get; private set; }

        AccessLevelDetailSet IAccessLevelDetails.AccessLevelDetailsDataSource
        {
            get { return this; }
        }

        public class AccessLevelDetailDataTable : DataTable
        {
            public AccessLevelDetailDataTable() : base("AccessLevelDetail")
            {
                this.Columns.Add("AccessLevelName", typeof(string));
                this.Columns.Add("AreaID", typeof(int));
                this.Columns.Add("ReaderAreaName", typeof(string));
                this.Columns.Add("TimezoneID", typeof(int));
                this.Columns.Add("TimezoneName", typeof(string));
                this.Columns.Add("AccessLevelID", typeof(int));
                this.Columns.Add("AccessLevelDetailID", typeof(int));
                this.Columns.Add("DomainID", typeof(int));
            }

            public DataRow AddAccessLevelDetailRow(string AccessLevelName, int AreaID, string ReaderAreaName, int TimezoneID, string TimezoneName, int AccessLevelID, int AccessLevelDetailID, int DomainID)
            {
                return this.Rows.Add(AccessLevelName, AreaID, ReaderAreaName, TimezoneID, TimezoneName, AccessLevelID, AccessLevelDetailID, DomainID);
            }
        }
    }

    public class TimezonesSet : DataSet
    {
        public class TimeslotsRow : DataRow
        {
            internal TimeslotsRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class TimeslotsDataTable : DataTable
        {
            public TimeslotsDataTable() : base("Timeslots")
            {
                this.Columns.Add("TimeslotID", typeof(int));
                this.Columns.Add("TimezoneID", typeof(int));
                this.Columns.Add("StartTime", typeof(DateTime));
                this.Columns.Add("EndTime", typeof(DateTime));
                this.Columns.Add("Day", typeof(short));
            }

            public TimeslotsRow AddTimeslotsRow(int TimeslotID, int TimezoneID, DateTime StartTime, DateTime EndTime, short Day)
            {
                return (TimeslotsRow)this.Rows.Add(TimeslotID, TimezoneID, StartTime, EndTime, Day);
            }

            protected override Type GetRowType()
            {
                return typeof(TimeslotsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TimeslotsRow(builder);
            }
        }
    }

    public class CardsSet : DataSet
    {
        public CardsSet()
        {
            this.Card = new CardDataTable();
            this.Tables.Add(this.Card);
        }

        public CardDataTable Card { get; private set; }

        public class CardRow : DataRow
        {
            internal CardRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class CardDataTable : DataTable
        {
            public CardDataTable() : base("Card")
            {
                this.Columns.Add("UserID", typeof(int));
                this.Columns.Add("CardNumber", typeof(int));
                this.Columns.Add("Lost", typeof(bool));
                this.Columns.Add("IssueDate", typeof(DateTime));
                this.Columns.Add("CardTypeID", typeof(int));
                this.Columns.Add("ExpiryDate", typeof(DateTime));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Comment", typeof(string));
            }

            public CardRow AddCardRow(int UserID, int CardNumber, bool Lost, DateTime IssueDate, int CardTypeID, DateTime ExpiryDate, string Description, string Comment)
            {
                return (CardRow)this.Rows.Add(UserID, CardNumber, Lost, IssueDate, CardTypeID, ExpiryDate, Description, Comment);
            }

            protected override Type GetRowType()
            {
                return typeof(CardRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CardRow(builder);
            }
        }
    }

    // The plain views: each holds the rows a View... call read.
    internal class RecordView : IOperators, IIoBoards, IIoBoardInputs, IIoBoardOutputs, IDepartments, IUsers, IDoors, IEvents, ITimesheetUsersDetail
    {
        private readonly DataSet data;

        public RecordView(DataSet data)
        {
            this.data = data;
        }

        private DataRowCollection Rows
        {
            get { return this.data.Tables[0].Rows; }
        }

        public DataSet IOBoardsDataSource { get { return this.data; } }
        public DataSet IoBoardInputsDataSource { get { return this.data; } }
        public DataSet IoBoardOutputsDataSource { get { return this.data; } }
        public DataSet DepartmentsDataSource { get { return this.data; } }
        public DataSet UsersDataSource { get { return this.data; } }
        public DataSet DoorsDataSource { get { return this.data; } }
        public DataSet EventsDataSource { get { return this.data; } }

        public Dictionary<int, string> UsersDictionary()
        {
            Dictionary<int, string> result = new Dictionary<int, string>();
            foreach (DataRow row in this.Rows)
            {
                result[(int)row["OperatorID"]] = (string)row["OperatorName"];
            }
            return result;
        }

        public Dictionary<int, IUserView> UsersList()
        {
            Dictionary<int, IUserView> result = new Dictionary<int, IUserView>();
            foreach (DataRow row in this.Rows)
            {
                result[(int)row["UserID"]] = new UserView(row);
            }
            return result;
        }

        public List<IDoorView> DoorsList()
        {
            List<IDoorView> result = new List<IDoorView>();
            foreach (DataRow row in this.Rows)
            {
                result.Add(new DoorView { Address = (int)row["Address"], StatusFlag = (int)row["StatusFlag"] });
            }
            return result;
        }

        public Dictionary<int, ITimesheetUsersDetailView> TimesheetUsersDetailList()
        {
            Dictionary<int, ITimesheetUsersDetailView> result = new Dictionary<int, ITimesheetUsersDetailView>();
            foreach (DataRow row in this.Rows)
            {
                result[(int)row["EventID"]] = new ClockView
                {
                    UserId = (int)row["UserID"],
                    ClockTime = (DateTime)row["EventDateTime"],
                    ClockedIn = (int)row["EventTypeID"] == (int)EventViewEnums.Net2EventTypes.ClockIn
                };
            }
            return result;
        }

        private class DoorView : IDoorView
        {
            public int Address { get; set; }
            public int StatusFlag { get; set; }
        }

        private class ClockView : ITimesheetUsersDetailView
        {
            public int UserId { get; set; }
            public DateTime ClockTime { get; set; }
            public bool ClockedIn { get; set; }
        }
    }

    // One row of UsersView.
    internal class UserView : IUserView
    {
        private readonly DataRow row;

        public UserView(DataRow row)
        {
            this.row = row;
        }

        private string Text(string column)
        {
            return this.row[column] as string;
        }

        private DateTime Date(string column)
        {
            return this.row[column] as DateTime? ?? DateTime.MinValue;
        }

        public int UserId { get { return (int)this.row["UserID"]; } }
        public int AccessLevelId { get { return (int)this.row["AccessLevelID"]; } }
        public string AccessLevel { get { return this.Text("AccessLevel"); } }
        public int DepartmentId { get { return (int)this.row["DepartmentID"]; } }
        public string Department { get { return this.Text("Department"); } }
        public DateTime ActivationDate { get { return this.Date("ActivationDate"); } }
        public DateTime ExpiryDate { get { return this.Date("ExpiryDate"); } }
        public bool Active { get { return (bool)this.row["Active"]; } }
        public bool AlarmUser { get { return (bool)this.row["AlarmUser"]; } }
        public bool AntiPassbackUser { get { return (bool)this.row["AntiPassbackUser"]; } }
        public string FirstName { get { return this.Text("FirstName"); } }
        public string MiddleName { get { return this.Text("MiddleName"); } }
        public string Surname { get { return this.Text("Surname"); } }
        public string Telephone { get { return this.Text("Telephone"); } }
        public string Extension { get { return this.Text("Extension"); } }
        public string Fax { get { return this.Text("Fax"); } }
        public string PIN { get { return this.Text("PIN"); } }
        public string Field1_100 { get { return this.Text("Field1_100"); } }
        public string Field2_100 { get { return this.Text("Field2_100"); } }
        public string Field3_50 { get { return this.Text("Field3_50"); } }
        public string Field4_50 { get { return this.Text("Field4_50"); } }
        public string Field5_50 { get { return this.Text("Field5_50"); } }
        public string Field6_50 { get { return this.Text("Field6_50"); } }
        public string Field7_50 { get { return this.Text("Field7_50"); } }
        public string Field8_50 { get { return this.Text("Field8_50"); } }
        public string Field9_50 { get { return this.Text("Field9_50"); } }
        public string Field10_50 { get { return this.Text("Field10_50"); } }
        public string Field11_50 { get { return this.Text("Field11_50"); } }
        public string Field12_50 { get { return this.Text("Field12_50"); } }
        public string Field13_Memo { get { return this.Text("Field13_Memo"); } }
        public string Field14_50 { get { return this.Text("Field14_50"); } }
    }
}
