/*
 * Checks uploading the paddock list to the meter on Meter.Port. Setup takes a units type, resets
 * settings to a manual connection, clears the list and closes the port. Add enters a row through
 * the main window's fields and add button, and Upload clicks the upload button and returns the
 * upload window, or null when none opened. Tests then read the meter's log for the records it
 * received, read the message boxes for refusals, and check that the main window is enabled again.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GrassTrack.Forms;
using GrassTrack.Properties;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class UploadTests
    {
        static void Setup(UnitsType units)
        {
            GrassTrackForm form = MainWindow.Form;
            Settings.Default.Reset();
            Settings.Default.SerialConnectionType = SerialConnectionType.Manual;
            Settings.Default.ManualConnectionPort = Meter.Port;
            Settings.Default.Units = units;
            GT_Manager.UploadData_GridView.Rows.Clear();
            // An upload leaves the port open; each test's meter is a new link.
            Serial_Classes.SerialManager.CloseSerialPort();
        }

        static void Add(int number, string name, decimal area, string grassType)
        {
            MainWindow.Field<NumericUpDown>("nud_paddockNumber").Value = number;
            MainWindow.Field<TextBox>("t_paddockName").Text = name;
            MainWindow.Field<NumericUpDown>("nud_paddockArea").Value = area;
            MainWindow.Field<ComboBox>("cb_grassType").SelectedItem = grassType;
            MainWindow.Call("b_add_Click", null, EventArgs.Empty);
        }

        static UploadWindow Upload()
        {
            MainWindow.Call("b_upload_Click", null, EventArgs.Empty);
            // SingleOrDefault gives null when the list was refused and throws if two upload
            // windows are open.
            return Application.OpenForms.OfType<UploadWindow>().SingleOrDefault();
        }

        [Fact]
        public void EveryRowReachesTheMeterAndTheWindowEndsComplete()
        {
            Setup(UnitsType.kg_ha);
            Add(7, "Front", 4.5m, "Rye/Clover");
            Add(23, "Long name x", 0, "Ryegrass");
            Add(5, "Mid", 12.3m, "Timothy");
            // Column 4 is the delete column, so row 0, paddock 7, is removed and two rows remain.
            MainWindow.Call("dgv_uploadData_CellContentClick", null, new DataGridViewCellEventArgs(4, 0));
            Assert.Equal(2, GT_Manager.UploadData_GridView.Rows.Count);

            using (Meter meter = new Meter("pro.txt"))
            {
                UploadWindow window = Upload();
                Assert.False(MainWindow.Form.Enabled);
                MainWindow.TickUntil(() => window.Controls[0].Controls.OfType<RichTextBoxViewOnly>().Any(t => t.Text == "Upload Complete"));
                Assert.Contains("2/2", window.Controls[0].Controls.OfType<RichTextBoxViewOnly>().Select(t => t.Text));
                MainWindow.TickUntil(() => meter.Log.Contains("paddock list now holds 2"));
                // Each record pads the name to 11 characters and sends the area in tenths: 0
                // becomes 00000 and 12.3 becomes 00123.
                Assert.Contains("023,Long name x,00000,00002", meter.Log);
                Assert.Contains("005,Mid        ,00123,00010", meter.Log);
                window.Close();
            }
            Assert.True(MainWindow.Form.Enabled);
        }

        [Fact]
        public void AcresReachTheMeterAsHectaresOnce()
        {
            Setup(UnitsType.lb_ac);
            Add(3, "Acres", 10, "Ryegrass");
            using (Meter meter = new Meter("pro.txt"))
            {
                UploadWindow window = Upload();
                MainWindow.TickUntil(() => meter.Log.Contains("paddock list now holds 1"));
                // 10 acres is about 4.05 hectares, which is sent as 00040 tenths.
                Assert.Contains("003,Acres      ,00040,00002", meter.Log);
                // The list keeps its acres, so uploading it again sends the same area.
                Assert.Equal(10f, GT_Manager.UploadData_GridView.Rows[0].Cells[2].Value);
                window.Close();
            }
        }

        [Fact]
        public void InvalidListsAreRefusedWithTheirMessages()
        {
            Setup(UnitsType.kg_ha);
            using (MessageBoxCloser closer = new MessageBoxCloser())
            {
                Assert.Null(Upload());
                // Paddock 900 is above 800, so the list is refused again.
                Add(900, "Far", 1, "Chicory");
                Assert.Null(Upload());
                Assert.Contains("No paddocks have been entered.", closer.Texts.ToString());
                Assert.Contains("Paddock numbers must be integers within the range of 1 to 800.", closer.Texts.ToString());
                // Clearing the row for paddock 900 leaves the area check alone to refuse the next
                // list, since 1000 is above 999.9.
                GT_Manager.UploadData_GridView.Rows.Clear();
                Add(9, "Big", 1000, "Chicory");
                Assert.Null(Upload());
                Assert.Contains("Area values must be within the range of 0 to 999.9.", closer.Texts.ToString());
            }
            Assert.True(MainWindow.Form.Enabled);
        }

        [Fact]
        public void WithNoMeterTheUploadFailsAndTheWindowCloses()
        {
            // No Meter is started, so nothing answers on the port; the closer presses OK on the
            // failure message, and the test waits for the window to be disposed.
            Setup(UnitsType.kg_ha);
            Add(1, "One", 1, "Chicory");
            using (MessageBoxCloser closer = new MessageBoxCloser())
            {
                UploadWindow window = Upload();
                MainWindow.TickUntil(() => window.IsDisposed);
                Assert.Contains("Upload Failed", closer.Texts.ToString());
            }
            Assert.True(MainWindow.Form.Enabled);
        }
    }
}
