/*
 * Opens an authenticated connection to a remote share in the constructor and drops it in Dispose,
 * so the connection lasts as long as a using block. On Windows both steps go through the mpr.dll
 * networking calls; elsewhere the same path, password and user name go to ShareStandIn. A failed
 * connect throws, so any object that gets built had its connect call return zero.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;

namespace NetworkUtils
{
    /// <summary>
    /// Signs in to a network share with the given credentials for as long as the object lives.
    /// </summary>
    public class SharedFolder : IDisposable
    {
        private readonly string _path;

        public SharedFolder(string path, NetworkCredential credentials)
        {
            _path = path;
            NetResource resource = new NetResource { Scope = 2, ResourceType = 1, DisplayType = 3, RemoteName = path };
            string userName = string.IsNullOrEmpty(credentials.Domain) ? credentials.UserName : credentials.Domain + "\\" + credentials.UserName;
            int result = IsWindows ? WNetAddConnection2(resource, credentials.Password, userName, 0)
                : ShareStandIn.AddConnection(resource.RemoteName, credentials.Password, userName);
            if (result != 0)
            {
                throw new Win32Exception(result, "Cannot open the share " + path + " (error " + result + ")");
            }
        }

        public void Dispose()
        {
            if (IsWindows)
            {
                // Force is true, so the connection is dropped even with files open on it; the
                // return code is not checked.
                WNetCancelConnection2(_path, 0, true);
            }
            else
            {
                ShareStandIn.CancelConnection(_path);
            }
        }

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Sequential layout and field order must match the native structure the Windows call
        /// reads; reordering or removing fields would misalign every field after the change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class NetResource
        {
            public int Scope;
            public int ResourceType;
            public int DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);
    }
}
