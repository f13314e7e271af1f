/*
 * Binds one Net2 user field to a CSV column, holding the column index, an optional column name,
 * and error and warning texts. Subclasses either fix the Net2 reference for a special column or
 * add conversion options for bool, date and card values. A field counts as assigned when its
 * column index is non-negative, except the key field, which counts as assigned once it has at
 * least one key column. Two small query classes each hold a single name result.
 */
using Net2Base;
using Net2Base.DAO;
using System.Collections.Generic;

namespace Net2CSVSyncServerMgr.DAOs
{
    public class CsvNet2UserField
    {
        public int CsvColumnIndex
        {
            get
            {
                return m_columnIndex;
            }
            set
            {
                // Only exactly -1 clears the stored name; other negative values keep it, although
                // the field still counts as unassigned.
                m_columnIndex = value;
                // reset the csv column name, if set explicitly to -1
                if (value == -1)
                {
                    m_columnName = "";
                }
            }
        }
        public bool IsAssigned
        {
            get
            {
                // Virtual so that the key field can judge assignment by its key column list
                // instead of the index.
                return GetIsAssigned();
            }
        }
        public string CsvColumnName
        {
            get 
            { 
                // Never returns an empty string, because GetColumnName falls back to a generated
                // label.
                return GetColumnName(); 
            }
            set 
            { 
                m_columnName = value;
            }
        }
        public string Net2FieldReference { get; set; }
        public string Net2DisplayName { get; set; }
        public bool HasWarning
        {
            get { return !string.IsNullOrEmpty(WarningMessage);  }
        }
        public bool HasCsvNet2RelationError
        {
            get { return !string.IsNullOrEmpty(ErrorMessage);  }
        }

        /// <summary>
        /// Both texts start empty, so HasWarning and HasCsvNet2RelationError are false until a
        /// message is set.
        /// </summary>
        public string ErrorMessage { get; set; } = "";
        public string WarningMessage { get; set; } = "";

        protected string m_columnName = "";
        protected int m_columnIndex = -1;
        public CsvNet2UserField(string fieldDisplayName, string fieldRefName)
        {
            // csvcolumn index is -1 by default -> not assigned

            Net2FieldReference = fieldRefName;
            Net2DisplayName = fieldDisplayName;
        }
        /// <summary>
        /// The reference name also serves as the display name that ToString returns.
        /// </summary>
        public CsvNet2UserField(string fieldRefName) : this(fieldRefName, fieldRefName) { }

        protected virtual bool GetIsAssigned()
        {
            return m_columnIndex >= 0;
        }
        public override string ToString()
        {
            return Net2DisplayName;
        }

        /// <summary>
        /// An explicit name wins over the index. With no name, index 3 gives "Column_3" and index
        /// -1 gives "&lt;Unassigned column&gt;".
        /// </summary>
        protected string GetColumnName()
        {
            if (string.IsNullOrEmpty(m_columnName))
            {
                if (m_columnIndex >= 0)
                {
                    return string.Format("Column_{0}", CsvColumnIndex);
                }
                return "<Unassigned column>";
            }
            return m_columnName;
        }
    }

    public class CsvNet2BoolField : CsvNet2UserField
    {
        public bool InvertBoolValue { get; set; }
        public CsvNet2BoolField(string fieldRefName) : base(fieldRefName, fieldRefName) { }
        public CsvNet2BoolField(string fieldDisplayName, string fieldRefName) : base(fieldDisplayName, fieldRefName) { }
    }
    public class CsvNet2DateField : CsvNet2UserField
    {
        public string CultureInfoName { get; set; }
        public CsvNet2DateField(string fieldRefName) : base(fieldRefName, fieldRefName) { }
        public CsvNet2DateField(string fieldDisplayName, string fieldRefName) : base(fieldDisplayName, fieldRefName) { }
    }

    public class CsvNet2AccessLevel : CsvNet2UserField
    {
        public CsvNet2AccessLevel() : base(Net2References.Instance.ACCESS_LEVEL_COLUMN) { }
    }

    public class CsvNet2Department : CsvNet2UserField
    {
        public CsvNet2Department() : base(Net2References.Instance.DEPARTMENT_COLUMN) { }
    }

    public class CsvNet2PIN : CsvNet2UserField
    {
        public CsvNet2PIN() : base(UF.PIN.FieldName) { }
    }

    public class CsvNet2Card : CsvNet2UserField
    {
        /// <summary>
        /// Contains information about the csv value for creating
        /// a cardnumber string.
        /// </summary>
        public CardInfo AccessMeansInfo { get; set; }

        public CsvNet2Card() : base(Net2References.Instance.CARD_COLUMN)
        {
            // The card field starts with every format option off and no card type, so card values
            // are read as plain numbers until configured.
            AccessMeansInfo = new CardInfo();
            AccessMeansInfo.CardType = Net2Base.DAO.CardType.None;
            AccessMeansInfo.HasBytesReversed = false;
            AccessMeansInfo.IsMifareCard = false;
            AccessMeansInfo.IsInHexFormat = false;
            AccessMeansInfo.IsCardTypeEncoded = false;
        }
    }

    public class CsvNet2LicencePlate : CsvNet2UserField
    {
        public CsvNet2LicencePlate() : base(Net2References.Instance.LICENCE_PLATE_COLUMN) { }
    }

    public class CsvNet2NotAssigned : CsvNet2UserField
    {
        public CsvNet2NotAssigned() : base(Net2References.Instance.NOT_ASSIGNED_COLUMN) { }
    }

    public class CsvNet2Key : CsvNet2UserField
    {
        /// <summary>
        /// A key can be made of several CSV columns, so it uses this list instead of the single
        /// inherited index.
        /// </summary>
        public List<ColumnNameIndex> CsvKeyColumnNameIndexes { get; set; }
        public CsvNet2Key() : base(Net2References.Instance.KEY_COLUMN)
        {
            CsvKeyColumnNameIndexes = new List<ColumnNameIndex>();
        }

        /// <summary>
        /// Ignores the inherited column index, so setting CsvColumnIndex alone does not make the
        /// key assigned.
        /// </summary>
        protected override bool GetIsAssigned()
        {
            return CsvKeyColumnNameIndexes.Count > 0;
        }
    }


    #region queries
    /// <summary>
    /// Helper class used to get the department name
    /// </summary> 
    public class QueryGetDepartmentName
    {
        /// <summary>
        /// A holder for a single department name result, with no other members.
        /// </summary>
        public string DepartmentName { get; set; }
        public QueryGetDepartmentName()
        {
        }
    }

    /// <summary>
    /// Helper class used to get the access level name
    /// </summary> 
    public class QueryGetAccessLevelName
    {
        /// <summary>
        /// A holder for a single access level name result, with no other members.
        /// </summary>
        public string AccessLevelName { get; set; }
        public QueryGetAccessLevelName()
        {
        }
    }

    #endregion
}
