/*
 * Plain data types and helpers shared by the gateway code. They cover connection settings read
 * from the settings file, a masker for secrets in logs, an exception for failed server calls, a
 * small SQL text builder, and typed readers for DataRow cells. There are also records for IO
 * boards, devices, log events, users, areas, access levels and timeslots. The helpers keep no
 * state except SqlBuilder, which gathers conditions until ToString joins them. The records are
 * filled through setters or constructors, and only GetFullName, GetCustomFieldValuesNoZero and
 * GetRelayState compute anything.
 */
namespace Bridges
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using Globals;

    /// <summary>
    /// Where OemGateway.TryConnect finds the server and the operator to sign in with.
    /// </summary>
    public interface ConnectionSettings
    {
        string GetHost();
        int GetPort();
        int GetOperatorId();
        string GetPassword();
    }

    /// <summary>
    /// The connection settings kept in the shared settings store (see SettingsStoreBase).
    /// </summary>
    public class OemCredentials : ConnectionSettings
    {
        public const string DefaultHost = "localhost";

        public const int DefaultPort = 8025;

        public const int DefaultOperatorId = 1;

        /// <summary>
        /// Each instance opens its own SettingsFile. Every getter asks it for one key, passing the
        /// matching default constant above where there is one.
        /// </summary>
        private readonly SettingsFile settings = new SettingsFile();

        public string GetHost()
        {
            return this.settings.GetString(SettingsStoreBase.HostKey, DefaultHost);
        }

        public int GetPort()
        {
            return this.settings.GetInt(SettingsStoreBase.PortKey, DefaultPort);
        }

        public int GetOperatorId()
        {
            return this.settings.GetInt(SettingsStoreBase.OperatorIdKey, DefaultOperatorId);
        }

        public string GetPassword()
        {
            // No default is passed here, so what a missing password gives depends on
            // SettingsFile.GetSecret.
            return this.settings.GetSecret(SettingsStoreBase.PasswordKey);
        }
    }

    public static class SecretMasker
    {
        /// <summary>
        /// Text to log in place of a secret; hideLength gives a fixed mask instead of one star per character.
        /// </summary>
        public static string Mask(string secret, bool hideLength)
        {
            if (string.IsNullOrEmpty(secret))
            {
                return string.Empty;
            }
            // Null or empty gives "". Otherwise "abc" gives "***", or "********" with hideLength,
            // so that mask shows nothing about the length.
            return new string('*', hideLength ? 8 : secret.Length);
        }
    }

    /// <summary>
    /// A failed call to the access-control server.
    /// </summary>
    public class GatewayException : Exception
    {
        /// <summary>
        /// Carries only a message; no inner exception is kept.
        /// </summary>
        public GatewayException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Builds a query from a base text, WHERE conditions (joined with AND) and an ORDER BY list.
    /// </summary>
    public class SqlBuilder
    {
        private readonly string baseQuery;

        private readonly List<string> conditions = new List<string>();

        /// <summary>
        /// Null until OrderBy is called. A later OrderBy call replaces the columns instead of
        /// adding to them.
        /// </summary>
        private string order;

        public SqlBuilder(string baseQuery)
        {
            this.baseQuery = baseQuery;
        }

        public void AddWhere(string condition)
        {
            // Conditions are joined with AND exactly as given, with no parentheses added, so a
            // condition containing OR must bring its own.
            this.conditions.Add(condition);
        }

        public void OrderBy(string columns)
        {
            this.order = columns;
        }

        /// <summary>
        /// Take a base of "SELECT * FROM Users", the conditions "Active = 1" and "UserID &gt; 0",
        /// and the order "Surname". These give "SELECT * FROM Users WHERE Active = 1 AND UserID
        /// &gt; 0 ORDER BY Surname". The base text must not already contain WHERE or ORDER BY.
        /// ToString leaves the builder unchanged, so it can be called again.
        /// </summary>
        public override string ToString()
        {
            string text = this.baseQuery;
            if (this.conditions.Count > 0)
            {
                text += " WHERE " + string.Join(" AND ", this.conditions);
            }
            if (!string.IsNullOrEmpty(this.order))
            {
                text += " ORDER BY " + this.order;
            }
            return text;
        }

        /// <summary>
        /// Makes a value safe inside a quoted SQL literal.
        /// </summary>
        public static string Escape(string value)
        {
            // Each single quote is doubled, so it's becomes it''s, and null becomes "".
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        public static string FormatDate(DateTime date)
        {
            // The invariant culture and the 24-hour HH give the same text on every machine; 5:07
            // PM gives 17:07:00 as the time part.
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string JoinIds(IEnumerable<int> ids)
        {
            // The ids 3, 5 and 9 give "3,5,9", the shape of an IN (...) list. No ids give "".
            return string.Join(",", ids);
        }
    }

    /// <summary>
    /// Reads query results; each getter gives the default when the cell is missing, null or of another type.
    /// </summary>
    public static class DataRowReader
    {
        /// <summary>
        /// True when the result holds a table and, unless allowEmpty, at least one row.
        /// </summary>
        public static bool HasRows(DataSet dataSet, bool allowEmpty)
        {
            // Only the first table is checked for rows.
            return dataSet != null && dataSet.Tables.Count > 0 && (allowEmpty || dataSet.Tables[0].Rows.Count > 0);
        }

        private static object GetCell(DataRow row, int index)
        {
            // A null row, an index outside the columns and a DBNull cell all become null, which
            // every getter turns into its default.
            if (row == null || index < 0 || index >= row.Table.Columns.Count || row.IsNull(index))
            {
                return null;
            }
            return row[index];
        }

        public static int GetInt(DataRow row, int index, int defaultValue)
        {
            int? value = GetNullableInt(row, index);
            // A cell that is missing, null or not convertible gives defaultValue.
            return value.HasValue ? value.Value : defaultValue;
        }

        public static int? GetNullableInt(DataRow row, int index)
        {
            try
            {
                object cell = GetCell(row, index);
                // Convert takes numeric text and other number types: "12" gives 12, and 2.5 gives
                // 2 because Convert rounds halves to even. "abc" throws FormatException and too
                // large a value throws OverflowException; both are caught below as null.
                return cell == null ? (int?)null : Convert.ToInt32(cell, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string GetString(DataRow row, int index, string defaultValue)
        {
            object cell = GetCell(row, index);
            // Any non-null cell is turned into text, with numbers and dates in invariant-culture
            // form.
            return cell == null ? defaultValue : Convert.ToString(cell, CultureInfo.InvariantCulture);
        }

        public static string GetText(DataRow row, int index)
        {
            // Null, not "", marks a missing or null cell.
            return GetString(row, index, null);
        }

        public static bool GetBool(DataRow row, int index, bool defaultValue)
        {
            try
            {
                object cell = GetCell(row, index);
                // Convert.ToBoolean takes "true" or "false" in any case, and numbers, where
                // non-zero is true. The string "1" throws FormatException and so yields
                // defaultValue.
                return cell == null ? defaultValue : Convert.ToBoolean(cell, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static DateTime GetDateTime(DataRow row, int index, bool timeOfDayOnly)
        {
            return GetDateTime(row, index, DateTime.MinValue, timeOfDayOnly);
        }

        /// <summary>
        /// With timeOfDayOnly the date part is dropped (the result lies on DateTime.MinValue's day).
        /// </summary>
        public static DateTime GetDateTime(DataRow row, int index, DateTime defaultValue, bool timeOfDayOnly)
        {
            DateTime value;
            try
            {
                object cell = GetCell(row, index);
                // Text that does not parse as a date, such as "abc", falls to the default through
                // the catch.
                value = cell == null ? defaultValue : Convert.ToDateTime(cell, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = defaultValue;
            }
            // An 08:30 value on any day becomes 08:30 on DateTime.MinValue's day, so such values
            // compare by time alone. The default is reduced the same way.
            return timeOfDayOnly ? DateTime.MinValue.Add(value.TimeOfDay) : value;
        }
    }

    /// <summary>
    /// An IO board with its inputs and outputs; the outputs are its relays.
    /// </summary>
    public class IoBoard
    {
        /// <summary>
        /// One input or output line. Index is stored as given and is independent of the point's
        /// position in its list.
        /// </summary>
        private class IoPoint
        {
            public int Index;
            public string Description;
            public bool State;
            public int TimeActivated;
        }

        private readonly List<IoPoint> inputs = new List<IoPoint>();

        private readonly List<IoPoint> outputs = new List<IoPoint>();

        private string name;

        private string description;

        private int address;

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
        }

        public string GetDescription()
        {
            return this.description;
        }

        public void SetDescription(string value)
        {
            this.description = value;
        }

        public int GetAddress()
        {
            return this.address;
        }

        public void SetAddress(int value)
        {
            this.address = value;
        }

        public void AddInput(int index, string inputDescription, bool state, int timeActivated)
        {
            // Points are kept in the order of the calls, and a repeated index is not checked.
            this.inputs.Add(new IoPoint { Index = index, Description = inputDescription, State = state, TimeActivated = timeActivated });
        }

        public void AddOutput(int index, string outputDescription, bool state, int timeActivated)
        {
            this.outputs.Add(new IoPoint { Index = index, Description = outputDescription, State = state, TimeActivated = timeActivated });
        }

        /// <summary>
        /// Outputs count as relays, so this is the number of AddOutput calls.
        /// </summary>
        public int GetRelayCount()
        {
            return this.outputs.Count;
        }

        /// <summary>
        /// relayIndex is the position in the order AddOutput was called, not an IoPoint.Index
        /// value. A position outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public bool GetRelayState(int relayIndex)
        {
            return this.outputs[relayIndex].State;
        }
    }

    /// <summary>
    /// An id and a name, with a parameterless constructor for filling through the setters.
    /// </summary>
    public class IdNamePair
    {
        private int id;

        private string name;

        public IdNamePair()
        {
        }

        public IdNamePair(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int GetId()
        {
            return this.id;
        }

        public void SetId(int value)
        {
            this.id = value;
        }

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
        }
    }

    public class NameValuePair
    {
        private string name;

        private string value;

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string text)
        {
            this.name = text;
        }

        public string GetValue()
        {
            return this.value;
        }

        public void SetValue(string text)
        {
            this.value = text;
        }
    }

    public class DoorStatus
    {
        /// <summary>
        /// Both values are fixed here, and the private setters allow no later change.
        /// </summary>
        public DoorStatus(int address, int statusFlag)
        {
            this.Address = address;
            this.StatusFlag = statusFlag;
        }

        public int Address { get; private set; }

        /// <summary>
        /// Bits of Net2Base.DAO.DoorStatusFlags.
        /// </summary>
        public int StatusFlag { get; private set; }
    }

    /// <summary>
    /// A device and the two areas it joins: the area it leads to and the area it leads from.
    /// </summary>
    public class DeviceRecord
    {
        public class AreaLink
        {
            public int AreaIndex;
            public int Address;
            public int SubAddress;
            public int DeviceType;
            public int DomainIndex;
            public string Description;
            public string MacAddress;
        }

        /// <summary>
        /// ToArea and FromArea stay null until SetToArea or SetFromArea is called.
        /// </summary>
        public DeviceRecord(int deviceId, string hostName, bool isGenericOemClient)
        {
            this.DeviceId = deviceId;
            this.HostName = hostName;
            this.IsGenericOemClient = isGenericOemClient;
        }

        public int DeviceId { get; private set; }

        public string HostName { get; private set; }

        public bool IsGenericOemClient { get; private set; }

        public AreaLink ToArea { get; private set; }

        public AreaLink FromArea { get; private set; }

        /// <summary>
        /// Each call replaces the whole link with a new object, so a second call overwrites every
        /// field.
        /// </summary>
        public void SetToArea(int areaIndex, int address, int subAddress, int deviceType, int domainIndex, string description, string macAddress)
        {
            this.ToArea = new AreaLink { AreaIndex = areaIndex, Address = address, SubAddress = subAddress, DeviceType = deviceType, DomainIndex = domainIndex, Description = description, MacAddress = macAddress };
        }

        public void SetFromArea(int areaIndex, int address, int subAddress, int deviceType, int domainIndex, string description, string macAddress)
        {
            this.FromArea = new AreaLink { AreaIndex = areaIndex, Address = address, SubAddress = subAddress, DeviceType = deviceType, DomainIndex = domainIndex, Description = description, MacAddress = macAddress };
        }
    }

    /// <summary>
    /// The properties follow the column order of the event queries StringTable.GetString1027 to
    /// GetString1029. The nullable ones come from LEFT JOIN columns, and DeviceDeleted is 1 when no
    /// device row matched the event.
    /// </summary>
    public class Net2LogRecord
    {
        public int EventID { get; set; }
        public DateTime EventTime { get; set; }
        public int? UserID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public int? SerialNumber { get; set; }
        public int? SubAddress { get; set; }
        public string PeripheralName { get; set; }
        public int? EventTypeID { get; set; }
        public string EventTypeDescription { get; set; }
        public int? EventSubTypeID { get; set; }
        public string EventSubTypeDescription { get; set; }
        public string EventDetails { get; set; }
        public int? CardNumber { get; set; }
        public int DeviceDeleted { get; set; }
    }

    /// <summary>
    /// A user record whose FieldN properties are custom fields 1 to 14, in the order
    /// GetCustomFieldValuesNoZero returns them.
    /// </summary>
    public class Net2UserInfo
    {
        public int UserId { get; set; }
        public int AccessLevelId { get; set; }
        public string AccessLevelName { get; set; }
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public DateTime? ActivationDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public bool Active { get; set; }
        public bool AlarmUser { get; set; }
        public bool AntiPassbackUser { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Telephone { get; set; }
        public string Extension { get; set; }
        public string Fax { get; set; }
        public string PinCode { get; set; }
        public string Field1_100 { get; set; }
        public string Field2_100 { get; set; }
        public string Field3_50 { get; set; }
        public string Field4_50 { get; set; }
        public string Field5_50 { get; set; }
        public string Field6_50 { get; set; }
        public string Field7_50 { get; set; }
        public string Field8_50 { get; set; }
        public string Field9_50 { get; set; }
        public string Field10_50 { get; set; }
        public string Field11_50 { get; set; }
        public string Field12_50 { get; set; }
        public string Field13_Memo { get; set; }
        public string Field14_50 { get; set; }

        /// <summary>
        /// The custom fields indexed by field number as the server client takes them: slot 0 is unused (null).
        /// </summary>
        public string[] GetCustomFieldValuesNoZero()
        {
            // Slot n holds custom field n, so the array has 15 entries and [14] is Field14_50.
            // Index 0 is left null so that field numbers need no offset.
            return new string[]
            {
                null,
                this.Field1_100,
                this.Field2_100,
                this.Field3_50,
                this.Field4_50,
                this.Field5_50,
                this.Field6_50,
                this.Field7_50,
                this.Field8_50,
                this.Field9_50,
                this.Field10_50,
                this.Field11_50,
                this.Field12_50,
                this.Field13_Memo,
                this.Field14_50
            };
        }

        public string GetFullName(bool withMiddleName)
        {
            List<string> parts = new List<string>();
            // The middle name is passed as null, and so skipped, unless withMiddleName is set.
            foreach (string part in new string[] { this.FirstName, withMiddleName ? this.MiddleName : null, this.Surname })
            {
                // Null or blank parts are dropped and the rest are trimmed. A first name " X ", a
                // blank middle name and the surname "Y" give "X Y"; all parts blank give "".
                if (!string.IsNullOrWhiteSpace(part))
                {
                    parts.Add(part.Trim());
                }
            }
            return string.Join(" ", parts);
        }
    }

    public class ReaderAreaView
    {
        public int AreaId { get; set; }
        public string ReaderAreaName { get; set; }
        public int TimezoneId { get; set; }
    }

    /// <summary>
    /// Holds an area id and a timezone id, both fixed at construction.
    /// </summary>
    public class AccessLevelDetailItem
    {
        private readonly int areaId;

        private readonly int timezoneId;

        public AccessLevelDetailItem(int areaId, int timezoneId)
        {
            this.areaId = areaId;
            this.timezoneId = timezoneId;
        }

        public int GetAreaId()
        {
            return this.areaId;
        }

        public int GetTimezoneId()
        {
            return this.timezoneId;
        }
    }

    /// <summary>
    /// Start, end and day are fixed at construction and have getters only.
    /// </summary>
    public class TimeslotItem
    {
        private readonly DateTime start;

        private readonly DateTime end;

        private readonly int day;

        public TimeslotItem(DateTime start, DateTime end, int day)
        {
            this.start = start;
            this.end = end;
            this.day = day;
        }

        public DateTime GetStart()
        {
            return this.start;
        }

        public DateTime GetEnd()
        {
            return this.end;
        }

        public int GetDay()
        {
            return this.day;
        }
    }
}
