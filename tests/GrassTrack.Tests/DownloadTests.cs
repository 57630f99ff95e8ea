/*
 * Runs whole downloads through the Data > Download handler against a Meter that plays a data file
 * on the serial port, then checks the CSV folder, the farm-walk list, the grid rows, the chart
 * bars and the messages shown. Prepare empties the CSV folder, puts the chosen model in Manual
 * mode on the meter's port and rebuilds the grid columns. Download then waits for the connection,
 * clicks Download and waits for the download to end. FarmWalkTests reuses both helpers. The
 * failure cases check that no file is written and that the port ends closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GrassTrack.Paddock_Classes;
using GrassTrack.Properties;
using GrassTrack.Serial_Classes;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class DownloadTests
    {
        /// <summary>
        /// Data > Download from the meter stand-in playing the data file, answering each message
        /// box with the button named; returns the messages.
        /// </summary>
        internal static string Download(string dataFile, GrassMasterVersion model, string answer = "OK")
        {
            // Prepare closes the port, so the wait below passes only once the meter's port has
            // been opened again.
            Prepare(model);
            ToolStripStatusLabel status = MainWindow.Field<ToolStripStatusLabel>("t_status");
            using (Meter meter = new Meter(dataFile))
            using (MessageBoxCloser closer = new MessageBoxCloser(answer))
            {
                // Matching on "connected on" and the port accepts the status text of any connected
                // model.
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText.Contains("connected on " + Meter.Port));
                MainWindow.Call("mi_download_Click", null, EventArgs.Empty);
                // The download has ended when DownloadAllowed is false and the status no longer
                // reads "Downloading...".
                MainWindow.TickUntil(() => !SerialManager.DownloadAllowed && status.Text != "Downloading...", 90);
                // The message-box texts and the meter's log are joined, so one Contains can search
                // both.
                return closer.Texts.ToString() + meter.Log;
            }
        }

        /// <summary>
        /// An empty CSV folder, and the model, with its columns, on the meter's port in Manual mode.
        /// </summary>
        internal static void Prepare(GrassMasterVersion model)
        {
            GrassTrackForm form = MainWindow.Form;
            foreach (string file in Directory.GetFiles(GrassTrackForm.CSVFolder))
            {
                // File.Delete throws on a read-only file, so each file is set to Normal first.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            Settings.Default.Reset();
            Settings.Default.SerialConnectionType = SerialConnectionType.Manual;
            Settings.Default.ManualConnectionPort = Meter.Port;
            Settings.Default.GrassMasterType = model;
            // The columns depend on the model, so the headers are rebuilt after GrassMasterType is
            // set and before any data loads.
            DataGridManager.ReloadColumnHeaders();
            // The port is closed last, so the next connection is made with these settings.
            SerialManager.CloseSerialPort();
        }

        [Fact]
        public void ProDownloadIsWrittenListedAndShown()
        {
            Download("pro.txt", GrassMasterVersion.PRO);

            ListBox farmWalks = MainWindow.Field<ListBox>("lb_farmWalks");
            Assert.Single(farmWalks.Items);
            // The single walk is listed and selected, and its name starts with the prefix written
            // for a PRO download.
            Assert.StartsWith("GMPDATA#", (string)farmWalks.SelectedItem);
            // Paddock 8 was not measured: no row and no bar.
            Assert.Equal(11, GT_Manager.RawData_GridView.Rows.Count);
            DataGridViewRow first = GT_Manager.RawData_GridView.Rows[0];
            // The first five cells of paddock 1 hold the number, the name, the area, the entry
            // time and the value 110; cell 11 holds 1400.
            Assert.Equal(new object[] { 1, "Front", 2.0f, new DateTime(2026, 11, 1, 8, 0, 0), 110 }, first.Cells.Cast<DataGridViewCell>().Take(5).Select(c => c.Value));
            Assert.Equal(1400f, first.Cells[11].Value);
            // Row 5's time is formatted with hours and minutes on the 24-hour clock.
            Assert.Equal("01/11/2026 13:35", GT_Manager.RawData_GridView.Rows[5].Cells[3].FormattedValue);
            Assert.Equal(11, GT_Manager.Chart.Series["ChartData"].Points.Count);
        }

        [Fact]
        public void ProFormat2AsksTheUnitsAndImperialIsReadBackInMetric()
        {
            // Answering No to the units question makes the figures count as imperial; when the CSV
            // is read back they come out in metric, so the test uses ranges rather than exact
            // numbers.
            string messages = Download("pro_v2.txt", GrassMasterVersion.PRO, "No");

            Assert.Contains("Is the GrassMaster Pro set to use metric units?", messages);
            FarmWalk walk = FarmWalk.ReadCSVFile(Directory.GetFiles(GrassTrackForm.CSVFolder).Single());
            Paddock_GM_PRO first = (Paddock_GM_PRO)walk.Paddocks[0];
            Assert.InRange(first.area_ha, 1.95f, 2.0f);
            Assert.InRange(first.averageGrass_kg_per_ha, 1399f, 1401f);
            // The written file holds 12 paddocks.
            Assert.Equal(12, walk.Paddocks.Count);
        }

        [Theory]
        [InlineData("gm2.txt", (int)GrassMasterVersion.TWO, 200)]
        [InlineData("gm1.txt", (int)GrassMasterVersion.ONE, 120)]
        public void OlderMetersEndByTheirLineCount(string dataFile, int model, int records)
        {
            Download(dataFile, (GrassMasterVersion)model);

            // Each older model ends with the status "Download complete" and one grid row per
            // record: 200 for the GM2 file and 120 for the GM1 file.
            Assert.Equal("Download complete", MainWindow.Field<ToolStripStatusLabel>("t_status").Text);
            Assert.Equal(records, GT_Manager.RawData_GridView.Rows.Count);
            // Both data files start with the same first record, so one expected row serves both
            // cases.
            Assert.Equal(new object[] { 1, 1500f, 100, 140f, 500f }, GT_Manager.RawData_GridView.Rows[0].Cells.Cast<DataGridViewCell>().Take(5).Select(c => c.Value));
        }

        [Theory]
        [InlineData("pro.txt", (int)GrassMasterVersion.TWO, "Data received did not match the expected GrassMaster version.")]
        [InlineData("pro_cancel.txt", (int)GrassMasterVersion.PRO, "Download was cancelled by the GrassMaster Pro.")]
        [InlineData("../../tests/GrassTrack.Tests/pro_bad_records.txt", (int)GrassMasterVersion.PRO, "Invalid data received. Please disconnect the GrassMaster and try again.")]
        public void FailedDownloadSaysWhyAndWritesNothing(string dataFile, int model, string message)
        {
            // The three cases are a model mismatch, a cancel sent by the meter, and records that
            // fail the checks; the last file's path leads into the tests folder.
            string messages = Download(dataFile, (GrassMasterVersion)model);

            Assert.Contains(message, messages);
            // A failed download must leave the CSV folder empty and the serial port closed.
            Assert.Empty(Directory.GetFiles(GrassTrackForm.CSVFolder));
            Assert.False(GT_Manager.GrassMaster_SerialPort.IsOpen);
        }

        [Fact]
        public void WithNoMeterTheDownloadEndsAsInvalid()
        {
            Prepare(GrassMasterVersion.PRO);
            using (MessageBoxCloser closer = new MessageBoxCloser())
            {
                // With no Meter the status stays disconnected, yet Download is still clicked, and
                // it has to end as invalid data.
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText == "GrassMaster disconnected");
                MainWindow.Call("mi_download_Click", null, EventArgs.Empty);
                MainWindow.TickUntil(() => !SerialManager.DownloadAllowed);
                Assert.Contains("Invalid data received. Please disconnect the GrassMaster and try again.", closer.Texts.ToString());
            }
            Assert.Equal("Download invalid", MainWindow.Field<ToolStripStatusLabel>("t_status").Text);
        }

        [Fact]
        public void MeterVanishingEndsTheDownload()
        {
            Prepare(GrassMasterVersion.TWO);
            using (new MessageBoxCloser())
            {
                using (new Meter("../../tests/GrassTrack.Tests/gm2_partial.txt"))
                {
                    MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText.Contains("connected on " + Meter.Port));
                    MainWindow.Call("mi_download_Click", null, EventArgs.Empty);
                    // The meter is disposed once 53 lines have arrived, so its port vanishes
                    // partway through the partial GM2 dump.
                    MainWindow.TickUntil(() => SerialManager.LinesReceived() == 53);
                }
                MainWindow.TickUntil(() => !SerialManager.DownloadAllowed);
            }
            // The status names the disconnect, and nothing from the partial data is written.
            Assert.Equal("GrassMaster disconnected during the download", MainWindow.Field<ToolStripStatusLabel>("t_status").Text);
            Assert.Empty(Directory.GetFiles(GrassTrackForm.CSVFolder));
        }
    }
}
