/*
 * Serves as the main window and ties the meter connection, the downloaded farm-walk files, the
 * chart and the upload grid together. The constructor hands the window's controls to GT_Manager
 * and starts the managers. It then subscribes to SerialManager's events, which update the status
 * bar and the list of walks. A timer drives the periodic update and also polls a firmware update
 * that runs on a BackgroundWorker. The update and the tick share the static flags at the end of
 * the class. Choosing a walk in the list loads its CSV file into the grid and the chart, and the
 * filter, feed-wedge and chart-mouse handlers redraw through DrawChart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GrassTrack.Chart_Classes;
using GrassTrack.Forms;
using GrassTrack.Paddock_Classes;
using GrassTrack.Properties;
using GrassTrack.Serial_Classes;

namespace GrassTrack
{
    partial class GrassTrackForm : Form
    {
        #region Variables

        /// <summary>
        /// Where SerialDownloadProcessor writes each download.
        /// </summary>
        public static readonly string CSVFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/GrassTrack/CSV/";

        /// <summary>
        /// The walk the chart draws. While it is null, DrawChart returns at once, so clearing it
        /// stops redraws.
        /// </summary>
        private FarmWalk farmWalk;
        /// <summary>
        /// The time of the previous tick, so each tick can pass the elapsed milliseconds to
        /// GT_Manager.Update.
        /// </summary>
        private DateTime lastTick;
        /// <summary>
        /// The paddock under the cursor when the chart's context menu opened. The hide item acts on
        /// this paddock, not on where the mouse is at the click.
        /// </summary>
        private Paddock_Base contextMenuPaddock;
        /// <summary>
        /// The tooltip text now shown (null when hidden). Comparing against it keeps the tooltip
        /// from being shown again on every mouse move over the same bar.
        /// </summary>
        private string chartToolTipText;

        #endregion

        public GrassTrackForm()
        {
            InitializeComponent();

            // These references are set first, because SetTimeout and DetermineBaudRate below work
            // on GT_Manager.GrassMaster_SerialPort.
            GT_Manager.Chart = chart;
            GT_Manager.RawData_GridView = dgv_rawData;
            GT_Manager.UploadData_GridView = dgv_uploadData;
            GT_Manager.GrassMaster_SerialPort = serialPort;

            // CreateDirectory does nothing if the folder exists. The folder must exist before
            // RefreshFarmWalkList lists its files.
            Directory.CreateDirectory(CSVFolder);

            // Initialize subscribes SerialManager's own handler to the port-change event. That
            // handler is added before the form's handler below, so it runs first.
            SerialManager.Initialize();
            DataGridManager.Initialize();
            DataGridManager.CreateUploadDataColumns();
            ChartManager.Initialize();
            SerialManager.DetermineBaudRate();
            SerialManager.SetTimeout(Settings.Default.GrassMasterType);

            SerialManager.Event_GM_StatusChange += GM_StatusChange;
            SerialManager.Event_AvailableSerialPorts_Changed += AvailableSerialPorts_Changed;
            SerialManager.Event_DataLineReceived += DataLineReceived;
            SerialManager.Event_DownloadComplete += DownloadComplete;
            // The three ways a download can fail all end in DownloadEnded, each with its own
            // status text.
            SerialManager.Event_DownloadInvalid += (sender, e) => DownloadEnded("Download invalid");
            SerialManager.Event_DownloadStopped += (sender, e) => DownloadEnded("Download cancelled by the GrassMaster");
            SerialManager.Event_GM_DownloadDisconnect += (sender, e) => DownloadEnded("GrassMaster disconnected during the download");

            // Every grass type starts out checked, so the chart first shows all of them.
            foreach (GrassType grassType in Enum.GetValues(typeof(GrassType)))
            {
                clb_grassTypes.Items.Add(grassType, true);
            }
            clb_grassTypes.ItemCheck += new ItemCheckEventHandler(clb_grassTypes_ItemCheck);
            // The combo's position is turned into a grass code by adding 1 in b_add_Click.
            cb_grassType.SelectedIndex = 0;

            RefreshFarmWalkList();
            // lastTick is set just before the timer starts, so the first tick's elapsed time is
            // not counted from an earlier moment.
            lastTick = DateTime.Now;
            timer.Start();
        }

        private void GrassTrackForm_Shown(object sender, EventArgs e)
        {
            SplashForm.CloseForm();
        }

        /// <summary>
        /// Stopped while it runs, so a message box opened from it does not let it run again.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            try
            {
                DateTime now = DateTime.Now;
                // For example, ticks 100 ms apart pass about 100 to Update.
                GT_Manager.Update((float)(now - lastTick).TotalMilliseconds);
                lastTick = now;

                // While a firmware update runs on the worker, each tick reads its progress and the
                // shared flags. The tick is what turns those flags into UI changes.
                if (downloadStarted)
                {
                    downloadProgress = Bootloader.FirmwareUpdateProgress();
                    // Capped at 100 so the bar is never set above its top.
                    statusBar.Value = Math.Min(100, downloadProgress);
                    t_status.Text = downloadStatus + " " + downloadProgress + "%";
                    // The worker sets downloadComplete in a finally block, so a failed update also
                    // reaches this branch.
                    if (downloadComplete)
                    {
                        downloadStarted = false;
                        statusBar.Value = 0;
                        t_status.Text = downloadStatus;
                        // Enables again the menu items that mi_updateFirmware_Click disabled.
                        mi_download.Enabled = b_upload.Enabled = mi_updateFirmware.Enabled = mi_firmwareVersion.Enabled = true;
                        MessageBox.Show(downloadStatus, "Update firmware");
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported while the timer is stopped, so the report's prompt cannot run the tick
                // again.
                Application.OnThreadException(ex);
            }
            finally
            {
                // Restarted in finally, so an exception in the tick does not leave the timer
                // stopped.
                timer.Start();
            }
        }

        #region Menus

        private void mi_options_Click(object sender, EventArgs e)
        {
            // Anything but OK leaves every setting below as it was. The using block disposes the
            // dialog either way.
            using (OptionsWindow options = new OptionsWindow())
            {
                if (options.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }

            // The options may have changed the meter model or port. So the timeout and manual port
            // are applied again, and the walk list is rebuilt, because the model chooses the file
            // prefix.
            SerialManager.SetTimeout(Settings.Default.GrassMasterType);
            if (Settings.Default.SerialConnectionType == SerialConnectionType.Manual)
            {
                SerialManager.SetManualConnectionMode();
            }
            DataGridManager.ReloadColumnHeaders();
            DataGridManager.RefreshColumnHeaders();
            RefreshFarmWalkList();
        }

        private void mi_exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mi_download_Click(object sender, EventArgs e)
        {
            // DownloadAllowed is true while a download runs. That, or a running firmware update,
            // refuses a second start.
            if (SerialManager.DownloadAllowed || downloadStarted)
            {
                return;
            }
            SerialManager.SetTimeout(Settings.Default.GrassMasterType);
            SerialManager.StartDownload();
            statusBar.Value = 0;
            t_status.Text = "Downloading...";
        }

        private void mi_firmwareVersion_Click(object sender, EventArgs e)
        {
            if (downloadStarted)
            {
                return;
            }
            // GetGMPFirmwareVersion returns 0 when the meter gives no usable reply. The saved
            // value is then 0, which the message below reports as no answer.
            Settings.Default.GrassMasterProCurrentFirmwareVersion = SerialManager.GetGMPFirmwareVersion();
            Settings.Default.Save();
            if (Settings.Default.GrassMasterProCurrentFirmwareVersion == 0)
            {
                MessageBox.Show("The GrassMaster Pro did not answer. Is it connected and turned on?", "Firmware version");
            }
            else
            {
                MessageBox.Show("GrassMaster Pro firmware version: " + Settings.Default.GrassMasterProCurrentFirmwareVersion, "Firmware version");
            }
        }

        private void mi_updateFirmware_Click(object sender, EventArgs e)
        {
            // The file dialog only opens when neither a download nor a firmware update is running.
            if (downloadStarted || SerialManager.DownloadAllowed || openHexFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // A firmware update talks to the Pro, so the Pro timeout is used whatever model is
            // chosen.
            SerialManager.SetTimeout(GrassMasterVersion.PRO);
            // The flags are set before the worker starts, so the next tick begins polling. The
            // menus are disabled so that no download, upload or version query can use the port
            // meanwhile.
            downloadStarted = true;
            downloadComplete = false;
            downloadProgress = 0;
            downloadStatus = "Updating firmware...";
            mi_download.Enabled = b_upload.Enabled = mi_updateFirmware.Enabled = mi_firmwareVersion.Enabled = false;
            bw_firmware.RunWorkerAsync(openHexFileDialog.FileName);
        }

        /// <summary>
        /// Leaves the result in downloadStatus and sets downloadComplete; the tick reports it.
        /// </summary>
        private void bw_firmware_DoWork(object sender, DoWorkEventArgs e)
        {
            // installed stays false unless InstallFirmware returns 0. The finally block sets the
            // status, closes the port and raises the flag even when the install throws.
            bool installed = false;
            try
            {
                installed = SerialManager.InstallFirmware((string)e.Argument) == 0;
            }
            finally
            {
                downloadStatus = installed ? "Firmware update successful." : "Firmware update failed.";
                SerialManager.CloseSerialPort();
                // Set last, so the tick only reports once the status text and the closed port are
                // final.
                downloadComplete = true;
            }
        }

        #endregion

        #region Serial events

        private void GM_StatusChange(object sender, EventArgs e)
        {
            // The setter of GrassMasterStatusText chooses the colour, transparent for a disconnect
            // and green otherwise.
            t_gmStatus.Text = SerialManager.GrassMasterStatusText;
            t_gmStatus.BackColor = SerialManager.GrassMasterStatusColor;
        }

        /// <summary>
        /// In Automatic mode, keeps the first listed port where a GrassMaster PRO answers.
        /// </summary>
        private void AvailableSerialPorts_Changed(object sender, EventArgs e)
        {
            // Only Automatic mode with a Pro searches for ports. An open port is skipped, because
            // SerialPort refuses a new PortName while open.
            if (Settings.Default.SerialConnectionType != SerialConnectionType.Automatic || Settings.Default.GrassMasterType != GrassMasterVersion.PRO || serialPort.IsOpen)
            {
                return;
            }
            // Each probe opens the port, sends $0 and waits up to the read timeout for #0, so
            // every silent port adds a delay.
            foreach (string port in SerialPort.GetPortNames())
            {
                serialPort.PortName = port;
                if (SerialManager.GrassMasterProIsPoweredOn())
                {
                    Settings.Default.AutoConnectionPort = port;
                    Console.WriteLine("GrassTrackForm: GrassMaster PRO found on " + port);
                    break;
                }
            }
            // If no port answered, the previously saved AutoConnectionPort is put back.
            serialPort.PortName = Settings.Default.AutoConnectionPort;
        }

        private void DataLineReceived(object sender, EventArgs e)
        {
            // The percent is estimated per line and can pass 100, so it is capped.
            statusBar.Value = Math.Min(100, SerialManager.DownloadStatusPercent());
        }

        private void DownloadComplete(object sender, EventArgs e)
        {
            statusBar.Value = 100;
            t_status.Text = "Download complete";
            // The list is newest first, so index 0 is normally the file just written by the
            // download.
            RefreshFarmWalkList();
            if (lb_farmWalks.Items.Count > 0)
            {
                lb_farmWalks.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Ends a download that did not complete, so that another can be tried.
        /// </summary>
        private void DownloadEnded(string status)
        {
            // An invalid download has already been stopped in SerialManager. A cancel from the
            // meter has not, so it is stopped here.
            if (SerialManager.DownloadAllowed)
            {
                SerialManager.StopDownload();
            }
            statusBar.Value = 0;
            t_status.Text = status;
        }

        #endregion

        #region Farm walks

        /// <summary>
        /// Lists the CSV files of the chosen model, newest first, and shows the chosen one again
        /// if it is still listed.
        /// </summary>
        private void RefreshFarmWalkList()
        {
            // The choice is remembered before Clear empties the list.
            object chosen = lb_farmWalks.SelectedItem;
            // The array is indexed by the integer value of GrassMasterType, so that enum's order
            // must match it. For example, index 0 lists files matching "GMPDATA#*.csv".
            string prefix = new[] { "GMPDATA", "GM2DATA", "GM1DATA" }[(int)Settings.Default.GrassMasterType];
            lb_farmWalks.Items.Clear();
            foreach (FileInfo file in new DirectoryInfo(CSVFolder).GetFiles(prefix + "#*.csv").OrderByDescending(f => f.LastWriteTime))
            {
                lb_farmWalks.Items.Add(file.Name);
            }

            // The grid and chart are emptied: an empty walk is drawn over the widest date range
            // with no grass types.
            farmWalk = null;
            DataGridManager.ClearRawDataRows();
            ChartManager.DrawFarmwalk(new FarmWalk(), DateTime.MinValue, DateTime.MaxValue, 0, 0, new List<GrassType>());
            // If the remembered name is listed again, selecting it raises SelectedIndexChanged,
            // which loads it again.
            lb_farmWalks.SelectedItem = chosen;
        }

        private void lb_farmWalks_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lb_farmWalks.SelectedItem == null)
            {
                return;
            }
            FarmWalk chosen = FarmWalk.ReadCSVFile(CSVFolder + lb_farmWalks.SelectedItem);
            DataGridManager.Load(chosen);

            // The filters start out showing the whole walk.
            farmWalk = null;
            // Paddocks with a default EntryDateTime have no entry time and are left out of the
            // date range. If none remain, both dates become today.
            List<Paddock_Base> measured = chosen.Paddocks.Where(p => p.EntryDateTime != default(DateTime)).ToList();
            dtp_startDate.Value = measured.Count > 0 ? measured.Min(p => p.EntryDateTime.Date) : DateTime.Today;
            dtp_endDate.Value = measured.Count > 0 ? measured.Max(p => p.EntryDateTime.Date) : DateTime.Today;
            // A walk with no paddocks gives the range 0 to 999.
            nud_minPaddock.Value = chosen.Paddocks.Count > 0 ? chosen.Paddocks.Min(p => p.PaddockNumber) : 0;
            nud_maxPaddock.Value = chosen.Paddocks.Count > 0 ? chosen.Paddocks.Max(p => p.PaddockNumber) : 999;
            ChartManager.ResetHiddenPaddocks();
            // Set only after every filter is in place; the single DrawChart below then draws the
            // walk.
            farmWalk = chosen;
            DrawChart();
        }

        #endregion

        #region Chart

        private void DrawChart()
        {
            if (farmWalk == null)
            {
                return;
            }
            List<GrassType> grassTypes = clb_grassTypes.CheckedItems.Cast<GrassType>().ToList();
            ChartManager.DrawFarmwalk(farmWalk, dtp_startDate.Value.Date, dtp_endDate.Value.Date, (int)nud_minPaddock.Value, (int)nud_maxPaddock.Value, grassTypes);
            // The "0" format rounds to a whole number, so 12.6 is shown as 13. The total only
            // shows when the feed wedge is shown.
            l_surplusTotal.Text = cb_showFeedWedge.Checked ? "Surplus total: " + ChartManager.GetSurplusTotal().ToString("0") : "";
        }

        private void ChartFilter_Changed(object sender, EventArgs e)
        {
            DrawChart();
        }

        /// <summary>
        /// ItemCheck is raised before the check changes, so the redraw waits until it has.
        /// </summary>
        private void clb_grassTypes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            BeginInvoke(new Action(DrawChart));
        }

        private void FeedWedge_Changed(object sender, EventArgs e)
        {
            // The wedge values are applied, then the highlight setting, and only then the chart is
            // redrawn so it uses both.
            ChartManager.SetFeedWedge((int)nud_preGraze.Value, (int)nud_postGraze.Value, cb_showFeedWedge.Checked);
            ChartManager.HighlightPaddocksBelowFeedWedgeLine(cb_highlightBelow.Checked);
            DrawChart();
        }

        private void b_grassTypeColour_Click(object sender, EventArgs e)
        {
            if (clb_grassTypes.SelectedItem == null)
            {
                MessageBox.Show("Choose a grass type in the list first.", "Grass type colour");
                return;
            }
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen colour takes the chart's bar alpha, so the bars keep the same
                // transparency as the other types.
                ChartManager.SetChartGrasstypeColor((GrassType)clb_grassTypes.SelectedItem, Color.FromArgb(ChartManager.ChartBarAlpha, colorDialog.Color));
                DrawChart();
            }
        }

        private void b_resetZoom_Click(object sender, EventArgs e)
        {
            ChartManager.ResetChartZoom();
            ChartManager.ResetChartHeight();
        }

        private void chart_Paint(object sender, PaintEventArgs e)
        {
            ChartManager.ResetZoomModeLabels(e.Graphics);
        }

        private void chart_MouseEnter(object sender, EventArgs e)
        {
            // The wheel goes to the focused control, so the chart takes focus as soon as the mouse
            // enters it.
            chart.Focus();
        }

        /// <summary>
        /// The wheel halves or doubles the number of bars in view, about the middle of the view.
        /// </summary>
        private void chart_MouseWheel(object sender, MouseEventArgs e)
        {
            int count = chart.Series["ChartData"].Points.Count;
            if (count == 0)
            {
                return;
            }
            // For example, with 40 bars and a view of 0 to 20 (middle 10), wheel up gives width 10
            // and start 5, so the view is 5 to 15. Wheel down from width 20 gives 40, clamped to
            // 40 and start 0. Width 1 stays 1, because Ceiling(0.5) is 1.
            double width = ChartManager.ScaleViewWidth();
            double middle = ChartManager.ScaleViewStart() + width / 2;
            width = Math.Max(1, Math.Min(count, e.Delta > 0 ? Math.Ceiling(width / 2) : width * 2));
            double start = Math.Max(0, Math.Min(count - width, Math.Round(middle - width / 2)));
            chart.ChartAreas["ChartArea1"].AxisX.ScaleView.Zoom(start, start + width);
            ChartManager.ResetChartHeight();
        }

        /// <summary>
        /// The bar under a point of the chart, or null.
        /// </summary>
        private DataPointGT DataPointAt(Point location)
        {
            HitTestResult hit = chart.HitTest(location.X, location.Y);
            // Only bars of the "ChartData" series count. Other series, axes and empty space give
            // null.
            if (hit.ChartElementType != ChartElementType.DataPoint || hit.Series.Name != "ChartData")
            {
                return null;
            }
            return (DataPointGT)hit.Series.Points[hit.PointIndex];
        }

        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            // With chart interaction switched off, no bar is found, so the tooltip stays hidden.
            DataPointGT dataPoint = Settings.Default.ChartInteractionEnabled ? DataPointAt(e.Location) : null;
            string text = dataPoint == null ? null : dataPoint.GetToolTipString(FeedWedge.IsVisible());
            if (text == chartToolTipText)
            {
                return;
            }
            chartToolTipText = text;
            if (text == null)
            {
                chartToolTip.Hide(chart);
            }
            else
            {
                // Offset 15 pixels from the cursor, so the tooltip does not sit under it.
                chartToolTip.Show(text, chart, e.X + 15, e.Y + 15);
            }
        }

        private void chart_MouseLeave(object sender, EventArgs e)
        {
            // Cleared so that entering the chart again shows the tooltip even over the same bar.
            chartToolTipText = null;
            chartToolTip.Hide(chart);
        }

        private void chartToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            e.DrawText();
        }

        private void chart_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click on a bar highlights its paddock's row in the raw-data grid.
            DataPointGT dataPoint = DataPointAt(e.Location);
            if (e.Button == MouseButtons.Left && dataPoint != null && Settings.Default.ChartInteractionEnabled)
            {
                DataGridManager.HighlightRow(dataPoint.PaddockData);
            }
        }

        private void cm_chart_Opening(object sender, CancelEventArgs e)
        {
            // Cursor.Position is in screen coordinates and is turned into chart coordinates for
            // the hit test.
            DataPointGT dataPoint = DataPointAt(chart.PointToClient(Cursor.Position));
            contextMenuPaddock = dataPoint == null ? null : dataPoint.PaddockData;
            // Hide is only enabled over a bar, so mi_hidePaddock_Click always gets a paddock.
            mi_hidePaddock.Enabled = contextMenuPaddock != null;
        }

        private void mi_hidePaddock_Click(object sender, EventArgs e)
        {
            ChartManager.AddPaddockToHiddenList(contextMenuPaddock);
            DrawChart();
        }

        private void mi_showAllPaddocks_Click(object sender, EventArgs e)
        {
            ChartManager.ResetHiddenPaddocks();
            DrawChart();
        }

        #endregion

        #region Upload

        private void b_add_Click(object sender, EventArgs e)
        {
            // SelectedIndex + 1 turns the combo position into a grass code starting at 1.
            DataGridManager.CreateNewUploadDataRow((int)nud_paddockNumber.Value, t_paddockName.Text, (float)nud_paddockArea.Value, cb_grassType.SelectedIndex + 1);
        }

        private void dgv_uploadData_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks have RowIndex -1, so they are ignored.
            if (e.RowIndex >= 0 && dgv_uploadData.Columns[e.ColumnIndex].Name == "Delete")
            {
                DataGridManager.DeleteUploadDataRow(e.RowIndex);
            }
        }

        private void b_upload_Click(object sender, EventArgs e)
        {
            // No upload while a download is allowed, or while the grid data does not pass
            // validation.
            if (SerialManager.DownloadAllowed || !DataGridManager.UploadDataIsValid())
            {
                return;
            }
            // The window is shown modeless with this form as owner and as PFORM. The main form is
            // disabled before the window appears.
            UploadWindow uploadWindow = new UploadWindow();
            uploadWindow.PFORM = this;
            Enabled = false;
            uploadWindow.Show(this);
        }

        #endregion

        #region Bootloader Download Variables and Methods

        static bool resetCalled = false;

        /// <summary>
        /// Shared by the UI thread and the firmware worker. The worker writes downloadStatus and
        /// downloadComplete, and the tick reads them. Despite their names, these flags track the
        /// firmware update, not a data download.
        /// </summary>
        static bool downloadStarted = false;
        static bool downloadComplete = false;
        static int downloadProgress = 0;
        static string downloadStatus = "Ready";

        #endregion
    }
}
