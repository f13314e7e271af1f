/*
 * Stores the service's sync, CSV, user-handling and mail-report options as text through the
 * SettingsStoreBase GetSetting and SetSetting calls, with every key name taken from StringTable.
 * Each getter converts the stored text on every read and falls back to a default when the read or
 * the parse throws. Several boolean setters are coupled: writing true to one disabled-user or
 * removed-user option also writes a fixed value to its sibling keys, and the enum-valued
 * RemovedUsersAction and DisabledUsersAction properties route through those setters. List-valued
 * settings are kept as a run of indexed keys that ReadList and WriteList format from one pattern,
 * with NotSetText written after the last entry to end the run.
 */
using System.Collections.Generic;
using App.Text;
using Globals;

namespace App.Notifications {
	/// <summary>
	/// Nothing is cached here: each property access issues its own GetSetting or SetSetting call,
	/// so a read always reflects the latest write made through this instance's store.
	/// </summary>
	public class ServerSettings : SettingsStoreBase, ISettingsStore {

		public const string ServiceName = "Net2CSVSyncServer";
		public const string ServiceDisplayName = "Net2 CSV Sync Server";


		/// <summary>
		/// Key names for the stored options; the ones ending in _{0} are index formats of the kind
		/// ReadList and WriteList fill with string.Format to build one key per list entry.
		/// </summary>
		private const string CheckCsvFileIntervalKey = "check_csv_file_interval";
		private const string CheckHashCodesOnlyKey = "check_hash_codes_only";

		private const string MarkerFieldNameKey = "marker_field_name";
		private const string KeyFieldNameKey = "key_field_name";
		private const string DepartmentColumnNameKey = "department_column_name";
		private const string DepartmentColumnIndexKey = "department_column_index";
		private const string MaxUsersToRemoveKey = "max_users_to_remove";
		private const string IgnoreAccessLevelsKey = "ignore_access_levels";
		private const string IgnoreDepartmentsKey = "ignore_departments";
		private const string UseRemoteFolderKey = "use_remote_folder";
		private const string RemoteCsvFolderKey = "remote_csv_folder";
		private const string RemoteUserNameKey = "remote_user_name";
		private const string RemoteUserPasswordKey = "remote_user_password";
		private const string RemoteDomainKey = "remote_domain";

		private const string LastExampleCsvFileWHKey = "last_example_csv_file_WH";
		private const string LastExampleCsvFileNHKey = "last_example_csv_file_NH";
		private const string LocalCsvFolderKey = "local_csv_folder";

		private const string CsvHasHeaderLineKey = "csv_has_header_line";
		private const string CsvSeparatorCharKey = "csv_separator_char";
		private const string CsvCommentCharKey = "csv_comment_char";

		private const string AccessLevelColumnNameKey = "access_level_column_name";
		private const string AccessLevelColumnIndexKey = "access_level_column_index";
		private const string NumCsvColumnsDefinedKey = "num_csv_columns_defined";
		private const string UserFieldColumnNameKeyFormat = "user_field_column_name_{0}";
		private const string UserFieldColumnIndexKeyFormat = "user_field_column_index_{0}";
		private const string KeyColumnNameKeyFormat = "key_column_name_{0}";
		private const string KeyColumnIndexKeyFormat = "key_column_index_{0}";
		private const string CardTypeColumnNameKeyFormat = "card_type_column_name_{0}";
		private const string CardTypeColumnIndexKeyFormat = "card_type_column_index_{0}";
		private const string AccessLevelTranslationKeyFormat = "access_level_translation_{0}";
		private const string DepartmentTranslationKeyFormat = "department_translation_{0}";

		private const string IgnoreTempAccessLevelsKey = "ignore_temp_access_levels";
		private const string IgnoreDisabledUsersKey = "ignore_disabled_users";
		private const string DeleteDisabledUsersKey = "delete_disabled_users";
		private const string BarDisabledUserKey = "bar_disabled_user";
		private const string BarredDisabledUsersDepartmentKey = "barred_disabled_users_department";
		private const string BarredRemovedUsersDepartmentKey = "barred_removed_users_department";
		private const string DeleteRemovedUsersKey = "delete_removed_users";
		private const string BarRemovedUsersKey = "bar_removed_users";
		private const string AllowLicencePlateSharingKey = "allow_licenceplate_sharing";
		private const string DefaultAccessLevelNameKey = "default_access_level_name";
		private const string DefaultDepartmentNameKey = "default_department_name";
		private const string AlarmUserDefaultKey = "alarm_user_default";
		private const string AntiPassbackUserDefaultKey = "anti_passback_user_default";

		private const string SendActivityReportKey = "send_activity_report";
		private const string SendWarningReportKey = "send_warning_report";
		private const string SendErrorReportKey = "send_error_report";
		private const string MailReportMinuteKey = "mail_report_minute";
		private const string MailReportHourKey = "mail_report_hour";
		private const string MailOnAnyModificationKey = "mail_on_any_modification";


		/// <summary>
		/// Fallback values handed back by getters when the stored text is missing or does not
		/// parse; the -1 entries are returned as given and are never range-checked here.
		/// </summary>
		private const int DefaultCheckCsvFileInterval = 60;
		private const int DefaultMaxUsersToRemove = ( -1 );

		private const int DefaultNumCsvColumnsDefined = ( -1 );

		private const bool DefaultDeleteRemovedUsers = true;

		private const bool DefaultIgnoreTempAccessLevels = false;

		private const bool DefaultBarRemovedUsers = false;

		private const bool DefaultIgnoreDepartments = false;

		private const bool DefaultDeleteDisabledUsers = true;

		private const bool DefaultSendActivityReport = false;
		private const bool DefaultSendErrorReport = true;

		private const bool DefaultIgnoreDisabledUsers = false;

		private const bool DefaultAlarmUser = false;

		private const bool DefaultAntiPassbackUser = false;

		private const string UserField5Name = "Field5_50";
		private const string UserField6Name = "Field6_50";

		private const string BarredUsersDepartmentName = "Barred_CSV_Users";

		private const char DefaultCsvSeparator = ';';

		private const char DefaultCommentChar = '#';


		private const int DefaultMailReportHour = 20;

		private const int DefaultMailReportMinute = 30;




		/// <summary>
		/// Section and file names come from the string table, like every settings key in this
		/// class.
		/// </summary>
		public override string ConfigSectionName { get { return StringTable.GetString1(); } }




		public override string ConfigFileName { get { return StringTable.GetString2(); } }




		/// <summary>
		/// A new list is built on every read, so a caller that changes the returned list does not
		/// affect later reads.
		/// </summary>
		public override List<ListItemType> SupportedItemTypes { get { return new List<ListItemType> {
				ListItemType.Users,
				ListItemType.Departments
			}; } }




		/// <summary>
		/// Boolean options are written as the text of bool.ToString and read back with bool.Parse;
		/// any exception from the read or the parse, such as stored text other than True or False,
		/// yields the default, here false.
		/// </summary>
		public bool SendActivityReport {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString271() ) );
				} catch {
					return DefaultSendActivityReport;
				}
			}
			set {
				SetSetting( StringTable.GetString271(), value.ToString() );
			}
		}




		public bool SendErrorReport {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString272() ) );
				} catch {
					return DefaultSendErrorReport;
				}
			}
			set {
				SetSetting( StringTable.GetString272(), value.ToString() );
			}
		}




		/// <summary>
		/// Unlike most boolean options, the fallback is the literal true rather than a named
		/// default constant, so reports of this kind stay on until a valid false is stored.
		/// </summary>
		public bool SendWarningReport {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString273() ) );
				} catch {
					return true;
				}
			}
			set {
				SetSetting( StringTable.GetString273(), value.ToString() );
			}
		}





		/// <summary>
		/// Also falls back to the literal true when the key is unreadable or its text does not
		/// parse.
		/// </summary>
		public bool MailOnAnyModification {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString274() ) );
				} catch {
					return true;
				}
			}
			set {
				SetSetting( StringTable.GetString274(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to DefaultMailReportHour (20) when the stored text is missing or not an
		/// integer. No range check is made, so zero or negative values are returned as stored.
		/// </summary>
		public int MailReportHour {
			get {
				try {
					return int.Parse( GetSetting( StringTable.GetString275() ) );
				} catch {
					return DefaultMailReportHour;
				}
			}
			set {
				SetSetting( StringTable.GetString275(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to DefaultMailReportMinute (30) on a missing or non-integer value.
		/// </summary>
		public int MailReportMinute {
			get {
				try {
					return int.Parse( GetSetting( StringTable.GetString276() ) );
				} catch {
					return DefaultMailReportMinute;
				}
			}
			set {
				SetSetting( StringTable.GetString276(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to DefaultAlarmUser, which is false.
		/// </summary>
		public bool AlarmUserDefault {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString277() ) );
				} catch {
					return DefaultAlarmUser;
				}
			}
			set {
				SetSetting( StringTable.GetString277(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to DefaultAntiPassbackUser, which is false.
		/// </summary>
		public bool AntiPassbackUserDefault {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString278() ) );
				} catch {
					return DefaultAntiPassbackUser;
				}
			}
			set {
				SetSetting( StringTable.GetString278(), value.ToString() );
			}
		}




		/// <summary>
		/// The fallback text of the string settings.
		/// </summary>
		public static string NotSetText { get { return StringTable.GetString14(); } }




		/// <summary>
		/// String options return the stored text unchanged, with no trimming or empty check, and
		/// substitute NotSetText only when the read throws; an empty stored string is therefore
		/// returned as empty.
		/// </summary>
		public string AccessLevelDefaultName {
			get {
				try {
					return GetSetting( StringTable.GetString279() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString279(), value );
			}
		}



		public string DepartmentDefaultName {
			get {
				try {
					return GetSetting( StringTable.GetString280() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString280(), value );
			}
		}




		/// <summary>
		/// Falls back to the literal false on a missing or unparsable value.
		/// </summary>
		public bool AllowLicencePlateSharing {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString281() ) );
				} catch {
					return false;
				}
			}
			set {
				SetSetting( StringTable.GetString281(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to DefaultIgnoreTempAccessLevels, which is false.
		/// </summary>
		public bool IgnoreTempAccessLevels {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString282() ) );
				} catch {
					return DefaultIgnoreTempAccessLevels;
				}
			}
			set {
				SetSetting( StringTable.GetString282(), value.ToString() );
			}
		}




		/// <summary>
		/// When no valid value is stored, this defaults to the opposite of DeleteDisabledUsers, so
		/// the default depends on another setting rather than on a constant.
		/// </summary>
		public bool BarDisabledUsers {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString283() ) );
				} catch {
					return !DeleteDisabledUsers;
				}
			}
			set {
				SetSetting( StringTable.GetString283(), value.ToString() );
				// Setting true also writes a fixed value to the keys read by DeleteDisabledUsers
				// and IgnoreDisabledUsers. Choosing one handling of disabled users therefore
				// rewrites the other two options. Setting false leaves them untouched.
				if( value ) {
					SetSetting( StringTable.GetString284(), StringTable.GetString285() );
					SetSetting( StringTable.GetString286(), StringTable.GetString285() );
				}
			}
		}





		/// <summary>
		/// Reports Enabled only when BarRemovedUsers is true and Disabled for every other
		/// stored state.
		/// </summary>
		public ToggleState RemovedUsersAction {
			get {
				if( BarRemovedUsers ) {
					return ToggleState.Enabled;
				}
				return ToggleState.Disabled;
			}
			set {
				// Disabled is applied through DeleteRemovedUsers, whose setter also rewrites the
				// bar key. Enabled is applied through BarRemovedUsers, whose setter also
				// rewrites the delete key. Other ToggleState values change nothing.
				switch( value ) {
					case ToggleState.Disabled:
						DeleteRemovedUsers = true;
						break;
					case ToggleState.Enabled:
						BarRemovedUsers = true;
						break;
				}
			}
		}




		/// <summary>
		/// Maps the three disabled-user options onto one Severity value. The checks run in a fixed
		/// order: BarDisabledUsers is tested first and wins over IgnoreDisabledUsers, and Info is
		/// returned only when neither of them is true.
		/// </summary>
		public Severity DisabledUsersAction {
			get {
				if( BarDisabledUsers ) {
					return Severity.Warning;
				}
				if( IgnoreDisabledUsers ) {
					return Severity.Error;
				}
				return Severity.Info;
			}
			// Each case goes through the matching boolean setter, which stores true and then
			// writes the fixed value to the other two disabled-user keys; any Severity value not
			// listed changes nothing in the store.
			set {
				switch( value ) {
					case Severity.Info:
						DeleteDisabledUsers = true;
						break;
					case Severity.Warning:
						BarDisabledUsers = true;
						break;
					case Severity.Error:
						IgnoreDisabledUsers = true;
						break;
				}
			}
		}




		/// <summary>
		/// Falls back to DefaultIgnoreDisabledUsers, false, when nothing valid is stored.
		/// </summary>
		public bool IgnoreDisabledUsers {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString286() ) );
				} catch {
					return DefaultIgnoreDisabledUsers;
				}
			}
			// Writing true also writes the fixed value to the keys read by BarDisabledUsers and
			// DeleteDisabledUsers, the same coupling the other two disabled-user setters apply;
			// writing false touches only this key.
			set {
				SetSetting( StringTable.GetString286(), value.ToString() );
				if( value ) {
					SetSetting( StringTable.GetString283(), StringTable.GetString285() );
					SetSetting( StringTable.GetString284(), StringTable.GetString285() );
				}
			}
		}




		/// <summary>
		/// Falls back to DefaultDeleteRemovedUsers, which is true.
		/// </summary>
		public bool DeleteRemovedUsers {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString287() ) );
				} catch {
					return DefaultDeleteRemovedUsers;
				}
			}
			set {
				SetSetting( StringTable.GetString287(), value.ToString() );
				// Writing true also writes a fixed value to the key read by
				// BarRemovedUsers, so the two removed-user options are set together.
				if( value ) {
					SetSetting( StringTable.GetString288(), StringTable.GetString285() );
				}
			}
		}




		public bool BarRemovedUsers {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString288() ) );
				} catch {
					return DefaultBarRemovedUsers;
				}
			}
			set {
				SetSetting( StringTable.GetString288(), value.ToString() );
				// Writing true also writes a fixed value to the key read by DeleteRemovedUsers.
				// This mirrors that property's setter.
				if( value ) {
					SetSetting( StringTable.GetString287(), StringTable.GetString285() );
				}
			}
		}





		/// <summary>
		/// Both barred-user department options share one fallback entry from the string table, a
		/// different entry from the one NotSetText returns.
		/// </summary>
		public string BarredDisabledUsersDepartment {
			get {
				try {
					return GetSetting( StringTable.GetString289() );
				} catch {
					return StringTable.GetString290();
				}
			}
			set {
				SetSetting( StringTable.GetString289(), value );
			}
		}



		public string BarredRemovedUsersDepartment {
			get {
				try {
					return GetSetting( StringTable.GetString291() );
				} catch {
					return StringTable.GetString290();
				}
			}
			set {
				SetSetting( StringTable.GetString291(), value );
			}
		}




		/// <summary>
		/// Its getter falls back to DefaultDeleteDisabledUsers, true, which also makes
		/// BarDisabledUsers fall back to false when neither key holds valid text.
		/// </summary>
		public bool DeleteDisabledUsers {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString284() ) );
				} catch {
					return DefaultDeleteDisabledUsers;
				}
			}
			set {
				SetSetting( StringTable.GetString284(), value.ToString() );
				// Writing true also writes a fixed value to the keys read by BarDisabledUsers and
				// IgnoreDisabledUsers.
				if( value ) {
					SetSetting( StringTable.GetString283(), StringTable.GetString285() );
					SetSetting( StringTable.GetString286(), StringTable.GetString285() );
				}
			}
		}




		/// <summary>
		/// Falls back to DefaultCheckCsvFileInterval (60) when nothing valid is stored.
		/// </summary>
		public int CheckCsvFileInterval {
			get {
				try {
					return int.Parse( GetSetting( StringTable.GetString292() ) );
				} catch {
					return DefaultCheckCsvFileInterval;
				}
			}
			// No range check is made, so a zero or negative interval is stored and later returned
			// exactly as given.
			set {
				SetSetting( StringTable.GetString292(), value.ToString() );
			}
		}




		/// <summary>
		/// Returns DefaultMaxUsersToRemove, -1, on missing or non-integer text; any parsed integer
		/// is returned unchecked.
		/// </summary>
		public int MaxUsersToRemove {
			get {
				try {
					return int.Parse( GetSetting( StringTable.GetString293() ) );
				} catch {
					return DefaultMaxUsersToRemove;
				}
			}
			set {
				SetSetting( StringTable.GetString293(), value.ToString() );
			}
		}




		/// <summary>
		/// The default of -1 is returned when no valid count is stored.
		/// </summary>
		public int NumCsvColumnsDefined {
			get {
				try {
					return int.Parse( GetSetting( StringTable.GetString294() ) );
				} catch {
					return DefaultNumCsvColumnsDefined;
				}
			}
			set {
				SetSetting( StringTable.GetString294(), value.ToString() );
			}
		}



		/// <summary>
		/// Reads a one-character option: text of length 1 goes through char.Parse, longer text
		/// yields its first character, so a stored ", " gives ',', and empty text yields
		/// defaultValue. Null text throws on Length and, like a failed read, lands in the catch and
		/// returns defaultValue.
		/// </summary>
		private char GetCharSetting( string key, char defaultValue ) {
			try {
				string text = GetSetting( key );
				if( text.Length == 1 ) {
					return char.Parse( text );
				} else if( text.Length > 1 ) {
					return text.ToCharArray()[ 0 ];
				} else {
					return defaultValue;
				}
			} catch {
				return defaultValue;
			}
		}

		/// <summary>
		/// The setter stores the character as a one-character string; reads fall back to ';'
		/// through GetCharSetting.
		/// </summary>
		public char CsvSeparator {
			get {
				return this.GetCharSetting( StringTable.GetString295(), DefaultCsvSeparator );
			}
			set {
				SetSetting( StringTable.GetString295(), value.ToString() );
			}
		}




		/// <summary>
		/// Reads fall back to '#' through GetCharSetting when nothing usable is stored.
		/// </summary>
		public char CommentCharacter {
			get {
				return this.GetCharSetting( StringTable.GetString296(), DefaultCommentChar );
			}
			set {
				SetSetting( StringTable.GetString296(), value.ToString() );
			}
		}




		public string LastExampleCsvFileWithHeader {
			get {
				try {
					return GetSetting( StringTable.GetString297() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString297(), value );
			}
		}




		public string LastExampleCsvFileNoHeader {
			get {
				try {
					return GetSetting( StringTable.GetString298() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString298(), value );
			}
		}




		public string RemoteCsvFolder {
			get {
				try {
					return GetSetting( StringTable.GetString299() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString299(), value );
			}
		}




		public string LocalCsvFolder {
			get {
				try {
					return GetSetting( StringTable.GetString300() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString300(), value );
			}
		}




		public string RemoteUserName {
			get {
				try {
					return GetSetting( StringTable.GetString301() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString301(), value );
			}
		}




		public string RemoteDomain {
			get {
				try {
					return GetSetting( StringTable.GetString302() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString302(), value );
			}
		}




		/// <summary>
		/// The password is held encoded in the store. The getter decodes it and the setter encodes it,
		/// so callers only see plain text. A value that fails to decode falls back to the default
		/// text.
		/// </summary>
		public string RemoteUserPassword {
			get {
				try {
					return TextCodec.Decode( GetSetting( StringTable.GetString303() ) );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString303(), TextCodec.Encode( value, true ) );
			}
		}


		/// <summary>
		/// Falls back to its own StringTable entry rather than to NotSetText.
		/// </summary>
		public string MarkerField {
			get {
				try {
					return GetSetting( StringTable.GetString304() );
				} catch {
					return StringTable.GetString305();
				}
			}
			set {
				SetSetting( StringTable.GetString304(), value );
			}
		}




		/// <summary>
		/// Falls back to its own default field name when the key cannot be read.
		/// </summary>
		public string KeyFieldName {
			get {
				try {
					return GetSetting( StringTable.GetString306() );
				} catch {
					return StringTable.GetString307();
				}
			}
			set {
				SetSetting( StringTable.GetString306(), value );
			}
		}




		public string DepartmentColumnName {
			get {
				try {
					return GetSetting( StringTable.GetString308() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString308(), value );
			}
		}




		/// <summary>
		/// Returns -1 when the key cannot be read or its text is not an integer.
		/// </summary>
		public int DepartmentColumnIndex {
			get {
				try {
					return int.Parse( GetSetting( StringTable.GetString309() ) );
				} catch {
					return ( -1 );
				}
			}
			set {
				SetSetting( StringTable.GetString309(), value.ToString() );
			}
		}




		public string AccessLevelColumnName {
			get {
				try {
					return GetSetting( StringTable.GetString310() );
				} catch {
					return StringTable.GetString14();
				}
			}
			set {
				SetSetting( StringTable.GetString310(), value );
			}
		}




		/// <summary>
		/// Returns -1 on a missing or non-integer value, matching DepartmentColumnIndex.
		/// </summary>
		public int AccessLevelColumnIndex {
			get {
				try {
					return int.Parse( GetSetting( StringTable.GetString311() ) );
				} catch {
					return ( -1 );
				}
			}
			set {
				SetSetting( StringTable.GetString311(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to false, so a CSV is read as having no header line until true is stored.
		/// </summary>
		public bool CsvHasHeaderLine {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString312() ) );
				} catch {
					return false;
				}
			}
			set {
				SetSetting( StringTable.GetString312(), value.ToString() );
			}
		}




		public bool UseRemoteFolder {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString313() ) );
				} catch {
					return false;
				}
			}
			set {
				SetSetting( StringTable.GetString313(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to the literal true when nothing valid is stored.
		/// </summary>
		public bool CheckHashCodesOnly {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString314() ) );
				} catch {
					return true;
				}
			}
			set {
				SetSetting( StringTable.GetString314(), value.ToString() );
			}
		}




		public bool IgnoreDepartments {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString315() ) );
				} catch {
					return DefaultIgnoreDepartments;
				}
			}
			set {
				SetSetting( StringTable.GetString315(), value.ToString() );
			}
		}




		/// <summary>
		/// Falls back to the literal false, like IgnoreDepartments does through its constant.
		/// </summary>
		public bool IgnoreAccessLevels {
			get {
				try {
					return bool.Parse( GetSetting( StringTable.GetString316() ) );
				} catch {
					return false;
				}
			}
			set {
				SetSetting( StringTable.GetString316(), value.ToString() );
			}
		}




		/// <summary>
		/// Reads entries under keyFormat with index 0, 1, 2 and so on, stopping at the first entry
		/// whose text equals NotSetText; for example, values a, b and then NotSetText give the list
		/// [a, b].
		/// </summary>
		private List<string> ReadList( string keyFormat ) {
			List<string> list = new List<string>();
			try {
				int index = 0;
				while( true ) {
					string key = string.Format( keyFormat, index++ );
					string x = GetSetting( key );
					// This compares against the terminator that WriteList writes, so a stored
					// entry whose text equals NotSetText also ends the list at that point.
					if( x == StringTable.GetString14() ) {
						break;
					}
					list.Add( x );
				}
			} catch( SettingNotFoundException ) { }
			return list;
		}

		/// <summary>
		/// Writes each value under its index, then writes NotSetText under the next index to mark
		/// the end; for [a, b] keys 0 and 1 hold a and b and key 2 holds NotSetText.
		/// </summary>
		private void WriteList( List<string> values, string keyFormat ) {
			int index = 0;
			foreach( string y in values ) {
				string key = string.Format( keyFormat, index++ );
				SetSetting( key, y );
			}
			// Keys beyond this terminator, left over from an earlier longer list, stay in the
			// store, but ReadList stops here and never reaches them.
			string endKey = string.Format( keyFormat, index );
			SetSetting( endKey, StringTable.GetString14() );
		}





		/// <summary>
		/// Every list option stores and returns plain strings through ReadList and WriteList; index
		/// lists are returned as text, not parsed into numbers.
		/// </summary>
		public List<string> KeyColumnNames {
			get {
				return ReadList( StringTable.GetString317() );
			}
			set {
				WriteList( value, StringTable.GetString317() );
			}
		}




		public List<string> KeyColumnIndexes {
			get {
				return ReadList( StringTable.GetString318() );
			}
			set {
				WriteList( value, StringTable.GetString318() );
			}
		}




		public List<string> UserFieldColumnIndexes {
			get {
				return ReadList( StringTable.GetString319() );
			}
			set {
				WriteList( value, StringTable.GetString319() );
			}
		}




		public List<string> UserFieldColumnNames {
			get {
				return ReadList( StringTable.GetString320() );
			}
			set {
				WriteList( value, StringTable.GetString320() );
			}
		}




		public List<string> CardTypeColumnNames {
			get {
				return ReadList( StringTable.GetString321() );
			}
			set {
				WriteList( value, StringTable.GetString321() );
			}
		}




		public List<string> CardTypeColumnIndexes {
			get {
				return ReadList( StringTable.GetString322() );
			}
			set {
				WriteList( value, StringTable.GetString322() );
			}
		}




		/// <summary>
		/// Translation entries are kept as whole strings; any splitting of an entry into parts
		/// happens outside this class.
		/// </summary>
		public List<string> AccessLevelTranslationList {
			get {
				return ReadList( StringTable.GetString323() );
			}
			set {
				WriteList( value, StringTable.GetString323() );
			}
		}




		public List<string> DepartmentTranslationList {
			get {
				return ReadList( StringTable.GetString324() );
			}
			set {
				WriteList( value, StringTable.GetString324() );
			}
		}
	}
}
