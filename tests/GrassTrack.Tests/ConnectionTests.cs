/*
 * Checks the GrassMaster status text and colour as a meter playing pro.txt appears on the serial
 * port and then goes away. One test uses Manual mode on the meter's port, and the other uses
 * whatever mode is the default after a settings reset. Each test closes the port first, so the
 * status has to be reached again from scratch.
 */
using System.Drawing;
using GrassTrack.Properties;
using GrassTrack.Serial_Classes;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class ConnectionTests
    {
        [Fact]
        public void ManualStatusFollowsThePort()
        {
            GrassTrackForm form = MainWindow.Form;
            Settings.Default.Reset();
            SerialManager.CloseSerialPort();
            Settings.Default.SerialConnectionType = SerialConnectionType.Manual;
            Settings.Default.ManualConnectionPort = Meter.Port;
            // Disposing the Meter ends it, and the status then has to fall back to disconnected.
            using (new Meter("pro.txt"))
            {
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText == "GM PRO Manually connected on " + Meter.Port);
                Assert.Equal(Color.LightGreen, MainWindow.Field<System.Windows.Forms.ToolStripStatusLabel>("t_gmStatus").BackColor);
            }
            MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText == "GrassMaster disconnected");
            Assert.Equal("GrassMaster disconnected", MainWindow.Field<System.Windows.Forms.ToolStripStatusLabel>("t_gmStatus").Text);
        }

        [Fact]
        public void AutomaticFindsThePortWhereAProAnswers()
        {
            GrassTrackForm form = MainWindow.Form;
            Settings.Default.Reset();
            SerialManager.CloseSerialPort();
            // No connection type is set after Reset, so the default mode is expected to search the
            // ports and store the one it finds in AutoConnectionPort.
            using (new Meter("pro.txt"))
            {
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText == "GM PRO Auto-connected on " + Meter.Port);
                Assert.Equal(Meter.Port, Settings.Default.AutoConnectionPort);
            }
        }
    }
}
