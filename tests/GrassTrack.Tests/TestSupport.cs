using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GrassTrack.Tests
{
    [CollectionDefinition("GrassTrack")]
    public class GrassTrackCollection : ICollectionFixture<GrassTrackCollection.Ending>
    {
        /// <summary>
        /// Disposes the windows and runs their finalizers while the display is still there: Mono's
        /// double buffers fail when they are finalized at exit.
        /// </summary>
        public class Ending : IDisposable
        {
            public void Dispose()
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    form.Dispose();
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }

    /// <summary>
    /// The program's main window, built as Program.Main builds it, once for all tests.
    /// </summary>
    static class MainWindow
    {
        public static readonly GrassTrackForm Form = Start();

        /// <summary>
        /// As Program.Main: the splash, then the main window, shown.
        /// </summary>
        static GrassTrackForm Start()
        {
            // Program.Main reports an exception on the UI thread; here the test that meets it fails.
            Application.ThreadException += (sender, e) => { throw e.Exception; };
            SplashForm.ShowSplashScreen();
            GrassTrackForm form = new GrassTrackForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Field<T>(string name)
        {
            return (T)typeof(GrassTrackForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(Form);
        }

        public static void Call(string name, params object[] args)
        {
            typeof(GrassTrackForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
        }

        /// <summary>
        /// Runs the main window's tick until the condition holds.
        /// </summary>
        public static void TickUntil(Func<bool> condition, int seconds = 20, string what = "")
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out " + what + " with status " + Serial_Classes.SerialManager.GrassMasterStatusText + " on " + string.Join(",", System.IO.Ports.SerialPort.GetPortNames()));
                Call("timer_Tick", null, EventArgs.Empty);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// Closes every message box that opens while it is alive, pressing the first of the named
    /// buttons that it has, and keeps their texts.
    /// </summary>
    class MessageBoxCloser : IDisposable
    {
        public readonly StringBuilder Texts = new StringBuilder();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public MessageBoxCloser(params string[] answers)
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Type type = box.GetType();
                    Texts.AppendLine(box.Text + ": " + type.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    Button[] buttons = (Button[])type.GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    string[] choices = answers.Concat(new[] { "OK" }).ToArray();
                    buttons.Where(b => b != null && choices.Contains(b.Text.Replace("&", ""))).OrderBy(b => Array.IndexOf(choices, b.Text.Replace("&", ""))).First().PerformClick();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// The meter stand-in on /dev/ttyUSB8, over the same link as the start command.
    /// </summary>
    class Meter : IDisposable
    {
        public const string Port = "/dev/ttyUSB8";
        public static readonly string Top = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Meter).Assembly.Location), "../../../../.."));
        public readonly string FlashFile = Path.GetTempFileName();
        private readonly Process socat;
        private readonly StringBuilder log = new StringBuilder();

        public Meter(string dataFile)
        {
            string stub = Path.Combine(Top, "stubs/GrassMasterStub/bin/Debug/net48/GrassMasterStub.exe");
            ProcessStartInfo start = new ProcessStartInfo("socat", "pty,link=" + Port + ",raw,echo=0 \"EXEC:mono " + stub + " " + Path.Combine(Top, "stubs/data", dataFile) + " " + FlashFile + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            start.EnvironmentVariables.Remove("LD_PRELOAD");
            socat = Process.Start(start);
            socat.ErrorDataReceived += (sender, e) => { lock (log) { log.AppendLine(e.Data); } };
            socat.BeginErrorReadLine();
            Stopwatch watch = Stopwatch.StartNew();
            while (!Log.Contains("ready") && watch.Elapsed.TotalSeconds < 20)
            {
                Thread.Sleep(50);
            }
        }

        public string Log
        {
            get { lock (log) { return log.ToString(); } }
        }

        public void Dispose()
        {
            // TERM, so that socat removes its link.
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
            File.Delete(FlashFile);
        }
    }
}
