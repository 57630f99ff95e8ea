using System.Collections.Generic;
using System.IO;

namespace GrassTrack.Serial_Classes
{
    /// <summary>
    /// One line of a CSV file, a cell a string.
    /// </summary>
    class CSVRow : List<string>
    {
    }

    /// <summary>
    /// Writes CSVRows to a file, the cells joined by commas.
    /// </summary>
    class CSVFileWriter : StreamWriter
    {
        public CSVFileWriter(string filename) : base(filename)
        {
        }

        public void WriteRow(CSVRow row)
        {
            WriteLine(string.Join(",", row));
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
            string line = ReadLine();
            if (line == null)
            {
                return false;
            }
            row.AddRange(line.Split(','));
            return true;
        }
    }
}
