using System;
using System.IO;
using System.Text;
using Globals;

namespace Net2CSVSyncServer.BLL
{
    /// <summary>
    /// Reads a CSV file row by row with a given separator. A field may be quoted with '"' ("" is a
    /// quote inside it, and it may run over line ends); a line starting with CommentChar is a comment.
    /// </summary>
    public class CsvReader : IDisposable
    {
        private readonly StreamReader m_reader;
        private string m_errorMsg;
        private int m_lineNumber;

        public char SepChar { get; set; } = ';';

        /// <summary>(char)0 means the file has no comment lines.</summary>
        public char CommentChar { get; set; }

        public bool EndOfStream => m_reader.EndOfStream;
        public bool HasValidationError => m_errorMsg != null;
        public bool CsvRowIsEmpty { get; private set; }
        public bool CsvRowIsCommented { get; private set; }

        public CsvReader(string path)
        {
            m_reader = new StreamReader(path, Encoding.UTF8, true);
        }

        public string GetErrorMsg()
        {
            return m_errorMsg;
        }

        /// <summary>
        /// Fills row with the fields of the next line; an empty or comment line leaves it empty.
        /// </summary>
        public void ReadCsvRow(CsvRow row)
        {
            row.Clear();
            m_errorMsg = null;
            CsvRowIsEmpty = false;
            CsvRowIsCommented = false;

            string line = m_reader.ReadLine();
            m_lineNumber++;
            if (string.IsNullOrWhiteSpace(line))
            {
                CsvRowIsEmpty = true;
                return;
            }
            if (CommentChar != 0 && line.TrimStart().StartsWith(CommentChar.ToString()))
            {
                CsvRowIsCommented = true;
                return;
            }

            var field = new StringBuilder();
            bool inQuotes = false;
            int pos = 0;
            while (true)
            {
                if (pos == line.Length)
                {
                    if (!inQuotes)
                    {
                        break;
                    }
                    // A quoted field continues on the next line.
                    line = m_reader.ReadLine();
                    m_lineNumber++;
                    if (line == null)
                    {
                        m_errorMsg = string.Format("Line {0}: quoted field is not closed.", m_lineNumber - 1);
                        return;
                    }
                    field.Append(Environment.NewLine);
                    pos = 0;
                    continue;
                }
                char c = line[pos++];
                if (inQuotes)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (pos < line.Length && line[pos] == '"')
                    {
                        field.Append('"');
                        pos++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else if (c == SepChar)
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '"' && field.Length == 0)
                {
                    inQuotes = true;
                }
                else
                {
                    field.Append(c);
                }
            }
            row.Add(field.ToString());
        }

        public void Dispose()
        {
            m_reader.Dispose();
        }
    }
}
