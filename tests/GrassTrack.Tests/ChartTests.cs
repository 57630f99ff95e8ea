/*
 * Drives the main window's chart through its own private handlers and fields, reached through
 * MainWindow, and checks which paddock bars are drawn, in what order, colour and hatch, and how
 * mouse, zoom and feed-wedge controls act on them. Every test starts with ShowWalk, which resets
 * the settings, loads the same four-paddock walk into the grid and the form, opens every filter
 * and draws, so each test starts from the same state whatever ran before it. Bars and
 * PaddocksDrawn read the ChartData series back after a draw, and CentreOf turns a bar into a pixel
 * point so that mouse events land on it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GrassTrack.Chart_Classes;
using GrassTrack.Paddock_Classes;
using GrassTrack.Properties;
using Xunit;

namespace GrassTrack.Tests
{
    /// <summary>
    /// Test classes in the same xUnit collection run one after another rather than in parallel,
    /// which matters because they all share one main window and one set of settings.
    /// </summary>
    [Collection("GrassTrack")]
    public class ChartTests
    {
        static Series Bars
        {
            get { return GT_Manager.Chart.Series["ChartData"]; }
        }

        static int[] PaddocksDrawn()
        {
            // The Cast throws if any point is not a DataPointGT, and the result is the paddock
            // numbers in the order of the points.
            return Bars.Points.Cast<DataPointGT>().Select(p => p.PaddockData.PaddockNumber).ToArray();
        }

        /// <summary>
        /// Shows a walk of four paddocks (covers 2000, 3000, 1000, 2500; grass types 1, 2, 2, 3;
        /// measured on the 1st to the 4th) in the main window, as choosing a farm walk does.
        /// </summary>
        static void ShowWalk(ChartOrderingType order)
        {
            GrassTrackForm form = MainWindow.Form;
            // Reset puts every setting back to its default, so a change made by an earlier test,
            // such as turning ChartInteractionEnabled off, does not carry into this one; the
            // ordering is set only after the reset.
            Settings.Default.Reset();
            Settings.Default.ChartOrderingType = order;
            FarmWalk walk = new FarmWalk();
            // Covers and grass types pair up by index: paddock 1 has 2000 and type 1, paddock 2
            // has 3000 and type 2, paddock 3 has 1000 and type 2, and paddock 4 has 2500 and type
            // 3.
            int[] covers = { 2000, 3000, 1000, 2500 };
            int[] grassTypes = { 1, 2, 2, 3 };
            for (int i = 0; i < 4; i++)
            {
                // All paddocks share one area and one hour, each on the next day, so moving the
                // start date drops them one at a time from paddock 1.
                walk.Paddocks.Add(new Paddock_GM_PRO { PaddockNumber = i + 1, name = "P" + (i + 1), area_ha = 2, averageGrass_kg_per_ha = covers[i], grassType = grassTypes[i], EntryDateTime = new DateTime(2026, 11, i + 1, 9, 0, 0) });
            }
            // The column headers are rebuilt before the walk is loaded into the grid.
            DataGridManager.ReloadColumnHeaders();
            DataGridManager.Load(walk);
            // The private farmWalk field is set so that DrawChart draws this walk;
            // BarsFollowTheChosenOrder later reads the same field back to change a cover.
            typeof(GrassTrackForm).GetField("farmWalk", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, walk);
            // The date and paddock ranges span exactly the four paddocks, so no filter drops a bar
            // until a test narrows one.
            MainWindow.Field<DateTimePicker>("dtp_startDate").Value = new DateTime(2026, 11, 1);
            MainWindow.Field<DateTimePicker>("dtp_endDate").Value = new DateTime(2026, 11, 4);
            MainWindow.Field<NumericUpDown>("nud_minPaddock").Value = 1;
            MainWindow.Field<NumericUpDown>("nud_maxPaddock").Value = 4;
            CheckedListBox types = MainWindow.Field<CheckedListBox>("clb_grassTypes");
            // Every grass type is ticked; one test later unticks a type to check the type filter.
            for (int i = 0; i < types.Items.Count; i++)
            {
                types.SetItemChecked(i, true);
            }
            // The feed wedge is off, so only the bar series is drawn; the feed-wedge test turns it
            // on itself.
            MainWindow.Field<CheckBox>("cb_showFeedWedge").Checked = false;
            // This clears any paddock hidden by an earlier test, so it cannot leave a bar out of
            // this draw.
            ChartManager.ResetHiddenPaddocks();
            MainWindow.Call("DrawChart");
            // Lets the window handle the messages queued by the control changes before the test
            // asserts.
            Application.DoEvents();
        }

        static Point CentreOf(DataPoint bar)
        {
            ChartArea area = GT_Manager.Chart.ChartAreas["ChartArea1"];
            // The point is at the bar's X value and at half its height, which falls inside any bar
            // with a positive cover; for a cover of 3000 it is the pixel for 1500.
            return new Point((int)area.AxisX.ValueToPixelPosition(bar.XValue), (int)area.AxisY.ValueToPixelPosition(bar.YValues[0] / 2));
        }

        [Fact]
        public void BarsFollowTheChosenOrder()
        {
            ShowWalk(ChartOrderingType.GrassValue);
            // In grass-value order the bars run from most cover to least: paddock 2 (3000), 4
            // (2500), 1 (2000) and 3 (1000).
            Assert.Equal(new[] { 2, 4, 1, 3 }, PaddocksDrawn());
            Assert.Equal(new[] { 3000.0, 2500, 2000, 1000 }, Bars.Points.Select(p => p.YValues[0]));

            ShowWalk(ChartOrderingType.PaddockNumber);
            Assert.Equal(new[] { 1, 2, 3, 4 }, PaddocksDrawn());

            // A measured paddock with no cover leaves no empty slot on the X axis.
            ((Paddock_GM_PRO)MainWindow.Field<FarmWalk>("farmWalk").Paddocks[1]).averageGrass_kg_per_ha = 0;
            // Paddock 2's cover is now 0, and on the redraw the remaining bars sit at 0.5, 1.5 and
            // 2.5, one unit apart.
            MainWindow.Call("DrawChart");
            Assert.Equal(new[] { 1, 3, 4 }, PaddocksDrawn());
            Assert.Equal(new[] { 0.5, 1.5, 2.5 }, Bars.Points.Select(p => p.XValue));
        }

        [Fact]
        public void FiltersAndHiddenPaddocksRemoveExactlyThoseBars()
        {
            ShowWalk(ChartOrderingType.PaddockNumber);
            // No DrawChart call follows, so changing the picker must redraw the chart by itself;
            // paddock 1 goes.
            MainWindow.Field<DateTimePicker>("dtp_startDate").Value = new DateTime(2026, 11, 2);
            Assert.Equal(new[] { 2, 3, 4 }, PaddocksDrawn());
            // The lower maximum also removes paddock 4, and the date filter set above still
            // applies.
            MainWindow.Field<NumericUpDown>("nud_maxPaddock").Value = 3;
            Assert.Equal(new[] { 2, 3 }, PaddocksDrawn());

            ShowWalk(ChartOrderingType.PaddockNumber);
            // The item index is the Ryegrass value cast to int; the assertion expects paddocks 2
            // and 3, both of grass type 2, to disappear.
            MainWindow.Field<CheckedListBox>("clb_grassTypes").SetItemChecked((int)GrassType.Ryegrass, false);
            Application.DoEvents();
            Assert.Equal(new[] { 1, 4 }, PaddocksDrawn());

            ShowWalk(ChartOrderingType.PaddockNumber);
            // The paddock a right-click would have chosen is written into the private
            // contextMenuPaddock field, here the second bar in number order (paddock 2), and then
            // the menu handler is called.
            typeof(GrassTrackForm).GetField("contextMenuPaddock", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(MainWindow.Form, ((DataPointGT)Bars.Points[1]).PaddockData);
            MainWindow.Call("mi_hidePaddock_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { 1, 3, 4 }, PaddocksDrawn());
            // Show all brings back every hidden paddock in one step.
            MainWindow.Call("mi_showAllPaddocks_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { 1, 2, 3, 4 }, PaddocksDrawn());
        }

        [Fact]
        public void GrassTypeColourShowsOnItsBars()
        {
            ShowWalk(ChartOrderingType.PaddockNumber);
            // Ryegrass again matches paddocks 2 and 3, so only the middle two bars take the
            // colour.
            ChartManager.SetChartGrasstypeColor(GrassType.Ryegrass, Color.Red);
            MainWindow.Call("DrawChart");
            Assert.Equal(new[] { false, true, true, false }, Bars.Points.Select(p => p.Color == Color.Red));
            // The colour is set back to pure green after the check so later draws do not keep the
            // red.
            ChartManager.SetChartGrasstypeColor(GrassType.Ryegrass, Color.FromArgb(0, 255, 0));
        }

        [Fact]
        public void ClickSelectsTheRowAndHoverShowsTheTipOnlyWithInteraction()
        {
            ShowWalk(ChartOrderingType.GrassValue);
            // In grass-value order the second bar is paddock 4 (2500), so the tooltip has to name
            // paddock 4.
            Point bar = CentreOf(Bars.Points[1]);
            MainWindow.Call("chart_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, bar.X, bar.Y, 0));
            // The move handler stores its text in chartToolTipText, which has to equal the point's
            // own string built with false.
            Assert.Equal(((DataPointGT)Bars.Points[1]).GetToolTipString(false), MainWindow.Field<string>("chartToolTipText"));
            Assert.Contains("Paddock #: 4", MainWindow.Field<string>("chartToolTipText"));
            MainWindow.Call("chart_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, bar.X, bar.Y, 0));
            // The click on the same spot selects exactly one grid row, and its first cell holds
            // paddock 4.
            Assert.Equal(4, GT_Manager.RawData_GridView.SelectedRows.Cast<DataGridViewRow>().Single().Cells[0].Value);

            // With interaction off, the tooltip text ends up null even though the earlier hover
            // set it, and the cleared selection stays empty.
            Settings.Default.ChartInteractionEnabled = false;
            GT_Manager.RawData_GridView.ClearSelection();
            bar = CentreOf(Bars.Points[0]);
            MainWindow.Call("chart_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, bar.X, bar.Y, 0));
            MainWindow.Call("chart_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, bar.X, bar.Y, 0));
            Assert.Null(MainWindow.Field<string>("chartToolTipText"));
            Assert.Empty(GT_Manager.RawData_GridView.SelectedRows);
        }

        [Fact]
        public void WheelZoomsOntoFewerBarsAndResetShowsAll()
        {
            ShowWalk(ChartOrderingType.GrassValue);
            // One wheel notch (delta 120) zooms the view to 2 of the 4 bars.
            MainWindow.Call("chart_MouseWheel", null, new MouseEventArgs(MouseButtons.None, 0, 10, 10, 120));
            Assert.Equal(2, ChartManager.ScaleViewWidth());
            // Zoomed in, the labels "[number] name date" are drawn on the chart.
            using (Bitmap bitmap = new Bitmap(GT_Manager.Chart.Width, GT_Manager.Chart.Height))
            {
                // Rendering once to an off-screen bitmap paints the chart with the zoomed view;
                // the image itself is thrown away.
                GT_Manager.Chart.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            // ScaleViewStart is used as a point index, and the bar at that index has to be paddock
            // 4, the second bar in this order.
            Assert.Equal("[4]   P4   04/11/2026", ((DataPointGT)Bars.Points[ChartManager.ScaleViewStart()]).GetZoomModeLabelString());

            MainWindow.Call("b_resetZoom_Click", null, EventArgs.Empty);
            // Reset zoom widens the view back to all 4 bars.
            Assert.Equal(4, ChartManager.ScaleViewWidth());
        }

        [Fact]
        public void FeedWedgeDrawsItsLineTotalsTheSurplusAndHatchesTheBarsBelow()
        {
            ShowWalk(ChartOrderingType.GrassValue);
            // The pre-graze and post-graze covers are set before the check boxes turn the wedge
            // on.
            MainWindow.Field<NumericUpDown>("nud_preGraze").Value = 3000;
            MainWindow.Field<NumericUpDown>("nud_postGraze").Value = 1500;
            MainWindow.Field<CheckBox>("cb_highlightBelow").Checked = true;
            MainWindow.Field<CheckBox>("cb_showFeedWedge").Checked = true;

            Series line = GT_Manager.Chart.Series["FeedWedgeLine"];
            Assert.True(line.Enabled);
            // The wedge line has two points, at the pre-graze and post-graze covers.
            Assert.Equal(new[] { 3000.0, 1500 }, line.Points.Select(p => p.YValues[0]));
            // The line is at 2812.5, 2437.5, 2062.5 and 1687.5 over the bars 3000, 2500, 2000, 1000.
            Assert.Equal("Surplus total: -500", MainWindow.Field<Label>("l_surplusTotal").Text);
            // Each bar minus the line gives 187.5, 62.5, -62.5 and -687.5, which sums to -500;
            // only the last two bars are below the line, so only they get the 40 percent hatch.
            Assert.Equal(new[] { false, false, true, true }, Bars.Points.Select(p => p.BackHatchStyle == ChartHatchStyle.Percent40));

            MainWindow.Field<CheckBox>("cb_highlightBelow").Checked = false;
            // Unticking the highlight clears every hatch while the wedge stays on.
            Assert.All(Bars.Points, p => Assert.Equal(ChartHatchStyle.None, p.BackHatchStyle));
            MainWindow.Field<CheckBox>("cb_showFeedWedge").Checked = false;
            // Turning the wedge off disables the same series object rather than removing it.
            Assert.False(line.Enabled);
        }
    }
}
