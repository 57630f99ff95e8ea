/*
 * Checks that building the main window joined GT_Manager to its serial port, grids and chart, and
 * started the window's timer.
 */
using System.Linq;
using GrassTrack.Serial_Classes;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class StartTests
    {
        [Fact]
        public void MainWindowJoinsItsControlsToTheManagers()
        {
            GrassTrackForm form = MainWindow.Form;

            Assert.NotNull(GT_Manager.GrassMaster_SerialPort);
            Assert.Equal(38400, GT_Manager.GrassMaster_SerialPort.BaudRate);
            Assert.Equal(500, GT_Manager.GrassMaster_SerialPort.ReadTimeout);
            Assert.Equal(17, GT_Manager.RawData_GridView.Columns.Count);
            // The upload grid's columns are, in order, paddock number, name, area, grass type and
            // a delete column; the upload tests rely on area at index 2 and delete at index 4.
            Assert.Equal(new[] { "Paddock #", "Name", "Area", "Grass Type", "Delete" }, GT_Manager.UploadData_GridView.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().Select(c => c.Name));
            Assert.Equal(new[] { "ChartData", "FeedWedgeLine", "debug" }, GT_Manager.Chart.Series.Select(s => s.Name));
            Assert.True(MainWindow.Field<System.Windows.Forms.Timer>("timer").Enabled);
        }
    }
}
