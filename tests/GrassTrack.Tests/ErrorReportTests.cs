/*
 * Calls Program's private Application_ThreadException through reflection with a real thrown
 * exception, points the report and connection-check settings at a local address, and answers its
 * message box with Yes or No. One test starts ReportStub under mono on that address and looks in
 * its log for the version, message and stack trace of the report; the other test runs with nothing
 * listening.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using GrassTrack.Properties;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class ErrorReportTests
    {
        const string Service = "http://127.0.0.1:8766/";

        static string Report(string answer)
        {
            // The report goes to the messages path, and the connection check goes to the bare
            // service address.
            Settings.Default["ErrorReportUri"] = Service + "1/messages.json";
            Settings.Default["ConnectionCheckUri"] = Service;
            Exception exception;
            try
            {
                // The exception is thrown and caught so it carries a stack trace that names
                // Report, which the log assertion looks for.
                throw new InvalidOperationException("A test fault");
            }
            catch (Exception e)
            {
                exception = e;
            }
            using (MessageBoxCloser closer = new MessageBoxCloser(answer))
            {
                typeof(Program).GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, new ThreadExceptionEventArgs(exception) });
                return closer.Texts.ToString();
            }
        }

        [Fact]
        public void YesSendsTheReportToTheService()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(Meter.Top, "stubs/ReportStub/bin/Debug/net48/ReportStub.exe") + " " + Service);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process service = Process.Start(start))
            {
                // Reading the first line blocks until the service is listening, so the report is
                // sent only after that.
                Assert.StartsWith("ReportStub: listening", service.StandardOutput.ReadLine());
                string messages = Report("Yes");
                // ReportStub loops forever and ReadToEnd returns only at the end of the stream, so
                // the process is killed before the rest of its output is read.
                service.Kill();
                string log = service.StandardOutput.ReadToEnd();

                Assert.Contains("Error report sent.", messages);
                Assert.Contains("GrassTrackVersion: 1.0.15", log);
                Assert.Contains("Message: A test fault", log);
                Assert.Contains("StackTrace:   at GrassTrack.Tests.ErrorReportTests.Report", log);
            }
        }

        [Fact]
        public void WithNoServiceTheReportIsNotSentAndNoSendsNothing()
        {
            Assert.Contains("Error report not sent. Internet connection unavailable.", Report("Yes"));
            // With No, no text containing "Error report" appears at all.
            Assert.DoesNotContain("Error report", Report("No"));
        }
    }
}
