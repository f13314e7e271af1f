using System.Data.SqlClient;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// Queries the CardNumber of a user.
    /// </summary>
    public class QueryGetGetCardNumber
    {
        /// <summary>
        /// Gets the card number of a user (based on UserID). This one is not available anymore in the Net2 database; based on Cardinfo table (there may be more cards?) ....
        /// </summary>
        /// <value>
        /// The card number.
        /// </value>
        public int? CardNumber { get; set; }
    }
}
