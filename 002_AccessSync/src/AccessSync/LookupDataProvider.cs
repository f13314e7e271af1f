using System.Collections.Generic;
using System.Data;
using B = global::B;
using Net2Base.DAO;

namespace AccessSync
{
    /// <summary>
    /// Reads card type labels and access level and department names for the settings screens.
    /// </summary>
    internal class LookupDataProvider : B.BV
    {
        public Dictionary<CardType, string> GetCardTypeLabels()
        {
            var cardTypeEncoded = ResourceStrings.StringTable.GetString215();
            if (this.q() == ResourceStrings.StringTable.GetString216())
            {
                cardTypeEncoded = ResourceStrings.StringTable.GetString217();
            } 
            else
            {
                cardTypeEncoded = ResourceStrings.StringTable.GetString215();
            }
            // Picks between the two label sets by comparing against the same string assigned
            // above, so both branches must keep using matching table entries.
            if (cardTypeEncoded == ResourceStrings.StringTable.GetString217())
            {
                return B.BV.H();
            }
            return B.BV.h();                        
        }

        public List<string> GetAccessLevelNames()
        {
            var queryGetAccessLevelName = ResourceStrings.StringTable.GetString218();
            var dsAccessLevelName = base.b<Net2CSVSyncServerMgr.DAOs.QueryGetAccessLevelName>(queryGetAccessLevelName);
            // An empty or failed result is an error here, unlike GetDepartmentNames, which returns
            // an empty list.
            if (!B.Bg.A(dsAccessLevelName, true))
            {
                throw new a.aa(ResourceStrings.StringTable.GetString219() + base.m());
            }
            var accessLevelNameCol = new List<string>();
            foreach (DataRow dr in dsAccessLevelName.Tables[0].Rows)
            {
                var name = B.Bg.A(dr, 0, ResourceStrings.StringTable.GetString41()).Trim();
                // A blank name after trimming aborts the whole load instead of skipping the row.
                if(string.IsNullOrEmpty(name))
                {
                    throw new a.aa(ResourceStrings.StringTable.GetString220());
                }
                accessLevelNameCol.Add(name);
            }
            return accessLevelNameCol;
        }

        public List<string> GetDepartmentNames()
        {
            var queryGetDepartmentName = ResourceStrings.StringTable.GetString221();
            var dsDepartmentName = base.b<Net2CSVSyncServerMgr.DAOs.QueryGetDepartmentName>(queryGetDepartmentName);
            var depCol = new List<string>();
            foreach (DataRow dr in dsDepartmentName.Tables[0].Rows)
            {
                // Department names are added untrimmed and may be empty.
                depCol.Add(B.Bg.A(dr, 0, ResourceStrings.StringTable.GetString41()));
            }
            return depCol;
        }
    }
}
