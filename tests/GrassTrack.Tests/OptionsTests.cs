/*
 * Checks that choices made in File > Options are saved and reach the grid headers when OK is
 * pressed, and are dropped on Cancel. Control reads the dialog's private control fields by
 * reflection. Options starts a 100 ms timer before calling the menu handler, so the timer's tick
 * can find the open dialog and run choose while that call is still waiting on the dialog.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GrassTrack.Forms;
using GrassTrack.Properties;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class OptionsTests
    {
        static T Control<T>(OptionsWindow window, string name)
        {
            // GetField returns null for an unknown name, so a misspelt control name fails here
            // with a NullReferenceException.
            return (T)typeof(OptionsWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        /// <summary>
        /// File > Options on the main window, where choose makes the choices and closes the dialog.
        /// </summary>
        static void Options(Action<OptionsWindow> choose)
        {
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    OptionsWindow options = Application.OpenForms.OfType<OptionsWindow>().FirstOrDefault();
                    if (options != null)
                    {
                        // Stopped before choose so that a later tick cannot apply the choices a
                        // second time.
                        timer.Stop();
                        choose(options);
                    }
                };
                timer.Start();
                MainWindow.Call("mi_options_Click", null, EventArgs.Empty);
            }
        }

        [Fact]
        public void OkSavesTheChoicesAndTheGridsFollow()
        {
            GrassTrackForm form = MainWindow.Form;
            Settings.Default.GrassMasterType = GrassMasterVersion.PRO;
            using (new Meter("pro.txt"))
            {
                Options(options =>
                {
                    // Index 1 is the manual connection, as asserted below; units index 1 is lb/ac
                    // and chart order index 1 is by paddock number.
                    Control<ComboBox>(options, "cb_connection").SelectedIndex = 1;
                    Control<ComboBox>(options, "cb_port").SelectedItem = "/dev/ttyUSB8";
                    Control<ComboBox>(options, "cb_units").SelectedIndex = 1;
                    Control<ComboBox>(options, "cb_chartOrder").SelectedIndex = 1;
                    Control<Button>(options, "b_ok").PerformClick();
                });
            }

            // Reload reads back the saved values, so the asserts below prove that OK saved them.
            Settings.Default.Reload();
            Assert.Equal(SerialConnectionType.Manual, Settings.Default.SerialConnectionType);
            Assert.Equal("/dev/ttyUSB8", Settings.Default.ManualConnectionPort);
            Assert.Equal(UnitsType.lb_ac, Settings.Default.Units);
            Assert.Equal(ChartOrderingType.PaddockNumber, Settings.Default.ChartOrderingType);
            Assert.Equal("Area (ac)", GT_Manager.RawData_GridView.Columns[2].HeaderText);
            Assert.Equal("Area (ac)", GT_Manager.UploadData_GridView.Columns[2].HeaderText);

            Options(options =>
            {
                Control<ComboBox>(options, "cb_units").SelectedIndex = 0;
                Control<Button>(options, "b_cancel").PerformClick();
            });
            Settings.Default.Reload();
            Assert.Equal(UnitsType.lb_ac, Settings.Default.Units);
            // Reset returns the settings to their defaults for the tests that follow.
            Settings.Default.Reset();
        }
    }
}
