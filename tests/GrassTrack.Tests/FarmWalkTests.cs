/*
 * Writes farm-walk CSV files the way a download does, by feeding a dump file line by line into
 * SerialDownloadProcessor, then renames each file and sets its write time so the list can be
 * checked. The tests refresh the list through the form and check which files it shows, in what
 * order, and what the grid and chart show for the chosen walk.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GrassTrack.Serial_Classes;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class FarmWalkTests
    {
        /// <summary>
        /// Writes the dump as a download of the chosen model writes it, under the name given.
        /// </summary>
        static void WriteFarmWalk(string name, DateTime written, string dataFile = "pro.txt")
        {
            SerialDownloadProcessor processor = new SerialDownloadProcessor();
            foreach (string line in File.ReadAllLines(Path.Combine(Meter.Top, "stubs/data", dataFile)))
            {
                processor.AddData(line);
            }
            // The new file is the one that was not there before; Single fails if the write made no
            // file or more than one.
            string[] before = Directory.GetFiles(GrassTrackForm.CSVFolder);
            // The data has to pass validation before it is written.
            Assert.True(processor.FinalDataIsValid());
            processor.WriteInputDataToCSVFile();
            string file = Directory.GetFiles(GrassTrackForm.CSVFolder).Except(before).Single();
            // Renaming lets each test choose the prefix and the time that appear in the name.
            File.Move(file, GrassTrackForm.CSVFolder + name);
            File.SetLastWriteTime(GrassTrackForm.CSVFolder + name, written);
        }

        [Fact]
        public void FarmWalksOfTheModelAreListedNewestFirstAndTheChosenOneIsShown()
        {
            DownloadTests.Prepare(GrassMasterVersion.PRO);
            // The three walks get increasing write times to match the dates in their names.
            WriteFarmWalk("GMPDATA#08_00#01_11_2026.csv", new DateTime(2026, 11, 1));
            WriteFarmWalk("GMPDATA#09_30#05_11_2026.csv", new DateTime(2026, 11, 5));
            // This GM2DATA file is the newest, but it is left out of the list because Prepare set
            // the PRO model.
            WriteFarmWalk("GM2DATA#10_00#09_11_2026.csv", new DateTime(2026, 11, 9));

            MainWindow.Call("RefreshFarmWalkList");
            ListBox farmWalks = MainWindow.Field<ListBox>("lb_farmWalks");
            Assert.Equal(new[] { "GMPDATA#09_30#05_11_2026.csv", "GMPDATA#08_00#01_11_2026.csv" }, farmWalks.Items.Cast<string>());

            farmWalks.SelectedIndex = 1;
            // Paddock 8 was not measured: no row and no bar.
            Assert.Equal(11, GT_Manager.RawData_GridView.Rows.Count);
            Assert.Equal(11, GT_Manager.Chart.Series["ChartData"].Points.Count);
        }

        [Theory]
        [InlineData("pro.txt", (int)GrassMasterVersion.PRO, "GMPDATA", 12)]
        [InlineData("gm2.txt", (int)GrassMasterVersion.TWO, "GM2DATA", 5)]
        [InlineData("gm1.txt", (int)GrassMasterVersion.ONE, "GM1DATA", 5)]
        public void AnEveningDownloadShowsItsTimeOnTheTwentyFourHourClock(string dataFile, int model, string prefix, int column)
        {
            DownloadTests.Prepare((GrassMasterVersion)model);
            // The name carries the evening time 20_15, and the grid cell in the column given for
            // the model has to read 20:15.
            WriteFarmWalk(prefix + "#20_15#01_11_2026.csv", DateTime.Now, dataFile);
            MainWindow.Call("RefreshFarmWalkList");
            MainWindow.Field<ListBox>("lb_farmWalks").SelectedIndex = 0;
            Assert.Equal("01/11/2026 20:15", GT_Manager.RawData_GridView.Rows[0].Cells[column].FormattedValue);
        }
    }
}
