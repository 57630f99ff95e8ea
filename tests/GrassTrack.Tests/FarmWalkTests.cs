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
        /// Writes the PRO dump as a download writes it, under the name given.
        /// </summary>
        static void WriteFarmWalk(string name, DateTime written)
        {
            SerialDownloadProcessor processor = new SerialDownloadProcessor();
            foreach (string line in File.ReadAllLines(Path.Combine(Meter.Top, "stubs/data/pro.txt")))
            {
                processor.AddData(line);
            }
            string[] before = Directory.GetFiles(GrassTrackForm.CSVFolder);
            processor.WriteInputDataToCSVFile();
            string file = Directory.GetFiles(GrassTrackForm.CSVFolder).Except(before).Single();
            File.Move(file, GrassTrackForm.CSVFolder + name);
            File.SetLastWriteTime(GrassTrackForm.CSVFolder + name, written);
        }

        [Fact]
        public void FarmWalksOfTheModelAreListedNewestFirstAndTheChosenOneIsShown()
        {
            DownloadTests.Prepare(GrassMasterVersion.PRO);
            WriteFarmWalk("GMPDATA#08_00#01_11_2026.csv", new DateTime(2026, 11, 1));
            WriteFarmWalk("GMPDATA#09_30#05_11_2026.csv", new DateTime(2026, 11, 5));
            WriteFarmWalk("GM2DATA#10_00#09_11_2026.csv", new DateTime(2026, 11, 9));

            MainWindow.Call("RefreshFarmWalkList");
            ListBox farmWalks = MainWindow.Field<ListBox>("lb_farmWalks");
            Assert.Equal(new[] { "GMPDATA#09_30#05_11_2026.csv", "GMPDATA#08_00#01_11_2026.csv" }, farmWalks.Items.Cast<string>());

            farmWalks.SelectedIndex = 1;
            // Paddock 8 was not measured: no row and no bar.
            Assert.Equal(11, GT_Manager.RawData_GridView.Rows.Count);
            Assert.Equal(11, GT_Manager.Chart.Series["ChartData"].Points.Count);
        }
    }
}
