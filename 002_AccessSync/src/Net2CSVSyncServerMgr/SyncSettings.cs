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
    /// CsvUserSyncer), so manager and service share one store and one set of keys; each property
    /// there is named after the key it reads.
    /// </summary>
    public class SyncSettings : ServerSettings
    {
        // The service reads a text setting that is not stored as its placeholder; the manager
        // shows it empty, so that it never saves the placeholder.
        private static string Shown(string value) => value == NotSetText ? "" : value;

        #region CSV source
        public bool getIsFileOnNetwork() => UseRemoteFolder;
        public void setIsFileOnNetwork(bool value) => UseRemoteFolder = value;
        public string getNetworkFolder() => Shown(RemoteCsvFolder);
        public void setNetworkFolder(string value) => RemoteCsvFolder = value;
        public string getLocalFolder() => Shown(LocalCsvFolder);
        public void setLocalFolder(string value) => LocalCsvFolder = value;
        public string getCsvUserName() => Shown(RemoteUserName);
        public void setCsvUserName(string value) => RemoteUserName = value;
        public string getCsvPassword() => Shown(RemoteUserPassword);
        public void setCsvPassword(string value) => RemoteUserPassword = value;
        public string getNetworkFileDomain() => Shown(RemoteDomain);
        public void setNetworkFileDomain(string value) => RemoteDomain = value;
        public int getSyncIntervalSec() => CheckCsvFileInterval;
        public void setSyncIntervalSec(int value) => CheckCsvFileInterval = value;
        public bool getHasHeaderLine() => CsvHasHeaderLine;
        public void setHasHeaderLine(bool value) => CsvHasHeaderLine = value;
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
        public List<string> getKeyColName() => KeyColumnNames;
        public void setKeyColName(List<string> value) => KeyColumnNames = value;
        public List<string> getCardColName() => CardTypeColumnNames;
        public void setCardColName(List<string> value) => CardTypeColumnNames = value;
        public List<string> getFieldNameCsvColNameRelation() => UserFieldColumnNames;
        public void setFieldNameCsvColNameRelation(List<string> value) => UserFieldColumnNames = value;
        public string getDeptColumnName() => Shown(DepartmentColumnName);
        public void setDeptColumnName(string value) => DepartmentColumnName = value;
        public string getAccLevelColumnName() => Shown(AccessLevelColumnName);
        public void setAccLevelColumnName(string value) => AccessLevelColumnName = value;
        public string getCsvExampleFile() => Shown(LastExampleCsvFileWithHeader);
        public void setCsvExampleFile(string value) => LastExampleCsvFileWithHeader = value;
        #endregion

        #region CSV columns by index (file without a header line)
        public List<string> getKeyCols() => KeyColumnIndexes;
        public void setKeyCols(List<string> value) => KeyColumnIndexes = value;
        public List<string> getCardCols() => CardTypeColumnIndexes;
        public void setCardCols(List<string> value) => CardTypeColumnIndexes = value;
        public List<string> getFieldNameCsvColIdxRelation() => UserFieldColumnIndexes;
        public void setFieldNameCsvColIdxRelation(List<string> value) => UserFieldColumnIndexes = value;
        public int getDeptColIdxInCsv() => DepartmentColumnIndex;
        public void setDeptColIdxInCsv(int value) => DepartmentColumnIndex = value;
        public int getAccLevColIdxInCsv() => AccessLevelColumnIndex;
        public void setAccLevColIdxInCsv(int value) => AccessLevelColumnIndex = value;
        public int getNumCsvColumns() => NumCsvColumnsDefined;
        public void setNumCsvColumns(int value) => NumCsvColumnsDefined = value;
        public string getCsvExampleFileNoHeader() => Shown(LastExampleCsvFileNoHeader);
        public void setCsvExampleFileNoHeader(string value) => LastExampleCsvFileNoHeader = value;
        #endregion

        #region Department and access level maps ("csv|dep", "csv|al1~al2")
        public List<string> getCsvDep2Net2DepRelation() => DepartmentTranslationList;
        public void setCsvDep2Net2DepRelation(List<string> value) => DepartmentTranslationList = value;

        public List<string> CsvNet2CorrespondingAccessLevel
        {
            get => AccessLevelTranslationList;
            set => AccessLevelTranslationList = value;
        }
        #endregion

        #region Special settings
        // Disabled users: the service's Error mode updates them as usual, Info deletes them and
        // Warning bars them; each setter that is given true clears the other two.
        public bool getIgnoreDisabledUsers() => DisabledUsersAction == Severity.Error;
        public void setIgnoreDisabledUsers(bool ignore) => IgnoreDisabledUsers = ignore;
        public bool getDeleteDisabledUsers() => DisabledUsersAction == Severity.Info;
        public void setDeleteDisabledUsers(bool purge) => DeleteDisabledUsers = purge;
        public bool getBarDisabledUsers() => DisabledUsersAction == Severity.Warning;
        public void setBarDisabledUsers(bool bar) => BarDisabledUsers = bar;
        public string getBarredDisabledUsersDepartment() => BarredDisabledUsersDepartment;
        public void setBarredDisabledUsersDepartment(string department) => BarredDisabledUsersDepartment = department;

        // Users no longer in the CSV: deleted, or moved into a department.
        public bool getDeleteRemovedUsers() => !BarRemovedUsers;
        public void setDeleteRemovedUsers(bool remove) => DeleteRemovedUsers = remove;
        public bool getBarRemovedUsers() => BarRemovedUsers;
        public void setBarRemovedUsers(bool bar) => BarRemovedUsers = bar;
        public string getBarredRemovedUsersDepartment() => BarredRemovedUsersDepartment;
        public void setBarredRemovedUsersDepartment(string department) => BarredRemovedUsersDepartment = department;

        public bool getSyncAccessLevelsOnce() => IgnoreAccessLevels;
        public void setSyncAccessLevelsOnce(bool syncOnce) => IgnoreAccessLevels = syncOnce;
        public bool getIgnoreDepartment() => IgnoreDepartments;
        public void setIgnoreDepartment(bool ignoreDepartment) => IgnoreDepartments = ignoreDepartment;
        public bool getAllowTempAccessLevels() => IgnoreTempAccessLevels;
        public void setAllowTempAccessLevels(bool allowTempAccess) => IgnoreTempAccessLevels = allowTempAccess;
        public bool getLicencePlateSharing() => AllowLicencePlateSharing;
        public void setLicencePlateSharing(bool shareLicencePlates) => AllowLicencePlateSharing = shareLicencePlates;
        public int getMaxUsersToRemove() => MaxUsersToRemove;
        public void setMaxUsersToRemove(int maxUsersToRemove) => MaxUsersToRemove = maxUsersToRemove;
        public string getDefaultDepartment() => Shown(DepartmentDefaultName);
        public void setDefaultDepartment(string department) => DepartmentDefaultName = department;
        public string getDefaultAccessLevel() => Shown(AccessLevelDefaultName);
        public void setDefaultAccessLevel(string accessLevel) => AccessLevelDefaultName = accessLevel;

        // Defaults for new users' alarm and anti-passback flags.
        public bool getAlarmUserDefault() => AlarmUserDefault;
        public void setAlarmUserDefault(bool alarmUser) => AlarmUserDefault = alarmUser;
        public bool getAntiPassbackUserDefault() => AntiPassbackUserDefault;
        public void setAntiPassbackUserDefault(bool antiPassbackUser) => AntiPassbackUserDefault = antiPassbackUser;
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
