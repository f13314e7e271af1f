/*
 * Turns delimited input rows into user objects. StartImport passes the delimiter, first column and
 * path to an ImportReader and resets Aborted; ReadUsers then reads all rows and, unless the reader
 * reported an error through RaiseRowFilter, hands them to BuildUsers. Each column's role comes
 * from the protected maps a subclass fills: key columns, typed field columns, card columns, one
 * access-level column and one department column. ParseUser converts each cell by its role and logs
 * warnings for cells it drops. BuildUsers keeps the first valid user per key and merges later
 * duplicates' cards into it.
 */
using System;
using System.Collections.Generic;
using Net2Base.DAO;
using NetworkUtils;
using Net2CSVSyncServer.DAOs;
using System.Linq;
using System.Threading;
using Globals;
using App.Text;
using Net2CSVSyncServer.BLL;
using log4net;

namespace App.Notifications
{
    public class UserRowImporter
    {
        /// <summary>
        /// Roles are looked up by zero-based cell index. One column can hold several roles, but a
        /// key column is used for nothing else.
        /// </summary>
        protected List<int> KeyColumns;
        protected Dictionary<int, UFP> FieldsByColumn;
        protected Dictionary<int, CsvCardType> CardColumns;
        protected Dictionary<string, string> DepartmentRenames;
        protected Dictionary<string, string> AccessLevelRenames;
        /// <summary>
        /// -1 matches no cell index, so the access-level and department steps stay off until a
        /// subclass assigns a column.
        /// </summary>
        protected int AccessLevelColumn = -1;
        protected int DepartmentColumn = -1;
        protected int FirstDataColumn = -1;

        private string sourceName;
        private char delimiter = ';';
        protected ImportReader Reader;
        /// <summary>
        /// Set by RaiseRowFilter when the reader reports an error and cleared by StartImport; while
        /// it is set, ReadUsers returns null.
        /// </summary>
        protected bool Aborted = false;
        private RowFilterHandler rowFilter;
        protected static readonly ILog Log = LogManager.GetLogger(StringTable.GetString101());

        public char GetCommentChar()
        {
            return this.Reader.GetCommentChar();
        }

        public void SetCommentChar(char value)
        {
            this.Reader.SetCommentChar(value);
        }

        public char GetDelimiter()
        {
            return this.delimiter;
        }

        /// <summary>
        /// Stored here and copied to the reader only in StartImport, so a change made after that
        /// applies from the next import. The comment character, by contrast, goes straight to the
        /// reader.
        /// </summary>
        public void SetDelimiter(char value)
        {
            this.delimiter = value;
        }

        public string GetSourceName()
        {
            return this.sourceName;
        }

        public void SetSourceName(string value)
        {
            this.sourceName = value;
        }

        /// <summary>
        /// The virtual field and row checks and the error relay are bound to the reader here, so
        /// subclass overrides take effect with no further setup.
        /// </summary>
        public UserRowImporter()
        {
            this.Reader = new ImportReader();
            this.Reader.SetFieldFilter(new ReaderStartHandler(this.ShouldSkipField));
            this.Reader.SetRowHandler(new ReaderRowHandler(this.IsDataRow));
            this.Reader.SetErrorHandler(new RowFilterHandler(this.OnRowFilter));
            this.FieldsByColumn = new Dictionary<int, UFP>();
            this.KeyColumns = new List<int>();
            this.CardColumns = new Dictionary<int, CsvCardType>();
            this.AccessLevelRenames = new Dictionary<string, string>();
            this.DepartmentRenames = new Dictionary<string, string>();
        }

        /// <summary>
        /// Only configures the reader and reads nothing, so ReadUsers must follow. FirstDataColumn
        /// is read at this moment.
        /// </summary>
        public virtual void StartImport(string path, string name)
        {
            this.Aborted = false;
            this.Reader.SetFirstColumn(this.FirstDataColumn);
            this.Reader.SetSeparator(this.GetDelimiter());
            this.Reader.SetTrimFields(true);
            this.Reader.SetSkipEmptyLines(true);
            this.Reader.SetPath(path);
            this.SetSourceName(name);
        }

        public List<CsvNet2User> ReadUsers()
        {
            List<CsvRow> rows = this.Reader.ReadRows();
            // A null or empty row list and an aborted read both give null rather than an empty
            // list.
            if (rows != null && rows.Count > 0 && !this.Aborted)
            {
                return this.BuildUsers(rows);
            }
            return null;
        }

        /// <summary>
        /// Expects exactly one '|'. "Sales|Support" gives key Sales and value Support, while
        /// "a|b|c" or text with no '|' throws a SyncException naming the source.
        /// </summary>
        protected void SplitPair(string pair, out string key, out string value)
        {
            string[] parts = pair.Split(new char[]
            {
                '|'
            });
            if (parts.Length != 2)
            {
                throw new SyncException(StringTable.GetString61() + pair + StringTable.GetString62() + this.GetSourceName() + StringTable.GetString6());
            }
            key = parts[0];
            value = parts[1];
        }

        public void LoadDepartmentRenames(List<string> renames)
        {
            // Cleared first so each call replaces the previous table. A repeated key makes
            // Dictionary.Add throw, leaving only the entries loaded before it.
            this.DepartmentRenames.Clear();
            foreach (string current in renames)
            {
                this.SplitPair(current, out string key, out string value);
                this.DepartmentRenames.Add(key, value);
            }
        }

        public void LoadAccessLevelRenames(List<string> renames)
        {
            this.AccessLevelRenames.Clear();
            foreach (string current in renames)
            {
                this.SplitPair(current, out string key, out string value);
                this.AccessLevelRenames.Add(key, value);
            }
        }

        /// <summary>
        /// Splits on '~'. "A~B" gives [A, B], and an empty text gives one empty entry.
        /// </summary>
        protected List<string> SplitFields(string value)
        {
            return new List<string>(value.Split(new char[] { '~' }));
        }

        /// <summary>
        /// Case-sensitive exact match over the editable fields. No match throws rather than
        /// returning null.
        /// </summary>
        protected UFP FindFieldByName(string name)
        {
            foreach (UFP current in UF.AllEditableFields)
            {
                if (current.FieldName.Equals(name))
                {
                    return current;
                }
            }
            throw new Exception(StringTable.GetString63() + name + StringTable.GetString64());
        }

        /// <summary>
        /// Exact-key lookup on the whole cell. ParseUser applies it before splitting on '~', so a
        /// rename key must match the full multi-value text.
        /// </summary>
        protected virtual string MapAccessLevelName(string name)
        {
            if (this.AccessLevelRenames.ContainsKey(name))
            {
                return this.AccessLevelRenames[name];
            }
            return name;
        }

        private CsvNet2User ParseUser(CsvRow row)
        {
            CsvNet2User csvNet2User = new CsvNet2User();
            // Each non-key index is tested against every role in turn: field, card, access level,
            // then department. A continue in one role skips the later roles for that column.
            for (int i = 0; i < row.Count; i++)
            {
                if (this.IsKeyColumn(i))
                {
                    csvNet2User.AllKeyValues.Add(row[i]);
                }
                else
                {
                    if (this.IsFieldColumn(i))
                    {
                        UFP uFP = this.GetField(i);
                        var current = uFP.GetType();
                        object obj = null;
                        // Types are compared exactly, not with is, so only these five classes are
                        // converted. Any other type leaves obj null and takes the warning path
                        // below.
                        if (current == typeof(StrUFP))
                        {
                            obj = row[i];
                        }
                        else
                        {
                            if (current == typeof(BoolUFP))
                            {
                                // ParseBool throws on an unknown word and nothing here catches it,
                                // so the whole read stops instead of the cell being dropped.
                                obj = this.ParseBool(row[i]);
                                if ((uFP as BoolUFP).MustBeInverted)
                                {
                                    obj = !(bool)obj;
                                }
                            }
                            else
                            {
                                if (current == typeof(IntUFP))
                                {
                                    obj = this.ParseInt(row[i]);
                                }
                                else
                                {
                                    if (current == typeof(DateUFP))
                                    {
                                        obj = this.ParseDate(uFP, row[i]);
                                    }
                                    else
                                    {
                                        if (current == typeof(StrIntUFP))
                                        {
                                            string text = row[i];
                                            // Accepted when the text parses as an int and is no
                                            // longer than MaxLength, or when it equals the
                                            // GetString12 text, which is kept unchanged. Shorter
                                            // numbers are left-padded with zeros: with MaxLength
                                            // 6, "42" becomes "000042", while "1234567" is
                                            // rejected with a warning and the column skipped.
                                            if (((int.TryParse(text, out int num) && text.Length <= (uFP as StrIntUFP).MaxLength) || text == StringTable.GetString12()))
                                            {
                                                if (text.Length < (uFP as StrIntUFP).MaxLength && text != StringTable.GetString12())
                                                {
                                                    obj = text.PadLeft((uFP as StrIntUFP).MaxLength, '0');
                                                }
                                                else
                                                {
                                                    obj = text;
                                                }
                                            }
                                            else
                                            {
                                                ImportLog.AddWarning(StringTable.GetString85() + text + StringTable.GetString86() + row.Join(StringTable.GetString87()) + StringTable.GetString4());
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A null here comes from a failed int parse or an unhandled field type.
                        // The cell is logged and the column's other roles are skipped.
                        if (obj != null)
                        {
                            UFPAndValue uFPAndValue = new UFPAndValue(uFP, obj);
                            csvNet2User.AllUserFieldValues.Add(uFPAndValue);
                            // The value is still added; a length problem reported by UFPAndValue
                            // only produces a warning.
                            if (uFPAndValue.HasWarning)
                            {
                                ImportLog.AddWarning(uFPAndValue.LengthConstraintWarning);
                            }
                        }
                        else
                        {
                            ImportLog.AddWarning(StringTable.GetString78() + row[i] + StringTable.GetString88() + row.Join(StringTable.GetString87()) + StringTable.GetString89() + uFP.ToString() + StringTable.GetString90());
                            continue;
                        }
                    }
                    if (this.IsCardColumn(i))
                    {
                        // A cell equal to the GetString12 text is skipped with only a debug entry,
                        // not a warning.
                        if (row[i] == StringTable.GetString12())
                        {
                            UserRowImporter.Log.Debug(StringTable.GetString91());
                            continue;
                        }
                        PaxtonCard paxtonCard = this.ParseCard(i, row[i]);
                        if (paxtonCard != null)
                        {
                            csvNet2User.AllAccessMeans.Add(paxtonCard);
                        }
                        else
                        {
                            ImportLog.AddWarning(StringTable.GetString78() + row[i] + StringTable.GetString88() + row.Join(StringTable.GetString87()) + StringTable.GetString92());
                            continue;
                        }
                    }
                    if (this.IsAccessLevelColumn(i))
                    {
                        if (row[i] == StringTable.GetString12())
                        {
                            UserRowImporter.Log.Debug(StringTable.GetString93());
                            continue;
                        }
                        // The rename applies to the whole cell, and the result is then split on
                        // '~' into several level names. Each part longer than the access-level
                        // maximum is cut and logged. With a limit of 5, "Admin~Reception" gives
                        // Admin and Recep.
                        string text2 = this.MapAccessLevelName(row[i]);
                        int maxFieldLength = UF.AccessLevelName.MaxFieldLength;
                        List<string> array = this.SplitFields(text2);
                        for (int j = 0; j < array.Count; j++)
                        {
                            string text3 = array[j];
                            string text4 = text3;
                            if (text3.Length > maxFieldLength)
                            {
                                text4 = text3.Substring(0, maxFieldLength);
                                ImportLog.AddWarning(StringTable.GetString94() + text3 + StringTable.GetString95() + row.Join(StringTable.GetString87()) + StringTable.GetString96() + text4);
                            }
                            csvNet2User.AllAccessLevelNames.Add(text4);
                        }
                    }
                    if (this.IsDepartmentColumn(i))
                    {
                        // The department name goes through the department renames, not the
                        // access-level renames.
                        string text5 = this.MapDepartmentName(row[i]);
                        // Only one department column exists, so the name is set once per row and
                        // cut to the department maximum, with a warning, when longer.
                        int maxFieldLength2 = UF.DepartmentName.MaxFieldLength;
                        string text6 = text5;
                        if (text5.Length > maxFieldLength2)
                        {
                            text6 = text5.Substring(0, maxFieldLength2);
                            ImportLog.AddWarning(StringTable.GetString97() + text5 + StringTable.GetString98() + row.Join(StringTable.GetString87()) + StringTable.GetString96() + text6);
                        }
                        csvNet2User.DepartmentName = text6;
                    }
                }
            }
            return csvNet2User;
        }

        /// <summary>
        /// Adds each card whose number is not yet on the user. The comparison uses the number only,
        /// so a card with the same number but another type is not added. Both outcomes are logged
        /// once at debug level.
        /// </summary>
        private void MergeCards(CsvNet2User user, List<PaxtonCard> cards)
        {
            using (List<PaxtonCard>.Enumerator enumerator = cards.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PaxtonCard card = enumerator.Current;
                    string arg = (card.CardType == CardType.FOB) ? StringTable.GetString66() : StringTable.GetString65();
                    if (user.AllAccessMeans.FirstOrDefault((PaxtonCard aCard) => aCard.CardNumber == card.CardNumber) == null)
                    {
                        user.AllAccessMeans.Add(card);
                        App.Mailing.LogDeduplicator.LogOnce(StringTable.GetString67() + arg + StringTable.GetString68() + user.FullName + StringTable.GetString4(), App.Mailing.RABBIT_MESSAGE_LEVEL.LOG_LEVEL_DEBUG);
                    }
                    else
                    {
                        App.Mailing.LogDeduplicator.LogOnce(StringTable.GetString69() + arg + StringTable.GetString70() + card.CardNumber + StringTable.GetString71() + user.FullName, App.Mailing.RABBIT_MESSAGE_LEVEL.LOG_LEVEL_DEBUG);
                    }
                }
            }
        }

        /// <summary>
        /// Users are matched by KeyValue with a linear search of the list built so far. For a
        /// repeated key, only the later row's cards are merged into the first user and its other
        /// fields are dropped. Example: two rows with key 7 carrying cards 100 and 200 yield one
        /// user with both cards. Invalid users are left out with a warning.
        /// </summary>
        private List<CsvNet2User> BuildUsers(List<CsvRow> rows)
        {
            List<CsvNet2User> list = new List<CsvNet2User>();
            foreach (CsvRow current in rows)
            {
                CsvNet2User csvNet2User = this.ParseUser(current);
                App.Mailing.LogDeduplicator.LogOnce(string.Format(StringTable.GetString72(), csvNet2User), App.Mailing.RABBIT_MESSAGE_LEVEL.LOG_LEVEL_DEBUG);
                if (csvNet2User.IsValid())
                {
                    CsvNet2User csvNet2User2 = list.FirstOrDefault(user => user.KeyValue == csvNet2User.KeyValue);
                    if (csvNet2User2 == null)
                    {
                        list.Add(csvNet2User);
                    }
                    else
                    {
                        if (csvNet2User.AllAccessMeans.Count > 0)
                        {
                            this.MergeCards(csvNet2User2, csvNet2User.AllAccessMeans);
                        }
                    }
                }
                else
                {
                    ImportLog.AddWarning(string.Format(StringTable.GetString73(), csvNet2User));
                }
            }
            return list;
        }

        private bool IsKeyColumn(int column)
        {
            return this.KeyColumns.Contains(column);
        }

        private bool IsFieldColumn(int column)
        {
            return this.FieldsByColumn.ContainsKey(column);
        }

        private bool IsCardColumn(int column)
        {
            return this.CardColumns.ContainsKey(column);
        }

        private bool IsAccessLevelColumn(int column)
        {
            return column == this.AccessLevelColumn;
        }

        private bool IsDepartmentColumn(int column)
        {
            return column == this.DepartmentColumn;
        }

        private UFP GetField(int column)
        {
            return this.FieldsByColumn[column];
        }

        /// <summary>
        /// Uppercases the text, then requires 3 to 11 characters made only of digits, A-Z, '-' or
        /// space, with at least one digit and one letter. "12ab-34" passes; "123456" fails for lack
        /// of a letter.
        /// </summary>
        private bool LooksLikeFobNumber(string value)
        {
            string pw = value.ToUpper();
            return pw.Length >= 3 && pw.Length <= 11 && pw.All((char c) => (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || c == '-' || c == ' ') && pw.Any((char c) => c >= '0' && c <= '9') && pw.Any((char c) => c >= 'A' && c <= 'Z');
        }

        /// <summary>
        /// A cell may carry a "type#number" prefix: "5#1234" sets card type 5 and number 1234. The
        /// prefix must parse as an int from 0 to 10, otherwise the card is rejected with a warning.
        /// With no '#' or more than one, the whole cell is the number and the column's
        /// TargetCardType applies.
        /// </summary>
        private PaxtonCard ParseCard(int column, string value)
        {
            CsvCardType csvCardType = this.CardColumns[column];
            CardType cardType = csvCardType.TargetCardType;
            string[] array = value.Split(new char[]
            {
                '#'
            });
            if (array.Length == 2)
            {
                value = array[1];
                if (int.TryParse(array[0], out int num))
                {
                    if (num >= 0 && num < 11)
                    {
                        cardType = (CardType)num;
                    }
                    else
                    {
                        ImportLog.AddWarning(string.Format(StringTable.GetString74(), num));
                        return null;
                    }
                }
                else
                {
                    ImportLog.AddWarning(StringTable.GetString75() + array[0]);
                    return null;
                }
            }
            int num2 = 0;
            // For these columns the text is converted by CardNumberEncoder, as hex or decimal and
            // with or without byte swapping per the column flags. It is replaced by the decimal
            // string of the result, with no length check.
            if (csvCardType.IsMifare)
            {
                if (csvCardType.HasHexFormat)
                {
                    if (csvCardType.HasSwappedBytes)
                    {
                        num2 = CardNumberEncoder.FromHexSwapped(value);
                    }
                    else
                    {
                        num2 = CardNumberEncoder.FromHex(value);
                    }
                }
                else
                {
                    if (csvCardType.HasSwappedBytes)
                    {
                        num2 = CardNumberEncoder.FromDecimalSwapped(value);
                    }
                    else
                    {
                        num2 = CardNumberEncoder.FromDecimal(value);
                    }
                }
                value = num2.ToString();
            }
            else
            {
                // Otherwise, a FOB-typed column or a value that looks like a fob number is treated
                // as a fob: 3 to 11 characters, uppercased, type forced to FOB. Everything else
                // must be 3 to 8 characters. "ab123" in a non-fob column becomes fob AB123, while
                // "123456789" is rejected.
                if (cardType == CardType.FOB || this.LooksLikeFobNumber(value))
                {
                    if (value.Length < 3 || value.Length > 11)
                    {
                        ImportLog.AddWarning(StringTable.GetString76() + value + StringTable.GetString4());
                        return null;
                    }
                    value = value.ToUpper();
                    cardType = CardType.FOB;
                }
                else
                {
                    if (value.Length < 3 || value.Length > 8)
                    {
                        ImportLog.AddWarning(StringTable.GetString77() + value + StringTable.GetString4());
                        return null;
                    }
                }
            }
            return new PaxtonCard(value, cardType);
        }

        /// <summary>
        /// Returns a boxed int or null, and the null makes ParseUser drop the cell with a warning.
        /// </summary>
        private object ParseInt(string value)
        {
            if (int.TryParse(value, out int result))
            {
                return result;
            }
            UserRowImporter.Log.Error(StringTable.GetString78() + value + StringTable.GetString79() + this.GetSourceName() + StringTable.GetString80());
            return null;
        }

        /// <summary>
        /// A blank or early expiry date becomes the DefaultExpiryDate() default. A blank or early
        /// activation date becomes MinDate(). A date that fails to parse is logged and gets the same
        /// default as a blank one.
        /// </summary>
        private object ParseDate(UFP field, string value)
        {
            // The culture named by the field drives parsing, so day-first and month-first fields
            // read the same text differently.
            string cultureInfoName = (field as DateUFP).CultureInfoName;
            if (field.FieldName == UF.ExpiryDate.FieldName)
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    return DateDefaults.DefaultExpiryDate();
                }
                DateTime d;
                // A parse failure leaves this branch and reaches the error at the end, which
                // returns the expiry default.
                if (DateTime.TryParse(value, new System.Globalization.CultureInfo(cultureInfoName), System.Globalization.DateTimeStyles.None, out d))
                {
                    if (d < DateDefaults.MinDate())
                    {
                        ImportLog.AddError(StringTable.GetString78() + value + StringTable.GetString81());
                        d = DateDefaults.DefaultExpiryDate();
                    }
                    return d;
                }
            }
            else
            {
                if (field.FieldName == UF.ActivateDate.FieldName)
                {
                    DateTime actDate = DateDefaults.MinDate();
                    // A blank value leaves actDate at its MinDate() default, so blanks pass this check.
                    if (string.IsNullOrWhiteSpace(value) || DateTime.TryParse(value, new System.Globalization.CultureInfo(cultureInfoName), System.Globalization.DateTimeStyles.None, out actDate))
                    {
                        // Parsed activation dates earlier than MinDate() are raised to it
                        // silently, whereas early expiry dates log an error.
                        if (actDate < DateDefaults.MinDate())
                        {
                            actDate = DateDefaults.MinDate();
                        }
                        return actDate;
                    }

                }
            }
            ImportLog.AddError(StringTable.GetString78() + value + StringTable.GetString82() + cultureInfoName + StringTable.GetString83() + field.FieldName + StringTable.GetString62() + this.GetSourceName() + StringTable.GetString6());
            return field.FieldName == UF.ExpiryDate.FieldName ? DateDefaults.DefaultExpiryDate() : DateDefaults.MinDate();
        }

        /// <summary>
        /// Matching ignores case, and TrueValues is checked first, so a word present in both lists
        /// gives true. Blank text and words found in neither list throw InvalidValueException.
        /// </summary>
        private bool ParseBool(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                string[] trueValues = BoolStrValues.TrueValues.ToArray();
                for (int i = 0; i < trueValues.Length; i++)
                {
                    string strA = trueValues[i];
                    if (string.Equals(strA, value, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                string[] falseValues = BoolStrValues.FalseValues.ToArray();
                for (int j = 0; j < falseValues.Length; j++)
                {
                    string strA2 = falseValues[j];
                    if (string.Equals(strA2, value, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }
            }
            throw new InvalidValueException(StringTable.GetString4() + value + StringTable.GetString84());
        }

        private string MapDepartmentName(string value)
        {
            if (this.DepartmentRenames.ContainsKey(value))
            {
                return this.DepartmentRenames[value];
            }
            return value;
        }

        /// <summary>
        /// This and ShouldSkipField are the hooks given to the reader in the constructor.
        /// Subclasses override them; the base versions return false.
        /// </summary>
        protected virtual bool IsDataRow(object sender, CsvRow row)
        {
            return false;
        }

        protected virtual bool ShouldSkipField(object sender, int row, int column, string value, bool isHeader)
        {
            return false;
        }

        private bool OnRowFilter(object sender, string message)
        {
            return this.RaiseRowFilter(message);
        }

        /// <summary>
        /// Reached through the reader's error handler. It logs the error and sets Aborted, so
        /// ReadUsers returns null for this import. It then returns the registered filters' result:
        /// with several, the multicast call yields the last one's value, and with none it returns
        /// false.
        /// </summary>
        protected bool RaiseRowFilter(string message)
        {
            ImportLog.AddError(StringTable.GetString99() + message + StringTable.GetString100() + this.GetSourceName() + StringTable.GetString4());
            this.Aborted = true;
            return this.rowFilter != null && this.rowFilter(this, message);
        }

        /// <summary>
        /// Retries the compare-and-swap until no other thread has changed the filter list in
        /// between, so concurrent additions are not lost; RemoveRowFilter uses the same loop.
        /// </summary>
        public void AddRowFilter(RowFilterHandler handler)
        {
            RowFilterHandler bD = this.rowFilter;
            RowFilterHandler comparand;
            do
            {
                comparand = bD;
                RowFilterHandler value2 = (RowFilterHandler)Delegate.Combine(comparand, handler);
                bD = Interlocked.CompareExchange(ref this.rowFilter, value2, comparand);
            }
            while (bD != comparand);
        }

        public void RemoveRowFilter(RowFilterHandler handler)
        {
            RowFilterHandler bD = this.rowFilter;
            RowFilterHandler comparand;
            do
            {
                comparand = bD;
                RowFilterHandler value2 = (RowFilterHandler)Delegate.Remove(comparand, handler);
                bD = Interlocked.CompareExchange(ref this.rowFilter, value2, comparand);
            }
            while (bD != comparand);
        }
    }
}
