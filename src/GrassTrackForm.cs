using System.Windows.Forms;

namespace GrassTrack
{
    partial class GrassTrackForm : Form
    {
        #region Bootloader Download Variables and Methods

        /// <summary>
        /// Static, so the value is shared by every instance of the form for the whole process.
        /// </summary>
        static bool resetCalled = false;

        static bool downloadStarted = false;
        static bool downloadComplete = false;
        static int downloadProgress = 0;
        static string downloadStatus = "Ready";

        #endregion
    }
}
