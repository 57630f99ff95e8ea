using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Globalization;

namespace GrassTrack.Serial_Classes
{
    /// <summary>
    /// Handles all serial communication with the GrassMaster, outside of one method in Bootloader.
    /// </summary>
    static class SerialManager
    {

        #region Variables
        /// <summary>
        /// Port list from the previous poll. It is compared with the current list to detect ports
        /// being added or removed.
        /// </summary>
        private static List<string> LastAvailableSerialPorts = new List<string>();
        private static List<string> CurrentAvailableSerialPorts = new List<string>();

        /// <summary>
        /// Collects the received lines and validates them before anything is written to CSV.
        /// </summary>
        private static SerialDownloadProcessor SerialDataProcessor = new SerialDownloadProcessor(); //The Download-specific-serial-related class.
        private static float statusPerc = 0;
        private static int linesReceived = 0;
        private static int previousLinesReceived = 0;

        private static string statusText = "";
        private static Color statusBackColor = Color.WhiteSmoke;
        public static string downloadStream = "";
        public static bool CommandRequestSent = false;
        public static bool DownloadAllowed = false;
        public static bool UploadAllowed = false;


        public static EventHandler Event_GM_StatusChange
            = delegate (object sender, EventArgs e) { ; };

        public static EventHandler Event_GM_DownloadDisconnect
            = delegate (object sender, EventArgs e) { ; };
        public static EventHandler Event_DownloadStarted
            = delegate (object sender, EventArgs e) { ; };
        public static EventHandler Event_DownloadStopped
            = delegate (object sender, EventArgs e) { ; };
        public static EventHandler Event_DownloadComplete
            = delegate (object sender, EventArgs e) { ; };
        public static EventHandler Event_DownloadInvalid
            = delegate (object sender, EventArgs e) { ; };
        public static EventHandler Event_DataLineReceived
            = delegate (object sender, EventArgs e) { ; };
        public static EventHandler Event_AvailableSerialPorts_Changed
            = delegate(object sender, EventArgs e) { ; };
        /// <summary>
        /// The Pro answers quickly, so a short read timeout finds a silent device fast.
        /// </summary>
        const int Timeout_GMP = 500;

        /// <summary>
        /// Older meters can stay quiet for a long time between lines, so reads wait much longer.
        /// </summary>
        const int Timeout_GM2 = 60000; //60 seconds... It takes ages to download in GM2 :(


        private static float timeSinceLastLineReceived = 0;
        public static bool uploadError = false;




        #endregion


        /// <summary>
        /// Call this before reading. It applies to every later ReadLine on the shared port.
        /// </summary>
        public static void SetTimeout(GrassMasterVersion grassmasterVersion)
        {
            if (grassmasterVersion == GrassMasterVersion.PRO)
            {
                GT_Manager.GrassMaster_SerialPort.ReadTimeout = Timeout_GMP;
                Console.WriteLine("SerialManager: ReadTimeout set to GMP : " + Timeout_GMP + " ms.");
            }
            else
            {
                GT_Manager.GrassMaster_SerialPort.ReadTimeout = Timeout_GM2;
                Console.WriteLine("SerialManager: ReadTimeout set to GM2/1 : " + Timeout_GM2 + " ms.");
            }
               
        }
                    


        public static string GMPRO_Autoconnection_Port()
        {
            return Properties.Settings.Default.AutoConnectionPort;
        }

        /// <summary>
        /// Initializes the serial manager. Call before Updating.
        /// </summary>
        public static void Initialize()
        {
            Event_AvailableSerialPorts_Changed += OnAvailableSerialPortsChanged;
            Console.WriteLine("*\tSerial Manager Initialized");
         
        }

        #region Connections


        /// <summary>
        /// Called when the user selects Download from the Data menu.
        /// Also asks for initial data from GrassMaster.
        /// </summary>
        public static void StartDownload()
        {
            //Set variables for holding data. New data each download!

            DownloadAllowed = true;

            timeSinceLastLineReceived = 0;
            linesReceived = 0;
            // Starting at -1 means the first Update sees a change even when no lines have arrived
            // yet. The idle timer then restarts instead of counting up right away.
            previousLinesReceived = -1; //Reset this to -1 so a download can complete.


            try 
            {
                //Open a serial connection in case StartDownload was called externally
                if (!GT_Manager.GrassMaster_SerialPort.IsOpen)
                {
                    OpenSerialPort();
                }
              
                // The buffers are cleared after the port is open so that only data sent after $D
                // is counted.
                ClearDownloadData(); //Reset all variables before a download. 
                DiscardGrassmasterInBuffer();
                Event_DownloadStarted(null, EventArgs.Empty);
            }
            catch (Exception e)
            {
                Console.WriteLine("SerialManager: Exception thrown when trying to start download : " + e.ToString());
            }           

            // This is sent even when the setup above failed. WriteLine tries to open the port
            // again itself; a meter that is not there sends no data, and the download ends as invalid.
            try
            {
                WriteLine("$D"); //Send command to GM to get it to dump data

                Console.WriteLine("SerialManager: Sent $D");
            }
            catch (Exception e)
            {
                Console.WriteLine("SerialManager: Could not send $D : " + e.Message);
            }
        }

        public static void StopDownload()
        {

            // $C is written before the port is closed. Closing first would reopen the port inside
            // WriteLine. A port that has vanished cannot take it, and the download stops all the same.
            try
            {
                WriteLine("$C"); //command GrassMaster to stop dump data
                Console.WriteLine("SerialManager: Sent $C");
            }
            catch (Exception e)
            {
                Console.WriteLine("SerialManager: Could not send $C : " + e.Message);
            }
            ClearDownloadedData();
            CloseSerialPort();
            DownloadAllowed = false;
            downloadStream = "";

            // Runs last so that no counter left from the steps above survives the stop.
            ResetDownloadProgress(); //Do this at the end to make sure.
            
        }

        public static void ClearDownloadData()
        {
            ResetDownloadProgress();
            ClearDownloadedData();
            Console.WriteLine("SerialManager: Download buffer cleared.");
        }

        public static int LinesReceived()
        {
            return linesReceived;
        }

        public static int DownloadStatusPercent()
        {
            return (int)statusPerc;
        }

        #region Utility

        /// <summary>
        /// Setting this also picks the status colour and raises the change event. Any text
        /// containing "discon" gets a transparent background, and everything else gets green.
        /// </summary>
        public static string GrassMasterStatusText
        {
            get { return statusText; }
            set 
            { 
                statusText = value;
                if(statusText.Contains("discon"))
                    statusBackColor = Color.Transparent;
                else
                    statusBackColor = Color.LightGreen;

                Event_GM_StatusChange(null, EventArgs.Empty);
            }
        }
        public static Color GrassMasterStatusColor
        {
            get { return statusBackColor; }
            set { statusBackColor = value; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Polled with elapsed milliseconds. The completion checks compare deltaTime against 1000,
        /// so the units must match.
        /// </summary>
        public static void Update(float deltaTime)
        {
            // This runs every tick. The Pro/Automatic branch below calls it a second time.
            UpdateConnections();

            //Only update communications when we aren't downloading.
            if (!GT_Manager.GrassMaster_SerialPort.IsOpen)
            {
               if (Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Manual)
               {
                   GT_Manager.GrassMaster_SerialPort.PortName = Properties.Settings.Default.ManualConnectionPort;    //Reconnect the port
               }

                if (Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Automatic)
               {
                   GT_Manager.GrassMaster_SerialPort.PortName = Properties.Settings.Default.AutoConnectionPort;    //Reconnect the port
               }
            }

            if (DownloadAllowed)
            {
                if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO) //GM1/2 aren't sending us data, we're just reading it and running around in futile circles
                {
                    // The idle time only grows on ticks where no new line arrived since the last
                    // tick.
                    if (previousLinesReceived == linesReceived)
                    {
                        timeSinceLastLineReceived += deltaTime;
                    }
                    else
                    {
                        timeSinceLastLineReceived = 0;
                    }

                    //Basically here we assume if 1 second has passed without a single new line to download - it's finished.
                    if (timeSinceLastLineReceived >= 1000)
                    {
                        // About one second of silence is taken to mean the download is finished.
                        // The Pro has no fixed line count.
                        ProcessDownloadCompletion();
                    }
                }
                else if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO && linesReceived == 203)
                {
                    ProcessDownloadCompletion();
                }
                if(Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE && linesReceived == 123)
                {
                    ProcessDownloadCompletion();
                }

                // Saved after the checks so the next tick can compare against it.
                previousLinesReceived = linesReceived; //Update this so we can track if there is no new data being sent to us.
            }


            if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO
                && Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Automatic)
            {
                UpdateConnections();
                if (Properties.Settings.Default.SerialConnectionStatus == SerialConnectionStatus.Connected)
                    GrassMasterStatusText = "GM PRO Auto-connected on " + Properties.Settings.Default.AutoConnectionPort;
            }

            if(Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO
                && Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Manual)
            {
                GrassMasterStatusText = "GM PRO Manually connected on " + Properties.Settings.Default.ManualConnectionPort;
            }

            if(Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO)
            {
                GrassMasterStatusText = "GM II Manually connected on " + Properties.Settings.Default.ManualConnectionPort;
            }

            if(Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE)
            {
                GrassMasterStatusText = "GM I Manually connected on " + Properties.Settings.Default.ManualConnectionPort;
            }

            if (Properties.Settings.Default.SerialConnectionStatus == SerialConnectionStatus.Disconnected)
                GrassMasterStatusText = "GrassMaster disconnected";

        }


        /// <summary>
        /// Refreshes the list of available serial ports and updates the connection status.
        /// </summary>

        private static void UpdateConnections()
        {
            // Sorted here so the comparison below and the list handed to listeners are in a stable
            // order.
            CurrentAvailableSerialPorts = SerialPort.GetPortNames().ToList().OrderBy(x => x).ToList();
            //With the new list of active ports, check if our status has disconnected.

            if (!CurrentAvailableSerialPorts.OrderBy(x => x).SequenceEqual(LastAvailableSerialPorts.OrderBy(x => x)))
            {
                Event_AvailableSerialPorts_Changed(null, EventArgs.Empty); //Dispatch the event that we updated our list of serial ports.
            }

            // Status only means the chosen port name is present in the system list. It does not
            // mean the meter answered.
            if (Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Manual)
            {
                if (CurrentAvailableSerialPorts.Contains(Properties.Settings.Default.ManualConnectionPort))
                {
                    Properties.Settings.Default.SerialConnectionStatus = SerialConnectionStatus.Connected;
                }
                else
                {
                    Properties.Settings.Default.SerialConnectionStatus = SerialConnectionStatus.Disconnected;
                }
            }
            if (Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Automatic)
            {
                if (CurrentAvailableSerialPorts.Contains(Properties.Settings.Default.AutoConnectionPort))
                {
                    Properties.Settings.Default.SerialConnectionStatus = SerialConnectionStatus.Connected;
                }
                else
                {
                    Properties.Settings.Default.SerialConnectionStatus = SerialConnectionStatus.Disconnected;
                }
            }

            // The same list instance is kept. This is fine because the next poll builds a new
            // list.
            LastAvailableSerialPorts = CurrentAvailableSerialPorts; //update the port list to compare to after next cycle. 
            
        }


        /// <summary>
        /// Marks the port as Connected without checking that it exists. Update corrects this on the
        /// next poll.
        /// </summary>
        public static void SetManualConnectionMode()
        {
            try
            {
                // Throws InvalidOperationException if the port is still open. The status is only
                // set when the assignment succeeds.
                GT_Manager.GrassMaster_SerialPort.PortName = Properties.Settings.Default.ManualConnectionPort;
                Properties.Settings.Default.SerialConnectionStatus = SerialConnectionStatus.Connected;
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("SerialManager: Tried to change portname during SetManualConnectionMode, but port is still OPEN!" + e.ToString());
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("SerialManager: something went wrong when trying to set ManualConnectionMode : " + e.ToString());
            }
        }


        /// <summary>
        /// The method that is tied to the receipt of data from the GrassMaster. Data is only processed
        /// while a download is allowed, so that stray data isn't handled during an upload.
        /// </summary>

        public static void HandleIncomingData(object sender, SerialDataReceivedEventArgs e)
        {
            String newLine ="";

            // Data that arrives while no download is allowed is left in the buffer unread.
            if (DownloadAllowed)
            {
                try
                {
                    newLine = ReadLine(); 
                    Console.WriteLine("SerialManager: Received: \"" + newLine + "\"");

                    //Check if the GrassMaster stopped the download.
                    if (newLine.Contains("#C"))
                    {
                        Console.WriteLine("SerialManager: GMP sent download stop command ($C). Stopping download...");
                        Event_DownloadStopped(null, EventArgs.Empty);
                        MessageBox.Show("Download was cancelled by the GrassMaster Pro.");
                    }

                    // Counted before validation, so the checks below see the count including this
                    // line.
                    linesReceived++;
                    downloadStream += newLine;
                    Console.Write("Line received: " + newLine); //Testing that our application is receiving data.
                }
                catch (InvalidOperationException er)
                {
                    Console.WriteLine("SerialManager: Tried to read line from serial port buffer during HandleIncomingData, but port is CLOSED! : " + er.ToString());
                    StopDownload();
                    return;
                }
                catch (TimeoutException er)
                {
                    Console.WriteLine("SerialManager: Tried to read line from serial port buffer during HandleIncomingData, but SerialPort.ReadLine timed out! : " + er.ToString());
                    StopDownload();
                    return;
                }
                catch (System.IO.IOException er)
                {
                    Console.WriteLine("SerialManager: GM was disconnected while downloading (most likely). IOException was received : " + er.ToString());
                }

                // This is reached after an IOException too, with newLine still an empty string.
                SerialDataProcessor.AddData(newLine);

                //After we receive the first two lines of normal data, check
                //if GM Pro is an appropriate firmware version.
                if (linesReceived == 2)
                {
                    // Checked only once, on the second line, because the header values needed for
                    // validation arrive in the first two lines.
                    bool headerLineInvalid;
                    bool dataGMTypeInvalid;

                    SerialDataProcessor.CheckInitialDataIsValid(out headerLineInvalid, out dataGMTypeInvalid);
                    // Either flag cancels the download.
                    if (headerLineInvalid || dataGMTypeInvalid)
                    {
                        StopDownload();

                        if (headerLineInvalid)
                        {
                            MessageBox.Show("Invalid data received. Download was started before GrassTrack was ready. Please disconnect the GrassMaster and try again.", "Error");
                        }
                        if (!headerLineInvalid)
                        {
                            if (dataGMTypeInvalid)
                            {
                                MessageBox.Show("Data received did not match the expected GrassMaster version. To change connected GrassMaster options, see File -> Options.", "Error");
                            }
                        }
                    
                        Event_DownloadInvalid(null,EventArgs.Empty);
                    }
                }


                // An estimate only, so progress is capped near 100. For the Pro and TWO each line
                // adds 0.5, and 200 lines reach 100. For ONE each adds about 0.833, and 120 lines
                // reach 100.
                if (statusPerc < 100) //Cap it off since we overall estimate.
                {
                    if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE)
                        statusPerc += 100f / 120;
                    if (Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO || Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO)
                        statusPerc += 100f / 200; //Download size is always 200/paddock buffer for gmpro.
                }

                // Raised once for each handled line, after the progress has been updated.
                Event_DataLineReceived(null, EventArgs.Empty);
                //Call the data progress change event.
            }
        }

        /// <summary>
        /// Called from the polling loop once the line-count or idle rule is met. It validates,
        /// writes the CSV, and closes the port.
        /// </summary>
        public static void ProcessDownloadCompletion()
        {
            // Reset first so a second poll before StopDownload cannot trigger completion again.
            ResetDownloadProgress();

            //In here we check if the entire download was valid

            if (!SerialDataProcessor.FinalDataIsValid())
            {
                Event_DownloadInvalid(null, EventArgs.Empty);
                MessageBox.Show("Invalid data received. Please disconnect the GrassMaster and try again.", "Error");
            }
            else //huzzah! Finally! We did it!!!
            {
                // This data format does not say which units it uses, so the user is asked. Cancel
                // throws the data away without writing.
                if (SerialDataProcessor.DataIs_GMP_V2())
                {
                    DialogResult result = MessageBox.Show("Is the GrassMaster Pro set to use metric units?","GrassMaster Units", MessageBoxButtons.YesNoCancel);

                    if (result == DialogResult.Yes)
                    {
                        SerialDataProcessor.WriteInputDataToCSVFile_GMP_V2_ONLY(true);
                    }
                    if (result == DialogResult.No)
                    {
                        SerialDataProcessor.WriteInputDataToCSVFile_GMP_V2_ONLY(false);
                    }
                    if (result == DialogResult.Cancel)
                    {
                        MessageBox.Show("Download was cancelled by user.");
                        StopDownload();
                        Console.WriteLine("SerialManager: User cancelled units selection for GMP V2 download.");
                        Event_DownloadInvalid(null, EventArgs.Empty);
                        return;
                    }
                }
                else
                {
                     SerialDataProcessor.WriteInputDataToCSVFile();
                }
               
                // The port is closed and the buffers cleared only after the CSV has been written
                // from them.
                StopDownload();
                Event_DownloadComplete(null, EventArgs.Empty);

            }    
        }


        /// <summary>
        /// Failures are only logged, so a download can go ahead on a port that was never flushed.
        /// </summary>
        private static void DiscardGrassmasterInBuffer()
        {
            try
            {
                GT_Manager.GrassMaster_SerialPort.DiscardInBuffer();
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("SerialManager: Tried to DiscardGrassMasterInBuffer, but serial port is CLOSED!" + e.ToString());
            }
            catch (System.IO.IOException e)
            {
                Console.WriteLine("SerialManager: Tried to DiscardGrassMasterInBuffer, but serial port name is invalid? There is a problem with the serial port.  :  " + e.ToString());
            }
        }

        /// <summary>
        /// Resets the values that track the state of the download progress. Used after a download completes, or after one is cancelled.
        /// </summary>
        private static void ResetDownloadProgress()
        {
            linesReceived = 0;
            statusPerc = 0;
        }

        /// <summary>
        /// This clears the data associated with the most recent download from the serial port.
        /// </summary>
        public static void ClearDownloadedData()
        {
            SerialDataProcessor.ClearData();
        }


        /// <summary>
        /// Stops the download only if the port in use has disappeared. Other changes to the port
        /// list are ignored.
        /// </summary>
        private static void OnAvailableSerialPortsChanged(object sender, EventArgs e)
        {
            Console.WriteLine("SerialManager: Available COM ports has changed.");
            if (DownloadAllowed)
            {
                if (Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Automatic && !CurrentAvailableSerialPorts.Contains(Properties.Settings.Default.AutoConnectionPort))
                {
                    StopDownload();
                    Event_GM_DownloadDisconnect(null, EventArgs.Empty);
                }
                if (Properties.Settings.Default.SerialConnectionType == SerialConnectionType.Manual && !CurrentAvailableSerialPorts.Contains(Properties.Settings.Default.ManualConnectionPort))
                {
                    StopDownload();
                    Event_GM_DownloadDisconnect(null, EventArgs.Empty);
                }
            }
           
        }


        /// <summary>
        /// Downloads are turned off first so HandleIncomingData does not consume the meter's upload
        /// replies.
        /// </summary>
        public static void StartUpload()
        {
            DownloadAllowed = false;
            UploadAllowed = true;
            OpenSerialPort();
        }

        /// <summary>
        /// The port is opened, sent $0, and closed again. A timeout or any other error counts as
        /// off. Only a reply containing #0 counts as on.
        /// </summary>
        public static bool GrassMasterProIsPoweredOn()
        {
            bool poweredOn = false;
            OpenSerialPort();

            try
            {
                WriteLine("$0");
                if (ReadLine().Contains("#0"))
                {
                    poweredOn = true;
                }
            }
            catch
            {
                //Handled.
            }
            
            CloseSerialPort();

            return poweredOn;
        }

        public static void StopUpload()
        {
            UploadAllowed = false;
            uploadError = false;
        }



        /// <summary>
        /// Sends one row and waits for the meter to answer. Only an exact "#0\r" reply counts as
        /// success. This works because ReadLine splits on "\n" and leaves the "\r" in place.
        /// </summary>
        public static void UploadRowToGrassMaster(DataGridViewRow row)
        {
            #region upload stuff
            try
            {
                // The string already ends in "\r\n", so Write is used here instead of WriteLine.
                GT_Manager.GrassMaster_SerialPort.Write(GeneratedUploadString(row));

                System.Console.WriteLine("GT:" + GeneratedUploadString(row));

                string response = ReadLine();
                System.Console.WriteLine("GMP:" + response);
                if (response != "#0\r")
                {
                    MessageBox.Show("An error occured while uploading to the GrassMaster. Please try again", "Upload Failed");
                    System.Console.WriteLine("SerialManager: Upload to GMP failed, the response from GMP was not as expected.");
                    uploadError = true;
                    return;
                }

            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("SerialManager: Tried to upload a line to GMP but the port is CLOSED!  :  " + e.ToString());
                MessageBox.Show("An error occured while uploading to the GrassMaster. Please try again", "Upload Failed");
                uploadError = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error during upload:" + e);
                MessageBox.Show("An error occured while uploading to the GrassMaster. Please make sure the GrassMaster is set up to handle the correct number of paddocks and try again.", "Upload Failed");
                uploadError = true;
            }
            #endregion


        }
        
        /// <summary>
        /// Builds a fixed-width line. For example, paddock 7, no name, 85 ha and Ryegrass gives
        /// "$1,007,           ,00850,00002\r\n".
        /// </summary>
        static string GeneratedUploadString(DataGridViewRow row)
        {
            #region upload string generation
            string generatedUploadString = "$1,";

            //Add zero padded paddock
            int count = (3 - row.Cells[0].Value.ToString().Length);
            for (int i = 0; i < count; i++)
            {
                generatedUploadString += "0";
            }
            generatedUploadString += row.Cells[0].Value.ToString() + ",";


            //Add space padded name if it exists, else 11 spaces.
            if (row.Cells[1].Value == null)
            {
                // Eleven spaces keep the field width when the row has no name.
                generatedUploadString += "           ,";
            }
            else
            {
                // Pads on the right to eleven characters. A longer value is sent as it is.
                int spaces = (11 - row.Cells[1].Value.ToString().Length);
                generatedUploadString += row.Cells[1].Value.ToString();
                for (int i = 0; i < spaces; i++)
                {
                    generatedUploadString += " ";
                }
                generatedUploadString += ",";
            }

            //Add zero padded
            float area = float.Parse(row.Cells[2].Value.ToString());

            // Rounded to one decimal, then multiplied by ten to get an integer. For example,
            // 1234.56 becomes 1234.6 and then 12346.
            area = (float)Math.Round(area, 1);
            area *= 10;
            // The length test assumes ToString gives a plain integer with no decimal point. 85
            // becomes 850 and then "00850".
            count = (5 - area.ToString().Length);
            for (int i = 0; i < count; i++)
            {
                generatedUploadString += "0";
            }
            generatedUploadString += area.ToString() + ",";

            //Then convert the plant species to a padded int
            int selectedSpeciesInt = 1;

            if (((string)row.Cells[3].Value == "Rye/Clover")) { selectedSpeciesInt = 1; }
            if (((string)row.Cells[3].Value == "Ryegrass")) { selectedSpeciesInt = 2; }
            if (((string)row.Cells[3].Value == "Chicory")) { selectedSpeciesInt = 3; }
            if (((string)row.Cells[3].Value == "Plantain")) { selectedSpeciesInt = 4; }
            if (((string)row.Cells[3].Value == "Lucerne")) { selectedSpeciesInt = 5; }
            if (((string)row.Cells[3].Value == "Kikuyu")) { selectedSpeciesInt = 6; }
            if (((string)row.Cells[3].Value == "Cocksfoot")) { selectedSpeciesInt = 7; }
            if (((string)row.Cells[3].Value == "Tall Fescue")) { selectedSpeciesInt = 8; }
            if (((string)row.Cells[3].Value == "Bluegrass")) { selectedSpeciesInt = 9; }
            if (((string)row.Cells[3].Value == "Timothy")) { selectedSpeciesInt = 10; }

            // Pads the code to five digits, so 2 becomes "00002".
            count = (5 - selectedSpeciesInt.ToString().Length);
            for (int i = 0; i < count; i++)
            {
                generatedUploadString += "0";
            }
            // The line ending is added here because Write, not WriteLine, sends the string.
            generatedUploadString += selectedSpeciesInt.ToString() + "\r\n"; //since we don't call the writeline.

            #endregion

            return generatedUploadString;
        }


        /// <summary>
        /// Returns 0 when the port cannot be opened or there is no reply, so 0 means the version is
        /// unknown. Both transfer modes are turned off so the reply is not read by
        /// HandleIncomingData.
        /// </summary>
        public static float GetGMPFirmwareVersion()
        {
            DownloadAllowed = false;
            UploadAllowed = false;

            string firmwareVersionText = "0";
            try
            {
                int openSerialResult = OpenSerialPort();
                // Clears any stale bytes before the request, so the next line read is the reply to
                // $V.
                ClearSerialBuffers();
                if (openSerialResult != 0)
                {                  
                    return float.Parse(firmwareVersionText);
                }

                WriteLine("$V");

                // The reply looks like "#V<version>". The prefix is removed and the rest is parsed
                // as a float.
                firmwareVersionText = ReadLine().Replace("#V", "").Trim();

            }
            catch
            {
                // A read that times out lands here. The port is closed on this path too.
                Console.WriteLine("SerialManager: ReadLine timed out while waiting for a response from GrassMaster Pro. Is it turned on?");
                CloseSerialPort();

                return 0;
            }
            CloseSerialPort();
            
            // The meter writes its version with a decimal point whatever the culture; a reply that
            // is not a number gives 0.
            float firmwareVersion;
            float.TryParse(firmwareVersionText, NumberStyles.Float, CultureInfo.InvariantCulture, out firmwareVersion);
            return firmwareVersion;
        }

       



        /// <summary>
        /// Sets the baud rate used to communicate with the GrassMaster.
        /// </summary>
        public static void DetermineBaudRate()
        {
            // This is the rate used by newer meters and by the bootloader.
            GT_Manager.GrassMaster_SerialPort.BaudRate = 38400; //The OEM Baud of new GrassMasters and Production GMP bootloader.

        }

        /// <summary>
        /// Reads and parses the HEX file and attempts to load it into the 
        /// microcontrollers' program memory
        /// </summary>
        public static int InstallFirmware(string HexFile)
        {

            //Necessary to be at the top due to FOR loops, buffers.
            int retVal;
            
            #region Application memory writing
            /*************************************************
             *
             *  Open and read hex file while writing to Program Memory of controller.
             *
             */
            retVal = OpenSerialPort();
            if (retVal != 0)
            {
                System.Console.WriteLine("GT: SerialManager error in UploadFirmware: OpenSerialport failed.");
                return 1;
            }

            //Enter bootloader mode
            WriteLine("$B");
            // A missing #B is not fatal. The responsiveness check below decides whether to
            // continue.
            try
            {
                if (!ReadLine().Contains("#B"))
                {
                    Console.WriteLine();
                }
            }
            catch
            {
                Console.WriteLine("GT: Bootloader not acknowledged bootloader entry command $B. Bootloader mode may already be entered, or there may be a serial comms problem.");
            }
            // Gives the device time to switch into its bootloader before it is polled.
            Thread.Sleep(Timeout_GMP);

            if (!Bootloader.IsResponsive())
            {
                System.Console.WriteLine("GT: SerialManager error in UploadFirmware: Bootloader not responding.");
                return 1;
            }

            System.Console.WriteLine("GT: Bootloader commencing firmware update sequence...");

            retVal = Bootloader.LoadBootloaderInfo();
            if (retVal != 0)
            {
                System.Console.WriteLine("GT: SerialManager error in UploadFirmware: Unable to retrieve bootloader information...possible timeout error.");
                return 1;
            }

            retVal = Bootloader.WriteHexFileToApplicationMemory(HexFile);
            if (retVal != 0)
            {
                // Codes 1 to 4 from WriteHexFileToApplicationMemory are logged by name. Any other
                // nonzero code still fails with no message.
                switch (retVal)
                {
                    case 1:
                        System.Console.WriteLine("GT: Bootloader WritehexFileToApplicationMemory failed: Hex file contained unexpected record type.");
                        break;

                    case 2:
                        System.Console.WriteLine("GT: Bootloader WritehexFileToApplicationMemory failed: A flash erase failed.");
                        break;

                    case 3:
                        System.Console.WriteLine("GT: Bootloader WritehexFileToApplicationMemory failed: A flash write failed.");
                        break;

                    case 4:
                        System.Console.WriteLine("GT: Bootloader WritehexFileToApplicationMemory failed: A flash verify failed.");
                        break;

                }
                return 1;
            }

            // The start request is sent five times. Any single failure stops the loop with an
            // error.
            for (int i = 0; i < 5; i++)
            {
                retVal = Bootloader.StartApplicationFirmware();
                if (retVal != 0)
                {
                    System.Console.WriteLine("GT: Bootloader start request failed.");
                    return 1;
                }
            }

           
            CloseSerialPort();
            #endregion



            return 0;
        }

        public static void ClearSerialBuffers()
        {
            GT_Manager.GrassMaster_SerialPort.DiscardInBuffer();
            GT_Manager.GrassMaster_SerialPort.DiscardOutBuffer();
        }

        public static void WriteBytes(byte[] bytes)
        {
            GT_Manager.GrassMaster_SerialPort.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Opens the port on demand. If opening fails, the WriteLine below throws
        /// InvalidOperationException.
        /// </summary>
        public static void WriteLine(String line)
        {
            if (!GT_Manager.GrassMaster_SerialPort.IsOpen)
            {
                OpenSerialPort();
            }

            GT_Manager.GrassMaster_SerialPort.WriteLine(line);
        }

        /// <summary>
        /// Blocks until a newline arrives or ReadTimeout runs out. The timeout depends on which
        /// meter type was set.
        /// </summary>
        public static string ReadLine()
        {
            if (!GT_Manager.GrassMaster_SerialPort.IsOpen)
            {
                OpenSerialPort();
            }
            return GT_Manager.GrassMaster_SerialPort.ReadLine();
        }
        #region Serial Connection Methods
        /// <summary>
        /// Returns an integer based on the result of attempting to open a port:
        /// 0 : Success, or port already open
        /// 2 : Port name or port settings invalid
        /// 3 : Access to the port denied
        /// 4 : Port in an invalid state
        /// 5 : Any other error
        /// </summary>

        public static int OpenSerialPort()
        {
            try
            {
                GT_Manager.GrassMaster_SerialPort.Open(); //Open setup serial port
                Console.WriteLine("SerialManager: Serial port opened.");
            }
            catch (InvalidOperationException e)
            {
                // An already-open port is treated as success, so callers can call this without
                // checking first.
                Console.WriteLine("SerialManager: Serial port already opened : " + e.ToString());
                return 0;
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("SerialManager: serial com port name is invalid, or one of the properties of " +
                    "the serial port is invalid (parity bits, etc). This was detected during SerialManager.OpenSerialPort  :  " + e.ToString());
                return 2;
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("SerialManager: tried to OpenSerialPort, but access to the port is denied. Perhaps another program is using it? : " + e.ToString());
                return 3;
            }
            catch (System.IO.IOException e)
            {
                Console.WriteLine("SerialManager: tried to OpenSerialPort, but serial port is in an invalid state  :  " + e.ToString());
                return 4;
            }
            catch (Exception e)
            {
                Console.WriteLine("SerialManager: tried to OpenSerialPort, but serial port is in an invalid state  :  " + e.ToString());
                return 5;
            }
           
            //If succesful:
            return 0;
        }


        /// <summary>
        /// This method does not care about the port's status when Closing (and will handle it).
        /// </summary>
        public static void CloseSerialPort()
        {
            // Closing an already-closed port is harmless. Other errors are logged and swallowed.
            try
            {
                GT_Manager.GrassMaster_SerialPort.Close(); //Close the serial port
                Console.WriteLine("SerialManager: Serial port closed.");
            }
            catch (Exception e)
            {
                Console.WriteLine("SerialManager: Tried to CloseSerialPort, but exception occured : " + e.ToString());
            }
        }
        #endregion

    }
}
