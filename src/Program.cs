/*
 * Starts the application. It sends unhandled UI-thread exceptions to a prompt that can post an
 * error report, and allows only one instance at a time through a named mutex. It then shows the
 * splash screen and runs the main form. The report is sent only after a connection check succeeds,
 * and is posted as form fields to a URI from the settings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using System.Collections.Specialized;
using System.Net; 
using System.Reflection;
using System.Runtime.InteropServices;


namespace GrassTrack
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>

        [STAThread]
        static void Main()
        {
            #region Global Exception handling

            // Together with CatchException mode, UI-thread exceptions, including those the main
            // form's timer passes on, reach the report prompt below. The mode has to be set before
            // any window is created.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            #endregion

            #region Check if another instance of GrassTrack is running
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            //Get the GUID from assembly info
            GuidAttribute mutexIDattr = (GuidAttribute)thisAssembly.GetCustomAttributes(typeof(GuidAttribute), true)[0];
            // Indexing [0] relies on the assembly carrying a GuidAttribute.
            string mutexId = mutexIDattr.Value;

            // The Global\ prefix makes the name visible across sessions. The mutex stays held for
            // the whole run, because Application.Run is inside this using block.
            using (Mutex mutex = new Mutex(false, @"Global\" + mutexId))
            {
                // WaitOne(0) does not wait. False means another process already owns the mutex.
                if(!mutex.WaitOne(0, false))
                {
                    MessageBox.Show("GrassTrack is already running!");
                    return;
                }
                #endregion  

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);  

                #region Splash Screen Handling
                {
                    // Shown before the main form is built. The form's Shown handler closes it.
                    SplashForm.ShowSplashScreen();
                }
                #endregion

                GrassTrackForm mainFormClass = new GrassTrackForm();

                Application.Run(mainFormClass);
            }        
    
        }

        #region Error handling and reporting

        private static void ThrowDialog_NoInternet_TryAgain(object sender, ThreadExceptionEventArgs e)
        {
            // Yes runs the whole report prompt again from the start; No drops the report.
            DialogResult networkError = MessageBox.Show("No internet connection is available. Try again?", "Network Error", MessageBoxButtons.YesNo);

            if (networkError == DialogResult.No)
                return;
            else if (networkError == DialogResult.Yes)
            {
                Application_ThreadException(sender, e);
            }
        }

        // Handle default Application_ThreadException event
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {

            DialogResult result = MessageBox.Show("An error has occured. We are very sorry for the inconvenience. If an error report is sent, we will attempt to correct the problem "
                + "for future versions of GrassTrack. Would you like to send the error report?", "GrassTrack Error", MessageBoxButtons.YesNo);
            if (result == DialogResult.No)
            {
                return;
            }
            else if (result == DialogResult.Yes)
            {
                // The connection is checked first, so the report is only built when it can be
                // sent.
                if (InternetConnectionAvailable())
                {
                    //fetch the variables we need
                    Exception exception = e.Exception;
                    // Each field goes on its own line. The exception's Data entries are joined as
                    // "key = value" pairs, such as "a = 1, b = 2".
                    String exceptionData = "GrassTrackVersion: " + Properties.Settings.Default.GrassTrackVersion
                        + "\n.NETVersion: " + Environment.Version.ToString()
                        + "\nOSVersion: " + Environment.OSVersion.ToString()
                        + "\nProcessorCount: " + Environment.ProcessorCount.ToString()
                        + "\nMessage: " + exception.Message
                        + "\nSource: " + exception.Source
                        + "\nData: " + string.Join(", ", exception.Data.Keys.Cast<object>().Select(key => key + " = " + exception.Data[key]))
                        + "\nTargetSite: " + exception.TargetSite
                        + "\nInnerException: " + exception.InnerException
                        + "\nStackTrace: " + exception.StackTrace;




                    String uri = Properties.Settings.Default.ErrorReportUri;
                    String token = "YOUR_PUSHOVER_APP_TOKEN";
                    String user = "YOUR_PUSHOVER_USER_KEY";

                    // The report is sent as three form fields: token, user and message.
                    var parameters = new NameValueCollection()
                    {
                        { "token" , token },
                        { "user" , user },
                        { "message" , exceptionData }
                    };

                    using (var client = new WebClient())
                    {
                        // UploadValues posts the fields form-encoded and waits for the response.
                        // The client is disposed after the post.
                        client.UploadValues(uri, parameters);
                    }
                    Console.WriteLine("Error report sent.");
                    MessageBox.Show("Error report sent. Thank you for your consideration.", "GrassTrack");
                }
                else
                {
                    MessageBox.Show("Error report not sent. Internet connection unavailable.", "Error");
                }    
            }
        }

        //This checks if there is an internet connection
        public static bool InternetConnectionAvailable()
        {
            // Any failure to open ConnectionCheckUri counts as no connection. The stream is closed
            // at once, because only reaching the URI matters.
            try
            {
                using (WebClient client = new WebClient())
                using (client.OpenRead(Properties.Settings.Default.ConnectionCheckUri))
                    return true;
            }
            catch
            {
                return false;
            }
        }
 
     #endregion
    }
}
