using System.Data.SqlClient;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// Queries the ID of an AccessLevel...
    /// </summary>
    public class QueryGetAccessLevelID
    {
        /// <summary>
        /// Gets or sets the access level identifier.
        /// </summary>
        /// <value>
        /// The access level identifier.
        /// </value>
        public int? AccessLevelID { get; set; }
    }
}
