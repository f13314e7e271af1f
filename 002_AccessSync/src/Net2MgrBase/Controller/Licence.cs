using System;
using Globals;
using Net2CSVSyncServerMgr.Resources;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// The licence page: raises OnLicenceTypeChanged with the chosen kind as int.
    /// </summary>
    public interface I_LicenceController<T> : I_Controller where T : SettingsStoreBase
    {
        event IntValueChangeHandler OnLicenceTypeChanged;
    }

    /// <summary>
    /// Answers whether the manager is licensed for a licence kind.
    /// </summary>
    public interface I_LicenceControl
    {
        string GetLicenceTypeAsString();
        bool IsLicensed(ListItemType kind);
        DateTime? GetLicenceExpirationDate();
    }

    /// <summary>
    /// A licence file can only be verified with the maker's key, which this build does not hold,
    /// so every check refuses: the manager runs unlicensed and says so.
    /// </summary>
    public class LicenceCheck : I_LicenceControl
    {
        public string GetLicenceTypeAsString()
        {
            return Lang.notLicenced;
        }

        public bool IsLicensed(ListItemType kind)
        {
            return false;
        }

        public DateTime? GetLicenceExpirationDate()
        {
            return null;
        }
    }

    /// <summary>
    /// Writing a licence file needs the maker's signing key, which this build does not hold.
    /// </summary>
    public static class LicenceFileWriter<T> where T : SettingsStoreBase
    {
        public static void WriteSettingsFile(T settings, ListItemType kind, string path)
        {
            throw new NotSupportedException("A licence file can only be issued by the maker of the software.");
        }
    }
}
