/*
 * Loads the saved settings into the dialog's lists when it is built, and writes them back only
 * when OK is clicked. Most lists map by position, since each enum value is its item's index, so
 * the designer's item order must match the enum order.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using GrassTrack.Properties;

namespace GrassTrack.Forms
{
    /// <summary>
    /// File > Options: the user-scoped settings the program reads. OK saves them; Cancel changes
    /// nothing.
    /// </summary>
    public partial class OptionsWindow : Form
    {
        public OptionsWindow()
        {
            InitializeComponent();

            // Ports are added before the saved port is selected. If the saved port is not present
            // now, the list stays unselected.
            cb_port.Items.AddRange(SerialPort.GetPortNames());
            cb_model.SelectedIndex = (int)Settings.Default.GrassMasterType;
            cb_connection.SelectedIndex = (int)Settings.Default.SerialConnectionType;
            cb_port.SelectedItem = Settings.Default.ManualConnectionPort;
            cb_units.SelectedIndex = (int)Settings.Default.Units;
            cb_chartType.SelectedIndex = (int)Settings.Default.ChartType;
            cb_chartOrder.SelectedIndex = (int)Settings.Default.ChartOrderingType;
            cb_chartInteraction.Checked = Settings.Default.ChartInteractionEnabled;
        }

        private void b_ok_Click(object sender, EventArgs e)
        {
            Settings.Default.GrassMasterType = (GrassMasterVersion)cb_model.SelectedIndex;
            Settings.Default.SerialConnectionType = (SerialConnectionType)cb_connection.SelectedIndex;
            // With no port chosen, SelectedItem is null, so the previous port is kept.
            Settings.Default.ManualConnectionPort = (string)cb_port.SelectedItem ?? Settings.Default.ManualConnectionPort;
            Settings.Default.Units = (UnitsType)cb_units.SelectedIndex;
            Settings.Default.ChartType = (ChartType)cb_chartType.SelectedIndex;
            Settings.Default.ChartOrderingType = (ChartOrderingType)cb_chartOrder.SelectedIndex;
            Settings.Default.ChartInteractionEnabled = cb_chartInteraction.Checked;
            // Save stores the values; setting DialogResult then closes the modal dialog with OK.
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
