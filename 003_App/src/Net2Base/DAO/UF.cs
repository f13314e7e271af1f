/*
 * Holds one shared descriptor object per importable user field and groups them into lists by kind,
 * so import code can find a field by its name. The lists hold the same instances as the named
 * fields. SetUIFieldNames and SetPINLength therefore change descriptors in place, and every later
 * reader of a field or a list sees the change.
 */
using System.Collections.Generic;
using System.Linq;
using Bridges;

namespace Net2Base.DAO
{
    /// <summary>
    /// The user fields that can be imported.
    /// </summary>
    public static class UF
    {
        public static readonly StrUFP FirstName = new StrUFP("FirstName", 50);
        public static readonly StrUFP MiddleName = new StrUFP("MiddleName", 50);
        public static readonly StrUFP Surname = new StrUFP("Surname", 50);
        public static readonly StrUFP Telephone = new StrUFP("Telephone", 50);
        public static readonly StrUFP Extension = new StrUFP("Extension", 50);
        public static readonly StrUFP Fax = new StrUFP("Fax", 50);
        public static readonly StrUFP AccessLevelName = new StrUFP("AccessLevelName", 50);
        public static readonly StrUFP DepartmentName = new StrUFP("DepartmentName", 50);
        public static readonly StrIntUFP PIN = new StrIntUFP("PIN", 4);
        public static readonly DateUFP ActivateDate = new DateUFP("ActivateDate");
        public static readonly DateUFP ExpiryDate = new DateUFP("ExpiryDate");
        public static readonly BoolUFP Active = new BoolUFP("Active");
        public static readonly BoolUFP AntiPassbackUser = new BoolUFP("AntiPassbackUser");
        public static readonly BoolUFP AlarmUser = new BoolUFP("AlarmUser");

        /// <summary>
        /// The numbered generic fields exist only inside this list, so they can be reached only
        /// through the lists or a name lookup. The order here is the order in which
        /// AllEditableFields returns the string fields.
        /// </summary>
        public static readonly List<UFP> AllEditableStringFields = new List<UFP>
        {
            FirstName, MiddleName, Surname, Telephone, Extension, Fax,
            new StrUFP("Field1_100", 100), new StrUFP("Field2_100", 100), new StrUFP("Field3_50", 50), new StrUFP("Field4_50", 50),
            new StrUFP("Field5_50", 50), new StrUFP("Field6_50", 50), new StrUFP("Field7_50", 50), new StrUFP("Field8_50", 50),
            new StrUFP("Field9_50", 50), new StrUFP("Field10_50", 50), new StrUFP("Field11_50", 50), new StrUFP("Field12_50", 50),
            new StrUFP("Field13_Memo", 4000), new StrUFP("Field14_50", 50),
            AccessLevelName, DepartmentName
        };

        public static readonly List<UFP> AllEditableDateTimeFields = new List<UFP> { ActivateDate, ExpiryDate };

        public static readonly List<UFP> AllEditableBooleanFields = new List<UFP> { Active, AntiPassbackUser, AlarmUser };

        public static List<UFP> AllEditableFields
        {
            // Builds a new list on every read, ordered strings, then PIN, then dates, then
            // booleans. Adding to or removing from the returned list leaves the lists here
            // unchanged, but changing one of its elements changes the shared descriptor.
            get { return AllEditableStringFields.Concat(new UFP[] { PIN }).Concat(AllEditableDateTimeFields).Concat(AllEditableBooleanFields).ToList(); }
        }

        /// <summary>
        /// The field of that name, or null.
        /// </summary>
        public static UFP GetUserFieldPropertyByFieldName(string fieldName)
        {
            // Matching is exact and case-sensitive, and the first match wins. The field list is
            // rebuilt on every call, so each lookup allocates a new list.
            return AllEditableFields.FirstOrDefault(f => f.FieldName == fieldName);
        }

        /// <summary>
        /// Takes the server's captions (field name, caption) for the fields.
        /// </summary>
        public static void SetUIFieldNames(List<NameValuePair> captions)
        {
            foreach (NameValuePair caption in captions)
            {
                UFP field = GetUserFieldPropertyByFieldName(caption.GetName());
                // A caption whose name matches no field is skipped without error.
                if (field != null)
                {
                    field.UIFieldName = caption.GetValue();
                }
            }
        }

        public static void SetPINLength(int length)
        {
            // Changes the shared PIN descriptor, so the new length applies to every later use of
            // PIN, including through AllEditableFields.
            PIN.MaxLength = length;
        }
    }
}
