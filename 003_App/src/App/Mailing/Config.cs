using System;
using System.IO;
using Globals;
using Localization;

namespace App.Mailing
{
    /// <summary>
    /// Activation status values; CK means none (not granted).
    /// </summary>
    public enum au
    {
        CI,
        Ci,
        CJ,
        Cj,
        CK,
        Ck,
        CL,
    }

    /// <summary>
    /// NET2BaseConfig: mail and activation values read from the shared settings file (see SettingsStoreBase).
    /// </summary>
    public class Bp
    {
        public const string ActivationStatusKey = "activation_status";
        public const string StoredStatusKey = "activation_stored_status";
        public const string GraceKey = "activation_grace";
        public const string ExpiryKey = "activation_expiry";
        public const string GraceUntilKey = "activation_grace_until";
        public const string GraceSignatureKey = "activation_grace_signature";

        private readonly SettingsFile settings = new SettingsFile();

        // Mail
        public string GetMailTo()
        {
            return settings.GetString(SettingsStoreBase.MailToKey, string.Empty);
        }

        public int GetMailPort()
        {
            return settings.GetInt(SettingsStoreBase.MailPortKey, 25);
        }

        public string GetMailFrom()
        {
            return settings.GetString(SettingsStoreBase.MailFromKey, string.Empty);
        }

        public string GetMailPassword()
        {
            return settings.GetSecret(SettingsStoreBase.MailPasswordKey);
        }

        public string GetMailHost()
        {
            return settings.GetString(SettingsStoreBase.MailHostKey, "localhost");
        }

        public string GetMailUser()
        {
            return settings.GetString(SettingsStoreBase.MailUserKey, string.Empty);
        }

        public bool IsMailEnabled()
        {
            return settings.GetBool(SettingsStoreBase.MailEnabledKey, false);
        }

        public string GetMailSubjectPrefix()
        {
            return settings.GetString(SettingsStoreBase.MailSubjectPrefixKey, string.Empty);
        }

        public int GetLogLevel()
        {
            return settings.GetInt(SettingsStoreBase.LogLevelKey, 0);
        }

        // Activation
        /// <summary>
        /// The settings file path, or StringTable.cJ() when the file is missing.
        /// </summary>
        public string D()
        {
            return File.Exists(settings.FilePath) ? settings.FilePath : StringTable.cJ();
        }

        /// <summary>
        /// The status this installation is configured for.
        /// </summary>
        public au G()
        {
            return aV.ParseStatus(settings.Get(ActivationStatusKey));
        }

        /// <summary>
        /// The key under which the stored status is kept (read by aV).
        /// </summary>
        public string p()
        {
            return StoredStatusKey;
        }

        public string a(au status)
        {
            return status.ToString();
        }

        public bool g()
        {
            return settings.GetBool(GraceKey, false);
        }

        /// <summary>
        /// No stored expiry counts as expired now, since an unset date (MinValue) would be taken
        /// for a licence without expiry that nothing has verified.
        /// </summary>
        public DateTime E()
        {
            DateTime expiry = settings.GetDate(ExpiryKey);
            return expiry == DateTime.MinValue ? DateTime.Now : expiry;
        }

        public DateTime F()
        {
            return settings.GetDate(GraceUntilKey);
        }

        public string Q()
        {
            return settings.GetString(GraceSignatureKey, string.Empty);
        }
    }

    /// <summary>
    /// Reads the stored activation status from the configuration file given by Bp.D().
    /// </summary>
    public class aV
    {
        private readonly SettingsFile settings;

        public aV(string configPath)
        {
            settings = new SettingsFile(configPath);
        }

        public static au ParseStatus(string text)
        {
            au status;
            if (Enum.TryParse(text, out status) && Enum.IsDefined(typeof(au), status))
            {
                return status;
            }
            return au.CK;
        }

        public bool G(string key)
        {
            return ParseStatus(settings.Get(key)) == au.CI;
        }

        public bool e(string key)
        {
            return ParseStatus(settings.Get(key)) == au.Ci;
        }

        public bool F(string key)
        {
            return ParseStatus(settings.Get(key)) == au.CJ;
        }

        public bool f(string key)
        {
            return ParseStatus(settings.Get(key)) == au.Cj;
        }

        /// <summary>
        /// Verifying the grace-window signature needs the maker's key, which this build does not have: refuses.
        /// </summary>
        public bool a(string signature, DateTime until)
        {
            return false;
        }
    }

    public static class aw
    {
        /// <summary>
        /// Verifying the expiry against the configuration needs the maker's key, which this build does not have: refuses.
        /// </summary>
        public static bool A(DateTime expiry, string config)
        {
            return false;
        }
    }
}
