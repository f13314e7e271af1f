using System.Collections.Generic;
using Globals;

namespace Net2CSVSyncServer.BLL
{
    /// <summary>
    /// Asked for each field; true leaves the field out of its row.
    /// </summary>
    public delegate bool ReaderStartHandler(object sender, int row, int column, string value, bool isHeader);

    /// <summary>
    /// Asked for each row of a file until it answers false once: true keeps the row as data,
    /// false drops it (a header line) and ends the asking.
    /// </summary>
    public delegate bool ReaderRowHandler(object sender, CsvRow row);

    /// <summary>
    /// Told about a line that cannot be read.
    /// </summary>
    public delegate bool RowFilterHandler(object sender, string message);

    /// <summary>
    /// Reads the rows of a CSV file for the import: columns, handlers and options on top of CsvReader.
    /// </summary>
    public class ImportReader
    {
        private ReaderStartHandler _fieldFilter;
        private ReaderRowHandler _rowHandler;
        private RowFilterHandler _errorHandler;
        private int _firstColumn;
        private char _separator = ';';
        private char _commentChar = '#';
        private bool _trimFields;
        private bool _skipEmptyLines;
        private string _path;

        public void SetFieldFilter(ReaderStartHandler handler) { _fieldFilter = handler; }

        public void SetRowHandler(ReaderRowHandler handler) { _rowHandler = handler; }

        public void SetErrorHandler(RowFilterHandler handler) { _errorHandler = handler; }

        /// <summary>
        /// Columns before this index are left out; a negative index keeps all.
        /// </summary>
        public void SetFirstColumn(int firstColumn) { _firstColumn = firstColumn; }

        public void SetSeparator(char separator) { _separator = separator; }

        public void SetTrimFields(bool trimFields) { _trimFields = trimFields; }

        public void SetSkipEmptyLines(bool skipEmptyLines) { _skipEmptyLines = skipEmptyLines; }

        public void SetPath(string path) { _path = path; }

        public void SetCommentChar(char commentChar) { _commentChar = commentChar; }

        public char GetCommentChar() { return _commentChar; }

        /// <summary>
        /// All rows of the file, read with CsvReader. A line that cannot be read is
        /// reported and ends the reading.
        /// </summary>
        public List<CsvRow> ReadRows()
        {
            List<CsvRow> rows = new List<CsvRow>();
            int lineNumber = 0;
            bool isFirst = true;
            bool asking = true;
            using (CsvReader reader = new CsvReader(_path) { SepChar = _separator, CommentChar = _commentChar })
            {
                while (!reader.EndOfStream)
                {
                    CsvRow fields = new CsvRow();
                    reader.ReadCsvRow(fields);
                    lineNumber++;
                    if (reader.HasValidationError)
                    {
                        if (_errorHandler != null)
                        {
                            _errorHandler(this, reader.GetErrorMsg());
                        }
                        return rows;
                    }
                    if ((_skipEmptyLines && reader.CsvRowIsEmpty) || reader.CsvRowIsCommented)
                    {
                        continue;
                    }
                    CsvRow row = new CsvRow();
                    for (int i = 0; i < fields.Count; i++)
                    {
                        string value = _trimFields ? fields[i].Trim() : fields[i];
                        if (i >= _firstColumn && (_fieldFilter == null || !_fieldFilter(this, lineNumber, i, value, isFirst)))
                        {
                            row.Add(value);
                        }
                    }
                    bool keep = !asking || _rowHandler == null || _rowHandler(this, row);
                    asking &= keep;
                    isFirst = false;
                    if (keep)
                    {
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
