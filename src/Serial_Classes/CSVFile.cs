using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GrassTrack.Serial_Classes
{
    /// <summary>
    /// One line of a CSV file, a cell a string.
    /// </summary>
    class CSVRow : List<string>
    {
    }

    /// <summary>
    /// Writes CSVRows to a file. A cell holding a comma, a quote or a line break is quoted.
    /// </summary>
    class CSVFileWriter : StreamWriter
    {
        public CSVFileWriter(string filename) : base(filename)
        {
        }

        public void WriteRow(CSVRow row)
        {
            WriteLine(string.Join(",", row.Select(cell => cell.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? cell : "\"" + cell.Replace("\"", "\"\"") + "\"")));
        }
    }

    /// <summary>
    /// Reads back the rows that CSVFileWriter writes.
    /// </summary>
    class CSVFileReader : StreamReader
    {
        public CSVFileReader(string filename) : base(filename)
        {
        }

        /// <summary>
        /// Fills row with the next line's cells. Returns false at the end of the file.
        /// </summary>
        public bool ReadRow(CSVRow row)
        {
            row.Clear();
            if (Peek() < 0)
            {
                return false;
            }

            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            while (true)
            {
                int c = Read();
                if (c < 0 || (!quoted && c == '\n'))
                {
                    break;
                }

                if (quoted && c == '"' && Peek() == '"')
                {
                    cell.Append((char)Read());
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == ',')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (quoted || c != '\r')
                {
                    cell.Append((char)c);
                }
            }
            row.Add(cell.ToString());
            return true;
        }
    }
}
