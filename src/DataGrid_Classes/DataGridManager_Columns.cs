/*
 * Builds the raw grid's column sets for the three device types, each as a list of text columns
 * that DataGridManager adds to the grid. Each constructor sets header text, with the area and
 * dry-matter unit labels taken from the Units setting at construction time, gives date columns a
 * fixed display format, and then centers every header and sizes every column to fit its content.
 * The order in which columns are added sets each column's index, and DataGridManager.Load and
 * RefreshColumnHeaders rely on that order. The ONE and TWO sets have the same seven-column layout,
 * and the PRO set has seventeen columns.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace GrassTrack.DataGrid_Classes
{
    /// <summary>
    /// Column set for the TWO device type; its layout is the same as GM_I_Columns, so Load fills
    /// both with the same row shape.
    /// </summary>
    class GM_II_Columns
    {
        private List<DataGridViewTextBoxColumn> columns = new List<DataGridViewTextBoxColumn>();

        /// <summary>
        /// Returns the list itself, not a copy, so the grid receives these same column objects on
        /// every reload.
        /// </summary>
        public List<DataGridViewTextBoxColumn> GetColumns ()
        {
            return columns;
        }
        
        public GM_II_Columns ()
        {
            var p_no_col = new DataGridViewTextBoxColumn ();
            var p_dmt_col = new DataGridViewTextBoxColumn ();
            var p_cmr_col = new DataGridViewTextBoxColumn ();
            var p_equation_col = new DataGridViewTextBoxColumn ();
            var p_offset_col = new DataGridViewTextBoxColumn ();
            var p_date_col = new DataGridViewTextBoxColumn ();
            var p_version_col = new DataGridViewTextBoxColumn ();
            
            p_no_col.HeaderText = "GM Paddock #";
            p_dmt_col.HeaderText = "DMT";
            p_cmr_col.HeaderText = "CMR";
            p_equation_col.HeaderText = "Equation (kg/ha)";
            p_offset_col.HeaderText = "Offset";
            p_date_col.HeaderText = "Download date";
            // "HH" is the 24-hour clock, so 09:00 and 21:00 stay apart. The quoted slashes keep
            // "/" literal instead of the culture's date separator.
            p_date_col.DefaultCellStyle.Format = "dd'/'MM'/'yyyy HH:mm";
            p_version_col.HeaderText = "GrassMaster version";

            // The unit suffix is fixed here, once; later unit changes are applied on the grid by
            // DataGridManager.RefreshColumnHeaders through column index 1.
            if (GrassTrack.Properties.Settings.Default.Units == UnitsType.kg_ha)
            {
                p_dmt_col.HeaderText = "DMT (kg/ha)";
            }
            else
            {
                p_dmt_col.HeaderText = "DMT (lb/ac)";
            }
            
            // Add order gives the column indexes 0 number, 1 DMT, 2 CMR, 3 equation, 4 offset, 5
            // download date and 6 version, which is the order of the values Load passes for each
            // row.
            columns.Add(p_no_col);
            columns.Add(p_dmt_col);
            columns.Add(p_cmr_col);
            columns.Add(p_equation_col);
            columns.Add(p_offset_col);
            columns.Add(p_date_col);
            columns.Add(p_version_col);
            
            // AllCells sizes each column to its widest cell, header included, so widths follow the
            // loaded data.
            foreach (var x in columns)
            {
                x.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                x.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }
    }

    /// <summary>
    /// Column set for the ONE device type, with the same columns, order and formatting as
    /// GM_II_Columns.
    /// </summary>
    class GM_I_Columns
    {
        private List<DataGridViewTextBoxColumn> columns = new List<DataGridViewTextBoxColumn>();
        
        public List<DataGridViewTextBoxColumn> GetColumns ()
        {
            return columns;
        }
        
        public GM_I_Columns ()
        {
            var p_no_col = new DataGridViewTextBoxColumn ();
            var p_dmt_col = new DataGridViewTextBoxColumn ();
            var p_cmr_col = new DataGridViewTextBoxColumn ();
            var p_equation_col = new DataGridViewTextBoxColumn ();
            var p_offset_col = new DataGridViewTextBoxColumn ();
            var p_date_col = new DataGridViewTextBoxColumn ();
            var p_version_col = new DataGridViewTextBoxColumn ();
            
            p_no_col.HeaderText = "GM Paddock #";
            p_dmt_col.HeaderText = "DMT";
            p_cmr_col.HeaderText = "CMR";
            p_equation_col.HeaderText = "Equation (kg/ha)";
            p_offset_col.HeaderText = "Offset";
            p_date_col.HeaderText = "Download date";
            // The same fixed 24-hour date format as the TWO set.
            p_date_col.DefaultCellStyle.Format = "dd'/'MM'/'yyyy HH:mm";
            p_version_col.HeaderText = "GrassMaster version";

            if (GrassTrack.Properties.Settings.Default.Units == UnitsType.kg_ha)
            {
                p_dmt_col.HeaderText = "DMT (kg/ha)";
            }
            else
            {
                p_dmt_col.HeaderText = "DMT (lb/ac)";
            }
            
            columns.Add(p_no_col);
            columns.Add(p_dmt_col);
            columns.Add(p_cmr_col);
            columns.Add(p_equation_col);
            columns.Add(p_offset_col);
            columns.Add(p_date_col);
            columns.Add(p_version_col);
            
            foreach (var x in columns)
            {
                x.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                x.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }
    }

    /// <summary>
    /// Column set for the PRO device type.
    /// </summary>
    class GM_PRO_Columns
    {
        /// <summary>
        /// A public field rather than a GetColumns method; ReloadColumnHeaders reads it directly.
        /// </summary>
        public List<DataGridViewTextBoxColumn> Columns = new List<DataGridViewTextBoxColumn> ();

        public GM_PRO_Columns ()
        {
            var p_no = new DataGridViewTextBoxColumn ();
            var p_nm = new DataGridViewTextBoxColumn ();
            var p_ar = new DataGridViewTextBoxColumn ();
            var p_dt = new DataGridViewTextBoxColumn ();
            var p_sc = new DataGridViewTextBoxColumn ();
            var p_raw_air = new DataGridViewTextBoxColumn ();
            var p_samples = new DataGridViewTextBoxColumn ();
            var p_gc = new DataGridViewTextBoxColumn ();
            var p_gt = new DataGridViewTextBoxColumn ();
            var p_dm = new DataGridViewTextBoxColumn ();
            var p_tp = new DataGridViewTextBoxColumn ();
            var p_am = new DataGridViewTextBoxColumn ();
            var p_download = new DataGridViewTextBoxColumn ();
            var p_version = new DataGridViewTextBoxColumn ();
            var p_e_slope = new DataGridViewTextBoxColumn ();
            var p_e_int = new DataGridViewTextBoxColumn ();
            var p_e_units = new DataGridViewTextBoxColumn ();

            p_no.HeaderText = "GM Paddock #";
            p_nm.HeaderText = "Name";
            p_ar.HeaderText = "Area";
            p_dt.HeaderText = "Entry date";
            // Both date columns use the 24-hour "HH".
            p_dt.DefaultCellStyle.Format = "dd'/'MM'/'yyyy HH:mm";
            p_sc.HeaderText = "Soil CMR";
            p_raw_air.HeaderText = "Raw air CMR";
            p_samples.HeaderText = "Sample count";
            p_gc.HeaderText = "Grass CMR";
            p_gt.HeaderText = "Grass Type";
            p_dm.HeaderText = "Dry matter %";
            p_tp.HeaderText = "Temperature (°C)";
            p_am.HeaderText = "Average dry matter";
            p_download.HeaderText = "Download date";
            p_download.DefaultCellStyle.Format = "dd'/'MM'/'yyyy HH:mm";
            p_version.HeaderText = "GrassMaster version";
            p_e_slope.HeaderText = "Equation slope";
            p_e_int.HeaderText = "Equation intercept";
            p_e_units.HeaderText = "Equation units";
            
            // Only the area and average dry matter headers carry units; RefreshColumnHeaders later
            // rewrites them on the grid through indexes 2 and 11.
            if (GrassTrack.Properties.Settings.Default.Units == UnitsType.kg_ha)
            {
                p_ar.HeaderText = "Area (ha)";
                p_am.HeaderText = "Average dry matter (kg/ha)";
            }
            else
            {
                p_ar.HeaderText = "Area (ac)";
                p_am.HeaderText = "Average dry matter (lb/ac)";
            }
            
            // The 17 columns are indexed 0 to 16 in this order, matching the 17 values Load adds
            // per PRO row; p_ar lands at 2 and p_am at 11.
            Columns.Add(p_no);
            Columns.Add(p_nm);
            Columns.Add(p_ar);
            Columns.Add(p_dt);
            Columns.Add(p_sc);
            Columns.Add(p_raw_air);
            Columns.Add(p_samples);
            Columns.Add(p_gc);
            Columns.Add(p_gt);
            Columns.Add(p_dm);
            Columns.Add(p_tp);
            Columns.Add(p_am);
            Columns.Add(p_download);
            Columns.Add(p_version);
            Columns.Add(p_e_slope);
            Columns.Add(p_e_int);
            Columns.Add(p_e_units);
            
            // Centers every header and sizes every column to its widest cell, the same as in the
            // other two sets.
            foreach (var x in Columns)
            {
                x.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                x.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }
    }
}
