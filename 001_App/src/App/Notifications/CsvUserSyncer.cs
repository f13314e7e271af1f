/*
 * Synchronizes users read from a CSV file into the database behind SyncDataService, matching each
 * file user to a stored user by the key field among users whose marker field holds MarkerValue.
 * The constructor fixes settings, the default department and access level, and the key and marker
 * fields. RunSync then loads departments, users, PIN owners and cards, resolves every file user's
 * department and access level, and updates, parks or adds each file user and reconciles its cards.
 * Stored users never marked IsHandled are then deleted or moved, subject to maxUsersToRemove. The
 * card-number map, the PIN map and the error counters are shared by all users of one run.
 */
namespace App.Notifications
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Net2Base.DAO;
    using Net2CSVSyncServer.DAOs;
    using AL_MergeHandling;
    using Globals;
    using App.Text;
    using log4net;

    public class CsvUserSyncer
    {
        private static readonly ILog logger = LogManager.GetLogger(StringTable.GetString269());

        /// <summary>
        /// Written into MarkerField of every user that AddNewUserToDB creates, and passed to
        /// GetUsersByKeys so that only users carrying it take part in a run.
        /// </summary>
        private static string MarkerValue = StringTable.GetString270();

        /// <summary>
        /// Cards of this type are the custom cards: under custom-only import just they are compared
        /// and deleted, and with keepCustomCardOwners they may stay with another user instead of
        /// being deleted from that user.
        /// </summary>
        private const CardType CustomCardType = CardType.LicensePlate;

        private const string MaskedPin = "****";

        /// <summary>
        /// Field whose value matches file users to stored users; the as cast leaves it null when
        /// the named field is not a StrUFP.
        /// </summary>
        private StrUFP KeyField;

        /// <summary>
        /// Field that must hold MarkerValue for a stored user to be loaded into a run.
        /// </summary>
        private StrUFP MarkerField;

        /// <summary>
        /// Warning parks disabled users at access level 0 in barredDisabledDeptID, and Error
        /// updates or adds them like active users. Any other value adds no new disabled users and
        /// leaves existing ones unhandled for the removal step.
        /// </summary>
        private Severity disabledUsersAction;

        /// <summary>
        /// Its default value makes RunSync delete users left unhandled; any other value moves them
        /// into barredRemovedDeptID. Enabled also picks the label of the removal summary line.
        /// </summary>
        private ToggleState removedUsersAction;

        /// <summary>
        /// Card number to owning user ID, filled by LoadCards in AttachCards each run and kept in
        /// step by AddCards and DeleteCards, so a number met for one user is seen as taken when
        /// another user lists it.
        /// </summary>
        private Dictionary<string, int> CardNumbersAndUserIds;

        /// <summary>
        /// Department name to ID; reloaded at the start of each run and extended by
        /// ResolveDepartments whenever it creates a department.
        /// </summary>
        private Dictionary<string, int> DepartmentIDsByDepartmentNames;
        
        /// <summary>
        /// PIN to owner, loaded per run unless ignorePins, in which case it stays empty and is
        /// never consulted. Owners with an ID of zero or below never have their PIN reset.
        /// </summary>
        private Dictionary<string, PinOwner> PinOwners;

        /// <summary>
        /// Turns a file user's list of access level names into one access level; StartRun and
        /// EndRun bracket each RunSync.
        /// </summary>
        private AccessLevelResolver accessLevelHandling;

        /// <summary>
        /// -1 unless disabledUsersAction is Warning, the only mode in which BarDisabledUser runs.
        /// </summary>
        private int barredDisabledDeptID;

        /// <summary>
        /// -1 unless removedUsersAction is Enabled.
        /// </summary>
        private int barredRemovedDeptID;

        private string barredRemovedDeptName;

        private string barredDisabledDeptName;

        /// <summary>
        /// Name of access level 0 as reported by the gateway; paired with ID 0 wherever a user is
        /// dropped to that level.
        /// </summary>
        private string newDefaultAccessLevelName;

        private string defaultDeptName;

        /// <summary>
        /// Configured default level name, replaced by the level-0 name when the configured one is
        /// not found.
        /// </summary>
        private string defaultAccessLevelName;

        /// <summary>
        /// This and the following four counters are zeroed at the start of RunSync and reported in
        /// its summary lines.
        /// </summary>
        private int NumberOfUpdates;

        private int noOfUsersAdded;

        private int noOfCardsProcessedOk;

        private int noOfCardsDeleted;

        private int noOfUsersRemoved;

        /// <summary>
        /// 0 means no default department; set to a newly added department when the configured name
        /// is unknown and not blank.
        /// </summary>
        private int defaultDeptID;

        private int newDefaultAccessLevelID;

        /// <summary>
        /// Consecutive failed user writes, shared by DAL_UpdateExistingUser and AddNewUserToDB and
        /// reset by any success; reaching 5 throws and ends the run. For example, three failed
        /// updates followed by two failed adds abort on the fifth.
        /// </summary>
        private int onErrorCount;

        /// <summary>
        /// Failed AddCards calls in a run; never reset by a success, so the seventh failure
        /// anywhere in the run throws.
        /// </summary>
        private int cardErrorCount;

        /// <summary>
        /// Passed to StartRun, and decides whether CloseOperationMode calls EndRun.
        /// </summary>
        private bool mergeAccessLevels;

        /// <summary>
        /// This and doNotChangeDepartment keep the respective name field and ID out of both
        /// CheckForDiffUFs and UpdateMatchingUser.
        /// </summary>
        private bool doNotChangeAccessLevel;

        private bool ignoreTempAccessLevels;

        private bool doNotChangeDepartment;

        /// <summary>
        /// This and antiPassbackUserDefault are applied to a new user only when the file has no
        /// value for that field.
        /// </summary>
        private bool alarmUserDefault;

        private bool antiPassbackUserDefault;

        /// <summary>
        /// Set by LoadCardTypeSettings; both may be true. Standard import compares and deletes
        /// every card, custom-only import just custom cards.
        /// </summary>
        private bool importingStandardCards;

        private bool keepCustomCardOwners;

        /// <summary>
        /// Taken from gateway.IsAutoUnlockEnabled once in the constructor; when true, PIN ownership
        /// is neither loaded nor checked for the life of this instance.
        /// </summary>
        private bool ignorePins;

        private bool useCustomCardNumberImport;

        private SyncDataService dest;

        private Bridges.OemGateway gateway;

        /// <summary>
        /// -1 means no deletion limit; DeleteRemovedUsers and MoveRemovedUsers both skip the limit
        /// check in that case.
        /// </summary>
        private int maxUsersToRemove = -1;

        /// <summary>
        /// Placeholder owner IDs for PINs of users with a negative UserID, handed out by
        /// post-decrement: the first gets -10, the next -11. Reset each run and never above zero,
        /// so ResetPin never targets them.
        /// </summary>
        private int tempUserPinSeed = -10;

        /// <summary>
        /// Must run before RunSync: it resolves the barred departments, the default department and
        /// default access level, possibly adding the default department, and the key and marker
        /// fields that RunSync uses directly.
        /// </summary>
        public CsvUserSyncer(Bridges.OemGateway gateway, SyncDataService dataService, ServerSettings settings)
        {
            dest = dataService;

            this.gateway = gateway;

            maxUsersToRemove = settings.MaxUsersToRemove;

            ignoreTempAccessLevels = settings.IgnoreTempAccessLevels;

            removedUsersAction = settings.RemovedUsersAction;

            disabledUsersAction = settings.DisabledUsersAction;

            keepCustomCardOwners = settings.AllowLicencePlateSharing;

            LoadCardTypeSettings(settings);

            // A separate default department is resolved only for the Warning mode; any other mode
            // stores -1, which BarDisabledUser would then assign.
            if (disabledUsersAction == Severity.Warning)
            {
                barredDisabledDeptName = settings.BarredDisabledUsersDepartment;
                barredDisabledDeptID = dest.ResolveDepartmentId(barredDisabledDeptName);
            }
            else
            {
                barredDisabledDeptID = -1;
            }

            if (removedUsersAction == ToggleState.Enabled)
            {
                barredRemovedDeptName = settings.BarredRemovedUsersDepartment;
                barredRemovedDeptID = dest.ResolveDepartmentId(barredRemovedDeptName);
            }
            else
            {
                barredRemovedDeptID = -1;
            }

            defaultDeptName = settings.DepartmentDefaultName;
            defaultDeptID = dest.GetDepartmentId(defaultDeptName);
            // If the default department name is unknown, a non-blank name is added as a department
            // and logged, while a blank or unset name leaves 0, which ResolveDepartments reads
            // as "no default".
            if (defaultDeptID == -1)
            {
                if (!string.IsNullOrWhiteSpace(defaultDeptName) && defaultDeptName != StringTable.GetString14())
                {
                    ImportLog.AddWarning(StringTable.GetString192() + defaultDeptName + StringTable.GetString193());
                    defaultDeptID = dest.AddDepartment(defaultDeptName);
                }
                else
                {
                    defaultDeptID = 0;
                }
            }

            // Read before the default level is resolved, since an unknown default falls back to
            // this name.
            newDefaultAccessLevelName = gateway.GetAccessLevelName(0);

            ignorePins = gateway.IsAutoUnlockEnabled();
            if (ignorePins)
            {
                logger.Info(StringTable.GetString194());
            }

            defaultAccessLevelName = settings.AccessLevelDefaultName;
            newDefaultAccessLevelID = dest.GetAccessLevelId(defaultAccessLevelName);
            // An unknown configured level falls back to level 0 and its name; the warning is
            // logged only when a name was actually configured.
            if (newDefaultAccessLevelID == -1)
            {
                if (!string.IsNullOrEmpty(defaultAccessLevelName))
                {
                    ImportLog.AddWarning(StringTable.GetString195() + defaultAccessLevelName + StringTable.GetString196());
                }
                newDefaultAccessLevelID = 0;
                defaultAccessLevelName = newDefaultAccessLevelName;
            }

            // Both fields come from names in the settings; a name that does not resolve to a
            // string field leaves the field null.
            MarkerField = UF.GetUserFieldPropertyByFieldName(settings.MarkerField) as StrUFP;
            KeyField = UF.GetUserFieldPropertyByFieldName(settings.KeyFieldName) as StrUFP;
            // Static assignment: every CsvNet2User reads the key field set by the most recently
            // constructed syncer.
            CsvNet2User.Net2KeyField = this.KeyField;

            mergeAccessLevels = settings.F() == ListItemType.Merged;
            doNotChangeAccessLevel = settings.IgnoreAccessLevels;
            doNotChangeDepartment = settings.IgnoreDepartments;
            alarmUserDefault = settings.AlarmUserDefault;
            antiPassbackUserDefault = settings.AntiPassbackUserDefault;

            AccessLevelSource resolverSource = new AccessLevelSource(gateway);
            // Static prefix, shared by every AccessLevelSource.
            AccessLevelSource.MergedNamePrefix = StringTable.GetString197();
            // Created once here and cleared by AttachCards at the start of each run.
            CardNumbersAndUserIds = new Dictionary<string, int>();
            accessLevelHandling = new AccessLevelResolver(resolverSource);
        }

        /// <summary>
        /// Each card-type setting is a comma-separated entry, taken from the column names when the
        /// CSV has a header line and from the column indexes otherwise. Only entries with exactly
        /// six parts count: a second part equal to GetString198 turns on custom import, anything
        /// else standard import. Entries with another part count are ignored.
        /// </summary>
        private void LoadCardTypeSettings(ServerSettings settings)
        {
            foreach (string columnSetting in settings.CsvHasHeaderLine ? settings.CardTypeColumnNames : settings.CardTypeColumnIndexes)
            {
                string[] parts = columnSetting.Split(',');
                if (parts.Length == 6)
                {
                    if (parts[1] == StringTable.GetString198())
                    {
                        useCustomCardNumberImport = true;
                    }
                    else
                    {
                        importingStandardCards = true;
                    }
                }
            }
        }

        /// <summary>
        /// Compares two raw field values by the exact runtime type of the field property: bool,
        /// nullable date and int are unboxed, everything else is compared as strings. Both null
        /// means equal, one null means different. Values must carry the type matching the property,
        /// or the cast throws InvalidCastException. String comparison is ordinal and
        /// case-sensitive, so "Smith" and "smith" differ.
        /// </summary>
        private bool doesPropertiesAreDifferent(UFP userProperty, object value1, object value2)
        {
            if (value1 == null && value2 == null)
            {
                return false;
            }
            if (value1 == null && value2 != null || value2 == null && value1 != null)
            {
                return true;
            }
            Type fieldType = userProperty.GetType();
            if (fieldType == typeof(BoolUFP))
            {
                return (bool)value1 != (bool)value2;
            }
            else if (fieldType == typeof(DateUFP))
            {
                return ((DateTime?)value1).Value != ((DateTime?)value2).Value;
            }
            else if (fieldType == typeof(IntUFP))
            {
                return (int)value1 != (int)value2;
            }
            else
            {
                return (string)value1 != (string)value2;
            }
        }

        /// <summary>
        /// Department and access level fields and IDs are skipped when their "do not change" flags
        /// are set.
        /// </summary>
        private void UpdateMatchingUser(CsvNet2User importedUser, Net2User existingUser)
        {
            // update the found user with the new user's details
            foreach (UFPAndValue ufAndValue in importedUser.AllUserFieldValues)
            {
                if (!(this.doNotChangeDepartment &&
                      ufAndValue.UFProp.FieldName.Equals(UF.DepartmentName.FieldName)))
                {
                    if (!(this.doNotChangeAccessLevel &&
                    ufAndValue.UFProp.FieldName.Equals(UF.AccessLevelName.FieldName)))
                    {
                        existingUser.SetRawValueByFieldName(ufAndValue.FieldValue, ufAndValue.UFProp);
                    }                 
                }
            }

            // The IDs set by ResolveDepartments and ResolveAccessLevels are copied separately from
            // the field values, under the same flags.
            if (!this.doNotChangeAccessLevel)
            {
                existingUser.AccessLevelID = importedUser.AccessLevelID;
            }
            if (!this.doNotChangeDepartment)
            {
                existingUser.DepartmentID = importedUser.DepartmentID;
            }
            // Routed through DAL_UpdateExistingUser, which handles write failures, temporary
            // access and the consecutive-error limit.
            this.DAL_UpdateExistingUser(existingUser);
        }

        /// <summary>
        /// On failure for a user with temporary access, the write is retried once after
        /// RevokeTemporaryAccess unless ignoreTempAccessLevels is set and logging is on. An error from
        /// the retry propagates. For other users, the fifth consecutive failure aborts the run.
        /// </summary>
        private void DAL_UpdateExistingUser(Net2User usr, bool doLogging = true)
        {
            try
            {
                this.dest.UpdateUser(usr);
                // Counts every successful write, including those from BarDisabledUser and
                // MoveToRemovedUsersDepartment.
                this.NumberOfUpdates++;
                this.onErrorCount = 0;
            }
            catch (Exception ex)
            {
                if (this.dest.HasTemporaryAccess(usr.UserID))
                {
                    // & evaluates both sides; when doLogging is false, as from BarDisabledUser and
                    // MoveToRemovedUsersDepartment, temporary access is revoked even if
                    // ignoreTempAccessLevels is set.
                    if (ignoreTempAccessLevels & doLogging)
                    {
                        ImportLog.AddWarning(StringTable.GetString199() + usr.FullName + StringTable.GetString200());
                    }
                    else
                    {
                        dest.RevokeTemporaryAccess(usr.UserID);
                        ImportLog.AddWarning(StringTable.GetString199() + usr.FullName + StringTable.GetString201());
                        // A failure of this retry is not caught here; it passes through
                        // processTheFileUsers or the removal step to RunSync's catch, which ends
                        // the run.
                        this.dest.UpdateUser(usr);
                        this.NumberOfUpdates++;
                        this.onErrorCount = 0;
                    }
                }
                else
                {
                    ImportLog.AddError(StringTable.GetString202() + usr.FullName + StringTable.GetString203() + ex.Message + StringTable.GetString118());

                    onErrorCount++;
                    if (onErrorCount > 4) // stop it running continuously
                    {
                        // Caught by RunSync's catch, so the removal step and the summary lines are
                        // skipped for this run.
                        throw new Exception(StringTable.GetString204());
                    }
                }
            }
        }

        /// <summary>
        /// Adds each file card of the user whose number is free; file numbers are upper-cased
        /// before the map lookup. A number already owned by this user is left alone. One owned by
        /// another user is deleted from the database and the map with a warning, unless it is a
        /// custom card and keepCustomCardOwners is set, in which case it stays with its owner and a
        /// deduplicated warning is logged.
        /// </summary>
        private void AddCards(CsvNet2User csvUser, Net2User usr)
        {
            // Placeholder values so the catch message has text even if a failure happens before
            // the first card is read.
            string cardKind = StringTable.GetString210();
            string cardNumber = StringTable.GetString211();
            try
            {
                foreach (PaxtonCard card in csvUser.AllAccessMeans)
                {
                    cardNumber = card.CardNumber.ToUpper();
                    cardKind = card.CardType == CustomCardType ? StringTable.GetString213() : StringTable.GetString212();
                    if (CardNumbersAndUserIds.ContainsKey(cardNumber))
                    {
                        if (CardNumbersAndUserIds[cardNumber] != usr.UserID)
                        {
                            string otherUser = dest.GetUserDisplayName(CardNumbersAndUserIds[cardNumber]);
                            if (card.CardType == CustomCardType && keepCustomCardOwners)
                            {
                                App.Mailing.LogDeduplicator.LogOnce(StringTable.GetString214() + cardNumber + StringTable.GetString215() + otherUser + StringTable.GetString216() + usr.FullName, App.Mailing.RABBIT_MESSAGE_LEVEL.LOG_LEVEL_WARN);
                            }
                            else
                            {
                                ImportLog.AddWarning(string.Format(StringTable.GetString217(), cardKind, card, otherUser) + StringTable.GetString218() + usr.FullName + StringTable.GetString6());
                                dest.DeleteCard(cardNumber);
                                noOfCardsDeleted++;
                                CardNumbersAndUserIds.Remove(cardNumber);
                            }
                        }
                    }
                    else
                    {
                        // Recorded in the map before the database insert, so a later file user
                        // listing the same number sees it as taken.
                        CardNumbersAndUserIds.Add(cardNumber, usr.UserID);
                        dest.AddCard(usr.UserID, cardNumber, (int)card.CardType);
                        noOfCardsProcessedOk++;
                        ImportLog.AddChange(string.Format(StringTable.GetString219(), cardKind, card, usr.FullName));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops only the remaining cards of this user; the user itself stays
                // handled.
                ImportLog.AddError(StringTable.GetString220() + cardKind + StringTable.GetString221() + cardNumber + StringTable.GetString222() + ex.Message + StringTable.GetString118());
                cardErrorCount++;
                // Because cardErrorCount is not reset on success, six failures spread over many
                // users are tolerated and the seventh aborts.
                if (cardErrorCount > 6)
                {
                    throw new Exception(StringTable.GetString223());
                }
            }
        }

        /// <summary>
        /// Decides whether card reconciliation is needed. Under standard import a different card
        /// count is enough; otherwise each file card needs an exact match on the stored user, and
        /// custom-only import checks just custom cards. For example, two file cards against three
        /// stored cards return true at once under standard import.
        /// </summary>
        private bool CheckForDiffCard(CsvNet2User csvUser, Net2User usr)
        {
            if (importingStandardCards && csvUser.AllAccessMeans.Count != usr.AllCards.Count)
            {
                return true;
            }
            foreach (PaxtonCard card in csvUser.AllAccessMeans)
            {
                if (useCustomCardNumberImport && !importingStandardCards)
                {
                    // only custom cards are compared
                    if (card.CardType == CustomCardType && usr.AllCards.FirstOrDefault(c2 => c2.EqualsExact(card)) == null)
                    {
                        return true;
                    }
                }
                else
                {
                    if (usr.AllCards.FirstOrDefault(c2 => c2.EqualsExact(card)) == null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true at the first field whose value differs, after logging it, skipping
        /// department or access level names under their flags. Nothing is written here;
        /// AddAndUpdateUserFields writes only when this returns true.
        /// </summary>
        private bool CheckForDiffUFs(CsvNet2User csvUser, Net2User usr)
        {
            foreach (UFPAndValue ufAndValue in csvUser.AllUserFieldValues)
            {
                if (!(this.doNotChangeDepartment &&
                ufAndValue.UFProp.FieldName.Equals(UF.DepartmentName.FieldName)))
                {
                    if (!(this.doNotChangeAccessLevel &&
                    ufAndValue.UFProp.FieldName.Equals(UF.AccessLevelName.FieldName)))
                    {
                        object oldValue = usr.GetRawValueFromFieldName(ufAndValue.UFProp.FieldName);
                        object newValue = ufAndValue.FieldValue;

                        if (this.doesPropertiesAreDifferent(ufAndValue.UFProp, oldValue, newValue))
                        {
                            ImportLog.AddChange(StringTable.GetString205() + usr.FullName + StringTable.GetString206());
                            return true;
                        }
                    }
                }
            }
            // The ID comparisons catch changes made by ResolveDepartments and ResolveAccessLevels
            // even when the name fields match.
            if (!doNotChangeDepartment && csvUser.DepartmentID != usr.DepartmentID)
            {
                ImportLog.AddChange(StringTable.GetString207() + usr.FullName + StringTable.GetString208());
                return true;
            }
            if (!doNotChangeAccessLevel && csvUser.AccessLevelID != usr.AccessLevelID)
            {
                ImportLog.AddChange(StringTable.GetString209() + usr.FullName + StringTable.GetString208());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes stored cards of the user that have no exact match among the file cards, and
        /// drops their numbers from the card map. Under custom-only import only custom cards are
        /// eligible, so a standard card missing from the file survives; in every other setting all
        /// cards are eligible.
        /// </summary>
        private void DeleteCards(CsvNet2User csvUser, Net2User usr)
        {
            foreach (PaxtonCard card in usr.AllCards)
            {
                if (importingStandardCards || !useCustomCardNumberImport || card.CardType == CustomCardType)
                {
                    if (!csvUser.AllAccessMeans.Exists(c2 => c2.EqualsExact(card)))
                    {
                        this.dest.DeleteCard(card.CardNumber);
                        this.noOfCardsDeleted++;
                        string cardKind = card.CardType == CustomCardType ? StringTable.GetString213() : StringTable.GetString224();
                        ImportLog.AddChange(string.Format(StringTable.GetString225(), cardKind, card, usr.FullName));
                        if (CardNumbersAndUserIds.ContainsKey(card.CardNumber))
                        {
                            CardNumbersAndUserIds.Remove(card.CardNumber);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deleting first matters: were AddCards to run first, a number still mapped to this user
        /// would be skipped and then deleted, leaving the user without it.
        /// </summary>
        private void compareImportedCardsToCardsInDB(CsvNet2User csvUser, Net2User usr)
        {
            this.DeleteCards(csvUser, usr);
            this.AddCards(csvUser, usr);
        }

        // check that all details are the same, except for cards and save a db call if they are
        private void AddAndUpdateUserFields(CsvNet2User csvUser, Net2User usr)
        {
            if (CheckForDiffUFs(csvUser, usr))
            {
                UpdateMatchingUser(csvUser, usr);
            }
            // Marked handled even when nothing changed, so the removal step leaves this user
            // alone.
            usr.IsHandled = true;
        }

        /// <summary>
        /// Copies changed fields into the user object without writing it and reports whether any
        /// changed. Department and access level are skipped because BarDisabledUser sets them
        /// itself, and Active is skipped so the file's value is not copied onto the parked user.
        /// </summary>
        private bool AddAndUpdateUserFieldsWithOutUpdate(CsvNet2User csvUser, Net2User usr)
        {
            bool hasChanges = false;
            foreach (UFPAndValue ufAndValue in csvUser.AllUserFieldValues)
            {
                if (!(ufAndValue.UFProp.FieldName.Equals(UF.DepartmentName.FieldName) ||
                    ufAndValue.UFProp.FieldName.Equals(UF.AccessLevelName.FieldName) ||
                    ufAndValue.UFProp.FieldName.Equals(UF.Active.FieldName)))
                {
                    object oldValue = usr.GetRawValueFromFieldName(ufAndValue.UFProp.FieldName);
                    object newValue = ufAndValue.FieldValue;
                    if (this.doesPropertiesAreDifferent(ufAndValue.UFProp, oldValue, newValue))
                    {
                        hasChanges = true;
                        usr.SetRawValueByFieldName(newValue, ufAndValue.UFProp);
                    }
                }
            }
            return hasChanges;
        }

        /// <summary>
        /// Parks a user left unhandled: active, access level 0 and the removed-users department.
        /// doLogging is false, so on failure temporary access is revoked and the write retried.
        /// </summary>
        private void MoveToRemovedUsersDepartment(Net2User newUser)
        {
            newUser.Active = true;
            newUser.AccessLevelID = 0;
            newUser.AccessLevelName = newDefaultAccessLevelName;
            newUser.DepartmentID = barredRemovedDeptID;
            newUser.DepartmentName = barredRemovedDeptName;
            this.DAL_UpdateExistingUser(newUser, false);
        }

        /// <summary>
        /// Drops the user to access level 0 and barredDisabledDeptID, copies other changed fields,
        /// and writes once only if anything changed. notImportingCards is true when called right
        /// after AddNewUserToDB and then suppresses the two change lines. For example, a user
        /// already at level 0 in the barred department with no field changes gets no write but is
        /// still marked handled.
        /// </summary>
        private void BarDisabledUser(CsvNet2User importOrCsvUser, Net2User newUser, bool notImportingCards)
        {
            bool performUpdate = false;

            if (newUser.AccessLevelID != 0)
            {
                if (!notImportingCards)
                {
                    ImportLog.AddChange(StringTable.GetString226() + newUser.AccessLevelName + StringTable.GetString227() + this.newDefaultAccessLevelName + StringTable.GetString228() + newUser.FullName + StringTable.GetString229());
                }
                newUser.AccessLevelID = 0;
                newUser.AccessLevelName = this.newDefaultAccessLevelName;
                performUpdate = true;
            }

            if (newUser.DepartmentID != this.barredDisabledDeptID)
            {
                if (!notImportingCards)
                {
                    ImportLog.AddChange(StringTable.GetString230() + this.barredDisabledDeptName + StringTable.GetString231() + newUser.DepartmentName + StringTable.GetString228() + newUser.FullName + StringTable.GetString229());
                }
                newUser.DepartmentID = this.barredDisabledDeptID;
                newUser.DepartmentName = this.barredDisabledDeptName;
                performUpdate = true;
            }
           
            // | is not short-circuiting, so the fields are copied even when performUpdate is
            // already true; with || they would be lost whenever the level or department changed.
            if (this.AddAndUpdateUserFieldsWithOutUpdate(importOrCsvUser, newUser) | performUpdate)
            {
                this.DAL_UpdateExistingUser(newUser, false);
            }
            newUser.IsHandled = true;
        }

        /// <summary>
        /// Handling of an inactive file user depends on the mode. Warning parks them, Error updates
        /// them normally, and any other mode marks them for removal by DeleteRemovedUsers.
        /// </summary>
        private void HandleDisabledUser(CsvNet2User csvUser, Net2User usr)
        {
            if (disabledUsersAction == Severity.Warning)
            {
                this.BarDisabledUser(csvUser, usr, false);
            }
            else if (disabledUsersAction == Severity.Error)
            {
                this.AddAndUpdateUserFields(csvUser, usr);
            }
            else
            {
                // Unhandled and inactive make DeleteRemovedUsers count this user for deletion.
                usr.IsHandled = false;
                usr.Active = false;
            }
        }

        /// <summary>
        /// Builds a stored user from the file user, fills the two defaults, stamps the key and
        /// marker, clears a PIN already owned elsewhere, then inserts. On failure it logs, counts
        /// toward the consecutive-error limit and returns null, so the caller adds no cards.
        /// </summary>
        private Net2User AddNewUserToDB(CsvNet2User csvUser)
        {
            Net2User newUser = new Net2User(csvUser);
            // The defaults apply where the file gives no value of its own.
            if (!csvUser.AllUserFieldValues.Any(v => v.UFProp.FieldName == UF.AlarmUser.FieldName))
            {
                newUser.AlarmUser = this.alarmUserDefault;
            }
            if (!csvUser.AllUserFieldValues.Any(v => v.UFProp.FieldName == UF.AntiPassbackUser.FieldName))
            {
                newUser.AntiPassbackUser = this.antiPassbackUserDefault;
            }
            // Key and marker make the user findable by GetUsersByKeys on the next run, so it is
            // matched there instead of being added again.
            newUser.SetRawValueByFieldName(csvUser.KeyValue, KeyField);
            newUser.SetRawValueByFieldName(MarkerValue, this.MarkerField);

            // PIN ownership is settled before the insert so that a duplicate PIN is cleared from
            // the object before it is written.
            this.AddPINToDBList(newUser);

            try
            {
                this.dest.AddUser(newUser);
             
                this.noOfUsersAdded++;
                this.onErrorCount = 0;

                return newUser;
            }
            catch (Exception ex)
            {
                ImportLog.AddError(StringTable.GetString232() + csvUser.FullName + StringTable.GetString222() + ex.Message + StringTable.GetString118());
                this.onErrorCount++;
                if (this.onErrorCount > 4) // stop it running continuously
                {
                    throw new Exception(StringTable.GetString233());
                }
                return null;
            }
        }

        /// <summary>
        /// Warning adds the user and parks it with BarDisabledUser; Error adds it as active; any
        /// other mode adds nothing and returns null, which processTheFileUsers logs with its own
        /// message.
        /// </summary>
        private Net2User AddDisabledUser(CsvNet2User importOrCsvUser)
        {
            if (disabledUsersAction == Severity.Warning)
            {
                Net2User newUser = this.AddNewUserToDB(importOrCsvUser);
                if (newUser != null)
                {
                    BarDisabledUser(importOrCsvUser, newUser, true);
                }
                return newUser;
            }
            else if (disabledUsersAction == Severity.Error)
            {
                importOrCsvUser.Active = true;
                return this.AddNewUserToDB(importOrCsvUser);
            }
            return null;
        }

        /// <summary>
        /// Reloads the user and rewrites the whole record through the gateway with only PIN
        /// changed, to GetString12, the same value CheckPinUsage skips as carrying no PIN.
        /// </summary>
        private void ResetPin(int userId)
        {
            Net2User usr = dest.GetNet2User(userId);
            usr.PIN = StringTable.GetString12();
            gateway.UpdateUserByLevel(
                usr.UserID,
                usr.AccessLevelID,
                usr.DepartmentID,
                usr.AntiPassbackUser,
                usr.AlarmUser,
                usr.FirstName,
                usr.MiddleName,
                usr.Surname,
                usr.Telephone,
                usr.Extension,
                usr.PIN,
                usr.ActivateDate,
                usr.Active,
                usr.Fax,
                usr.ExpiryDate,
                usr.CustomFields);
        }

        /// <summary>
        /// Settles PIN ownership for a matched user before its fields are compared. A PIN held by a
        /// different owner is cleared from that owner when it has a positive ID, and this user's
        /// PIN value is set to GetString12 so the update does not write the duplicate. A free PIN
        /// is recorded for this user; a PIN this user already owns needs nothing.
        /// </summary>
        private void CheckPinUsage(CsvNet2User importOrCsvUser, Net2User usr)
        {
            if (ignorePins)
            {
                return;
            }
            UFPAndValue pinField = importOrCsvUser.AllUserFieldValues.FirstOrDefault(t => t.UFProp.FieldName == StringTable.GetString352());
            if (pinField != null)
            {
                string pin = pinField.FieldValue as string;
                if (pin != StringTable.GetString12())
                {
                    if (PinOwners.ContainsKey(pin))
                    {
                        if (PinOwners[pin].GetUserId() != usr.UserID)
                        {
                            string existingUser = PinOwners[pin].GetName();
                            int existingUserID = PinOwners[pin].GetUserId();
                            if (existingUserID > 0)
                            {
                                ResetPin(existingUserID);
                                ImportLog.AddWarning(StringTable.GetString234() + pin + StringTable.GetString235() + existingUser + StringTable.GetString236() + usr.FullName + StringTable.GetString237());
                            }
                            else
                            {
                                ImportLog.AddWarning(StringTable.GetString234() + pin + StringTable.GetString235() + existingUser + StringTable.GetString236() + importOrCsvUser.FullName + StringTable.GetString6());
                            }
                            // set the value to blank to prevent error
                            pinField.FieldValue = StringTable.GetString12();
                            return;
                        }
                    }
                    else
                    {
                        logger.Debug(StringTable.GetString238() + MaskedPin + StringTable.GetString239() + usr.FullName + StringTable.GetString240() + importOrCsvUser.FullName + StringTable.GetString241() + string.Format(StringTable.GetString242(), usr.UserID));
                        PinOwners.Add(pin, new PinOwner(usr.UserID, usr.FullName));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same ownership rule to a new user through usr.PIN: a null or empty PIN is
        /// skipped, a duplicate is cleared from the object by setting it to null, and a free PIN is
        /// recorded. Users with a negative UserID are recorded under tempUserPinSeed, so two such
        /// users with different PINs get owners -10 and -11.
        /// </summary>
        private void AddPINToDBList(Net2User usr)
        {
            if (this.ignorePins)
            {
                return;
            }
            string pin = usr.PIN;

            if (!String.IsNullOrEmpty(pin))
            {
                if (PinOwners.ContainsKey(pin))
                {
                    if (usr.UserID != PinOwners[pin].GetUserId())
                    {
                        string existingUser = PinOwners[pin].GetName();
                        int existingUserID = PinOwners[pin].GetUserId();
                        if (existingUserID > 0)
                        {
                            ResetPin(existingUserID);
                            ImportLog.AddWarning(StringTable.GetString234() + pin + StringTable.GetString235() + existingUser + StringTable.GetString236() + usr.FullName + StringTable.GetString237());
                        }
                        else
                        {
                            ImportLog.AddWarning(StringTable.GetString234() + pin + StringTable.GetString235() + existingUser + StringTable.GetString236() + usr.FullName + StringTable.GetString6());
                        }

                        // set the value to blank to prevent error
                        usr.PIN = null; 
                        return;
                    }
                }
                else
                {
                    if (usr.UserID < 0)
                    {
                        logger.DebugFormat(StringTable.GetString243(), MaskedPin, usr.FullName, this.tempUserPinSeed);
                        PinOwners.Add(pin, new PinOwner(this.tempUserPinSeed--, usr.FullName));
                    }
                    else
                    {
                        logger.DebugFormat(StringTable.GetString244(), MaskedPin, usr.FullName, usr.UserID);
                        PinOwners.Add(pin, new PinOwner(usr.UserID, usr.FullName));
                    }

                }
            }
        }

        /// <summary>
        /// Deletes users not handled in this run (HandleDisabledUser leaves disabled users
        /// unhandled). Nothing is deleted when the count reaches the limit, so an incomplete file
        /// cannot wipe the database.
        /// </summary>
        private void DeleteRemovedUsers(Dictionary<string, Net2User> usersInDB)
        {
            List<int> notCurrentUsers = new List<int>();

            foreach (KeyValuePair<string, Net2User> pair in usersInDB)
            {
                if (!pair.Value.IsHandled)
                {
                    notCurrentUsers.Add(pair.Value.UserID);
                    // The change line is logged for every candidate before the limit check, even
                    // when the limit then stops the deletion.
                    ImportLog.AddChange(StringTable.GetString199() + pair.Value.FullName + StringTable.GetString251());
                }
            }

            // The limit is exclusive: with maxUsersToRemove at 10, nine candidates are deleted and
            // ten delete none. A limit of 0 deletes nothing in any run.
            if (notCurrentUsers.Count < this.maxUsersToRemove || this.maxUsersToRemove == -1)
            {
                foreach (int user in notCurrentUsers)
                {
                    // Counted before DeleteUser; the counter is reported as the number of removed
                    // users.
                    this.noOfUsersRemoved++;
                    this.dest.DeleteUser(user);
                }
            }
            else
            {
                ImportLog.AddWarning(string.Format(StringTable.GetString252(), notCurrentUsers.Count) +
                            string.Format(StringTable.GetString253(), this.maxUsersToRemove));
            }
        }

        /// <summary>
        /// Sets DepartmentID on every file user before processing, adding unknown departments to
        /// the database; CheckForDiffUFs and UpdateMatchingUser rely on these IDs.
        /// </summary>
        private void ResolveDepartments(List<CsvNet2User> fileUsersList)
        {
            foreach (CsvNet2User csvUser in fileUsersList)
            {
                // Blank departments get the default only when one is configured (non-zero); users
                // without a department column get the default or 0. Unknown names are resolved
                // once per name and cached for the rest of the file.
                if (string.IsNullOrEmpty(csvUser.DepartmentName) && (this.defaultDeptID != 0 || csvUser.DepartmentName == null))
                {
                    csvUser.DepartmentID = this.defaultDeptID;
                    csvUser.DepartmentName = defaultDeptName;
                }
                else if (this.DepartmentIDsByDepartmentNames.ContainsKey(csvUser.DepartmentName))
                {
                    csvUser.DepartmentID = this.DepartmentIDsByDepartmentNames[csvUser.DepartmentName];
                }
                else
                {
                    int newID = this.dest.AddDepartment(csvUser.DepartmentName);
                    ImportLog.AddChange(StringTable.GetString257() + csvUser.DepartmentName + StringTable.GetString4());
                    this.DepartmentIDsByDepartmentNames.Add(csvUser.DepartmentName, newID);
                    csvUser.DepartmentID = newID;
                }
            }
        }

        /// <summary>
        /// Sets the access level on every file user. A non-empty name list goes through the
        /// resolver, started in the mode chosen by mergeAccessLevels; if it returns null, an error
        /// is logged and level 0 is used. A null or empty list gets the configured default, which
        /// may itself be level 0.
        /// </summary>
        private void ResolveAccessLevels(List<CsvNet2User> fileUsersList)
        {
            foreach (CsvNet2User csvUser in fileUsersList)
            {
                if (csvUser.AllAccessLevelNames != null && csvUser.AllAccessLevelNames.Count > 0)
                {
                    AL_MergeHandling.DAOs.AccessLevel al = ((IAccessLevelResolver)accessLevelHandling).Resolve(csvUser.AllAccessLevelNames);
                    if (al != null)
                    {
                        csvUser.AccessLevelID = al.AccessLevelId;
                        csvUser.AccessLevelName = al.AccessLevelName;
                    }
                    else
                    {
                        ImportLog.AddError(StringTable.GetString258() + csvUser.FullName + StringTable.GetString4());
                        csvUser.AccessLevelID = 0;
                        csvUser.AccessLevelName = newDefaultAccessLevelName;
                    }
                }
                else
                {
                    csvUser.AccessLevelID = this.newDefaultAccessLevelID;
                    csvUser.AccessLevelName = this.defaultAccessLevelName;
                }
            }
        }

        private void InitializeOperationMode()
        {
            // StartRun is called in every mode, while CloseOperationMode calls EndRun only when
            // merging.
            accessLevelHandling.StartRun(mergeAccessLevels);
        }

        private void CloseOperationMode()
        {
            if (mergeAccessLevels)
            {
                ((IAccessLevelResolver)accessLevelHandling).EndRun();
            }
        }

        /// <summary>
        /// Main sync routine: the brains of the whole service
        /// </summary>
        /// <param name="fileUsersList">The list of users from the CSV file</param>
        public void RunSync(List<CsvNet2User> fileUsersList)
        {
            // Set once the mode is opened, so CloseOperationMode runs after a failure too.
            bool runStarted = false;
            // Per-run state is reset so that counts, error limits and placeholder PIN IDs start
            // fresh on each call.
            this.NumberOfUpdates = 0;
            this.noOfUsersAdded = 0;
            this.noOfCardsProcessedOk = 0;
            this.noOfCardsDeleted = 0;
            this.noOfUsersRemoved = 0;
            this.onErrorCount = 0;
            this.cardErrorCount = 0;
            this.tempUserPinSeed = -10;

            try
            {
                logger.Debug(string.Format(StringTable.GetString259(), fileUsersList.Count()));

                this.InitializeOperationMode();
                runStarted = true;

                // Departments are reloaded each run, so ones created in earlier runs are known.
                DepartmentIDsByDepartmentNames = this.dest.GetDepartmentIds();

                // Keyed by key field value and limited to users whose marker field holds
                // MarkerValue; stored users without it are never updated, moved or deleted.
                Dictionary<string, Net2User> usersInDB = this.dest.GetUsersByKeys(KeyField.FieldName, MarkerField.FieldName, MarkerValue);

                logger.Debug(string.Format(StringTable.GetString260(), usersInDB.Count));

                if (this.ignorePins)
                {
                    PinOwners = new Dictionary<string, PinOwner>();
                }
                else
                {
                    PinOwners = this.dest.GetUserIdsByPin();
                }

                // Must precede processing: CheckForDiffCard and DeleteCards read usr.AllCards, and
                // AddCards reads the number map.
                this.AttachCards(usersInDB);

                // Both resolutions run over the whole file before any user is processed, so
                // CheckForDiffUFs compares final IDs.
                this.ResolveDepartments(fileUsersList);
                this.ResolveAccessLevels(fileUsersList);

                // Marks matched users handled; the removal step below depends on these flags.
                this.processTheFileUsers(fileUsersList, usersInDB);

                // The default action deletes users; the alternative moves them into a department,
                // which enforces the limit with >= (the same behaviour as DeleteRemovedUsers).
                if (this.removedUsersAction == default(ToggleState))
                {
                    this.DeleteRemovedUsers(usersInDB);
                }
                else
                {
                    this.MoveRemovedUsers(usersInDB);
                }

                ImportLog.AddChange(String.Format(StringTable.GetString261(), this.NumberOfUpdates));
                ImportLog.AddChange(String.Format(StringTable.GetString262(), this.noOfUsersAdded));

                // The label depends on Enabled, while the branch above tests the default value.
                string nonCurrentUsersString = (this.removedUsersAction == ToggleState.Enabled) ? StringTable.GetString264() : StringTable.GetString263();
                ImportLog.AddChange(String.Format(StringTable.GetString265(), this.noOfUsersRemoved, nonCurrentUsersString));
                // Card totals are reported only when some card import is configured.
                if (this.importingStandardCards || this.useCustomCardNumberImport)
                {
                    ImportLog.AddChange(String.Format(StringTable.GetString266(), this.noOfCardsProcessedOk));
                    ImportLog.AddChange(String.Format(StringTable.GetString267(), this.noOfCardsDeleted));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the consecutive-error aborts, ends the run here at the
                // point where it failed; the message is logged and the method returns normally.
                ImportLog.AddError(StringTable.GetString268() + ex.Message);
            }
            finally
            {
                if (runStarted)
                {
                    this.CloseOperationMode();
                }
                // Closing the import log happens on every exit path.
                ImportLog.EndRun();
            }
        }

        /// <summary>
        /// For each file user, a key found among stored users gets the PIN check, then disabled
        /// handling or a field update, then card reconciliation if cards are imported and differ.
        /// An unknown key is added, under the mode's rules when inactive, and then its cards are
        /// added. New users are not put into usersInDB, so the removal step never sees them.
        /// </summary>
        private void processTheFileUsers(List<CsvNet2User> fileUsersList, Dictionary<string, Net2User> usersInDB)
        {
            foreach (CsvNet2User csvUser in fileUsersList)
            {
                if (usersInDB.ContainsKey(csvUser.KeyValue))
                {
                    Net2User foundUser = usersInDB[csvUser.KeyValue];
                    // The PIN check runs before the field update so that a blanked duplicate PIN
                    // is what gets compared and written.
                    this.CheckPinUsage(csvUser, foundUser);
                    if (!csvUser.Active)
                    {
                        this.HandleDisabledUser(csvUser, foundUser);
                    }
                    else
                    {
                        this.AddAndUpdateUserFields(csvUser, foundUser);
                    }
                    // Runs for disabled users too, including those left unhandled for removal.
                    if ((this.importingStandardCards || this.useCustomCardNumberImport) && this.CheckForDiffCard(csvUser, foundUser))
                    {
                        this.compareImportedCardsToCardsInDB(csvUser, foundUser);
                    }
                }
                else
                {
                    Net2User newUser = null;
                    // Default prefix for added users; replaced when a disabled user was added.
                    string logString = StringTable.GetString245();
                    if (!csvUser.Active)
                    {
                        newUser = this.AddDisabledUser(csvUser);
                        if (newUser == null)
                        {
                            ImportLog.AddChange(StringTable.GetString246() + csvUser.FullName + StringTable.GetString247());
                        }
                        else
                        {
                            logString = StringTable.GetString248();
                        }
                    }
                    else // is active
                    {
                        newUser = this.AddNewUserToDB(csvUser);
                    }
                    if (newUser != null)
                    {
                        this.AddCards(csvUser, newUser);
                        ImportLog.AddChange(logString + StringTable.GetString249() + csvUser.FullName + StringTable.GetString250());
                    }
                }
            }
        }

        /// <summary>
        /// Add all the cards, in order to make the comparisons easier for the rest of the service
        /// </summary>
        private void AttachCards(Dictionary<string, Net2User> usersInDB)
        {
            Dictionary<int, List<PaxtonCard>> usersAndCardsDic = new Dictionary<int, List<PaxtonCard>>();

            // Cleared so numbers from the previous run do not linger; LoadCards then fills both
            // the map and a per-user card list.
            this.CardNumbersAndUserIds.Clear();
            
            dest.LoadCards(CardNumbersAndUserIds, usersAndCardsDic);
            
            foreach (KeyValuePair<string, Net2User> pair in usersInDB)
            {
                // Only stored users in the sync scope get cards attached; users without loaded
                // cards keep none.
                if (usersAndCardsDic.ContainsKey(pair.Value.UserID))
                {
                    foreach (var card in usersAndCardsDic[pair.Value.UserID])
                    {
                        pair.Value.AddCard(card);
                    }
                }
            }
        }

        private void MoveRemovedUsers(Dictionary<string, Net2User> usersInDB)
        {
            // A limit of -1 skips the count. Otherwise reaching the limit moves nobody; users
            // already in the target department are not counted.
            if (this.maxUsersToRemove != -1)
            {
                int countUsersPendingCheck = 0;
                foreach (KeyValuePair<string, Net2User> pair in usersInDB)
                {
                    if (!pair.Value.IsHandled && pair.Value.DepartmentID != this.barredRemovedDeptID)
                    {
                        countUsersPendingCheck++;
                    }
                }
                // Inclusive limit: with maxUsersToRemove at 5, five pending users move nobody and
                // four are all moved.
                if (countUsersPendingCheck >= this.maxUsersToRemove)
                {
                    ImportLog.AddWarning(String.Format(StringTable.GetString254(), countUsersPendingCheck) +
                                String.Format(StringTable.GetString255(), this.maxUsersToRemove));
                    return;
                }
            }

            foreach (KeyValuePair<string, Net2User> pair in usersInDB)
            {
                // Users already in the removed-users department are skipped, so parked users are
                // not rewritten or counted again in later runs.
                if (!pair.Value.IsHandled && pair.Value.DepartmentID != this.barredRemovedDeptID)
                {
                    this.MoveToRemovedUsersDepartment(pair.Value);
                    this.noOfUsersRemoved++;
                    ImportLog.AddChange(StringTable.GetString199() + pair.Value.FullName + StringTable.GetString256());
                }
            }
        }
    }
}
