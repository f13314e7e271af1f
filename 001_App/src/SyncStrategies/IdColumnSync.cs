/*
 * Maps CSV columns by fixed position. Its setters parse the index lists from the settings straight
 * into the base class's maps (FieldsByColumn, KeyColumns, CardColumns and the access level and
 * department columns), so no header is read. IsDataRow accepts a row as data only when its cell
 * count equals the configured column count.
 */
using System;
using System.Collections.Generic;
using Net2Base.DAO;
using App.Notifications;
using App.Text;

namespace SyncStrategies
{
    public class IdColumnSync : UserRowImporter
    {
        /// <summary>
        /// Returns the expected column count stored by SetColumnCount.
        /// </summary>
        public int GetColumnCount()
        {
            return _columnCount;
        }

        /// <summary>
        /// Set from NumCsvColumnsDefined; until then _columnCount is 0.
        /// </summary>
        public void SetColumnCount(int count)
        {
            _columnCount = count;
        }

        public void SetIdUfpMappings(List<string> mappings)
        {
            ParseFieldMappings(mappings);
        }

        public void SetCardTypeColumns(List<string> cardTypes)
        {
            ParseCardTypes(cardTypes);
        }

        public void SetKeyColumns(List<string> columns)
        {
            ParseKeyColumns(columns);
        }

        /// <summary>
        /// A negative value is stored unchanged, and LogSettings treats it as no department column;
        /// SetAccessLevelColumn behaves the same way.
        /// </summary>
        public void SetDepartmentColumn(int column)
        {
            DepartmentColumn = column;
        }

        public void SetAccessLevelColumn(int column)
        {
            AccessLevelColumn = column;
        }

        private int _columnCount;

        public IdColumnSync()
        {
        }

        protected override bool IsDataRow(object sender, Globals.CsvRow row)
        {
            // Every row must have exactly this many cells, no more and no fewer. Example: with a
            // count of 5, a row of 4 or of 6 cells throws SyncException, which ProcessFile logs as
            // an error for that file.
            if (row.Count != GetColumnCount())
            {
                throw new SyncException(StringTable.GetString346() + GetSourceName() + StringTable.GetString347() +
                    string.Format(StringTable.GetString343(), GetColumnCount(), row.Count) + string.Format(StringTable.GetString344(), base.GetDelimiter()));
            }

            return true;
        }

        /// <summary>
        /// Entries that are not integers are logged as warnings and skipped, and if none parse the
        /// setup fails with SyncException. Example: "0", "x", "2" gives key columns 0 and 2 and one
        /// warning.
        /// </summary>
        private void ParseKeyColumns(List<string> columns)
        {
            KeyColumns.Clear();

            foreach (string s in columns)
            {
                int keyColumn;

                if (int.TryParse(s, out keyColumn))
                {
                    KeyColumns.Add(keyColumn);
                }
                else
                {
                    UserRowImporter.Log.Warn(StringTable.GetString348() + s + StringTable.GetString349());
                }
            }

            if (KeyColumns.Count == 0)
            {
                throw new SyncException(StringTable.GetString350() + GetSourceName() + StringTable.GetString351());
            }
        }

        /// <summary>
        /// Uses the same six-part format as CsvColumnSync, except that the first part is a column
        /// index read with int.Parse: a non-numeric index throws FormatException, and a repeated
        /// index makes Add throw.
        /// </summary>
        private void ParseCardTypes(List<string> cardTypes)
        {
            CardColumns.Clear();

            foreach (string s in cardTypes)
            {
                string[] z = s.Split(',');

                if (z.Length == 6)
                {
                    int column = int.Parse(z[0]);
                    string cardTypeInt = z[1];

                    bool isMifare = z[2] == StringTable.GetString339();
                    bool hasSwappedBytes = z[3] == StringTable.GetString339();
                    bool hasHexFormat = z[4] == StringTable.GetString339();

                    Net2CSVSyncServer.DAOs.CsvCardType ct = new Net2CSVSyncServer.DAOs.CsvCardType((CardType)int.Parse(cardTypeInt), isMifare, hasHexFormat, hasSwappedBytes);

                    CardColumns.Add(column, ct);

                }
                else
                {
                    throw new Exception(StringTable.GetString340()+s);

                }
            }
        }

        private void ParseFieldMappings(List<string> mappings)
        {
            FieldsByColumn.Clear();

            foreach (string s in mappings)
            {
                // mapping rule format is : col_id:propname(,bool option parameter)
                string k, v;
                SplitPair(s, out k, out v);

                // The key is a column index, so a non-numeric key throws FormatException; the
                // options are handled as in CsvColumnSync.ParseFieldMappings.
                int iCol = int.Parse(k);


                // v could be propname [,inverted)
                string[] p = v.Split(',');

                if (p.Length > 1)
                {
                    v = p[0];
                }

                UFP u = FindFieldByName(v);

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
                FieldsByColumn.Add(iCol, u);
            }
        }
    }

}
