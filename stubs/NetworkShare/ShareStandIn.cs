// Stand-in for Windows' network-share sign-in (mpr.dll WNetAddConnection2 / WNetCancelConnection2),
// which does not exist under Mono on Linux. It signs in to nothing: a "share" is a folder that the
// machine can already reach (a local or mounted path), so only its existence is checked.
using System.IO;

namespace NetworkUtils
{
    internal static class ShareStandIn
    {
        private const int ErrorBadNetName = 67;

        internal static int AddConnection(string remoteName, string password, string userName)
        {
            return Directory.Exists(remoteName) ? 0 : ErrorBadNetName;
        }

        internal static int CancelConnection(string name)
        {
            return 0;
        }
    }
}
