/*
 * Fills and checks two Windows Forms grids held by GT_Manager: a raw-data grid that shows paddock
 * readings from a FarmWalk, and an upload grid of paddocks the user builds up row by row. The raw
 * grid's columns come from one of three prebuilt column sets, picked by the GrassMasterType
 * setting, and Load must add each row's values in that set's column order. The Units setting is
 * read on every call and decides the header unit labels, which area and dry-matter fields are
 * shown, and whether upload areas are turned from acres into hectares. Before an upload,
 * UploadDataIsValid checks every upload row, and DataRowsToUpload then hands the rows out in
 * metric.
 */
using System;
using System.Linq;
using GrassTrack.DataGrid_Classes;
using GrassTrack.Paddock_Classes;
using System.Windows.Forms;
using GrassTrack;

namespace GrassTrack
{
    /// <summary>
    /// Static holder of grid logic, so all callers share the same two grids and the same column
    /// objects.
    /// </summary>
    static class DataGridManager
    {
        /// <summary>
        /// The three column sets are built once, when the class is first used, and the same column
        /// objects are added again on each reload; their header units reflect the Units setting at
        /// that moment, which is why RefreshColumnHeaders relabels them later.
        /// </summary>
        private static GM_I_Columns GMI_Columns = new GM_I_Columns();
        private static GM_II_Columns GMII_Columns = new GM_II_Columns();
        private static GM_PRO_Columns GMPRO_Columns = new GM_PRO_Columns();
        
        /// <summary>
        /// Builds the raw grid's columns for the current device type, then logs to the console.
        /// </summary>
        public static void Initialize ()
        {
            ReloadColumnHeaders();
            
            Console.WriteLine("*\tDataGrid Manager Initialized");
        }

        /// <summary>
        /// Empties the raw grid's columns and adds the set for the current GrassMasterType; at most
        /// one branch matches, and any other value leaves the grid with no columns. Load's rows
        /// only fit after this has run for the same type.
        /// </summary>
        public static void ReloadColumnHeaders ()
        {
            GT_Manager.RawData_GridView.Columns.Clear ();
            
            if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO)
            {
                foreach (DataGridViewTextBoxColumn c in GMPRO_Columns.Columns)
                {
                    GT_Manager.RawData_GridView.Columns.Add(c);
                }
            }
            
            if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO)
            {
                foreach (DataGridViewTextBoxColumn c in GMII_Columns.GetColumns())
                {
                    GT_Manager.RawData_GridView.Columns.Add(c);
                }
            }
            
            if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE)
            {
                foreach (DataGridViewTextBoxColumn c in GMI_Columns.GetColumns())
                {
                    GT_Manager.RawData_GridView.Columns.Add(c);
                }
            }
        }

        /// <summary>
        /// Clears any selection, then selects the first raw row whose first cell reads the same as
        /// the paddock number and scrolls it to the top. Both sides are compared as text, so a cell
        /// holding 7 matches paddock number 7. If no row matches, nothing stays selected.
        /// </summary>
        public static void HighlightRow (Paddock_Base matchedData)
        {
            GT_Manager.RawData_GridView.ClearSelection();
            
            foreach (DataGridViewRow row in GT_Manager.RawData_GridView.Rows)
            {
                if (row.Cells[0].Value.ToString() == matchedData.PaddockNumber.ToString())
                {
                    row.Selected = true;
                    GT_Manager.RawData_GridView.FirstDisplayedScrollingRowIndex = row.Index;
                    // Stops at the first match, so only one row is ever selected even if a number
                    // repeats.
                    break;
                }
            }
        }

        /// <summary>
        /// Relabels headers in place by column index, without rebuilding columns, after the Units
        /// setting changes. The indexes follow the column order set in the column classes: for PRO,
        /// 2 is area and 11 is average dry matter; for ONE and TWO, 1 is DMT. Upload column 2 is
        /// the area column made by CreateUploadDataColumns.
        /// </summary>
        public static void RefreshColumnHeaders ()
        {
            if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO)
            {
                // Units kg_ha means metric throughout this class, and any other value means
                // imperial.
                if (Properties.Settings.Default.Units == UnitsType.kg_ha)
                {
                    GT_Manager.RawData_GridView.Columns[2].HeaderText = "Area (ha)";
                    GT_Manager.RawData_GridView.Columns[11].HeaderText = "Average Dry Matter (kg/ha)";
                    GT_Manager.UploadData_GridView.Columns[2].HeaderText = "Area (ha)";
                }
                else
                {
                    GT_Manager.RawData_GridView.Columns[2].HeaderText = "Area (ac)";
                    GT_Manager.RawData_GridView.Columns[11].HeaderText = "Average Dry Matter (lb/ac)";
                    GT_Manager.UploadData_GridView.Columns[2].HeaderText = "Area (ac)";
                }
            }
            
            // ONE and TWO share one layout, so one branch serves both.
            if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO || Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE)
            {
                if (Properties.Settings.Default.Units == UnitsType.kg_ha)
                {
                    GT_Manager.RawData_GridView.Columns[1].HeaderText = "DMT (kg/ha)";
                    GT_Manager.UploadData_GridView.Columns[2].HeaderText = "Area (ha)";
                }
                else
                {
                    GT_Manager.RawData_GridView.Columns[1].HeaderText = "DMT (lb/ac)";
                    GT_Manager.UploadData_GridView.Columns[2].HeaderText = "Area (ac)";
                }
            }
        }

        /// <summary>
        /// Sets up the upload grid as four read-only text columns, indexed 0 number, 1 name, 2
        /// area, 3 grass type, followed by a Delete button column at index 4. The other upload
        /// methods and validators read cells by these indexes.
        /// </summary>
        public static void CreateUploadDataColumns()
        {
            DataGridViewColumn[] columnArray = new DataGridViewColumn[4] ;

            for (int i = 0; i < columnArray.Length; i++)
            {
                columnArray[i] = new DataGridViewTextBoxColumn();
                columnArray[i].ReadOnly = true;
            }
            
            columnArray[0].Name = "Paddock #";
            columnArray[1].Name = "Name";
            columnArray[2].Name = "Area";
            columnArray[3].Name = "Grass Type";
            
            // With UseColumnTextForButtonValue set, every row's button shows the column's Text,
            // "Delete", without a value being set per cell.
            DataGridViewButtonColumn deleteButtonColumn = new DataGridViewButtonColumn();
            deleteButtonColumn.Text = "Delete";
            deleteButtonColumn.Name = "Delete";
            deleteButtonColumn.HeaderText = "Delete";
            deleteButtonColumn.UseColumnTextForButtonValue = true;

            // Text columns go in before the button column so that the button ends up last.
            foreach (DataGridViewColumn x in columnArray)
            {
                GT_Manager.UploadData_GridView.Columns.Add(x);
            }

            GT_Manager.UploadData_GridView.Columns.Add(deleteButtonColumn);
        }

        /// <summary>
        /// Adds one blank row to the upload grid.
        /// </summary>
        public static void CreateNewUploadDataRow()
        {
            GT_Manager.UploadData_GridView.Rows.Add(1);
        }
        
        /// <summary>
        /// Appends one row and fills its four data cells; grasstype is a numeric code that is
        /// turned into display text.
        /// </summary>
        public static void CreateNewUploadDataRow(int paddockNumber, string paddockName, float paddockArea, int grasstype)
        {
            GT_Manager.UploadData_GridView.Rows.Add(1);
            
            // Copies the rows into a list only to take the last one, which is treated as the row
            // just added.
            var rowList = new System.Collections.Generic.List<DataGridViewRow>();
            
            foreach (DataGridViewRow row in GT_Manager.UploadData_GridView.Rows)
            {
                rowList.Add(row);
            }

            var newlyAddedRow = rowList.Last();
            
            newlyAddedRow.Cells[0].Value = paddockNumber;
            newlyAddedRow.Cells[1].Value = paddockName;
            newlyAddedRow.Cells[2].Value = paddockArea;
            
            // Codes 1 to 10 each map to a name; any other code, such as 0 or 11, falls back to
            // "Rye/Clover", the same as code 1.
            switch (grasstype)
            {
                case 1:
                    newlyAddedRow.Cells[3].Value = "Rye/Clover";
                    break;
                case 2:
                    newlyAddedRow.Cells[3].Value = "Ryegrass";
                    break;
                case 3:
                    newlyAddedRow.Cells[3].Value = "Chicory";
                    break;
                case 4:
                    newlyAddedRow.Cells[3].Value = "Plantain";
                    break;
                case 5:
                    newlyAddedRow.Cells[3].Value = "Lucerne";
                    break;
                case 6:
                    newlyAddedRow.Cells[3].Value = "Kikuyu";
                    break;
                case 7:
                    newlyAddedRow.Cells[3].Value = "Cocksfoot";
                    break;
                case 8:
                    newlyAddedRow.Cells[3].Value = "Tall Fescue";
                    break;
                case 9:
                    newlyAddedRow.Cells[3].Value = "Bluegrass";
                    break;
                case 10:
                    newlyAddedRow.Cells[3].Value = "Timothy";
                    break;
                default :
                    newlyAddedRow.Cells[3].Value = "Rye/Clover";
                    break;
            }
        }

        /// <summary>
        /// Removes the upload row at that index; an index outside the collection makes RemoveAt
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public static void DeleteUploadDataRow(int  rowNumber)
        {
            GT_Manager.UploadData_GridView.Rows.RemoveAt(rowNumber);
        }

        /// <summary>
        /// Rebuilds the raw grid's rows from a FarmWalk. A null FarmWalk returns at once and leaves
        /// the current rows in place; otherwise all rows are cleared first so that repeated loads
        /// don't pile up. Each branch keeps only paddocks of the class that matches the device
        /// type, and values are passed to Rows.Add in the exact column order of that type's column
        /// set.
        /// </summary>
        public static void Load (FarmWalk FarmWalk)
        {
            if (FarmWalk == null) { return; }
            ClearRawDataRows();
            
            try
            {
                // A GrassMasterType outside the three cases leaves the grid empty after the clear.
                switch (Properties.Settings.Default.GrassMasterType)
                {
                    case GrassMasterVersion.PRO :
                        foreach (Paddock_Base paddock in FarmWalk.Paddocks)
                        {
                            // The "as" cast gives null for paddocks of another class, and those
                            // are skipped.
                            var PaddockGrassMaster = paddock as Paddock_GM_PRO;

                            if (PaddockGrassMaster != null)
                            {
                                // A paddock whose EntryDateTime was never set still holds
                                // default(DateTime) and is left out of the grid.
                                if (PaddockGrassMaster.EntryDateTime == default(DateTime))
                                {
                                    continue;
                                }
                                
                                // Grab data
                                string slope = "---";
                                // "---" stays in the three equation cells when the paddock has no
                                // equation.
                                string intercept = "---";
                                string units = "---";
                            
                                if (PaddockGrassMaster.equation != null)
                                {
                                    slope = PaddockGrassMaster.equation.Slope.ToString();
                                    intercept = PaddockGrassMaster.equation.Intercept.ToString();
                                
                                    // Metric equations show "kg"; every other unit value shows
                                    // "lb".
                                    if (PaddockGrassMaster.equation.Units == Measurement_Units.Metric)
                                    {
                                        units = "kg";
                                    }
                                    else
                                    {
                                        units = "lb";
                                    }
                                }

                                // Metric rows use area_ha and averageGrass_kg_per_ha and imperial
                                // rows use area_ac and averageGrass_lb_per_ac; every other value
                                // is shared. Each row carries 17 values, one for each PRO column.
                                if (Properties.Settings.Default.Units == UnitsType.kg_ha)
                                {
                                    // Add metric
                                    GT_Manager.RawData_GridView.Rows.Add(
                                        PaddockGrassMaster.PaddockNumber,
                                        PaddockGrassMaster.name,
                                        PaddockGrassMaster.area_ha,
                                        PaddockGrassMaster.EntryDateTime,
                                        PaddockGrassMaster.s_cmr,
                                        PaddockGrassMaster.a_raw,
                                        PaddockGrassMaster.sampleCount,
                                        PaddockGrassMaster.g_cmr,
                                        PaddockGrassMaster.grassType,
                                        PaddockGrassMaster.dryMatter_percentage,
                                        PaddockGrassMaster.temperature,
                                        PaddockGrassMaster.averageGrass_kg_per_ha,
                                        PaddockGrassMaster.DownloadDateTime,
                                        PaddockGrassMaster.GrassMasterVersion,
                                        slope, intercept, units);
                                }
                                else
                                {
                                    // Add imperial
                                    GT_Manager.RawData_GridView.Rows.Add(
                                        PaddockGrassMaster.PaddockNumber,
                                        PaddockGrassMaster.name,
                                        PaddockGrassMaster.area_ac,
                                        PaddockGrassMaster.EntryDateTime,
                                        PaddockGrassMaster.s_cmr,
                                        PaddockGrassMaster.a_raw,
                                        PaddockGrassMaster.sampleCount,
                                        PaddockGrassMaster.g_cmr,
                                        PaddockGrassMaster.grassType,
                                        PaddockGrassMaster.dryMatter_percentage,
                                        PaddockGrassMaster.temperature,
                                        PaddockGrassMaster.averageGrass_lb_per_ac,
                                        PaddockGrassMaster.DownloadDateTime,
                                        PaddockGrassMaster.GrassMasterVersion,
                                        slope, intercept, units);
                                }
                            }
                        }

                        break;
                    case GrassMasterVersion.TWO :
                        foreach (Paddock_Base paddock in FarmWalk.Paddocks)
                        {
                            var PaddockGrassMaster = paddock as Paddock_GM_2;

                            if (PaddockGrassMaster != null)
                            {
                                // DMT is shown as stored in metric mode and passed through
                                // GT_Manager.Convert_kgperha_To_lbperac in imperial mode, so the
                                // stored value is treated as kg/ha. The seven values match the
                                // seven ONE/TWO columns.
                                if (Properties.Settings.Default.Units == UnitsType.kg_ha)
                                {
                                    // Add metric
                                    GT_Manager.RawData_GridView.Rows.Add(PaddockGrassMaster.PaddockNumber, PaddockGrassMaster.DMT, PaddockGrassMaster.CMR, PaddockGrassMaster.Equation, PaddockGrassMaster.Offset, PaddockGrassMaster.DownloadDateTime, PaddockGrassMaster.GrassMasterVersion);
                                }
                                else
                                {
                                    // Add imperial
                                    GT_Manager.RawData_GridView.Rows.Add(PaddockGrassMaster.PaddockNumber, GT_Manager.Convert_kgperha_To_lbperac(PaddockGrassMaster.DMT), PaddockGrassMaster.CMR, PaddockGrassMaster.Equation, PaddockGrassMaster.Offset, PaddockGrassMaster.DownloadDateTime, PaddockGrassMaster.GrassMasterVersion);
                                }
                            }
                        }

                        break;
                    case GrassMasterVersion.ONE :
                        foreach (Paddock_Base paddock in FarmWalk.Paddocks)
                        {
                            // Same row shape as the TWO branch, but only Paddock_GM_1 instances
                            // pass the cast.
                            var PaddockGrassMaster = paddock as Paddock_GM_1;

                            if (PaddockGrassMaster != null)
                            {
                                if (Properties.Settings.Default.Units == UnitsType.kg_ha)
                                {
                                    // Add metric
                                    GT_Manager.RawData_GridView.Rows.Add(PaddockGrassMaster.PaddockNumber, PaddockGrassMaster.DMT, PaddockGrassMaster.CMR, PaddockGrassMaster.Equation, PaddockGrassMaster.Offset, PaddockGrassMaster.DownloadDateTime, PaddockGrassMaster.GrassMasterVersion);
                                }
                                else
                                {
                                    // Add imperial
                                    GT_Manager.RawData_GridView.Rows.Add(PaddockGrassMaster.PaddockNumber, GT_Manager.Convert_kgperha_To_lbperac(PaddockGrassMaster.DMT), PaddockGrassMaster.CMR, PaddockGrassMaster.Equation, PaddockGrassMaster.Offset, PaddockGrassMaster.DownloadDateTime, PaddockGrassMaster.GrassMasterVersion);
                                }
                            }
                        }

                        break;
                    default :
                        break;
                }
            }
            catch (Exception x)
            {
                // Any exception during row building is caught and written to the console, and rows
                // added before the failure stay in the grid.
                Console.WriteLine(x.ToString());
                Console.WriteLine("No files in CSV directory.");
            }
        }

        /// <summary>
        /// Removes rows only; the columns stay.
        /// </summary>
        public static void ClearRawDataRows ()
        {
            GT_Manager.RawData_GridView.Rows.Clear();
        }
        
        /// <summary>
        /// Counts every row in the upload grid's row collection; UploadDataIsValid treats 0 as an
        /// empty list.
        /// </summary>
        public static int UploadDataGridEntriesCount ()
        {
            return GT_Manager.UploadData_GridView.Rows.Count;
        }

        /// <summary>
        /// In metric mode this is the live row collection. In imperial mode it is a copy of each
        /// row with its area turned from acres into hectares, so the grid keeps its acres and each
        /// upload converts them once.
        /// </summary>
        public static System.Collections.IEnumerable DataRowsToUpload ()
        {
            // In metric mode the grid's areas are already hectares, so the live rows go out
            // unchanged.
            if (Properties.Settings.Default.Units == UnitsType.kg_ha)
            {
                return GT_Manager.UploadData_GridView.Rows;
            }
            
            // If imperial units are selected, need to convert the paddock area into metric for uploading.
            var collection = new System.Collections.Generic.List<DataGridViewRow>();

            foreach (DataGridViewRow gridRow in GT_Manager.UploadData_GridView.Rows)
            {
                // The copy is made against the upload grid's column layout, and its first four
                // cells get the grid row's values; the Delete cell keeps its default. The copy is
                // never added to the grid.
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(GT_Manager.UploadData_GridView, gridRow.Cells[0].Value, gridRow.Cells[1].Value, gridRow.Cells[2].Value, gridRow.Cells[3].Value);
                collection.Add(row);
                float areaInAcres = (float)row.Cells[2].Value;
                // One hectare is 2.47105 acres; for example 10 acres gives 10 / 2.47105 ≈ 4.047
                // ha.
                float areaInHectares = areaInAcres / 2.47105f;

                row.Cells[2].Value = areaInHectares;
            }

            return collection;
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, showing one message box
        /// for it and returning false. The null checks have to come before the parse checks,
        /// because those call ToString on each cell value.
        /// </summary>
        public static bool UploadDataIsValid ()
        {
            if (UploadDataGridEntriesCount() == 0)
            {
                MessageBox.Show("No paddocks have been entered.", "Error");
                return false;
            }

            if (UploadDataRowsHaveNoPaddockNumbers())
            {
                MessageBox.Show("One or more of the paddocks added to the upload list do not have values entered for their paddock numbers. Please check the entries and try again.", "Error: No paddock number entered.");
                return false;
            }

            UploadDataRowsHaveNoNames();

            if (UploadDataRowsHaveNoAreas())
            {
                MessageBox.Show("One or more of the paddocks added to the upload list do not have values entered for their areas. Please check the entries and try again.", "Error: No area entered.");
                return false;
            }
            
            if (UploadDataRowsHaveNoGrassTypes())
            {
                MessageBox.Show("One or more of the paddocks added to the upload list do not have values entered for their grass types. Please check the entries and try again.", "Error: No grass type entered.");
                return false;
            }

            // Paddock numbers must parse as int and fall between 1 and 800 inclusive: "800"
            // passes, while "801", "0" and "12.5" fail.
            if (!UploadDataRowsHaveValidPaddockNumbers())
            {
                MessageBox.Show("One or more of the paddocks added to the upload list have invalid values entered for their paddock numbers. Paddock numbers must be integers within the range of 1 to 800. Please check the entries and try again.", "Error: Invalid Paddock Number Entered");
                return false;
            }
            
            // Checks the area as it sits in the grid, in acres in imperial mode, before any
            // conversion: 0 and 999.9 pass, while -1 and 1000 fail, as does text that won't parse
            // as a float.
            if (!UploadDataRowsHaveValidAreas())
            {
                MessageBox.Show("One or more of the paddocks added to the upload list have invalid values entered for their areas. Area values must be within the range of 0 to 999.9. Please check the entries and try again.", "Error: Invalid Area Entered");
                return false;
            }
            
            return true;
        }
        
        #region Predicates
        /// <summary>
        /// Each of these null checks returns true as soon as any row has no value in its column,
        /// and false for an empty grid.
        /// </summary>
        private static bool UploadDataRowsHaveNoPaddockNumbers ()
        {
            foreach (DataGridViewRow row in GT_Manager.UploadData_GridView.Rows)
            {
                if (row.Cells[0].Value == null)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool UploadDataRowsHaveNoNames ()
        {
            foreach (DataGridViewRow row in GT_Manager.UploadData_GridView.Rows)
            {
                if (row.Cells[1].Value == null)
                {
                    return true;
                }
            }

            return false;
        }
        
        private static bool UploadDataRowsHaveNoAreas ()
        {
            foreach (DataGridViewRow row in GT_Manager.UploadData_GridView.Rows)
            {
                if (row.Cells[2].Value == null)
                {
                    return true;
                }
            }

            return false;
        }
        
        private static bool UploadDataRowsHaveNoGrassTypes ()
        {
            foreach (DataGridViewRow row in GT_Manager.UploadData_GridView.Rows)
            {
                if (row.Cells[3].Value == null)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Returns false at the first row that fails, and true when every row passes or there are
        /// no rows.
        /// </summary>
        private static bool UploadDataRowsHaveValidPaddockNumbers ()
        {
            foreach (DataGridViewRow row in GT_Manager.UploadData_GridView.Rows)
            {
                string x = row.Cells[0].Value.ToString();

                int numericValue;
                bool isNumber = int.TryParse(x, out numericValue);

                if (!isNumber)
                {
                    return false;
                }

                if (numericValue < 1 || numericValue > 800)
                {
                    return false;
                }
            }

            return true;
        }
        
        private static bool UploadDataRowsHaveValidAreas ()
        {
            foreach (DataGridViewRow row in GT_Manager.UploadData_GridView.Rows)
            {
                string x = row.Cells[2].Value.ToString();

                float areaFloat;
                bool isFloat = float.TryParse(x, out areaFloat);

                if (!isFloat)
                {
                    return false;
                }
                
                if (areaFloat < 0 || areaFloat > 999.9f)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
