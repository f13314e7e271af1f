using System.Data.SqlClient;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    ///  Queries the VehicleIndex of the vehicle
    /// </summary>
    public class QueryGetVehicleIndex
    {
        /// <summary>
        /// Gets or sets the vehicle index of this user.
        /// </summary>
        /// <value>
        /// The vehicle index.
        /// </value>
        public string VehicleIndex { get; set; }
    }
}
