namespace Net2Base.DAO
{
    /// <summary>
    /// A user field that a CSV column can fill; FieldName is the Net2User property name.
    /// </summary>
    public class UFP
    {
        public UFP(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }

        /// <summary>
        /// The caption the server shows for the field; empty when it has none.
        /// </summary>
        public string UIFieldName { get; set; }

        public override string ToString()
        {
            return FieldName;
        }
    }

    public class StrUFP : UFP
    {
        public StrUFP(string fieldName, int maxFieldLength) : base(fieldName)
        {
            MaxFieldLength = maxFieldLength;
        }

        public int MaxFieldLength { get; private set; }
    }

    public class BoolUFP : UFP
    {
        public BoolUFP(string fieldName) : base(fieldName)
        {
        }

        /// <summary>
        /// The file holds the opposite of the field, as in "NOT Active".
        /// </summary>
        public bool MustBeInverted { get; set; }
    }

    public class IntUFP : UFP
    {
        public IntUFP(string fieldName) : base(fieldName)
        {
        }
    }

    public class DateUFP : UFP
    {
        public DateUFP(string fieldName) : base(fieldName)
        {
            CultureInfoName = System.Globalization.CultureInfo.CurrentCulture.Name;
        }

        /// <summary>
        /// The culture the dates in the file are written in.
        /// </summary>
        public string CultureInfoName { get; set; }
    }

    /// <summary>
    /// Digits kept as text, such as a PIN, of at most MaxLength characters.
    /// </summary>
    public class StrIntUFP : UFP
    {
        public StrIntUFP(string fieldName, int maxLength) : base(fieldName)
        {
            MaxLength = maxLength;
        }

        public int MaxLength { get; set; }
    }
}
