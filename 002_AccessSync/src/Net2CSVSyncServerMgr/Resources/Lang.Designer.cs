namespace Net2CSVSyncServerMgr.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Net2CSVSyncServerMgr.Resources.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string accessLevelColumn {
            get {
                return ResourceManager.GetString("accessLevelColumn", resourceCulture);
            }
        }
        
        internal static string and {
            get {
                return ResourceManager.GetString("and", resourceCulture);
            }
        }
        
        internal static string appIsLicenced {
            get {
                return ResourceManager.GetString("appIsLicenced", resourceCulture);
            }
        }
        
        internal static string appIsLicenced1 {
            get {
                return ResourceManager.GetString("appIsLicenced1", resourceCulture);
            }
        }
        
        internal static string appIsNotLicencedInTrial {
            get {
                return ResourceManager.GetString("appIsNotLicencedInTrial", resourceCulture);
            }
        }
        
        internal static string applicationLicence {
            get {
                return ResourceManager.GetString("applicationLicence", resourceCulture);
            }
        }
        
        internal static string applicationVersion {
            get {
                return ResourceManager.GetString("applicationVersion", resourceCulture);
            }
        }
        
        internal static string boolAsIs {
            get {
                return ResourceManager.GetString("boolAsIs", resourceCulture);
            }
        }
        
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        internal static string btnOk {
            get {
                return ResourceManager.GetString("btnOk", resourceCulture);
            }
        }
        
        internal static string btnOpenCsv {
            get {
                return ResourceManager.GetString("btnOpenCsv", resourceCulture);
            }
        }
        
        internal static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        internal static string cardColumn {
            get {
                return ResourceManager.GetString("cardColumn", resourceCulture);
            }
        }
        
        internal static string cardDetail {
            get {
                return ResourceManager.GetString("cardDetail", resourceCulture);
            }
        }
        
        internal static string cardTypeIsEncoded {
            get {
                return ResourceManager.GetString("cardTypeIsEncoded", resourceCulture);
            }
        }
        
        internal static string cbxAllowTempAccesLevels {
            get {
                return ResourceManager.GetString("cbxAllowTempAccesLevels", resourceCulture);
            }
        }
        
        internal static string cbxExpectBytesSwapped {
            get {
                return ResourceManager.GetString("cbxExpectBytesSwapped", resourceCulture);
            }
        }
        
        internal static string cbxExpectHexNumbers {
            get {
                return ResourceManager.GetString("cbxExpectHexNumbers", resourceCulture);
            }
        }
        
        internal static string cbxExpectMifareCardNos {
            get {
                return ResourceManager.GetString("cbxExpectMifareCardNos", resourceCulture);
            }
        }
        
        internal static string cbxIgnoreCardAndLPs {
            get {
                return ResourceManager.GetString("cbxIgnoreCardAndLPs", resourceCulture);
            }
        }
        
        internal static string cbxIgnoreDepartment {
            get {
                return ResourceManager.GetString("cbxIgnoreDepartment", resourceCulture);
            }
        }
        
        internal static string cbxLicenceplateSharing {
            get {
                return ResourceManager.GetString("cbxLicenceplateSharing", resourceCulture);
            }
        }
        
        internal static string cbxMayContainRemarks {
            get {
                return ResourceManager.GetString("cbxMayContainRemarks", resourceCulture);
            }
        }
        
        internal static string cbxSyncAccessLevelsOnce {
            get {
                return ResourceManager.GetString("cbxSyncAccessLevelsOnce", resourceCulture);
            }
        }
        
        internal static string cbxWithHeader {
            get {
                return ResourceManager.GetString("cbxWithHeader", resourceCulture);
            }
        }
        
        internal static string column {
            get {
                return ResourceManager.GetString("column", resourceCulture);
            }
        }
        
        internal static string columnPlural {
            get {
                return ResourceManager.GetString("columnPlural", resourceCulture);
            }
        }
        
        internal static string columnWithIndex {
            get {
                return ResourceManager.GetString("columnWithIndex", resourceCulture);
            }
        }
        
        internal static string correctDateFormat {
            get {
                return ResourceManager.GetString("correctDateFormat", resourceCulture);
            }
        }
        
        internal static string csvSettings {
            get {
                return ResourceManager.GetString("csvSettings", resourceCulture);
            }
        }
        
        internal static string dateFormatNotDetermined {
            get {
                return ResourceManager.GetString("dateFormatNotDetermined", resourceCulture);
            }
        }
        
        internal static string dateNoLongerValid {
            get {
                return ResourceManager.GetString("dateNoLongerValid", resourceCulture);
            }
        }
        
        internal static string dateTemplate {
            get {
                return ResourceManager.GetString("dateTemplate", resourceCulture);
            }
        }
        
        internal static string departmentColumn {
            get {
                return ResourceManager.GetString("departmentColumn", resourceCulture);
            }
        }
        
        internal static string dlgOpenCsvFile {
            get {
                return ResourceManager.GetString("dlgOpenCsvFile", resourceCulture);
            }
        }
        
        internal static string domain {
            get {
                return ResourceManager.GetString("domain", resourceCulture);
            }
        }
        
        internal static string doubleHeaderColumn {
            get {
                return ResourceManager.GetString("doubleHeaderColumn", resourceCulture);
            }
        }
        
        internal static string duplicateLP {
            get {
                return ResourceManager.GetString("duplicateLP", resourceCulture);
            }
        }
        
        internal static string emptyHeaderColumn {
            get {
                return ResourceManager.GetString("emptyHeaderColumn", resourceCulture);
            }
        }
        
        internal static string encoded {
            get {
                return ResourceManager.GetString("encoded", resourceCulture);
            }
        }
        
        internal static string ExpirationDate {
            get {
                return ResourceManager.GetString("ExpirationDate", resourceCulture);
            }
        }
        
        internal static string exportLicenceFile {
            get {
                return ResourceManager.GetString("exportLicenceFile", resourceCulture);
            }
        }
        
        internal static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        internal static string field {
            get {
                return ResourceManager.GetString("field", resourceCulture);
            }
        }
        
        internal static string fieldPlural {
            get {
                return ResourceManager.GetString("fieldPlural", resourceCulture);
            }
        }
        
        internal static string file {
            get {
                return ResourceManager.GetString("file", resourceCulture);
            }
        }
        
        internal static string firstAndSurnameValue {
            get {
                return ResourceManager.GetString("firstAndSurnameValue", resourceCulture);
            }
        }
        
        internal static string gbCsvProperty {
            get {
                return ResourceManager.GetString("gbCsvProperty", resourceCulture);
            }
        }
        
        internal static string gbxAccessLevelHandling {
            get {
                return ResourceManager.GetString("gbxAccessLevelHandling", resourceCulture);
            }
        }
        
        internal static string gbxAllowTempAccessLevel {
            get {
                return ResourceManager.GetString("gbxAllowTempAccessLevel", resourceCulture);
            }
        }
        
        internal static string gbxBarredDisabledUsers {
            get {
                return ResourceManager.GetString("gbxBarredDisabledUsers", resourceCulture);
            }
        }
        
        internal static string gbxBarredRemovedUsers {
            get {
                return ResourceManager.GetString("gbxBarredRemovedUsers", resourceCulture);
            }
        }
        
        internal static string gbxCardHandling {
            get {
                return ResourceManager.GetString("gbxCardHandling", resourceCulture);
            }
        }
        
        internal static string gbxDailyRepportage {
            get {
                return ResourceManager.GetString("gbxDailyRepportage", resourceCulture);
            }
        }
        
        internal static string gbxDefaultFlags {
            get {
                return ResourceManager.GetString("gbxDefaultFlags", resourceCulture);
            }
        }
        
        internal static string gbxDepartmentHandling {
            get {
                return ResourceManager.GetString("gbxDepartmentHandling", resourceCulture);
            }
        }
        
        internal static string gbxDepHandling {
            get {
                return ResourceManager.GetString("gbxDepHandling", resourceCulture);
            }
        }
        
        internal static string gbxDisabled {
            get {
                return ResourceManager.GetString("gbxDisabled", resourceCulture);
            }
        }
        
        internal static string gbxLicenceplateSharing {
            get {
                return ResourceManager.GetString("gbxLicenceplateSharing", resourceCulture);
            }
        }
        
        internal static string gbxRemoved {
            get {
                return ResourceManager.GetString("gbxRemoved", resourceCulture);
            }
        }
        
        internal static string gbxReports {
            get {
                return ResourceManager.GetString("gbxReports", resourceCulture);
            }
        }
        
        internal static string gbxSafetyMeasure {
            get {
                return ResourceManager.GetString("gbxSafetyMeasure", resourceCulture);
            }
        }
        
        internal static string gbxSyncAccessLevelsOnce {
            get {
                return ResourceManager.GetString("gbxSyncAccessLevelsOnce", resourceCulture);
            }
        }
        
        internal static string hdrWithHeader {
            get {
                return ResourceManager.GetString("hdrWithHeader", resourceCulture);
            }
        }
        
        internal static string importLicence {
            get {
                return ResourceManager.GetString("importLicence", resourceCulture);
            }
        }
        
        internal static string ImportSuccessful {
            get {
                return ResourceManager.GetString("ImportSuccessful", resourceCulture);
            }
        }
        
        internal static string inHexFormat {
            get {
                return ResourceManager.GetString("inHexFormat", resourceCulture);
            }
        }
        
        internal static string inNumericFormat {
            get {
                return ResourceManager.GetString("inNumericFormat", resourceCulture);
            }
        }
        
        internal static string inverseValue {
            get {
                return ResourceManager.GetString("inverseValue", resourceCulture);
            }
        }
        
        internal static string invertedBool {
            get {
                return ResourceManager.GetString("invertedBool", resourceCulture);
            }
        }
        
        internal static string isAccessLevel {
            get {
                return ResourceManager.GetString("isAccessLevel", resourceCulture);
            }
        }
        
        internal static string isDepartment {
            get {
                return ResourceManager.GetString("isDepartment", resourceCulture);
            }
        }
        
        internal static string isKeyValue {
            get {
                return ResourceManager.GetString("isKeyValue", resourceCulture);
            }
        }
        
        internal static string isLPValue {
            get {
                return ResourceManager.GetString("isLPValue", resourceCulture);
            }
        }
        
        internal static string keyColumn {
            get {
                return ResourceManager.GetString("keyColumn", resourceCulture);
            }
        }
        
        internal static string lblActivities {
            get {
                return ResourceManager.GetString("lblActivities", resourceCulture);
            }
        }
        
        internal static string lblAlarmUser {
            get {
                return ResourceManager.GetString("lblAlarmUser", resourceCulture);
            }
        }
        
        internal static string lblAntiPassbackUser {
            get {
                return ResourceManager.GetString("lblAntiPassbackUser", resourceCulture);
            }
        }
        
        internal static string lblBarredDepartment {
            get {
                return ResourceManager.GetString("lblBarredDepartment", resourceCulture);
            }
        }
        
        internal static string lblBarredUserDep {
            get {
                return ResourceManager.GetString("lblBarredUserDep", resourceCulture);
            }
        }
        
        internal static string lblCardType {
            get {
                return ResourceManager.GetString("lblCardType", resourceCulture);
            }
        }
        
        internal static string lblChar {
            get {
                return ResourceManager.GetString("lblChar", resourceCulture);
            }
        }
        
        internal static string lblCsvAL {
            get {
                return ResourceManager.GetString("lblCsvAL", resourceCulture);
            }
        }
        
        internal static string lblCsvDep {
            get {
                return ResourceManager.GetString("lblCsvDep", resourceCulture);
            }
        }
        
        internal static string lblCsvDepNameHeader {
            get {
                return ResourceManager.GetString("lblCsvDepNameHeader", resourceCulture);
            }
        }
        
        internal static string lblCsvFile {
            get {
                return ResourceManager.GetString("lblCsvFile", resourceCulture);
            }
        }
        
        internal static string lblDefaultAccessLevel {
            get {
                return ResourceManager.GetString("lblDefaultAccessLevel", resourceCulture);
            }
        }
        
        internal static string lblDefaultDepartment {
            get {
                return ResourceManager.GetString("lblDefaultDepartment", resourceCulture);
            }
        }
        
        internal static string lblDepName {
            get {
                return ResourceManager.GetString("lblDepName", resourceCulture);
            }
        }
        
        internal static string lblErrors {
            get {
                return ResourceManager.GetString("lblErrors", resourceCulture);
            }
        }
        
        internal static string lblEveryChange {
            get {
                return ResourceManager.GetString("lblEveryChange", resourceCulture);
            }
        }
        
        internal static string lblFatalErrors {
            get {
                return ResourceManager.GetString("lblFatalErrors", resourceCulture);
            }
        }
        
        internal static string lblFCIW {
            get {
                return ResourceManager.GetString("lblFCIW", resourceCulture);
            }
        }
        
        internal static string lblHdrReportSelectionPanel {
            get {
                return ResourceManager.GetString("lblHdrReportSelectionPanel", resourceCulture);
            }
        }
        
        internal static string lblHdrSpecialSetting {
            get {
                return ResourceManager.GetString("lblHdrSpecialSetting", resourceCulture);
            }
        }
        
        internal static string lblHeader {
            get {
                return ResourceManager.GetString("lblHeader", resourceCulture);
            }
        }
        
        internal static string lblHeaderMP {
            get {
                return ResourceManager.GetString("lblHeaderMP", resourceCulture);
            }
        }
        
        internal static string lblMaxUsersToRemove {
            get {
                return ResourceManager.GetString("lblMaxUsersToRemove", resourceCulture);
            }
        }
        
        internal static string lblNet2AL {
            get {
                return ResourceManager.GetString("lblNet2AL", resourceCulture);
            }
        }
        
        internal static string lblRemark {
            get {
                return ResourceManager.GetString("lblRemark", resourceCulture);
            }
        }
        
        internal static string lblSendAt {
            get {
                return ResourceManager.GetString("lblSendAt", resourceCulture);
            }
        }
        
        internal static string lblWarnings {
            get {
                return ResourceManager.GetString("lblWarnings", resourceCulture);
            }
        }
        
        internal static string licence {
            get {
                return ResourceManager.GetString("licence", resourceCulture);
            }
        }
        
        internal static string licenceCode {
            get {
                return ResourceManager.GetString("licenceCode", resourceCulture);
            }
        }
        
        internal static string licenced {
            get {
                return ResourceManager.GetString("licenced", resourceCulture);
            }
        }
        
        internal static string licenceFileWritten {
            get {
                return ResourceManager.GetString("licenceFileWritten", resourceCulture);
            }
        }
        
        internal static string licencePlateColumn {
            get {
                return ResourceManager.GetString("licencePlateColumn", resourceCulture);
            }
        }
        
        internal static string licenceSaved {
            get {
                return ResourceManager.GetString("licenceSaved", resourceCulture);
            }
        }
        
        internal static string licenceStatus {
            get {
                return ResourceManager.GetString("licenceStatus", resourceCulture);
            }
        }
        
        internal static string licenceType {
            get {
                return ResourceManager.GetString("licenceType", resourceCulture);
            }
        }
        
        internal static string mbErrorMessage {
            get {
                return ResourceManager.GetString("mbErrorMessage", resourceCulture);
            }
        }
        
        internal static string mbSuccess {
            get {
                return ResourceManager.GetString("mbSuccess", resourceCulture);
            }
        }
        
        internal static string mbWarningMessage {
            get {
                return ResourceManager.GetString("mbWarningMessage", resourceCulture);
            }
        }
        
        internal static string mustContainBooleanValues {
            get {
                return ResourceManager.GetString("mustContainBooleanValues", resourceCulture);
            }
        }
        
        internal static string networkCredentials {
            get {
                return ResourceManager.GetString("networkCredentials", resourceCulture);
            }
        }
        
        internal static string no {
            get {
                return ResourceManager.GetString("no", resourceCulture);
            }
        }
        
        internal static string noCardsFound {
            get {
                return ResourceManager.GetString("noCardsFound", resourceCulture);
            }
        }
        
        internal static string noDateFormatAssigned {
            get {
                return ResourceManager.GetString("noDateFormatAssigned", resourceCulture);
            }
        }
        
        internal static string noDateFormatDetermined {
            get {
                return ResourceManager.GetString("noDateFormatDetermined", resourceCulture);
            }
        }
        
        internal static string noDateValues {
            get {
                return ResourceManager.GetString("noDateValues", resourceCulture);
            }
        }
        
        internal static string noDateValuesAtAll {
            get {
                return ResourceManager.GetString("noDateValuesAtAll", resourceCulture);
            }
        }
        
        internal static string noIntegerPin {
            get {
                return ResourceManager.GetString("noIntegerPin", resourceCulture);
            }
        }
        
        internal static string noKeyValues {
            get {
                return ResourceManager.GetString("noKeyValues", resourceCulture);
            }
        }
        
        internal static string noLicencePlate {
            get {
                return ResourceManager.GetString("noLicencePlate", resourceCulture);
            }
        }
        
        internal static string nonEmpty {
            get {
                return ResourceManager.GetString("nonEmpty", resourceCulture);
            }
        }
        
        internal static string nonUniqueCards {
            get {
                return ResourceManager.GetString("nonUniqueCards", resourceCulture);
            }
        }
        
        internal static string notAssignedColumn {
            get {
                return ResourceManager.GetString("notAssignedColumn", resourceCulture);
            }
        }
        
        internal static string notLicenced {
            get {
                return ResourceManager.GetString("notLicenced", resourceCulture);
            }
        }
        
        internal static string notLicencedTrial {
            get {
                return ResourceManager.GetString("notLicencedTrial", resourceCulture);
            }
        }
        
        internal static string noValidCards {
            get {
                return ResourceManager.GetString("noValidCards", resourceCulture);
            }
        }
        
        internal static string ok {
            get {
                return ResourceManager.GetString("ok", resourceCulture);
            }
        }
        
        internal static string openSampleCsv {
            get {
                return ResourceManager.GetString("openSampleCsv", resourceCulture);
            }
        }
        
        internal static string parseError {
            get {
                return ResourceManager.GetString("parseError", resourceCulture);
            }
        }
        
        internal static string parseException {
            get {
                return ResourceManager.GetString("parseException", resourceCulture);
            }
        }
        
        internal static string password {
            get {
                return ResourceManager.GetString("password", resourceCulture);
            }
        }
        
        internal static string pinTooLong {
            get {
                return ResourceManager.GetString("pinTooLong", resourceCulture);
            }
        }
        
        internal static string pleaseSelect {
            get {
                return ResourceManager.GetString("pleaseSelect", resourceCulture);
            }
        }
        
        internal static string professional {
            get {
                return ResourceManager.GetString("professional", resourceCulture);
            }
        }
        
        internal static string rbBarDisabled {
            get {
                return ResourceManager.GetString("rbBarDisabled", resourceCulture);
            }
        }
        
        internal static string rbBarNotPresent {
            get {
                return ResourceManager.GetString("rbBarNotPresent", resourceCulture);
            }
        }
        
        internal static string rbIgnoreDisabled {
            get {
                return ResourceManager.GetString("rbIgnoreDisabled", resourceCulture);
            }
        }
        
        internal static string rbPurgeDisabled {
            get {
                return ResourceManager.GetString("rbPurgeDisabled", resourceCulture);
            }
        }
        
        internal static string rbRemoveNotPresent {
            get {
                return ResourceManager.GetString("rbRemoveNotPresent", resourceCulture);
            }
        }
        
        internal static string readInterval {
            get {
                return ResourceManager.GetString("readInterval", resourceCulture);
            }
        }
        
        internal static string reversedBytes {
            get {
                return ResourceManager.GetString("reversedBytes", resourceCulture);
            }
        }
        
        internal static string seconds {
            get {
                return ResourceManager.GetString("seconds", resourceCulture);
            }
        }
        
        internal static string selectRightDateFormat {
            get {
                return ResourceManager.GetString("selectRightDateFormat", resourceCulture);
            }
        }
        
        internal static string systemIdentifier {
            get {
                return ResourceManager.GetString("systemIdentifier", resourceCulture);
            }
        }
        
        internal static string timing {
            get {
                return ResourceManager.GetString("timing", resourceCulture);
            }
        }
        
        internal static string trialExpired {
            get {
                return ResourceManager.GetString("trialExpired", resourceCulture);
            }
        }
        
        internal static string trialExpiredMess {
            get {
                return ResourceManager.GetString("trialExpiredMess", resourceCulture);
            }
        }
        
        internal static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        internal static string tt_reportTypes {
            get {
                return ResourceManager.GetString("tt_reportTypes", resourceCulture);
            }
        }
        
        internal static string ttDomain {
            get {
                return ResourceManager.GetString("ttDomain", resourceCulture);
            }
        }
        
        internal static string ttInterval {
            get {
                return ResourceManager.GetString("ttInterval", resourceCulture);
            }
        }
        
        internal static string ttLicencePlateSharing {
            get {
                return ResourceManager.GetString("ttLicencePlateSharing", resourceCulture);
            }
        }
        
        internal static string ttPassword {
            get {
                return ResourceManager.GetString("ttPassword", resourceCulture);
            }
        }
        
        internal static string ttUrnPath {
            get {
                return ResourceManager.GetString("ttUrnPath", resourceCulture);
            }
        }
        
        internal static string ttUser {
            get {
                return ResourceManager.GetString("ttUser", resourceCulture);
            }
        }
        
        internal static string ultimate {
            get {
                return ResourceManager.GetString("ultimate", resourceCulture);
            }
        }
        
        internal static string uniqueKeys {
            get {
                return ResourceManager.GetString("uniqueKeys", resourceCulture);
            }
        }
        
        internal static string urnPath {
            get {
                return ResourceManager.GetString("urnPath", resourceCulture);
            }
        }
        
        internal static string useCsvAL {
            get {
                return ResourceManager.GetString("useCsvAL", resourceCulture);
            }
        }
        
        internal static string useCsvDep {
            get {
                return ResourceManager.GetString("useCsvDep", resourceCulture);
            }
        }
        
        internal static string user {
            get {
                return ResourceManager.GetString("user", resourceCulture);
            }
        }
        
        internal static string validate {
            get {
                return ResourceManager.GetString("validate", resourceCulture);
            }
        }
        
        internal static string validateLicenceTooltip {
            get {
                return ResourceManager.GetString("validateLicenceTooltip", resourceCulture);
            }
        }
        
        internal static string variableNumColumns {
            get {
                return ResourceManager.GetString("variableNumColumns", resourceCulture);
            }
        }
        
        internal static string yes {
            get {
                return ResourceManager.GetString("yes", resourceCulture);
            }
        }
    }
}
