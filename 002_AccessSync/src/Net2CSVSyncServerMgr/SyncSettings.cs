using System;
using System.Collections.Generic;
using System.IO;
using App.Notifications;
using Globals;
using Net2CSVSyncServerMgr.Resources;

namespace Net2CSVSyncServerMgr
{
    /// <summary>
    /// The manager's view of the service's settings. Each getter/setter pair goes through the
    /// ServerSettings property whose key the service reads for that value (SyncLogic,
    /// CsvUserSyncer), so manager and service share one store and one set of keys; the property
    /// names there do not always tell the role.
    /// </summary>
    public class SyncSettings : ServerSettings
    {
        // The service reads a text setting that is not stored as its placeholder; the manager
        // shows it empty, so that it never saves the placeholder.
        private static string Shown(string value) => value == NotSetText ? "" : value;

        #region CSV source
        public bool getIsFileOnNetwork() => SendActivityReportFlag;
        public void setIsFileOnNetwork(bool value) => SendActivityReportFlag = value;
        public string getNetworkFolder() => Shown(DepartmentFieldName);
        public void setNetworkFolder(string value) => DepartmentFieldName = value;
        public string getLocalFolder() => Shown(ServiceUserName);
        public void setLocalFolder(string value) => ServiceUserName = value;
        public string getCsvUserName() => Shown(AccessLevelFieldName);
        public void setCsvUserName(string value) => AccessLevelFieldName = value;
        public string getCsvPassword() => Shown(EncodedAccessLevelTable);
        public void setCsvPassword(string value) => EncodedAccessLevelTable = value;
        public string getNetworkFileDomain() => Shown(CardTypeFieldName);
        public void setNetworkFileDomain(string value) => CardTypeFieldName = value;
        public int getSyncIntervalSec() => MailIntervalMinutes;
        public void setSyncIntervalSec(int value) => MailIntervalMinutes = value;
        public bool getHasHeaderLine() => NotifyOnError;
        public void setHasHeaderLine(bool value) => NotifyOnError = value;
        // (char)0, no comment lines, cannot be written to the settings file; a space stands for it,
        // as no line starts with a space once trimmed.
        public char getCommentChar() => CommentCharacter == ' ' ? '\0' : CommentCharacter;
        public void setCommentChar(char value) => CommentCharacter = value == '\0' ? ' ' : value;
        public char getCsvSeparator() => CsvSeparator;
        // (char)0, no separator found yet (no sample file loaded), cannot be written either; the
        // stored separator stays.
        public void setCsvSeparator(char value) { if (value != '\0') CsvSeparator = value; }
        #endregion

        #region CSV columns by name (file with a header line)
        public List<string> getKeyColName() => AccessLevelTranslationList;
        public void setKeyColName(List<string> value) => AccessLevelTranslationList = value;
        public List<string> getCardColName() => UserFieldColumnNames;
        public void setCardColName(List<string> value) => UserFieldColumnNames = value;
        public List<string> getFieldNameCsvColNameRelation() => CardTypeColumnNames;
        public void setFieldNameCsvColNameRelation(List<string> value) => CardTypeColumnNames = value;
        public string getDeptColumnName() => Shown(LocalCsvFolderPath);
        public void setDeptColumnName(string value) => LocalCsvFolderPath = value;
        public string getAccLevelColumnName() => Shown(RemoteCsvFolderPath);
        public void setAccLevelColumnName(string value) => RemoteCsvFolderPath = value;
        public string getCsvExampleFile() => Shown(UserFieldPrefix);
        public void setCsvExampleFile(string value) => UserFieldPrefix = value;
        #endregion

        #region CSV columns by index (file without a header line)
        public List<string> getKeyCols() => DepartmentTranslationList;
        public void setKeyCols(List<string> value) => DepartmentTranslationList = value;
        public List<string> getCardCols() => KeyColumnIndexes;
        public void setCardCols(List<string> value) => KeyColumnIndexes = value;
        public List<string> getFieldNameCsvColIdxRelation() => KeyColumnNames;
        public void setFieldNameCsvColIdxRelation(List<string> value) => KeyColumnNames = value;
        public int getDeptColIdxInCsv() => DefaultAccessLevelIndex;
        public void setDeptColIdxInCsv(int value) => DefaultAccessLevelIndex = value;
        public int getAccLevColIdxInCsv() => DefaultDepartmentIndex;
        public void setAccLevColIdxInCsv(int value) => DefaultDepartmentIndex = value;
        public int getNumCsvColumns() => MailReportHourOfDay;
        public void setNumCsvColumns(int value) => MailReportHourOfDay = value;
        public string getCsvExampleFileNoHeader() => Shown(KeyFieldPrefix);
        public void setCsvExampleFileNoHeader(string value) => KeyFieldPrefix = value;
        #endregion

        #region Department and access level maps ("csv|dep", "csv|al1~al2")
        public List<string> getCsvDep2Net2DepRelation() => UserFieldColumnIndexes;
        public void setCsvDep2Net2DepRelation(List<string> value) => UserFieldColumnIndexes = value;

        public List<string> CsvNet2CorrespondingAccessLevel
        {
            get => CardTypeColumnIndexes;
            set => CardTypeColumnIndexes = value;
        }
        #endregion

        #region Special settings
        // Disabled users: the service's Error mode updates them as usual, Info deletes them and
        // Warning bars them; each setter that is given true clears the other two.
        public bool getIgnoreDisabledUsers() => DisabledUsersAction == Severity.Error;
        public void setIgnoreDisabledUsers(bool ignore) => DisabledUsersBarred = ignore;
        public bool getDeleteDisabledUsers() => DisabledUsersAction == Severity.Info;
        public void setDeleteDisabledUsers(bool purge) => BarRemovedUsersFlag = purge;
        public bool getBarDisabledUsers() => DisabledUsersAction == Severity.Warning;
        public void setBarDisabledUsers(bool bar) => SkipDisabledUsers = bar;
        public string getBarredDisabledUsersDepartment() => DefaultAccessLevelText;
        public void setBarredDisabledUsersDepartment(string department) => DefaultAccessLevelText = department;

        // Users no longer in the CSV: deleted, or moved into a department.
        public bool getDeleteRemovedUsers() => !DeleteRemovedUsersFlag;
        public void setDeleteRemovedUsers(bool remove) => AllowRemovedUserBar = remove;
        public bool getBarRemovedUsers() => DeleteRemovedUsersFlag;
        public void setBarRemovedUsers(bool bar) => DeleteRemovedUsersFlag = bar;
        public string getBarredRemovedUsersDepartment() => DefaultDepartmentText;
        public void setBarredRemovedUsersDepartment(string department) => DefaultDepartmentText = department;

        public bool getSyncAccessLevelsOnce() => SendWarningReportFlag;
        public void setSyncAccessLevelsOnce(bool syncOnce) => SendWarningReportFlag = syncOnce;
        public bool getIgnoreDepartment() => IgnoreTempAccess;
        public void setIgnoreDepartment(bool ignoreDepartment) => IgnoreTempAccess = ignoreDepartment;
        public bool getAllowTempAccessLevels() => ConfirmUserRemoval;
        public void setAllowTempAccessLevels(bool allowTempAccess) => ConfirmUserRemoval = allowTempAccess;
        public bool getLicencePlateSharing() => EnableRemoteUsers;
        public void setLicencePlateSharing(bool shareLicencePlates) => EnableRemoteUsers = shareLicencePlates;
        public int getMaxUsersToRemove() => KeyColumnIndex;
        public void setMaxUsersToRemove(int maxUsersToRemove) => KeyColumnIndex = maxUsersToRemove;
        public string getDefaultDepartment() => Shown(DepartmentDefaultName);
        public void setDefaultDepartment(string department) => DepartmentDefaultName = department;
        public string getDefaultAccessLevel() => Shown(AccessLevelDefaultName);
        public void setDefaultAccessLevel(string accessLevel) => AccessLevelDefaultName = accessLevel;

        // Defaults for new users' alarm and anti-passback flags.
        public bool getAlarmUserDefault() => SkipHeaderRow;
        public void setAlarmUserDefault(bool alarmUser) => SkipHeaderRow = alarmUser;
        public bool getAntiPassbackUserDefault() => SendMailOnChange;
        public void setAntiPassbackUserDefault(bool antiPassbackUser) => SendMailOnChange = antiPassbackUser;
        #endregion

        #region Licence
        /// <summary>
        /// The stored licence kind; one access level per CSV level when none is stored.
        /// </summary>
        public ListItemType CurrentLicenceType
        {
            get => int.TryParse(ReadLicenceType(), out int kind) ? (ListItemType)kind : ListItemType.Departments;
            set => SetSetting(LicenceTypeKey, ((int)value).ToString());
        }

        private string ReadLicenceType()
        {
            try
            {
                return GetSetting(LicenceTypeKey);
            }
            catch (SettingNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Where a licence file of the given kind is looked for: beside the settings file.
        /// </summary>
        public string GetLicenceFileName(ListItemType kind)
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(SettingsFilePath)), "licence_" + kind + ".lic");
        }

        public string LicenceDetails => Lang.applicationVersion + ": " + typeof(SyncSettings).Assembly.GetName().Version;

        public void WriteXMLConfig()
        {
            Save();
        }
        #endregion
    }
}
