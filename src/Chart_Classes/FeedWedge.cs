using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using GrassTrack.Properties;


namespace GrassTrack.Chart_Classes
{
    /// <summary>
    /// A static class that defines various properties and functions required for the feedwedge feature. The Feedwedge is shown as a series named "FeedWedgeLine" on the MainForm.Chart.
    /// <para>The two DataPoints "PreGrazeCover" and "PostGrazeCover" hold the start and end of the Feedwedge line</para>
    /// </summary>
    public static class FeedWedge
    {
        public static DataPoint PreGrazeCover;
        public static DataPoint PostGrazeCover;
        /// <summary>
        /// Both values are left at zero until SetFeedWedge runs, which puts the line flat at y = 0
        /// and makes every surplus equal to the raw Y value.
        /// </summary>
        private static float Gradient;
        private static float Y_Intercept;
        public static Color LineColor = Color.Blue;
        public static int BorderWidth = 2;

        /// <summary>
        /// Returns true if the Feedwedge series is enabled (and visible) on the current MainForm.Chart
        /// </summary>
        /// <returns></returns>
        public static bool IsVisible()
        {
            // Throws if the chart has no series named "FeedWedgeLine".
            return GT_Manager.Chart.Series["FeedWedgeLine"].Enabled;
        }
        /// <summary>
        /// Sets the location of the Feedwedge's line on the current MainForm.Chart
        /// </summary>
        /// <param name="PregrazeCover">The y-value that will be at the start of the line</param>
        /// <param name="PostgrazeCover">The y-value that will be at the end of the line</param>
        /// <param name="StartPoint">The x-value that will be the start of the line</param>
        /// <param name="EndPoint">The x-value that will be the end of the line</param>
        public static void SetFeedWedge(float PregrazeCover, float PostgrazeCover, float StartPoint, float EndPoint)
        {
            FeedWedge.PreGrazeCover = new DataPoint(StartPoint, PregrazeCover);
            FeedWedge.PostGrazeCover = new DataPoint(EndPoint, PostgrazeCover);
            // If EndPoint equals StartPoint the float division gives infinity or NaN instead of
            // throwing, and every later surplus is then non-finite. Example: 2500 to 1500 over x 0
            // to 10 gives a gradient of -100.
            FeedWedge.Gradient = (PostgrazeCover - PregrazeCover) / (EndPoint - StartPoint);
            // The intercept is the line's value at x = 0, so the line passes through the start
            // cover at StartPoint.
            FeedWedge.Y_Intercept = PregrazeCover - (FeedWedge.Gradient * StartPoint);
        }
        /// <summary>
        /// Calculates and returns the Feedwedge's corresponding y-value at a given x-value
        /// </summary>
        /// <param name="X">The y-value that corresponds to this parameter will be returned from the function</param>
        /// <returns>Returns the calculated Feedwedge y-value at the given x-value</returns>
        public static float Y_Value_at_X(float X)
        {
            // Example: with a gradient of -100 and an intercept of 2500, X = 4 gives 2100.
            return (Gradient * X) + Y_Intercept;
        }
        /// <summary>
        /// Calculates the distance (or "surplus" amount) from the specified DataPoint to the Feedwedge
        /// </summary>
        /// <param name="DataPoint">The DataPoint (normally from the "Grass_DMT" series of a MainForm.Chart) to calculate the distance to.</param>
        /// <returns>Returns the distance from the given DataPoint to the Feedwedge</returns>
        public static float GetDistanceToDataPoint(DataPoint DataPoint)
        {
            // A positive result means the point sits above the wedge line. Only the first Y value
            // is used, and it is narrowed from double to float.
            return (float)DataPoint.YValues[0] - FeedWedge.Y_Value_at_X((float)DataPoint.XValue);
        }
    }
}
