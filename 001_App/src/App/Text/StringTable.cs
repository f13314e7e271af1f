/*
 * Gives every literal text of the sync code its own parameterless method, so callers build SQL
 * statements, settings keys and log or error lines by joining several calls or passing one to
 * string.Format. Fragments are split where a value goes in, so many open a quote that a later
 * fragment has to close: GetString3 plus an escaped name plus GetString4 makes one complete WHERE
 * clause. The SQL column order is part of the contract, because SyncDataService reads results by
 * position, and each {0}/{1} placeholder fixes the arguments its format string needs. Only
 * GetString1 and GetString2 read other state; every other method returns a constant.
 */
using App.Notifications;

namespace App.Text
{
    /// <summary>
    /// Names, settings keys, SQL and log text of the sync service. The SQL targets the stand-in
    /// schema (stubs/OemClient/schema.sql).
    /// </summary>
    internal static class StringTable
    {
        // The 31 user columns read by SyncDataService.LoadNet2UserFromDataRow and GetNet2User.
        private const string UserColumns = "SELECT UserID, FirstName, MiddleName, Surname, ExpiryDate, ActivationDate, PIN, AccessLevel, DepartmentID, Department, "
            + "Telephone, Extension, Fax, Active, Field1_100, Field2_100, Field3_50, Field4_50, Field5_50, Field6_50, Field7_50, Field8_50, "
            + "Field9_50, Field10_50, Field11_50, Field12_50, Field13_Memo, Field14_50, AntiPassbackUser, AlarmUser, AccessLevelID FROM UsersView";

        // Service, logger names and fixed values
        internal static string GetString1() { return ServerSettings.ServiceName; }
        /// <summary>
        /// Like GetString1, returns a ServerSettings value at call time rather than a literal.
        /// </summary>
        internal static string GetString2() { return ServerSettings.ServiceDisplayName; }
        /// <summary>
        /// Passed to LogManager.GetLogger by SyncDataService's static log field; log4net picks
        /// logger configuration by this name, so renaming it moves that class's output to whatever
        /// settings match the new name.
        /// </summary>
        internal static string GetString60() { return "SyncDataService"; }
        /// <summary>
        /// This and the next three return plain names with no placeholders or quotes.
        /// </summary>
        internal static string GetString101() { return "UserRowImporter"; }
        internal static string GetString119() { return "FileProcessor"; }
        internal static string GetString191() { return "SyncLogic"; }
        internal static string GetString269() { return "CsvUserSyncer"; }
        /// <summary>
        /// Closes the literal opened by GetString3, GetString35 and GetString38 after the escaped
        /// value, wraps both ends of the IN list in GetUserIdsByCodes and closes the error quote in
        /// DeleteCard's warning; anything other than a single quote breaks those statements.
        /// </summary>
        internal static string GetString4() { return "'"; }
        /// <summary>
        /// Closes the error quote of messages whose prefix ends in an open quote: GetString29 +
        /// "timeout" + this gives Could not read the cards: 'timeout'.
        /// </summary>
        internal static string GetString6() { return "'"; }
        /// <summary>
        /// Default handed to the row reader for most text columns and the value
        /// GetFormattedUserName treats as a missing name part, so changing it changes both at once.
        /// </summary>
        internal static string GetString12() { return ""; }
        /// <summary>
        /// Placed between name parts: "Ann" + this + "Lee" gives "Ann Lee".
        /// </summary>
        internal static string GetString13() { return " "; }
        /// <summary>
        /// Result of GetFormattedUserName when all three name parts equal GetString12.
        /// </summary>
        internal static string GetString14() { return "<none>"; }
        /// <summary>
        /// Default card number in LoadCards, kept apart from GetString12; every row without a
        /// number gets this same key, so a second such row makes the dictionary Add throw.
        /// </summary>
        internal static string GetString30() { return ""; }
        internal static string GetString87() { return ";"; }
        /// <summary>
        /// A wildcard pattern matching names that end in .csv.
        /// </summary>
        internal static string GetString110() { return "*.csv"; }
        internal static string GetString111() { return "skipped"; }
        internal static string GetString112() { return ""; }
        internal static string GetString118() { return "'"; }
        internal static string GetString197() { return "CSV_"; }
        internal static string GetString198() { return "7"; }
        /// <summary>
        /// GetString210, GetString212, GetString224 and GetString65 hold the same word as separate
        /// methods, so editing one leaves the others unchanged.
        /// </summary>
        internal static string GetString210() { return "card"; }
        internal static string GetString211() { return "(none)"; }
        internal static string GetString212() { return "card"; }
        /// <summary>
        /// GetString213 and GetString66 likewise hold the same phrase twice.
        /// </summary>
        internal static string GetString213() { return "licence plate"; }
        internal static string GetString224() { return "card"; }
        internal static string GetString263() { return "deleted"; }
        internal static string GetString264() { return "moved"; }
        internal static string GetString270() { return "CSV"; }
        internal static string GetString285() { return "False"; }
        internal static string GetString290() { return "Barred_CSV_Users"; }
        /// <summary>
        /// This and GetString307 are column names present both in UserColumns and as user object
        /// properties, which is what a field name passed to GetUsersByKeys or GetUserIdsByCodes
        /// needs.
        /// </summary>
        internal static string GetString305() { return "Field6_50"; }
        internal static string GetString307() { return "Field5_50"; }
        internal static string GetString325() { return "resume"; }
        internal static string GetString326() { return "stop"; }
        internal static string GetString327() { return "file"; }
        internal static string GetString334() { return "unknown error"; }
        internal static string GetString337() { return "processed"; }
        internal static string GetString339() { return "Y"; }
        internal static string GetString341() { return "NOT"; }
        internal static string GetString352() { return "PIN"; }
        internal static string GetString65() { return "card"; }
        internal static string GetString66() { return "licence plate"; }

        // SQL
        internal static string GetString3() { return "SELECT DepartmentID FROM Departments WHERE DepartmentName = '"; }
        /// <summary>
        /// Has no WHERE of its own; GetUserDisplayName appends GetString10 formatted with the user
        /// ID.
        /// </summary>
        internal static string GetString9() { return "SELECT FirstName, MiddleName, Surname FROM Users"; }
        /// <summary>
        /// {0} takes an int, e.g. 42 gives WHERE UserID = 42, so no quoting is involved.
        /// </summary>
        internal static string GetString10() { return " WHERE UserID = {0}"; }
        /// <summary>
        /// One row per distinct PIN that is neither NULL nor blank, with MIN(UserID) choosing the
        /// lowest ID for it; GetUserIdsByPin reads the five columns as indexes 0 to 4.
        /// </summary>
        internal static string GetString15() { return "SELECT MIN(UserID), FirstName, MiddleName, Surname, PIN FROM Users WHERE PIN IS NOT NULL AND PIN <> '' GROUP BY PIN"; }
        /// <summary>
        /// Start of the GetUsersByKeys query; the marker field name follows directly after WHERE.
        /// </summary>
        internal static string GetString17() { return UserColumns + " WHERE "; }
        internal static string GetString18() { return " = @p0"; }
        internal static string GetString19() { return " AND "; }
        internal static string GetString20() { return " IS NOT NULL AND "; }
        internal static string GetString21() { return " <> ''"; }
        /// <summary>
        /// Both branches return user ID, number as text and a type, the registration branch with a
        /// fixed type literal; CAST turns the card number into text to line up with Registration.
        /// ORDER BY 1 sorts by user ID, which LoadCards needs to group each user's rows.
        /// </summary>
        internal static string GetString28() { return "SELECT UserID, CAST(CardNumber AS TEXT), CardTypeID FROM Cards UNION ALL SELECT UserID, Registration, 7 FROM VehicleRegistrations ORDER BY 1"; }
        /// <summary>
        /// GetAccessLevelId appends the escaped name and GetString4.
        /// </summary>
        internal static string GetString35() { return "SELECT AccessLevelID FROM AccessLevels WHERE AccessLevelName = '"; }
        /// <summary>
        /// Same text as GetString3 but a separate method: GetDepartmentId uses this one and
        /// ResolveDepartmentId uses GetString3, so editing one does not change the other.
        /// </summary>
        internal static string GetString38() { return "SELECT DepartmentID FROM Departments WHERE DepartmentName = '"; }
        /// <summary>
        /// Name comes before ID here, the reverse of the single-department queries;
        /// GetDepartmentIds reads index 0 as name and 1 as ID.
        /// </summary>
        internal static string GetString40() { return "SELECT DepartmentName, DepartmentID FROM Departments"; }
        /// <summary>
        /// Lists every user ID for GetAllUserIds; there is no ORDER BY, so the order is left to the
        /// database.
        /// </summary>
        internal static string GetString42() { return "SELECT UserID FROM Users"; }
        /// <summary>
        /// Separator between escaped codes; with GetString4 at both ends, ["A1", "B2"] becomes
        /// 'A1', 'B2'.
        /// </summary>
        internal static string GetString44() { return "', '"; }
        /// <summary>
        /// GetUserIdsByCodes appends the key field name, GetString46, the quoted list and
        /// GetString47.
        /// </summary>
        internal static string GetString45() { return "SELECT UserID FROM Users WHERE "; }
        internal static string GetString46() { return " IN ("; }
        /// <summary>
        /// Closing parenthesis for the IN lists of GetUserIdsByCodes, GetVehicleIndexes and
        /// GetAccessLevelIds.
        /// </summary>
        internal static string GetString47() { return ")"; }
        /// <summary>
        /// Separator for integer ID lists: [3, 7] becomes 3, 7.
        /// </summary>
        internal static string GetString49() { return ", "; }
        /// <summary>
        /// GetCardNumbers appends the joined IDs and GetString51.
        /// </summary>
        internal static string GetString50() { return "SELECT CardNumber FROM Cards WHERE UserID IN ("; }
        /// <summary>
        /// Same text as GetString47, but only GetCardNumbers uses this one.
        /// </summary>
        internal static string GetString51() { return ")"; }
        /// <summary>
        /// GetVehicleIndexes appends the joined IDs and GetString47.
        /// </summary>
        internal static string GetString52() { return "SELECT VehicleIndex FROM VehicleRegistrations WHERE UserID IN ("; }
        /// <summary>
        /// Passed through string.Format with the user ID, so UserColumns must stay free of braces
        /// or Format throws a FormatException.
        /// </summary>
        internal static string GetString54() { return UserColumns + " WHERE UserID = {0}"; }
        /// <summary>
        /// GetAccessLevelIds appends the joined IDs and GetString47; each matching user gives one
        /// row.
        /// </summary>
        internal static string GetString56() { return "SELECT AccessLevelID FROM Users WHERE UserID IN ("; }
        /// <summary>
        /// Exact surname match; GetUserIdsByName appends the escaped name and GetString58.
        /// </summary>
        internal static string GetString57() { return "SELECT UserID FROM Users WHERE Surname = '"; }
        /// <summary>
        /// Closes the surname literal; same text as GetString4 but a separate method.
        /// </summary>
        internal static string GetString58() { return "'"; }

        // Settings keys (the list keys take the item index)
        internal static string GetString271() { return "send_activity_report"; }
        internal static string GetString272() { return "send_error_report"; }
        internal static string GetString273() { return "send_warning_report"; }
        internal static string GetString274() { return "mail_on_any_modification"; }
        internal static string GetString275() { return "mail_report_hour"; }
        internal static string GetString276() { return "mail_report_minute"; }
        internal static string GetString277() { return "alarm_user_default"; }
        internal static string GetString278() { return "anti_passback_user_default"; }
        internal static string GetString279() { return "default_access_level_name"; }
        internal static string GetString280() { return "default_department_name"; }
        internal static string GetString281() { return "allow_licenceplate_sharing"; }
        internal static string GetString282() { return "ignore_temp_access_levels"; }
        internal static string GetString283() { return "bar_disabled_user"; }
        internal static string GetString284() { return "delete_disabled_users"; }
        internal static string GetString286() { return "ignore_disabled_users"; }
        internal static string GetString287() { return "delete_removed_users"; }
        internal static string GetString288() { return "bar_removed_users"; }
        internal static string GetString289() { return "barred_disabled_users_department"; }
        internal static string GetString291() { return "barred_removed_users_department"; }
        internal static string GetString292() { return "check_csv_file_interval"; }
        internal static string GetString293() { return "max_users_to_remove"; }
        internal static string GetString294() { return "num_csv_columns_defined"; }
        internal static string GetString295() { return "csv_separator_char"; }
        internal static string GetString296() { return "csv_comment_char"; }
        internal static string GetString297() { return "last_example_csv_file_WH"; }
        internal static string GetString298() { return "last_example_csv_file_NH"; }
        internal static string GetString299() { return "remote_csv_folder"; }
        internal static string GetString300() { return "local_csv_folder"; }
        internal static string GetString301() { return "remote_user_name"; }
        internal static string GetString302() { return "remote_domain"; }
        internal static string GetString303() { return "remote_user_password"; }
        internal static string GetString304() { return "marker_field_name"; }
        internal static string GetString306() { return "key_field_name"; }
        internal static string GetString308() { return "department_column_name"; }
        internal static string GetString309() { return "department_column_index"; }
        internal static string GetString310() { return "access_level_column_name"; }
        internal static string GetString311() { return "access_level_column_index"; }
        internal static string GetString312() { return "csv_has_header_line"; }
        internal static string GetString313() { return "use_remote_folder"; }
        internal static string GetString314() { return "check_hash_codes_only"; }
        internal static string GetString315() { return "ignore_departments"; }
        internal static string GetString316() { return "ignore_access_levels"; }
        /// <summary>
        /// string.Format(this, 2) gives key_column_name_2; the next seven keys take their index the
        /// same way.
        /// </summary>
        internal static string GetString317() { return "key_column_name_{0}"; }
        internal static string GetString318() { return "key_column_index_{0}"; }
        internal static string GetString319() { return "user_field_column_index_{0}"; }
        internal static string GetString320() { return "user_field_column_name_{0}"; }
        internal static string GetString321() { return "card_type_column_name_{0}"; }
        internal static string GetString322() { return "card_type_column_index_{0}"; }
        /// <summary>
        /// string.Format(this, 0) gives access_level_translation_0.
        /// </summary>
        internal static string GetString323() { return "access_level_translation_{0}"; }
        internal static string GetString324() { return "department_translation_{0}"; }

        // Data access errors and log text
        internal static string GetString5() { return "Could not read the department ID: '"; }
        /// <summary>
        /// log.InfoFormat in ResolveDepartmentId fills {0} with the department name.
        /// </summary>
        internal static string GetString7() { return "Department '{0}' not found, it is created"; }
        /// <summary>
        /// RevokeTemporaryAccess fills {0} with the user ID and {1} with the gateway's last error.
        /// </summary>
        internal static string GetString8() { return "Could not revoke the temporary access of user {0}: {1}"; }
        /// <summary>
        /// GetUserDisplayName fills {0} with the user ID and appends the error after the colon.
        /// </summary>
        internal static string GetString11() { return "Could not read the name of user {0}: "; }
        /// <summary>
        /// Prefix for GetUserIdsByPin failures; the error follows without quotes.
        /// </summary>
        internal static string GetString16() { return "Could not read the users with a PIN: "; }
        /// <summary>
        /// Prefix for GetUsersByKeys failures; the error follows without quotes.
        /// </summary>
        internal static string GetString22() { return "Could not read the imported users: "; }
        /// <summary>
        /// Followed by the user's full name in the GetUsersByKeys warning.
        /// </summary>
        internal static string GetString23() { return "User without a key value is skipped: "; }
        /// <summary>
        /// AddCard passes card number, type, user ID and error in this order, although the gateway
        /// call takes the user last.
        /// </summary>
        internal static string GetString24() { return "Could not add card {0} (type {1}) to user {2}: {3}"; }
        /// <summary>
        /// DeleteUser fills {0} with the user ID and {1} with the error.
        /// </summary>
        internal static string GetString25() { return "Could not delete user {0}: {1}"; }
        /// <summary>
        /// DeleteCard builds this + number + GetString27 + error + GetString4, e.g. Could not
        /// delete card '1234': 'timeout'.
        /// </summary>
        internal static string GetString26() { return "Could not delete card '"; }
        /// <summary>
        /// Closes the card number quote and opens the error quote.
        /// </summary>
        internal static string GetString27() { return "': '"; }
        /// <summary>
        /// LoadCards builds this + error + GetString6.
        /// </summary>
        internal static string GetString29() { return "Could not read the cards: '"; }
        /// <summary>
        /// AddUser builds this + user.ToString() + GetString32 + error + GetString6.
        /// </summary>
        internal static string GetString31() { return "Could not add user '"; }
        /// <summary>
        /// Shared by AddUser, UpdateUser and AddDepartment; closes the name quote and opens the
        /// error quote.
        /// </summary>
        internal static string GetString32() { return "': '"; }
        internal static string GetString33() { return "Could not update user '"; }
        /// <summary>
        /// AddDepartment builds this + name + GetString32 + error + GetString6.
        /// </summary>
        internal static string GetString34() { return "Could not add department '"; }
        /// <summary>
        /// GetAccessLevelId builds this + name + GetString37 + error, e.g. Could not read the ID of
        /// access level 'Staff': timeout.
        /// </summary>
        internal static string GetString36() { return "Could not read the ID of access level '"; }
        /// <summary>
        /// Shared by GetAccessLevelId and GetDepartmentId; unlike GetString32 it opens no new
        /// quote, so the error follows bare.
        /// </summary>
        internal static string GetString37() { return "': "; }
        /// <summary>
        /// GetDepartmentId builds this + name + GetString37 + error.
        /// </summary>
        internal static string GetString39() { return "Could not read the ID of department '"; }
        /// <summary>
        /// Prefix for GetDepartmentIds failures, closed by GetString6 after the error.
        /// </summary>
        internal static string GetString41() { return "Could not read the departments: '"; }
        /// <summary>
        /// Prefix for GetAllUserIds failures, closed by GetString6 after the error.
        /// </summary>
        internal static string GetString43() { return "Could not read the user IDs: '"; }
        /// <summary>
        /// Shared by GetUserIdsByCodes, GetCardNumbers and GetAccessLevelIds, so their failures
        /// read alike in the log.
        /// </summary>
        internal static string GetString48() { return "Could not read the users by ID: '"; }
        /// <summary>
        /// Prefix for GetVehicleIndexes failures, closed by GetString6.
        /// </summary>
        internal static string GetString53() { return "Could not read the licence plates: '"; }
        /// <summary>
        /// Used by GetNet2User; the error follows without quotes.
        /// </summary>
        internal static string GetString55() { return "Could not read the user: "; }
        /// <summary>
        /// Prefix for GetUserIdsByName failures, closed by GetString6.
        /// </summary>
        internal static string GetString59() { return "Could not read the users by name: '"; }

        // CSV reading
        internal static string GetString61() { return "Entry not of the form 'old|new': '"; }
        /// <summary>
        /// Closes a preceding quoted value and opens one for a file name, so a closing quote has to
        /// follow.
        /// </summary>
        internal static string GetString62() { return "', file '"; }
        internal static string GetString63() { return "Unknown user field '"; }
        internal static string GetString64() { return "'"; }
        internal static string GetString67() { return "Added "; }
        internal static string GetString68() { return " of a repeated row to user '"; }
        internal static string GetString69() { return "Repeated "; }
        internal static string GetString70() { return " '"; }
        internal static string GetString71() { return "' is already listed for user "; }
        /// <summary>
        /// {0} in this and the next text takes one argument each.
        /// </summary>
        internal static string GetString72() { return "Read user: {0}"; }
        internal static string GetString73() { return "Invalid user skipped: {0}"; }
        /// <summary>
        /// {0} receives the card type value.
        /// </summary>
        internal static string GetString74() { return "Card type {0} is not between 0 and 10, the card is skipped"; }
        internal static string GetString75() { return "Card type is not a number, the card is skipped: "; }
        internal static string GetString76() { return "A licence plate needs 3 to 11 characters, skipped: '"; }
        internal static string GetString77() { return "A card number needs 3 to 8 characters, skipped: '"; }
        /// <summary>
        /// Opens a quote that GetString79 closes before opening another for the file name.
        /// </summary>
        internal static string GetString78() { return "Value '"; }
        internal static string GetString79() { return "' is not a number, file '"; }
        internal static string GetString80() { return "'"; }
        /// <summary>
        /// Begins with a closing quote, so the date text comes directly before it.
        /// </summary>
        internal static string GetString81() { return "' is an expiry date before the earliest date; no expiry is used"; }
        internal static string GetString82() { return "' is not a date in culture '"; }
        internal static string GetString83() { return "', field '"; }
        /// <summary>
        /// Begins with a closing quote for the value named before it.
        /// </summary>
        internal static string GetString84() { return "' is neither true nor false"; }
        internal static string GetString85() { return "PIN '"; }
        /// <summary>
        /// Closes the PIN quote opened by GetString85 and opens one for the row.
        /// </summary>
        internal static string GetString86() { return "' is not a number or too long, row '"; }
        internal static string GetString88() { return "' could not be read, row '"; }
        internal static string GetString89() { return "', field '"; }
        internal static string GetString90() { return "'"; }
        internal static string GetString91() { return "Empty card cell skipped"; }
        internal static string GetString92() { return "', card skipped"; }
        internal static string GetString93() { return "Empty access level cell skipped"; }
        internal static string GetString94() { return "Access level name '"; }
        internal static string GetString95() { return "' is too long, row '"; }
        internal static string GetString96() { return "', shortened to: "; }
        internal static string GetString97() { return "Department name '"; }
        internal static string GetString98() { return "' is too long, row '"; }
        internal static string GetString99() { return "CSV read error '"; }
        internal static string GetString100() { return "', import of file '"; }

        // File watching
        internal static string GetString102() { return "File ready: '"; }
        internal static string GetString103() { return "'"; }
        internal static string GetString104() { return "File ready handler failed: '"; }
        internal static string GetString105() { return "'"; }
        internal static string GetString106() { return "File error '"; }
        /// <summary>
        /// Closes the error quote and opens one for the file name; GetString108 then opens a
        /// further quote for the copy.
        /// </summary>
        internal static string GetString107() { return "', file '"; }
        internal static string GetString108() { return "', copy '"; }
        internal static string GetString109() { return "Could not read the file: "; }
        /// <summary>
        /// Reads as Target '&lt;path&gt;' exists and is deleted, with GetString114 after the path.
        /// </summary>
        internal static string GetString113() { return "Target '"; }
        internal static string GetString114() { return "' exists and is deleted"; }
        internal static string GetString115() { return "Could not rename '"; }
        internal static string GetString116() { return "' to '"; }
        internal static string GetString117() { return "': '"; }
        internal static string GetString328() { return "Existing file found: '"; }
        internal static string GetString329() { return "Could not process the existing file '"; }
        internal static string GetString330() { return "', copy '"; }
        internal static string GetString331() { return "': '"; }
        /// <summary>
        /// {0} in this and the next text takes one argument.
        /// </summary>
        internal static string GetString332() { return "Created: {0}"; }
        internal static string GetString333() { return "Changed: {0}"; }
        internal static string GetString335() { return "File '"; }
        internal static string GetString336() { return "' stays locked: '"; }
        internal static string GetString338() { return "Could not transfer file '"; }

        // Service start, settings log and worker
        internal static string GetString0() { return "Service program started"; }
        internal static string GetString120() { return "Worker thread started"; }
        internal static string GetString121() { return "Settings:"; }
        internal static string GetString122() { return "CSV files are read from share '"; }
        internal static string GetString123() { return "', domain '"; }
        internal static string GetString124() { return "', "; }
        /// <summary>
        /// {0} takes the interval, which the text states in seconds.
        /// </summary>
        internal static string GetString125() { return "checked every {0} s"; }
        internal static string GetString126() { return ", user '"; }
        internal static string GetString127() { return "'"; }
        internal static string GetString128() { return "CSV files are read from folder '"; }
        internal static string GetString129() { return "'"; }
        internal static string GetString130() { return "Licence plates may be shared between users"; }
        /// <summary>
        /// {0} is shown between quotes.
        /// </summary>
        internal static string GetString131() { return "CSV separator: '{0}'"; }
        internal static string GetString132() { return "The CSV has a header line; columns are found by name"; }
        internal static string GetString133() { return "Key column: '"; }
        internal static string GetString134() { return "Card column: '"; }
        internal static string GetString135() { return "Field column: '"; }
        internal static string GetString136() { return "Access level column: '"; }
        internal static string GetString137() { return "Department column: '"; }
        /// <summary>
        /// {0} takes the number of columns expected.
        /// </summary>
        internal static string GetString138() { return "The CSV has no header line; columns expected: {0}"; }
        internal static string GetString139() { return "Department column index: {0}"; }
        internal static string GetString140() { return "Access level column index: {0}"; }
        internal static string GetString141() { return "No card columns"; }
        internal static string GetString142() { return "Users missing from the file are moved to department: "; }
        internal static string GetString143() { return "Users missing from the file are deleted"; }
        internal static string GetString144() { return "Disabled users are barred in department: "; }
        internal static string GetString145() { return "Disabled users are handled as users missing from the file"; }
        internal static string GetString146() { return "Disabled users are updated as any other"; }
        internal static string GetString147() { return "Access level renames:"; }
        internal static string GetString148() { return "End of access level renames"; }
        internal static string GetString149() { return "No access level renames"; }
        internal static string GetString150() { return "Default access level: '"; }
        internal static string GetString151() { return "'"; }
        internal static string GetString152() { return "No default access level"; }
        internal static string GetString153() { return "Access levels of existing users are not changed"; }
        internal static string GetString154() { return "Temporary access is kept; such users are not updated"; }
        internal static string GetString155() { return "Department renames:"; }
        internal static string GetString156() { return "End of department renames"; }
        internal static string GetString157() { return "No department renames"; }
        internal static string GetString158() { return "Default department: '"; }
        internal static string GetString159() { return "No default department"; }
        internal static string GetString160() { return "Departments of existing users are not changed"; }
        internal static string GetString161() { return "End of settings"; }
        internal static string GetString162() { return "Starting"; }
        internal static string GetString163() { return "The settings are not valid; save them with the configuration manager first"; }
        internal static string GetString164() { return "No report kind is selected; no reports are mailed"; }
        internal static string GetString165() { return "Mail is off; no reports are mailed"; }
        internal static string GetString166() { return "CSV sync service failed to start"; }
        internal static string GetString167() { return "File watcher error '"; }
        internal static string GetString168() { return "', file '"; }
        internal static string GetString169() { return "Connection to the server restored"; }
        internal static string GetString170() { return "Stopping"; }
        /// <summary>
        /// {0} takes the thread state.
        /// </summary>
        internal static string GetString171() { return "Worker thread state: {0}"; }
        internal static string GetString172() { return "Waiting for the worker thread to finish"; }
        internal static string GetString173() { return "Worker thread finished"; }
        internal static string GetString174() { return "Stopped"; }
        internal static string GetString175() { return "No connection to the server; file '"; }
        internal static string GetString176() { return "' was not imported"; }
        internal static string GetString177() { return "No users read from file '"; }
        internal static string GetString178() { return "'"; }
        internal static string GetString179() { return "Import of file '"; }
        internal static string GetString180() { return "Deleting the temporary file '"; }
        internal static string GetString181() { return "Worker thread running"; }
        internal static string GetString182() { return "Message: {0}"; }
        internal static string GetString183() { return "Connection to the server lost: '"; }
        internal static string GetString184() { return "'; imports are paused"; }
        internal static string GetString185() { return "Unexpected error: '"; }
        internal static string GetString186() { return "The CSV sync service has stopped."; }
        internal static string GetString187() { return "CSV sync service stopped"; }
        /// <summary>
        /// {0} and {1} are separated by \r\n, so the second argument starts on a new line.
        /// </summary>
        internal static string GetString188() { return "The worker thread ended after repeated errors: {0}\r\n{1}"; }
        internal static string GetString189() { return "The CSV sync service stopped importing after repeated errors; see its log."; }
        internal static string GetString190() { return "CSV sync service error"; }

        // Sync
        internal static string GetString192() { return "Default department '"; }
        internal static string GetString193() { return "' not found; it is created"; }
        internal static string GetString194() { return "PINs are not checked (server setting)"; }
        internal static string GetString195() { return "Default access level '"; }
        internal static string GetString196() { return "' not found; access level 0 is used"; }
        internal static string GetString199() { return "User '"; }
        internal static string GetString200() { return "' has temporary access, which is kept; the user is not updated"; }
        internal static string GetString201() { return "' had temporary access, which was revoked to update the user"; }
        internal static string GetString202() { return "Could not update user '"; }
        internal static string GetString203() { return "': '"; }
        internal static string GetString204() { return "Too many user update errors in a row; the import is stopped"; }
        internal static string GetString205() { return "User '"; }
        internal static string GetString206() { return "' has changed fields"; }
        internal static string GetString207() { return "Department of user '"; }
        internal static string GetString208() { return "' changed"; }
        internal static string GetString209() { return "Access level of user '"; }
        internal static string GetString214() { return "Licence plate '"; }
        internal static string GetString215() { return "' of '"; }
        internal static string GetString216() { return "' is shared with "; }
        /// <summary>
        /// Takes three arguments and ends inside the third quote; a fragment that starts with a
        /// quote, such as GetString218, closes it: card '1234' taken from 'Ann' for '...
        /// </summary>
        internal static string GetString217() { return "{0} '{1}' taken from '{2}"; }
        internal static string GetString218() { return "' for '"; }
        /// <summary>
        /// string.Format(this, "card", "1234", "Ann Lee") gives card '1234' added to 'Ann Lee'.
        /// </summary>
        internal static string GetString219() { return "{0} '{1}' added to '{2}'"; }
        internal static string GetString220() { return "Could not process "; }
        internal static string GetString221() { return " '"; }
        internal static string GetString222() { return "': '"; }
        internal static string GetString223() { return "Too many card errors; the import is stopped"; }
        /// <summary>
        /// Same three arguments as GetString219, in the same order.
        /// </summary>
        internal static string GetString225() { return "{0} '{1}' removed from '{2}'"; }
        internal static string GetString226() { return "Access level '"; }
        internal static string GetString227() { return "' replaced by '"; }
        internal static string GetString228() { return "' for user '"; }
        internal static string GetString229() { return "' (disabled user)"; }
        internal static string GetString230() { return "Department '"; }
        internal static string GetString231() { return "' replaces '"; }
        internal static string GetString232() { return "Could not add user '"; }
        internal static string GetString233() { return "Too many errors adding users; the import is stopped"; }
        internal static string GetString234() { return "PIN '"; }
        internal static string GetString235() { return "' of '"; }
        internal static string GetString236() { return "' is also given to '"; }
        internal static string GetString237() { return "'; it is cleared for the previous owner"; }
        internal static string GetString238() { return "PIN "; }
        internal static string GetString239() { return " of '"; }
        internal static string GetString240() { return "' recorded for file user '"; }
        internal static string GetString241() { return "', "; }
        /// <summary>
        /// {0} is a user ID.
        /// </summary>
        internal static string GetString242() { return "user ID {0}"; }
        /// <summary>
        /// {0} is the PIN, {1} the user name and {2} the ID; GetString244 has the same three
        /// placeholders.
        /// </summary>
        internal static string GetString243() { return "PIN {0} of new user '{1}' recorded with temporary ID {2}"; }
        internal static string GetString244() { return "PIN {0} of user '{1}' recorded with ID {2}"; }
        internal static string GetString245() { return "Added"; }
        internal static string GetString246() { return "Disabled user '"; }
        internal static string GetString247() { return "' is not added"; }
        internal static string GetString248() { return "Added disabled"; }
        internal static string GetString249() { return " user '"; }
        internal static string GetString250() { return "'"; }
        internal static string GetString251() { return "' is deleted (not in the file or disabled)"; }
        /// <summary>
        /// Ends with "; " so a second sentence can follow, e.g. with GetString253: 40 users are to
        /// be deleted; the limit of 25 is reached, none are deleted.
        /// </summary>
        internal static string GetString252() { return "{0} users are to be deleted; "; }
        internal static string GetString253() { return "the limit of {0} is reached, none are deleted"; }
        /// <summary>
        /// Same shape as GetString252, paired the same way with GetString255.
        /// </summary>
        internal static string GetString254() { return "{0} users are to be moved; "; }
        internal static string GetString255() { return "the limit of {0} is reached, none are moved"; }
        internal static string GetString256() { return "' is moved to the department for removed users"; }
        internal static string GetString257() { return "Department added: '"; }
        internal static string GetString258() { return "No access level found for user '"; }
        /// <summary>
        /// {0} in this and the next text is a count.
        /// </summary>
        internal static string GetString259() { return "Syncing {0} users from the file"; }
        internal static string GetString260() { return "{0} imported users in the database"; }
        internal static string GetString261() { return "Users updated: {0}"; }
        internal static string GetString262() { return "Users added: {0}"; }
        /// <summary>
        /// The placeholders are reversed: string.Format(this, 5, "moved") gives Users moved: 5.
        /// </summary>
        internal static string GetString265() { return "Users {1}: {0}"; }
        /// <summary>
        /// {0} in this and the next text is a count.
        /// </summary>
        internal static string GetString266() { return "Cards added: {0}"; }
        internal static string GetString267() { return "Cards removed: {0}"; }
        internal static string GetString268() { return "Sync failed: "; }

        // Column settings
        internal static string GetString340() { return "Invalid card column setting: "; }
        /// <summary>
        /// With GetString343 and GetString344 formatted and appended: ': the row has fewer columns
        /// than mapped fields, expected 12, found 9; separator ';'
        /// </summary>
        internal static string GetString342() { return "': the row has fewer columns than mapped fields, "; }
        internal static string GetString343() { return "expected {0}, found {1}"; }
        internal static string GetString344() { return "; separator '{0}'"; }
        internal static string GetString345() { return "Not every configured column was found in the header line; check the column settings"; }
        internal static string GetString346() { return "Wrong number of columns in file '"; }
        internal static string GetString347() { return "': "; }
        /// <summary>
        /// Opens a quote that GetString349 closes.
        /// </summary>
        internal static string GetString348() { return "Key column index '"; }
        internal static string GetString349() { return "' is not a number and is ignored"; }
        /// <summary>
        /// Opens a quote for the file name that GetString351 closes.
        /// </summary>
        internal static string GetString350() { return "No valid key column index for file '"; }
        internal static string GetString351() { return "'"; }
    }
}
