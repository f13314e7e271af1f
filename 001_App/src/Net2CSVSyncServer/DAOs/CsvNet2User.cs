using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Net2Base.DAO;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// Defines a Net2 user but as saved in a CSV file, can be pumped into a Net2User object, which provides functionality to synchronize with the Net2
    /// database.
    /// </summary>
    public class CsvNet2User
    {
        /// <summary>
        /// The department name
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// The department ID
        /// </summary>
        public int DepartmentID { get; set; }
        /// <summary>
        /// The access level ID
        /// </summary>
        public int AccessLevelID { get; set; }
        /// <summary>
        /// The access level name
        /// </summary>
        public string AccessLevelName { get; set; }
        /// <summary>
        /// Determines whether the user is active or not.
        /// </summary>
        public bool Active { get { return GetActiveFieldValue(); } set { SetActiveFieldValue(value); } }

        /// <summary>
        /// Gets or sets all key values which are found for this user.
        /// </summary>
        public List<string> AllKeyValues { get; set; } = new List<string>();

        /// <summary>
        /// Gets or sets all additional fields and their values, as pairs, defined on this user.
        /// </summary>
        public List<UFPAndValue> AllUserFieldValues { get; set; } = new List<UFPAndValue>();

        /// <summary>
        /// Gets or sets all access means.
        /// </summary>
        public List<PaxtonCard> AllAccessMeans { get; set; } = new List<PaxtonCard>();

        /// <summary>
        /// Gets or sets all access levels names. Usually they are empty however (which means: no access levels), but some CSV parsers may set/support this.
        /// </summary>
        public List<string> AllAccessLevelNames { get; set; } = new List<string>();

        /// <summary>
        /// Gets the key value. The individually defined <see cref="AllKeyValues"/> combined into one string.
        /// </summary>
        public string KeyValue { get { return GetKeyValue(); } }

        /// <summary>
        /// Gets the name of the full. Combination of the name-fields.
        /// </summary>
        public string FullName { get { return GetName(); } }
        
        /// <summary>
        /// Gets or sets the <see cref="UFP"/> property which is used to store the <see cref="KeyValue"/> in.
        /// </summary>
        public static StrUFP Net2KeyField { get; set; }

        /// <summary>
        /// Returns the content of the properties of this user in string format. Designed for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string name = GetName();
            if (string.IsNullOrEmpty(AccessLevelName))
            {
                return string.Format("Name: {0}, dep: '{1}'", name, DepartmentName);
            }
            else
            {
                return string.Format("Name: {0}, dep: '{1}', AL: '{2}'", name, DepartmentName, AccessLevelName);
            }
        }

        /// <summary>
        /// Determines whether this user is valid.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // A user counts as valid only with at least one key value, at least one field value
            // and a name; GetName returns "<No Name>" when all name fields are blank, so that
            // sentinel must stay in step with the text compared here.
            return AllKeyValues.Count > 0 && AllUserFieldValues.Count > 0 && GetName() != "<No Name>";
        }

        /// <summary>
        /// Determines whether the Net2 UFP is present in the CSV. Meaning the <paramref name="net2Field"/> has been
        /// read from the CSV file and stored in the <see cref="AllUserFieldValues"/> of this User.
        /// NOTE: The field may be present as an empty value however!
        /// </summary>
        /// <param name="net2Field">The net2 field.</param>
        /// <returns></returns>
        public bool Net2FieldPresentInCsv(UFP net2Field)
        {
            // The match is on FieldName only, so a field read with an empty value still counts as
            // present.
            return (AllUserFieldValues.FirstOrDefault(x => x.UFProp.FieldName.Equals(net2Field.FieldName)) != null);
        }


        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns></returns>
        private string GetName()
        {
            string fullName = "";
            // Each name part is looked up by field name, and only the first match counts when the
            // CSV holds a field twice. Blank or whitespace-only parts are skipped, so no double
            // spaces appear.
            UFPAndValue nameField = AllUserFieldValues.FirstOrDefault(x => x.UFProp.FieldName == UF.FirstName.FieldName);
            if (nameField != null && !string.IsNullOrWhiteSpace((string)nameField.FieldValue))
            {
                fullName = (string)nameField.FieldValue;
            }

            nameField = AllUserFieldValues.FirstOrDefault(x => x.UFProp.FieldName == UF.MiddleName.FieldName);
            if (nameField != null && !string.IsNullOrWhiteSpace((string)nameField.FieldValue))
            {
                if (fullName == "")
                {
                    fullName = (string)nameField.FieldValue;
                }
                else
                {
                    fullName = fullName + " " + (string)nameField.FieldValue;
                }
            }
            
            nameField = AllUserFieldValues.FirstOrDefault(x => x.UFProp.FieldName == UF.Surname.FieldName);
            if (nameField != null && !string.IsNullOrWhiteSpace((string)nameField.FieldValue))
            {
                if (fullName == "")
                {
                    fullName = (string)nameField.FieldValue;
                }
                else
                {
                    fullName = fullName + " " + (string)nameField.FieldValue;
                }
            }

            // This sentinel is what IsValid tests for; changing the text here without changing it
            // there would make nameless users pass as valid.
            if (fullName == "")
            {
                fullName = "<No Name>";
            }

            return fullName;
        }

        /// <summary>
        /// Gets the active field value.
        /// </summary>
        /// <returns></returns>
        private bool GetActiveFieldValue()
        {
            UFPAndValue active = AllUserFieldValues.FirstOrDefault(x => x.UFProp.FieldName == UF.Active.FieldName);
            // A user with no Active field in the CSV is treated as active. The cast assumes the
            // stored value is a bool and throws otherwise.
            return active == null || (bool)active.FieldValue;
        }

        /// <summary>
        /// Sets the active field value.
        /// </summary>
        /// <param name="activeValue">if set to <c>true</c> [active value].</param>
        private void SetActiveFieldValue(bool activeValue)
        {
            UFPAndValue active = AllUserFieldValues.FirstOrDefault(x => x.UFProp.FieldName == UF.Active.FieldName);
            // When the CSV has no Active field the set is silently dropped, so the getter still
            // returns true afterwards.
            if (active != null)
            {
                active.FieldValue = activeValue;
            }

        }

        /// <summary>
        /// Changes the <see cref="AllKeyValues"/> into one single string value, which can only be maximum the length as defined in <see cref="Net2KeyField"/>; this
        /// can then be used as the contents of this field in Net2. If it is too long it is truncated accordingly! However: no consistency check is applied on all of the previously defined keys; so if they had for example more than one letter, '-' or ','
        /// all over the place the user defined key becomes broken != found in future runs (the CSV linking function)!
        /// </summary>
        /// <returns></returns>
        private string GetKeyValue()
        {
            StringBuilder key = new StringBuilder();
            bool first = true;

            // Keys are joined with '|' in list order, e.g. ["12","AB"] gives "12|AB", so the order
            // in which keys are added decides the stored value.
            foreach (var item in AllKeyValues)
            {
                if (first)
                {
                    key.Append(item);
                    first = false;
                }
                else
                {
                    key.Append("|" + item);
                }
            }
            string compkeyvalue = key.ToString();
            // Net2KeyField is static and must be assigned before the first read of KeyValue, since
            // MaxFieldLength is read from it here.
            if (compkeyvalue.Length > Net2KeyField.MaxFieldLength)
            {
                // With a maximum of 10, "12345|ABCDEF" becomes "12345|ABCD". Two users whose keys
                // share the first characters then get the same stored key.
                string tocutkeyvalue = compkeyvalue.Substring(0, Net2KeyField.MaxFieldLength);
                // FullName is read only for the log text; it does not call back into GetKeyValue,
                // so there is no recursion.
                Globals.ImportLog.WriteLine("Key value: '" + compkeyvalue + "' found for user: '" + FullName + "' is too long to store and is shortened to: '" + tocutkeyvalue + "'");
                return tocutkeyvalue;
            }
            return compkeyvalue;
        }

    }
}
