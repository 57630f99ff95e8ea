/*
 * Sends the grid rows returned by DataGridManager.DataRowsToUpload to the device through
 * SerialManager on a background worker, while a 50 ms timer shows progress on the UI thread. The
 * constructor counts the rows and starts the timer. The first tick launches the worker, and later
 * ticks read rowsUploaded and abortUpload, which the worker writes. Closing, whether by the button
 * or otherwise, cancels the worker, stops the upload and re-enables PFORM, so PFORM must be set
 * before the window closes.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;

using GrassTrack.Serial_Classes;

namespace GrassTrack.Forms
{
    public partial class UploadWindow : Form
    {
        private int rowsToUpload;
        public Form PFORM;
        private int rowsUploaded;
        private bool abortUpload;
        private bool uploadStarted;
        
        public UploadWindow()
        {
            InitializeComponent();
            // Only counted here: DoWork takes the rows from DataRowsToUpload.
            rowsToUpload = DataGridManager.UploadDataGridEntriesCount();
            timer.Start();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            backgroundWorker1.CancelAsync();
            SerialManager.StopUpload();
            PFORM.Enabled = true;
            this.Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            t_uploadMessage.SelectionLength = 0;
            t_status.SelectionLength = 0;
            // The flag keeps RunWorkerAsync to a single call, since calling it while the worker is
            // busy throws.
            if (!uploadStarted)
            {
                uploadStarted = true;
                backgroundWorker1.RunWorkerAsync();
            }
            // Percentage of rows sent, for example 3 of 12 gives 0.25, which becomes 25.
            statusBar.Value = (int) (((float) rowsUploaded/rowsToUpload)*100);
            t_status.Text = rowsUploaded + "/" + rowsToUpload;
            if (rowsUploaded == rowsToUpload)
            {
                t_uploadMessage.Text = "Upload Complete";
                b_cancel.Text = "Close";
            }
            // Set by the worker after an upload error, so the next tick closes the window and
            // OnFormClosing does the cleanup.
            if (abortUpload)
            {
                this.Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            backgroundWorker1.CancelAsync();
            SerialManager.StopUpload();
            PFORM.Enabled = true;
        }

        private void UploadWindow_Load(object sender, EventArgs e)
        {

        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
            }
            else {
                SerialManager.StartUpload();
                Console.WriteLine("GT: UPLOAD STARTED");
                foreach(DataGridViewRow row in DataGridManager.DataRowsToUpload()){
                    
                    // Returning here skips StopUpload below, because the cancel and close paths
                    // already call it.
                    if (backgroundWorker1.CancellationPending)
                    {
                        return;
                    }
                    SerialManager.UploadRowToGrassMaster(row);
                    // Breaking instead of returning still reaches StopUpload at the end.
                    if(SerialManager.uploadError)
                    {
                        backgroundWorker1.CancelAsync();
                        abortUpload = true;
                        break;                        
                    }
                    rowsUploaded += 1;
                    System.Threading.Thread.Sleep(50);
                }
                SerialManager.StopUpload();
                Console.WriteLine("GT: UPLOAD COMPLETE");
            }
        }

        private void t_uploadMessage_MouseHover(object sender, EventArgs e)
        {
            t_uploadMessage.Cursor = Cursors.Arrow;
        }

        private void t_status_MouseHover(object sender, EventArgs e)
        {
            t_status.Cursor = Cursors.Arrow;
        }

    }
}
