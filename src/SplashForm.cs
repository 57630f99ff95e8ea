namespace GrassTrack
{
    using System.Threading;
    using System.Windows.Forms;
    using Forms;

    class SplashForm
    {
        delegate void CloseDelegate();
        private static LoadingScreen loadingScreen;

        public static void ShowSplashScreen()
        {
            // Make sure it is only launched once.
            if (loadingScreen != null)
                return;
            // The splash gets its own STA background thread and message loop, so it never keeps
            // the process alive.
            Thread thread = new Thread(new ThreadStart(SplashForm.ShowForm));
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Mono's GDI+ text calls are not safe from two threads at once, so the main window is
            // only built once the splash window exists.
            while (loadingScreen == null || !loadingScreen.IsHandleCreated)
                Thread.Sleep(10);
        }

        private static void ShowForm()
        {
            loadingScreen = new LoadingScreen();
            Application.Run(loadingScreen);
        }

        public static void CloseForm()
        {
            // Close is run through Invoke on the thread that created the form.
            loadingScreen.Invoke(new CloseDelegate(SplashForm.CloseFormInternal));
        }

        private static void CloseFormInternal()
        {
            loadingScreen.Close();
        }
    }
}
