/*
 * Loads one saved GrassMaster download from its CSV file into a list of paddock objects, which can
 * then be checked for measurements or turned into chart points. ReadCSVFile reads every row first.
 * It takes the download time from the file name and picks the layout from the name's prefix. A
 * GMPDATA file gives one Paddock_GM_PRO per wide row, with imperial figures turned into metric.
 * Any other file takes the equation, offset and units from a header cell and gives one
 * Paddock_GM_2 or Paddock_GM_1 per three-cell row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GrassTrack.Chart_Classes;
using GrassTrack.Serial_Classes;

namespace GrassTrack.Paddock_Classes
{
    /// <summary>
    /// The paddocks of one download, read back from the CSV file that the download wrote.
    /// </summary>
    class FarmWalk
    {
        public List<Paddock_Base> Paddocks = new List<Paddock_Base>();

        /// <summary>
        /// True when no paddock of the walk has been measured.
        /// </summary>
        public bool HasOnlyEmptyPaddockEntries
        {
            // All gives true on an empty list, so a walk with no paddocks also counts as empty.
            get { return Paddocks.All(p => p.EntryDateTime == default(DateTime)); }
        }

        public List<DataPointGT> PaddocksAsDatapoints()
        {
            List<DataPointGT> points = new List<DataPointGT>();
            for (int i = 0; i < Paddocks.Count; i++)
            {
                Paddock_Base paddock = Paddocks[i];
                // The ref points at the local copy, so anything DataPointGT assigns to it leaves
                // the list entry unchanged.
                points.Add(new DataPointGT(ref paddock));
            }
            return points;
        }

        /// <summary>
        /// Reads a CSV file written by SerialDownloadProcessor. The model and the download time
        /// come from its name (GenerateSaveFilename); imperial values are turned into ha and kg/ha.
        /// </summary>
        public static FarmWalk ReadCSVFile(string filename)
        {
            FarmWalk farmWalk = new FarmWalk();
            List<CSVRow> rows = new List<CSVRow>();
            using (CSVFileReader reader = new CSVFileReader(filename))
            {
                CSVRow row = new CSVRow();
                while (reader.ReadRow(row))
                {
                    rows.Add(row);
                    // ReadRow clears and refills the row it is given, so each line needs a fresh
                    // object; reusing one would leave every list entry as the same row holding the
                    // last line.
                    row = new CSVRow();
                }
            }

            string name = Path.GetFileNameWithoutExtension(filename);
            // The first eight characters (a seven-letter prefix and one separator) are skipped;
            // ParseExact throws FormatException unless the rest matches the pattern exactly.
            DateTime downloadDateTime = DateTime.ParseExact(name.Substring(8), "HH_mm'#'dd_MM_yyyy", CultureInfo.InvariantCulture);
            CultureInfo c = CultureInfo.InvariantCulture;

            if (name.StartsWith("GMPDATA"))
            {
                // List.Contains compares whole cells, so only a cell that is exactly one of these
                // strings, in the first two rows, switches on the conversion.
                bool imperial = rows.Take(2).Any(r => r.Contains("Imperial") || r.Contains("Units : Imperial"));
                // Dividing a lb/ac figure by this factor gives kg/ha.
                float lbperac_per_kgperha = GT_Manager.Convert_kgperha_To_lbperac(1);

                // The first three rows are headers; shorter rows, such as a blank line that splits
                // into one empty cell, are skipped.
                foreach (CSVRow r in rows.Skip(3).Where(r => r.Count >= 16))
                {
                    Paddock_GM_PRO paddock = new Paddock_GM_PRO();
                    paddock.GrassMasterVersion = GrassMasterVersion.PRO;
                    paddock.DownloadDateTime = downloadDateTime;
                    // Unlike the GrassMaster 2 and 1 branch, a malformed cell here throws and ends
                    // the whole read.
                    paddock.PaddockNumber = int.Parse(r[1], c);
                    paddock.name = r[2].Trim();
                    paddock.area_ha = float.Parse(r[3], c);
                    // A blank date leaves EntryDateTime at its default, which marks the paddock as
                    // unmeasured.
                    if (r[4].Trim() != "")
                    {
                        paddock.EntryDateTime = DateTime.ParseExact(r[4].Trim(), "dd/MM/yyyy HH:mm", c);
                    }
                    paddock.s_cmr = int.Parse(r[5], c);
                    paddock.a_raw = int.Parse(r[6], c);
                    paddock.sampleCount = int.Parse(r[7], c);
                    paddock.g_cmr = int.Parse(r[8], c);
                    paddock.grassType = int.Parse(r[9], c);
                    paddock.dryMatter_percentage = float.Parse(r[10], c);
                    paddock.temperature = float.Parse(r[11], c);
                    paddock.averageGrass_kg_per_ha = float.Parse(r[12], c);
                    paddock.equation = new Equation();
                    paddock.equation.Slope = float.Parse(r[13], c);
                    paddock.equation.Intercept = float.Parse(r[14], c);
                    // Any code other than "I" counts as metric.
                    paddock.equation.Units = r[15].Trim() == "I" ? Measurement_Units.Imperial : Measurement_Units.Metric;
                    if (imperial)
                    {
                        // 2.47105 acres to the hectare: 24.7105 ac becomes 10 ha. The equation's
                        // slope and intercept are kept as read.
                        paddock.area_ha /= 2.47105f;
                        paddock.averageGrass_kg_per_ha /= lbperac_per_kgperha;
                    }
                    farmWalk.Paddocks.Add(paddock);
                }
                return farmWalk;
            }

            // GrassMaster 2 and 1: the header names the equation, the offset and the units.
            string header = rows.Select(r => r[0]).FirstOrDefault(cell => cell.Contains("GrassMaster")) ?? "";
            // A cell reading "Equation 1.5" gives 1.5.
            float equation = float.Parse(Regex.Match(header, @"Equation\s+([\d.]+)").Groups[1].Value, c);
            float offset = float.Parse(Regex.Match(header, @"Offset\s+([\d.]+)").Groups[1].Value, c);
            // Any "lb" in the header means DMT values are in lb/ac.
            bool imperialDMT = header.Contains("lb");

            foreach (CSVRow r in rows.Where(r => r.Count == 3))
            {
                int paddockNumber, cmr;
                float dmt;
                // Three-cell rows that don't parse as integer, number, integer (column titles,
                // say) are passed over.
                if (!int.TryParse(r[0], NumberStyles.Integer, c, out paddockNumber) || !float.TryParse(r[1], NumberStyles.Float, c, out dmt) || !int.TryParse(r[2], NumberStyles.Integer, c, out cmr))
                {
                    continue;
                }
                if (imperialDMT)
                {
                    dmt /= GT_Manager.Convert_kgperha_To_lbperac(1);
                }

                Paddock_Base paddock;
                // Every file that is neither GMPDATA nor GM2DATA is read as a GrassMaster 1
                // download.
                if (name.StartsWith("GM2DATA"))
                {
                    paddock = new Paddock_GM_2 { DMT = dmt, CMR = cmr, Equation = equation, Offset = offset, GrassMasterVersion = GrassMasterVersion.TWO };
                }
                else
                {
                    paddock = new Paddock_GM_1 { DMT = dmt, CMR = cmr, Equation = equation, Offset = offset, GrassMasterVersion = GrassMasterVersion.ONE };
                }
                paddock.PaddockNumber = paddockNumber;
                // These records carry no time of their own, so the download time marks them as
                // measured.
                paddock.EntryDateTime = downloadDateTime;
                paddock.DownloadDateTime = downloadDateTime;
                farmWalk.Paddocks.Add(paddock);
            }
            return farmWalk;
        }
    }
}
