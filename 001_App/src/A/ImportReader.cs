using System.Collections.Generic;
using System.IO;
using System.Text;
using Globals;

namespace A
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
    /// Reads the rows of a CSV file: fields split on the separator, double quotes around a field
    /// keep separators in it ("" is a quote), comment lines are left out.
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

        public void A(ReaderStartHandler handler) { _fieldFilter = handler; }

        public void A(ReaderRowHandler handler) { _rowHandler = handler; }

        public void A(RowFilterHandler handler) { _errorHandler = handler; }

        /// <summary>
        /// Columns before this index are left out; a negative index keeps all.
        /// </summary>
        public void A(int firstColumn) { _firstColumn = firstColumn; }

        public void A(char separator) { _separator = separator; }

        public void A(bool trimFields) { _trimFields = trimFields; }

        public void a(bool skipEmptyLines) { _skipEmptyLines = skipEmptyLines; }

        public void A(string path) { _path = path; }

        public void a(char commentChar) { _commentChar = commentChar; }

        public char B() { return _commentChar; }

        /// <summary>
        /// All rows of the file. A line with an open quote is reported and ends the reading.
        /// </summary>
        public List<CsvRow> D()
        {
            List<CsvRow> rows = new List<CsvRow>();
            int lineNumber = 0;
            bool isFirst = true;
            bool asking = true;
            foreach (string line in File.ReadAllLines(_path, Encoding.UTF8))
            {
                lineNumber++;
                if ((_skipEmptyLines && line.Trim().Length == 0) || line.TrimStart().StartsWith(_commentChar.ToString()))
                {
                    continue;
                }
                List<string> fields = Split(line);
                if (fields == null)
                {
                    if (_errorHandler != null)
                    {
                        _errorHandler(this, "open quote in line " + lineNumber);
                    }
                    return rows;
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
            return rows;
        }

        private List<string> Split(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == _separator)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return quoted ? null : fields;
        }
    }
}
