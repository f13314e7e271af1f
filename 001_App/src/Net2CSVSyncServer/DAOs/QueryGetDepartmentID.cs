using System.Data.SqlClient;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// The DepartmentID of an item...
    /// </summary>
    public class QueryGetDepartmentID
    {


        /// <summary>
        /// The department ID of this person.
        /// </summary>
        /// <value>
        /// The department identifier.
        /// </value>
        public int? DepartmentID { get; set; }

    }
}
