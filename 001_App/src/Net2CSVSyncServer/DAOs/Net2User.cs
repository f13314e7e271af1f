using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Net2Base.DAO;

namespace Net2CSVSyncServer.DAOs
{
    /// <summary>
    /// Defines a pocket object for a user from Net2. Is only used when not using the Net2ProDBDataSet specific
    /// methods.
    /// </summary>
    /////////////////////////////////////////////////////////////////////////////////
    // NOTE: in this class all fields/properties are named exactly the same as in
    //       Net2 so they easily cab be compared to one another!
    /////////////////////////////////////////////////////////////////////////////////
    public class Net2User
    {
        // ReSharper disable once InconsistentNaming
        private static readonly ILog m_logger = LogManager.GetLogger("N2U");

        /// <summary>
        /// The user ID as defined in Net2
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// The first name of the user.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// The middle name of the user.
        /// </summary>
        public string MiddleName { get; set; }

        /// <summary>
        /// The surname of the user.
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// The data on which the user is no longer valid.
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// The time and date when the user is valid from
        /// </summary>
        public DateTime ActivateDate { get; set; }


        /// <summary>
        /// The PIN of the user.
        /// </summary>
        public string PIN { get; set; }

        /// <summary>
        /// The name of the access level this user is enabled for
        /// </summary>
        public string AccessLevelName { get; set; }

        /// <summary>
        /// The accesslevel this user is enabled for. If set to zero the user has no access level. 
        /// </summary>
        public int AccessLevelID { get; set; }

        /// <summary>
        /// The ID of the department
        /// </summary>
        public int DepartmentID { get; set; }

        /// <summary>
        /// Name of the department
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// Main telephone number of the user
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public string Telephone { get; set; }

        /// <summary>
        /// Any extension of the main telephone number of the user
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Mobile number, or fax number, etc
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public string Fax { get; set; }

        /// <summary>
        /// Status of user record. Note that Net2 uses a tri-state boolean where
        /// true = Active
        /// false = Inactive
        /// null = Not configured
        /// This class only handles Active/Inactive as unconfigured has no usage.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// The first custom field.
        /// </summary>
        public string Field1_100 { get; set; }

        /// <summary>
        /// The second custom field.
        /// </summary>
        public string Field2_100 { get; set; }

        /// <summary>
        /// The third custom field.
        /// </summary>
        public string Field3_50 { get; set; }

        /// <summary>
        /// The fourth custom field.
        /// </summary>
        public string Field4_50 { get; set; }

        /// <summary>
        /// The fifth custom field.
        /// </summary>
        public string Field5_50 { get; set; }

        /// <summary>
        /// The sixth custom field.
        /// </summary>
        public string Field6_50 { get; set; }

        /// <summary>
        /// The seventh custom field.
        /// </summary>
        public string Field7_50 { get; set; }

        /// <summary>
        /// The eighth custom field.
        /// </summary>
        public string Field8_50 { get; set; }

        /// <summary>
        /// The ninth custom field.
        /// </summary>
        public string Field9_50 { get; set; }

        /// <summary>
        /// The tenth custom field.
        /// </summary>
        public string Field10_50 { get; set; }

        /// <summary>
        /// The eleventh custom field.
        /// </summary>
        public string Field11_50 { get; set; }

        /// <summary>
        /// The twelveth custom field.
        /// </summary>
        public string Field12_50 { get; set; }

        /// <summary>
        /// The thirteenth custom field.
        /// </summary>
        public string Field13_Memo { get; set; }

        /// <summary>
        /// The fourteenth custom field.
        /// </summary>
        public string Field14_50 { get; set; }

        /// <summary>
        /// Antipassback user if enabled in Net2. If anti-passback is disabled for the user, the user will be able 
        /// to access one or more access points regardless of whether he or she has already accessed those access points. 
        /// This option is useful for trusted members of staff. 
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public bool AntiPassbackUser { get; set; }

        /// <summary>
        /// The alarm user if enable in Net2.
        /// </summary>
        public bool AlarmUser { get; set; }

        /// <summary>
        /// The lock down user if enable in Net2. Enabled users override a lockdown
        /// </summary>
        public bool LockDownUser { get; set; }

        /// <summary>
        /// Indicates whether this user has been synced in as a user yet! If not it may be that, for example, there is
        /// no valid accesslevel yet; which must be created first on the Net2 server.
        /// </summary>
        public bool IsSynced { get; set; }

        /// <summary>
        /// Indicates whether this user has been synced with Net2 allready?
        /// </summary>
        public bool IsHandled { get; set; }

        /// <summary>
        /// The name of the user
        /// </summary>
        public string FullName { get {return GetFullName(false); } }

        /// <summary>
        /// Access cards information. As parsed from CSV. There is always atleast one, else this user cannot be synced. This List is in principle
        /// read only! So do not modify it. To add cards use the <see cref="AddCard(PaxtonCard)"/> method.
        /// </summary>
        public List<PaxtonCard> AllCards { get; private set; }

        /// <summary>
        /// An string array with atleast the fifteenth-1 entries, containing all the custom fields. This to make indexed based
        /// access easier...
        /// </summary>
        public string[] CustomFields { get { return GetCustomFields(); } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net2User"/> class.
        /// </summary>
        public Net2User()
        {
            // -1 marks a user not yet stored in Net2; GetFullName(true) shows "[new user]" for
            // this value.
            UserID = -1;
            AllCards = new List<PaxtonCard>();
            ActivateDate = Globals.DateDefaults.DefaultActivateDate();
            ExpiryDate = Globals.DateDefaults.DefaultExpiryDate();
            Active = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net2User"/> class. Creates a user but
        /// defines the UserId as well.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        public Net2User(int userId) : this()
        {
            UserID = userId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net2User"/> class. Creates a user object
        /// from a CSV user object that is most likely read from a CSV file.
        /// </summary>
        /// <param name="csvUser">The CSV user.</param>
        public Net2User(CsvNet2User csvUser) : this()
        {
            // Fields are set by reflection on property name, so a CSV field whose name matches no
            // property here is skipped without an error.
            foreach (UFPAndValue v in csvUser.AllUserFieldValues)
            {
                SetRawValueByFieldName(v.FieldValue, v.UFProp);
            }

            DepartmentID = csvUser.DepartmentID;
            // A null name from the CSV leaves the current value in place, but the IDs are always
            // copied, even when zero.
            if (csvUser.DepartmentName != null)
            {
                DepartmentName = csvUser.DepartmentName;
            }

            AccessLevelID = csvUser.AccessLevelID;
            if (csvUser.AccessLevelName != null)
            {
                AccessLevelName = csvUser.AccessLevelName;
            }

            // Active is forced to true after the CSV fields are applied, which overrides any
            // Active value read from the CSV.
            Active = true;
        }

        /// <summary>
        /// Gets the name of the full. All name fields combined with a space in between all fields, a name that is not normally shown with Net2 ProManager.
        /// </summary>
        /// <param name="withId">if set to <c>true</c> [with identifier].</param>
        /// <returns></returns>
        public string GetFullName(bool withId)
        {
            List<string> fullName = new List<string>();

            if (!string.IsNullOrEmpty(FirstName))
            {
                fullName.Add(FirstName);
            }

            if (!string.IsNullOrEmpty(MiddleName))
            {
                fullName.Add(MiddleName);
            }

            if (!string.IsNullOrEmpty(Surname))
            {
                fullName.Add(Surname);
            }

            // A placeholder keeps the result from being empty when no name parts are set.
            if (fullName.Count == 0)
            {
                fullName.Add("<User without a name>");
            }

            if (withId)
            {
                if (UserID == -1)
                {
                    // These parts are joined with a space like the rest, giving "Ann Lee , UserId:
                    // 5" with a space before the comma.
                    fullName.Add(", [new user]");
                }
                else
                {
                    fullName.Add(string.Format(", UserId: {0}", UserID));
                }
            }

            return string.Join(" ", fullName.ToArray());
        }

        

        /// <summary>
        /// Gets a field its value, a field as defined on this object by its name as can be defined in the RFP. NULL is returned if not found.
        /// </summary>
        /// <param name="fieldName">The name of the RFP defined in the <see cref="Net2Base.DAO.UF"/> class.</param>
        /// <returns></returns>
        public object GetRawValueFromFieldName(string fieldName) 
        {
            // The lookup is by exact, case-sensitive public property name; an unknown name gives
            // null, not an exception.
            var objInfo = GetType().GetProperty(fieldName);
            if (objInfo != null && objInfo.CanRead)
            {
                return objInfo.GetValue(this, null);
            }

            return null;
        }

        /// <summary>
        /// Adds an <see cref="PaxtonCard"/> to this User. This can then be used, f.i., to sync en remove cards to Net2. 
        /// </summary>
        /// <param name="card">The card.</param>
        public void AddCard(PaxtonCard card)
        {
            AllCards.Add(card);
        }


        /// <summary>
        /// Sets the raw value by field name. An raw value being a value as defined with CSV; string or integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="ufp">The RFP, an object as defined in the RFP class, defining which field/value must be set to this value.</param>
        /// <returns></returns>
        public bool SetRawValueByFieldName(object value, UFP ufp) 
        {
            var objInfo = GetType().GetProperty(ufp.FieldName);

            Type ufpType = ufp.GetType();
            // value is dereferenced before the property check, so a null value throws even for
            // field names this class does not have.
            Type valueType = value.GetType();
            object val = value;

            if (objInfo != null && objInfo.CanWrite)
            {
                if (ufpType == typeof(StrUFP))
                {
                    int max = (ufp as StrUFP).MaxFieldLength;

                    // This branch casts val to string, so a StrUFP field must carry a string
                    // value; any other type throws here.
                    if (((string)val).Length > max)
                    {
                        // For a maximum of 5, "abcdefg" is cut to "abcde".
                        val = ((string)val).Substring(0, max);
                        Globals.ImportLog.WriteLine(string.Format("UFProp: {0} is truncated from: '{1}' to: '{2}'", ufp, value, val));
                    }
                }
                else if (ufpType == typeof(StrIntUFP))
                {

                    int max = (ufp as StrIntUFP).MaxLength;
                    if (valueType == typeof(string))
                    {
                        // An empty string is kept as empty, so a blank CSV cell clears the field.
                        if ((string)value == "")
                        {
                          val = "";  
                        }
                        else
                        {
                            int num;
                            // The text must parse as an int and also fit the length limit; if
                            // either check fails the field is cleared rather than rejected.
                            // Leading zeros are kept because the original text is stored, not the
                            // parsed number.
                            if (!int.TryParse(val as string, out num))
                            {
                                Globals.ImportLog.WriteLine(string.Format("Value: '{0}' (UFProp: {1}) can't be translated to an int, it is ignored!", val, ufp));
                                val = "";
                            }
                            else if (((string)val).Length > max)
                            {
                                Globals.ImportLog.WriteLine(string.Format("Value: '{0}' (UFProp: {1}) is too long, it is ignored!", val, ufp));
                                val = "";
                            }
                        }
                    }
                    else if (valueType == typeof(int))
                    {
                        // An int is stored as its decimal text, so the property receives a string;
                        // with a maximum of 4, 12345 is too long and the field is cleared.
                        val = ((int)val).ToString();
                        if(((string)val).Length > max)
                        {
                            Globals.ImportLog.WriteLine(string.Format("PIN Value: '{0}' (UFProp: {1}) is too long, it is ignored!", val, ufp));
                            val = "";
                        }
                    }
                    
                }
                
                // Values of other UFP types are passed through unchanged, so the value type must
                // match the property type or SetValue throws.
                objInfo.SetValue(this, val, null);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the custom fields. Filled in a dirty way at startup!
        /// </summary>
        /// <returns></returns>
        private string[] GetCustomFields() 
        {
            // Slot 0 is left null so that CustomFields[n] holds custom field n, for n from 1 to
            // 14. The array is rebuilt on every read, so writing to it does not change the user.
            return new string[] {null, // dummy, start at own index number. For correct field use!
                                    Field1_100,
                                    Field2_100,
                                    Field3_50,
                                    Field4_50, 
                                    Field5_50, 
                                    Field6_50, 
                                    Field7_50, 
                                    Field8_50, 
                                    Field9_50, 
                                    Field10_50,
                                    Field11_50,
                                    Field12_50,
                                    Field13_Memo,
                                    Field14_50};
        }
    }
}
