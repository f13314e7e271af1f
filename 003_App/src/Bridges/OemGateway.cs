namespace Bridges
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text;
    using System.Threading;
    using System.Timers;
    using App.Mailing;
    using Localization;
    using log4net;
    using Net2Base.DAO;
    using Networking;
    using Newtonsoft.Json;
    using Paxton.Net2.OemClientLibrary;
    using Net2EventSubTypes = Paxton.Net2.OemClientLibrary.EventViewEnums.Net2EventSubTypes;
    using Net2EventTypes = Paxton.Net2.OemClientLibrary.EventViewEnums.Net2EventTypes;

    public class OemGateway : GatewayBase, IDisposable
    {
        /// <summary>
        /// Multicast delegate built by AddConnected and RemoveConnected; RaiseConnected invokes it
        /// after a successful Connect and after a reconnect that needs no re-authentication.
        /// </summary>
        private ConnectedHandler connectedHandlers;

        /// <summary>
        /// Invoked through RaiseDisconnected when the client reports that the server connection
        /// dropped.
        /// </summary>
        private DisconnectedHandler disconnectedHandlers;

        /// <summary>
        /// Asked after each failed Reconnect with the running attempt count; when several handlers
        /// are attached, C# returns only the last handler's result, and when none is attached a
        /// retry is always scheduled.
        /// </summary>
        private ReconnectDecisionHandler reconnectDecisionHandlers;

        /// <summary>
        /// Receives the flattened fields of each IEventView that the client raises through
        /// Net2AccessEvent; see OnAccessEvent.
        /// </summary>
        private AccessEventHandler accessEventHandlers;

        /// <summary>
        /// Reset to -1 at the start of every Connect and filled from the server only after
        /// authentication succeeds, so -1 marks a connection attempt that did not get that far.
        /// </summary>
        private int operatorLevel;

        /// <summary>
        /// When true, GetServerVersionParts and GetClientVersionParts replace every part after the
        /// second with 0, so "6.2.8928" is read as {6, 2, 0}; only SetTruncateVersionParts changes
        /// it.
        /// </summary>
        private bool truncateVersionParts;

        /// <summary>
        /// The Level constants are the ids of the seven ModeOptions entries; only the labels
        /// attached to them change with the controller type.
        /// </summary>
        public const int LevelNone = 0;

        public const int LevelTen = 10;

        public const int LevelTwenty = 20;

        public const int LevelThirty = 30;

        public const int LevelForty = 40;

        public const int LevelFortyFive = 45;

        public const int LevelFortySeven = 47;

        public const int ModeNone = 0;

        public const int ModeOne = 1;

        public const int ModeTwo = 2;

        /// <summary>
        /// Device type that GetPrimaryIds passes to QueryDeviceIds; GetSecondaryIds passes
        /// SecondaryDeviceType instead.
        /// </summary>
        private const int PrimaryDeviceType = 10;

        private const int SecondaryDeviceType = 11;

        /// <summary>
        /// Event type that ControlDoorAndLog records when its control flags are greater than zero;
        /// ControlWithoutFlagsEventType is recorded for zero or negative flags.
        /// </summary>
        private const Net2EventTypes ControlWithFlagsEventType = (Net2EventTypes)28;

        private const Net2EventTypes ControlWithoutFlagsEventType = (Net2EventTypes)47;

        /// <summary>
        /// Sub type that AddDoorEvent writes for every door event it records.
        /// </summary>
        private const Net2EventSubTypes DefaultEventSubType = (Net2EventSubTypes)61;

        /// <summary>
        /// RelaySetting values used by every relay method here: a true state or open request maps
        /// to RelayActiveState, false to RelayInactiveState.
        /// </summary>
        private const IoBoardRelaySetting.IoBoardSettingStates RelayInactiveState = (IoBoardRelaySetting.IoBoardSettingStates)0;

        private const IoBoardRelaySetting.IoBoardSettingStates RelayActiveState = (IoBoardRelaySetting.IoBoardSettingStates)1;

        /// <summary>
        /// Null until Connect or one of the operator-list methods creates it, and set back to null
        /// by Dispose; every replacement and every call through it happens under syncRoot.
        /// </summary>
        protected OemClient oemClient;

        /// <summary>
        /// Host, port, operator id and truncated password are stored by Connect before
        /// authentication so that Reconnect can repeat the same login later without the caller.
        /// </summary>
        private string serverAddress;

        private int serverPort;

        private int operatorId;

        /// <summary>
        /// Holds the already truncated password, which is also the value VerifyOperatorCredentials
        /// compares against.
        /// </summary>
        private string operatorPassword;

        /// <summary>
        /// Set true only when LoadAdvancedPermissions completes, false for servers that
        /// IsSupportedVersion rejects, and cleared by ResetApbSafe after the first failed reset so
        /// later resets are skipped until the next VerifyVersion.
        /// </summary>
        private bool apbResetAvailable;

        /// <summary>
        /// Copied from the server's AdvancedPermissionsEnabled on supported versions; the
        /// user-creation methods use it to pick AddAdvancedUser over AddNewUser, and
        /// GetUserReaderAreasDataSet refuses to run without it.
        /// </summary>
        private bool advancedPermissions;

        /// <summary>
        /// One-shot timer created for each failed Reconnect; OnReconnectTimerElapsed disposes and
        /// clears it before the next attempt, so at most one exists at a time from this chain.
        /// </summary>
        private System.Timers.Timer reconnectTimer;

        /// <summary>
        /// Count of consecutive failed reconnects; Reconnect resets it to 0 on success and hands it
        /// to the decision handlers after each failure.
        /// </summary>
        private int reconnectAttempts;

        /// <summary>
        /// Server version as major * 100 + minor, set in VerifyVersion; "5.3.4114" gives 503, which
        /// PurgeUser checks for and which is above the 501 minimum.
        /// </summary>
        private int versionNumber;

        private int secondaryVersionNumber;

        /// <summary>
        /// Backing field of IsConnected; EnsureConnected rejects every call while it is false.
        /// </summary>
        private bool connected;

        /// <summary>
        /// Lock around every use and replacement of oemClient; because C# locks are re-entrant on
        /// the same thread, methods that lock and then call RunQuery or Dispose, which lock again,
        /// do not block themselves.
        /// </summary>
        protected object syncRoot = new object();

        /// <summary>
        /// Also the cut-off that TruncatePassword applies to passwords, so passwords longer than 19
        /// characters are sent shortened.
        /// </summary>
        public static readonly int MaxOperatorNameLength = 19;

        public static readonly int MaxPinLength = 8;

        /// <summary>
        /// Static, so one provider set through SettingsProvider serves every gateway instance; when
        /// it is null TryConnect reads OemCredentials instead.
        /// </summary>
        private static ConnectionSettings settingsProvider = null;

        public static readonly ILog log = LogManager.GetLogger(StringTable.GetString1168());

        public static int UnsetValue = -9999;

        public static readonly int MaxUserId = 100000000;

        /// <summary>
        /// Access level ids at or above this value are handled as advanced-permission levels:
        /// UpdateUserByLevel, BuildAccessLevelsSet and BuildReaderAreasSet then rebuild the user's
        /// existing levels and areas from the server instead of sending a single level row.
        /// </summary>
        public static readonly int AdvancedUserIdThreshold = 99999994;

        /// <summary>
        /// Fifteen entries, one per slot of the custom-field arrays from CreateEmptyFieldValues and
        /// GetUserFieldArray, where slot n holds field n for 1 to 14; entries 1 to 14 are also the
        /// row names GetSystemInfoRows gives those fields.
        /// </summary>
        private static readonly string[] customFieldNames = new string[]
        {
            StringTable.GetString68(),
            StringTable.GetString924(),
            StringTable.GetString926(),
            StringTable.GetString928(),
            StringTable.GetString930(),
            StringTable.GetString932(),
            StringTable.GetString934(),
            StringTable.GetString936(),
            StringTable.GetString938(),
            StringTable.GetString940(),
            StringTable.GetString942(),
            StringTable.GetString944(),
            StringTable.GetString946(),
            StringTable.GetString948(),
            StringTable.GetString950()
        };

        /// <summary>
        /// Write-only and static, so setting it changes where every instance's TryConnect reads its
        /// host, port and credentials.
        /// </summary>
        public static ConnectionSettings SettingsProvider
        {
            set
            {
                settingsProvider = value;
            }
        }

        public string ControllerType
        {
            get
            {
                // Recomputed on every read, which costs an application-setting call and possibly a
                // device query, and throws through EnsureConnected when not connected.
                return this.DetectControllerType();
            }
        }

        public void AddConnected(ConnectedHandler handler)
        {
            this.connectedHandlers += handler;
        }

        public void RemoveConnected(ConnectedHandler handler)
        {
            this.connectedHandlers -= handler;
        }

        public void AddDisconnected(DisconnectedHandler handler)
        {
            this.disconnectedHandlers += handler;
        }

        public void RemoveDisconnected(DisconnectedHandler handler)
        {
            this.disconnectedHandlers -= handler;
        }

        public void AddReconnectDecision(ReconnectDecisionHandler handler)
        {
            this.reconnectDecisionHandlers += handler;
        }

        public void RemoveReconnectDecision(ReconnectDecisionHandler handler)
        {
            this.reconnectDecisionHandlers -= handler;
        }

        public void AddAccessEvent(AccessEventHandler handler)
        {
            this.accessEventHandlers += handler;
        }

        public void RemoveAccessEvent(AccessEventHandler handler)
        {
            this.accessEventHandlers -= handler;
        }

        public int OperatorLevel()
        {
            // Returns -1 when the last Connect failed before the operator level was read.
            return this.operatorLevel;
        }

        public List<IdNamePair> ModeOptions
        {
            // Always returns seven entries with ids 0, 10, 20, 30, 40, 45 and 47 in that order;
            // DetectControllerType only chooses which label set goes with them, and any type not
            // matched below, including the fallback type, gets the last set.
            get
            {
                List<IdNamePair> list = new List<IdNamePair>();
                string text = this.DetectControllerType();
                if (text == StringTable.GetString572())
                {
                    list.Add(new IdNamePair(LevelNone, StringTable.GetString772()));
                    list.Add(new IdNamePair(LevelTen, StringTable.GetString773()));
                    list.Add(new IdNamePair(LevelTwenty, StringTable.GetString774()));
                    list.Add(new IdNamePair(LevelThirty, StringTable.GetString775()));
                    list.Add(new IdNamePair(LevelForty, StringTable.GetString776()));
                    list.Add(new IdNamePair(LevelFortyFive, StringTable.GetString777()));
                    list.Add(new IdNamePair(LevelFortySeven, StringTable.GetString778()));
                }
                else if (text == StringTable.GetString570())
                {
                    list.Add(new IdNamePair(LevelNone, StringTable.GetString779()));
                    list.Add(new IdNamePair(LevelTen, StringTable.GetString780()));
                    list.Add(new IdNamePair(LevelTwenty, StringTable.GetString781()));
                    list.Add(new IdNamePair(LevelThirty, StringTable.GetString782()));
                    list.Add(new IdNamePair(LevelForty, StringTable.GetString783()));
                    list.Add(new IdNamePair(LevelFortyFive, StringTable.GetString784()));
                    list.Add(new IdNamePair(LevelFortySeven, StringTable.GetString785()));
                }
                else if (text == StringTable.GetString565())
                {
                    list.Add(new IdNamePair(LevelNone, StringTable.GetString786()));
                    list.Add(new IdNamePair(LevelTen, StringTable.GetString787()));
                    list.Add(new IdNamePair(LevelTwenty, StringTable.GetString788()));
                    list.Add(new IdNamePair(LevelThirty, StringTable.GetString789()));
                    list.Add(new IdNamePair(LevelForty, StringTable.GetString790()));
                    list.Add(new IdNamePair(LevelFortyFive, StringTable.GetString791()));
                    list.Add(new IdNamePair(LevelFortySeven, StringTable.GetString792()));
                }
                else
                {
                    list.Add(new IdNamePair(LevelNone, StringTable.GetString793()));
                    list.Add(new IdNamePair(LevelTen, StringTable.GetString787()));
                    list.Add(new IdNamePair(LevelTwenty, StringTable.GetString794()));
                    list.Add(new IdNamePair(LevelThirty, StringTable.GetString795()));
                    list.Add(new IdNamePair(LevelForty, StringTable.GetString796()));
                    list.Add(new IdNamePair(LevelFortyFive, StringTable.GetString797()));
                    list.Add(new IdNamePair(LevelFortySeven, StringTable.GetString798()));
                }
                return list;
            }
        }

        public string ServerAddress
        {
            // Last host given to Connect, stored even if that connection attempt then failed.
            get
            {
                return this.serverAddress;
            }
        }

        public int ServerPort
        {
            get
            {
                return this.serverPort;
            }
        }

        public bool IsConnected
        {
            get
            {
                return this.connected;
            }
            private set
            {
                this.connected = value;
            }
        }

        public bool CheckNoBlockingFlag
        {
            // Never throws: a failed query, a null DataSet or a result without tables all end in
            // the empty catch or the final return false.
            get
            {
                try
                {
                    string query = StringTable.GetString799();
                    DataSet dataSet = this.RunQuery(query);
                    if (dataSet.Tables[0] != null)
                    {
                        // No rows, or exactly one row whose second column is the boolean true,
                        // means false; one row holding false or null, or two or more rows, means
                        // true.
                        if (dataSet.Tables[0].Rows.Count == 0 || (dataSet.Tables[0].Rows.Count == 1 && dataSet.Tables[0].Rows[0].ItemArray[1] != null && dataSet.Tables[0].Rows[0].ItemArray[1] is bool && (bool)dataSet.Tables[0].Rows[0].ItemArray[1]))
                        {
                            return false;
                        }
                        return true;
                    }
                }
                catch (Exception)
                {
                }
                return false;
            }
        }

        public static DateTime LastUpdateDate
        {
            get
            {
                DateTime result;
                // On a parse failure TryParseExact leaves result at DateTime.MinValue, so callers
                // get MinValue rather than an exception.
                DateTime.TryParseExact(StringTable.GetString800(), StringTable.GetString186(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
                return result;
            }
        }

        public static DateTime LastSyncDate
        {
            get
            {
                DateTime result;
                // Same fixed format as LastUpdateDate; an unparsable value yields
                // DateTime.MinValue.
                DateTime.TryParseExact(StringTable.GetString801(), StringTable.GetString186(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
                return result;
            }
        }

        public static Dictionary<CardType, string> CardTypeNames
        {
            // Builds a fresh dictionary on every read, so callers may change it without affecting
            // others; GetCardTypeTable uses this set when the access mode is primary.
            get
            {
                Dictionary<CardType, string> dictionary = new Dictionary<CardType, string>();
                dictionary.Add(CardType.Unspecified, StringTable.GetString802());
                dictionary.Add(CardType.ProximityCard, StringTable.GetString803());
                dictionary.Add(CardType.ProximityISOCard, StringTable.GetString804());
                dictionary.Add(CardType.ProximityISONoMagCard, StringTable.GetString805());
                dictionary.Add(CardType.Keyfob, StringTable.GetString806());
                dictionary.Add(CardType.HandsfreeToken, StringTable.GetString807());
                dictionary.Add(CardType.HandsfreeKeyCard, StringTable.GetString808());
                dictionary.Add(CardType.WatchProx, StringTable.GetString809());
                dictionary.Add(CardType.LicensePlate, StringTable.GetString810());
                dictionary.Add(CardType.FingerprintCard, StringTable.GetString811());
                dictionary.Add(CardType.TelephoneNumber, StringTable.GetString812());
                return dictionary;
            }
        }

        public static Dictionary<CardType, string> AlternateCardTypeNames
        {
            // Same keys as CardTypeNames with a second label set, chosen by GetCardTypeTable when
            // the access mode is secondary; WatchProx shares its label with the first set.
            get
            {
                Dictionary<CardType, string> dictionary = new Dictionary<CardType, string>();
                dictionary.Add(CardType.Unspecified, StringTable.GetString813());
                dictionary.Add(CardType.ProximityCard, StringTable.GetString814());
                dictionary.Add(CardType.ProximityISOCard, StringTable.GetString815());
                dictionary.Add(CardType.ProximityISONoMagCard, StringTable.GetString816());
                dictionary.Add(CardType.Keyfob, StringTable.GetString817());
                dictionary.Add(CardType.HandsfreeToken, StringTable.GetString818());
                dictionary.Add(CardType.HandsfreeKeyCard, StringTable.GetString819());
                dictionary.Add(CardType.WatchProx, StringTable.GetString809());
                dictionary.Add(CardType.LicensePlate, StringTable.GetString820());
                dictionary.Add(CardType.FingerprintCard, StringTable.GetString821());
                dictionary.Add(CardType.TelephoneNumber, StringTable.GetString822());
                return dictionary;
            }
        }

        public OemGateway()
        {
            // No client and IsConnected false, so every guarded call fails in EnsureConnected
            // until Connect succeeds.
            this.oemClient = null;
        }

        public bool TryConnect()
        {
            string host;
            int port;
            int loginOperatorId;
            string password;
            // A provider set through SettingsProvider always takes precedence over OemCredentials
            // for all four values.
            if (settingsProvider != null)
            {
                host = settingsProvider.GetHost();
                port = settingsProvider.GetPort();
                loginOperatorId = settingsProvider.GetOperatorId();
                password = settingsProvider.GetPassword();
            }
            else
            {
                OemCredentials credentials = new OemCredentials();
                host = credentials.GetHost();
                port = credentials.GetPort();
                loginOperatorId = credentials.GetOperatorId();
                password = credentials.GetPassword();
            }
            try
            {
                // Any exception from Connect, including authentication and version failures, is
                // logged as fatal and the half-built client is disposed so nothing keeps a stale
                // connection; the caller just sees false.
                this.Connect(loginOperatorId, password, host, port);
                return true;
            }
            catch (Exception ex)
            {
                log.FatalFormat(StringTable.GetString823(), ex.ToString());
                this.Dispose();
                return false;
            }
        }

        public void Connect(int loginOperatorId, string password, string host, int port)
        {
            // Truncated before it is stored so that Reconnect and VerifyOperatorCredentials use
            // exactly what was sent to the server.
            password = this.TruncatePassword(password);
            this.serverAddress = host;
            this.serverPort = port;
            this.operatorId = loginOperatorId;
            this.operatorPassword = password;
            // The password only reaches the log through SecretMasker.Mask.
            log.InfoFormat(StringTable.GetString824(), host, port, loginOperatorId, SecretMasker.Mask(password, true));
            this.operatorLevel = -1;
            // Any previous client is disposed first; Dispose takes syncRoot itself, so it runs
            // before this method's own lock.
            this.Dispose();
            lock (this.syncRoot)
            {
                this.oemClient = new OemClient(this.serverAddress, this.serverPort);
                // A null result from AuthenticateUser means the login was rejected; the exception
                // carries the operator id and the client's last error, and IsConnected stays
                // unchanged.
                if (this.oemClient.AuthenticateUser(loginOperatorId, password) == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString825(), loginOperatorId, this.oemClient.LastErrorMessage));
                }
                log.Info(StringTable.GetString826());
                this.operatorLevel = this.oemClient.GetOperatorLevel(loginOperatorId);
                // Reconnect and disconnect callbacks are wired only after authentication so a
                // rejected login never reaches OnReconnected or OnDisconnected.
                this.oemClient.Net2ServerReconnected += new OemClient.Net2ServerReconnectedHandler(this.OnReconnected);
                this.oemClient.Net2ServerDisconnected += new OemClient.Net2ServerDisconnectedHandler(this.OnDisconnected);
            }
            // Must be set before VerifyVersion, whose version queries go through RunQuery and
            // EnsureConnected and would otherwise throw; if VerifyVersion throws, IsConnected has
            // already been set true.
            this.IsConnected = true;
            this.oemClient.Net2AccessEvent += new OemClient.Net2AcuEventHandler(this.OnAccessEvent);
            this.VerifyVersion();
            // Connected handlers fire only after the version checks pass, so subscribers never see
            // a connection to a rejected server version.
            this.RaiseConnected();
        }

        private string TruncatePassword(string password)
        {
            // Null and empty input are returned unchanged; otherwise at most the first 19
            // characters are kept, so a 25-character password becomes its first 19 and a
            // 10-character one is untouched.
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }
            return password.Substring(0, Math.Min(MaxOperatorNameLength, password.Length));
        }

        public Dictionary<string, int> ValidateOperator(int loginOperatorId, string password)
        {
            // Returns the client's dictionary when the operator is accepted and null when
            // rejected, when not connected, or when anything throws; failures are logged as
            // warnings rather than thrown.
            try
            {
                this.EnsureConnected();
                // Same truncation as Connect, so a password that logged in through Connect
                // validates here too.
                password = this.TruncatePassword(password);
                lock (this.syncRoot)
                {
                    Dictionary<string, int> result;
                    if (this.oemClient.ValidateOperator(loginOperatorId, password, out result))
                    {
                        return result;
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                log.WarnFormat(StringTable.GetString827(), loginOperatorId, ex.Message);
                return null;
            }
        }

        public int GetOperatorLevel(int loginOperatorId)
        {
            // Unlike ValidateOperator, this lets the EnsureConnected exception reach the caller.
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.GetOperatorLevel(loginOperatorId);
            }
        }

        private void LoadAdvancedPermissions()
        {
            // Reads the flag under the lock; apbResetAvailable becomes true only if this read did
            // not throw, because VerifyVersion's catch then skips that assignment.
            lock (this.syncRoot)
            {
                this.advancedPermissions = this.oemClient.AdvancedPermissionsEnabled;
            }
            this.apbResetAvailable = true;
        }

        public void VerifyVersion()
        {
            // Client and server versions are split and parsed first, so a malformed version string
            // throws here before any minimum-version check runs.
            int[] clientVersion = this.GetClientVersionParts();
            int[] serverVersion = this.GetServerVersionParts();
            string clientVersionText = GetClientVersion();
            string serverVersionText = this.GetServerVersion();
            log.InfoFormat(StringTable.GetString828(), clientVersionText, serverVersionText);
            // For "6.2.8928" this gives 6 * 100 + 2 = 602, which passes the 501 minimum.
            this.versionNumber = this.ParseServerVersionNumber();
            // Servers below 5.1 are refused outright, for example "5.0.x" gives 500 and the
            // exception shows the required version formatted from 501.
            if (this.versionNumber < 501)
            {
                throw new GatewayException(string.Format(StringTable.GetString829(), FormatVersion(501), serverVersionText));
            }
            // Only servers strictly newer than 5.3.4114 get advanced permissions and APB reset;
            // 5.3.4114 itself takes the else branch and both flags are turned off.
            if (IsSupportedVersion(serverVersion))
            {
                try
                {
                    this.LoadAdvancedPermissions();
                    log.Info(StringTable.GetString830());
                }
                catch (Exception)
                {
                    // A failure while reading the permission flag is logged and treated as no
                    // advanced permissions instead of failing the connection.
                    log.Warn(StringTable.GetString831());
                    this.advancedPermissions = false;
                }
            }
            else
            {
                this.advancedPermissions = false;
                this.apbResetAvailable = false;
                log.Debug(StringTable.GetString832());
            }
            // The client library must not be newer than the server on the first three parts; a
            // version with fewer than three parts also fails this check and throws.
            if (!IsVersionAtMost(clientVersion, serverVersion))
            {
                throw new GatewayException(string.Format(StringTable.GetString833(), clientVersionText, serverVersionText));
            }
        }

        public DataSet GetSystemDataSet()
        {
            // Throws only when the result is null or has no tables; an empty table is returned as
            // it is.
            DataSet dataSet = this.RunQuery(StringTable.GetString834());
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString835());
            }
            return dataSet;
        }

        public DataSet QueryEscaped(string id)
        {
            // The id is passed through SqlBuilder.Escape before being placed in the query format.
            DataSet dataSet = this.RunQuery(string.Format(StringTable.GetString836(), SqlBuilder.Escape(id)));
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString837());
            }
            return dataSet;
        }

        public void ResetApbSafe(int userId)
        {
            // After the first failure the flag is cleared, so later calls only log a warning
            // without contacting the server until VerifyVersion sets it again on the next
            // connection.
            if (this.apbResetAvailable)
            {
                try
                {
                    this.ResetApb(userId);
                }
                catch (Exception ex)
                {
                    // The failure is logged instead of thrown, so callers continue even if the
                    // reset did not happen.
                    log.ErrorFormat(StringTable.GetString838(), ex);
                    this.apbResetAvailable = false;
                }
            }
            else
            {
                log.Warn(StringTable.GetString839());
            }
        }

        private void ResetApb(int userId)
        {
            // Throws when not connected; ResetApbSafe catches that and disables further resets.
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                this.oemClient.ResetUserAPB(userId);
            }
        }

        public int GetRecordCount()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                string query = StringTable.GetString840();
                DataSet dataSet = this.RunQuery(query);
                // When DataRowReader.HasRows rejects the result, the exception message includes
                // the client's last error.
                if (!DataRowReader.HasRows(dataSet, false))
                {
                    throw new GatewayException(StringTable.GetString841() + this.LastErrorMessage);
                }
                // First column of the first row, with 0 as the fallback argument.
                return DataRowReader.GetInt(dataSet.Tables[0].Rows[0], 0, 0);
            }
        }

        protected void EnsureConnected()
        {
            // IsConnected is checked before the client reference, so a gateway whose client was
            // disposed while still marked connected reports the second, null-client message.
            if (!this.IsConnected)
            {
                throw new GatewayException(StringTable.GetString842());
            }
            if (this.oemClient == null)
            {
                throw new GatewayException(StringTable.GetString843());
            }
        }

        public Dictionary<int, string> GetOperatorsDictionary(string host, int port)
        {
            // Drops any current client first; the temporary client below is unauthenticated and is
            // disposed again before returning, so after this call the gateway has no client and
            // guarded calls fail until Connect runs again.
            this.Dispose();
            lock (this.syncRoot)
            {
                this.oemClient = new OemClient(host, port);
                IOperators listOfOperators = this.oemClient.GetListOfOperators();
                // On failure the temporary client is released and null is returned instead of
                // throwing.
                if (listOfOperators == null)
                {
                    log.Error(StringTable.GetString844());
                    this.oemClient.Dispose();
                    this.oemClient = null;
                    return null;
                }
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                foreach (KeyValuePair<int, string> current in listOfOperators.UsersDictionary())
                {
                    // Entries with negative ids are left out, for example an entry keyed -1 never
                    // appears in the result.
                    if (current.Key >= 0)
                    {
                        dictionary.Add(current.Key, current.Value);
                    }
                }
                // Runs inside the lock; Dispose re-enters the same lock on this thread.
                this.Dispose();
                return dictionary;
            }
        }

        public List<IdNamePair> GetOperatorList(string host, int port)
        {
            // Same temporary-client flow as GetOperatorsDictionary, but failures are thrown rather
            // than returned as null.
            this.Dispose();
            lock (this.syncRoot)
            {
                this.oemClient = new OemClient(host, port);
                // When the new client reports it cannot authenticate, an exception is thrown at
                // once.
                if (!this.oemClient.CanAuthenticate)
                {
                    throw new Exception(StringTable.GetString845());
                }
                IOperators listOfOperators = this.oemClient.GetListOfOperators();
                if (listOfOperators == null)
                {
                    // The last error is read before the client is disposed, because it is no
                    // longer reachable afterwards.
                    string lastErrorMessage = this.oemClient.LastErrorMessage;
                    this.oemClient.Dispose();
                    this.oemClient = null;
                    throw new Exception(StringTable.GetString846() + lastErrorMessage);
                }
                List<IdNamePair> list = new List<IdNamePair>();
                foreach (KeyValuePair<int, string> current in listOfOperators.UsersDictionary())
                {
                    if (current.Key >= 0)
                    {
                        list.Add(new IdNamePair(current.Key, current.Value));
                    }
                }
                this.Dispose();
                return list;
            }
        }

        public Dictionary<int, string> GetOperatorsMap()
        {
            // Uses the existing client as it stands, without EnsureConnected, and keeps only
            // entries with non-negative ids.
            lock (this.syncRoot)
            {
                IOperators listOfOperators = this.oemClient.GetListOfOperators();
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                foreach (KeyValuePair<int, string> current in listOfOperators.UsersDictionary())
                {
                    if (current.Key >= 0)
                    {
                        dictionary.Add(current.Key, current.Value);
                    }
                }
                return dictionary;
            }
        }

        public Dictionary<int, string> GetOperatorNames()
        {
            lock (this.syncRoot)
            {
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                string query = StringTable.GetString847();
                DataSet dataSet = this.RunQuery(query);
                // Fails with the client's last error when the query result is rejected, rather
                // than returning an empty dictionary.
                if (!DataRowReader.HasRows(dataSet, true))
                {
                    throw new GatewayException(StringTable.GetString848() + this.LastErrorMessage);
                }
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    // Column 0 is the id, with fallback -1, and column 1 the name; Dictionary.Add
                    // throws if the same id appears twice.
                    int id = DataRowReader.GetInt(dataRow, 0, -1);
                    string value = DataRowReader.GetString(dataRow, 1, StringTable.GetString68());
                    dictionary.Add(id, value);
                }
                return dictionary;
            }
        }

        public string LastErrorMessage
        {
            get
            {
                return this.GetLastErrorMessage();
            }
        }

        public string GetLastErrorMessage()
        {
            lock (this.syncRoot)
            {
                // When not connected a fixed message is returned instead of asking the client, so
                // the exception texts that append LastErrorMessage still get a value.
                if (!this.IsConnected)
                {
                    return StringTable.GetString849();
                }
                return this.oemClient.LastErrorMessage;
            }
        }

        public void Dispose()
        {
            // A second call finds oemClient already null and does nothing; IsConnected and the
            // subscribed handlers are left as they are.
            lock (this.syncRoot)
            {
                if (this.oemClient != null)
                {
                    this.oemClient.Dispose();
                    this.oemClient = null;
                }
            }
        }

        public OemClient GetOemClient()
        {
            // Returned without taking syncRoot, and null whenever no client exists.
            return this.oemClient;
        }

        protected AccessMode GetAccessMode()
        {
            // Primary only when the access-mode text matches one fixed string; any other text, or
            // null when the query returns no row, gives Secondary.
            if (this.GetAccessModeText() == StringTable.GetString851())
            {
                return AccessMode.Primary;
            }
            return AccessMode.Secondary;
        }

        /// <summary>
        /// The server's access-mode text, or null when the query gives no row.
        /// </summary>
        protected string GetAccessModeText()
        {
            // The connection check runs here even though RunQuery repeats it.
            this.EnsureConnected();
            string query = StringTable.GetString850();
            DataSet dataSet = this.RunQuery(query);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The "as" cast gives null when the value is not a string, for example a database
                // null.
                return dataSet.Tables[0].Rows[0][0] as string;
            }
            return null;
        }

        /// <summary>
        /// Runs the query; args are bound to @p0, @p1, ... in it.
        /// </summary>
        public DataSet RunQuery(string query, params object[] args)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Every string-built query in this class ends up in this call, one at a time
                // because of the lock.
                return this.oemClient.QueryDb(query, args);
            }
        }

        public bool HasSystemRecords()
        {
            // True when the query returns at least one row in its first table.
            this.EnsureConnected();
            string query = StringTable.GetString852();
            DataSet dataSet = this.RunQuery(query);
            return dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0;
        }

        public bool AdvancedPermissionsAvailable()
        {
            return this.advancedPermissions;
        }

        public bool IsClientCreated()
        {
            return this.oemClient != null;
        }

        private string DetectControllerTypeFromDevices()
        {
            string query = StringTable.GetString853();
            DataSet dataSet = this.RunQuery(query);
            // No usable row is logged as a warning and falls back to the default controller type.
            if (!DataRowReader.HasRows(dataSet, false))
            {
                log.Warn(StringTable.GetString854());
                return StringTable.GetString567();
            }
            // First column of the first row; when it cannot be read, the fallback equals the first
            // prefix below, so a missing value also resolves to the default type.
            string deviceString = DataRowReader.GetString(dataSet.Tables[0].Rows[0], 0, StringTable.GetString855());
            // Prefixes are tested in this order and the first match wins; a value that matches
            // none is logged and given the default type.
            if (deviceString.StartsWith(StringTable.GetString855()))
            {
                return StringTable.GetString567();
            }
            if (deviceString.StartsWith(StringTable.GetString856()))
            {
                return StringTable.GetString565();
            }
            if (deviceString.StartsWith(StringTable.GetString857()))
            {
                return StringTable.GetString572();
            }
            if (deviceString.StartsWith(StringTable.GetString858()))
            {
                return StringTable.GetString570();
            }
            log.InfoFormat(StringTable.GetString859(), deviceString);
            return StringTable.GetString567();
        }

        public string DetectControllerType()
        {
            // Only the fourth byte of the stored setting is used, so the setting must be at least
            // four bytes long to be read.
            byte[] array = this.GetApplicationSetting(StringTable.GetString860(), StringTable.GetString693(), StringTable.GetString861());
            if (array == null || array.Length < 4)
            {
                // A missing or short setting falls back to inspecting the first device row.
                return this.DetectControllerTypeFromDevices();
            }
            // Byte value 0 defers to the device query, 2, 3 and 5 select specific types, and any
            // other value, for example 7, gives the default type; a setting ending {.., .., .., 3}
            // selects the type compared in ModeOptions' first branch.
            switch (array[3])
            {
                case 0:
                    return this.DetectControllerTypeFromDevices();
                case 2:
                    return StringTable.GetString565();
                case 3:
                    return StringTable.GetString572();
                case 5:
                    return StringTable.GetString570();
                default:
                    return StringTable.GetString567();
            }
        }

        public static string GetClientVersion()
        {
            // Uses the assembly that contains OemClient, so the reported version is that of the
            // client library.
            AssemblyName name = typeof(OemClient).Assembly.GetName();
            // The CodeBase has one fixed substring replaced to form the file path passed to
            // FileVersionInfo.
            string productVersion = FileVersionInfo.GetVersionInfo(name.CodeBase.Replace(StringTable.GetString862(), StringTable.GetString68())).ProductVersion;
            if (!string.IsNullOrEmpty(productVersion))
            {
                return productVersion;
            }
            // Falls back to the assembly version when the file has no product version.
            return name.Version.ToString();
        }

        public string GetVersionString()
        {
            // Same value as GetClientVersion, offered as an instance method.
            return GetClientVersion();
        }

        public string GetAssemblyVersion()
        {
            lock (this.syncRoot)
            {
                // Reads the assembly of the current client's runtime type under the lock.
                Assembly assembly = Assembly.GetAssembly(this.oemClient.GetType());
                if (assembly != null)
                {
                    return assembly.GetName().Version.ToString();
                }
            }
            // Reached only when no assembly was found; the fixed text stands in for a version.
            return StringTable.GetString863();
        }

        public string GetServerVersion()
        {
            DataSet dataSet = this.RunQuery(StringTable.GetString864());
            // The result must contain a column with one specific name; otherwise the server
            // version is treated as unreadable.
            if (dataSet == null || dataSet.Tables.Count <= 0 || !dataSet.Tables[0].Columns.Contains(StringTable.GetString865()))
            {
                throw new GatewayException(StringTable.GetString866());
            }
            DataRow dataRow = dataSet.Tables[0].Rows[0];
            DataColumn dataColumn = dataSet.Tables[0].Columns[0];
            // The value is read from the first column of the first row and converted to text.
            return dataRow[dataColumn].ToString();
        }

        /// <summary>
        /// Each call runs a new server query through GetServerVersion.
        /// </summary>
        public int[] GetServerVersionParts()
        {
            string text = this.GetServerVersion();
            string[] array = text.Split(new char[]
            {
                '.'
            });
            // At least major and minor are required; "6" alone throws with the text attached.
            if (array.Length < 2)
            {
                throw new GatewayException(StringTable.GetString867() + text);
            }
            int[] array2 = new int[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                if (this.truncateVersionParts && i > 1)
                {
                    array2[i] = 0;
                }
                else
                {
                    // Non-numeric parts make int.Parse throw a FormatException that is not
                    // wrapped, for example "6.2.beta"; with truncation on, "6.5.9717.12" yields
                    // {6, 5, 0, 0} instead of {6, 5, 9717, 12}.
                    array2[i] = int.Parse(array[i]);
                }
            }
            return array2;
        }

        public int[] GetClientVersionParts()
        {
            // Same rules as GetServerVersionParts, applied to the client library version.
            string text = GetClientVersion();
            string[] array = text.Split(new char[]
            {
                '.'
            });
            // A client version with fewer than two parts throws with the text attached.
            if (array.Length < 2)
            {
                throw new GatewayException(StringTable.GetString868() + text);
            }
            int[] array2 = new int[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                if (this.truncateVersionParts && i > 1)
                {
                    array2[i] = 0;
                }
                else
                {
                    // With truncation on, client parts after the second also become 0, keeping
                    // both sides comparable in IsVersionAtMost.
                    array2[i] = int.Parse(array[i]);
                }
            }
            return array2;
        }

        /// <summary>
        /// Ignores truncateVersionParts, since only the first two parts are used.
        /// </summary>
        private int ParseServerVersionNumber()
        {
            string text = this.GetServerVersion();
            string[] array = text.Split(new char[]
            {
                '.'
            });
            if (array.Length < 2)
            {
                throw new GatewayException(StringTable.GetString869() + text);
            }
            try
            {
                // "5.3.4114" gives 5 * 100 + 3 = 503; a non-numeric major or minor is rethrown as
                // GatewayException.
                return int.Parse(array[0]) * 100 + int.Parse(array[1]);
            }
            catch
            {
                throw new GatewayException(StringTable.GetString870());
            }
        }

        public int VersionNumber()
        {
            // Zero before VerifyVersion has run on this instance.
            return this.versionNumber;
        }

        public int SecondaryVersionNumber()
        {
            return this.secondaryVersionNumber;
        }

        public static string FormatVersion(int iVersionAsInt)
        {
            // Splits the major * 100 + minor encoding back apart: 503 gives major 5 and minor 503
            // - 500 = 3, then formats them with a fixed template.
            int major = iVersionAsInt / 100;
            int minor = iVersionAsInt - major * 100;
            return string.Format(StringTable.GetString871(), major, minor);
        }

        public string VersionText()
        {
            // Formats the stored server version number, for example 602 as major 6 and minor 2.
            return FormatVersion(this.versionNumber);
        }

        public string SecondaryVersionText()
        {
            return FormatVersion(this.secondaryVersionNumber);
        }

        public static int ToVersionNumber(Version v)
        {
            // Same encoding as ParseServerVersionNumber, so Version 6.2 gives 602.
            return v.Major * 100 + v.Minor;
        }

        public static bool IsSupportedVersion(int[] iServer)
        {
            // True only for servers strictly newer than 5.3.4114: {5, 3, 4115} and {6, 0, 0} pass,
            // {5, 3, 4114} fails, and {6, 0} fails for having fewer than three parts.
            return IsNewerVersion(new int[]
            {
                5,
                3,
                4114
            }, iServer);
        }

        public static bool IsNewerVersion(int[] shouldBeBelow, int[] shouldBeAbove)
        {
            // Strict comparison of the first three parts in order, ignoring any further parts;
            // arrays shorter than three always give false, and equal versions give false.
            return shouldBeAbove.Length >= 3 && shouldBeBelow.Length >= 3 && (shouldBeAbove[0] > shouldBeBelow[0] || (shouldBeAbove[0] == shouldBeBelow[0] && shouldBeAbove[1] > shouldBeBelow[1]) || (shouldBeAbove[0] == shouldBeBelow[0] && shouldBeAbove[1] == shouldBeBelow[1] && shouldBeAbove[2] > shouldBeBelow[2]));
        }

        public static bool IsVersionAtMost(int[] shouldBeBelowOrSame, int[] shouldBeAboveOrSame)
        {
            // Less-than-or-equal on the first three parts in order: {6, 5, 9717} against itself is
            // true, {6, 6, 0} against {6, 5, 9999} is false because the minor 6 exceeds 5 while
            // the majors tie; arrays shorter than three give false.
            return shouldBeBelowOrSame.Length >= 3 && shouldBeAboveOrSame.Length >= 3 && shouldBeBelowOrSame[0] <= shouldBeAboveOrSame[0] && (shouldBeBelowOrSame[0] != shouldBeAboveOrSame[0] || shouldBeBelowOrSame[1] <= shouldBeAboveOrSame[1]) && (shouldBeBelowOrSame[0] != shouldBeAboveOrSame[0] || shouldBeBelowOrSame[1] != shouldBeAboveOrSame[1] || shouldBeBelowOrSame[2] <= shouldBeAboveOrSame[2]);
        }

        public DataSet GetIoBoards()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // A null result from the client becomes an exception carrying the last error
                // message.
                IIoBoards ioBoards = this.oemClient.ViewIoBoards();
                if (ioBoards == null)
                {
                    throw new GatewayException(StringTable.GetString872() + this.LastErrorMessage + StringTable.GetString349());
                }
                return ioBoards.IOBoardsDataSource;
            }
        }

        public bool LoadIoBoards(List<IoBoard> iOBoards)
        {
            DataSet dataSet = this.GetIoBoards();
            // Boards are appended to the caller's list; when HasRows rejects the result nothing is
            // added, an error is logged and false is returned.
            if (DataRowReader.HasRows(dataSet, true))
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    IoBoard board = new IoBoard();
                    // Column 1 is the name, column 2 the description and column 0 the board
                    // address.
                    board.SetName(DataRowReader.GetString(dataRow, 1, StringTable.GetString873()));
                    board.SetDescription(DataRowReader.GetString(dataRow, 2, StringTable.GetString68()));
                    board.SetAddress(DataRowReader.GetInt(dataRow, 0, 0));
                    iOBoards.Add(board);
                }
                return true;
            }
            log.Error(StringTable.GetString874());
            return false;
        }

        public List<IoBoard> GetIoBoardList()
        {
            List<IoBoard> list = new List<IoBoard>();
            // Distinguishes failure, null, from a successful load that found no boards.
            if (this.LoadIoBoards(list))
            {
                return list;
            }
            return null;
        }

        public void AddIoBoards(List<IoBoard> iOBoards)
        {
            // Calls PopulateIoBoard, which reads and adds each board's inputs.
            foreach (IoBoard current in iOBoards)
            {
                this.PopulateIoBoard(current);
            }
        }

        public void UpdateIoBoards(List<IoBoard> iOBoards)
        {
            // Calls TryPopulateIoBoard, which adds outputs; the per-board success value is
            // discarded here.
            foreach (IoBoard current in iOBoards)
            {
                this.TryPopulateIoBoard(current);
            }
        }

        public void PopulateIoBoard(IoBoard iOBoard)
        {
            // The board name is inserted into the query through string.Format as it is.
            string query = string.Format(StringTable.GetString875(), iOBoard.GetName());
            DataSet dataSet = this.RunQuery(query);
            if (DataRowReader.HasRows(dataSet, true))
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    // Columns are item number (fallback -1), description, activation time
                    // (fallback -1) and setting (fallback false), in that order.
                    int thisItem = DataRowReader.GetInt(dataRow, 0, -1);
                    string description = DataRowReader.GetString(dataRow, 1, StringTable.GetString876());
                    int timeActivated = DataRowReader.GetInt(dataRow, 2, -1);
                    bool setting = DataRowReader.GetBool(dataRow, 3, false);
                    iOBoard.AddInput(thisItem, description, setting, timeActivated);
                }
            }
            else
            {
                // A board with no input rows is only logged; the method returns normally.
                log.ErrorFormat(StringTable.GetString877(), iOBoard.GetDescription(), iOBoard.GetAddress());
            }
        }

        public bool TryPopulateIoBoard(IoBoard iOBoard)
        {
            // Same row layout as PopulateIoBoard but through a different query, with each row
            // added as an output.
            string query = string.Format(StringTable.GetString878(), iOBoard.GetName());
            DataSet dataSet = this.RunQuery(query);
            if (DataRowReader.HasRows(dataSet, true))
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    int thisItem = DataRowReader.GetInt(dataRow, 0, -1);
                    string description = DataRowReader.GetString(dataRow, 1, StringTable.GetString879());
                    int timeActivated = DataRowReader.GetInt(dataRow, 2, -1);
                    bool setting = DataRowReader.GetBool(dataRow, 3, false);
                    iOBoard.AddOutput(thisItem, description, setting, timeActivated);
                }
                // True when rows were found; false after logging when none were.
                return true;
            }
            log.ErrorFormat(StringTable.GetString880(), iOBoard.GetDescription(), iOBoard.GetAddress());
            return false;
        }

        public void ActivateAllRelays(IoBoard iOBoard)
        {
            List<IoBoardRelaySetting> list = new List<IoBoardRelaySetting>();
            // One setting per relay index from 0 to GetRelayCount() - 1, each carrying the board's
            // stored state and an open duration of -1, sent in a single ActivateRelays call.
            for (int i = 0; i < iOBoard.GetRelayCount(); i++)
            {
                bool flag = iOBoard.GetRelayState(i);
                IoBoardRelaySetting item = new IoBoardRelaySetting
                {
                    RelayIndex = (short)i,
                    RelayOpenDuration = -1,
                    RelaySetting = flag ? RelayActiveState : RelayInactiveState
                };
                list.Add(item);
            }
            // A false return becomes an exception naming the board address and the client's last
            // error.
            if (!this.ActivateRelays(iOBoard.GetAddress(), list))
            {
                throw new GatewayException(string.Format(StringTable.GetString881(), iOBoard.GetAddress(), this.LastErrorMessage));
            }
        }

        public void ActivateRelay(IoBoard iOBoard, int iRelayIndex)
        {
            List<IoBoardRelaySetting> list = new List<IoBoardRelaySetting>();
            // Same setting as ActivateAllRelays but for the one relay index given; the index is
            // narrowed to short.
            bool flag = iOBoard.GetRelayState(iRelayIndex);
            IoBoardRelaySetting item = new IoBoardRelaySetting
            {
                RelayIndex = (short)iRelayIndex,
                RelayOpenDuration = -1,
                RelaySetting = flag ? RelayActiveState : RelayInactiveState
            };
            list.Add(item);
            if (!this.ActivateRelays(iOBoard.GetAddress(), list))
            {
                throw new GatewayException(string.Format(StringTable.GetString882(), iRelayIndex, iOBoard.GetAddress(), this.LastErrorMessage));
            }
        }

        public bool ActivateRelays(int iLocalAddress, List<IoBoardRelaySetting> iRelaySettings)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // The list is copied to an array and sent in one call for the board at
                // iLocalAddress.
                return this.oemClient.ActivateIoBoardRelays(iLocalAddress, iRelaySettings.ToArray());
            }
        }

        public bool ActivateRelayForDuration(int iLocalAddress, int iRelayIndex, int iOpenDuration, bool iOpen)
        {
            // iOpenDuration is in seconds and converted to milliseconds, so 5 becomes 5000.
            IoBoardRelaySetting setting = new IoBoardRelaySetting
            {
                RelayIndex = (short)iRelayIndex,
                RelayOpenDuration = iOpenDuration * 1000,
                RelaySetting = iOpen ? RelayActiveState : RelayInactiveState
            };
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.ActivateIoBoardRelays(iLocalAddress, new IoBoardRelaySetting[]
                {
                    setting
                });
            }
        }

        public DataSet GetIoBoardInputs(int iLocalAddress)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                IIoBoardInputs ioBoardInputs = this.oemClient.ViewIoBoardInputs(iLocalAddress);
                if (ioBoardInputs == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString883(), iLocalAddress, this.LastErrorMessage));
                }
                return ioBoardInputs.IoBoardInputsDataSource;
            }
        }

        public DataSet GetIoBoardOutputs(int iLocalAddress)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                IIoBoardOutputs ioBoardOutputs = this.oemClient.ViewIoBoardOutputs(iLocalAddress);
                if (ioBoardOutputs == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString884(), iLocalAddress, this.LastErrorMessage));
                }
                return ioBoardOutputs.IoBoardOutputsDataSource;
            }
        }

        private static string EscapeSqlText(string value)
        {
            if (value == null)
            {
                return null;
            }
            // Doubles each single quote so the value can sit inside a quoted literal, for example
            // O'Neil becomes O''Neil; null stays null.
            return value.Replace("'", "''");
        }

        public bool IsRelayActive(string deviceName, short relay)
        {
            // The relay number and the quote-doubled device name fill the query format.
            string query = string.Format(StringTable.GetString885(), relay, EscapeSqlText(deviceName));
            DataSet dataSet = this.RunQuery(query);
            if (DataRowReader.HasRows(dataSet, false))
            {
                // First column of the first row read as a boolean with fallback false; a rejected
                // result throws instead of returning false.
                return DataRowReader.GetBool(dataSet.Tables[0].Rows[0], 0, false);
            }
            throw new GatewayException(string.Format(StringTable.GetString886(), relay, deviceName));
        }

        public bool IsRelayActiveAlt(string deviceName, short relay)
        {
            // Same shape as IsRelayActive but with a different query and error text.
            string query = string.Format(StringTable.GetString887(), relay, EscapeSqlText(deviceName));
            DataSet dataSet = this.RunQuery(query);
            if (DataRowReader.HasRows(dataSet, false))
            {
                return DataRowReader.GetBool(dataSet.Tables[0].Rows[0], 0, false);
            }
            throw new GatewayException(string.Format(StringTable.GetString888(), relay, deviceName));
        }

        public void ActivateRelayByName(string deviceName, short relay, bool relayOpen, int relayOpenDurationInSeconds = -1)
        {
            this.EnsureConnected();
            // The address lookup runs before the lock and throws when the device name is unknown.
            int address = this.GetDeviceAddress(deviceName);
            lock (this.syncRoot)
            {
                // Negative durations pass through unchanged, so -1 stays -1; other values are
                // seconds converted to milliseconds, so 3 becomes 3000.
                IoBoardRelaySetting item = new IoBoardRelaySetting
                {
                    RelayIndex = relay,
                    RelayOpenDuration = relayOpenDurationInSeconds < 0 ? relayOpenDurationInSeconds : relayOpenDurationInSeconds * 1000,
                    RelaySetting = relayOpen ? RelayActiveState : RelayInactiveState
                };
                if (!this.oemClient.ActivateIoBoardRelays(address, new IoBoardRelaySetting[]
                {
                    item
                }))
                {
                    // The exception carries only the client's last error message.
                    throw new GatewayException(this.LastErrorMessage);
                }
            }
        }

        private int GetDeviceAddress(string deviceDescription)
        {
            // Starts at -1 so that both a missing row and a negative stored address end in the
            // exception below.
            int result = -1;
            string query = string.Format(StringTable.GetString889(), EscapeSqlText(deviceDescription));
            DataSet dataSet = this.RunQuery(query);
            if (DataRowReader.HasRows(dataSet, false))
            {
                result = DataRowReader.GetInt(dataSet.Tables[0].Rows[0], 0, -1);
            }
            if (result >= 0)
            {
                return result;
            }
            throw new GatewayException(string.Format(StringTable.GetString890(), deviceDescription));
        }

        public IIndividualReaderAreas GetUserReaderAreas(int cardHolderID)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Returned as the client gives it, possibly null, and without checking
                // advancedPermissions.
                return this.oemClient.ViewUserIndividualAccessAdvancedPermissions(cardHolderID);
            }
        }

        public DataSet GetUserReaderAreasDataSet(int userId)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Checked inside the lock; without advanced permissions this always throws before
                // contacting the server.
                if (!this.advancedPermissions)
                {
                    throw new GatewayException(StringTable.GetString891());
                }
                IIndividualReaderAreas areas = this.oemClient.ViewUserIndividualAccessAdvancedPermissions(userId);
                if (areas == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString892(), userId) + StringTable.GetString893() + this.LastErrorMessage + StringTable.GetString349());
                }
                return areas.IndividualReaderAreasDataSource;
            }
        }

        public IAccessLevels GetUserAccessLevels(int userId)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Returned as the client gives it, possibly null.
                return this.oemClient.ViewUserAccessLevelsAdvancedPermissions(userId);
            }
        }

        public IAccessLevels GetAccessLevels()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.ViewAccessLevels();
            }
        }

        public IIndividualReaderAreas GetAccessLevelAreas(int iAccessLevelId)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // This overload with an id is stored as IIndividualReaderAreas, holding the areas
                // of that access level.
                return this.oemClient.ViewAccessLevels(iAccessLevelId);
            }
        }

        public IAccessLevelDetails GetAccessLevelDetail(int iAccessLevelId)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.ViewAccessLevelDetail(iAccessLevelId);
            }
        }

        public DataSet QueryByIds(IEnumerable<int> cardHolderIDs)
        {
            SqlBuilder builder = new SqlBuilder(StringTable.GetString894());
            // The ids are joined by SqlBuilder.JoinIds into a single where condition.
            builder.AddWhere(string.Format(StringTable.GetString895(), SqlBuilder.JoinIds(cardHolderIDs)));
            DataSet dataSet = this.RunQuery(builder.ToString());
            // Throws only when the result is null or has no tables; no matching rows gives an
            // empty table.
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString896());
            }
            return dataSet;
        }

        public DataSet GetAccessLevelsDataSet()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                IAccessLevels accessLevels = this.oemClient.ViewAccessLevels();
                if (accessLevels == null)
                {
                    // A null result from the client becomes an exception carrying the last error
                    // message.
                    throw new GatewayException(StringTable.GetString897() + this.LastErrorMessage + StringTable.GetString188());
                }
                return accessLevels.AccessLevelsDataSource;
            }
        }

        public string GetAccessLevelName(int iAccessLevelId)
        {
            string query = string.Format(StringTable.GetString898(), iAccessLevelId);
            DataSet dataSet = this.RunQuery(query);
            // A missing row throws naming the id; otherwise the first column is cast to string.
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                throw new GatewayException(string.Format(StringTable.GetString899(), iAccessLevelId));
            }
            return (string)dataSet.Tables[0].Rows[0][0];
        }

        public int GetAccessLevelIdByName(string iAccessName)
        {
            // The name is passed through SqlBuilder.Escape before being placed in the query.
            string query = string.Format(StringTable.GetString900(), SqlBuilder.Escape(iAccessName));
            DataSet dataSet = this.RunQuery(query);
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                throw new GatewayException(string.Format(StringTable.GetString901(), iAccessName));
            }
            // First column of the first row, cast to int.
            return (int)dataSet.Tables[0].Rows[0][0];
        }

        public DataSet GetAccessLevelDetailDataSet(int iAccessLevelId)
        {
            IAccessLevelDetails accessLevelDetail = this.GetAccessLevelDetail(iAccessLevelId);
            // Null when the client returns no detail object, rather than throwing.
            if (accessLevelDetail != null)
            {
                return accessLevelDetail.AccessLevelDetailsDataSource;
            }
            return null;
        }

        private AccessLevelDetailSet BuildAccessLevelDetailSet(AccessLevelDetailItem[] iDetailsOfAllAreasToAdd)
        {
            AccessLevelDetailSet detailSet = new AccessLevelDetailSet();
            foreach (AccessLevelDetailItem item in iDetailsOfAllAreasToAdd)
            {
                // One row per item with its area id and timezone id; the other columns get null or
                // -1.
                detailSet.AccessLevelDetail.AddAccessLevelDetailRow(null, item.GetAreaId(), null, item.GetTimezoneId(), null, -1, -1, -1);
            }
            return detailSet;
        }

        public bool AddAccessLevel(string iAccessName, AccessLevelDetailItem[] iDetailsOfAllAreasToAdd)
        {
            this.EnsureConnected();
            // Built before the lock since it needs no server call.
            AccessLevelDetailSet detailSet = this.BuildAccessLevelDetailSet(iDetailsOfAllAreasToAdd);
            lock (this.syncRoot)
            {
                return this.oemClient.AddAccessLevel(iAccessName, detailSet);
            }
        }

        public bool UpdateAccessLevel(int iLocalAccessLevelID, string iAccessName, AccessLevelDetailItem[] iDetailsOfAllAreasToAdd)
        {
            this.EnsureConnected();
            AccessLevelDetailSet detailSet;
            // A non-empty array replaces the level's areas with the given ones; an empty array
            // means the current areas are reloaded from the server and sent back instead.
            if (iDetailsOfAllAreasToAdd.Length != 0)
            {
                detailSet = this.BuildAccessLevelDetailSet(iDetailsOfAllAreasToAdd);
            }
            else
            {
                lock (this.syncRoot)
                {
                    IAccessLevelDetails accessLevelDetail = this.oemClient.ViewAccessLevelDetail(iLocalAccessLevelID);
                    if (accessLevelDetail == null)
                    {
                        throw new GatewayException(string.Format(StringTable.GetString902(), iLocalAccessLevelID) + StringTable.GetString903() + this.LastErrorMessage + StringTable.GetString349());
                    }
                    detailSet = accessLevelDetail.AccessLevelDetailsDataSource;
                }
                foreach (DataRow dataRow in detailSet.Tables[0].Rows)
                {
                    // Every reloaded row has one named column set to 0 before the set is sent
                    // back.
                    dataRow[StringTable.GetString904()] = 0;
                }
            }
            // A blank or whitespace name sends null in its place, so only the detail rows are
            // passed with a name.
            if (iAccessName.Trim().Length > 0)
            {
                lock (this.syncRoot)
                {
                    return this.oemClient.UpdateAccessLevel(iLocalAccessLevelID, iAccessName, detailSet);
                }
            }
            lock (this.syncRoot)
            {
                return this.oemClient.UpdateAccessLevel(iLocalAccessLevelID, null, detailSet);
            }
        }

        public bool DeleteAccessLevel(int iAccessLevelId)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.DeleteAccessLevel(iAccessLevelId);
            }
        }

        public string GetUserSummary(int iUserId)
        {
            this.EnsureConnected();
            string query = string.Format(StringTable.GetString905(), iUserId);
            DataSet dataSet = null;
            lock (this.syncRoot)
            {
                // The query filters by user id and is passed to ViewUserRecords as its where text.
                IUsers users = this.oemClient.ViewUserRecords(query);
                if (users == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString906(), iUserId) + StringTable.GetString903() + this.LastErrorMessage + StringTable.GetString349());
                }
                dataSet = users.UsersDataSource;
            }
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Returns formatted text with the id and the number of matching rows, or the fixed
                // fallback string when none match.
                return string.Format(StringTable.GetString907(), iUserId, dataSet.Tables[0].Rows.Count);
            }
            return StringTable.GetString68();
        }

        public bool VerifyOperatorCredentials(string operatorLogin, string operatorPasswordToCheck)
        {
            // Compares with what Connect stored instead of authenticating again: the login must
            // equal the server's name for the operator id used at Connect and the truncated
            // password must equal the stored one.
            try
            {
                this.EnsureConnected();
                operatorPasswordToCheck = this.TruncatePassword(operatorPasswordToCheck);
                IOperators operators = null;
                lock (this.syncRoot)
                {
                    operators = this.oemClient.GetListOfOperators();
                }
                // A missing operator id makes the dictionary indexer throw KeyNotFoundException,
                // which the empty catch turns into false, as does not being connected.
                if (operators != null && operators.UsersDictionary()[this.operatorId] == operatorLogin && this.operatorPassword == operatorPasswordToCheck)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public bool RequiresLegacyProtocol()
        {
            // Only one controller type is checked; for all others the method returns false without
            // asking the server version.
            if (this.DetectControllerType().Equals(StringTable.GetString565()))
            {
                int[] array = this.GetServerVersionParts();
                // True below 6.2.8928: 6.1.9999 and 6.2.8927 give true, while 6.2.8928 and 6.3.0
                // give false.
                return array[0] < 6 || (array[0] == 6 && array[1] < 2) || (array[0] == 6 && array[1] == 2 && array[2] < 8928);
            }
            return false;
        }

        public static int GetMaxFieldLength(string fieldName)
        {
            // Names are compared in lower case; null is replaced by a fixed string before
            // comparing.
            string name = fieldName != null ? fieldName.ToLower() : StringTable.GetString68();
            if (name == StringTable.GetString908() || name == StringTable.GetString909())
            {
                // Two names allow 30 characters, one allows 10, and two allow 100; every other
                // name, including unknown ones, allows 50.
                return 30;
            }
            if (name == StringTable.GetString910())
            {
                return 10;
            }
            // These two names are the keys MapCustomFieldValues puts in slots 1 and 2, which
            // GetUserFieldArray fills from Field1_100 and Field2_100.
            if (name == StringTable.GetString911() || name == StringTable.GetString912())
            {
                return 100;
            }
            return 50;
        }

        private static void AddPair(List<NameValuePair> list, string name, string value)
        {
            NameValuePair pair = new NameValuePair();
            pair.SetName(name);
            pair.SetValue(value);
            list.Add(pair);
        }

        private void AddVersionedSystemInfoRows(List<NameValuePair> list, bool bWithIO = false)
        {
            // Header rows come first: four always, plus an IO row when bWithIO is set, which
            // GetSystemInfoRows relies on when it computes its offset.
            AddPair(list, StringTable.GetString913(), StringTable.GetString914());
            AddPair(list, StringTable.GetString915(), StringTable.GetString916());
            AddPair(list, StringTable.GetString917(), StringTable.GetString918());
            AddPair(list, StringTable.GetString919(), StringTable.GetString920());
            if (bWithIO)
            {
                AddPair(list, StringTable.GetString921(), StringTable.GetString922());
            }
            // The next fifteen rows name the same fields in every band but take their value labels
            // from the server version band; each band returns early.
            int[] version = this.GetServerVersionParts();
            // First band, servers older than 6.2.8928, for example 6.1.0 or 6.2.8927.
            if (version[0] < 6 || (version[0] == 6 && version[1] < 2) || (version[0] == 6 && version[1] == 2 && version[2] < 8928))
            {
                AddPair(list, StringTable.GetString923(), StringTable.GetString923());
                AddPair(list, StringTable.GetString924(), StringTable.GetString925());
                AddPair(list, StringTable.GetString926(), StringTable.GetString927());
                AddPair(list, StringTable.GetString928(), StringTable.GetString929());
                AddPair(list, StringTable.GetString930(), StringTable.GetString931());
                AddPair(list, StringTable.GetString932(), StringTable.GetString933());
                AddPair(list, StringTable.GetString934(), StringTable.GetString935());
                AddPair(list, StringTable.GetString936(), StringTable.GetString937());
                AddPair(list, StringTable.GetString938(), StringTable.GetString939());
                AddPair(list, StringTable.GetString940(), StringTable.GetString941());
                AddPair(list, StringTable.GetString942(), StringTable.GetString943());
                AddPair(list, StringTable.GetString944(), StringTable.GetString945());
                AddPair(list, StringTable.GetString946(), StringTable.GetString947());
                AddPair(list, StringTable.GetString948(), StringTable.GetString949());
                AddPair(list, StringTable.GetString950(), StringTable.GetString951());
                return;
            }
            // Second band, exactly 6.2.8928.
            if (version[0] == 6 && version[1] == 2 && version[2] == 8928)
            {
                AddPair(list, StringTable.GetString923(), StringTable.GetString952());
                AddPair(list, StringTable.GetString924(), StringTable.GetString953());
                AddPair(list, StringTable.GetString926(), StringTable.GetString954());
                AddPair(list, StringTable.GetString928(), StringTable.GetString933());
                AddPair(list, StringTable.GetString930(), StringTable.GetString929());
                AddPair(list, StringTable.GetString932(), StringTable.GetString931());
                AddPair(list, StringTable.GetString934(), StringTable.GetString935());
                AddPair(list, StringTable.GetString936(), StringTable.GetString955());
                AddPair(list, StringTable.GetString938(), StringTable.GetString941());
                AddPair(list, StringTable.GetString940(), StringTable.GetString956());
                AddPair(list, StringTable.GetString942(), StringTable.GetString943());
                AddPair(list, StringTable.GetString944(), StringTable.GetString957());
                AddPair(list, StringTable.GetString946(), StringTable.GetString958());
                AddPair(list, StringTable.GetString948(), StringTable.GetString949());
                AddPair(list, StringTable.GetString950(), StringTable.GetString951());
                return;
            }
            // Third band: 6.2 builds above 8928, any 6.3 or 6.4, and 6.5 builds below 9717; for
            // example 6.4.0 and 6.5.9716 land here.
            if ((version[0] == 6 && version[1] == 2 && version[2] > 8928) || (version[0] == 6 && version[1] > 2 && version[1] < 5) || (version[0] == 6 && version[1] == 5 && version[2] < 9717))
            {
                AddPair(list, StringTable.GetString923(), StringTable.GetString952());
                AddPair(list, StringTable.GetString924(), StringTable.GetString953());
                AddPair(list, StringTable.GetString926(), StringTable.GetString954());
                AddPair(list, StringTable.GetString928(), StringTable.GetString933());
                AddPair(list, StringTable.GetString930(), StringTable.GetString929());
                AddPair(list, StringTable.GetString932(), StringTable.GetString931());
                AddPair(list, StringTable.GetString934(), StringTable.GetString935());
                AddPair(list, StringTable.GetString936(), StringTable.GetString955());
                AddPair(list, StringTable.GetString938(), StringTable.GetString941());
                AddPair(list, StringTable.GetString940(), StringTable.GetString958());
                AddPair(list, StringTable.GetString942(), StringTable.GetString957());
                AddPair(list, StringTable.GetString944(), StringTable.GetString959());
                AddPair(list, StringTable.GetString946(), StringTable.GetString951());
                AddPair(list, StringTable.GetString948(), StringTable.GetString949());
                AddPair(list, StringTable.GetString950(), StringTable.GetString943());
                return;
            }
            // Last band: 6.5.9717 and later, any 6.6 or later, and any major version above 6.
            AddPair(list, StringTable.GetString923(), StringTable.GetString952());
            AddPair(list, StringTable.GetString924(), StringTable.GetString953());
            AddPair(list, StringTable.GetString926(), StringTable.GetString954());
            AddPair(list, StringTable.GetString928(), StringTable.GetString929());
            AddPair(list, StringTable.GetString930(), StringTable.GetString931());
            AddPair(list, StringTable.GetString932(), StringTable.GetString933());
            AddPair(list, StringTable.GetString934(), StringTable.GetString935());
            AddPair(list, StringTable.GetString936(), StringTable.GetString960());
            AddPair(list, StringTable.GetString938(), StringTable.GetString955());
            AddPair(list, StringTable.GetString940(), StringTable.GetString961());
            AddPair(list, StringTable.GetString942(), StringTable.GetString958());
            AddPair(list, StringTable.GetString944(), StringTable.GetString957());
            AddPair(list, StringTable.GetString946(), StringTable.GetString951());
            AddPair(list, StringTable.GetString948(), StringTable.GetString949());
            AddPair(list, StringTable.GetString950(), StringTable.GetString943());
        }

        public List<NameValuePair> GetSystemInfoRows(bool bWithIO = false, bool bWithUserPermissionTypes = false)
        {
            string deviceType;
            // The controller type is mapped to a device-type key that then picks one of four row
            // layouts; every layout has the same number of rows.
            string text = this.DetectControllerType();
            if (text == StringTable.GetString565())
            {
                deviceType = StringTable.GetString589();
            }
            else if (text == StringTable.GetString572())
            {
                deviceType = StringTable.GetString592();
            }
            else if (text == StringTable.GetString570())
            {
                deviceType = StringTable.GetString591();
            }
            else
            {
                deviceType = StringTable.GetString962();
            }
            List<NameValuePair> list = new List<NameValuePair>();
            // This type delegates to the versioned layout; the other layouts are fixed lists of
            // twenty rows with IO, nineteen without.
            if (deviceType == StringTable.GetString589())
            {
                this.AddVersionedSystemInfoRows(list, bWithIO);
            }
            else if (deviceType == StringTable.GetString591())
            {
                AddPair(list, StringTable.GetString913(), StringTable.GetString963());
                AddPair(list, StringTable.GetString915(), StringTable.GetString964());
                AddPair(list, StringTable.GetString917(), StringTable.GetString965());
                if (bWithIO)
                {
                    AddPair(list, StringTable.GetString921(), StringTable.GetString686());
                }
                AddPair(list, StringTable.GetString919(), StringTable.GetString966());
                AddPair(list, StringTable.GetString923(), StringTable.GetString923());
                AddPair(list, StringTable.GetString924(), StringTable.GetString967());
                AddPair(list, StringTable.GetString926(), StringTable.GetString968());
                AddPair(list, StringTable.GetString928(), StringTable.GetString969());
                AddPair(list, StringTable.GetString930(), StringTable.GetString970());
                AddPair(list, StringTable.GetString932(), StringTable.GetString971());
                AddPair(list, StringTable.GetString934(), StringTable.GetString972());
                AddPair(list, StringTable.GetString936(), StringTable.GetString973());
                AddPair(list, StringTable.GetString938(), StringTable.GetString974());
                AddPair(list, StringTable.GetString940(), StringTable.GetString941());
                AddPair(list, StringTable.GetString942(), StringTable.GetString975());
                AddPair(list, StringTable.GetString944(), StringTable.GetString976());
                AddPair(list, StringTable.GetString946(), StringTable.GetString977());
                AddPair(list, StringTable.GetString948(), StringTable.GetString978());
                AddPair(list, StringTable.GetString950(), StringTable.GetString979());
            }
            else if (deviceType == StringTable.GetString592())
            {
                AddPair(list, StringTable.GetString913(), StringTable.GetString980());
                AddPair(list, StringTable.GetString915(), StringTable.GetString981());
                AddPair(list, StringTable.GetString917(), StringTable.GetString982());
                if (bWithIO)
                {
                    AddPair(list, StringTable.GetString921(), StringTable.GetString983());
                }
                AddPair(list, StringTable.GetString919(), StringTable.GetString984());
                AddPair(list, StringTable.GetString923(), StringTable.GetString923());
                AddPair(list, StringTable.GetString924(), StringTable.GetString967());
                AddPair(list, StringTable.GetString926(), StringTable.GetString968());
                AddPair(list, StringTable.GetString928(), StringTable.GetString985());
                AddPair(list, StringTable.GetString930(), StringTable.GetString986());
                AddPair(list, StringTable.GetString932(), StringTable.GetString987());
                AddPair(list, StringTable.GetString934(), StringTable.GetString988());
                AddPair(list, StringTable.GetString936(), StringTable.GetString989());
                AddPair(list, StringTable.GetString938(), StringTable.GetString990());
                AddPair(list, StringTable.GetString940(), StringTable.GetString991());
                AddPair(list, StringTable.GetString942(), StringTable.GetString992());
                AddPair(list, StringTable.GetString944(), StringTable.GetString993());
                AddPair(list, StringTable.GetString946(), StringTable.GetString994());
                AddPair(list, StringTable.GetString948(), StringTable.GetString995());
                AddPair(list, StringTable.GetString950(), StringTable.GetString996());
            }
            else
            {
                AddPair(list, StringTable.GetString913(), StringTable.GetString997());
                AddPair(list, StringTable.GetString915(), StringTable.GetString998());
                AddPair(list, StringTable.GetString917(), StringTable.GetString917());
                if (bWithIO)
                {
                    AddPair(list, StringTable.GetString921(), StringTable.GetString999());
                }
                AddPair(list, StringTable.GetString919(), StringTable.GetString919());
                AddPair(list, StringTable.GetString923(), StringTable.GetString923());
                AddPair(list, StringTable.GetString924(), StringTable.GetString1000());
                AddPair(list, StringTable.GetString926(), StringTable.GetString1001());
                AddPair(list, StringTable.GetString928(), StringTable.GetString1002());
                AddPair(list, StringTable.GetString930(), StringTable.GetString61());
                AddPair(list, StringTable.GetString932(), StringTable.GetString1003());
                AddPair(list, StringTable.GetString934(), StringTable.GetString1004());
                AddPair(list, StringTable.GetString936(), StringTable.GetString1005());
                AddPair(list, StringTable.GetString938(), StringTable.GetString1006());
                AddPair(list, StringTable.GetString940(), StringTable.GetString961());
                AddPair(list, StringTable.GetString942(), StringTable.GetString992());
                AddPair(list, StringTable.GetString944(), StringTable.GetString1007());
                AddPair(list, StringTable.GetString946(), StringTable.GetString1008());
                AddPair(list, StringTable.GetString948(), StringTable.GetString1009());
                AddPair(list, StringTable.GetString950(), StringTable.GetString1010());
            }
            // Values from this query then overwrite the value of the custom-field rows.
            string query = StringTable.GetString1011();
            DataSet dataSet = this.RunQuery(query);
            // Only indexes 1 to 14 are applied; offset is the count of header rows, 4 or 5, so
            // index n lands on the row for custom field n.
            int maxIndex = 14;
            int offset = bWithIO ? 5 : 4;
            if (DataRowReader.HasRows(dataSet, true))
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    int index = DataRowReader.GetInt(dataRow, 0, 0);
                    if (index > 0 && index <= maxIndex)
                    {
                        // Without IO, index 1 writes list[5], the row after the fixed one at
                        // list[4]; with IO the same index writes list[6]; indexes such as 0 or 15
                        // are ignored.
                        list[index + offset].SetValue(DataRowReader.GetString(dataRow, 1, StringTable.GetString68()));
                    }
                }
                // list[17] without IO and list[18] with IO are both the row for custom field 13,
                // because 17 - 4 and 18 - 5 are 13.
                NameValuePair item = bWithIO ? list[18] : list[17];
                if (!bWithUserPermissionTypes)
                {
                    // That row is dropped unless the caller asked for user permission types; when
                    // the query returned no rows the row is kept.
                    list.Remove(item);
                }
            }
            return list;
        }

        public bool OpenDoor(int iDoorIndex)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.OpenDoor(iDoorIndex);
            }
        }

        public bool CloseDoor(int iDoorIndex)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.CloseDoor(iDoorIndex);
            }
        }

        public bool ControlDoor(int iDoorIndex, int iControlType, int iControlFlags, int iDuration, int iDoorModeOnClose = 0)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Arguments are narrowed to byte and uint, so callers must keep control type,
                // flags and door mode within 0 to 255 and the duration non-negative.
                return this.oemClient.ControlDoorEx(iDoorIndex, (byte)iControlType, (byte)iControlFlags, (uint)iDuration, (byte)iDoorModeOnClose);
            }
        }

        public void ControlDoorSimple(int doorIndex, byte modeOnClose, bool addEventRecords)
        {
            // Control type and flags are 0; the open duration comes from the door's own record
            // inside ControlDoorAndLog.
            this.ControlDoorAndLog(doorIndex, 0, 0, modeOnClose, addEventRecords);
        }

        public bool IsDoorOpen(int doorIndex)
        {
            string query = string.Format(StringTable.GetString1012(), doorIndex);
            DataSet dataSet = this.RunQuery(query);
            // False both when no row is found and when the first column reads as false.
            return DataRowReader.HasRows(dataSet, false) && DataRowReader.GetBool(dataSet.Tables[0].Rows[0], 0, false);
        }

        public DoorStatus GetDoorStatus(int doorIndex)
        {
            this.EnsureConnected();
            IDoors doors;
            lock (this.syncRoot)
            {
                // Only the ViewDoors call is locked; the result is read after the lock is
                // released.
                doors = this.oemClient.ViewDoors(doorIndex);
            }
            // Uses the first door entry returned for the index; null means no door entry was
            // found.
            if (doors != null && doors.DoorsList().Count > 0)
            {
                return new DoorStatus(doorIndex, doors.DoorsList()[0].StatusFlag);
            }
            return null;
        }

        public int GetDoorStatusFlag(int doorIndex)
        {
            this.EnsureConnected();
            IDoors doors;
            lock (this.syncRoot)
            {
                doors = this.oemClient.ViewDoors(doorIndex);
            }
            if (doors != null && doors.DoorsList().Count > 0)
            {
                return doors.DoorsList()[0].StatusFlag;
            }
            // -1 marks that no door entry was found.
            return -1;
        }

        public List<DoorStatus> GetAllDoorStatuses()
        {
            this.EnsureConnected();
            IDoors doors;
            lock (this.syncRoot)
            {
                doors = this.oemClient.ViewDoors();
            }
            List<DoorStatus> list = new List<DoorStatus>();
            // A null result from the client is not reported; the caller simply gets an empty list.
            if (doors != null)
            {
                foreach (IDoorView current in doors.DoorsList())
                {
                    list.Add(new DoorStatus(current.Address, current.StatusFlag));
                }
            }
            return list;
        }

        public DataSet GetDoorsDataSet(int cardReaderIndex)
        {
            this.EnsureConnected();
            // A negative index asks for all doors; GetAllDoorsDataSet passes -1 for that.
            if (cardReaderIndex < 0)
            {
                lock (this.syncRoot)
                {
                    IDoors doors = this.oemClient.ViewDoors();
                    if (doors == null)
                    {
                        throw new GatewayException(StringTable.GetString1013() + this.LastErrorMessage + StringTable.GetString349());
                    }
                    return doors.DoorsDataSource;
                }
            }
            lock (this.syncRoot)
            {
                IDoors doors = this.oemClient.ViewDoors(cardReaderIndex);
                if (doors == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString1014(), cardReaderIndex) + StringTable.GetString903() + this.LastErrorMessage + StringTable.GetString349());
                }
                return doors.DoorsDataSource;
            }
        }

        public DataSet GetAllDoorsDataSet()
        {
            return this.GetDoorsDataSet(-1);
        }

        public void ControlDoorAndLog(int cardReaderIndex, int iControlType, int iControlFlags, int iDoorModeOnClose, bool bAddEventRecords)
        {
            this.EnsureConnected();
            // The door's record is loaded first because its stored duration is needed for the
            // command.
            DataSet dataSet = this.GetDoorsDataSet(cardReaderIndex);
            if (dataSet == null || dataSet.Tables.Count <= 0 || dataSet.Tables[0].Rows.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1015());
            }
            // One named column of the first returned row gives the open duration passed to
            // ControlDoorEx.
            int duration = (int)dataSet.Tables[0].Rows[0][StringTable.GetString1016()];
            lock (this.syncRoot)
            {
                if (!this.oemClient.ControlDoorEx(cardReaderIndex, (byte)iControlType, (byte)iControlFlags, (uint)duration, (byte)iDoorModeOnClose))
                {
                    throw new GatewayException(StringTable.GetString1017() + cardReaderIndex.ToString());
                }
            }
            // The event record is written only after the door command succeeded, and its success
            // value is not checked.
            if (bAddEventRecords)
            {
                if (iControlFlags > 0)
                {
                    this.AddDoorEvent(cardReaderIndex, ControlWithFlagsEventType);
                    return;
                }
                this.AddDoorEvent(cardReaderIndex, ControlWithoutFlagsEventType);
            }
        }

        public void FlashDenied(int cardReaderIndex, int flashCount)
        {
            // Only one or two flashes are accepted; any other count returns quietly without
            // contacting the server or checking the connection.
            if (flashCount != 1 && flashCount != 2)
            {
                return;
            }
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                if (!this.oemClient.FlashAccessDenied(cardReaderIndex, flashCount))
                {
                    throw new GatewayException(string.Format(StringTable.GetString1018(), cardReaderIndex, flashCount, this.LastErrorMessage));
                }
            }
        }

        public void FlashPermitted(int cardReaderIndex, int flashCount)
        {
            // Same one-or-two rule as FlashDenied; other counts return quietly.
            if (flashCount != 1 && flashCount != 2)
            {
                return;
            }
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                if (!this.oemClient.FlashAccessPermitted(cardReaderIndex, flashCount))
                {
                    throw new GatewayException(string.Format(StringTable.GetString1019(), cardReaderIndex, flashCount, this.LastErrorMessage));
                }
            }
        }

        public DataSet GetEventLog(DateTime iLogFromDateInclusive, DateTime iLogToDateInclusive, int[] iEventTypeInclusionFilters, int[] iEventTypeExclusionFilters)
        {
            SqlBuilder builder = new SqlBuilder(StringTable.GetString1020());
            // DateTime.MinValue on either date leaves that side unbounded; given dates are
            // formatted by SqlBuilder.FormatDate and escaped.
            if (iLogFromDateInclusive != DateTime.MinValue)
            {
                builder.AddWhere(string.Format(StringTable.GetString1021(), SqlBuilder.Escape(SqlBuilder.FormatDate(iLogFromDateInclusive))));
            }
            if (iLogToDateInclusive != DateTime.MinValue)
            {
                builder.AddWhere(string.Format(StringTable.GetString1022(), SqlBuilder.Escape(SqlBuilder.FormatDate(iLogToDateInclusive))));
            }
            // Empty filter arrays add no condition; non-empty ones are joined by
            // SqlBuilder.JoinIds into inclusion or exclusion conditions.
            if (iEventTypeInclusionFilters.Length != 0)
            {
                builder.AddWhere(string.Format(StringTable.GetString1023(), SqlBuilder.JoinIds(iEventTypeInclusionFilters)));
            }
            if (iEventTypeExclusionFilters.Length != 0)
            {
                builder.AddWhere(string.Format(StringTable.GetString1024(), SqlBuilder.JoinIds(iEventTypeExclusionFilters)));
            }
            // Sorted by the same fixed column that ViewEvents uses.
            builder.OrderBy(StringTable.GetString1025());
            DataSet dataSet = this.RunQuery(builder.ToString());
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1026());
            }
            return dataSet;
        }

        public bool AddEventRecord(Net2EventTypes EventTypeID, Net2EventSubTypes EventSubTypeID, int DeviceAddress, short SubIndex, string EventExtraDetails, int UserID, string CardSerialNumber, int RequestTimeout, int OpenTime, int DoorModeOnClose, int CurrentStatus)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.AddEventRecord(EventTypeID, EventSubTypeID, DeviceAddress, SubIndex, EventExtraDetails, UserID, CardSerialNumber, RequestTimeout, OpenTime, DoorModeOnClose, CurrentStatus);
            }
        }

        public bool AddEventRecordRaw(int iEventTypeID, int iEventSubTypeID, int iDeviceAddress, short iSubIndex, string iEventExtraDetails, int iUserID, string iCardSerialNumber, int iRequestTimeout, int iOpenTime, int iDoorModeOnClose, int iCurrentStatus)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // The integers are cast to the enum types without range checks, so any value
                // reaches the server.
                return this.oemClient.AddEventRecord((Net2EventTypes)iEventTypeID, (Net2EventSubTypes)iEventSubTypeID, iDeviceAddress, iSubIndex, iEventExtraDetails, iUserID, iCardSerialNumber, iRequestTimeout, iOpenTime, iDoorModeOnClose, iCurrentStatus);
            }
        }

        private bool AddDoorEvent(int iCardReaderIndex, Net2EventTypes iEventType)
        {
            // The reader index is used as the device address, with sub index 0, no extra details,
            // user or card, and zeros for the remaining values.
            return this.AddEventRecord(iEventType, DefaultEventSubType, iCardReaderIndex, 0, null, 0, null, 0, 0, 0, 0);
        }

        public void AddClockRecord(int UserID, bool IsClockIn)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Exactly one record is written: clock-in when IsClockIn is true, clock-out
                // otherwise.
                if (IsClockIn)
                {
                    this.oemClient.AddClockInRecord(UserID);
                    return;
                }
                this.oemClient.AddClockOutRecord(UserID);
            }
        }

        public List<Net2LogRecord> GetLogRecordsForDay(DateTime Date, bool LogTimeInsteadOfDateTime = false)
        {
            // The date is placed in the query through the string-table format.
            string query = string.Format(StringTable.GetString1027(), Date);
            return this.ReadLogRecords(query, LogTimeInsteadOfDateTime);
        }

        public List<Net2LogRecord> GetLogRecordsForRange(DateTime Date1, DateTime Date2, bool LogTimeInsteadOfDateTime = false)
        {
            // Both dates go through the same format; Date1 fills the first placeholder and Date2
            // the second.
            string query = string.Format(StringTable.GetString1028(), Date1, Date2);
            return this.ReadLogRecords(query, LogTimeInsteadOfDateTime);
        }

        public List<Net2LogRecord> GetLogRecordsForUser(int iUserId, bool LogTimeInsteadOfDateTime = false)
        {
            string query = string.Format(StringTable.GetString1029(), iUserId);
            return this.ReadLogRecords(query, LogTimeInsteadOfDateTime);
        }

        private List<Net2LogRecord> ReadLogRecords(string query, bool LogTimeInsteadOfDateTime)
        {
            List<Net2LogRecord> list = new List<Net2LogRecord>();
            DataSet dataSet = this.RunQuery(query);
            // When HasRows rejects the result an exception is thrown instead of an empty list
            // being returned.
            if (!DataRowReader.HasRows(dataSet, true))
            {
                throw new GatewayException(string.Format(StringTable.GetString1030()));
            }
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                Net2LogRecord item = new Net2LogRecord
                {
                    EventID = DataRowReader.GetInt(dataRow, 0, -1),
                    EventTime = DataRowReader.GetDateTime(dataRow, 1, LogTimeInsteadOfDateTime),
                    UserID = DataRowReader.GetNullableInt(dataRow, 2),
                    FirstName = DataRowReader.GetText(dataRow, 3),
                    MiddleName = DataRowReader.GetText(dataRow, 4),
                    Surname = DataRowReader.GetText(dataRow, 5),
                    SerialNumber = DataRowReader.GetNullableInt(dataRow, 6),
                    SubAddress = DataRowReader.GetNullableInt(dataRow, 7),
                    PeripheralName = DataRowReader.GetText(dataRow, 8),
                    EventTypeID = DataRowReader.GetNullableInt(dataRow, 9),
                    EventTypeDescription = DataRowReader.GetText(dataRow, 10),
                    EventSubTypeID = DataRowReader.GetNullableInt(dataRow, 11),
                    EventSubTypeDescription = DataRowReader.GetText(dataRow, 12),
                    EventDetails = DataRowReader.GetText(dataRow, 13),
                    CardNumber = DataRowReader.GetNullableInt(dataRow, 14),
                    DeviceDeleted = DataRowReader.GetInt(dataRow, 15, 0)
                };
                list.Add(item);
            }
            return list;
        }

        public Dictionary<int, ITimesheetUsersDetailView> GetTimesheetUsers(int userId)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                ITimesheetUsersDetail timesheetUsersDetail = this.oemClient.ViewTimesheetUsersDetail(userId);
                if (timesheetUsersDetail == null)
                {
                    // A null result from the client becomes an exception carrying the user id and
                    // last error.
                    throw new GatewayException(string.Format(StringTable.GetString1031(), userId) + StringTable.GetString903() + this.LastErrorMessage + StringTable.GetString349());
                }
                return timesheetUsersDetail.TimesheetUsersDetailList();
            }
        }

        public bool SilenceAlarms(int[] iInputIndexes)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // All the given input indexes go to the server in one call.
                return this.oemClient.SilenceAlarm(iInputIndexes);
            }
        }

        public DataSet GetDepartments()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                IDepartments departments = this.oemClient.ViewDepartments();
                if (departments == null)
                {
                    // A null result from the client becomes an exception carrying the last error.
                    throw new GatewayException(StringTable.GetString1032() + this.LastErrorMessage + StringTable.GetString349());
                }
                return departments.DepartmentsDataSource;
            }
        }

        public string GetDepartmentName(int departmentId)
        {
            string query = string.Format(StringTable.GetString1033(), departmentId);
            DataSet dataSet = this.RunQuery(query);
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                // Throws naming the id when no row matches; otherwise the first column is cast to
                // string.
                throw new GatewayException(string.Format(StringTable.GetString1034(), departmentId));
            }
            return (string)dataSet.Tables[0].Rows[0][0];
        }

        public bool AddDepartment(string departmentName)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.AddDepartment(departmentName);
            }
        }

        public string GetDepartmentCode(int departmentId)
        {
            string query = string.Format(StringTable.GetString1035(), departmentId);
            DataSet dataSet = this.RunQuery(query);
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                throw new GatewayException(string.Format(StringTable.GetString1036(), departmentId));
            }
            // Same single-value lookup as GetDepartmentName, through a different query.
            return (string)dataSet.Tables[0].Rows[0][0];
        }

        public bool UpdateDepartment(int departmentId, string departmentName)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.UpdateDepartment(departmentId, departmentName);
            }
        }

        public int GetDepartmentId(string departmentName)
        {
            // The name is quote-doubled before it fills the query.
            string query = string.Format(StringTable.GetString1037(), EscapeSqlText(departmentName));
            DataSet dataSet = this.RunQuery(query);
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                throw new GatewayException(string.Format(StringTable.GetString1038(), departmentName));
            }
            // First column of the first row, cast to int.
            return (int)dataSet.Tables[0].Rows[0][0];
        }

        public bool DeleteDepartment(int departmentId)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.DeleteDepartment(departmentId);
            }
        }

        public bool AddUser(int iLocalUserID, int iLocalAccessLevelID, bool iAntiPassbackUser, bool iAlarmUser, string iFirstName, string iMiddleName, string iSurname, string iTelephone, string iExtension, string iPIN, DateTime iActivationDate, bool iActive, string iFax, DateTime iExpiryDate)
        {
            // Passes null custom fields into AddUserWithFields, which in turn passes a null card
            // serial and no portrait.
            return this.AddUserWithFields(iLocalUserID, iLocalAccessLevelID, iAntiPassbackUser, iAlarmUser, iFirstName, iMiddleName, iSurname, iTelephone, iExtension, iPIN, iActivationDate, iActive, iFax, iExpiryDate, null);
        }

        public bool AddUserWithFields(int iLocalUserID, int iLocalAccessLevelID, bool iAntiPassbackUser, bool iAlarmUser, string iFirstName, string iMiddleName, string iSurname, string iTelephone, string iExtension, string iPIN, DateTime iActivationDate, bool iActive, string iFax, DateTime iExpiryDate, string[] iCustomFields)
        {
            return this.AddUserWithPhoto(iLocalUserID, iLocalAccessLevelID, iAntiPassbackUser, iAlarmUser, iFirstName, iMiddleName, iSurname, iTelephone, iExtension, iPIN, null, iActivationDate, iActive, iFax, iExpiryDate, iCustomFields, null);
        }

        public bool AddUserWithPhoto(int iLocalUserID, int iLocalAccessLevelID, bool iAntiPassbackUser, bool iAlarmUser, string iFirstName, string iMiddleName, string iSurname, string iTelephone, string iExtension, string iPIN, string iCardSerial, DateTime iActivationDate, bool iActive, string iFax, DateTime iExpiryDate, string[] iCustomFields, Image portrait)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // With a portrait a null first name is replaced by an empty string and the
                // overload taking an Image is used; without one the name is passed as given.
                if (portrait != null)
                {
                    if (iFirstName == null)
                    {
                        iFirstName = string.Empty;
                    }
                    // Both branches pass 0 and 0 for the two access-control domain values.
                    return this.oemClient.AddUserRecord(iLocalUserID, iLocalAccessLevelID, iAntiPassbackUser, iAlarmUser, iFirstName, iMiddleName, iSurname, iTelephone, iExtension, iPIN, iCardSerial, iActivationDate, 0, 0, iActive, iFax, iExpiryDate, iCustomFields, portrait);
                }
                return this.oemClient.AddUserRecord(iLocalUserID, iLocalAccessLevelID, iAntiPassbackUser, iAlarmUser, iFirstName, iMiddleName, iSurname, iTelephone, iExtension, iPIN, iCardSerial, iActivationDate, 0, 0, iActive, iFax, iExpiryDate, iCustomFields);
            }
        }

        public string[] GetCustomFieldValues(Net2UserInfo iUserInfo)
        {
            // Delegates to the user object's own conversion.
            return iUserInfo.GetCustomFieldValuesNoZero();
        }

        public static string[] CustomFieldNames
        {
            get
            {
                // Returns the shared static array itself, so callers must not write into it.
                return customFieldNames;
            }
        }

        private static Net2UserInfo ToUserInfo(IUserView iUser)
        {
            Net2UserInfo userInfo = new Net2UserInfo();
            // A null user gives an empty Net2UserInfo instead of an exception.
            if (iUser != null)
            {
                userInfo.AccessLevelId = iUser.AccessLevelId;
                userInfo.AccessLevelName = iUser.AccessLevel;
                userInfo.ActivationDate = iUser.ActivationDate;
                userInfo.Active = iUser.Active;
                userInfo.AlarmUser = iUser.AlarmUser;
                userInfo.AntiPassbackUser = iUser.AntiPassbackUser;
                userInfo.DepartmentId = iUser.DepartmentId;
                userInfo.DepartmentName = iUser.Department;
                userInfo.ExpiryDate = iUser.ExpiryDate;
                userInfo.Extension = iUser.Extension;
                userInfo.Fax = iUser.Fax;
                userInfo.Field10_50 = iUser.Field10_50;
                userInfo.Field11_50 = iUser.Field11_50;
                userInfo.Field12_50 = iUser.Field12_50;
                userInfo.Field13_Memo = iUser.Field13_Memo;
                userInfo.Field14_50 = iUser.Field14_50;
                userInfo.Field1_100 = iUser.Field1_100;
                userInfo.Field2_100 = iUser.Field2_100;
                userInfo.Field3_50 = iUser.Field3_50;
                userInfo.Field4_50 = iUser.Field4_50;
                userInfo.Field5_50 = iUser.Field5_50;
                userInfo.Field6_50 = iUser.Field6_50;
                userInfo.Field7_50 = iUser.Field7_50;
                userInfo.Field8_50 = iUser.Field8_50;
                userInfo.Field9_50 = iUser.Field9_50;
                userInfo.FirstName = iUser.FirstName;
                userInfo.MiddleName = iUser.MiddleName;
                userInfo.PinCode = iUser.PIN;
                userInfo.Surname = iUser.Surname;
                userInfo.Telephone = iUser.Telephone;
                userInfo.UserId = iUser.UserId;
            }
            return userInfo;
        }

        public string[] CreateEmptyFieldValues()
        {
            // Fifteen slots: slot 0 is never filled by MapCustomFieldValues, slots 1 to 14 hold
            // custom fields 1 to 14.
            return new string[]
            {
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null
            };
        }

        public string[] MapCustomFieldValues(List<Tuple<string, string>> DBFieldNames_and_Values)
        {
            string[] array = this.CreateEmptyFieldValues();
            foreach (Tuple<string, string> current in DBFieldNames_and_Values)
            {
                // Names are lower-cased before matching; names that match no slot are ignored, and
                // a later tuple with the same name overwrites an earlier value.
                string key = current.Item1.ToLower();
                if (key == StringTable.GetString911())
                {
                    // The slot order follows field numbers 1 to 14, matching GetUserFieldArray, so
                    // an array built here can be sent wherever those arrays are expected.
                    array[1] = current.Item2;
                }
                else if (key == StringTable.GetString912())
                {
                    array[2] = current.Item2;
                }
                else if (key == StringTable.GetString1043())
                {
                    array[3] = current.Item2;
                }
                else if (key == StringTable.GetString1044())
                {
                    array[4] = current.Item2;
                }
                else if (key == StringTable.GetString1045())
                {
                    array[5] = current.Item2;
                }
                else if (key == StringTable.GetString1046())
                {
                    array[6] = current.Item2;
                }
                else if (key == StringTable.GetString1047())
                {
                    array[7] = current.Item2;
                }
                else if (key == StringTable.GetString1048())
                {
                    array[8] = current.Item2;
                }
                else if (key == StringTable.GetString1049())
                {
                    array[9] = current.Item2;
                }
                else if (key == StringTable.GetString1039())
                {
                    array[10] = current.Item2;
                }
                else if (key == StringTable.GetString1040())
                {
                    array[11] = current.Item2;
                }
                else if (key == StringTable.GetString1041())
                {
                    array[12] = current.Item2;
                }
                else if (key == StringTable.GetString1050())
                {
                    array[13] = current.Item2;
                }
                else if (key == StringTable.GetString1042())
                {
                    array[14] = current.Item2;
                }
            }
            return array;
        }

        private string[] GetUserFieldArray(IUserView iUser)
        {
            // Slot 0 stays null and slots 1 to 14 copy Field1_100 to Field14_50 in order, the same
            // layout CreateEmptyFieldValues and MapCustomFieldValues use.
            return new string[]
            {
                null,
                iUser.Field1_100,
                iUser.Field2_100,
                iUser.Field3_50,
                iUser.Field4_50,
                iUser.Field5_50,
                iUser.Field6_50,
                iUser.Field7_50,
                iUser.Field8_50,
                iUser.Field9_50,
                iUser.Field10_50,
                iUser.Field11_50,
                iUser.Field12_50,
                iUser.Field13_Memo,
                iUser.Field14_50
            };
        }

        public string[] GetUserFieldValues(IUserView iUser)
        {
            return this.GetUserFieldArray(iUser);
        }

        public bool UpdateUserReaderAreas(int iUserId, List<ReaderAreaView> readerAreas)
        {
            // Loads the user without the extra filter; when no single user comes back, nothing is
            // updated and true is returned.
            IUserView userView = this.GetUserView(iUserId, false, false);
            if (userView != null)
            {
                string[] array = this.GetUserFieldArray(userView);
                IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreasDataTable = new IndividualReaderAreasSet.IndividualReaderAreasDataTable();
                foreach (ReaderAreaView current in readerAreas)
                {
                    // Areas with a timezone id of 0 or less are left out, so they are not sent as
                    // individual areas.
                    if (current.TimezoneId > 0)
                    {
                        individualReaderAreasDataTable.AddIndividualReaderAreasRow(current.AreaId, current.ReaderAreaName, current.TimezoneId);
                    }
                }
                AccessLevelsSet.AccessLevelDataTable accessLevels = new AccessLevelsSet.AccessLevelDataTable();
                // First writes the record with access level 0 through the basic overload; this
                // call's result is discarded.
                this.oemClient.UpdateUserRecord(iUserId, 0, userView.DepartmentId, userView.AntiPassbackUser, userView.AlarmUser, userView.FirstName, userView.MiddleName, userView.Surname, userView.Telephone, userView.Extension, userView.PIN, null, userView.ActivationDate, userView.Active, userView.Fax, userView.ExpiryDate, array);
                // Then sends the individual areas with an empty access-level table; only this
                // result is returned.
                return this.oemClient.UpdateUserRecord(iUserId, accessLevels, individualReaderAreasDataTable, userView.DepartmentId, userView.AntiPassbackUser, userView.AlarmUser, userView.FirstName, userView.MiddleName, userView.Surname, userView.Telephone, userView.Extension, userView.PIN, null, userView.ActivationDate, userView.Active, userView.Fax, userView.ExpiryDate, array, false);
            }
            return true;
        }

        public bool UpdateUserInfoAreas(Net2UserInfo user, List<ReaderAreaView> readerAreas)
        {
            this.EnsureConnected();
            // Custom fields come from the user's own values; ActivationDate and ExpiryDate must
            // both be set, since their .Value below throws InvalidOperationException when empty.
            string[] array = this.GetCustomFieldValues(user);
            IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreasDataTable = new IndividualReaderAreasSet.IndividualReaderAreasDataTable();
            foreach (ReaderAreaView current in readerAreas)
            {
                if (current.TimezoneId > 0)
                {
                    individualReaderAreasDataTable.AddIndividualReaderAreasRow(current.AreaId, current.ReaderAreaName, current.TimezoneId);
                }
            }
            AccessLevelsSet.AccessLevelDataTable accessLevels = new AccessLevelsSet.AccessLevelDataTable();
            // Same two-step write as UpdateUserReaderAreas: level 0 first with its result
            // discarded, then the areas with an empty level table.
            this.oemClient.UpdateUserRecord(user.UserId, 0, user.DepartmentId, user.AntiPassbackUser, user.AlarmUser, user.FirstName, user.MiddleName, user.Surname, user.Telephone, user.Extension, user.PinCode, null, user.ActivationDate.Value, user.Active, user.Fax, user.ExpiryDate.Value, array);
            return this.oemClient.UpdateUserRecord(user.UserId, accessLevels, individualReaderAreasDataTable, user.DepartmentId, user.AntiPassbackUser, user.AlarmUser, user.FirstName, user.MiddleName, user.Surname, user.Telephone, user.Extension, user.PinCode, null, user.ActivationDate.Value, user.Active, user.Fax, user.ExpiryDate.Value, array, false);
        }

        public bool UpdateUserInfoAccessLevel(Net2UserInfo user, List<ReaderAreaView> readerAreas)
        {
            this.EnsureConnected();
            string[] array = this.GetCustomFieldValues(user);
            IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreasDataTable = new IndividualReaderAreasSet.IndividualReaderAreasDataTable();
            foreach (ReaderAreaView current in readerAreas)
            {
                if (current.TimezoneId > 0)
                {
                    individualReaderAreasDataTable.AddIndividualReaderAreasRow(current.AreaId, current.ReaderAreaName, current.TimezoneId);
                }
            }
            // Unlike UpdateUserInfoAreas this keeps access levels: BuildAccessLevelsSet copies the
            // user's current advanced levels for ids at or above the threshold, or one row with
            // the given id otherwise, and the update is a single call.
            AccessLevelsSet accessLevelsSet = this.BuildAccessLevelsSet(user.UserId, user.AccessLevelId);
            return this.oemClient.UpdateUserRecord(user.UserId, accessLevelsSet.AccessLevel, individualReaderAreasDataTable, user.DepartmentId, user.AntiPassbackUser, user.AlarmUser, user.FirstName, user.MiddleName, user.Surname, user.Telephone, user.Extension, user.PinCode, null, user.ActivationDate.Value, user.Active, user.Fax, user.ExpiryDate.Value, array, (Image)null, false, false);
        }

        public void CreateUserWithAreas(Net2UserInfo user, List<ReaderAreaView> readerAreas, Image portrait = null)
        {
            string[] array = this.GetCustomFieldValues(user);
            IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreasDataTable = new IndividualReaderAreasSet.IndividualReaderAreasDataTable();
            foreach (ReaderAreaView current in readerAreas)
            {
                // Areas with a timezone id of 0 or less are not sent.
                if (current.TimezoneId > 0)
                {
                    individualReaderAreasDataTable.AddIndividualReaderAreasRow(current.AreaId, current.ReaderAreaName, current.TimezoneId);
                }
            }
            AccessLevelsSet.AccessLevelDataTable accessLevels = new AccessLevelsSet.AccessLevelDataTable();
            // Both dates must be set on the user; the call passes 0 for both access-control domain
            // values and no card serial.
            int newUserId = this.AddNewUserRecord(accessLevels, individualReaderAreasDataTable, user.DepartmentId, user.AntiPassbackUser, user.AlarmUser, user.FirstName, user.MiddleName, user.Surname, user.Telephone, user.Extension, user.PinCode, null, user.ActivationDate.Value, 0, 0, user.Active, user.Fax, user.ExpiryDate.Value, array, false, portrait);
            // Only a positive id counts as success, and it is written back to user.UserId; 0 or a
            // negative id throws with the user's full name and last error.
            if (newUserId > 0)
            {
                user.UserId = newUserId;
                return;
            }
            throw new GatewayException(string.Format(StringTable.GetString1051(), user.GetFullName(true), this.LastErrorMessage));
        }

        public int AddNewUserRecord(AccessLevelsSet.AccessLevelDataTable accessLevels, IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreas, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, int iAccessControlDomainForced, int iAccessControlDomainInterlock, bool active, string fax, DateTime expiryDate, string[] customFields, bool iOverrideExclude, Image portrait = null)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // The overload is chosen by whether a portrait was given; both return the new user
                // id.
                if (portrait == null)
                {
                    return this.oemClient.AddNewAdvancedPermissionsUser(accessLevels, individualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields, iOverrideExclude);
                }
                return this.oemClient.AddNewAdvancedPermissionsUser(accessLevels, individualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields, portrait, iOverrideExclude);
            }
        }

        public bool UpdateUser(Net2UserInfo iUserInfo, List<ReaderAreaView> iReaderAreas, bool alsoApplyAccessLevels = true)
        {
            // No portrait and updatePCAOnly false; alsoApplyAccessLevels is passed through.
            return this.UpdateUserWithPhoto(iUserInfo, null, iReaderAreas, false, alsoApplyAccessLevels);
        }

        public bool UpdateUserWithPhoto(Net2UserInfo iUserInfo, Image imagePortrait, List<ReaderAreaView> iReaderAreas, bool updatePCAOnly = false, bool alsoApplyAccessLevels = true)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Both dates on iUserInfo must be set because of the .Value reads below.
                string[] customFieldValues = iUserInfo.GetCustomFieldValuesNoZero();
                IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreasDataTable = new IndividualReaderAreasSet.IndividualReaderAreasDataTable();
                foreach (ReaderAreaView current in iReaderAreas)
                {
                    if (current.TimezoneId > 0)
                    {
                        individualReaderAreasDataTable.AddIndividualReaderAreasRow(current.AreaId, current.ReaderAreaName, current.TimezoneId);
                    }
                }
                AccessLevelsSet.AccessLevelDataTable accessLevels = new AccessLevelsSet.AccessLevelDataTable();
                // A single update with the given areas, timezone 0 or less dropped, and an empty
                // access-level table.
                bool flag = this.oemClient.UpdateUserRecord(iUserInfo.UserId, accessLevels, individualReaderAreasDataTable, iUserInfo.DepartmentId, iUserInfo.AntiPassbackUser, iUserInfo.AlarmUser, iUserInfo.FirstName, iUserInfo.MiddleName, iUserInfo.Surname, iUserInfo.Telephone, iUserInfo.Extension, iUserInfo.PinCode, null, iUserInfo.ActivationDate.Value, iUserInfo.Active, iUserInfo.Fax, iUserInfo.ExpiryDate.Value, customFieldValues, imagePortrait, updatePCAOnly, false);
                // Here alsoApplyAccessLevels only decides whether a failure is logged; the result
                // is returned either way.
                if (!flag && alsoApplyAccessLevels)
                {
                    log.ErrorFormat(StringTable.GetString1052(), this.GetLastErrorMessage());
                }
                return flag;
            }
        }

        public bool UpdateUserKeepAreas(Net2UserInfo iUserInfo, Image imagePortrait, bool updatePCAOnly = false, bool alsoApplyAccessLevels = false)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                string[] customFieldValues = iUserInfo.GetCustomFieldValuesNoZero();
                // The user's current areas are reloaded so the update sends them back unchanged;
                // null means the reload failed, and the update is skipped.
                List<ReaderAreaView> list = this.LoadReaderAreaViews(iUserInfo.UserId);
                if (list == null)
                {
                    return false;
                }
                IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreasDataTable = new IndividualReaderAreasSet.IndividualReaderAreasDataTable();
                foreach (ReaderAreaView current in list)
                {
                    if (current.TimezoneId > 0)
                    {
                        individualReaderAreasDataTable.AddIndividualReaderAreasRow(current.AreaId, current.ReaderAreaName, current.TimezoneId);
                    }
                }
                AccessLevelsSet.AccessLevelDataTable accessLevels = new AccessLevelsSet.AccessLevelDataTable();
                bool flag = this.oemClient.UpdateUserRecord(iUserInfo.UserId, accessLevels, individualReaderAreasDataTable, iUserInfo.DepartmentId, iUserInfo.AntiPassbackUser, iUserInfo.AlarmUser, iUserInfo.FirstName, iUserInfo.MiddleName, iUserInfo.Surname, iUserInfo.Telephone, iUserInfo.Extension, iUserInfo.PinCode, null, iUserInfo.ActivationDate.Value, iUserInfo.Active, iUserInfo.Fax, iUserInfo.ExpiryDate.Value, customFieldValues, imagePortrait, updatePCAOnly, false);
                // Its default of false means failures are not logged unless the caller asks.
                if (!flag && alsoApplyAccessLevels)
                {
                    log.ErrorFormat(StringTable.GetString1052(), this.GetLastErrorMessage());
                }
                return flag;
            }
        }

        public bool UpdateUserRecord(int iCardHolderId, AccessLevelsSet.AccessLevelDataTable accessLevels, IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreas, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields, bool iOverrideExclude)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // First a basic write with access level 0 and no card serial, whose result is
                // discarded.
                this.oemClient.UpdateUserRecord(iCardHolderId, 0, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, null, activationDate, active, fax, expiryDate, customFields);
                // Then the advanced write with the given tables and card serial; only this result
                // is returned.
                return this.oemClient.UpdateUserRecord(iCardHolderId, accessLevels, individualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, active, fax, expiryDate, customFields, iOverrideExclude);
            }
        }

        public bool UpdateUserRecordWithImage(int iCardHolderId, AccessLevelsSet.AccessLevelDataTable accessLevels, IndividualReaderAreasSet.IndividualReaderAreasDataTable individualReaderAreas, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields, Image portrait, bool iOverrideExclude, bool onlyUpdatePCA)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Same two-step write as UpdateUserRecord, with the portrait and onlyUpdatePCA
                // flag passed in the second call.
                this.oemClient.UpdateUserRecord(iCardHolderId, 0, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, null, activationDate, active, fax, expiryDate, customFields);
                return this.oemClient.UpdateUserRecord(iCardHolderId, accessLevels, individualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, active, fax, expiryDate, customFields, portrait, iOverrideExclude, onlyUpdatePCA);
            }
        }

        public bool UpdateUserWithReaderAreas(int iCardHolderId, IIndividualReaderAreas iAccessLevels, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Same two-step pattern, with the second call taking an IIndividualReaderAreas
                // instead of data tables.
                this.oemClient.UpdateUserRecord(iCardHolderId, 0, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, null, activationDate, active, fax, expiryDate, customFields);
                return this.oemClient.UpdateUserRecord(iCardHolderId, iAccessLevels, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, active, fax, expiryDate, customFields);
            }
        }

        public bool UpdateUserAccessLevelWithPhoto(int iCardHolderId, int iLocalAccessLevelID, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields, Image portrait, bool iOverrideExclude, bool onlyUpdatePCA = false)
        {
            this.EnsureConnected();
            // When a portrait is sent without a first name, the stored name is fetched so the
            // image update does not lose it; if the user is not found, the name stays null.
            if (portrait != null && firstName == null)
            {
                IUserView userView = this.GetUserView(iCardHolderId, false, false);
                if (userView != null)
                {
                    firstName = userView.FirstName;
                    if (firstName == null)
                    {
                        firstName = string.Empty;
                    }
                }
            }
            lock (this.syncRoot)
            {
                // For levels at or above the threshold both sets are copied from the user's
                // current server data; below it the level set has one row and the area set is
                // empty.
                AccessLevelsSet accessLevelsSet = this.BuildAccessLevelsSet(iCardHolderId, iLocalAccessLevelID);
                IndividualReaderAreasSet individualReaderAreasSet = this.BuildReaderAreasSet(iCardHolderId, iLocalAccessLevelID);
                return this.oemClient.UpdateUserRecord(iCardHolderId, accessLevelsSet.AccessLevel, individualReaderAreasSet.IndividualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, active, fax, expiryDate, customFields, portrait, iOverrideExclude, onlyUpdatePCA);
            }
        }

        public List<ReaderAreaView> LoadReaderAreaViews(int iUserID)
        {
            List<ReaderAreaView> list = new List<ReaderAreaView>();
            try
            {
                // Builds one ReaderAreaView per row, with column 0 as timezone id and column 1 as
                // area id.
                string query = string.Format(StringTable.GetString1053(), iUserID);
                DataSet dataSet = this.RunQuery(query);
                if (DataRowReader.HasRows(dataSet, true))
                {
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        int timezoneId = DataRowReader.GetInt(dataRow, 0, 0);
                        int areaId = DataRowReader.GetInt(dataRow, 1, 0);
                        ReaderAreaView view = new ReaderAreaView();
                        view.AreaId = areaId;
                        // The area name is filled with a fixed string, not read from the row.
                        view.ReaderAreaName = StringTable.GetString68();
                        view.TimezoneId = timezoneId;
                        list.Add(view);
                    }
                }
                // An empty list means no rows; null is reserved for failures.
                return list;
            }
            catch (Exception ex)
            {
                // Any failure, including not being connected, is logged as a warning and turned
                // into null.
                log.WarnFormat(StringTable.GetString1054(), ex.Message);
                return null;
            }
        }

        public bool UpdateUserAccessLevel(int iCardHolderId, int iLocalAccessLevelID, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Both sets follow the threshold rule of BuildAccessLevelsSet and
                // BuildReaderAreasSet.
                AccessLevelsSet accessLevelsSet = this.BuildAccessLevelsSet(iCardHolderId, iLocalAccessLevelID);
                IndividualReaderAreasSet individualReaderAreasSet = this.BuildReaderAreasSet(iCardHolderId, iLocalAccessLevelID);
                return this.oemClient.UpdateUserRecord(iCardHolderId, accessLevelsSet.AccessLevel, individualReaderAreasSet.IndividualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, null, activationDate, active, fax, expiryDate, customFields, false);
            }
        }

        public bool UpdateUserByLevel(int iCardHolderId, int iLocalAccessLevelID, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields)
        {
            // Level ids at or above the threshold take the advanced path; for example 5 uses the
            // basic overload below, while 99999994 goes through UpdateUserAccessLevel.
            if (iLocalAccessLevelID >= AdvancedUserIdThreshold)
            {
                return this.UpdateUserAccessLevel(iCardHolderId, iLocalAccessLevelID, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, activationDate, active, fax, expiryDate, customFields);
            }
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // The basic overload takes the level id directly and no card serial.
                return this.oemClient.UpdateUserRecord(iCardHolderId, iLocalAccessLevelID, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, null, activationDate, active, fax, expiryDate, customFields);
            }
        }

        public bool UpdateUserByLevelWithPhoto(int iCardHolderId, int iLocalAccessLevelID, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields, Image portrait, bool iOverrideExclude, bool onlyUpdatePCA = false)
        {
            // Fills a missing first name from the stored record when a portrait is sent, as in
            // UpdateUserAccessLevelWithPhoto.
            if (portrait != null && firstName == null)
            {
                IUserView userView = this.GetUserView(iCardHolderId, false, false);
                if (userView != null)
                {
                    firstName = userView.FirstName;
                    if (firstName == null)
                    {
                        firstName = string.Empty;
                    }
                }
            }
            if (iLocalAccessLevelID >= AdvancedUserIdThreshold)
            {
                this.EnsureConnected();
                // The lock is re-entered inside UpdateUserAccessLevelWithPhoto on the same thread.
                lock (this.syncRoot)
                {
                    return this.UpdateUserAccessLevelWithPhoto(iCardHolderId, iLocalAccessLevelID, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, active, fax, expiryDate, customFields, portrait, iOverrideExclude, onlyUpdatePCA);
                }
            }
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Below the threshold the basic overload with portrait is used, passing the level
                // id directly.
                return this.oemClient.UpdateUserRecord(iCardHolderId, iLocalAccessLevelID, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, active, fax, expiryDate, customFields, portrait, iOverrideExclude, onlyUpdatePCA);
            }
        }

        public int GetUserIdByName(string iNameToMatch)
        {
            this.EnsureConnected();
            // The name is quote-doubled before use; when several users match, the first row's id
            // is returned.
            string query = string.Format(StringTable.GetString1055(), EscapeSqlText(iNameToMatch));
            DataSet dataSet = this.RunQuery(query);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                return (int)dataSet.Tables[0].Rows[0][0];
            }
            // -1 signals that no user matched.
            return -1;
        }

        public int[] GetUserIds(int iIndividualReaderId)
        {
            this.EnsureConnected();
            List<int> list = new List<int>();
            // Returns the first column of every row; no match gives an empty array.
            string query = string.Format(StringTable.GetString1056(), iIndividualReaderId);
            DataSet dataSet = this.RunQuery(query);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    list.Add((int)dataRow[0]);
                }
            }
            return list.ToArray();
        }

        public int AddUserRecord(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, DateTime activationDate, bool active, string fax, DateTime expiryDate)
        {
            // Passes 0 for both access-control domain values and null custom fields.
            return this.AddNewUserWithLevels(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, activationDate, 0, 0, active, fax, expiryDate, null);
        }

        public int AddUserRecordWithFields(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields)
        {
            return this.AddNewUserWithLevels(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, activationDate, 0, 0, active, fax, expiryDate, customFields);
        }

        public int AddNewUserWithLevels(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, DateTime activationDate, int iAccessControlDomainForced, int iAccessControlDomainInterlock, bool active, string fax, DateTime expiryDate, string[] customFields)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                int num;
                // With advanced permissions the user is created with a single access-level row
                // through AddAdvancedUser; otherwise the basic AddNewUser is used with no card
                // serial.
                if (this.advancedPermissions)
                {
                    num = this.AddAdvancedUser(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields);
                }
                else
                {
                    num = this.oemClient.AddNewUser(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, null, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields);
                }
                // A negative id from either path becomes an exception with the client's last
                // error; 0 and positive ids are returned.
                if (num < 0)
                {
                    throw new GatewayException(StringTable.GetString1057() + this.GetLastErrorMessage());
                }
                return num;
            }
        }

        public int AddUserWithPhotoId(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields, Image portrait, bool iOverrideExclude = false)
        {
            this.EnsureConnected();
            // A null first name is replaced by an empty string before either path runs.
            if (firstName == null)
            {
                firstName = string.Empty;
            }
            lock (this.syncRoot)
            {
                int num;
                if (this.advancedPermissions)
                {
                    // This overload of AddAdvancedUser sends 0 for both access-control domain
                    // values, matching the 0, 0 of the basic call below.
                    num = this.AddAdvancedUser(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, active, fax, expiryDate, customFields, portrait, iOverrideExclude);
                }
                else
                {
                    num = this.oemClient.AddNewUser(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, 0, 0, active, fax, expiryDate, customFields, portrait, iOverrideExclude);
                }
                if (num < 0)
                {
                    throw new GatewayException(StringTable.GetString1057() + this.GetLastErrorMessage());
                }
                return num;
            }
        }

        public int AddNewUserForAreas(IIndividualReaderAreas iIndividualReaderAreas, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, int iAccessControlDomainForced, int iAccessControlDomainInterlock, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields)
        {
            this.EnsureConnected();
            int num = 0;
            lock (this.syncRoot)
            {
                // No advanced-permission check; the card serial is always a fixed string and the
                // id is returned after the lock is released.
                num = this.oemClient.AddNewUser(iIndividualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, StringTable.GetString68(), activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields);
            }
            // A negative id becomes an exception with the last error.
            if (num < 0)
            {
                throw new GatewayException(StringTable.GetString1057() + this.GetLastErrorMessage());
            }
            return num;
        }

        public int AddNewUserWithImage(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, int iAccessControlDomainForced, int iAccessControlDomainInterlock, bool active, string fax, DateTime expiryDate, string[] customFields, Image portrait, bool iOverrideExclude = false)
        {
            this.EnsureConnected();
            if (firstName == null)
            {
                firstName = string.Empty;
            }
            lock (this.syncRoot)
            {
                int num;
                // Same split as AddNewUserWithLevels, but passing the caller's domain values, card
                // serial, portrait and exclusion override.
                if (this.advancedPermissions)
                {
                    num = this.AddAdvancedUser(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields, portrait, iOverrideExclude);
                }
                else
                {
                    num = this.oemClient.AddNewUser(accessLevelId, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields, portrait, iOverrideExclude);
                }
                if (num < 0)
                {
                    throw new GatewayException(StringTable.GetString1057() + this.GetLastErrorMessage());
                }
                return num;
            }
        }

        private int AddAdvancedUser(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, DateTime activationDate, int iAccessControlDomainForced, int iAccessControlDomainInterlock, bool active, string fax, DateTime expiryDate, string[] customFields)
        {
            // Sends one access-level row with the given id and a fixed name, plus an empty
            // reader-areas table, through the advanced-permissions call.
            AccessLevelsSet accessLevelsSet = new AccessLevelsSet();
            IndividualReaderAreasSet individualReaderAreasSet = new IndividualReaderAreasSet();
            accessLevelsSet.AccessLevel.AddAccessLevelRow(accessLevelId, StringTable.GetString68());
            lock (this.syncRoot)
            {
                return this.oemClient.AddNewAdvancedPermissionsUser(accessLevelsSet.AccessLevel, individualReaderAreasSet.IndividualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, null, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields, false);
            }
        }

        private int AddAdvancedUser(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, int iAccessControlDomainForced, int iAccessControlDomainInterlock, bool active, string fax, DateTime expiryDate, string[] customFields, Image portrait, bool iOverrideExclude = false)
        {
            // Same as the first overload, with card serial, domain values and portrait, and a null
            // first name replaced by an empty string.
            AccessLevelsSet accessLevelsSet = new AccessLevelsSet();
            IndividualReaderAreasSet individualReaderAreasSet = new IndividualReaderAreasSet();
            accessLevelsSet.AccessLevel.AddAccessLevelRow(accessLevelId, StringTable.GetString68());
            if (firstName == null)
            {
                firstName = string.Empty;
            }
            lock (this.syncRoot)
            {
                return this.oemClient.AddNewAdvancedPermissionsUser(accessLevelsSet.AccessLevel, individualReaderAreasSet.IndividualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, iAccessControlDomainForced, iAccessControlDomainInterlock, active, fax, expiryDate, customFields, portrait, iOverrideExclude);
            }
        }

        private int AddAdvancedUser(int accessLevelId, int departmentId, bool isAntiPassback, bool isAlarmUser, string firstName, string middleName, string surname, string telephone, string extension, string pin, string iCardSerial, DateTime activationDate, bool active, string fax, DateTime expiryDate, string[] customFields, Image portrait, bool iOverrideExclude = false)
        {
            // Same as the previous overload but always sending 0 for both access-control domain
            // values.
            AccessLevelsSet accessLevelsSet = new AccessLevelsSet();
            IndividualReaderAreasSet individualReaderAreasSet = new IndividualReaderAreasSet();
            accessLevelsSet.AccessLevel.AddAccessLevelRow(accessLevelId, StringTable.GetString68());
            if (firstName == null)
            {
                firstName = string.Empty;
            }
            lock (this.syncRoot)
            {
                return this.oemClient.AddNewAdvancedPermissionsUser(accessLevelsSet.AccessLevel, individualReaderAreasSet.IndividualReaderAreas, departmentId, isAntiPassback, isAlarmUser, firstName, middleName, surname, telephone, extension, pin, iCardSerial, activationDate, 0, 0, active, fax, expiryDate, customFields, portrait, iOverrideExclude);
            }
        }

        public AccessLevelsSet BuildAccessLevelsSet(int iCardHolderId, int iLocalAccessLevelID)
        {
            AccessLevelsSet accessLevelsSet = new AccessLevelsSet();
            // At or above the threshold the passed id itself is not added; the set is copied from
            // the user's current advanced levels on the server, column 0 as id and column 1 as
            // name.
            if (iLocalAccessLevelID >= AdvancedUserIdThreshold)
            {
                DataSet dataSet = null;
                lock (this.syncRoot)
                {
                    IAccessLevels accessLevels = this.oemClient.ViewUserAccessLevelsAdvancedPermissions(iCardHolderId);
                    if (accessLevels == null)
                    {
                        // A null result from the client throws with the holder id and last error.
                        throw new GatewayException(string.Format(StringTable.GetString1058(), iCardHolderId) + StringTable.GetString903() + this.LastErrorMessage + StringTable.GetString349());
                    }
                    dataSet = accessLevels.AccessLevelsDataSource;
                }
                if (DataRowReader.HasRows(dataSet, true))
                {
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        accessLevelsSet.AccessLevel.AddAccessLevelRow(DataRowReader.GetInt(dataRow, 0, 0), DataRowReader.GetText(dataRow, 1));
                    }
                }
            }
            else
            {
                // Below the threshold the set has exactly one row with the given id and a fixed
                // name.
                accessLevelsSet.AccessLevel.AddAccessLevelRow(iLocalAccessLevelID, StringTable.GetString68());
            }
            return accessLevelsSet;
        }

        public IndividualReaderAreasSet BuildReaderAreasSet(int iCardHolderId, int iLocalAccessLevelID)
        {
            IndividualReaderAreasSet individualReaderAreasSet = new IndividualReaderAreasSet();
            // Below the threshold the returned set is empty; at or above it the user's current
            // areas are copied from the server.
            if (iLocalAccessLevelID >= AdvancedUserIdThreshold)
            {
                DataSet dataSet = null;
                lock (this.syncRoot)
                {
                    IIndividualReaderAreas areas = this.oemClient.ViewUserIndividualAccessAdvancedPermissions(iCardHolderId);
                    if (areas == null)
                    {
                        throw new GatewayException(string.Format(StringTable.GetString1059(), iCardHolderId) + StringTable.GetString903() + this.LastErrorMessage + StringTable.GetString349());
                    }
                    dataSet = areas.IndividualReaderAreasDataSource;
                }
                if (DataRowReader.HasRows(dataSet, true))
                {
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        // Columns 0, 1 and 2 fill the row in the same order used everywhere else
                        // for area id, name and timezone id.
                        individualReaderAreasSet.IndividualReaderAreas.AddIndividualReaderAreasRow(DataRowReader.GetInt(dataRow, 0, 0), DataRowReader.GetText(dataRow, 1), DataRowReader.GetInt(dataRow, 2, 0));
                    }
                }
            }
            return individualReaderAreasSet;
        }

        public int GetLastCreatedUserId()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Read under the lock so it matches the last add made through this client.
                return this.oemClient.LastCreatedUserId;
            }
        }

        public bool PurgeUser(int UserID)
        {
            this.EnsureConnected();
            bool flag = false;
            lock (this.syncRoot)
            {
                flag = this.oemClient.PurgeUser(UserID);
            }
            // Also counts as success when the server version number is 503 and the last error
            // equals one fixed message.
            return flag || (this.versionNumber == 503 && this.LastErrorMessage.Equals(StringTable.GetString1060()));
        }

        public IUsers GetAllUserRecords()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.ViewUserRecords();
            }
        }

        public IUsers GetUserRecords(string iWhereClauseWithoutUsersOrWhere)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // The where text is passed to the client as it is.
                return this.oemClient.ViewUserRecords(iWhereClauseWithoutUsersOrWhere);
            }
        }

        public DataSet GetUserDataSet(int FilterActiveOrAccessLevel)
        {
            // Applies the filter as an access-level filter, not a department filter.
            return this.GetUserDataSetFiltered(FilterActiveOrAccessLevel, false);
        }

        public DataSet GetUserDataSetFiltered(int FilterActiveOrAccessLevel, bool bDepartmentIDFilterInsteadOfAccessLevelFilter)
        {
            this.EnsureConnected();
            string query = string.Format(StringTable.GetString1061(), FilterActiveOrAccessLevel);
            lock (this.syncRoot)
            {
                // The flag is forwarded to ViewUserRecords to choose how the filter value is
                // applied.
                IUsers users = this.oemClient.ViewUserRecords(query, bDepartmentIDFilterInsteadOfAccessLevelFilter);
                if (users == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString1062(), FilterActiveOrAccessLevel, bDepartmentIDFilterInsteadOfAccessLevelFilter) + StringTable.GetString1063() + this.LastErrorMessage + StringTable.GetString349());
                }
                return users.UsersDataSource;
            }
        }

        public IUserView GetUserView(int userID, bool iIsUserPortNumber, bool iWithFilter = true)
        {
            this.EnsureConnected();
            // The id fills the base filter; with iWithFilter a fixed extra condition is appended.
            string query = string.Format(StringTable.GetString1064(), userID);
            if (iWithFilter)
            {
                query += StringTable.GetString1065();
            }
            Dictionary<int, IUserView> dictionary = new Dictionary<int, IUserView>();
            lock (this.syncRoot)
            {
                IUsers users = this.oemClient.ViewUserRecords(query, iIsUserPortNumber);
                if (users == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString1066(), userID, iIsUserPortNumber) + string.Format(StringTable.GetString1067(), iWithFilter, this.LastErrorMessage));
                }
                dictionary = users.UsersList();
            }
            // Returns null unless exactly one user came back and it has the requested id, so zero
            // or two results both give null.
            if (dictionary.Count != 1 || !dictionary.ContainsKey(userID))
            {
                return null;
            }
            return dictionary[userID];
        }

        public DataSet GetAllUsersDataSet(string iWhereClauseWithoutUsersOrWhere = null)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                IUsers users = null;
                // A null or empty where text fetches every user record.
                if (string.IsNullOrEmpty(iWhereClauseWithoutUsersOrWhere))
                {
                    users = this.oemClient.ViewUserRecords();
                }
                else
                {
                    users = this.oemClient.ViewUserRecords(iWhereClauseWithoutUsersOrWhere);
                }
                if (users == null)
                {
                    throw new GatewayException(StringTable.GetString1068() + this.LastErrorMessage + StringTable.GetString349());
                }
                return users.UsersDataSource;
            }
        }

        public DataSet GetUserDataSetById(int iLocalUserID)
        {
            this.EnsureConnected();
            // The id fills the query format before it is passed to ViewUserRecords.
            string query = string.Format(StringTable.GetString1069(), iLocalUserID);
            lock (this.syncRoot)
            {
                IUsers users = this.oemClient.ViewUserRecords(query);
                if (users == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString1070(), iLocalUserID) + StringTable.GetString1063() + this.LastErrorMessage + StringTable.GetString349());
                }
                return users.UsersDataSource;
            }
        }

        public string GetUserLastEvent(int iUserId)
        {
            SqlBuilder builder = new SqlBuilder(StringTable.GetString1071());
            // Four conditions: one fixed, one for the user id and two using the current local time
            // formatted and escaped.
            builder.AddWhere(StringTable.GetString1072());
            builder.AddWhere(string.Format(StringTable.GetString1073(), iUserId));
            builder.AddWhere(string.Format(StringTable.GetString1074(), SqlBuilder.Escape(SqlBuilder.FormatDate(DateTime.Now))));
            builder.AddWhere(string.Format(StringTable.GetString1075(), SqlBuilder.Escape(SqlBuilder.FormatDate(DateTime.Now))));
            DataSet dataSet = this.RunQuery(builder.ToString());
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // First column of the first row cast to string; no row gives the fixed fallback
                // string.
                return (string)dataSet.Tables[0].Rows[0][0];
            }
            return StringTable.GetString68();
        }

        public DataSet GetUserDataSetByIds(int[] iAccessPoints = null)
        {
            SqlBuilder builder = new SqlBuilder(StringTable.GetString1076());
            // One fixed condition always applies; the ids add a second condition only when the
            // array is non-empty.
            builder.AddWhere(StringTable.GetString1077());
            if (iAccessPoints != null && iAccessPoints.Length != 0)
            {
                builder.AddWhere(string.Format(StringTable.GetString1024(), SqlBuilder.JoinIds(iAccessPoints)));
            }
            DataSet dataSet = this.RunQuery(builder.ToString());
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1078());
            }
            return dataSet;
        }

        public Dictionary<int, string> GetActiveUserNames()
        {
            this.EnsureConnected();
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            lock (this.syncRoot)
            {
                IUsers users = this.oemClient.ViewUserRecords();
                if (users == null)
                {
                    throw new GatewayException(StringTable.GetString1068() + this.LastErrorMessage + StringTable.GetString349());
                }
                foreach (IUserView current in users.UsersList().Values)
                {
                    // Only active users are included; the value is surname and first name through
                    // a fixed format, and the indexer lets a repeated id overwrite.
                    if (current.Active)
                    {
                        dictionary[current.UserId] = string.Format(StringTable.GetString1079(), current.Surname, current.FirstName);
                    }
                }
            }
            return dictionary;
        }

        public bool DeleteUserRecord(int iCardHolderId)
        {
            this.EnsureConnected();
            Dictionary<int, IUserView> dictionary = null;
            lock (this.syncRoot)
            {
                // All user records are loaded to check that the id exists.
                IUsers users = this.oemClient.ViewUserRecords();
                if (users == null)
                {
                    throw new GatewayException(string.Format(StringTable.GetString1080(), iCardHolderId, this.LastErrorMessage));
                }
                dictionary = users.UsersList();
            }
            // An unknown id returns false without touching cards.
            if (dictionary == null || !dictionary.ContainsKey(iCardHolderId))
            {
                return false;
            }
            // All cards and registrations of the user are deleted first; that result is not
            // checked.
            this.DeleteCardsForUser(iCardHolderId);
            IUserView userView = dictionary[iCardHolderId];
            // The record itself stays: it is rewritten with access level 0, department 0, a fixed
            // PIN, active false and null custom fields; level 0 is below the threshold, so
            // UpdateUserByLevel uses the basic overload.
            return this.UpdateUserByLevel(userView.UserId, 0, 0, userView.AntiPassbackUser, userView.AlarmUser, userView.FirstName, userView.MiddleName, userView.Surname, userView.Telephone, userView.Extension, StringTable.GetString68(), userView.ActivationDate, false, userView.Fax, userView.ExpiryDate, null);
        }

        public DataSet GetUsersSummary()
        {
            string query = StringTable.GetString1081();
            return this.RunQuery(query);
        }

        public DataSet GetAllCardsDataSet()
        {
            string query = StringTable.GetString1082();
            return this.RunQuery(query);
        }

        public IEvents ViewEvents(string iDateTimeFilter)
        {
            this.EnsureConnected();
            // The filter is escaped before being placed in the query.
            string query = string.Format(StringTable.GetString1083(), SqlBuilder.Escape(iDateTimeFilter));
            IEvents events = null;
            lock (this.syncRoot)
            {
                // At most 100000 events, ordered by the same column as GetEventLog.
                events = this.oemClient.ViewEvents(100000, query, StringTable.GetString1025());
            }
            if (events == null)
            {
                // The client's error goes only to the debug log; the thrown exception has fixed
                // text.
                log.Debug(this.LastErrorMessage);
                throw new GatewayException(StringTable.GetString1084());
            }
            return events;
        }

        public List<int> GetPrimaryIds()
        {
            return this.QueryDeviceIds(PrimaryDeviceType);
        }

        public List<int> GetSecondaryIds()
        {
            return this.QueryDeviceIds(SecondaryDeviceType);
        }

        private List<int> QueryDeviceIds(int deviceType)
        {
            this.EnsureConnected();
            // The device type fills the query; the first column of every row is cast to int.
            DataSet dataSet = this.RunQuery(string.Format(StringTable.GetString1085(), deviceType));
            if (dataSet == null || dataSet.Tables.Count < 0)
            {
                throw new GatewayException(StringTable.GetString1086());
            }
            List<int> list = new List<int>();
            DataColumn dataColumn = dataSet.Tables[0].Columns[0];
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                list.Add((int)dataRow[dataColumn]);
            }
            return list;
        }

        private void RaiseConnected()
        {
            // Copied to a local first so a handler removed on another thread between the null
            // check and the call cannot leave a null delegate to invoke.
            ConnectedHandler handler = this.connectedHandlers;
            if (handler != null)
            {
                handler();
            }
        }

        private void RaiseDisconnected()
        {
            DisconnectedHandler handler = this.disconnectedHandlers;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnAccessEvent(object sender, IEventView e)
        {
            // Same local-copy pattern; each event's fields are passed as separate arguments.
            AccessEventHandler handler = this.accessEventHandlers;
            if (handler != null)
            {
                handler(e.EventDateTime, e.EventId, e.EventType, e.EventSubType, e.Address, e.SubAddress, e.UserId, e.CardNumber);
            }
        }

        public void OnDisconnected(object sender, Net2OemDisconnectedEventArgs e)
        {
            log.Warn(StringTable.GetString1087());
            // From here EnsureConnected rejects calls until OnReconnected or Reconnect marks the
            // gateway connected again.
            this.IsConnected = false;
            this.RaiseDisconnected();
        }

        public void OnReconnected(object sender, Net2OemReconnectedEventArgs e)
        {
            // When the server needs a new login, Reconnect runs a full Connect, which replaces the
            // client; otherwise the existing client is marked usable again.
            if (e.ReAuthenticationRequired)
            {
                this.Reconnect();
                return;
            }
            log.Warn(StringTable.GetString1088());
            this.IsConnected = true;
            this.RaiseConnected();
        }

        private void Reconnect()
        {
            try
            {
                log.Info(StringTable.GetString1089());
                // Reuses the stored login; Connect disposes the current client, builds a new one,
                // sets IsConnected and raises the connected handlers itself.
                this.Connect(this.operatorId, this.operatorPassword, this.serverAddress, this.serverPort);
                this.IsConnected = true;
                this.reconnectAttempts = 0;
                log.Info(StringTable.GetString1090());
            }
            catch (Exception ex)
            {
                this.IsConnected = false;
                // Each failure raises the count passed to the decision handlers; for example a
                // handler returning attempts < 5 allows four retries and the fifth failure stops
                // retrying.
                this.reconnectAttempts++;
                log.ErrorFormat(StringTable.GetString1091(), this.reconnectAttempts, ex.Message);
                if (this.reconnectDecisionHandlers == null || this.reconnectDecisionHandlers(this.reconnectAttempts))
                {
                    // A fresh 30,000 ms timer with AutoReset false fires once; the next failure
                    // creates the next timer.
                    this.reconnectTimer = new System.Timers.Timer(30000.0);
                    this.reconnectTimer.AutoReset = false;
                    this.reconnectTimer.Elapsed += new ElapsedEventHandler(this.OnReconnectTimerElapsed);
                    this.reconnectTimer.Enabled = true;
                }
                else
                {
                    // Once the handlers decline, no more retries are scheduled and the gateway
                    // stays disconnected.
                    log.Fatal(StringTable.GetString1092());
                }
            }
        }

        private void OnReconnectTimerElapsed(object sender, ElapsedEventArgs e)
        {
            log.InfoFormat(StringTable.GetString1093(), this.reconnectAttempts);
            // Disposed and cleared before retrying, so Reconnect can create the next timer; the
            // Elapsed event runs on a thread-pool thread.
            this.reconnectTimer.Dispose();
            this.reconnectTimer = null;
            this.Reconnect();
        }

        public void SubscribeAccessEvent(AccessEventHandler iOemEventCallback)
        {
            // Unlike AddAccessEvent, these Subscribe methods require an open connection and take
            // the lock while adding the handler.
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                this.AddAccessEvent(iOemEventCallback);
            }
        }

        public void SubscribeConnected(ConnectedHandler iOemConnectedCallback)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                this.AddConnected(iOemConnectedCallback);
            }
        }

        public void SubscribeDisconnected(DisconnectedHandler iOemDisconnectedCallback)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                this.AddDisconnected(iOemDisconnectedCallback);
            }
        }

        public void SubscribeReconnectDecision(ReconnectDecisionHandler iOemReconnectCallback)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                this.AddReconnectDecision(iOemReconnectCallback);
            }
        }

        public bool MonitorAcu(int iAcuID)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Starts monitoring of the given unit on the server.
                return this.oemClient.MonitorAcu(iAcuID);
            }
        }

        public bool StopMonitoringAcu(int iAcuID)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.StopMonitoringAcu(iAcuID);
            }
        }

        private void CleanTimeslots(DataSet ds)
        {
            // When HasRows rejects the data set, an error is logged and it is returned unchanged.
            if (!DataRowReader.HasRows(ds, true))
            {
                log.Error(StringTable.GetString1094());
                return;
            }
            List<DataRow> list = new List<DataRow>();
            foreach (DataRow dataRow in ds.Tables[0].Rows)
            {
                // Start and end are read from two named columns and must hold DateTime values, or
                // the casts throw.
                DateTime start = (DateTime)dataRow[StringTable.GetString1095()];
                // A start of exactly 1899-12-31 00:00:00 is rewritten to 1899-12-30 23:59:59.999,
                // the same value BuildTimeslots uses for its placeholder slot.
                if (start.Year == 1899 && start.Month == 12 && start.Day == 31 && start.Hour == 0 && start.Minute == 0 && start.Second == 0)
                {
                    dataRow[StringTable.GetString1095()] = new DateTime(1899, 12, 30, 23, 59, 59, 999);
                }
                DateTime end = (DateTime)dataRow[StringTable.GetString1096()];
                // The comparison uses the start value read before any rewrite, so a row with start
                // and end both 1899-12-31 00:00:00 is still removed.
                if (start == end)
                {
                    log.Info(string.Format(StringTable.GetString1097(), start, end));
                    list.Add(dataRow);
                }
            }
            // Rows are removed after the loop because changing the collection inside the foreach
            // would throw.
            foreach (DataRow current in list)
            {
                ds.Tables[0].Rows.Remove(current);
            }
        }

        public DataSet GetCleanedRecords()
        {
            this.EnsureConnected();
            DataSet dataSet = null;
            lock (this.syncRoot)
            {
                string query = StringTable.GetString1098();
                dataSet = this.RunQuery(query);
            }
            // Cleaning happens outside the lock, on the returned DataSet only.
            this.CleanTimeslots(dataSet);
            return dataSet;
        }

        public DataSet GetCleanedRecordsFor(int iUserId)
        {
            this.EnsureConnected();
            DataSet dataSet = null;
            lock (this.syncRoot)
            {
                string query = string.Format(StringTable.GetString1099(), iUserId);
                dataSet = this.RunQuery(query);
            }
            // Same cleaning as GetCleanedRecords, for one user's query.
            this.CleanTimeslots(dataSet);
            return dataSet;
        }

        public DataSet GetRawRecords(int iUserId)
        {
            // Returns rows without CleanTimeslots, so placeholder and zero-length slots are kept.
            string query = string.Format(StringTable.GetString1100(), iUserId);
            return this.RunQuery(query);
        }

        public int GetCardIdByNumber(string cardNumber)
        {
            // The number is escaped before use; a missing row throws naming the number.
            string query = string.Format(StringTable.GetString1101(), SqlBuilder.Escape(cardNumber));
            DataSet dataSet = this.RunQuery(query);
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                throw new GatewayException(string.Format(StringTable.GetString1102(), cardNumber));
            }
            return (int)dataSet.Tables[0].Rows[0][0];
        }

        private TimezonesSet.TimeslotsRow[] BuildTimeslots(TimeslotItem[] timeSlots, bool includeDummyKeepalive)
        {
            TimezonesSet.TimeslotsDataTable timeslotsDataTable = new TimezonesSet.TimeslotsDataTable();
            // The single ampersand still evaluates both sides, with the same result as &&; an
            // empty array with the flag set yields one slot whose start and end are 1899-12-30
            // 23:59:59.999 on day 0.
            if (timeSlots.Length < 1 & includeDummyKeepalive)
            {
                DateTime dateTime = new DateTime(1899, 12, 30, 23, 59, 59, 999);
                timeslotsDataTable.AddTimeslotsRow(0, 0, dateTime, dateTime, 0);
            }
            else
            {
                foreach (TimeslotItem slot in timeSlots)
                {
                    // Otherwise one row per item, with the day narrowed to short; an empty array
                    // without the flag yields no rows.
                    timeslotsDataTable.AddTimeslotsRow(0, 0, slot.GetStart(), slot.GetEnd(), (short)slot.GetDay());
                }
            }
            // Rows are taken out with Select before the table is disposed.
            TimezonesSet.TimeslotsRow[] result = (TimezonesSet.TimeslotsRow[])timeslotsDataTable.Select();
            timeslotsDataTable.Dispose();
            return result;
        }

        public bool AddTimezone(string timezoneName, TimeslotItem[] timeSlots)
        {
            this.EnsureConnected();
            // No placeholder row for a new timezone, so an empty slot list sends no rows.
            TimezonesSet.TimeslotsRow[] rows = this.BuildTimeslots(timeSlots, false);
            lock (this.syncRoot)
            {
                return this.oemClient.AddTimezone(timezoneName, rows);
            }
        }

        public bool UpdateTimezone(int timezoneID, string timezoneName, TimeslotItem[] timeSlots)
        {
            this.EnsureConnected();
            // Updates always send at least the placeholder row when no slots are given.
            TimezonesSet.TimeslotsRow[] rows = this.BuildTimeslots(timeSlots, true);
            // A blank or whitespace name uses the overload without a name.
            if (string.IsNullOrWhiteSpace(timezoneName))
            {
                lock (this.syncRoot)
                {
                    return this.oemClient.UpdateTimezone(timezoneID, rows);
                }
            }
            lock (this.syncRoot)
            {
                return this.oemClient.UpdateTimezone(timezoneID, timezoneName, rows);
            }
        }

        public bool DeleteTimezone(int timezoneID)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.DeleteTimezone(timezoneID);
            }
        }

        public string GetTimezoneSummary(int tzID)
        {
            this.EnsureConnected();
            string query = string.Format(StringTable.GetString1103(), tzID);
            DataSet dataSet = this.RunQuery(query);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Fixed text with the id and the count of matching rows, or the fixed fallback
                // string when none match.
                return string.Format(StringTable.GetString1104(), tzID, dataSet.Tables[0].Rows.Count);
            }
            return StringTable.GetString68();
        }

        public string GetTimezoneName(int tzID)
        {
            string query = string.Format(StringTable.GetString1105(), tzID);
            DataSet dataSet = this.RunQuery(query);
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                throw new GatewayException(string.Format(StringTable.GetString1106(), tzID));
            }
            // First column cast to string; a missing row throws naming the id.
            return (string)dataSet.Tables[0].Rows[0][0];
        }

        public List<IdNamePair> GetTimezones(string iFilterByCardTypeDescription = null)
        {
            List<IdNamePair> list = new List<IdNamePair>();
            string text = StringTable.GetString1107();
            if (!string.IsNullOrWhiteSpace(iFilterByCardTypeDescription))
            {
                // An optional filter is quote-doubled and placed between two fixed fragments
                // before the fixed query suffix.
                text = text + StringTable.GetString1108() + EscapeSqlText(iFilterByCardTypeDescription) + StringTable.GetString1109();
            }
            text += StringTable.GetString1110();
            DataSet dataSet = this.RunQuery(text);
            // When HasRows rejects the result an exception is thrown with the last error, instead
            // of returning an empty list.
            if (!DataRowReader.HasRows(dataSet, true))
            {
                throw new GatewayException(StringTable.GetString1111() + this.LastErrorMessage);
            }
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int? id = DataRowReader.GetNullableInt(dataRow, 0);
                string name = DataRowReader.GetString(dataRow, 1, StringTable.GetString68());
                // A row without an id or with an empty name throws and discards the whole list.
                if (!id.HasValue || string.IsNullOrEmpty(name))
                {
                    throw new Exception(StringTable.GetString1112());
                }
                IdNamePair pair = new IdNamePair();
                pair.SetId(id.Value);
                pair.SetName(name);
                list.Add(pair);
            }
            return list;
        }

        public DataSet GetCardTypeTable()
        {
            Dictionary<CardType, string> dictionary;
            // The access mode picks which of the two label dictionaries fills the table.
            if (this.GetAccessMode() == AccessMode.Primary)
            {
                dictionary = CardTypeNames;
            }
            else
            {
                dictionary = AlternateCardTypeNames;
            }
            DataSet dataSet = new DataSet();
            DataTable dataTable = dataSet.Tables.Add();
            // A two-column table: the card type in a short column and its label in a string
            // column, one row per dictionary entry.
            dataTable.Columns.Add(StringTable.GetString1113(), typeof(short));
            dataTable.Columns.Add(StringTable.GetStringZ(), typeof(string));
            foreach (KeyValuePair<CardType, string> current in dictionary)
            {
                dataTable.Rows.Add(new object[]
                {
                    current.Key,
                    current.Value
                });
            }
            return dataSet;
        }

        public bool CardExists(string CardNumber, int HoldersUserID)
        {
            // An empty number returns false at once, without a query.
            if (CardNumber.Length <= 0)
            {
                return false;
            }
            SqlBuilder builder = new SqlBuilder(StringTable.GetString1114());
            // The holder filter is added only for ids greater than 0; otherwise the card is
            // searched for any holder.
            if (HoldersUserID > 0)
            {
                builder.AddWhere(string.Format(StringTable.GetString1115(), HoldersUserID));
            }
            builder.AddWhere(string.Format(StringTable.GetString1116(), SqlBuilder.Escape(CardNumber)));
            DataSet dataSet = this.RunQuery(builder.ToString());
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1117());
            }
            // Any matching row means the card exists.
            return dataSet.Tables[0].Rows.Count > 0;
        }

        public string GetCardDescription(string CardNumbers, int CardType)
        {
            this.EnsureConnected();
            string query;
            // Licence plates use a different query with SqlBuilder.Escape and a different label;
            // other types quote-double the number.
            if (CardType == (int)Net2Base.DAO.CardType.LicensePlate)
            {
                query = string.Format(StringTable.GetString1118(), SqlBuilder.Escape(CardNumbers));
            }
            else
            {
                query = string.Format(StringTable.GetString1119(), EscapeSqlText(CardNumbers));
            }
            DataSet dataSet = this.RunQuery(query);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                string kind;
                if (CardType == (int)Net2Base.DAO.CardType.LicensePlate)
                {
                    kind = StringTable.GetString1120();
                }
                else
                {
                    kind = StringTable.GetString1121();
                }
                // Text built from the kind label, the number and the first column of the first
                // row, also written to the info log.
                string text = string.Format(StringTable.GetString1122(), kind, CardNumbers, dataSet.Tables[0].Rows[0][0]);
                log.Info(text);
                return text;
            }
            return StringTable.GetString68();
        }

        public bool AddCard(string iCardNumber, int iCardCategory, int iCardHolderID)
        {
            this.EnsureConnected();
            // Licence plates are stored as vehicle registrations, keeping the text as it is.
            if (iCardCategory == (int)CardType.LicensePlate)
            {
                lock (this.syncRoot)
                {
                    return this.oemClient.AddVehicleRegistration(iCardHolderID, iCardNumber);
                }
            }
            int cardNumber;
            try
            {
                // Other card types must parse as int: "12345" becomes 12345, while "12A" or an
                // overflowing value returns false without contacting the server.
                cardNumber = int.Parse(iCardNumber);
            }
            catch
            {
                return false;
            }
            lock (this.syncRoot)
            {
                return this.oemClient.AddCard(cardNumber, iCardCategory, iCardHolderID);
            }
        }

        public bool UpdateCardRecord(string iCardNumber, int iLocalCardHolderID, int iCardCategory, bool iInvalidate)
        {
            this.EnsureConnected();
            if (iCardCategory == (int)CardType.LicensePlate)
            {
                // For licence plates the holder's first stored registration is looked up and
                // deleted; false when the holder has none.
                string query = StringTable.GetString1123() + string.Format(StringTable.GetString1124(), iLocalCardHolderID);
                DataSet dataSet = this.RunQuery(query);
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    string registration = dataSet.Tables[0].Rows[0][0].ToString();
                    lock (this.syncRoot)
                    {
                        return this.oemClient.DeleteVehicleRegistration(iLocalCardHolderID, registration);
                    }
                }
                return false;
            }
            int cardNumber;
            try
            {
                // Non-numeric numbers return false before any update is sent.
                cardNumber = int.Parse(iCardNumber);
            }
            catch
            {
                return false;
            }
            // A new row in a fresh CardsSet, with both dates at DateTime.MinValue and the last two
            // values null, carries the holder, number, invalidate flag and category.
            CardsSet.CardRow card = new CardsSet().Card.AddCardRow(iLocalCardHolderID, cardNumber, iInvalidate, DateTime.MinValue, iCardCategory, DateTime.MinValue, null, null);
            lock (this.syncRoot)
            {
                return this.oemClient.UpdateCard(card);
            }
        }

        private bool TryGetVehicleCard(string cardNumberToEnrich, ref CardDetails cardDetails)
        {
            this.EnsureConnected();
            // One fixed substring is removed from the number before the vehicle lookup.
            string cleanedNumber = cardNumberToEnrich.Replace(StringTable.GetString133(), StringTable.GetString68());
            string query = string.Format(StringTable.GetString1125(), SqlBuilder.Escape(cleanedNumber));
            DataSet dataSet = this.RunQuery(query);
            // Requires exactly one table with at least one row; otherwise false, and cardDetails
            // is not written.
            if (dataSet == null || dataSet.Tables.Count != 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                return false;
            }
            DataRow dataRow = dataSet.Tables[0].Rows[0];
            // Four named columns of the first row are cast into cardDetails; a missing or wrongly
            // typed column throws.
            cardDetails.UserId = (int)dataRow[StringTable.GetString1126()];
            cardDetails.Registration = (string)dataRow[StringTable.GetString1127()];
            cardDetails.CardId = (int)dataRow[StringTable.GetString1128()];
            cardDetails.CardType = (int)dataRow[StringTable.GetString1129()];
            return true;
        }

        public bool DeleteCard(int iLocalCardID)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.DeleteCard(iLocalCardID);
            }
        }

        public bool DeleteCardByNumber(string iCardNumberOrSerial)
        {
            this.EnsureConnected();
            CardDetails cardDetails = default(CardDetails);
            // A number that matches a vehicle registration is deleted as a registration first.
            if (this.TryGetVehicleCard(iCardNumberOrSerial, ref cardDetails))
            {
                lock (this.syncRoot)
                {
                    return this.oemClient.DeleteVehicleRegistration(cardDetails.UserId, cardDetails.Registration);
                }
            }
            int cardNumber;
            try
            {
                // Otherwise the text must parse as int; a failure returns false without a delete.
                cardNumber = int.Parse(iCardNumberOrSerial);
            }
            catch
            {
                return false;
            }
            lock (this.syncRoot)
            {
                // The parsed number is what is passed to DeleteCard.
                return this.oemClient.DeleteCard(cardNumber);
            }
        }

        public bool DeleteCardsForUser(int iCardHolderID)
        {
            // Starts true, so a user with no cards gives true; any single failure makes it false,
            // and the loop still tries the rest.
            bool result = true;
            DataSet dataSet = this.GetCardsForUser(iCardHolderID);
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    // Column 1 of GetCardsForUser holds the card number or registration as text.
                    if (!this.DeleteCardByNumber((string)dataRow[1]))
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        public DataSet GetCardsForUser(int iCardHolderID)
        {
            this.EnsureConnected();
            DataSet dataSet = new DataSet();
            // A merged four-column table: holder id, number as text, a flag and the card type.
            DataTable dataTable = dataSet.Tables.Add();
            dataTable.Columns.Add(StringTable.GetString1126(), typeof(int));
            dataTable.Columns.Add(StringTable.GetString1130(), typeof(string));
            dataTable.Columns.Add(StringTable.GetString1131(), typeof(bool));
            dataTable.Columns.Add(StringTable.GetString1113(), typeof(short));
            string text = StringTable.GetString1132();
            // A negative holder id leaves out the holder condition, which GetCardsSummary relies
            // on with -1.
            if (iCardHolderID >= 0)
            {
                text = string.Format(StringTable.GetString1133(), text, iCardHolderID);
            }
            DataSet cards = this.RunQuery(text);
            if (cards != null && cards.Tables.Count > 0)
            {
                foreach (DataRow dataRow in cards.Tables[0].Rows)
                {
                    // Card rows are copied from four named columns of the card query.
                    dataTable.Rows.Add(new object[]
                    {
                        dataRow[StringTable.GetString1126()],
                        dataRow[StringTable.GetString1130()],
                        dataRow[StringTable.GetString1131()],
                        dataRow[StringTable.GetString1113()]
                    });
                }
            }
            text = StringTable.GetString1134();
            if (iCardHolderID >= 0)
            {
                text = string.Format(StringTable.GetString1135(), text, iCardHolderID);
            }
            // Registrations are added after the cards, with a false flag and the LicensePlate
            // type.
            DataSet vehicles = this.RunQuery(text);
            if (vehicles != null && vehicles.Tables.Count > 0)
            {
                foreach (DataRow dataRow in vehicles.Tables[0].Rows)
                {
                    dataTable.Rows.Add(new object[]
                    {
                        dataRow[StringTable.GetString1126()],
                        dataRow[StringTable.GetString1127()],
                        false,
                        (int)CardType.LicensePlate
                    });
                }
            }
            return dataSet;
        }

        public DataSet GetCardsSummary()
        {
            return this.GetCardsForUser(-1);
        }

        public bool IsAutoLockEnabled()
        {
            // Enabled only when the first byte of the stored setting is 1; missing or empty
            // settings give false.
            byte[] array = this.GetApplicationSetting(StringTable.GetString860(), StringTable.GetString1136(), StringTable.GetString1137());
            if (array == null || array.Length == 0)
            {
                return false;
            }
            return array[0] == 1;
        }

        public bool IsAutoUnlockEnabled()
        {
            // Same one-byte rule as IsAutoLockEnabled, for a different setting name.
            byte[] array = this.GetApplicationSetting(StringTable.GetString860(), StringTable.GetString1138(), StringTable.GetString1137());
            if (array == null || array.Length == 0)
            {
                return false;
            }
            return array[0] == 1;
        }

        public int GetPinLength()
        {
            // The first byte is the length; a missing or empty setting gives 4, and a stored 0
            // gives 0.
            byte[] array = this.GetApplicationSetting(StringTable.GetString860(), StringTable.GetString1139(), StringTable.GetString1137());
            if (array == null || array.Length == 0)
            {
                return 4;
            }
            return array[0];
        }

        public DataSet GetNetworkSettings()
        {
            string query = StringTable.GetString1140();
            return this.RunQuery(query);
        }

        public DataSet GetCardRecords()
        {
            // Null ids mean no holder condition is added.
            return this.GetCardRecordsByIds(null);
        }

        public DataSet GetCardRows()
        {
            SqlBuilder builder = new SqlBuilder(StringTable.GetString1141());
            DataSet dataSet = this.RunQuery(builder.ToString());
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1142());
            }
            return dataSet;
        }

        public DataSet GetCardRecordsByIds(int[] iCardHolderIDs)
        {
            SqlBuilder builder = new SqlBuilder(StringTable.GetString1143());
            if (iCardHolderIDs != null && iCardHolderIDs.Length != 0)
            {
                // Holder ids are joined into a condition only when the array is non-empty.
                builder.AddWhere(string.Format(StringTable.GetString1144(), SqlBuilder.JoinIds(iCardHolderIDs)));
            }
            DataSet dataSet = this.RunQuery(builder.ToString());
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1142());
            }
            return dataSet;
        }

        public DataSet GetCardsWithDetails(int[] iCardHolderIDs)
        {
            DataSet dataSet = this.GetCardRecordsByIds(iCardHolderIDs);
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1142());
            }
            // A second table is added to the same DataSet, so callers read cards from table 0 and
            // details from table 1.
            DataTable dataTable = dataSet.Tables.Add();
            dataTable.Columns.Add(StringTable.GetString59(), typeof(int));
            dataTable.Columns.Add(StringTable.GetString1145(), typeof(int));
            dataTable.Columns.Add(StringTable.GetString1146(), typeof(int));
            dataTable.Columns.Add(StringTable.GetString1147(), typeof(string));
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                // One extra query runs per card row, filtered by the row's id and sorted; a null
                // or tableless result throws naming the id.
                int id = (int)dataRow[StringTable.GetString59()];
                SqlBuilder builder = new SqlBuilder(StringTable.GetString1148());
                builder.AddWhere(string.Format(StringTable.GetString1149(), id));
                builder.OrderBy(StringTable.GetString1150());
                DataSet details = this.RunQuery(builder.ToString());
                if (details == null || details.Tables.Count < 1)
                {
                    throw new GatewayException(string.Format(StringTable.GetString1151(), id));
                }
                foreach (DataRow detailRow in details.Tables[0].Rows)
                {
                    // Each detail row adds the card id plus three values from named detail
                    // columns.
                    dataTable.Rows.Add(new object[]
                    {
                        id,
                        detailRow[StringTable.GetString1145()],
                        detailRow[StringTable.GetString1152()],
                        detailRow[StringTable.GetString1147()]
                    });
                }
            }
            return dataSet;
        }

        public DataSet GetActiveCardData()
        {
            // The query runs only when CheckNoBlockingFlag is true; otherwise null is returned.
            if (this.CheckNoBlockingFlag)
            {
                string query = StringTable.GetString1153();
                return this.RunQuery(query);
            }
            return null;
        }

        public Dictionary<int, DeviceRecord> GetDeviceRecords()
        {
            Dictionary<int, DeviceRecord> dictionary = new Dictionary<int, DeviceRecord>();
            string query = StringTable.GetString1154();
            DataSet dataSet = this.RunQuery(query);
            if (!DataRowReader.HasRows(dataSet, true))
            {
                throw new GatewayException(string.Format(StringTable.GetString1155()));
            }
            DeviceRecord deviceRecord = null;
            // Device names are loaded once and looked up by device id; an unknown id gets a fixed
            // name.
            Dictionary<int, string> deviceNames = this.GetDeviceNames();
            string iFriendlyHostName = StringTable.GetString68();
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int iAreaIndex = DataRowReader.GetInt(dataRow, 0, 0);
                string deviceDescription = DataRowReader.GetText(dataRow, 1);
                int deviceId = DataRowReader.GetInt(dataRow, 2, 0);
                int iAreaType = DataRowReader.GetInt(dataRow, 3, 0);
                int iDeviceAddress = DataRowReader.GetInt(dataRow, 4, 0);
                int iDeviceSubaddress = DataRowReader.GetInt(dataRow, 5, 0);
                int iDeviceType = DataRowReader.GetInt(dataRow, 6, 0);
                int iDomainIndex = DataRowReader.GetInt(dataRow, 7, 0);
                string macAddress = DataRowReader.GetText(dataRow, 8);
                // True when column 9 reads as any value other than -1; with the fallback argument
                // -1, an unreadable column gives false.
                bool isGenericOemClient = DataRowReader.GetInt(dataRow, 9, -1) != -1;
                if (deviceNames.ContainsKey(deviceId))
                {
                    iFriendlyHostName = deviceNames[deviceId];
                }
                else
                {
                    iFriendlyHostName = StringTable.GetString1156();
                }
                // A row with area type 1 creates the device entry and Dictionary.Add throws on a
                // second such row for the same id; other rows update an existing entry, so its
                // type-1 row must come earlier in the result or the indexer throws
                // KeyNotFoundException.
                if (iAreaType == 1)
                {
                    deviceRecord = new DeviceRecord(deviceId, iFriendlyHostName, isGenericOemClient);
                    deviceRecord.SetToArea(iAreaIndex, iDeviceAddress, iDeviceSubaddress, iDeviceType, iDomainIndex, deviceDescription, macAddress);
                    dictionary.Add(deviceId, deviceRecord);
                }
                else
                {
                    deviceRecord = dictionary[deviceId];
                    deviceRecord.SetFromArea(iAreaIndex, iDeviceAddress, iDeviceSubaddress, iDeviceType, iDomainIndex, deviceDescription, macAddress);
                }
            }
            return dictionary;
        }

        public Dictionary<int, string> GetDeviceNames()
        {
            string query = StringTable.GetString1157();
            DataSet dataSet = this.RunQuery(query);
            if (!DataRowReader.HasRows(dataSet, true))
            {
                throw new GatewayException(string.Format(StringTable.GetString1158()));
            }
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int key = DataRowReader.GetInt(dataRow, 0, 0);
                string value = DataRowReader.GetString(dataRow, 1, StringTable.GetString68());
                // Dictionary.Add throws if the same device id appears twice.
                dictionary.Add(key, value);
            }
            return dictionary;
        }

        public string GetDeviceSerial(int deviceId)
        {
            string query = string.Format(StringTable.GetString1159(), deviceId);
            DataSet dataSet = this.RunQuery(query);
            if (!DataRowReader.HasRows(dataSet, false))
            {
                throw new GatewayException(string.Format(StringTable.GetString1160()));
            }
            // First column of the first row as text; a rejected result throws.
            return DataRowReader.GetString(dataSet.Tables[0].Rows[0], 0, StringTable.GetString68());
        }

        public bool HasCardsAndTimezones()
        {
            List<int> primaryIds = this.GetPrimaryIds();
            List<int> secondaryIds = this.GetSecondaryIds();
            // True only when both device-type queries return at least one id.
            return primaryIds.Count > 0 && secondaryIds.Count > 0;
        }

        public byte[] GetApplicationSetting(string category, string SettingName, string ICATEGORYPLATFORM = "System")
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // The platform argument defaults to "System"; the raw bytes come back as the
                // client returns them.
                return this.oemClient.GetApplicationSetting(category, SettingName, ICATEGORYPLATFORM);
            }
        }

        public bool SetApplicationSetting(string category, string SettingName, string ICATEGORYPLATFORM, byte[] Value)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.SetApplicationSetting(category, SettingName, ICATEGORYPLATFORM, Value);
            }
        }

        public bool ClearApplicationSetting(string category, string settingName)
        {
            // Overwrites the setting with the ASCII bytes of one fixed string.
            byte[] array = Encoding.ASCII.GetBytes(StringTable.GetString68());
            return this.SetApplicationSetting(category, settingName, StringTable.GetString1137(), array);
        }

        public bool SaveJsonSetting(string category, string settingName, object settingObject)
        {
            // Serialised with Newtonsoft.Json and stored as UTF-8; a null serialisation result
            // throws with the setting name.
            string text = JsonConvert.SerializeObject(settingObject);
            if (text == null)
            {
                throw new Exception(StringTable.GetString1161() + settingName);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            return this.SetApplicationSetting(category, settingName, StringTable.GetString1137(), bytes);
        }

        public T LoadJsonSetting<T>(string category, string SettingName)
        {
            byte[] array = this.GetApplicationSetting(category, SettingName, StringTable.GetString1137());
            if (array == null || array.Length == 0)
            {
                // A missing or empty setting gives default(T); malformed JSON throws from
                // JsonConvert.
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(array));
        }

        public bool SaveBinarySetting(string category, string SettingName, object SettingObject)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The object graph must be serialisable by BinaryFormatter, or Serialize throws
                // before anything is stored.
                binaryFormatter.Serialize(memoryStream, SettingObject);
                byte[] value = memoryStream.ToArray();
                return this.SetApplicationSetting(category, SettingName, StringTable.GetString1137(), value);
            }
        }

        public object LoadBinarySetting(string category, string settingName)
        {
            try
            {
                byte[] array = this.GetApplicationSetting(category, settingName, StringTable.GetString1137());
                if (array == null || array.Length == 0)
                {
                    return null;
                }
                // The bytes are written into a new stream and rewound, because Deserialize reads
                // from the current position.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    memoryStream.Write(array, 0, array.Length);
                    memoryStream.Seek(0L, SeekOrigin.Begin);
                    return binaryFormatter.Deserialize(memoryStream);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing connection or a type that cannot be read, is
                // logged and turned into null.
                log.Error(string.Format(StringTable.GetString1162(), settingName, ex));
                return null;
            }
        }

        public DataSet GetSiteOptions()
        {
            DataSet dataSet = this.RunQuery(StringTable.GetString1163());
            // Throws only when the result is null or has no tables.
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1164());
            }
            return dataSet;
        }

        public DataSet GetSiteLimits()
        {
            DataSet dataSet = this.RunQuery(StringTable.GetString1165());
            // Same table check as GetSiteOptions, for a different query.
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                throw new GatewayException(StringTable.GetString1166());
            }
            return dataSet;
        }

        public void SetTruncateVersionParts(bool IgnoreServerQueryVersionLimitations)
        {
            // Affects every later version split, including the checks in the next Connect.
            this.truncateVersionParts = IgnoreServerQueryVersionLimitations;
        }

        public bool IsLockdownActive()
        {
            // Same one-byte rule as the auto-lock settings: active only when the first byte is 1.
            byte[] array = this.GetApplicationSetting(StringTable.GetString860(), StringTable.GetString1167(), StringTable.GetString1137());
            if (array == null || array.Length == 0)
            {
                return false;
            }
            return array[0] == 1;
        }

        public bool InitiateLockdown()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.InitiateLockdown();
            }
        }

        public bool EndLockdown()
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.EndLockdown();
            }
        }

        public bool SetUserTemporaryAccessUntil(int userID, int tmpAccessAreaID, DateTime untilDate)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Grants temporary access to the area until a fixed time; the TimeSpan overload
                // below passes a duration instead.
                return this.oemClient.SetUserTemporaryAccess(userID, tmpAccessAreaID, untilDate);
            }
        }

        public bool SetUserTemporaryAccessFor(int userID, int tmpAccessAreaID, TimeSpan timeOut)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                return this.oemClient.SetUserTemporaryAccess(userID, tmpAccessAreaID, timeOut);
            }
        }

        public bool RevokeTemporaryAccess(int identifier)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                bool result = this.oemClient.RevokeUserTemporaryAccess(identifier);
                // Waits 500 ms while still holding syncRoot, so every other gateway call waits too
                // before this returns.
                Thread.Sleep(500);
                return result;
            }
        }

        public bool HasTemporaryAccess(int identifier)
        {
            this.EnsureConnected();
            lock (this.syncRoot)
            {
                // Asks the server whether the given identifier currently has temporary access.
                return this.oemClient.UserHasTemporaryAccess(identifier);
            }
        }
    }
}
