/*
 * Pairs one imported value with its field descriptor. When constructed, it records a warning if a
 * string value is longer than its string field allows.
 */
namespace Net2Base.DAO
{
    /// <summary>
    /// A value read from a file for one user field.
    /// </summary>
    public class UFPAndValue
    {
        public UFPAndValue(UFP ufProp, object fieldValue)
        {
            UFProp = ufProp;
            FieldValue = fieldValue;
            StrUFP text = ufProp as StrUFP;
            string value = fieldValue as string;
            // Only a string given for a StrUFP field is checked, so 60 characters against a limit
            // of 50 give a warning. The value is kept untruncated, and setting FieldValue later
            // does not recompute the warning.
            if (text != null && value != null && value.Length > text.MaxFieldLength)
            {
                LengthConstraintWarning = string.Format("Value '{0}' of field {1} is longer than {2} characters", value, ufProp, text.MaxFieldLength);
            }
        }

        public UFP UFProp { get; private set; }

        public object FieldValue { get; set; }

        public bool HasWarning
        {
            get { return LengthConstraintWarning != null; }
        }

        public string LengthConstraintWarning { get; private set; }
    }
}
