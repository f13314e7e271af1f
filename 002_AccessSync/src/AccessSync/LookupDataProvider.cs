/*
 * Reads lookup data through the inherited gateway. It returns a card type name table picked by the
 * access mode, and access level and department names taken from the first column of query results.
 */
using System.Collections.Generic;
using System.Data;
using Net2Base.DAO;

namespace AccessSync
{
    internal class LookupDataProvider : Bridges.OemGateway
    {
        public Dictionary<CardType, string> GetCardTypeLabels()
        {
            var cardTypeEncoded = ResourceStrings.StringTable.GetString215();
            // Only the access mode text decides the result, because one of the two branches always
            // replaces the value set just before this test.
            if (this.GetAccessModeText() == ResourceStrings.StringTable.GetString216())
            {
                cardTypeEncoded = ResourceStrings.StringTable.GetString217();
            } 
            else
            {
                cardTypeEncoded = ResourceStrings.StringTable.GetString215();
            }
            if (cardTypeEncoded == ResourceStrings.StringTable.GetString217())
            {
                return CardTypeNames;
            }
            return AlternateCardTypeNames;                        
        }

        public List<string> GetAccessLevelNames()
        {
            var queryGetAccessLevelName = ResourceStrings.StringTable.GetString218();
            var dsAccessLevelName = base.RunQuery(queryGetAccessLevelName);
            // A result without rows counts as a failed query, and the gateway's last error message
            // is added to the exception text.
            if (!Bridges.DataRowReader.HasRows(dsAccessLevelName, true))
            {
                throw new Bridges.GatewayException(ResourceStrings.StringTable.GetString219() + base.GetLastErrorMessage());
            }
            var accessLevelNameCol = new List<string>();
            foreach (DataRow dr in dsAccessLevelName.Tables[0].Rows)
            {
                // Column 0 is read with a fallback value and then trimmed. A name that is empty
                // after trimming stops the whole read, so callers get either every name or an
                // exception.
                var name = Bridges.DataRowReader.GetString(dr, 0, ResourceStrings.StringTable.GetString41()).Trim();
                if(string.IsNullOrEmpty(name))
                {
                    throw new Bridges.GatewayException(ResourceStrings.StringTable.GetString220());
                }
                accessLevelNameCol.Add(name);
            }
            return accessLevelNameCol;
        }

        public List<string> GetDepartmentNames()
        {
            var queryGetDepartmentName = ResourceStrings.StringTable.GetString221();
            var dsDepartmentName = base.RunQuery(queryGetDepartmentName);
            var depCol = new List<string>();
            // Unlike access level names, the rows are not checked first, names are not trimmed and
            // empty names are kept. With no rows the list is empty.
            foreach (DataRow dr in dsDepartmentName.Tables[0].Rows)
            {
                depCol.Add(Bridges.DataRowReader.GetString(dr, 0, ResourceStrings.StringTable.GetString41()));
            }
            return depCol;
        }
    }
}
