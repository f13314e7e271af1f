/*
 * Carries out the database side of a user sync: reading, adding, updating and deleting users,
 * cards, departments and access levels through one gateway object. Each method either calls a
 * gateway operation directly or builds SQL from StringTable fragments, runs it with RunQuery and
 * reads the columns by position with the row reader helpers. A gateway failure (a false result, a
 * negative ID, or a result set rejected by HasRows) becomes a GatewayException carrying the
 * gateway's last error message; only card deletion logs a warning instead. The class keeps no
 * state besides the gateway and a static logger, so every call reads the database afresh and the
 * methods need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using App.Text;
using Net2CSVSyncServer.DAOs;

using log4net;
using BasicExtensions = Bridges.DataRowReader;
using DateDefaults = Globals.DateDefaults;

namespace App.Notifications
{

	/// <summary>
	/// Every method delegates to the gateway given to the constructor, so two instances over the
	/// same gateway see the same data.
	/// </summary>
	public class SyncDataService
	{
		/// <summary>
		/// Set once by the constructor and used by every method; there is no null check, so a null
		/// gateway fails at the first call with a NullReferenceException.
		/// </summary>
		private Bridges.OemGateway _DAOStack;

		public SyncDataService(Bridges.OemGateway stack)
		{
			_DAOStack = stack;
		}

		/// <summary>
		/// Returns the gateway's answer unchanged; no error message is read and no exception is
		/// raised here.
		/// </summary>
		public bool HasTemporaryAccess(int n32UserID)
		{
			return _DAOStack.HasTemporaryAccess(n32UserID);
		}

		/// <summary>
		/// Returns the ID of the department with exactly this name, creating the department when
		/// the lookup yields no usable ID. Example: for a missing 'Sales' an info line is logged,
		/// AddDepartment adds it and the ID the gateway then reports for 'Sales' is returned.
		/// </summary>
		public int ResolveDepartmentId(string departmentName)
		{
			// Single quotes in the name are doubled, so O'Neil is sent as 'O''Neil' and stays one
			// SQL literal.
			string strRawSQL = StringTable.GetString3() + EscapeSql(departmentName) + StringTable.GetString4();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			// The code below still copes with zero rows, so passing this check does not guarantee
			// a row; a failure is reported with the gateway's last error text.
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString5() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}

			// -1 marks "not found", and the same -1 is GetInt's default below, so a row whose
			// first column yields the default also counts as not found.
			int n32DepartID = -1;
			if (resultDS.Tables[0].Rows.Count > 0)
			{
				n32DepartID = BasicExtensions.GetInt(resultDS.Tables[0].Rows[0], 0, -1);
			}

			// 0 counts as a valid ID; only negative values fall through to creating the
			// department.
			if (n32DepartID >= 0)
				return n32DepartID;

			// The {0} of GetString7 receives the department name.
			log.InfoFormat(StringTable.GetString7(), departmentName);

			// AddDepartment throws if the add fails and otherwise returns the ID the gateway looks
			// up right after adding.
			return AddDepartment(departmentName);
		}

		/// <summary>
		/// The gateway reports failure with false; this becomes an exception naming the user ID and
		/// the gateway's error text.
		/// </summary>
		public void RevokeTemporaryAccess(int n32UserID)
		{
			if (!_DAOStack.RevokeTemporaryAccess(n32UserID))
			{
				throw new Bridges.GatewayException(string.Format(StringTable.GetString8(), n32UserID, _DAOStack.GetLastErrorMessage()));
			}
		}

		/// <summary>
		/// The ID is an int formatted into the SQL, e.g. 42 gives ... WHERE UserID = 42, so no
		/// quoting is needed.
		/// </summary>
		public string GetUserDisplayName(int n32UserID)
		{
			string strRawSQL = StringTable.GetString9() + string.Format(StringTable.GetString10(), n32UserID);
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			// With false, the check has to reject an empty result: the next line reads Rows[0]
			// without testing the row count.
			if (!BasicExtensions.HasRows(resultDS, false))
			{
				throw new Bridges.GatewayException(string.Format(StringTable.GetString11(), n32UserID) + _DAOStack.GetLastErrorMessage());
			}
			System.Data.DataRow row = resultDS.Tables[0].Rows[0];
			string firstName = BasicExtensions.GetString(row, 0, StringTable.GetString12());
			string middleName = BasicExtensions.GetString(row, 1, StringTable.GetString12());
			string surName = BasicExtensions.GetString(row, 2, StringTable.GetString12());
			return GetFormattedUserName(firstName, middleName, surName);
		}

		/// <summary>
		/// Joins the name parts that differ from GetString12, with GetString13 between them.
		/// Examples: Ann/–/Lee gives "Ann Lee", Ann/Marie/Lee gives "Ann Marie Lee", –/Marie/Lee
		/// gives "Marie Lee", and all three absent gives GetString14.
		/// </summary>
		string GetFormattedUserName(string firstName, string middleName, string surName)
		{
			string userName;
			if (firstName != StringTable.GetString12())
			{
				// A middle name after a first name is used only together with a surname:
				// Ann/Marie/– enters neither inner branch that uses the middle name and yields
				// just "Ann".
				if (middleName != StringTable.GetString12() && surName != StringTable.GetString12())
				{
					userName = firstName + StringTable.GetString13() + middleName + StringTable.GetString13() + surName;
				}
				else if (surName != StringTable.GetString12())
				{
					userName = firstName + StringTable.GetString13() + surName;
				}
				else
				{
					userName = firstName;
				}
			}
			else if (middleName != StringTable.GetString12())
			{
				if (surName != StringTable.GetString12())
				{
					userName = middleName + StringTable.GetString13() + surName;
				}
				else
				{
					userName = middleName;
				}
			}
			else if (surName != StringTable.GetString12())
			{
				userName = surName;
			}
			else
			{
				userName = StringTable.GetString14();
			}
			return userName;
		}

		/// <summary>
		/// Maps each PIN in use to the lowest user ID holding it plus a formatted name from the
		/// grouped row. The SQL groups by PIN, so this query yields each key once and Add meets no
		/// duplicate from it.
		/// </summary>
		public Dictionary<string, PinOwner> GetUserIdsByPin()
		{
			Dictionary<string, PinOwner> records = new Dictionary<string, PinOwner>();
			string strRawSQL = StringTable.GetString15();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString16() + _DAOStack.GetLastErrorMessage());
			}
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				// Indexes 0 to 4 follow the select list of GetString15: ID, first, middle and
				// surname, PIN.
				int userID = BasicExtensions.GetInt(row, 0, -1);
				string firstName = BasicExtensions.GetString(row, 1, StringTable.GetString12());
				string middleName = BasicExtensions.GetString(row, 2, StringTable.GetString12());
				string surName = BasicExtensions.GetString(row, 3, StringTable.GetString12());
				string userFullName = GetFormattedUserName(firstName, middleName, surName);
				string pin = BasicExtensions.GetString(row, 4, StringTable.GetString12());

				records.Add(pin, new PinOwner(userID, userFullName));
			}
			return records;
		}

		public Dictionary<string, Net2User> GetUsersByKeys(string strExtUserIDfield, string sMarkerField, string sMarkerValue)
		{
			Dictionary<string, Net2User> records = new Dictionary<string, Net2User>();

			// The field names are columns of UF's field list (CsvUserSyncer); the value goes as a parameter.
			string strRawSQL = StringTable.GetString17() + sMarkerField + StringTable.GetString18() + StringTable.GetString19()
				+ strExtUserIDfield + StringTable.GetString20() + strExtUserIDfield + StringTable.GetString21();

			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL, sMarkerValue);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString22() + _DAOStack.GetLastErrorMessage());
			}
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				Net2User user = LoadNet2UserFromDataRow(row);
				// The shared mapper leaves AccessLevelID at -1, so column 30 is read here;
				// IsHandled is reset to false for every loaded user.
				user.AccessLevelID = BasicExtensions.GetInt(row, 30, 0);
				user.IsHandled = false;

				// strExtUserIDfield must name both a column and a public string property of the
				// user object, such as Field5_50; a property of another type makes the cast in
				// GetPropertyValue throw. Two users with the same key value make Add throw
				// ArgumentException.
				string propVal = GetPropertyValue(user, strExtUserIDfield);
				if (propVal != null)
				{
					records.Add(propVal, user);
				}
				else
				{
					log.Warn(StringTable.GetString23() + user.FullName); // Only a warning, we can still continue
				}
			}
			return records;
		}

		/// <summary>
		/// The gateway takes the card number first and the user last; the message lists card, type,
		/// user and error in that order.
		/// </summary>
		public void AddCard(int n32UserID, string sCardnumber, int cardType)
		{
			if (!_DAOStack.AddCard(sCardnumber, cardType, n32UserID))
			{
				throw new Bridges.GatewayException(string.Format(StringTable.GetString24(), new object[] { sCardnumber, cardType, n32UserID, _DAOStack.GetLastErrorMessage() }));
			}
		}

		/// <summary>
		/// A false result from PurgeUser throws, so nothing after this call in the caller runs once
		/// a delete fails.
		/// </summary>
		public void DeleteUser(int n32UserID)
		{
			if (!_DAOStack.PurgeUser(n32UserID))
			{
				throw new Bridges.GatewayException(string.Format(StringTable.GetString25(), n32UserID, _DAOStack.GetLastErrorMessage()));
			}
		}

		/// <summary>
		/// A failed card delete is only logged; the caller carries on and gets no signal that the
		/// card remains.
		/// </summary>
		public void DeleteCard(string sCardnumber)
		{
			if (!_DAOStack.DeleteCardByNumber(sCardnumber))
			{
				log.Warn(StringTable.GetString26() + sCardnumber + StringTable.GetString27() + _DAOStack.GetLastErrorMessage() + StringTable.GetString4());
			}
		}

		/// <summary>
		/// Fills both caller-supplied dictionaries from every card and vehicle registration: card
		/// number to user ID, and user ID to card list. Neither may already hold the keys met here,
		/// because Add throws on any repeated key, including a number present in both the card and
		/// the registration table.
		/// </summary>
		public void LoadCards(Dictionary<string, int> dictUserIDCards, Dictionary<int, List<Net2Base.DAO.PaxtonCard>> dictIDvsCardList)
		{
			string strRawSQL = StringTable.GetString28();

			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString29() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
			// Grouping relies on the SQL's ORDER BY 1: a new list is made only when the user ID
			// differs from the previous row's. Rows (5,'1234'), (5,'AB12CD'), (9,'777') give {5:
			// [1234, AB12CD], 9: [777]}.
			int n32LastUserId = -1;
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				string sCardnumber = BasicExtensions.GetString(row, 1, StringTable.GetString30());
				int n32CardType = BasicExtensions.GetInt(row, 2, 0);
				// A missing user ID reads as 0, so such cards are grouped under user 0.
				int n32UserID = BasicExtensions.GetInt(row, 0, 0);

				dictUserIDCards.Add(sCardnumber, n32UserID);

				if (n32LastUserId != n32UserID)
				{
					dictIDvsCardList.Add(n32UserID, new List<Net2Base.DAO.PaxtonCard>());
					n32LastUserId = n32UserID;
				}
				// The type number is cast straight to the card type enum; a number with no named
				// member keeps its numeric value.
				dictIDvsCardList[n32UserID].Add(new Net2Base.DAO.PaxtonCard(sCardnumber, (Net2Base.DAO.CardType)n32CardType));
			}
		}

		/// <summary>
		/// Looks up a public instance property by exact, case-sensitive name; returns null when
		/// there is no readable property of that name or when its value is null.
		/// </summary>
		private string GetPropertyValue(Net2User user, string propName)
		{
			// Get the property information based on the specified property name.
			PropertyInfo propertyInfo = user.GetType().GetProperty(propName, BindingFlags.Public | BindingFlags.Instance);

			if (propertyInfo != null && propertyInfo.CanRead)
			{
				return (string)propertyInfo.GetValue(user, null);
			}
			return null;
		}

		/// <summary>
		/// Positions 0 to 29 must match the column order of StringTable's UserColumns; reordering
		/// either side assigns values to the wrong fields. PIN defaults to null where the other
		/// text columns default to GetString12, ExpiryDate to DateDefaults.MaxDate and ActivateDate
		/// to MinDate; AccessLevelID is left at -1 for the caller.
		/// </summary>
		private Net2User LoadNet2UserFromDataRow(System.Data.DataRow row)
		{
			return new Net2User(BasicExtensions.GetInt(row, 0, -1))
			{
				FirstName = BasicExtensions.GetString(row, 1, StringTable.GetString12()),
				MiddleName = BasicExtensions.GetString(row, 2, StringTable.GetString12()),
				Surname = BasicExtensions.GetString(row, 3, StringTable.GetString12()),
				ExpiryDate = BasicExtensions.GetDateTime(row, 4, DateDefaults.MaxDate(), false),
				ActivateDate = BasicExtensions.GetDateTime(row, 5, DateDefaults.MinDate(), false),
				PIN = BasicExtensions.GetString(row, 6, null),
				AccessLevelName = BasicExtensions.GetString(row, 7, StringTable.GetString12()),
				DepartmentID = BasicExtensions.GetInt(row, 8, 0),
				DepartmentName = BasicExtensions.GetString(row, 9, StringTable.GetString12()),
				Telephone = BasicExtensions.GetString(row, 10, StringTable.GetString12()),
				Extension = BasicExtensions.GetString(row, 11, StringTable.GetString12()),
				Fax = BasicExtensions.GetString(row, 12, StringTable.GetString12()),
				Active = BasicExtensions.GetBool(row, 13, false),
				Field1_100 = BasicExtensions.GetString(row, 14, StringTable.GetString12()),
				Field2_100 = BasicExtensions.GetString(row, 15, StringTable.GetString12()),
				Field3_50 = BasicExtensions.GetString(row, 16, StringTable.GetString12()),
				Field4_50 = BasicExtensions.GetString(row, 17, StringTable.GetString12()),
				Field5_50 = BasicExtensions.GetString(row, 18, StringTable.GetString12()),
				Field6_50 = BasicExtensions.GetString(row, 19, StringTable.GetString12()),
				Field7_50 = BasicExtensions.GetString(row, 20, StringTable.GetString12()),
				Field8_50 = BasicExtensions.GetString(row, 21, StringTable.GetString12()),
				Field9_50 = BasicExtensions.GetString(row, 22, StringTable.GetString12()),
				Field10_50 = BasicExtensions.GetString(row, 23, StringTable.GetString12()),
				Field11_50 = BasicExtensions.GetString(row, 24, StringTable.GetString12()),
				Field12_50 = BasicExtensions.GetString(row, 25, StringTable.GetString12()),
				Field13_Memo = BasicExtensions.GetString(row, 26, StringTable.GetString12()),
				Field14_50 = BasicExtensions.GetString(row, 27, StringTable.GetString12()),
				AntiPassbackUser = BasicExtensions.GetBool(row, 28, false),
				AlarmUser = BasicExtensions.GetBool(row, 29, false),
				AccessLevelID = -1
			};
		}

		/// <summary>
		/// Sends every field including CustomFields; a negative return means failure. On success
		/// the new ID is read back with a second gateway call and stored in user.UserID; on failure
		/// the object is left as it was.
		/// </summary>
		public void AddUser(Net2User user)
		{
			if (_DAOStack.AddUserRecordWithFields(user.AccessLevelID, user.DepartmentID, user.AntiPassbackUser, user.AlarmUser, user.FirstName, user.MiddleName, user.Surname, user.Telephone, user.Extension, user.PIN, user.ActivateDate, user.Active, user.Fax, user.ExpiryDate, user.CustomFields) < 0)
			{
				throw new Bridges.GatewayException(StringTable.GetString31() + user.ToString() + StringTable.GetString32() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
			user.UserID = _DAOStack.GetLastCreatedUserId();
		}

		/// <summary>
		/// Passes every field of the object along with user.UserID; a false result throws with the
		/// user's ToString text and the gateway error.
		/// </summary>
		public void UpdateUser(Net2User user)
		{
			if (!_DAOStack.UpdateUserByLevel(user.UserID, user.AccessLevelID, user.DepartmentID, user.AntiPassbackUser, user.AlarmUser, user.FirstName, user.MiddleName, user.Surname, user.Telephone, user.Extension, user.PIN, user.ActivateDate, user.Active, user.Fax, user.ExpiryDate, user.CustomFields))
			{
				throw new Bridges.GatewayException(StringTable.GetString33() + user.ToString() + StringTable.GetString32() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
		}

		/// <summary>
		/// Adds by name and then asks the gateway, not this class's GetDepartmentId, for the new
		/// ID, in two separate calls.
		/// </summary>
		public int AddDepartment(string strDepartmentName)
		{
			if (!_DAOStack.AddDepartment(strDepartmentName))
			{
				throw new Bridges.GatewayException(StringTable.GetString34() + strDepartmentName + StringTable.GetString32() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}

			return _DAOStack.GetDepartmentId(strDepartmentName);
		}

		/// <summary>
		/// Returns -1 when no access level has exactly this name, and 0 when a row exists but
		/// GetInt falls back to its default for the ID column.
		/// </summary>
		public int GetAccessLevelId(string strAccessLevelName)
		{
			string strRawSQL = StringTable.GetString35() + EscapeSql(strAccessLevelName) + StringTable.GetString4();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString36() + strAccessLevelName + StringTable.GetString37() + _DAOStack.GetLastErrorMessage());
			}

			if (resultDS.Tables[0].Rows.Count == 0)
				return -1;

			return BasicExtensions.GetInt(resultDS.Tables[0].Rows[0], 0, 0);
		}

		/// <summary>
		/// Same contract as GetAccessLevelId for departments; unlike ResolveDepartmentId it never
		/// creates a missing department.
		/// </summary>
		public int GetDepartmentId(string strDepartmentName)
		{
			string strRawSQL = StringTable.GetString38() + EscapeSql(strDepartmentName) + StringTable.GetString4();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString39() + strDepartmentName + StringTable.GetString37() + _DAOStack.GetLastErrorMessage());
			}

			if (resultDS.Tables[0].Rows.Count == 0)
				return -1;

			return BasicExtensions.GetInt(resultDS.Tables[0].Rows[0], 0, 0);
		}

		/// <summary>
		/// Name to ID for every department; two departments with the same name make Add throw. The
		/// SQL lists the name first, which is why index 0 is read as name and 1 as ID.
		/// </summary>
		public Dictionary<string, int> GetDepartmentIds()
		{
			Dictionary<string, int> records = new Dictionary<string, int>();
			string strRawSQL = StringTable.GetString40();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString41() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				string strDepartmentName = BasicExtensions.GetString(row, 0, StringTable.GetString12());
				int n32DepartmentID = BasicExtensions.GetInt(row, 1, 0);
				records.Add(strDepartmentName, n32DepartmentID);
			}
			return records;
		}

		/// <summary>
		/// Every user ID in Users, in whatever order the database returns, since the SQL has no
		/// ORDER BY.
		/// </summary>
		public List<int> GetAllUserIds()
		{
			List<int> lstUserIDs = new List<int>();
			string strRawSQL = StringTable.GetString42();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString43() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				lstUserIDs.Add(BasicExtensions.GetInt(row, 0, -1));
			}
			return lstUserIDs;
		}

		/// <summary>
		/// Deletes one user at a time; the first failure throws and leaves the users deleted before
		/// it deleted.
		/// </summary>
		public void DeleteUsers(List<string> keyValues, string strExtUserIDfield)
		{
			foreach (int userID in GetUserIdsByCodes(keyValues, strExtUserIDfield))
			{
				DeleteUser(userID);
			}
		}

		/// <summary>
		/// Values are escaped but the field name is inserted as given: ["A1", "B'2"] gives WHERE
		/// &lt;field&gt; IN ('A1', 'B''2'). An empty list gives IN ('').
		/// </summary>
		public List<int> GetUserIdsByCodes(List<string> keyValues, string strExtUserIDfield)
		{
			List<int> userIDList = new List<int>();
			string access = StringTable.GetString4() + String.Join(StringTable.GetString44(), keyValues.Select(EscapeSql)) + StringTable.GetString4();

			string strRawSQL = StringTable.GetString45() + strExtUserIDfield + StringTable.GetString46() + access + StringTable.GetString47();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString48() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				userIDList.Add(BasicExtensions.GetInt(row, 0, -1));
			}
			return userIDList;
		}

		/// <summary>
		/// The IDs are ints and are joined without quotes: [3, 7] gives WHERE UserID IN (3, 7).
		/// </summary>
		public List<int> GetCardNumbers(List<int> userIDs)
		{
			List<int> result = new List<int>();
			string strUserIDs = string.Join(StringTable.GetString49(), userIDs);
			string strRawSQL = StringTable.GetString50() + strUserIDs + StringTable.GetString51();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString48() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}

			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				result.Add(BasicExtensions.GetInt(row, 0, -1));
			}
			return result;
		}

		/// <summary>
		/// Same ID list as GetCardNumbers, but the vehicle indexes come back as text.
		/// </summary>
		public List<string> GetVehicleIndexes(List<int> userIDs)
		{
			List<string> result = new List<string>();
			string strUserIDs = string.Join(StringTable.GetString49(), userIDs);
			string strRawSQL = StringTable.GetString52() + strUserIDs + StringTable.GetString47();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString53() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}

			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				result.Add(BasicExtensions.GetString(row, 0, StringTable.GetString12()));
			}
			return result;
		}

		/// <summary>
		/// Returns null when no user has this ID. The mapping repeats LoadNet2UserFromDataRow but
		/// takes UserID from the argument and AccessLevelID from column 30 with default 0; a change
		/// to one mapping has to be repeated in the other.
		/// </summary>
		public Net2User GetNet2User(int userID)
		{
			string strRawSQL = string.Format(StringTable.GetString54(), userID);
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString55() + _DAOStack.GetLastErrorMessage());
			}

			if (resultDS.Tables[0].Rows.Count == 0)
				return null; // No users found

			System.Data.DataRow row = resultDS.Tables[0].Rows[0];

			return new Net2User(userID)
			{
				FirstName = BasicExtensions.GetString(row, 1, StringTable.GetString12()),
				MiddleName = BasicExtensions.GetString(row, 2, StringTable.GetString12()),
				Surname = BasicExtensions.GetString(row, 3, StringTable.GetString12()),
				ExpiryDate = BasicExtensions.GetDateTime(row, 4, DateDefaults.MaxDate(), false),
				ActivateDate = BasicExtensions.GetDateTime(row, 5, DateDefaults.MinDate(), false),
				PIN = BasicExtensions.GetString(row, 6, null),
				AccessLevelName = BasicExtensions.GetString(row, 7, StringTable.GetString12()),
				DepartmentID = BasicExtensions.GetInt(row, 8, 0),
				DepartmentName = BasicExtensions.GetString(row, 9, StringTable.GetString12()),
				Telephone = BasicExtensions.GetString(row, 10, StringTable.GetString12()),
				Extension = BasicExtensions.GetString(row, 11, StringTable.GetString12()),
				Fax = BasicExtensions.GetString(row, 12, StringTable.GetString12()),
				Active = BasicExtensions.GetBool(row, 13, false),
				Field1_100 = BasicExtensions.GetString(row, 14, StringTable.GetString12()),
				Field2_100 = BasicExtensions.GetString(row, 15, StringTable.GetString12()),
				Field3_50 = BasicExtensions.GetString(row, 16, StringTable.GetString12()),
				Field4_50 = BasicExtensions.GetString(row, 17, StringTable.GetString12()),
				Field5_50 = BasicExtensions.GetString(row, 18, StringTable.GetString12()),
				Field6_50 = BasicExtensions.GetString(row, 19, StringTable.GetString12()),
				Field7_50 = BasicExtensions.GetString(row, 20, StringTable.GetString12()),
				Field8_50 = BasicExtensions.GetString(row, 21, StringTable.GetString12()),
				Field9_50 = BasicExtensions.GetString(row, 22, StringTable.GetString12()),
				Field10_50 = BasicExtensions.GetString(row, 23, StringTable.GetString12()),
				Field11_50 = BasicExtensions.GetString(row, 24, StringTable.GetString12()),
				Field12_50 = BasicExtensions.GetString(row, 25, StringTable.GetString12()),
				Field13_Memo = BasicExtensions.GetString(row, 26, StringTable.GetString12()),
				Field14_50 = BasicExtensions.GetString(row, 27, StringTable.GetString12()),
				AntiPassbackUser = BasicExtensions.GetBool(row, 28, false),
				AlarmUser = BasicExtensions.GetBool(row, 29, false),
				AccessLevelID = BasicExtensions.GetInt(row, 30, 0)
			};
		}

		/// <summary>
		/// One access level ID per matching Users row; the list is not aligned with userIDs,
		/// because the SQL has no ORDER BY and IDs without a row add nothing.
		/// </summary>
		public List<int> GetAccessLevelIds(List<int> userIDs)
		{
			List<int> result = new List<int>();
			string strUserIDs = string.Join(StringTable.GetString49(), userIDs);
			string strRawSQL = StringTable.GetString56() + strUserIDs + StringTable.GetString47();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString48() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				result.Add(BasicExtensions.GetInt(row, 0, -1));
			}
			return result;
		}

		/// <summary>
		/// Exact surname match with no wildcards, after quote doubling.
		/// </summary>
		public List<int> GetUserIdsByName(string strName)
		{
			List<int> userIDList = new List<int>();
			string strRawSQL = StringTable.GetString57() + EscapeSql(strName) + StringTable.GetString58();
			System.Data.DataSet resultDS = _DAOStack.RunQuery(strRawSQL);
			if (!BasicExtensions.HasRows(resultDS, true))
			{
				throw new Bridges.GatewayException(StringTable.GetString59() + _DAOStack.GetLastErrorMessage() + StringTable.GetString6());
			}
			foreach (System.Data.DataRow row in resultDS.Tables[0].Rows)
			{
				userIDList.Add(BasicExtensions.GetInt(row, 0, -1));
			}
			return userIDList;
		}

		/// <summary>
		/// Doubles every single quote so a value cannot end the SQL literal early: O'Brien becomes
		/// O''Brien. Null stays null, and concatenating null into the SQL adds nothing.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Static, so every instance logs under the name GetString60 returns.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(StringTable.GetString60());

	}

	/// <summary>
	/// Has message constructors only; the data access methods above report their failures with
	/// Bridges.GatewayException rather than this type.
	/// </summary>
	public class SyncException : Exception
	{
		public SyncException() { }

		public SyncException(string message) : base(message) { }
	}
}
