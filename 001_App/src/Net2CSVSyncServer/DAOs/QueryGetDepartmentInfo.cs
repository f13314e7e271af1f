using System.Data.SqlClient;
using System.Linq;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// Queries the Info that is found in the Department Dataset in Net2, direct from the database :-(
    /// </summary>
    public class QueryGetDepartmentInfo
    {
        /// <summary>
        /// Gets or sets the department name.
        /// </summary>
        /// <value>
        /// The name of the department.
        /// </value>
        public string DepartmentName { get; set; }
        /// <summary>
        /// Gets or sets the department ID.
        /// </summary>
        /// <value>
        /// The department ID.
        /// </value>
        public int? DepartmentID { get; set; }
    }
}
