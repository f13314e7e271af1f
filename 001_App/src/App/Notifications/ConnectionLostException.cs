using System;

namespace App.Notifications
{
    /// <summary>
    /// The connection to the access-control server was lost during an import.
    /// </summary>
    public class ConnectionLostException : Exception
    {
    }
}
