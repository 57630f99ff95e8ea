using System.Windows.Forms;

namespace GrassTrack.Chart_Classes
{
    /// <summary>
    /// A class which extends the System.Windows.Forms.ToolTip class and allows it be used on a Chart
    /// </summary>
    class ChartToolTip : ToolTip
    {
        /// <summary>
        /// Instantiates a new ChartToolTip
        /// </summary>
        public ChartToolTip()
        {
            // OwnerDraw makes the tooltip raise its Draw event, so the owner must handle drawing
            // for the tip to show its text.
            OwnerDraw = true;
        }

        /// <summary>
        /// Nothing shown here calls this method, so these short delays apply only if it is invoked
        /// elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutomaticDelay = 10;
            this.AutoPopDelay = 10;
            this.InitialDelay = 10;
            this.ReshowDelay = 1;
            this.UseAnimation = false;
            this.UseFading = false;
        }
    }
}
