using System.Data.SqlClient;
using System.Linq;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// Queries the UserId + CardNumber + CardTypeID that is found in the CardInfo, direct from the database :-(
    /// </summary>
    public class QueryGetCardInfo
    {
        /// <summary>
        /// Gets or sets the unique user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public int? UserID { get; set; }
        /// <summary>
        /// Gets or sets the card number.
        /// </summary>
        /// <value>
        /// The card number.
        /// </value>
        public string CardNumber { get; set; }
        /// <summary>
        /// Gets or sets the card type identifier.
        /// </summary>
        /// <value>
        /// The card type identifier.
        /// </value>
        public int? CardTypeID { get; set; }
    }
}
