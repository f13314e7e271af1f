/*
 * Maps CSV columns by header name. The setters store the field, card type, key, access level and
 * department names ahead of time. IsDataRow rebuilds the base class's index maps (FieldsByColumn,
 * KeyColumns, CardColumns and the access level and department indexes) from the row it is given
 * and always returns false. It throws when any configured field, key or card column is missing
 * from that row.
 */
using System;
using System.Collections.Generic;
using Net2Base.DAO;
using App.Notifications;
using App.Text;

namespace SyncStrategies
{
    public class CsvColumnSync : UserRowImporter
    {
        /// <summary>
        /// Maps a header name to its field handler; ParseFieldMappings fills it.
        /// </summary>
        private Dictionary<string, Net2Base.DAO.UFP> _fieldsByName = new Dictionary<string, Net2Base.DAO.UFP>();
        private Dictionary<string, Net2CSVSyncServer.DAOs.CsvCardType> _cardTypesByName = new Dictionary<string, Net2CSVSyncServer.DAOs.CsvCardType>();
        private List<string> _keyColumnNames = new List<string>();

        /// <summary>
        /// Stays at StringTable.GetString12() until it is set; IsDataRow compares each header cell
        /// with it.
        /// </summary>
        private string _accessLevelColumnName = StringTable.GetString12();
        private string _departmentColumnName = StringTable.GetString12();

        public CsvColumnSync()
        {
        }

        public void SetUfpColumns(List<string> mappings)
        {
            ParseFieldMappings(mappings);
        }

        public void SetCardTypeColumns(List<string> cardTypes)
        {
            ParseCardTypes(cardTypes);
        }

        private List<string> GetKeyColumnNames()
        {
            return _keyColumnNames;
        }

        public void SetKeyColumnNames(List<string> names)
        {
            // Stores the caller's list itself, not a copy, so later changes to that list are seen
            // here.
            _keyColumnNames = names;
        }

        private string GetAccessLevelColumnName()
        {
            return _accessLevelColumnName;
        }

        public void SetAccessLevelColumnName(string name)
        {
            _accessLevelColumnName = name;
        }

        private string GetDepartmentColumnName()
        {
            return _departmentColumnName;
        }

        public void SetDepartmentColumnName(string name)
        {
            _departmentColumnName = name;
        }

        /// <summary>
        /// Each entry must split on commas into exactly six parts: a header name, an integer card
        /// type, then three flags that are each true only when they equal
        /// StringTable.GetString339(); the sixth part is not read. Example: "Badge,3,x,y,z,w" maps
        /// header Badge to card type 3, while a five-part entry throws. A repeated header name
        /// makes Dictionary.Add throw, and a non-integer type makes int.Parse throw
        /// FormatException.
        /// </summary>
        private void ParseCardTypes(List<string> cardTypes)
        {
            _cardTypesByName.Clear();

            foreach (string s in cardTypes)
            {
                string[] z = s.Split(',');

                if (z.Length == 6)
                {
                    string columnName = z[0];
                    string cardTypeInt = z[1];

                    bool isMifare = z[2] == StringTable.GetString339();
                    bool hasSwappedBytes = z[3] == StringTable.GetString339();
                    bool hasHexFormat = z[4] == StringTable.GetString339();

                    // The constructor takes the hex flag before the swapped-bytes flag, the
                    // reverse of their order in the entry.
                    Net2CSVSyncServer.DAOs.CsvCardType ct = new Net2CSVSyncServer.DAOs.CsvCardType((CardType)int.Parse(cardTypeInt), isMifare, hasHexFormat, hasSwappedBytes);
                    _cardTypesByName.Add(columnName, ct);

                }
                else
                {
                    throw new Exception(StringTable.GetString340()+s);

                }


            }
        }

        /// <summary>
        /// Here k is a header name. Only the first two comma parts of v are used: the field name,
        /// then an option. The option sets MustBeInverted on a BoolUFP when it equals
        /// StringTable.GetString341(), or names the culture of a DateUFP. Example: v
        /// "StartDate,en-GB" gives field StartDate with culture en-GB if that field is a DateUFP.
        /// </summary>
        private void ParseFieldMappings(List<string> mappings)
        {
            _fieldsByName.Clear();

            foreach (string s in mappings)
            {
                // mapping rule format is : col_id:propname(,bool option parameter)
                string k, v;
                SplitPair(s, out k, out v);

                // v could be propname [,inverted)
                string[] p = v.Split(',');

                if (p.Length > 1)
                {
                    v = p[0];
                }

                UFP u = FindFieldByName(v);

                // The exact type is compared, so a subclass of BoolUFP or DateUFP takes neither
                // option.
                if (u.GetType() == typeof(BoolUFP))
                {
                    if (p.Length > 1)
                    {
                        if (p[1] == StringTable.GetString341())
                        {
                            ((BoolUFP)u).MustBeInverted = true;
                        }
                    }
                }

                if (u.GetType() == typeof(DateUFP))
                {
                    if (p.Length > 1) ((DateUFP)u).CultureInfoName = p[1];
                }

                // A header name mapped twice makes Add throw.
                _fieldsByName.Add(k, u);
            }
        }

        /// <summary>
        /// Uses the header row to rebuild the column maps and never keeps it as data. A row shorter
        /// than the number of mapped fields is rejected.
        /// </summary>
        protected override bool IsDataRow(object sender, Globals.CsvRow row)
        {
            // This check runs before the maps are cleared, so a short row leaves the maps from the
            // previous call in place.
            if (row.Count < _fieldsByName.Count)
            {
                throw new SyncException(StringTable.GetString177() + base.GetSourceName() + StringTable.GetString342() +
                    string.Format(StringTable.GetString343(), _fieldsByName.Count, row.Count)
                    + string.Format(StringTable.GetString344(), base.GetDelimiter()));
            }

            CardColumns.Clear();
            FieldsByColumn.Clear();
            KeyColumns.Clear();
            AccessLevelColumn = DepartmentColumn = -1;

            // A key column skips the other checks through continue, so a header listed as a key is
            // never also mapped as a field, card, access level or department column. A field
            // header repeated in the row makes FieldsByColumn.Add throw.
            for (int i = 0; i < row.Count; i++)
            {
                var col = row[i];

                if (GetKeyColumnNames().Contains(col))
                {
                    KeyColumns.Add(i);
                    continue;
                }

                if (_fieldsByName.ContainsKey(col))
                {
                    FieldsByColumn.Add(i, _fieldsByName[col]);
                }

                if (col.Equals(GetAccessLevelColumnName()))
                {
                    AccessLevelColumn = i;
                }

                if (_cardTypesByName.ContainsKey(col))
                {
                    CardColumns.Add(i, _cardTypesByName[col]);
                }

                if (col.Equals(GetDepartmentColumnName()))
                {
                    DepartmentColumn = i;
                }
            }

            // Some columns did not match - we might be dealing with corrupt mapping settings!!
            if (FieldsByColumn.Count != _fieldsByName.Count || KeyColumns.Count != GetKeyColumnNames().Count || _cardTypesByName.Count != CardColumns.Count)
            {
                throw new SyncException(StringTable.GetString345());
            }

            return false;
        }
    }
}
