namespace Globals
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;

    /// <summary>
    /// Licence kind stored by the manager (2 = one access level per CSV level, 3 = several, merged).
    /// </summary>
    public enum ListItemType
    {
        Users = 1,
        Departments = 2,
        Merged = 3,
    }

    public interface ISettingsStore
    {
    }

    public class SettingNotFoundException : Exception
    {
        public SettingNotFoundException(string key) : base("Setting not found: " + key)
        {
            this.Key = key;
        }

        public string Key { get; private set; }
    }

    /// <summary>
    /// Reversible text encoding for secrets kept in the settings file (Base64 of UTF-8, not encryption).
    /// </summary>
    public static class TextCodec
    {
        public static string Encode(string text, bool urlSafe)
        {
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return urlSafe ? encoded.TrimEnd('=').Replace('+', '-').Replace('/', '_') : encoded;
        }

        /// <summary>
        /// Reads both forms of Encode; throws FormatException on other text.
        /// </summary>
        public static string Decode(string text)
        {
            string encoded = text.Replace('-', '+').Replace('_', '/');
            encoded = encoded.PadRight(encoded.Length + (4 - encoded.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
        }
    }

    /// <summary>
    /// The one key/value file shared by the service, the manager and the library. Its path is the
    /// environment variable ACCESSSYNC_SETTINGS when set, else CommonApplicationData/AccessSync/settings.xml.
    /// </summary>
    public class SettingsFile
    {
        public const string PathVariable = "ACCESSSYNC_SETTINGS";

        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public SettingsFile() : this(DefaultPath)
        {
        }

        public SettingsFile(string path)
        {
            this.FilePath = path;
            if (File.Exists(path))
            {
                foreach (XElement element in XDocument.Load(path).Root.Elements("setting"))
                {
                    this.values[(string)element.Attribute("key")] = (string)element.Attribute("value");
                }
            }
        }

        public static string DefaultPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PathVariable);
                if (!string.IsNullOrEmpty(path))
                {
                    return path;
                }
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AccessSync", "settings.xml");
            }
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// The stored value, or null when the key is missing.
        /// </summary>
        public string Get(string key)
        {
            string value;
            return this.values.TryGetValue(key, out value) ? value : null;
        }

        public void Set(string key, string value)
        {
            this.values[key] = value ?? string.Empty;
        }

        public void Save()
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(this.FilePath));
            Directory.CreateDirectory(directory);
            XElement root = new XElement("settings", this.values.OrderBy(pair => pair.Key, StringComparer.Ordinal)
                .Select(pair => new XElement("setting", new XAttribute("key", pair.Key), new XAttribute("value", pair.Value))));
            new XDocument(root).Save(this.FilePath);
        }

        public string GetString(string key, string defaultValue)
        {
            return this.Get(key) ?? defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(this.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public bool GetBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(this.Get(key), out value) ? value : defaultValue;
        }

        /// <summary>
        /// A secret stored with TextCodec; empty when missing or not decodable.
        /// </summary>
        public string GetSecret(string key)
        {
            try
            {
                return TextCodec.Decode(this.Get(key));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public DateTime GetDate(string key)
        {
            DateTime value;
            return DateTime.TryParse(this.Get(key), CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
        }
    }

    /// <summary>
    /// Base of the settings classes of the service and of the manager: both read and write the one
    /// SettingsFile, with the keys below. Values are text; bools as "True"/"False", secrets through
    /// TextCodec.Encode(value, true).
    /// </summary>
    public abstract class SettingsStoreBase : ISettingsStore
    {
        // Connection to the access-control server (read by Bridges.OemCredentials).
        public const string HostKey = "net2_host";
        public const string PortKey = "net2_port";
        public const string OperatorIdKey = "net2_operator_id";
        public const string PasswordKey = "net2_password";

        // Mail (read by App.Mailing.Bp); recipients are separated by ';', log level 4096 = verbose mail log.
        public const string MailEnabledKey = "mail_enabled";
        public const string MailHostKey = "mail_smtp_host";
        public const string MailPortKey = "mail_smtp_port";
        public const string MailFromKey = "mail_from";
        public const string MailToKey = "mail_to";
        public const string MailUserKey = "mail_user";
        public const string MailPasswordKey = "mail_password";
        public const string MailSubjectPrefixKey = "mail_subject_prefix";
        public const string LogLevelKey = "log_level";

        // Written by the manager on save: whether every page was valid, and the licence kind (ListItemType as int).
        public const string SettingsValidKey = "settings_valid";
        public const string LicenceTypeKey = "licence_type";

        private readonly SettingsFile file;

        protected SettingsStoreBase()
        {
            this.file = new SettingsFile();
        }

        public abstract string ConfigSectionName { get; }

        public abstract string ConfigFileName { get; }

        public abstract List<ListItemType> SupportedItemTypes { get; }

        public string SettingsFilePath
        {
            get { return this.file.FilePath; }
        }

        public string GetSetting(string key)
        {
            string value = this.file.Get(key);
            if (value == null)
            {
                throw new SettingNotFoundException(key);
            }
            return value;
        }

        /// <summary>
        /// Kept in memory until Save.
        /// </summary>
        public void SetSetting(string key, string value)
        {
            this.file.Set(key, value);
        }

        public void Save()
        {
            this.file.Save();
        }

        public bool IsValid()
        {
            return this.file.GetBool(SettingsValidKey, false);
        }

        public void SetValid(bool valid)
        {
            this.SetSetting(SettingsValidKey, valid.ToString());
        }

        /// <summary>
        /// Mail on: reports can be sent.
        /// </summary>
        public bool ReportingEnabled()
        {
            return this.file.GetBool(MailEnabledKey, false);
        }

        public void SetReportingEnabled(bool enabled)
        {
            this.SetSetting(MailEnabledKey, enabled.ToString());
        }

        /// <summary>
        /// The licence kind the manager stored (Users when none is stored), where the supported
        /// kinds hold it; else the first supported kind.
        /// </summary>
        public ListItemType F()
        {
            var stored = (ListItemType)this.file.GetInt(LicenceTypeKey, (int)ListItemType.Users);
            var supported = this.SupportedItemTypes;
            return supported.Contains(stored) ? stored : supported[0];
        }
    }
}
