using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

using log4net;

using Net2Base.DAO;
using Net2Base.Generic;
using Net2MgrBase.Controller;

using Net2CSVSyncServer.BLL;
using Globals;
using Net2CSVSyncServerMgr.DAOs;
using Net2CSVSyncServer.DAOs;
using AccessSync;

namespace Net2CSVSyncServerMgr.Controller
{
    public abstract class CsvBaseCtrl
    { 
        protected static readonly ILog m_logger = LogManager.GetLogger("CsvCtrl");

        protected ISyncManager m_panel = null;
        public List<ColumnNameIndex> AllCardTypes
        {
            set
            {
                m_allCardTypes = value;
                m_panel?.CardTypes = value;
            }
        }
        
        public string UserMarkerFieldName { get; set; }
        public string UserKeyFieldName { get; set; }

        public bool DepartmentColumnIsAssigned { get => GetDepartmentColumnIsAssigned(); }
        public bool AccessLevelColumnIsAssigned { get => GetAccessLevelColumnIsAssigned(); }
        public bool CardAndOrLpColumnIsAssigned { get => GetCardAndOrLicenceplateColumnIsAssigned(); }
        public List<string> AllCsvDepartments { get => GetAllCsvDepartmentNames(); }
        public List<string> AllCsvAccessLevels { get => GetAllCsvAccessLevelNames(); }
        public char CommentChar { get; set; }

        private int m_numColsExpected = -1;
        protected bool m_valid = false;
        public event BoolValueChangeHandler OnValidityChanged;

        protected bool m_activated = false;

        protected bool m_exampleCsvSuccessfullyLoaded = false;
        protected List<CsvNet2UserField> m_allCnufList = new List<CsvNet2UserField>();
        protected List<ColumnNameIndex> m_allCardTypes = null;
        protected List<CsvRow> m_lstCsvDataRows = new List<CsvRow>();

        protected SyncSettings m_settings = null;
        protected char m_sepCharUsed;

        protected CultureInfo[] m_cultureInfos = new CultureInfo[] { new CultureInfo("nl-NL"), new CultureInfo("de-DE"), new CultureInfo("fr-FR"), new CultureInfo("en-GB"), new CultureInfo("en-US") }; //09/06/2006 etc.

        protected static List<char> m_allPossibleSepChars = new List<char>() { ';', ',', ':', '|', '\t', '~', '/' }; //tab is handled as a single char
        
        protected CsvBaseCtrl()
        {
        }

        public string CsvFolder
        {
            get { return m_panel.InitialFolder; }
            set { m_panel.InitialFolder = value; }
        }
        
        public bool CsvContainsDuplicateLicensePlates
        {
            get; private set;
        }

        /// <summary>
        /// Raises the event with m_valid, not the argument, so callers set m_valid first.
        /// </summary>
        protected void CallOnValidityChanged(bool valid)
        {
            OnValidityChanged?.Invoke(this, m_valid);
        }
       
        
        //returns true if Header has more or equal amount of columns than there are non-empty columnnames available.
        protected virtual bool SetHeaderRow(CsvRow headerRow)
        {
            return true;
        }

        //returns whether the department column is assigned
        private  bool GetDepartmentColumnIsAssigned()
        {
            CsvNet2UserField depCnuf = m_allCnufList.FirstOrDefault(x => x is CsvNet2Department);
            if (depCnuf != null)
            {
                return depCnuf.IsAssigned;
            }

            m_logger.Error("Could not find the DepartmentCNUF");
            return false;
        }

        //returns whether the access level column is assigned
        private bool GetAccessLevelColumnIsAssigned()
        {
            CsvNet2UserField alCnuf = m_allCnufList.FirstOrDefault(x => x is CsvNet2AccessLevel);
            if (alCnuf != null)
            {
                return alCnuf.IsAssigned;
            }

            m_logger.Error("Could not find the AccessLevelCNUF");
            return false;
        }

        private bool GetCardAndOrLicenceplateColumnIsAssigned()
        {
            CsvNet2UserField cardCnuf = m_allCnufList.FirstOrDefault(x => x is CsvNet2Card);
            CsvNet2UserField lpCnuf = m_allCnufList.FirstOrDefault(x => x is CsvNet2LicencePlate);

            bool cardIsAssigned = false;
            bool lpIsAssigned = false;

            if (cardCnuf != null)
            {
                cardIsAssigned = cardCnuf.IsAssigned;
            }
            else
            {
                m_logger.Error("Could not find the CardCNUF");
            }
            
            if (lpCnuf != null)
            {
                lpIsAssigned = lpCnuf.IsAssigned;
            }
            else
            {
                m_logger.Error("Could not find the LPCNUF");
            }

            return cardIsAssigned || lpIsAssigned;
        }

        //returns list of all csv departments names(unique)
        private List<string> GetAllCsvDepartmentNames()
        {
            CsvNet2UserField depCnuf = m_allCnufList.FirstOrDefault(x => x is CsvNet2Department);
            return GetUniqueCsvColumnDataByCnuf(depCnuf);
        }

        //returns list of all csv access level names(unique)
        private List<string> GetAllCsvAccessLevelNames()
        {            
            CsvNet2UserField accLvlCnuf = m_allCnufList.FirstOrDefault(x => x is CsvNet2AccessLevel);
            return GetUniqueCsvColumnDataByCnuf(accLvlCnuf);
        }

        //returns list of all values of a csv column(unique),useful for Department and access level columns
        private List<string> GetUniqueCsvColumnDataByCnuf(CsvNet2UserField cnuf)
        {
            List<string> ret = new List<string>();

            if (cnuf != null && cnuf.IsAssigned)
            {
                int colIdx = cnuf.CsvColumnIndex;

                foreach (CsvRow row in m_lstCsvDataRows)
                {
                    string depVal = row[colIdx];

                    // Blank values are dropped and each name kept once; the result is sorted with
                    // the default string comparison.
                    if (!string.IsNullOrWhiteSpace(depVal) && !ret.Contains(depVal))
                    {
                        ret.Add(depVal);
                    }                    
                }

            }

            ret.Sort(); //Sort it alphabetically

            return ret;
        }

        private List<string> GetColumnNamesByIndex(List<ColumnNameIndex> lstColNameIdx)
        {
            List<string> lstRet = new List<string>();

            foreach (ColumnNameIndex col in lstColNameIdx)
            {
                string colName = "'" + col.Name + "'";
                lstRet.Add(colName);
            }

            return lstRet;
        }
        
        public void Activate()
        {
            m_panel.IsActive = true;
            m_activated = true;
            m_logger.Debug("Activated");
        }

          
        
        public void DeActivate()
        {
            m_panel.IsActive = false;
            m_logger.Debug("Deactivated");
        }

        //Main init
        public void Init()
        {            
        }

        //The allCNUFlist is a hardcoded list of all possible net2 fields which cannot be editted. 
        //(This is not the case for the allCustomCNUFList which is a variable list of fields, customized at runtime.)        
        private void AddNet2Attributes()
        {
            foreach (UFP ufField in UF.AllEditableStringFields) //all strings with or without datatable
            {
                string displayName = String.IsNullOrEmpty(ufField.UIFieldName)? ufField.FieldName : ufField.UIFieldName;
                m_allCnufList.Add(new CsvNet2UserField(displayName, ufField.FieldName));
            }
        
            m_allCnufList.Add(new CsvNet2PIN());

            foreach (UFP ufField in UF.AllEditableDateTimeFields)
            {
                m_allCnufList.Add(new CsvNet2DateField(ufField.FieldName));
            }
        
            foreach (UFP ufField in UF.AllEditableBooleanFields)
            {
                m_allCnufList.Add(new CsvNet2BoolField(ufField.FieldName));
            }
        }

        protected  void GetCurrentSettings(List<string> lstUserFieldCsvRelation, List<string> lstKeyFieldCsvRelation, List<string> lstCardFieldCsvRelation)
        {
            foreach (CsvNet2UserField cnuf in m_allCnufList)
            {
                if (cnuf.IsAssigned)
                {
                    string val = GetKey(cnuf);

                    Type TypeOfCnuf = cnuf.GetType();

                    // Date fields are saved only when given a culture; date fields with a null
                    // culture are not written.
                    if (TypeOfCnuf == typeof(CsvNet2BoolField)) //Invert-able attribute
                    {
                        if ((cnuf as CsvNet2BoolField).InvertBoolValue)
                        {
                            val += ",NOT";
                        }
                        lstUserFieldCsvRelation.Add(val);
                    }
                    else if (TypeOfCnuf == typeof(CsvNet2DateField)) //Embedded date-attribute
                    {
                        CsvNet2DateField cndf = cnuf as CsvNet2DateField;

                        if (cndf.CultureInfoName != null)
                        {
                            val += "," + (cnuf as CsvNet2DateField).CultureInfoName; //e.g.: CsvColumnIndex,Datefield,Dateformat

                            lstUserFieldCsvRelation.Add(val);
                        }
                    }
                    else if (TypeOfCnuf == typeof(CsvNet2Card))
                    {
                        lstCardFieldCsvRelation.Add(GetCardSetting(cnuf as CsvNet2Card));
                    }
                    else if (TypeOfCnuf == typeof(CsvNet2LicencePlate))
                    {
                        lstCardFieldCsvRelation.Add(GetLicencePlateSetting(cnuf as CsvNet2LicencePlate));
                    }
                    else if (TypeOfCnuf == typeof(CsvNet2Key))
                    {
                        // Key columns are saved by column name, not index, so reloading depends on
                        // the sample file's header names.
                        foreach (ColumnNameIndex idxAndCsvColName in (cnuf as CsvNet2Key).CsvKeyColumnNameIndexes)
                        {
                            lstKeyFieldCsvRelation.Add(idxAndCsvColName.Name);
                        }
                    }
                    else if (TypeOfCnuf == typeof(CsvNet2UserField) || TypeOfCnuf == typeof(CsvNet2PIN))
                    {
                        lstUserFieldCsvRelation.Add(val);
                    }
                }
            }
        }

        //returns whether the row has the same number of columns as the first row read
        private bool CheckColumnCount(CsvRow csvRow)
        {
            // The first counted row, header or data, fixes the expected column count;
            // ParseAndHandleCsvFile resets it to -1 before each file.
            if (m_numColsExpected == -1)
            {
                m_numColsExpected = csvRow.Count;
            }

            return(m_numColsExpected == csvRow.Count);
        }

        //possibly remove markerfield, keyfield from listview
        private void RemoveMarkerAndKeyFields()
        {
            RemoveItemByFieldReferenceFromList(UserMarkerFieldName);
            RemoveItemByFieldReferenceFromList(UserKeyFieldName);
        }

        private void RemoveItemByFieldReferenceFromList(string fieldBaseName)
        {
            CsvNet2UserField nuf = m_allCnufList.First(x => x.Net2FieldReference.Equals(fieldBaseName));
            m_allCnufList.Remove(nuf);
        }

        //This is called back when the user has updated custom Userfields 
        public virtual void UserFieldsReady()
        {
            // Rebuilds the whole field list, so all earlier assignments are dropped and restored
            // from settings.
            m_allCnufList.Clear();
            AddSpecialAttributes();  //AccessLevelCNUF, DepartmentCNUF etc.
            AddNet2Attributes();
            // Uses First, which throws if either field name is missing from the list.
            RemoveMarkerAndKeyFields();
          
            if(LoadExampleCsvFile())
            {
                // Settings are applied only after a sample file loads, because column names are
                // resolved to indexes in that file.
                AssignNet2UserFieldCsvColumnsFromSettings();//Assign CsvColumnNames to the related (By Net2 field) Net2UserFelds      
                AssignDepartmentCsvColumnFromSettings();//Assign CsvColumnNames for Departments
                AssignAccessLevelCsvColumnFromSettings();//Assign CsvColumnNames for AccessLevel
                AssignKeyCsvColumnsFromSettings();//Assign CsvColumnNames for keys
                AssignCardLicencePlateCsvColumnFromSettings();//Assign CsvColumnNames for card or License plate

                m_valid = CheckAllColumnContent();
            }
            else
            {
                m_valid = false;
                m_lstCsvDataRows.Clear();
            }
            
            m_panel.UserFields = m_allCnufList;
            m_panel.Rows = m_lstCsvDataRows;

            UpdateDetailsPanel();
            CallOnValidityChanged(m_valid);
        }
        
         
        //Should be used sparingly, as these are not true Net2 UserFields nor ufAttributes.
        //The allCustomCNUFlist manages these kind of attributes. Most Net2 UserFields can and should be derived from the allCNUFlist         
        private void AddSpecialAttributes()
        {
            // Kept first in the list so it stays at a fixed position.
            m_allCnufList.Add(new CsvNet2NotAssigned()); //Commend should be at top(or bottom), after sorting there is a chance it will not be the expected anymore (clicking rows will result in arrayOutOfBoundExceptions)
            m_allCnufList.Add(new CsvNet2Key());
            //Specials: non standard editable userfields: Access level, department, cardtype or Licenceplate
            m_allCnufList.Add(new CsvNet2AccessLevel());
            m_allCnufList.Add(new CsvNet2Department());
            m_allCnufList.Add(new CsvNet2Card());
            m_allCnufList.Add(new CsvNet2LicencePlate());
        }

       
        /// <summary>
        /// Determine the seperator character by doing a row count with all possible seperator characters
        /// </summary>
        /// <param name="csvFile">CSV file to be parsed.</param>
        /// <returns>the character with the most-columns-column-count. then SinglecsvColumn.</returns>
        private char DetermineSepChar(string csvFile)
        {
            CsvRow csvRow = new CsvRow();
            // Stays (char)0 when no candidate gives a row with more than zero columns.
            char sepChar = (char)0; // assume no sepChar
            int maxCols = 0;
            
            foreach (char curChar in m_allPossibleSepChars) //check for all presumably SepChars
            {
                csvRow.Clear();
                // Each candidate separator is tried on a fresh reader, so every trial reads the
                // same first row; the one that splits it into the most columns wins.
                using (CsvReader csvSR = new CsvReader(csvFile))
                {
                    //requires at least one occurence of a sepChar, or defaults to defaultSepchar (determined by current culture sepChar or whatever you want.
                    csvSR.SepChar = curChar;
                    csvSR.ReadCsvRow(csvRow);
                    //csvRow should contain the columns in case of this curChar being the correct one
                    if (csvRow.Count > maxCols)
                    {
                        maxCols = csvRow.Count;
                        sepChar = curChar;
                    }
                }

            }
            return sepChar;
        }

        
        //Helper function, returns true if the contents of LstArg1 is different from LstArg2 
        protected bool IsDifferent<T>(List<T> lst1, List<T> lst2)
        {            
            // Lists are compared as sets of members ignoring order, with equal counts required, so
            // [a,a,b] and [a,b,b] count as equal.
            if(lst1 == null && lst2 == null)
            {
                return false;
            }

            if (lst1 == null && lst2 != null || lst1 != null && lst2 == null || lst1.Count != lst2.Count)
            {
                return true;
            }

            foreach (var item in lst1)
            {
                if (!lst2.Contains(item))
                {
                    return true;
                }
            }
           
            return false;
        }

        protected bool IsValidCsvColumnIndex(int colIdx) {
            // Valid only when the index lies inside the first data row; with no data rows no index
            // is valid.
            return (m_lstCsvDataRows.Count > 0) && (m_lstCsvDataRows[0].Count > colIdx) && (colIdx >= 0);
        }


        private void AssignKeyCsvColumnsFromSettings()
        {            
            List<string> keyFieldCsvRelations = GetKeyColumnsFromSettings();

            CsvNet2Key csvKey = m_allCnufList.First(x => x is CsvNet2Key) as CsvNet2Key;

            foreach (string curSetting in keyFieldCsvRelations)
            {
                int csKeyIdx = GetCsvColIndexByCsvColName(curSetting);

                // Key columns missing from the sample file are skipped, so the key may end with
                // fewer columns than stored.
                if (csKeyIdx == -1)
                {
                    m_logger.Info("Key column: '" + curSetting + "' is not " +
                        "present in example CSV file: '" + m_panel.ExampleFile + "'");
                }
                else
                {
                    csvKey.CsvKeyColumnNameIndexes.Add(new ColumnNameIndex(csKeyIdx, curSetting));
                }
            }
        }

        private void AssignCardLicencePlateCsvColumnFromSettings()
        {
            List<string> lstCardSettings = GetCardColumnFromSettings();
            List<string> lstExtraCardSettings = new List<string>();

            CsvNet2Card csvCard = m_allCnufList.First(x => x is CsvNet2Card) as CsvNet2Card;
            CsvNet2LicencePlate csvLP = m_allCnufList.First(x => x is CsvNet2LicencePlate) as CsvNet2LicencePlate;

            foreach (string curSetting in lstCardSettings)
            {
                string csvCardColName = GetExtraSplitValues(curSetting, lstExtraCardSettings);
                int csCardOrLPIdx = GetCsvColIndexByCsvColName(csvCardColName);

                if (!IsValidCsvColumnIndex(csCardOrLPIdx))
                {
                    m_logger.Info("Card/licenceplate col: '" + csvCardColName + "' is not " +
                    "present in the current example csvFile: '" + m_panel.ExampleFile + "'");
                }
                else
                {
                    // Five extra values are required; a setting whose card type is CardType.Any is
                    // taken as a licence plate column, any other as a card column.
                    if (lstExtraCardSettings.Count == 5) // if it equals five then 5 extra settings which make this a LP or a MifareCard
                    {
                        CardInfo cardInfo = ReadCardInfo(lstExtraCardSettings);

                        // When several settings match, the last one of each kind wins.
                        if (cardInfo.CardType == CardType.Any) //if set cardType is 'Any' (7) it is a LP
                        {
                            csvLP.CsvColumnName = csvCardColName;
                            csvLP.CsvColumnIndex = csCardOrLPIdx;
                        }
                        else
                        {
                            csvCard.AccessMeansInfo = cardInfo;
                            csvCard.CsvColumnName = csvCardColName;
                            csvCard.CsvColumnIndex = csCardOrLPIdx;
                        }
                    }
                    else
                    {
                        m_logger.Warn("Found invalid value setting: '" + curSetting + "'");
                    }
                }
            }
        }

        private void AssignNet2UserFieldCsvColumnsFromSettings()
        {            
            List<string> columnNameFieldNameRelations = GetColumnNameFieldNameRelationFromSetting();
            List<string> extraUserFieldSettings = new List<string>();

            foreach (string relation in columnNameFieldNameRelations)
            {
                if(GetSplitValues(relation, out string valueA, out string valueB))
                {
                    string csvColumnName = valueA;
                    string net2UserField = valueB;

                    int csvColumnIndex = GetCsvColIndexByCsvColName(csvColumnName);

                    // This is the case when settings file holds preferences about the example csv file, and current csv file to parse, differ
                    if (csvColumnIndex == -1)
                    {
                        // An empty column name in settings is skipped silently instead of logged.
                        if(csvColumnName != "")
                        {
                            m_logger.Info("Column: '" + csvColumnName + "' " +
                                "is NOT present in example CSV file: " + m_panel.ExampleFile);
                        }
                    }
                    else
                    {
                        net2UserField = GetExtraSplitValues(net2UserField, extraUserFieldSettings);
                        CsvNet2UserField cnuf = m_allCnufList.FirstOrDefault(x => x.Net2FieldReference.Equals(net2UserField));
                        
                        if (cnuf != null)
                        {
                            cnuf.CsvColumnName = csvColumnName;
                            cnuf.CsvColumnIndex = csvColumnIndex;                            
                            
                            if(extraUserFieldSettings.Count > 0)
                            {
                                // Only for Bool or Datetime fields we do operate special code 
                                // (see function GetExtraSplitValues) 
                                if (cnuf is CsvNet2BoolField && extraUserFieldSettings[0] == "NOT")
                                {
                                    (cnuf as CsvNet2BoolField).InvertBoolValue = true;
                                }
                                else if (cnuf is CsvNet2DateField)
                                {
                                    (cnuf as CsvNet2DateField).CultureInfoName = extraUserFieldSettings[0];
                                }
                            }
                        }
                        else
                        {
                            m_logger.Warn("No reference found for Net2UserField: '" + net2UserField + "'.");
                        }
                    }
                }
            }
        }

        //Ask for special info regarding assigned column to NUF
        protected void AskForParameters(CsvNet2UserField cnuf)
        {
            //Ask for details  Zalleren card or alternate, 8-digit or 10-digit card, reversed or not reversed
            if (cnuf is CsvNet2Card && !(cnuf as CsvNet2Card).AccessMeansInfo.IsCardTypeEncoded)
            {
                m_panel.EditCard(cnuf as CsvNet2Card);                
            }
            //Ask for details  Boolean values assigned, Invert them?
            else if (cnuf is CsvNet2BoolField)
            {
                string questionstr = Net2CSVSyncServerMgr.Resources.Lang.inverseValue;
                (cnuf as CsvNet2BoolField).InvertBoolValue = m_panel.Confirm(cnuf, questionstr);
            }
            //Ask for details - Datetime values assigned,dateformat?
            else if (cnuf is CsvNet2DateField)
            {
                AskAndSetDateFormat(cnuf as CsvNet2DateField);
            }
        }

        //For a given CsvColumn datafield assigned to a CUF, user is asked for the right culture format
        private void AskAndSetDateFormat(CsvNet2DateField cndf)
        {            
            List<string> lstCINames = GetCultureInfoByDate(cndf);

            string columnName = GetNullSafeColumnName(cndf.CsvColumnIndex, "AskAndSetDateFormat");

            if (lstCINames == null || lstCINames.Count == 0) //none of the current culture formats yielded an acceptable conversion result
            {
                m_logger.Error("No date lstCINames found?? for '" + columnName + "'");
                cndf.CultureInfoName = "";
                cndf.ErrorMessage = Net2CSVSyncServerMgr.Resources.Lang.noDateFormatDetermined + columnName + ".";
            }
            else if (lstCINames.Count == 1) //present it as a yes/no table
            {
                string questionStr = String.Format(Net2CSVSyncServerMgr.Resources.Lang.correctDateFormat, lstCINames[0]);

                if (m_panel.Confirm(cndf, questionStr))
                {
                    cndf.CultureInfoName = lstCINames[0];
                }
                else //None selected, no dateFormat assigned
                {
                    string errorMsg = String.Format(Net2CSVSyncServerMgr.Resources.Lang.dateFormatNotDetermined, columnName);
                    cndf.CultureInfoName = "";
                    cndf.ErrorMessage = errorMsg;
                }
            }
            else //Present as a radiogroup, and the application should select the right one
            {
                string questionStr = Net2CSVSyncServerMgr.Resources.Lang.selectRightDateFormat;
                String selectedValue = m_panel.PromptChoice(cndf, questionStr, lstCINames);

                if (selectedValue == null)
                {
                    string errorMsg = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noDateFormatAssigned, columnName);
                    cndf.CultureInfoName  = "";
                    cndf.ErrorMessage = errorMsg;
                }
                else
                {
                    cndf.CultureInfoName = selectedValue;
                    cndf.ErrorMessage = "";
                }
            }
        }

        /// <summary>
        /// Loops through all the possible User field attributes, and checks the columns for their content. are all the assigned colums 'valid'?
        /// </summary>
        /// <returns><c>true</c> if all assigned columns pass the content check, false if any columns are not filled?</returns>
        protected bool CheckAllColumnContent()
        {
            RemoveInvalidSettings();

            bool result = true;
            foreach (CsvNet2UserField cnuf in m_allCnufList)
            {
                if(!CheckColumnContent(cnuf))
                {
                    result = false;
                }
            }

            bool ret2 = CheckFirstOrSurnameAreAssigned();

            return result & ret2;
        }

        //Firstname and/ SurName have to be filled, since they are key to performing operations on a user
        private bool CheckFirstOrSurnameAreAssigned()
        {
            CsvNet2UserField firstnameCnuf = m_allCnufList.First(x => x.Net2FieldReference == UF.FirstName.FieldName);
            CsvNet2UserField surnameCnuf = m_allCnufList.First(x => x.Net2FieldReference == UF.Surname.FieldName);

            // Both names count as unassigned only when both indexes are -1; one assigned name is
            // enough.
            if (firstnameCnuf.CsvColumnIndex == -1 && surnameCnuf.CsvColumnIndex == -1)
            {
                surnameCnuf.ErrorMessage = Net2CSVSyncServerMgr.Resources.Lang.firstAndSurnameValue;
                return false;
            }
            else
            {
                surnameCnuf.ErrorMessage = "";
            }

            List<int> allFirstNameSurnameColumnIndexes = new List<int>() { firstnameCnuf.CsvColumnIndex, surnameCnuf.CsvColumnIndex };

            // Empty names only set an error message; the method still returns true, so they do not
            // make the settings invalid.
            if (!CheckValuesForNonEmptyness(allFirstNameSurnameColumnIndexes))
            {
                string csvColumnNames = null;
                string colText = Net2CSVSyncServerMgr.Resources.Lang.column;
                string fieldText = Net2CSVSyncServerMgr.Resources.Lang.field;

                if (firstnameCnuf.CsvColumnIndex >= 0)
                {
                    csvColumnNames = GetCsvColNameByIndex(firstnameCnuf.CsvColumnIndex);
                }

                if (surnameCnuf.CsvColumnIndex >= 0)
                {                    
                    string and = Net2CSVSyncServerMgr.Resources.Lang.and;

                    if (csvColumnNames == null)
                    {
                        csvColumnNames = GetCsvColNameByIndex(surnameCnuf.CsvColumnIndex);
                    }
                    else
                    {
                        csvColumnNames += and + GetCsvColNameByIndex(surnameCnuf.CsvColumnIndex);
                        colText = Net2CSVSyncServerMgr.Resources.Lang.columnPlural;
                        fieldText = Net2CSVSyncServerMgr.Resources.Lang.fieldPlural;
                    }                         
                }

                surnameCnuf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.nonEmpty, colText, fieldText, csvColumnNames);
            }
            
            return true;
        }

        protected bool ParseAndHandleCsvFile(string csvFile)
        {
            try
            {
                m_panel.ClearRows();
                m_lstCsvDataRows.Clear();

                m_numColsExpected = -1;
                m_exampleCsvSuccessfullyLoaded = false;

                // The separator is found from the first row before the real parse.
                m_sepCharUsed = DetermineSepChar(csvFile); //Temporarily, use this for strings with a a CsvColumnIndex of >= 0
                
                using (CsvReader csvSR = new CsvReader(csvFile))
                {
                    csvSR.SepChar = m_sepCharUsed;
                    csvSR.CommentChar = this.CommentChar;

                    bool hasHdrRow = HasHeaderRow();
                    while (!csvSR.EndOfStream)
                    {
                        CsvRow csvRow = new CsvRow();
                        csvSR.ReadCsvRow(csvRow);

                        if (csvSR.HasValidationError)
                        {
                            // Get the error msg
                            var errorMsg = String.Format(Net2CSVSyncServerMgr.Resources.Lang.parseError, csvFile, csvSR.GetErrorMsg());
                            m_logger.Warn(errorMsg);

                            if(m_panel.IsActive)
                            {
                                FlexibleMessageBox.Show(errorMsg);
                            }

                            return false;
                        }

                        // Empty and comment lines are skipped before the column count check, so
                        // they never fix or break it.
                        if (csvSR.CsvRowIsEmpty || csvSR.CsvRowIsCommented)
                        {
                            m_logger.Debug("Csv file: '" + csvFile + "' contains an empty- or a comment- line");
                            continue;
                        }
                        else if (!CheckColumnCount(csvRow))
                        {
                            //tell the user we uncountered a variable number of columns
                            if(m_panel.IsActive)
                            {
                                string msg = String.Format(Net2CSVSyncServerMgr.Resources.Lang.variableNumColumns, csvFile);
                                m_logger.Info(msg);

                                FlexibleMessageBox.Show(msg);
                            }                            
                            return false;
                        }

                        // The first non-empty, non-comment row is the header when HasHeaderRow
                        // says so; a false return from SetHeaderRow stops loading.
                        if (hasHdrRow) // the very first row
                        {                            
                            if(!SetHeaderRow(csvRow))
                            {
                                return false;
                            }                            

                            hasHdrRow = false;
                        }
                        else
                        {
                            m_lstCsvDataRows.Add(csvRow);
                        }
                    }
                }

                // Set only after every row was read without a parse error or column count
                // mismatch.
                m_exampleCsvSuccessfullyLoaded = true;
                return true;
            }
            catch (Exception ex)
            {
                string msg = String.Format(Net2CSVSyncServerMgr.Resources.Lang.parseException, csvFile, ex.Message);

                if (m_panel.IsActive)
                {
                    FlexibleMessageBox.Show(msg);
                }

                m_logger.Error(msg);
                return false;
            }
        }

        //helper function performs several conversion tests on the card
        protected bool IsValidZallerenCardOrLicencePlate(string card, out bool isMifareCard, out bool isHexFormat)
        {
            isHexFormat = false;
            isMifareCard = false;

            // Order matters: an all-digit value is treated as decimal before hex, so "12345678" is
            // never read as hex, and only values that are neither digits nor hex digits reach the
            // licence plate test.
            if (IsDecimalValue(card))
            {
                isMifareCard = IsDecimalMifareCard(card);
            }
            else if (IsHexadecimalValue(card))
            {
                isMifareCard = IsMifareHexadecimalCard(card);
                isHexFormat = true;
            }
            else if (IsLicencePlate(card))
            { //Well Done
            }
            else
            {
                // The exception is caught by CheckCardContent and turned into a column error
                // message.
                throw new Exception("'" + card + "' can't be translated to a licenceplate"); //already tested
            }

            return true;
        }

        protected bool IsLicencePlate(string value)
        {
            string valUpper = value.ToUpper();

            // A plate is 3 to 11 characters of letters, digits, '-' or space, with at least one
            // letter and one digit, e.g. "AB-123" passes, "ABC" and "123" fail.
            if (valUpper.Length >= 3 && valUpper.Length <= 11)
            {
                if (valUpper.All(x => (x >= '0' && x <= '9') || (x >= 'A' && x <= 'Z') || (x == '-') || (x == ' ')))
                {
                    if (valUpper.Any(x => x >= '0' && x <= '9'))
                    {
                        if(valUpper.Any(x => x >= 'A' && x <= 'Z'))
                        {
                            return true;
                        }                        
                    }
                }

            }

            return false;
        }
        
        private bool IsMifareHexadecimalCard(string card)
        {
            // Throws OverflowException for more than 16 hex digits; CheckCardContent catches it.
            UInt64 valueOfString = Convert.ToUInt64(card, 16);

            // is this a 7 or 10 byte value
            return (valueOfString > 99999999);
        }

        private bool IsDecimalValue(string value)
        {
            return value.All(x => x >= '0' && x <= '9');
        }

        private bool IsHexadecimalValue(string value)
        {
            return value.ToUpper().All(x => (x >= '0' && x <= '9') || (x >= 'A' && x <= 'F'));
        }

        private bool IsDecimalMifareCard(string card)
        {
            // Values above 99999999, i.e. nine or more significant digits, count as Mifare; more
            // than 19 digits overflow and throw.
            Int64 valueOfString = Convert.ToInt64(card, 10); //Since we are using signed numerics, we cover both negative and positive

            // is this a 7 or 10 byte value
            return (valueOfString > 99999999);
        }

        protected string GetLicencePlateSetting(CsvNet2UserField cnuf)
        {
            string key = GetKeyFieldByIndex(cnuf.CsvColumnIndex);
            // Licence plates are saved as card settings with CardType.Any and four "N" flags,
            // which is how AssignCardLicencePlateCsvColumnFromSettings tells them apart.
            return string.Format("{0},{1},N,N,N,N", key, (int)CardType.Any);
        }

        protected string GetCardSetting(CsvNet2Card cnc)
        {
            string isMifare = cnc.AccessMeansInfo.IsMifareCard ? "Y" : "N";
            string hasReversedBytes = cnc.AccessMeansInfo.HasBytesReversed ? "Y" : "N";
            string isInHex = cnc.AccessMeansInfo.IsInHexFormat ? "Y" : "N";
            string isEncoded = cnc.AccessMeansInfo.IsCardTypeEncoded ? "Y" : "N";

            string key = GetKeyFieldByIndex(cnc.CsvColumnIndex);
            // Field order must match ReadCardInfo: type, Mifare, reversed, hex, encoded.
            return string.Format("{0},{1},{2},{3},{4},{5}",
                key, (int)cnc.AccessMeansInfo.CardType, isMifare, hasReversedBytes, isInHex, isEncoded);
        }

        private string ColumnsToReadableString(List<string> colNames)
        {
            string ret = "";
            
            if (colNames.Count >= 1)
            {
                ret = colNames[0];
            }

            // Joins as "a, b" plus the localized "and" before the last, e.g. three names give "a,
            // b" + and + "c"; one name is returned alone.
            for (int idx = 1; idx < colNames.Count - 1; idx++)
            {
                ret += ", " + colNames[idx];
            }

            if (colNames.Count > 1)
            {
                ret += Net2CSVSyncServerMgr.Resources.Lang.and + colNames[colNames.Count - 1];
            }

            return ret;
        }
        
        protected bool CheckAccessLevelContent(CsvNet2UserField cnuf)
        {
            return true;
        }

        protected bool CheckCardContent(CsvNet2UserField cnuf)
        {
            int csvColumnIdx = cnuf.CsvColumnIndex;
            bool res = false; //most baseline assumption
            bool isMifareCard = false;
            bool isHexFormat = false;            
            string strValue = "not set";

            string columnName = GetNullSafeColumnName(cnuf.CsvColumnIndex, "CheckCardContent");

            HashSet<string> uniqueCards = new HashSet<string>();

            // We present the user with a card format input control and loop through lines of values, until 'all' have been converted to a proper format
            try
            {
                for (int rowIdx = 0; rowIdx < m_lstCsvDataRows.Count; rowIdx++)
                {
                    strValue = m_lstCsvDataRows[rowIdx][csvColumnIdx];
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        // A value of the form "type#number" keeps only the part after '#'; the
                        // type is marked encoded only when the part before '#' parses as an
                        // integer. Values with more than one '#' are checked whole.
                        string[] cardTypeValue = strValue.Split('#');

                        if (cardTypeValue.Length == 2)
                        {
                            strValue = cardTypeValue[1];

                            int decimalVal; 
                            if (Int32.TryParse(cardTypeValue[0], out decimalVal))
                            {
                                (cnuf as CsvNet2Card).AccessMeansInfo.IsCardTypeEncoded = true;
                            }
                        }                         

                        // Uniqueness is checked on the stripped number, so "1#123" and "2#123" are
                        // duplicates.
                        if(!uniqueCards.Add(strValue))
                        {
                            cnuf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.nonUniqueCards, columnName);
                            return false;
                        }

                        // Only the last non-empty value decides res, and each call either returns
                        // true or throws, so res is false only when every value was empty.
                        res = IsValidZallerenCardOrLicencePlate(strValue, out isMifareCard, out isHexFormat);
                    }
                }

                if (!res)
                {
                    cnuf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noCardsFound, columnName);
                    // Also reached when the column has no data rows at all.
                    return false;
                }

                (cnuf as CsvNet2Card).AccessMeansInfo.IsInHexFormat = isHexFormat;
                (cnuf as CsvNet2Card).AccessMeansInfo.IsMifareCard = isMifareCard;

                return true;
            }
            catch (Exception ex)
            {
                cnuf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noValidCards, strValue, columnName);
                m_logger.Info("Failed to convert: " + strValue + " to a valid Zalleren card/lp in column: " + columnName + ". Error: " + ex.Message);
                return false;
            }            
        }

        private bool CheckLicencePlateContent(CsvNet2LicencePlate cnlp)
        {
            // Reset on each check so the flag reflects only the latest run over the rows.
            CsvContainsDuplicateLicensePlates = false;

            int csvColumnIdx = cnlp.CsvColumnIndex;
            cnlp.WarningMessage = "";
            String columnName = GetNullSafeColumnName(cnlp.CsvColumnIndex, "CheckLicencePlateContent");

            HashSet<string> uniqueLp = new HashSet<string>();
            // We present the user with a LPformat input control and loop through lines of values, until 'all' have been converted to a proper format
            for (int rowIdx = 0; rowIdx < m_lstCsvDataRows.Count; rowIdx++)
            {
                string lpStr = m_lstCsvDataRows[rowIdx][csvColumnIdx];

                // Only an empty string is skipped; a whitespace-only value fails the plate test.
                if (lpStr != "")
                {
                    if(lpStr.Length < 3 || lpStr.Length > 11)
                    {
                        cnlp.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noLicencePlate, columnName);
                        return false;
                    }
                    else if(!IsLicencePlate(lpStr))
                    {
                        cnlp.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noLicencePlate, columnName);
                        return false;
                    }

                    // Duplicate plates only raise a warning and set
                    // CsvContainsDuplicateLicensePlates; the column stays valid.
                    if(uniqueLp.Add(lpStr) == false)
                    {
                        cnlp.WarningMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.duplicateLP, columnName);
                        CsvContainsDuplicateLicensePlates = true;
                    }                                        
                }
            }

            return true; //We certainly don't want to rule out lp's.
        }

        private bool CheckDepartmentContent(CsvNet2Department cnd)
        {
            return true;
        }

        private bool CheckValuesForNonEmptyness(List<int> colIndexes)
        {
            /// Determine column name that corresponds to the column index
            for (int row = 0; row < m_lstCsvDataRows.Count; row++)
            {
                string val = "";
                foreach (int curIdx in colIndexes)
                {
                    // A negative index means the column is unassigned and adds nothing, so with
                    // neither name column assigned every row would fail; the caller checks for
                    // that first.
                    if (curIdx >= 0)
                    {
                        val += m_lstCsvDataRows[row][curIdx];
                    }
                }

                if (string.IsNullOrWhiteSpace(val))
                {
                    m_logger.Info(String.Format("Found an empty 'name' in row number: {0}", row));
                    return false;
                }
            }

            return true;
        }

        private bool CheckKeyValuesForUniqueAndNonEmptyness(List<ColumnNameIndex> keyColNameIdx)
        {            
            List<string> uniqueKeys = new List<string>();

            /// Determine column name that corresponds to the column index
            for (int row = 0; row < m_lstCsvDataRows.Count; row++)
            {
                // Each key column's value ends in a line break, so "ab"+"c" and "a"+"bc" stay
                // apart, as in the service, while a key of empty values stays blank.
                string keyVal = "";
                foreach (ColumnNameIndex keyIndexAndName in keyColNameIdx)
                {
                    if (keyIndexAndName.Index >= 0)
                    {
                        keyVal += m_lstCsvDataRows[row][keyIndexAndName.Index] + "\n";
                    }
                }

                if (string.IsNullOrWhiteSpace(keyVal))
                {
                    m_logger.Info(String.Format("Found an empty 'key value' in row number: {0}", row));
                    return false;
                }

                // A key value may repeat only on the row directly after the one carrying it, so
                // several consecutive rows for one user pass while a repeat further down fails.
                if (!uniqueKeys.Contains(keyVal))
                {
                    uniqueKeys.Add(keyVal);
                }
                else
                {
                    string prevKeyValue = "";
                    foreach (ColumnNameIndex keyIndexAndName in keyColNameIdx)
                    {
                        if (keyIndexAndName.Index >= 0)
                        {
                            // Reached only when keyVal was seen before, which cannot happen on row
                            // 0, so row-1 is always a valid index here.
                            prevKeyValue += m_lstCsvDataRows[row-1][keyIndexAndName.Index] + "\n";
                        }
                    }

                    if (keyVal != prevKeyValue) // complain only when two consecutive rows don't have the same keyvalue
                    {                        
                        m_logger.Debug("Example file contains multiple keys: '"+ keyVal + "' rows for different users");
                        return false;
                    }                    
                }
            }

            //All pre-requisites needed for syncing have been met.
            return true;
        }

        //'Key' can be one or more columns, key implies a combined string of all 'key' columns' values
        private bool CheckKeyContent(CsvNet2Key cnk)
        {
            bool res = false;

            if (cnk.CsvKeyColumnNameIndexes.Count == 0)
            {
                cnk.ErrorMessage = Net2CSVSyncServerMgr.Resources.Lang.noKeyValues;
            }
            else if (CheckKeyValuesForUniqueAndNonEmptyness(cnk.CsvKeyColumnNameIndexes))
            {
                res = true;
            }
            else
            {
                cnk.ErrorMessage = Net2CSVSyncServerMgr.Resources.Lang.uniqueKeys;
            }

            return res;
        }
        
       
        //Given a date-StringValue; return the relevant culture info -- 07/09/1965 -> EN; 07/09/1965 -> NL.
        private List<string> GetPossibleCultureInfoNamesByDateStr(string dtStr)
        {
            List<string> lstCINames = new List<string>(); 
            foreach (CultureInfo curCI in m_cultureInfos)
            {
                if(DateTime.TryParse(dtStr, curCI, DateTimeStyles.None, out DateTime dateTime))
                {
                    lstCINames.Add(curCI.Name);
                }
            }

            // The current culture is tried only when none of the five fixed cultures parses the
            // value.
            if(lstCINames.Count == 0 && DateTime.TryParse(dtStr, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime dtOut))
            {                
                lstCINames.Add(CultureInfo.CurrentCulture.Name);
            }

            return lstCINames;
        }


        //Determine the culture info string that is 'shared' by all dates of our 'allDatesFound'
        private List<string> GetCommonCultureInfo(List<List<string>> lstAllCIsFound)
        {
            if (lstAllCIsFound.Count == 0)
            {
                return null;
            }

            if (lstAllCIsFound.Count == 1)
            {
                return lstAllCIsFound[0];
            }

            // The result is the intersection of every stored list, e.g. {nl-NL,de-DE,en-GB} and
            // {en-US,nl-NL} give {nl-NL}; it can end empty when no culture parses every date.
            List<string> res = lstAllCIsFound[0];

            for (int idx = 1; idx < lstAllCIsFound.Count; idx++)
            {
                //Find the common checks stored in res 
                res = res.Intersect(lstAllCIsFound[idx]).ToList();
            }

            return res;
        }

        //Make sure to put the most preferred CI path in front
        //Returns a list with zero or more TimeCulture info possibilities
        private List<string> GetCultureInfoByDate(CsvNet2DateField cndf)
        {
            List<string> lstCINames = null;

            List<List<string>> lstAllCIsFound = new List<List<string>>();

            HashSet<string> lstAllCsvColValues = new HashSet<string>();

            int csvColumnIdx = cndf.CsvColumnIndex;
            
            // We loop through all csv rows, picking out the unique datetime strings from the relevant column
            for (int rowIdx = 0; rowIdx < m_lstCsvDataRows.Count; rowIdx++)
            {
                string strVal = m_lstCsvDataRows[rowIdx][csvColumnIdx];
                if (!(string.IsNullOrWhiteSpace(strVal) || lstAllCsvColValues.Contains(strVal)))
                {
                    lstAllCsvColValues.Add(strVal);

                    //Gather the culture strings relevant for this date
                    List<string> lstCISsForDate = GetPossibleCultureInfoNamesByDateStr(strVal);

                    // A date's culture list is stored only when it differs from the previous
                    // stored one, so runs of dates with identical lists add a single entry to
                    // intersect.
                    if (lstCISsForDate.Count > 0 && IsDifferent(lstCINames, lstCISsForDate))
                    {
                        lstCINames = lstCISsForDate;
                        lstAllCIsFound.Add(lstCISsForDate);
                    }
                }
            }

            //Determine the culture strings shared by all dates found
            return GetCommonCultureInfo(lstAllCIsFound);
        }

        //Can the format within this date-assigned column be succesfully be parsed? -> each row should be a parsable date
        private bool CheckDateContent(CsvNet2DateField cndf)
        {
            string prevCultureInfoName = cndf.CultureInfoName;

            // A date column with no culture chosen is not checked here and counts as valid.
            if (string.IsNullOrEmpty(prevCultureInfoName))
            {
                return true;
            }

            String columnName = GetNullSafeColumnName(cndf.CsvColumnIndex, "CheckDateContent");
            List<string> lstCINames = GetCultureInfoByDate(cndf);

            // Null means no non-empty value in the column parsed as a date; an empty list means
            // values parsed but no culture fits all of them.
            if (lstCINames == null) // Name suggests different, actually null is returned.
            {
                cndf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noDateValuesAtAll, cndf.Net2DisplayName, columnName);                
                cndf.CultureInfoName  = "";
                return false;
            }
            else if(lstCINames.Count == 0)
            {
                cndf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noDateValues, cndf.Net2DisplayName, columnName);                
                cndf.CultureInfoName  = "";
                return false;
            }

            //Does the dateFormat setting of our column exist within our list?
            foreach (string curCIName in lstCINames)
            {
                // The stored culture must still be one that parses every date in the current
                // sample file, otherwise the choice is cleared.
                if (curCIName == prevCultureInfoName)
                {
                    cndf.CultureInfoName = prevCultureInfoName;
                    return true;
                }
            }

            cndf.ErrorMessage = Net2CSVSyncServerMgr.Resources.Lang.dateNoLongerValid;
            cndf.CultureInfoName  = "";
            return false;
        }
        
        private bool CheckPINContent(CsvNet2PIN cnpf)
        {
            int csvColumnIdx = cnpf.CsvColumnIndex;
            int maxPINLength = UF.PIN.MaxLength;

            string columnName = GetNullSafeColumnName(cnpf.CsvColumnIndex, "CheckPINContent");

            // We loop through all csv rows, pickeing out the pin and see wether they match the requirements
            for (int rowIdx = 0; rowIdx < m_lstCsvDataRows.Count; rowIdx++)
            {
                string strPIN  = m_lstCsvDataRows[rowIdx][csvColumnIdx];

                //Net2Base.DAO.UF.PIN This is the database field maxLength.
                if (!IsDecimalValue(strPIN) )
                {
                    cnpf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.noIntegerPin, rowIdx + 1, columnName, strPIN);
                    return false;
                }
                else if (strPIN.Length > maxPINLength)
                {
                    cnpf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.pinTooLong, maxPINLength, strPIN, columnName, rowIdx + 1);
                    return false;                    
                }
            }

            return true;
        }

        //Returns true if all populated fields of our specific column are parsable by our boolean parser class. (contain either true/false strings )
        private bool CheckBooleanContent(CsvNet2BoolField cnbf)
        {
            int csvColumnIdx = cnbf.CsvColumnIndex;
            string columnName = GetNullSafeColumnName(cnbf.CsvColumnIndex, "CheckBooleanContent");
        
            // We loop through all csv rows, pickeing out the boolean value and see wether they match the requirements
            for (int rowIdx = 0; rowIdx < m_lstCsvDataRows.Count; rowIdx++)
            {
                // Every row must match a true or false value ignoring case, so an empty cell fails
                // unless the lists include "".
                string strVal = m_lstCsvDataRows[rowIdx][csvColumnIdx];
                bool match = false;
                
                foreach (string tValue in BoolStrValues.TrueValues)
                {
                    if (String.Equals(tValue, strVal, StringComparison.OrdinalIgnoreCase))
                    {
                        match = true;
                        break;
                    }
                }

                if (!match)
                {
                    foreach (string tValue in BoolStrValues.FalseValues)
                    {
                        if (String.Equals(tValue, strVal, StringComparison.OrdinalIgnoreCase))
                        {
                            match = true;
                            break;
                        }
                    }
                }

                //We could not match the current value to either true or false
                if (!match)
                {
                    cnbf.ErrorMessage = String.Format(Net2CSVSyncServerMgr.Resources.Lang.mustContainBooleanValues, cnbf.Net2DisplayName, columnName);
                    return false;
                }
            }
          
            return true;
        }

        //input: '<type>,YYYY,MM,MD,Mi,e' (type = an integer, Y="YES", N="NO", e="encoded?")
        protected  CardInfo ReadCardInfo(List<string> allParams)
        {
            if (allParams.Count == 5)
            {
                CardInfo cardInfo = new CardInfo();

                int cardTypeVal;
                // Card types above 10 or unparsable leave CardInfo at its defaults instead of
                // returning null.
                if (Int32.TryParse(allParams[0], out cardTypeVal) && cardTypeVal <= 10)
                {
                    cardInfo.CardType = (CardType)cardTypeVal;
                    cardInfo.IsMifareCard = allParams[1] == "Y";
                    cardInfo.HasBytesReversed = allParams[2] == "Y";
                    cardInfo.IsInHexFormat = allParams[3] == "Y";
                    cardInfo.IsCardTypeEncoded = allParams[4] == "Y";
                } 

                return cardInfo;
            }

            return null;
        }

        protected string GetExtraSplitValues(string extraSetting, List<string> lstExtraParams) 
        {
            // The first comma-separated part is the name, the rest go into lstExtraParams, which
            // is cleared first so no earlier values remain; no comma gives an empty list.
            string[] nameExtraParams = extraSetting.Split(','); //find indexes different than currentColumn and init UIElementlist

            lstExtraParams.Clear();

            for (int extraIdx = 1; extraIdx < nameExtraParams.Length; extraIdx++)
            {
                lstExtraParams.Add(nameExtraParams[extraIdx]);
            }

            return nameExtraParams[0];
        }

        //Settings contain column pairs: 1) Net2UserField and csvColumnIndex which are related to these kind of fields.
        //					                2) dateField  and columnIndex
        //					                3) KeyField and columnIndex(optional)
        //					                4) Card        and columnIndex + some flags defining card type etc.,
        //					                5) LP          and columnIdx + some unused flags
        //					                6) Department, AccessLevel and   columnIdx
        // the net2UserField needs a little parsing, since User Fields with 'options' are stored as is Datefield:<culturename>; dateField:<culturename>,<format>
        protected bool GetSplitValues(string settingField, out string field1, out string field2)
        {
            // A setting must contain exactly one '|'; column names or field names holding '|' are
            // rejected.
            string[] colNameField = settingField.Split('|');

            if (colNameField.Length != 2)
            {
                m_logger.Warn("Encountered an invalid column definition: '" + settingField + "'.");
                
                field1 = null;
                field2 = null;

                return false;
            }

            field1 = colNameField[0];
            field2 = colNameField[1];

            return true;
        }

        protected bool CheckColumnContent(CsvNet2UserField cnuf)
        {
            cnuf.ErrorMessage = "";

            //Key columns may remain unassigned --> not assigned and not a CsvNet2Key return true occurs in virtually all cases
            if(!(cnuf.IsAssigned || cnuf is CsvNet2Key))
            {
                return true; 
            }
            
            if (cnuf is CsvNet2AccessLevel)
            {
                return CheckAccessLevelContent(cnuf);
            }
            else if (cnuf is CsvNet2Card)
            {
                return CheckCardContent(cnuf);
            }
            else if (cnuf is CsvNet2LicencePlate)
            {
                return CheckLicencePlateContent(cnuf as CsvNet2LicencePlate);
            }
            else if (cnuf is CsvNet2Department)
            {
                return CheckDepartmentContent(cnuf as CsvNet2Department);
            }
            else if (cnuf is CsvNet2Key)
            {
                return CheckKeyContent(cnuf as CsvNet2Key);
            }
            else if (cnuf is CsvNet2DateField)
            {
                return CheckDateContent(cnuf as CsvNet2DateField);
            }
            else if (cnuf is CsvNet2BoolField)
            {
                return CheckBooleanContent(cnuf as CsvNet2BoolField);
            }
            else if (cnuf is CsvNet2PIN)
            {
                return CheckPINContent(cnuf as CsvNet2PIN);
            }

            // Plain user fields have no content rules and always pass.
            return true; //default regular ufs; treatment of these fields is transparent from the CUF itself
        }
        
        // Due to the 'clearance' of all datafields prior to deciding the settings again, on assigning each Net2UserField
        // This function is used to 'clear' any custom parameters assigned to the previous cnuf.
        private void ClearPreviousCnuf(CsvNet2UserField cnuf)
        {
            if (cnuf is CsvNet2BoolField)
            {
                (cnuf as CsvNet2BoolField).InvertBoolValue = false;
            }
            else if (cnuf is CsvNet2DateField)
            {
                (cnuf as CsvNet2DateField).CultureInfoName = "";
            }
            else if (cnuf is CsvNet2Card)
            {
                (cnuf as CsvNet2Card).AccessMeansInfo.CardType = default(CardType); //This is used to determine whether to suggest card, or or cardtypevalue
                (cnuf as CsvNet2Card).AccessMeansInfo.IsCardTypeEncoded = false; // Only make such an assignment when it is filled in properly.
            }
            else if (cnuf is CsvNet2Key)
            {
                CsvNet2Key csvKey = GetCsvNet2Key();

                // Removes only the key entry at the previous column index, leaving other key
                // columns assigned.
                ColumnNameIndex idxAndCol = csvKey.CsvKeyColumnNameIndexes.FirstOrDefault(x => x.Index == cnuf.CsvColumnIndex);

                if (idxAndCol != null)
                {
                    csvKey.CsvKeyColumnNameIndexes.Remove(idxAndCol);
                }
            }

            // Every previous field ends unassigned with its error cleared.
            cnuf.CsvColumnIndex = -1;
            cnuf.ErrorMessage = "";
        }

        protected bool UpdateDetailsPanel()
        {
            m_panel.ClearMessages();
            
            // With no data rows only the prompt to open a sample file is shown.
            if (m_lstCsvDataRows.Count == 0)
            {
                m_panel.AddMessage(Net2CSVSyncServerMgr.Resources.Lang.openSampleCsv, false, true, false);
                return false;
            }

            // Alternates each shown line so rows can be drawn in alternating styles.
            bool oddLabelRow = false;
            bool ret = true;

            foreach (CsvNet2UserField curField in m_allCnufList)
            {
                if (curField.HasCsvNet2RelationError) // The csvcolumn indexes were related FAULTY -> they all were reset
                {
                    m_panel.AddMessage(curField.ErrorMessage, false, true, false);
                    ret = false;
                }                
                else if (curField.IsAssigned || curField is CsvNet2Key) // Key is the only CNUF that can be valid while unnassigned.
                {
                    if (curField.HasWarning)
                    {
                        m_panel.AddMessage(curField.WarningMessage, false, false, true);
                    }

                    string columnName = GetNullSafeColumnName(curField.CsvColumnIndex, "UpdateDetailsPanel");

                    if (curField is CsvNet2DateField)
                    {
                        CsvNet2DateField cndf = curField as CsvNet2DateField;

                        if (!String.IsNullOrEmpty(cndf.CultureInfoName)) // If this is cinull, hen there is sure to be an error message attached. (checked prior to calling UpdateDetailsPanel)
                        {
                            string ciFormat = String.Format(Net2CSVSyncServerMgr.Resources.Lang.dateTemplate, cndf.CultureInfoName, columnName);
                            
                            m_panel.AddMessage(ciFormat, oddLabelRow, false, false);
                            oddLabelRow = !oddLabelRow;
                        }
                    }
                    else if (curField is CsvNet2BoolField)
                    {
                        CsvNet2BoolField cnbf = curField as CsvNet2BoolField;
                            
                        string boolAttr;
                        
                        if (cnbf.InvertBoolValue)
                        {
                            boolAttr = String.Format(Net2CSVSyncServerMgr.Resources.Lang.invertedBool, columnName, cnbf.Net2DisplayName);
                            m_panel.AddMessage(boolAttr, oddLabelRow, false, false);
                        }
                        else
                        {
                            boolAttr = String.Format(Net2CSVSyncServerMgr.Resources.Lang.boolAsIs, columnName, cnbf.Net2DisplayName);
                            m_panel.AddMessage(boolAttr, oddLabelRow, false, false);
                        }
                        oddLabelRow = !oddLabelRow;
                    }
                    else if (curField is CsvNet2Card)
                    {
                        CsvNet2Card cnc = curField as CsvNet2Card;

                        String cardFormat = "";
                        
                        if (cnc.AccessMeansInfo.IsCardTypeEncoded)
                        {
                            cardFormat = String.Format(Net2CSVSyncServerMgr.Resources.Lang.cardTypeIsEncoded, columnName);
                            // Nothing is done, the first digits + '#' are dynamically stripped  
                        }
                        else
                        {
                            var cardTypeStr = cnc.AccessMeansInfo.IsMifareCard ? "Mifare" : "8 digit Zalleren";
                            cardFormat += String.Format(Net2CSVSyncServerMgr.Resources.Lang.cardDetail, columnName, cardTypeStr, cnc.AccessMeansInfo.CardType);
                        }
                        if (cnc.AccessMeansInfo.HasBytesReversed)
                        {
                            cardFormat += Net2CSVSyncServerMgr.Resources.Lang.reversedBytes;
                        }                    
                        if (cnc.AccessMeansInfo.IsInHexFormat)
                        {
                            cardFormat += Net2CSVSyncServerMgr.Resources.Lang.inHexFormat;
                        }
                        else
                        {
                            cardFormat += Net2CSVSyncServerMgr.Resources.Lang.inNumericFormat;
                        }

                        m_panel.AddMessage(cardFormat, oddLabelRow, false, false);
                        oddLabelRow = !oddLabelRow;
                    }
                    else if (curField is CsvNet2LicencePlate)
                    {
                        string lpFormat = String.Format(Net2CSVSyncServerMgr.Resources.Lang.isLPValue, columnName);

                        m_panel.AddMessage(lpFormat, oddLabelRow, false, false);
                        oddLabelRow = !oddLabelRow;
                    }
                    else if(curField is CsvNet2AccessLevel)
                    {
                        string accessLvlFormat = String.Format(Net2CSVSyncServerMgr.Resources.Lang.isAccessLevel, columnName);
                        
                        m_panel.AddMessage(accessLvlFormat, oddLabelRow, false, false);
                        oddLabelRow = !oddLabelRow;
                    }
                    else if(curField is CsvNet2Department)
                    {
                        string departmentFormat = String.Format(Net2CSVSyncServerMgr.Resources.Lang.isDepartment, columnName);
                        
                        m_panel.AddMessage(departmentFormat, oddLabelRow, false, false);
                        oddLabelRow = !oddLabelRow;
                    }
                    else if(curField is CsvNet2Key)
                    {
                        CsvNet2Key csvKeyField = curField as CsvNet2Key;
                        List<string> allKeyColumns = GetColumnNamesByIndex(csvKeyField.CsvKeyColumnNameIndexes);
                        string keyCols = ColumnsToReadableString(allKeyColumns);
                        string hasHave = allKeyColumns.Count > 1 ? Net2CSVSyncServerMgr.Resources.Lang.columnPlural : Net2CSVSyncServerMgr.Resources.Lang.column;
                        
                        string noKeyValueFormat = String.Format(Net2CSVSyncServerMgr.Resources.Lang.isKeyValue, hasHave, keyCols);
                        m_panel.AddMessage(noKeyValueFormat, oddLabelRow, false, false);
                        oddLabelRow = !oddLabelRow;
                    }
                }
            }
            
            return ret;
        }        

        /// <summary>
        /// Always returns text, using a marker string and an error log when the index has no column
        /// name.
        /// </summary>
        private string GetNullSafeColumnName(int idx, string function)
        {
            string columnName = GetCsvColNameByIndex(idx);

            if (columnName == null)
            {
                columnName = $"<Invalid column index: {idx}>!";
                
                m_logger.Error($"An invalid index: {idx} encountered in: {function}");
            }

            return columnName;
        }

        private CsvNet2Key GetCsvNet2Key()
        {
            return m_allCnufList.First(x => x is CsvNet2Key) as CsvNet2Key;
        }

        //No actual CNUF association, the field we are dealing with is assigned to the Key collection of column names
        //We just assert there are no assignments to this specific column yet.
        private void SetKeyFieldIfAppropriate(CsvNet2UserField cnuf)
        {
            // A column is added to the key list only once; assigning the same column again only
            // logs a warning.
            if (cnuf is CsvNet2Key && cnuf.CsvColumnIndex >= 0)
            {
                CsvNet2Key csvKey = cnuf as CsvNet2Key;

                ColumnNameIndex idxAndCol = csvKey.CsvKeyColumnNameIndexes.FirstOrDefault(x => x.Index == cnuf.CsvColumnIndex);

                if (idxAndCol == null)
                {
                    idxAndCol = new ColumnNameIndex(cnuf.CsvColumnIndex, GetCsvColNameByIndex(cnuf.CsvColumnIndex)); 
                    csvKey.CsvKeyColumnNameIndexes.Add(idxAndCol);
                    m_logger.Debug(String.Format("Adding keyIndex: {0}", cnuf.CsvColumnIndex));
                }
                else
                {
                    m_logger.Warn(String.Format("KeyIndex: {0} was already assigned.", cnuf.CsvColumnIndex));
                }
            }
        }

        private bool CheckKeyColumnPresentAndHasNonEmptyValues()
        {
            CsvNet2Key csvKey = GetCsvNet2Key();

            if (CheckKeyContent(csvKey))
            {
                return true;
            }

            return false;
        }

        protected  void HandleColumnAssigned(object sender, CsvNet2UserField cnuf, CsvNet2UserField lastCnuf)
        {
            m_logger.Debug(cnuf.Net2FieldReference + " -> " + cnuf.Net2DisplayName + 
                ", previous: " + lastCnuf.Net2FieldReference + " -> " + lastCnuf.Net2DisplayName);

            // The previous field is cleared before the new one is set, so a key column reassigned
            // elsewhere is removed from the key list first.
            ClearPreviousCnuf(lastCnuf); //-> it shortly happened that the access level type was reset, then the HasError property would show the Key was not valid anymore.            
            SetKeyFieldIfAppropriate(cnuf);
            SetColumnName(cnuf);
            bool columnContentIsValid = CheckColumnContent(cnuf);

            if (columnContentIsValid)
            {
                // Parameters are asked for only when the column content passed its check.
                AskForParameters(cnuf);
            }
            
            bool keyColumnIsValid = CheckKeyColumnPresentAndHasNonEmptyValues();
            bool firstNameSurnameAreAssigned = CheckFirstOrSurnameAreAssigned();

            // Single & makes UpdateDetailsPanel run even when an earlier check failed, so the
            // panel always refreshes.
            bool newvalidity = columnContentIsValid & keyColumnIsValid & firstNameSurnameAreAssigned & UpdateDetailsPanel();

            // The event fires only when validity actually changes, unlike file loads which always
            // fire it.
            if (m_valid != newvalidity)
            {
                m_valid = newvalidity;
                CallOnValidityChanged(newvalidity);
            }
        }

        //Returns whether the file was successfully loaded
        protected  bool LoadExampleCsvFile()
        {
            String firstFilePath = GetExampleFileFromSettings();
            
            if(!String.IsNullOrEmpty(firstFilePath) && File.Exists(firstFilePath))
            {
                m_panel.ClearMessages();
                if (ParseAndHandleCsvFile(firstFilePath))
                {
                    m_panel.ExampleFile = firstFilePath;
                    return true;
                }
            }

            return false;
        }

        //A new csv file has been loaded, this will begin the parsing process and setting the csvData in the top csvContentsView
        protected virtual void HandleCsvFileAvailable(object sender, string fileName)
        {
            if (ParseAndHandleCsvFile(fileName))
            {                
                m_valid = CheckAllColumnContent();
            }
            else
            {
                m_valid = false;                
                // An empty name clears the file label after a failed load.
                fileName = "";
                m_lstCsvDataRows.Clear();
                m_numColsExpected = -1;
            }

            m_panel.ExampleFile = fileName;
            m_panel.Rows = m_lstCsvDataRows;

            UpdateDetailsPanel();
            CallOnValidityChanged(m_valid);
        }        

        protected abstract void RemoveInvalidSettings();

        protected abstract void SetColumnName(CsvNet2UserField cnuf);

        protected abstract  void AssignDepartmentCsvColumnFromSettings();
        protected abstract  void AssignAccessLevelCsvColumnFromSettings();
        protected abstract string GetKey(CsvNet2UserField cnuf);
        protected abstract string GetKeyFieldByIndex(int colIdx);
        protected abstract string GetExampleFileFromSettings();
        protected abstract int GetCsvColIndexByCsvColName(string csvColumnName);
        protected abstract List<string> GetCardColumnFromSettings();
        protected abstract List<string> GetKeyColumnsFromSettings();
        protected abstract List<string> GetColumnNameFieldNameRelationFromSetting();
        protected abstract bool HasHeaderRow();
        protected abstract string GetCsvColNameByIndex(int colIdx);        
    }
}
