/*
 * Supplies every fixed text that the gateway, mail and protocol code uses, each from a
 * parameterless static method returning a constant literal, so every call gives the same string.
 * The texts fall into separators and keys, labels, log and exception messages with
 * composite-format placeholders, HTML pieces for mail bodies, and SQL queries and fragments.
 * Format strings take their arguments in {0}, {1} order through string.Format. Some SQL pieces are
 * whole queries, some are WHERE or ORDER BY fragments for SqlBuilder, and some are appended
 * directly as text. Changing a literal changes it for every caller.
 */
namespace Localization
{
    /// <summary>
    /// Text, keys and SQL used by the gateway, mail and protocol code. SQL targets the stand-in schema
    /// (stubs/OemClient/schema.sql).
    /// </summary>
    public static class StringTable
    {
        // Fixed values, separators and keys
        public static string GetString68() { return ""; }
        public static string GetString133() { return " "; }
        /// <summary>
        /// A custom DateTime format of a four-digit year, then a two-digit month and day joined by
        /// dashes. It is the same shape as the {0:yyyy-MM-dd} specifiers in GetString1027 and
        /// GetString1028.
        /// </summary>
        public static string GetString186() { return "yyyy-MM-dd"; }
        public static string GetString800() { return "2020-06-30"; }
        public static string GetString801() { return "2020-07-01"; }
        public static string GetString862() { return "file://"; }
        public static string Cu() { return "-"; }
        public static string CU() { return ".vshost"; }

        // Controller types, device-type keys and device-string prefixes
        public static string GetString565() { return "Classic"; }
        /// <summary>
        /// Each of four controller types appears here as a capitalised name, a lower-case key and a
        /// three-letter prefix. The lower-case key for the standard type is GetString962, outside
        /// this numeric run.
        /// </summary>
        public static string GetString567() { return "Standard"; }
        public static string GetString570() { return "Plus"; }
        public static string GetString572() { return "Compact"; }
        public static string GetString589() { return "classic"; }
        public static string GetString591() { return "plus"; }
        public static string GetString592() { return "compact"; }
        public static string GetString962() { return "standard"; }
        public static string GetString855() { return "STD"; }
        public static string GetString856() { return "CLS"; }
        public static string GetString857() { return "CMP"; }
        public static string GetString858() { return "PLS"; }

        // Application settings: category, platforms and names
        public static string GetString860() { return "Gateway"; }
        /// <summary>
        /// The category Gateway from GetString860 is also written literally inside GetString799 and
        /// GetString850, so renaming it here alone leaves those queries looking in the old
        /// category.
        /// </summary>
        public static string GetString861() { return "System"; }
        public static string GetString1137() { return "Client"; }
        public static string GetString693() { return "ControllerType"; }
        public static string GetString1136() { return "AutoLock"; }
        public static string GetString1138() { return "AutoUnlock"; }
        public static string GetString1139() { return "PinLength"; }
        /// <summary>
        /// Lockdown is also written literally in the subquery of GetString799.
        /// </summary>
        public static string GetString1167() { return "Lockdown"; }

        // Logger names
        public static string GetString1168() { return "Bridges.OemGateway"; }
        /// <summary>
        /// Logger names are namespace-qualified type names; GetString1168 matches the OemGateway
        /// class in the Bridges namespace.
        /// </summary>
        public static string cs() { return "App.Mailing.ActivationGate"; }
        public static string ci() { return "App.Mailing.LogDeduplicator"; }
        public static string cB() { return "App.Mailing.Mailer"; }
        public static string cH() { return "App.Mailing.MemoryDiagnostics"; }

        // Protocol server messages
        public static string GetString766() { return "No framer for client {0}; data ignored"; }
        /// <summary>
        /// GetString766 takes the client identifier as {0}. GetString767 and GetString768 wrap a
        /// message as "Message '" + text + "' came from an unknown framer and was ignored", with
        /// the caller supplying the text between the quotes.
        /// </summary>
        public static string GetString767() { return "Message '"; }
        public static string GetString768() { return "' came from an unknown framer and was ignored"; }
        /// <summary>
        /// {0} is the stage and {1} the error text.
        /// </summary>
        public static string GetString769() { return "Frame error at stage {0}: {1}"; }

        // Mode labels per controller type (none, 10, 20, 30, 40, 45, 47)
        public static string GetString772() { return "Off"; }
        /// <summary>
        /// These are plain labels with no placeholders. The same kind of mode appears in several
        /// wordings, as with GetString773, GetString780 and GetString787.
        /// </summary>
        public static string GetString773() { return "Card only"; }
        public static string GetString774() { return "Card and PIN"; }
        public static string GetString775() { return "PIN only"; }
        public static string GetString776() { return "Card or PIN"; }
        public static string GetString777() { return "Two cards"; }
        public static string GetString778() { return "Locked"; }
        public static string GetString779() { return "Disabled"; }
        public static string GetString780() { return "Token only"; }
        public static string GetString781() { return "Token and PIN"; }
        public static string GetString782() { return "Keypad only"; }
        public static string GetString783() { return "Token or keypad"; }
        public static string GetString784() { return "Two tokens"; }
        public static string GetString785() { return "Lockdown mode"; }
        public static string GetString786() { return "None"; }
        public static string GetString787() { return "Reader only"; }
        public static string GetString788() { return "Reader and code"; }
        public static string GetString789() { return "Code only"; }
        public static string GetString790() { return "Reader or code"; }
        public static string GetString791() { return "Dual reader"; }
        public static string GetString792() { return "Secured"; }
        public static string GetString793() { return "Not set"; }
        public static string GetString794() { return "Reader and PIN"; }
        public static string GetString795() { return "PIN entry only"; }
        public static string GetString796() { return "Reader or PIN"; }
        public static string GetString797() { return "Dual credential"; }
        public static string GetString798() { return "Locked out"; }

        // Card type names, primary and alternate
        public static string GetString802() { return "Unspecified"; }
        public static string GetString803() { return "Proximity card"; }
        public static string GetString804() { return "Proximity ISO card"; }
        public static string GetString805() { return "Proximity ISO card without magnetic stripe"; }
        public static string GetString806() { return "Key fob"; }
        public static string GetString807() { return "Hands-free token"; }
        public static string GetString808() { return "Hands-free key card"; }
        public static string GetString809() { return "Watch"; }
        public static string GetString810() { return "Licence plate"; }
        public static string GetString811() { return "Fingerprint card"; }
        public static string GetString812() { return "Telephone number"; }
        /// <summary>
        /// The alternates start here, ten names from GetString813 to GetString822 against eleven
        /// primaries from GetString802 to GetString812; there is no alternate wording for Watch.
        /// </summary>
        public static string GetString813() { return "Not specified"; }
        public static string GetString814() { return "Proximity"; }
        public static string GetString815() { return "ISO proximity"; }
        public static string GetString816() { return "ISO proximity, no stripe"; }
        public static string GetString817() { return "Fob"; }
        public static string GetString818() { return "Hands-free tag"; }
        public static string GetString819() { return "Hands-free card"; }
        public static string GetString820() { return "Vehicle plate"; }
        public static string GetString821() { return "Biometric card"; }
        public static string GetString822() { return "Phone number"; }

        // Lower-case database names of user fields
        public static string GetString908() { return "telephone"; }
        public static string GetString909() { return "fax"; }
        public static string GetString910() { return "extension"; }
        /// <summary>
        /// These names are the FieldN property names of the user record in lower case, including
        /// field13_memo. The method numbers run out of order: GetString1039 to GetString1042 hold
        /// fields 10, 11, 12 and 14, and GetString1050 holds field 13.
        /// </summary>
        public static string GetString911() { return "field1_100"; }
        public static string GetString912() { return "field2_100"; }
        public static string GetString1043() { return "field3_50"; }
        public static string GetString1044() { return "field4_50"; }
        public static string GetString1045() { return "field5_50"; }
        public static string GetString1046() { return "field6_50"; }
        public static string GetString1047() { return "field7_50"; }
        public static string GetString1048() { return "field8_50"; }
        public static string GetString1049() { return "field9_50"; }
        public static string GetString1039() { return "field10_50"; }
        public static string GetString1040() { return "field11_50"; }
        public static string GetString1041() { return "field12_50"; }
        public static string GetString1050() { return "field13_memo"; }
        public static string GetString1042() { return "field14_50"; }

        // System info rows: user-field keys (913-923, custom fields 924-950)
        public static string GetString913() { return "Telephone"; }
        public static string GetString915() { return "Extension"; }
        public static string GetString917() { return "Fax"; }
        public static string GetString919() { return "PIN"; }
        public static string GetString921() { return "Department"; }
        public static string GetString923() { return "Photo"; }
        /// <summary>
        /// Unlike the lower-case names above, these keys keep the exact case of the user record's
        /// properties, such as Field13_Memo. Their method numbers are odd up to GetString923 and
        /// even from GetString924 on.
        /// </summary>
        public static string GetString924() { return "Field1_100"; }
        public static string GetString926() { return "Field2_100"; }
        public static string GetString928() { return "Field3_50"; }
        public static string GetString930() { return "Field4_50"; }
        public static string GetString932() { return "Field5_50"; }
        public static string GetString934() { return "Field6_50"; }
        public static string GetString936() { return "Field7_50"; }
        public static string GetString938() { return "Field8_50"; }
        public static string GetString940() { return "Field9_50"; }
        public static string GetString942() { return "Field10_50"; }
        public static string GetString944() { return "Field11_50"; }
        public static string GetString946() { return "Field12_50"; }
        public static string GetString948() { return "Field13_Memo"; }
        public static string GetString950() { return "Field14_50"; }

        // System info rows: field labels
        public static string GetString914() { return "Telephone number"; }
        /// <summary>
        /// The labels are bare text with no placeholders. Many are other wordings of one kind of
        /// field, as GetString914, GetString963, GetString980 and GetString997 are for a telephone
        /// number.
        /// </summary>
        public static string GetString916() { return "Extension number"; }
        public static string GetString918() { return "Fax number"; }
        public static string GetString920() { return "PIN code"; }
        public static string GetString922() { return "Department name"; }
        public static string GetString925() { return "Address"; }
        public static string GetString927() { return "Town"; }
        public static string GetString929() { return "Post code"; }
        public static string GetString931() { return "Staff number"; }
        public static string GetString933() { return "Job title"; }
        public static string GetString935() { return "Company"; }
        public static string GetString937() { return "Email"; }
        public static string GetString939() { return "Mobile"; }
        public static string GetString941() { return "Car registration"; }
        public static string GetString943() { return "Date of birth"; }
        public static string GetString945() { return "Start date"; }
        public static string GetString947() { return "Supervisor"; }
        public static string GetString949() { return "Notes"; }
        public static string GetString951() { return "Emergency contact"; }
        public static string GetString952() { return "Photo ID"; }
        public static string GetString953() { return "Address line 1"; }
        public static string GetString954() { return "Address line 2"; }
        public static string GetString955() { return "Cost centre"; }
        public static string GetString956() { return "Nationality"; }
        public static string GetString957() { return "Badge number"; }
        public static string GetString958() { return "Home phone"; }
        public static string GetString959() { return "Personal email"; }
        public static string GetString960() { return "Team"; }
        public static string GetString961() { return "Building"; }
        public static string GetString963() { return "Phone"; }
        public static string GetString964() { return "Ext."; }
        public static string GetString965() { return "Fax no."; }
        public static string GetString686() { return "Dept."; }
        public static string GetString966() { return "Personal PIN"; }
        public static string GetString967() { return "Street"; }
        public static string GetString968() { return "City"; }
        public static string GetString969() { return "Region"; }
        public static string GetString970() { return "Country"; }
        public static string GetString971() { return "Employee number"; }
        public static string GetString972() { return "Role"; }
        public static string GetString973() { return "Employer"; }
        public static string GetString974() { return "Work email"; }
        public static string GetString975() { return "Birth date"; }
        public static string GetString976() { return "Hire date"; }
        public static string GetString977() { return "Manager"; }
        public static string GetString978() { return "Comments"; }
        public static string GetString979() { return "Next of kin"; }
        public static string GetString980() { return "Tel."; }
        public static string GetString981() { return "Extension no."; }
        public static string GetString982() { return "Facsimile"; }
        public static string GetString983() { return "Division"; }
        public static string GetString984() { return "Keypad code"; }
        public static string GetString985() { return "Postal code"; }
        public static string GetString986() { return "Payroll number"; }
        public static string GetString987() { return "Position"; }
        public static string GetString988() { return "Organisation"; }
        public static string GetString989() { return "Email address"; }
        public static string GetString990() { return "Mobile number"; }
        public static string GetString991() { return "Vehicle"; }
        public static string GetString992() { return "Contractor"; }
        public static string GetString993() { return "Shift"; }
        public static string GetString994() { return "Manager name"; }
        public static string GetString995() { return "Remarks"; }
        public static string GetString996() { return "Emergency phone"; }
        public static string GetString997() { return "Phone number"; }
        public static string GetString998() { return "Internal extension"; }
        public static string GetString999() { return "Section"; }
        public static string GetString1000() { return "Address 1"; }
        public static string GetString1001() { return "Address 2"; }
        public static string GetString1002() { return "Locality"; }
        public static string GetString61() { return "Zip code"; }
        public static string GetString1003() { return "Personnel number"; }
        public static string GetString1004() { return "Occupation"; }
        public static string GetString1005() { return "Firm"; }
        public static string GetString1006() { return "E-mail"; }
        public static string GetString1007() { return "Reference"; }
        public static string GetString1008() { return "Memo"; }
        public static string GetString1009() { return "Information"; }
        public static string GetString1010() { return "Contact"; }

        // Other labels and fallbacks
        public static string GetString849() { return "Not connected"; }
        public static string GetString863() { return "unknown"; }
        public static string GetString873() { return "IO board"; }
        public static string GetString876() { return "Input"; }
        public static string GetString879() { return "Output"; }
        public static string GetString1120() { return "Vehicle registration"; }
        public static string GetString1121() { return "Card"; }
        public static string GetString1156() { return "Unknown host"; }

        // Pieces around the server's last error message
        public static string GetString188() { return "."; }
        /// <summary>
        /// GetString349 closes the openers that end in "(": GetString893, GetString903 and
        /// GetString1063, and also GetString872, GetString1013, GetString1032 and GetString1068.
        /// For example, "Could not read the doors (" + detail + ")".
        /// </summary>
        public static string GetString349() { return ")"; }
        public static string GetString893() { return " (error: "; }
        public static string GetString903() { return " (server said: "; }
        public static string GetString1063() { return " (reason: "; }
        /// <summary>
        /// The openers that end in ": " take the message right after them, so "Could not count the
        /// records: " + message is a whole sentence. GetString188 supplies a closing full stop.
        /// </summary>
        public static string GetString841() { return "Could not count the records: "; }
        public static string GetString846() { return "Could not read the operator list: "; }
        public static string GetString848() { return "Could not read the operator names: "; }
        public static string GetString872() { return "Could not read the IO boards ("; }
        public static string GetString897() { return "Could not read the access levels: "; }
        public static string GetString1013() { return "Could not read the doors ("; }
        public static string GetString1017() { return "Could not control door "; }
        public static string GetString1032() { return "Could not read the departments ("; }
        public static string GetString1057() { return "Could not add the user: "; }
        public static string GetString1068() { return "Could not read the users ("; }
        public static string GetString1111() { return "Could not read the timezones: "; }
        /// <summary>
        /// Ends in a space so that the setting name can follow it directly.
        /// </summary>
        public static string GetString1161() { return "Could not serialise the setting "; }

        // Log and exception text
        public static string GetString823() { return "Could not connect to the server: {0}"; }
        /// <summary>
        /// Four slots in the order of the wording: host, port, operator and password text.
        /// </summary>
        public static string GetString824() { return "Connecting to {0}:{1} as operator {2} (password {3})"; }
        public static string GetString825() { return "Login failed for operator {0}: {1}"; }
        public static string GetString826() { return "Logged in to the server"; }
        public static string GetString827() { return "Could not validate operator {0}: {1}"; }
        public static string GetString828() { return "Client library version {0}, server version {1}"; }
        /// <summary>
        /// {0} is the minimum version required and {1} the version found.
        /// </summary>
        public static string GetString829() { return "The server must be version {0} or newer, but it is {1}"; }
        public static string GetString830() { return "Advanced permissions loaded"; }
        public static string GetString831() { return "Could not load advanced permissions; they are turned off"; }
        public static string GetString832() { return "The server is too old for advanced permissions; they are turned off"; }
        /// <summary>
        /// Here {0} is the client library version and {1} the server version.
        /// </summary>
        public static string GetString833() { return "The client library version {0} is newer than the server version {1}"; }
        public static string GetString835() { return "Could not read the system data"; }
        public static string GetString837() { return "The query returned no table"; }
        public static string GetString838() { return "Resetting anti-passback failed: {0}"; }
        public static string GetString839() { return "Anti-passback reset is not available on this server"; }
        public static string GetString842() { return "Not connected to the server"; }
        public static string GetString843() { return "The client library is not created"; }
        public static string GetString844() { return "Could not read the list of operators"; }
        public static string GetString845() { return "The server does not accept logins"; }
        public static string GetString854() { return "No controller found; assuming the standard type"; }
        public static string GetString859() { return "Unknown controller '{0}'; assuming the standard type"; }
        public static string GetString866() { return "Could not read the server version"; }
        /// <summary>
        /// These three end in ": " and take the bad text after them instead of through a
        /// placeholder.
        /// </summary>
        public static string GetString867() { return "The server version is not valid: "; }
        public static string GetString868() { return "The client library version is not valid: "; }
        public static string GetString869() { return "The server version number is not valid: "; }
        public static string GetString870() { return "Could not parse the server version number"; }
        /// <summary>
        /// Version text in which {0} appears as given and {1} is padded to two digits, so 4 and 7
        /// give "4.07" and 4 and 12 give "4.12".
        /// </summary>
        public static string GetString871() { return "{0}.{1:00}"; }
        public static string GetString874() { return "No IO boards found"; }
        /// <summary>
        /// {0} is the board name and {1} its address; GetString880 has the same shape for outputs.
        /// </summary>
        public static string GetString877() { return "No inputs found for IO board {0} at address {1}"; }
        public static string GetString880() { return "No outputs found for IO board {0} at address {1}"; }
        public static string GetString881() { return "Could not set the relays of the IO board at address {0}: {1}"; }
        /// <summary>
        /// {0} is the relay, {1} the board address and {2} the error text.
        /// </summary>
        public static string GetString882() { return "Could not set relay {0} of the IO board at address {1}: {2}"; }
        public static string GetString883() { return "Could not read the inputs of the IO board at address {0}: {1}"; }
        public static string GetString884() { return "Could not read the outputs of the IO board at address {0}: {1}"; }
        public static string GetString886() { return "Relay {0} of device '{1}' not found"; }
        public static string GetString888() { return "Relay {0} of device '{1}' has no state"; }
        public static string GetString890() { return "Device '{0}' not found"; }
        public static string GetString891() { return "Advanced permissions are not available"; }
        public static string GetString892() { return "Could not read the individual areas of user {0}"; }
        public static string GetString896() { return "Could not read the users by id"; }
        public static string GetString899() { return "Access level {0} not found"; }
        public static string GetString901() { return "Access level '{0}' not found"; }
        public static string GetString902() { return "Could not read the details of access level {0}"; }
        public static string GetString906() { return "Could not read user {0}"; }
        /// <summary>
        /// {0} is the user and {1} a count; "record(s)" covers both one record and several.
        /// </summary>
        public static string GetString907() { return "User {0}: {1} record(s)"; }
        public static string GetString1014() { return "Could not read door {0}"; }
        public static string GetString1015() { return "Door not found"; }
        /// <summary>
        /// {0} is the reader, {1} the number of times and {2} the error text. GetString1019 is the
        /// same message for access permitted.
        /// </summary>
        public static string GetString1018() { return "Could not flash access denied on reader {0} ({1} times): {2}"; }
        public static string GetString1019() { return "Could not flash access permitted on reader {0} ({1} times): {2}"; }
        public static string GetString1026() { return "Could not read the event log"; }
        public static string GetString1030() { return "No log records found"; }
        public static string GetString1031() { return "Could not read the timesheet of user {0}"; }
        public static string GetString1034() { return "Department {0} not found"; }
        public static string GetString1036() { return "No code found for department {0}"; }
        public static string GetString1038() { return "Department '{0}' not found"; }
        public static string GetString1051() { return "Could not add user {0}: {1}"; }
        public static string GetString1052() { return "Could not update the user: {0}"; }
        public static string GetString1054() { return "Could not read the reader areas: {0}"; }
        public static string GetString1058() { return "Could not read the access levels of user {0}"; }
        public static string GetString1059() { return "Could not read the reader areas of user {0}"; }
        public static string GetString1060() { return "User not found"; }
        /// <summary>
        /// {0} is the filter and {1} the department filter value.
        /// </summary>
        public static string GetString1062() { return "Could not read the users for filter {0} (department filter: {1})"; }
        public static string GetString1066() { return "Could not read user {0} (by port number: {1})"; }
        /// <summary>
        /// Starts with a comma and a space, so it reads as a continuation after other text.
        /// </summary>
        public static string GetString1067() { return ", filtered: {0}: {1}"; }
        public static string GetString1070() { return "Could not read the record of user {0}"; }
        public static string GetString1078() { return "Could not read the users by access point"; }
        /// <summary>
        /// Joins two values with a comma and a space: "A" and "B" give "A, B".
        /// </summary>
        public static string GetString1079() { return "{0}, {1}"; }
        public static string GetString1080() { return "Could not read the users to delete user {0}: {1}"; }
        public static string GetString1084() { return "Could not read the events"; }
        public static string GetString1086() { return "Could not read the devices"; }
        public static string GetString1087() { return "Disconnected from the server"; }
        public static string GetString1088() { return "The server reconnected without a new login; the session goes on"; }
        public static string GetString1089() { return "Reconnecting to the server"; }
        public static string GetString1090() { return "Reconnected to the server"; }
        /// <summary>
        /// {0} is the attempt number and {1} the error text; GetString1093 names the attempt as it
        /// starts.
        /// </summary>
        public static string GetString1091() { return "Reconnect attempt {0} failed: {1}"; }
        public static string GetString1092() { return "Giving up reconnecting to the server"; }
        public static string GetString1093() { return "Reconnect attempt {0} starts"; }
        public static string GetString1094() { return "No timeslots found"; }
        /// <summary>
        /// {0} and {1} are the start and end of the dropped slot.
        /// </summary>
        public static string GetString1097() { return "Dropped the empty timeslot from {0} to {1}"; }
        public static string GetString1102() { return "Card '{0}' not found"; }
        public static string GetString1104() { return "Timezone {0}: {1} timeslot(s)"; }
        public static string GetString1106() { return "Timezone {0} not found"; }
        public static string GetString1112() { return "A timezone without id or name was found"; }
        public static string GetString1117() { return "Could not look up the card"; }
        /// <summary>
        /// With "Card", "123" and "X" this reads "Card 123 belongs to X".
        /// </summary>
        public static string GetString1122() { return "{0} {1} belongs to {2}"; }
        public static string GetString1142() { return "Could not read the cards"; }
        public static string GetString1151() { return "Could not read the details of card holder {0}"; }
        public static string GetString1155() { return "No devices found"; }
        public static string GetString1158() { return "No device names found"; }
        public static string GetString1160() { return "Device serial number not found"; }
        /// <summary>
        /// {0} is the setting name and {1} the error text.
        /// </summary>
        public static string GetString1162() { return "Could not load the setting {0}: {1}"; }
        public static string GetString1164() { return "Could not read the site options"; }
        public static string GetString1166() { return "Could not read the site limits"; }

        // Activation gate: config marker, status names and log text
        public static string cJ() { return "(no configuration)"; }
        /// <summary>
        /// cK takes the stored key as {0} and the configured status as {1}; cL takes the configured
        /// status, then the stored one.
        /// </summary>
        public static string cK() { return "Checking stored activation key {0}, configured status {1}"; }
        public static string ck() { return "No stored activation status found"; }
        public static string cL() { return "Configured status {0}, stored status {1}"; }
        /// <summary>
        /// Status names run from cl to cP, and none of them takes a placeholder.
        /// </summary>
        public static string cl() { return "Full licence"; }
        public static string cM() { return "Trial licence"; }
        public static string cm() { return "Temporary licence"; }
        public static string cN() { return "Demo licence"; }
        public static string cn() { return "Not licensed"; }
        public static string cO() { return "Licensed without expiry"; }
        public static string co() { return "Suspended"; }
        public static string cP() { return "Unknown"; }
        /// <summary>
        /// cp takes an end date as {0} and a second value as {1}; cq, cR, cr and cS each take one
        /// date.
        /// </summary>
        public static string cp() { return "Licence valid until {0} ({1})"; }
        public static string cQ() { return "The licence expiry date is not signed correctly"; }
        public static string cq() { return "The licence expired on {0}"; }
        public static string cR() { return "Grace period valid until {0}"; }
        public static string cr() { return "The grace period until {0} is not signed correctly"; }
        public static string cS() { return "The grace period ended on {0}"; }

        // Mail body pieces
        public static string CJ() { return "-"; }
        public static string CK() { return "{0} "; }
        /// <summary>
        /// Cm builds one numbered line ending in CR LF, so 3 and "text" give "3. text" followed by
        /// a line break.
        /// </summary>
        public static string Cm() { return "{0}. {1}\r\n"; }
        /// <summary>
        /// The HTML pieces come in open and close pairs: Ck/CM, CN/Cn, CO/Cp, and Co/CP around a
        /// header cell. Co + "Title" + CP gives "&lt;tr&gt;&lt;th&gt;Title&lt;/th&gt;&lt;/tr&gt;".
        /// </summary>
        public static string Ck() { return "<p>"; }
        public static string CM() { return "</p>"; }
        public static string CN() { return "<div>"; }
        public static string Cn() { return "</div>"; }
        public static string CO() { return "<table>"; }
        public static string Co() { return "<tr><th>"; }
        public static string CP() { return "</th></tr>"; }
        public static string Cp() { return "</table>"; }

        // SQL and column names (stand-in schema)
        public static string GetString799() { return "SELECT Version, 0 AS Blocked FROM ServerInfo WHERE NOT EXISTS (SELECT 1 FROM ApplicationSettings WHERE Category = 'Gateway' AND SettingName = 'Lockdown' AND hex(substr(Value, 1, 1)) = '01')"; }
        /// <summary>
        /// GetString799 gives the server version with a constant Blocked column of 0. It does so
        /// only while no Gateway/Lockdown setting has the hex byte 01 first in its Value. Under
        /// lockdown it returns no rows at all, so Blocked never reads 1.
        /// </summary>
        public static string GetString834() { return "SELECT * FROM ServerInfo"; }
        public static string GetString836() { return "SELECT * FROM UsersView WHERE UserID = '{0}'"; }
        /// <summary>
        /// Returns a single row whose one column holds the number of users.
        /// </summary>
        public static string GetString840() { return "SELECT COUNT(*) FROM Users"; }
        public static string GetString847() { return "SELECT OperatorID, OperatorName FROM Operators ORDER BY OperatorID"; }
        /// <summary>
        /// Returns one row: the AccessMode setting as text, or Primary when the setting is absent.
        /// GetString851 holds the same Primary literal for comparing with that result.
        /// </summary>
        public static string GetString850() { return "SELECT COALESCE((SELECT CAST(Value AS TEXT) FROM ApplicationSettings WHERE Category = 'Gateway' AND SettingName = 'AccessMode'), 'Primary')"; }
        public static string GetString851() { return "Primary"; }
        public static string GetString852() { return "SELECT Version FROM ServerInfo"; }
        /// <summary>
        /// LIMIT 1 together with ORDER BY DeviceID gives the description of the lowest-numbered
        /// device, or no row when there are no devices.
        /// </summary>
        public static string GetString853() { return "SELECT DeviceDescription FROM Devices ORDER BY DeviceID LIMIT 1"; }
        public static string GetString864() { return "SELECT Version FROM ServerInfo LIMIT 1"; }
        public static string GetString865() { return "Version"; }
        /// <summary>
        /// The column order is index, description, time, state, so time comes before state, the
        /// reverse of the parameter order of IoBoard.AddInput. GetString878 does the same for
        /// outputs with RelayOpenDuration and RelayActive. The board name goes in the quoted {0}.
        /// </summary>
        public static string GetString875() { return "SELECT i.InputIndex, i.Description, i.TimeActivated, i.Active FROM IoBoardInputs i JOIN IoBoards b ON b.Address = i.Address WHERE b.IoBoardName = '{0}' ORDER BY i.InputIndex"; }
        public static string GetString878() { return "SELECT o.RelayIndex, o.Description, o.RelayOpenDuration, o.RelayActive FROM IoBoardOutputs o JOIN IoBoards b ON b.Address = o.Address WHERE b.IoBoardName = '{0}' ORDER BY o.RelayIndex"; }
        /// <summary>
        /// {0} is an unquoted relay index and {1} a quoted name: a device description here, an IO
        /// board name in GetString887.
        /// </summary>
        public static string GetString885() { return "SELECT o.RelayActive FROM IoBoardOutputs o JOIN Devices d ON d.DeviceAddress = o.Address WHERE o.RelayIndex = {0} AND d.DeviceDescription = '{1}'"; }
        public static string GetString887() { return "SELECT o.RelayActive FROM IoBoardOutputs o JOIN IoBoards b ON b.Address = o.Address WHERE o.RelayIndex = {0} AND b.IoBoardName = '{1}'"; }
        /// <summary>
        /// Gives a device's address from its description, the same link GetString885 makes in its
        /// join.
        /// </summary>
        public static string GetString889() { return "SELECT DeviceAddress FROM Devices WHERE DeviceDescription = '{0}'"; }
        public static string GetString894() { return "SELECT * FROM UsersView"; }
        /// <summary>
        /// A WHERE fragment for SqlBuilder; with SqlBuilder.JoinIds of 3, 5 and 9 it becomes
        /// "UserID IN (3,5,9)".
        /// </summary>
        public static string GetString895() { return "UserID IN ({0})"; }
        /// <summary>
        /// GetString898 and GetString900 look up in opposite directions: the name by an unquoted
        /// id, and the id by a quoted name.
        /// </summary>
        public static string GetString898() { return "SELECT AccessLevelName FROM AccessLevels WHERE AccessLevelID = {0}"; }
        public static string GetString900() { return "SELECT AccessLevelID FROM AccessLevels WHERE AccessLevelName = '{0}'"; }
        public static string GetString904() { return "AccessLevelDetailID"; }
        /// <summary>
        /// GetString905, GetString1064, GetString1069, GetString1073 and GetString1115 are the same
        /// condition text under separate names.
        /// </summary>
        public static string GetString905() { return "UserID = {0}"; }
        /// <summary>
        /// Ordering by FieldIndex gives the custom field names in field-number order.
        /// </summary>
        public static string GetString1011() { return "SELECT FieldIndex, FieldName FROM UserFieldNames ORDER BY FieldIndex"; }
        public static string GetString1012() { return "SELECT DoorOpen FROM Doors WHERE Address = {0}"; }
        public static string GetString1016() { return "OpenTime"; }
        /// <summary>
        /// A base for SqlBuilder. GetString1021 to GetString1024 fit AddWhere, and GetString1025
        /// fits OrderBy to put the newest events first.
        /// </summary>
        public static string GetString1020() { return "SELECT * FROM Events LEFT JOIN EventTypes USING (EventTypeID) LEFT JOIN EventSubTypes USING (EventSubTypeID)"; }
        /// <summary>
        /// The quoted date slot is compared as text. Values in the fixed-width "yyyy-MM-dd
        /// HH:mm:ss" shape of SqlBuilder.FormatDate sort in time order when the stored dates share
        /// that shape.
        /// </summary>
        public static string GetString1021() { return "EventDateTime >= '{0}'"; }
        public static string GetString1022() { return "EventDateTime <= '{0}'"; }
        public static string GetString1023() { return "EventTypeID IN ({0})"; }
        public static string GetString1024() { return "EventTypeID NOT IN ({0})"; }
        public static string GetString1025() { return "EventDateTime DESC"; }
        /// <summary>
        /// {0:yyyy-MM-dd} formats a DateTime argument inside string.Format, and date() cuts the
        /// stored value down to its day, so every event of that day matches. The CASE column sets
        /// DeviceDeleted to 1 when the LEFT JOIN found no device for the event's address.
        /// </summary>
        public static string GetString1027() { return "SELECT e.EventID, e.EventDateTime, e.UserID, u.FirstName, u.MiddleName, u.Surname, d.SerialNumber, e.SubAddress, d.DeviceName, e.EventTypeID, t.EventTypeDescription, e.EventSubTypeID, s.EventSubTypeDescription, e.EventDetails, e.CardNumber, CASE WHEN d.DeviceID IS NULL THEN 1 ELSE 0 END AS DeviceDeleted FROM Events e LEFT JOIN Users u ON u.UserID = e.UserID LEFT JOIN Devices d ON d.DeviceAddress = e.Address LEFT JOIN EventTypes t ON t.EventTypeID = e.EventTypeID LEFT JOIN EventSubTypes s ON s.EventSubTypeID = e.EventSubTypeID WHERE date(e.EventDateTime) = '{0:yyyy-MM-dd}' ORDER BY e.EventDateTime"; }
        /// <summary>
        /// BETWEEN includes both end days, so giving the same day as {0} and {1} selects that one
        /// day.
        /// </summary>
        public static string GetString1028() { return "SELECT e.EventID, e.EventDateTime, e.UserID, u.FirstName, u.MiddleName, u.Surname, d.SerialNumber, e.SubAddress, d.DeviceName, e.EventTypeID, t.EventTypeDescription, e.EventSubTypeID, s.EventSubTypeDescription, e.EventDetails, e.CardNumber, CASE WHEN d.DeviceID IS NULL THEN 1 ELSE 0 END AS DeviceDeleted FROM Events e LEFT JOIN Users u ON u.UserID = e.UserID LEFT JOIN Devices d ON d.DeviceAddress = e.Address LEFT JOIN EventTypes t ON t.EventTypeID = e.EventTypeID LEFT JOIN EventSubTypes s ON s.EventSubTypeID = e.EventSubTypeID WHERE date(e.EventDateTime) BETWEEN '{0:yyyy-MM-dd}' AND '{1:yyyy-MM-dd}' ORDER BY e.EventDateTime"; }
        public static string GetString1029() { return "SELECT e.EventID, e.EventDateTime, e.UserID, u.FirstName, u.MiddleName, u.Surname, d.SerialNumber, e.SubAddress, d.DeviceName, e.EventTypeID, t.EventTypeDescription, e.EventSubTypeID, s.EventSubTypeDescription, e.EventDetails, e.CardNumber, CASE WHEN d.DeviceID IS NULL THEN 1 ELSE 0 END AS DeviceDeleted FROM Events e LEFT JOIN Users u ON u.UserID = e.UserID LEFT JOIN Devices d ON d.DeviceAddress = e.Address LEFT JOIN EventTypes t ON t.EventTypeID = e.EventTypeID LEFT JOIN EventSubTypes s ON s.EventSubTypeID = e.EventSubTypeID WHERE e.UserID = {0} ORDER BY e.EventDateTime"; }
        /// <summary>
        /// Departments are looked up in both directions like access levels: by an unquoted id and
        /// by a quoted name.
        /// </summary>
        public static string GetString1033() { return "SELECT DepartmentName FROM Departments WHERE DepartmentID = {0}"; }
        /// <summary>
        /// CAST returns the id as text rather than as a number.
        /// </summary>
        public static string GetString1035() { return "SELECT CAST(DepartmentID AS TEXT) FROM Departments WHERE DepartmentID = {0}"; }
        public static string GetString1037() { return "SELECT DepartmentID FROM Departments WHERE DepartmentName = '{0}'"; }
        /// <summary>
        /// Selects TimezoneID before AreaID, the opposite order from the parameters of the
        /// AccessLevelDetailItem constructor.
        /// </summary>
        public static string GetString1053() { return "SELECT TimezoneID, AreaID FROM UserReaderAreas WHERE UserID = {0}"; }
        /// <summary>
        /// Matches the name built from the first name, one space and the surname, with the ends
        /// trimmed, so a user without a surname matches on the first name alone. Spaces inside a
        /// part stay, unlike GetFullName(false), which trims each part.
        /// </summary>
        public static string GetString1055() { return "SELECT UserID FROM Users WHERE TRIM(COALESCE(FirstName, '') || ' ' || COALESCE(Surname, '')) = '{0}'"; }
        /// <summary>
        /// Users that have an entry for reader area {0}.
        /// </summary>
        public static string GetString1056() { return "SELECT UserID FROM UserReaderAreas WHERE AreaID = {0}"; }
        public static string GetString1061() { return "AccessLevelID = {0}"; }
        public static string GetString1064() { return "UserID = {0}"; }
        /// <summary>
        /// Starts with a space and AND, so it is appended after another condition: "UserID = 7" +
        /// this gives "UserID = 7 AND Active = 1".
        /// </summary>
        public static string GetString1065() { return " AND Active = 1"; }
        public static string GetString1069() { return "UserID = {0}"; }
        /// <summary>
        /// Joins Events to EventTypes so that each row carries a type description. GetString1072
        /// and GetString1073 narrow it to one user's latest event.
        /// </summary>
        public static string GetString1071() { return "SELECT EventTypeDescription FROM Events JOIN EventTypes USING (EventTypeID)"; }
        /// <summary>
        /// A correlated subquery that keeps, for each event's user, only the row with that user's
        /// highest EventID.
        /// </summary>
        public static string GetString1072() { return "EventID = (SELECT MAX(Last.EventID) FROM Events AS Last WHERE Last.UserID = Events.UserID)"; }
        public static string GetString1073() { return "UserID = {0}"; }
        /// <summary>
        /// Together with GetString1075 this makes a half-open range, from the start of day {0} up
        /// to but not including the next day.
        /// </summary>
        public static string GetString1074() { return "EventDateTime >= date('{0}')"; }
        public static string GetString1075() { return "EventDateTime < date('{0}', '+1 day')"; }
        public static string GetString1076() { return "SELECT DISTINCT UserID, FirstName, MiddleName, Surname FROM Events JOIN Users USING (UserID)"; }
        /// <summary>
        /// Leaves out events whose UserID is zero or negative.
        /// </summary>
        public static string GetString1077() { return "UserID > 0"; }
        /// <summary>
        /// Sorted by surname, then first name.
        /// </summary>
        public static string GetString1081() { return "SELECT UserID, FirstName, Surname, AccessLevel, Department, Active FROM UsersView ORDER BY Surname, FirstName"; }
        public static string GetString1082() { return "SELECT CardNumber, UserID, CardTypeID, Lost FROM Cards ORDER BY CardNumber"; }
        public static string GetString1083() { return "EventDateTime >= '{0}'"; }
        /// <summary>
        /// {0} is an unquoted device type id.
        /// </summary>
        public static string GetString1085() { return "SELECT DeviceAddress FROM Devices WHERE DeviceTypeID = {0} ORDER BY DeviceAddress"; }
        public static string GetString1095() { return "StartTime"; }
        public static string GetString1096() { return "EndTime"; }
        /// <summary>
        /// Rows come sorted by timezone, day and start time, so the slots for one timezone and day
        /// arrive together in time order.
        /// </summary>
        public static string GetString1098() { return "SELECT TimeslotID, TimezoneID, StartTime, EndTime, Day FROM Timeslots ORDER BY TimezoneID, Day, StartTime"; }
        /// <summary>
        /// {0} appears three times, and string.Format fills each with the same user id. The
        /// timezones are gathered from the user's reader areas, the user's own access level, and
        /// the access levels listed for the user in UserAccessLevels.
        /// </summary>
        public static string GetString1099() { return "SELECT TimeslotID, TimezoneID, StartTime, EndTime, Day FROM Timeslots WHERE TimezoneID IN (SELECT TimezoneID FROM UserReaderAreas WHERE UserID = {0} UNION SELECT d.TimezoneID FROM AccessLevelDetails d JOIN Users u ON u.AccessLevelID = d.AccessLevelID WHERE u.UserID = {0} UNION SELECT d.TimezoneID FROM AccessLevelDetails d JOIN UserAccessLevels l ON l.AccessLevelID = d.AccessLevelID WHERE l.UserID = {0}) ORDER BY TimezoneID, Day, StartTime"; }
        /// <summary>
        /// Adds the timezone name to each slot. There is no ORDER BY, so the row order is left to
        /// the database.
        /// </summary>
        public static string GetString1100() { return "SELECT s.TimeslotID, s.TimezoneID, z.TimezoneName, s.StartTime, s.EndTime, s.Day FROM Timeslots s JOIN Timezones z ON z.TimezoneID = s.TimezoneID WHERE s.TimezoneID IN (SELECT TimezoneID FROM UserReaderAreas WHERE UserID = {0})"; }
        /// <summary>
        /// {0} is quoted, so the card number is compared as text.
        /// </summary>
        public static string GetString1101() { return "SELECT CardNumber FROM Cards WHERE CardNumber = '{0}'"; }
        public static string GetString1103() { return "SELECT TimeslotID FROM Timeslots WHERE TimezoneID = {0}"; }
        public static string GetString1105() { return "SELECT TimezoneName FROM Timezones WHERE TimezoneID = {0}"; }
        public static string GetString1107() { return "SELECT TimezoneID, TimezoneName FROM Timezones"; }
        /// <summary>
        /// GetString1107, GetString1108, the search text, GetString1109 and GetString1110 joined in
        /// that order give a name search. For the text Day this is "... WHERE TimezoneName LIKE
        /// '%Day%' ORDER BY TimezoneName".
        /// </summary>
        public static string GetString1108() { return " WHERE TimezoneName LIKE '%"; }
        public static string GetString1109() { return "%'"; }
        public static string GetString1110() { return " ORDER BY TimezoneName"; }
        public static string GetString1113() { return "CardTypeID"; }
        public static string GetStringZ() { return "CardTypeName"; }
        /// <summary>
        /// GetString1114 is a base for SqlBuilder, with GetString1115 as a condition by user and
        /// GetString1116 by card number.
        /// </summary>
        public static string GetString1114() { return "SELECT CardNumber FROM Cards"; }
        public static string GetString1115() { return "UserID = {0}"; }
        public static string GetString1116() { return "CardNumber = '{0}'"; }
        /// <summary>
        /// Both queries return the holder's name in the same trimmed first-name-plus-surname shape
        /// as GetString1055, one by vehicle registration and one by card number.
        /// </summary>
        public static string GetString1118() { return "SELECT TRIM(COALESCE(u.FirstName, '') || ' ' || COALESCE(u.Surname, '')) FROM VehicleRegistrations v JOIN Users u ON u.UserID = v.UserID WHERE v.Registration = '{0}'"; }
        public static string GetString1119() { return "SELECT TRIM(COALESCE(u.FirstName, '') || ' ' || COALESCE(u.Surname, '')) FROM Cards c JOIN Users u ON u.UserID = c.UserID WHERE c.CardNumber = '{0}'"; }
        public static string GetString1123() { return "SELECT Registration FROM VehicleRegistrations"; }
        public static string GetString1124() { return " WHERE UserID = {0}"; }
        /// <summary>
        /// Spaces are removed from the stored registration before comparing, so {0} must be given
        /// without spaces to match. The aliases match the column names in GetString1126 to
        /// GetString1129.
        /// </summary>
        public static string GetString1125() { return "SELECT UserID, Registration, VehicleIndex AS CardID, 7 AS CardType FROM VehicleRegistrations WHERE REPLACE(Registration, ' ', '') = '{0}'"; }
        public static string GetString1126() { return "UserID"; }
        public static string GetString1127() { return "Registration"; }
        public static string GetString1128() { return "CardID"; }
        public static string GetString1129() { return "CardType"; }
        public static string GetString1130() { return "CardNumber"; }
        public static string GetString1131() { return "Lost"; }
        public static string GetString1132() { return "SELECT UserID, CardNumber, Lost, CardTypeID FROM Cards"; }
        /// <summary>
        /// {0} takes a whole base query, such as GetString1132, and {1} the user id. GetString1135
        /// works the same way with GetString1134 for registrations.
        /// </summary>
        public static string GetString1133() { return "{0} WHERE UserID = {1} ORDER BY CardNumber"; }
        public static string GetString1134() { return "SELECT UserID, Registration FROM VehicleRegistrations"; }
        public static string GetString1135() { return "{0} WHERE UserID = {1} ORDER BY Registration"; }
        /// <summary>
        /// The device list with name, address and MAC address, in DeviceID order.
        /// </summary>
        public static string GetString1140() { return "SELECT DeviceID, DeviceName, DeviceAddress, MacAddress FROM Devices ORDER BY DeviceID"; }
        public static string GetString1141() { return "SELECT * FROM Cards"; }
        public static string GetString1143() { return "SELECT c.UserID, c.CardNumber, c.CardTypeID, c.Lost, u.FirstName, u.Surname FROM Cards c JOIN Users u ON u.UserID = c.UserID"; }
        /// <summary>
        /// The c. prefix is needed because both Cards and Users have a UserID column in the join of
        /// GetString1143.
        /// </summary>
        public static string GetString1144() { return "c.UserID IN ({0})"; }
        public static string GetString59() { return "UserID"; }
        public static string GetString1145() { return "AreaID"; }
        public static string GetString1146() { return "Timezone"; }
        public static string GetString1147() { return "ReaderAreaName"; }
        /// <summary>
        /// A base for SqlBuilder: GetString1149 fits AddWhere and GetString1150 fits OrderBy. The
        /// r. and a. prefixes keep AreaID from being ambiguous across the join.
        /// </summary>
        public static string GetString1148() { return "SELECT r.AreaID, r.TimezoneID, a.ReaderAreaName FROM UserReaderAreas r JOIN Areas a ON a.AreaID = r.AreaID"; }
        public static string GetString1149() { return "r.UserID = {0}"; }
        public static string GetString1150() { return "r.AreaID"; }
        public static string GetString1152() { return "TimezoneID"; }
        /// <summary>
        /// Only cards not marked lost whose user is active.
        /// </summary>
        public static string GetString1153() { return "SELECT c.CardNumber, c.UserID, c.CardTypeID FROM Cards c JOIN Users u ON u.UserID = c.UserID WHERE c.Lost = 0 AND u.Active = 1"; }
        /// <summary>
        /// Rows are sorted by device, then by area type, so a device's areas arrive together. The
        /// last column is the DeviceID when MacAddress is null and -1 otherwise.
        /// </summary>
        public static string GetString1154() { return "SELECT a.AreaID, a.Description, d.DeviceID, a.AreaTypeID, d.DeviceAddress, a.SubAddress, d.DeviceTypeID, d.DomainID, d.MacAddress, CASE WHEN d.MacAddress IS NULL THEN d.DeviceID ELSE -1 END FROM DeviceAreas a JOIN Devices d ON d.DeviceID = a.DeviceID ORDER BY d.DeviceID, a.AreaTypeID"; }
        public static string GetString1157() { return "SELECT DeviceID, DeviceName FROM Devices"; }
        public static string GetString1159() { return "SELECT SerialNumber FROM Devices WHERE DeviceID = {0}"; }
        public static string GetString1163() { return "SELECT Category, SettingName, CategoryPlatform FROM ApplicationSettings ORDER BY Category, SettingName"; }
        /// <summary>
        /// Returns one row with three counts, named Users, Cards and Devices.
        /// </summary>
        public static string GetString1165() { return "SELECT (SELECT COUNT(*) FROM Users) AS Users, (SELECT COUNT(*) FROM Cards) AS Cards, (SELECT COUNT(*) FROM Devices) AS Devices"; }
    }
}
