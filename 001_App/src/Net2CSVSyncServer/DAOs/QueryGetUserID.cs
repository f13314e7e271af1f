using System.Data.SqlClient;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// Deals with queries to get a User its ID
    /// </summary>
    public class QueryGetUserID
    {
        /// <summary>
        /// Gets the identifier of the user. Will be null if not found...
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public int? UserID { get; set; }
    }
}
