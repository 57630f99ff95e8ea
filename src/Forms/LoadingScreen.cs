using System.Windows.Forms;

namespace GrassTrack.Forms
{
    /// <summary>
    /// The splash shown by SplashForm while the main window starts.
    /// </summary>
    public partial class LoadingScreen : Form
    {
        public LoadingScreen()
        {
            InitializeComponent();
        }
    }
}
