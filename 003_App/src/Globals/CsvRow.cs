using System.Collections.Generic;

namespace Globals
{
    /// <summary>
    /// The fields of one CSV line.
    /// </summary>
    public class CsvRow : List<string>
    {
        /// <summary>
        /// The fields joined with the separator, for log lines.
        /// </summary>
        public string Join(string separator)
        {
            return string.Join(separator, this);
        }
    }
}
