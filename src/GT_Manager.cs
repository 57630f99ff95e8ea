using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GrassTrack.Serial_Classes;

namespace GrassTrack
{
    /// <summary>
    /// Holds the main window's chart, grids and serial port for the static managers, and runs
    /// their tick.
    /// </summary>
    static class GT_Manager
    {
        public static Chart Chart;
        public static DataGridView RawData_GridView;
        public static DataGridView UploadData_GridView;
        public static SerialPort GrassMaster_SerialPort;

        /// <summary>
        /// 1 kg/ha = 2.20462 lb per 2.47105 ac.
        /// </summary>
        public static float Convert_kgperha_To_lbperac(float kgperha)
        {
            return kgperha * 2.20462f / 2.47105f;
        }

        /// <summary>
        /// Run by the main window's timer with the milliseconds since its last tick.
        /// </summary>
        public static void Update(float deltaTime)
        {
            // Mono never raises SerialPort.DataReceived, so each waiting line is handed to the
            // receive handler here. A port that has vanished is left to SerialManager.Update.
            try
            {
                while (SerialManager.DownloadAllowed && GrassMaster_SerialPort.IsOpen && GrassMaster_SerialPort.BytesToRead > 0)
                {
                    SerialManager.HandleIncomingData(GrassMaster_SerialPort, null);
                }
            }
            catch (IOException e)
            {
                Console.WriteLine("GT_Manager: the serial port cannot be read : " + e.Message);
            }

            SerialManager.Update(deltaTime);
        }
    }
}
