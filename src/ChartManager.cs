/*
 * Builds and refreshes the bar chart of paddock grass readings held in GT_Manager.Chart.
 * DrawFarmwalk turns a farm walk's paddocks into data points and picks each Y value from the meter
 * type and unit settings. It then filters the points by date, paddock number, hidden list and
 * grass type, orders them, and adds them to the "ChartData" series. Next it redraws the feed
 * wedge, colours the bars and resets zoom and both axes. Feed wedge and highlight settings are
 * only stored by their setters and take effect on the next draw. Initialize must run first,
 * because it adds the "FeedWedgeLine" and "debug" series and creates the font that
 * ResetZoomModeLabels replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GrassTrack.Chart_Classes;
using GrassTrack.Paddock_Classes;
using System.Drawing;
using GrassTrack;

namespace GrassTrack
{

    /// <summary>
    /// All state is static, so every caller shares one chart setup, one hidden list and one set of
    /// feed wedge settings.
    /// </summary>
    static class ChartManager
    {
        #region Constants

        /// <summary>
        /// Alpha applied to defaultColor; it is read once, when defaultColor is initialised with
        /// the other static fields.
        /// </summary>
        public static int chartBarAlpha = 200; //0 - transparent, 255 - solid
        public static Color defaultColor = Color.FromArgb(chartBarAlpha, 53, 218, 0);
        public static Color highlightColour = Color.Blue;
        #endregion
        #region Fields
        /// <summary>
        /// Paddocks left out of every later DrawFarmwalk until ResetHiddenPaddocks empties the
        /// list. Membership is tested with List.Contains, and adding the same paddock twice is
        /// allowed.
        /// </summary>
        private static List<Paddock_Base> hiddenPaddocks = new List<Paddock_Base>();
        /// <summary>
        /// These four flags and values are only written by SetFeedWedge and
        /// HighlightPaddocksBelowFeedWedgeLine, and are read during drawing and colouring.
        /// </summary>
        private static bool feedWedge_drawn = false;
        private static int feedWedge_preGC = 0;
        private static int feedWedge_postGC = 0;
        private static bool feedWedge_pointsBelowTarget_highlighted = false;
        /// <summary>
        /// Indexed directly by the integer value of a grass type, with eleven slots for 0 to 10. A
        /// value outside that range throws IndexOutOfRangeException in SetChartGrasstypeColor or
        /// DetermineDatapointColor.
        /// </summary>
        private static Color[] GrassTypeColors = new [] { /*0*/Color.FromArgb(0,255,0), /*1*/Color.FromArgb(0,255,0), /*2*/Color.FromArgb(0,255,0),
        /*3*/Color.FromArgb(0,255,0), /*4*/Color.FromArgb(0,255,0), /*5*/Color.FromArgb(0,255,0), /*6*/Color.FromArgb(0,255,0), /*7*/Color.FromArgb(0,255,0),
        /*8*/Color.FromArgb(0,255,0), /*9*/Color.FromArgb(0,255,0), /*10*/Color.FromArgb(0,255,0)};

        /// <summary>
        /// Divisor of the chart width in ZoomThreshold, not a bar count itself.
        /// </summary>
        private static int threshold = 10;

        /// <summary>
        /// Replaced and the old instance disposed on every ResetZoomModeLabels call.
        /// </summary>
        private static Font chartDrawFont;

        private static Brush chartDrawBrush;
        #endregion
        #region Properties
        public static int ChartBarAlpha
        {
            get
            {
                return chartBarAlpha;
            }
            set
            {
                chartBarAlpha = value;
            }
        }

        /// <summary>
        /// Truncates the view minimum to an int and clamps it to the range 0 to the point count.
        /// For example, a ViewMinimum of 3.7 gives 3, and a ViewMinimum of 25 with 20 points gives
        /// 20.
        /// </summary>
        public static int ScaleViewStart()
        {
            int start = (int)GT_Manager.Chart.ChartAreas["ChartArea1"].AxisX.ScaleView.ViewMinimum;
            if (start > GT_Manager.Chart.Series["ChartData"].Points.Count())
            {
                start = GT_Manager.Chart.Series["ChartData"].Points.Count();
            }
            if (start < 0)
            {
                start = 0;
            }
            return start;
        }
        /// <summary>
        /// Clamped in the same way, so the result can equal the point count; ResetZoomModeLabels
        /// therefore uses it as an exclusive loop bound.
        /// </summary>
        public static int ScaleViewEnd()
        {
            int end = (int)GT_Manager.Chart.ChartAreas["ChartArea1"].AxisX.ScaleView.ViewMaximum;
            if (end > GT_Manager.Chart.Series["ChartData"].Points.Count())
            {
                end = GT_Manager.Chart.Series["ChartData"].Points.Count();
            }
            if (end < 0)
            {
                end = 0;
            }
            return end;
        }
        /// <summary>
        /// Never less than 1, so the font size division in ResetZoomModeLabels cannot divide by
        /// zero. For example, start 5 and end 5 give 1.
        /// </summary>
        public static int ScaleViewWidth()
        {
            int width = ScaleViewEnd() - ScaleViewStart();
            if (width < 1)
            {
                width = 1;
            }
            return width;
        }
        /// <summary>
        /// The getter returns a bar count: the chart width divided by threshold. A chart 800 px
        /// wide with a threshold of 10 gives 80, so labels are drawn while fewer than 80 bars are
        /// in view. The setter changes the divisor, not the returned count.
        /// </summary>
        public static int ZoomThreshold
        {
            get
            {
                int w = GT_Manager.Chart.Width;
                return (w / threshold);
            }
            set
            {
                threshold = value;
            }
        }
        #endregion
        #region Methods
        public static void Initialize()
        {


            GT_Manager.Chart.Series["ChartData"].ChartType = SeriesChartType.Column;
            GT_Manager.Chart.Series["ChartData"].Color = defaultColor;
            // A PointWidth of 1 makes each column fill its whole unit of X, so neighbouring bars
            // touch.
            GT_Manager.Chart.Series["ChartData"]["PointWidth"] = "1";
            GT_Manager.Chart.Series["ChartData"].BorderWidth = 1;
            GT_Manager.Chart.Series["ChartData"].BorderDashStyle = ChartDashStyle.Solid;

            // Starts disabled; DrawFarmwalk enables it only when the feed wedge is set to be
            // drawn.
            GT_Manager.Chart.Series.Add("FeedWedgeLine");
            GT_Manager.Chart.Series["FeedWedgeLine"].ChartType = SeriesChartType.Line;
            GT_Manager.Chart.Series["FeedWedgeLine"].Color = FeedWedge.LineColor;
            GT_Manager.Chart.Series["FeedWedgeLine"].BorderWidth = FeedWedge.BorderWidth;
            GT_Manager.Chart.Series["FeedWedgeLine"].BorderDashStyle = ChartDashStyle.Dash;
            GT_Manager.Chart.Series["FeedWedgeLine"].Enabled = false;

            GT_Manager.Chart.Series.Add("debug");
            GT_Manager.Chart.Series["debug"].ChartType = SeriesChartType.Line;
            GT_Manager.Chart.Series["debug"].Color = Color.Salmon;
            GT_Manager.Chart.Series["debug"].BorderWidth = 2;
            GT_Manager.Chart.Series["debug"].BorderDashStyle = ChartDashStyle.Dash;
            GT_Manager.Chart.Series["debug"].Enabled = false;

            // The font is disposed and replaced later by ResetZoomModeLabels. The brush is the
            // shared system black brush, which this class never disposes.
            chartDrawFont = new Font(SystemFonts.CaptionFont.FontFamily, 9);
            chartDrawBrush = Brushes.Black;

            Console.WriteLine ("*\tChart Manager Initialized");
        }

        /// <summary>
        /// The enum is cast to its integer value to pick the slot.
        /// </summary>
        public static void SetChartGrasstypeColor(GrassType grasstype, Color color)
        {
            GrassTypeColors[(int)grasstype] = color;
        }

        public static void AddPaddockToHiddenList(Paddock_Base paddock)
        {
            hiddenPaddocks.Add(paddock);
        }

        public static void ResetHiddenPaddocks()
        {
            hiddenPaddocks.Clear();
        }

        /// <summary>
        /// Only the bar series is emptied; DrawFarmwalk clears the feed wedge series separately.
        /// </summary>
        private static void ClearChart()
        {
            GT_Manager.Chart.Series["ChartData"].Points.Clear();
        }

        /// <summary>
        /// A null farm walk returns before anything is cleared, so the previous chart stays. A walk
        /// with only empty entries clears the bars and returns without resetting the feed wedge,
        /// colours, zoom or axes. The date and paddock number ranges are both inclusive, and entry
        /// dates are compared by their date part only.
        /// </summary>
        public static void DrawFarmwalk(FarmWalk farmWalk, DateTime startDate, DateTime endDate, int minPaddockNumber, int maxPaddockNumber, List<GrassType> grassTypesToDraw)
        {
            if (farmWalk == null)
            {
                return;
            }
            ClearChart();
            if (farmWalk.HasOnlyEmptyPaddockEntries)
            {
                return; //don't render since only grazed paddocks
            }
            //calculate yValue
            List<DataPointGT> pointList = new List< DataPointGT >(farmWalk.PaddocksAsDatapoints());
            // PRO paddocks store both per-area and total values in each unit, chosen by ChartType.
            // GrassMaster ONE and TWO paddocks only have DMT in kg/ha, which is converted for
            // lb/ac, and ChartType is ignored for them. Each cast assumes every paddock matches
            // the configured meter type; a mismatch throws InvalidCastException. If no branch
            // matches, the Y value stays as PaddocksAsDatapoints created it.
            for (int i = 0; i < pointList.Count(); i++)
            {
                //kg per ha
                if (GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO)
                {
                    //infer kg per ha..
                    if (GrassTrack.Properties.Settings.Default.Units == UnitsType.kg_ha)
                    {
                        if (GrassTrack.Properties.Settings.Default.ChartType == ChartType.MassPerArea)
                        {
                            pointList[i].YValues[0] = ((Paddock_GM_PRO)pointList[i].PaddockData).averageGrass_kg_per_ha;
                        }
                        if (GrassTrack.Properties.Settings.Default.ChartType == ChartType.Mass)
                        {
                            pointList[i].YValues[0] = ((Paddock_GM_PRO)pointList[i].PaddockData).averageGrass_kg;
                        }
                    }
                    if (GrassTrack.Properties.Settings.Default.Units == UnitsType.lb_ac)
                    {
                        if (GrassTrack.Properties.Settings.Default.ChartType == ChartType.MassPerArea)
                        {
                            pointList[i].YValues[0] = ((Paddock_GM_PRO)pointList[i].PaddockData).averageGrass_lb_per_ac;
                        }
                        if (GrassTrack.Properties.Settings.Default.ChartType == ChartType.Mass)
                        {
                            pointList[i].YValues[0] = ((Paddock_GM_PRO)pointList[i].PaddockData).averageGrass_lb;
                        }
                    }
                }

                if (GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO)
                {
                    if (GrassTrack.Properties.Settings.Default.Units == UnitsType.kg_ha)
                    {
                        pointList[i].YValues[0] = ((Paddock_GM_2)pointList[i].PaddockData).DMT;
                    }
                    if (GrassTrack.Properties.Settings.Default.Units == UnitsType.lb_ac)
                    {
                        pointList[i].YValues[0] = GT_Manager.Convert_kgperha_To_lbperac(((Paddock_GM_2)pointList[i].PaddockData).DMT);
                    }
                }

                if (GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE)
                {
                    if (GrassTrack.Properties.Settings.Default.Units == UnitsType.kg_ha)
                    {
                        pointList[i].YValues[0] = ((Paddock_GM_1)pointList[i].PaddockData).DMT;
                    }
                    if (GrassTrack.Properties.Settings.Default.Units == UnitsType.lb_ac)
                    {
                        pointList[i].YValues[0] = GT_Manager.Convert_kgperha_To_lbperac(((Paddock_GM_1)pointList[i].PaddockData).DMT);
                    }
                }
            }

            //filter datapoints based on user defined parameters
            List<DataPointGT> pointsToRemove = new List< DataPointGT >();
           
           // The date, number and hidden checks form one else-if chain, but the grass type check
           // is separate. A point can therefore be queued twice, and the second Remove finds
           // nothing and returns false. Points are queued first and removed afterwards because
           // removing from pointList inside this foreach would break the enumeration.
           foreach (DataPointGT dp in pointList)
            {
                //Check dates
                if (dp.PaddockData.EntryDateTime.Date < startDate || dp.PaddockData.EntryDateTime.Date > endDate)
                {
                    pointsToRemove.Add(dp);
                }

                //check paddock numbers
                else if (dp.PaddockData.PaddockNumber < minPaddockNumber || dp.PaddockData.PaddockNumber > maxPaddockNumber)
                {
                    pointsToRemove.Add(dp);
                }
                else if (hiddenPaddocks.Contains(dp.PaddockData))
                {
                    pointsToRemove.Add(dp);
                }

                //Check GrassTypes
                if (dp.PaddockData is Paddock_GM_PRO)
                {
                    Paddock_GM_PRO pro = (Paddock_GM_PRO)dp.PaddockData;
                    if (!grassTypesToDraw.Contains((GrassType)pro.grassType))
                    {
                        pointsToRemove.Add(dp);
                    }
                }
            }
            foreach (DataPointGT removeMe in pointsToRemove)
            {
                pointList.Remove(removeMe);
            }
            //should the chart be ordered?
            if (GrassTrack.Properties.Settings.Default.ChartOrderingType == GrassTrack.ChartOrderingType.GrassValue)
            {
                // The sort is ascending and stable, so reversing it gives the largest value first,
                // with equal values in reverse input order. For example, values 300, 900 and 600
                // end up as 900, 600 and 300.
                pointList = pointList.OrderBy(o => o.YValues[0]).ToList();
                //largest to smallest...
                pointList.Reverse();

                //draw the filtered points
                for (int i = 0; i < pointList.Count(); i++)
                {
                    // X is assigned before the zero check. Zero values sort to the end of the
                    // descending list, so skipping them leaves the added bars at contiguous X
                    // values starting from 0.5.
                    pointList[i].XValue = (i + 0.5); //adding half-point to prevent clipping of first bar: cpu hog but required otherwise points might not show
                    //don't add 0 point data
                    if (pointList[i].YValues[0] != 0)
                    {
                        GT_Manager.Chart.Series["ChartData"].Points.Add(pointList[i]);
                    }
                }
            }

            //if it shouldnt be ordered, draw by paddock number
            else if (GrassTrack.Properties.Settings.Default.ChartOrderingType == GrassTrack.ChartOrderingType.PaddockNumber)
            {
                // XValue comes from the count of bars already added, so a skipped zero-value point
                // leaves no empty slot and the last bar stays within the X axis.
                for (int i = 0; i < pointList.Count(); i++)
                {
                    //don't add 0 point data
                    if (pointList[i].YValues[0] != 0)
                    {
                        // For example, values 500, 0 and 700 get X values 0.5 and 1.5 for the two
                        // bars that are added.
                        pointList[i].XValue = (GT_Manager.Chart.Series["ChartData"].Points.Count + 0.5); //adding half-point to prevent clipping of first bar: cpu hog but required otherwise points might not show
                        GT_Manager.Chart.Series["ChartData"].Points.Add(pointList[i]);
                    }
                }
            }

            #region Feed Wedge + Colours
            //DRAW FEEDWEDGE
            if (feedWedge_drawn)
            {
                // The line is rebuilt from scratch on every draw, so earlier wedge points never
                // pile up.
                GT_Manager.Chart.Series["FeedWedgeLine"].Points.Clear();

                GT_Manager.Chart.Series["debug"].Points.Clear();

                // Must run after the bars are added, because the wedge spans X from 0 to the bar
                // count and so covers every bar.
                FeedWedge.SetFeedWedge(feedWedge_preGC, feedWedge_postGC, 0, GT_Manager.Chart.Series["ChartData"].Points.Count);

                //LINE 1
                GT_Manager.Chart.Series["FeedWedgeLine"].Points.Add(FeedWedge.PreGrazeCover);
                //LINE 2
                GT_Manager.Chart.Series["FeedWedgeLine"].Points.Add(FeedWedge.PostGrazeCover);
                GT_Manager.Chart.Series["FeedWedgeLine"].Enabled = true;

            }
            else
            {
                GT_Manager.Chart.Series["FeedWedgeLine"].Points.Clear();
                GT_Manager.Chart.Series["FeedWedgeLine"].Enabled = false;
            }

            //GRASS TYPE COLOURS
            foreach (DataPointGT datapoint in GT_Manager.Chart.Series["ChartData"].Points)
            {
                DetermineDatapointColor(datapoint);
            }

            #endregion

            // Zoom is reset before height because ResetChartHeight reads ScaleViewStart, which
            // depends on the current view.
            ResetChartZoom();
            ResetChartWidth();
            ResetChartHeight();

            ResetChartZoom();
            ResetChartWidth();
            ResetChartHeight();
        }

        /// <summary>
        /// Non-PRO paddocks get defaultColor; PRO paddocks take their grass type's colour. Hatching
        /// is cleared on every call, so a bar that is no longer below the wedge loses its hatch. A
        /// hatch is added only when the wedge is drawn, highlighting is on and the distance to the
        /// wedge is negative.
        /// </summary>
        public static void DetermineDatapointColor(DataPointGT dp)
        {
            if (!(dp.PaddockData is Paddock_GM_PRO))
            {
                dp.Color = defaultColor;
            }
            else
            {
                dp.Color = GrassTypeColors[((Paddock_GM_PRO)(dp.PaddockData)).grassType];
            }
            dp.BackHatchStyle = ChartHatchStyle.None;
            if (feedWedge_drawn)
            {
                if (feedWedge_pointsBelowTarget_highlighted)
                {
                    float distFromFeedWedge = FeedWedge.GetDistanceToDataPoint(dp);
                    if (distFromFeedWedge < 0)
                    {
                        dp.BackHatchStyle = ChartHatchStyle.Percent40;
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the values; nothing is redrawn until the next DrawFarmwalk.
        /// </summary>
        public static void SetFeedWedge(int preGC, int postGC, bool drawFeedWedge)
        {
            feedWedge_preGC = preGC;
            feedWedge_postGC = postGC;
            feedWedge_drawn = drawFeedWedge;
        }

        /// <summary>
        /// Sums signed distances, so bars on opposite sides of the wedge line offset each other. An
        /// empty chart gives 0.
        /// </summary>
        public static float GetSurplusTotal()
        {
            float surplusTotal = 0;

            foreach (DataPointGT dp in GT_Manager.Chart.Series["ChartData"].Points)
            {
                surplusTotal += FeedWedge.GetDistanceToDataPoint(dp);
            }
            return surplusTotal;
        }

        /// <summary>
        /// Takes effect on the next colour pass, which DrawFarmwalk runs for every bar.
        /// </summary>
        public static void HighlightPaddocksBelowFeedWedgeLine(bool highlight)
        {
            feedWedge_pointsBelowTarget_highlighted = highlight;
        }

        /// <summary>
        /// Zooming from 0 to the point count brings every bar into view.
        /// </summary>
        public static void ResetChartZoom()
        {
            GT_Manager.Chart.ChartAreas["ChartArea1"].AxisX.ScaleView.Zoom(0, GT_Manager.Chart.Series["ChartData"].Points.Count);
        }

        /// <summary>
        /// An axis from 0 to the count matches the X values i + 0.5, so each bar sits centred in
        /// its own unit.
        /// </summary>
        private static void ResetChartWidth()
        {
            GT_Manager.Chart.ChartAreas["ChartArea1"].AxisX.Minimum = 0;
            GT_Manager.Chart.ChartAreas["ChartArea1"].AxisX.Maximum = GT_Manager.Chart.Series["ChartData"].Points.Count;
        }


        /// <summary>
        /// Does nothing when there are no bars, so the previous Y view stays.
        /// </summary>
        public static void ResetChartHeight()
        {
            //set Y axis maximum
            if (GT_Manager.Chart.Series["ChartData"].Points.Count > 0)
            {
                // In value order the bars are sorted descending, so the first bar in view is the
                // tallest visible. The pre-graze wedge point is used instead when the wedge is
                // visible and taller than the first bar overall, so the wedge line stays on
                // screen.
                if (GrassTrack.Properties.Settings.Default.ChartOrderingType == GrassTrack.ChartOrderingType.GrassValue)
                {
                    if (FeedWedge.IsVisible() && FeedWedge.PreGrazeCover.YValues[0] > GT_Manager.Chart.Series["ChartData"].Points[0].YValues[0])
                    {
                        GT_Manager.Chart.ChartAreas["ChartArea1"].AxisY.ScaleView.Size = FeedWedge.PreGrazeCover.YValues[0];
                    }
                    else
                    {
                        GT_Manager.Chart.ChartAreas["ChartArea1"].AxisY.ScaleView.Size = GT_Manager.Chart.Series["ChartData"].Points[ScaleViewStart()].YValues[0];

                    }
                }

                // Uses the largest bar across all points, not just the visible ones, plus 5
                // percent headroom. For example, a largest value of 2400 gives a view size of
                // 2520.
                if (GrassTrack.Properties.Settings.Default.ChartOrderingType == GrassTrack.ChartOrderingType.PaddockNumber)
                {
                    //the axis scrollbar isnt smart enough so we have to do it ourselves
                    double largestValue = 0;
                    foreach (DataPointGT dp in GT_Manager.Chart.Series["ChartData"].Points)
                    {
                        if (dp.YValues[0] > largestValue)
                        {
                            largestValue = dp.YValues[0];
                        }
                    }
                    double extra = largestValue * 0.05;
                    GT_Manager.Chart.ChartAreas["ChartArea1"].AxisY.ScaleView.Size = largestValue + extra;

                }

                GT_Manager.Chart.ChartAreas["ChartArea1"].AxisY.ScrollBar.Enabled = false;                
            }
        }

        public static void ResetZoomModeLabels(Graphics chartGraphics)
        {
            if (GT_Manager.Chart.Series[0].Points.Count == 0)
                return;

            //cap the font size at maxSize
            float maxSize = 15;
            // Font size shrinks as more bars are in view. For example, a chart 1000 px wide
            // showing 20 bars gives 0.4 * 1000 / 20 = 20, which the next check caps at 15.
            // The font it replaces is disposed, so a repaint leaves no font behind.
            Font previousFont = chartDrawFont;
            chartDrawFont = new Font(previousFont.FontFamily, (0.4f * GT_Manager.Chart.Width) / ScaleViewWidth());
            previousFont.Dispose();

            if (chartDrawFont.Size >= maxSize)
            {
                previousFont = chartDrawFont;
                chartDrawFont = new Font(previousFont.FontFamily, maxSize);
                previousFont.Dispose();
            }

            if (GT_Manager.Chart.Series["ChartData"].Points.Count == 0)
            {
                chartGraphics.DrawString("No data to display.", chartDrawFont, chartDrawBrush, GT_Manager.Chart.Width / 2 - 60, GT_Manager.Chart.Height / 2 - 15);
                return;
            }

            // Labels are only drawn when zoomed in past ZoomThreshold, so they are not crowded
            // together.
            if (ScaleViewWidth() < ZoomThreshold)
            {
                //get start and end using ScaleView 
                chartGraphics.RotateTransform(-90);
                // After the -90 degree rotation a drawing point (x, y) lands on screen at (y, -x).
                // yPos therefore runs along the bars, while the negative xPos places the text at
                // five sixths of the chart height, reading upward. For example, a height of 600
                // gives xPos -500, which puts the text at screen y 500.
                for (int i = ScaleViewStart(); i < ScaleViewEnd(); i++)
                {
                    DataPointGT dp = (DataPointGT)GT_Manager.Chart.Series["ChartData"].Points[i];
                    String s = dp.GetZoomModeLabelString();

                    int textHeight = (int)chartGraphics.MeasureString(s, chartDrawFont).Height;

                    // Adding half the text height here and subtracting the full text height when
                    // drawing centres each label column on its bar's centre pixel.
                    float yPos = (float)GT_Manager.Chart.ChartAreas["ChartArea1"].AxisX.ValueToPixelPosition(i + 0.5f) + textHeight / 2f;
                    float xPos = (-GT_Manager.Chart.Height + (GT_Manager.Chart.Height / 6f));

                    chartGraphics.DrawString(s, chartDrawFont, chartDrawBrush, xPos, yPos - textHeight);

                }
            }

            // Undoes the rotation even when no labels were drawn, so later painting on the same
            // Graphics is not rotated.
            chartGraphics.ResetTransform();
        }
        #endregion
    }
}
