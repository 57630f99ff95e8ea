// Stand-in for System.Windows.Forms.DataVisualization.Charting, which Mono does not implement.
// It holds only the members GrassTrack calls and paints its enabled series (columns, lines,
// colours, hatching, the axis range and zoom), with ValueToPixelPosition matching what it paints.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Column, Line }
    public enum ChartDashStyle { Solid, Dash }
    public enum ChartHatchStyle { None, Percent40 }
    public enum ChartElementType { Nothing, DataPoint }

    public class DataPoint
    {
        public double XValue;
        public double[] YValues = new double[1];
        public Color Color = Color.Empty;
        public ChartHatchStyle BackHatchStyle = ChartHatchStyle.None;

        public DataPoint()
        {
        }

        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues[0] = yValue;
        }
    }

    /// <summary>
    /// A list that repaints its chart whenever it changes.
    /// </summary>
    public class ChartCollection<T> : Collection<T>
    {
        internal Chart Chart;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Chart?.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Chart?.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Chart?.Invalidate();
        }
    }

    public class Series
    {
        public string Name;
        public SeriesChartType ChartType = SeriesChartType.Column;
        public Color Color = Color.SteelBlue;
        public int BorderWidth = 1;
        public ChartDashStyle BorderDashStyle = ChartDashStyle.Solid;
        public bool Enabled = true;
        public ChartCollection<DataPoint> Points = new ChartCollection<DataPoint>();
        private Dictionary<string, string> customProperties = new Dictionary<string, string>();

        public Series()
        {
        }

        public Series(string name)
        {
            Name = name;
        }

        public string this[string name]
        {
            get { return customProperties.ContainsKey(name) ? customProperties[name] : null; }
            set { customProperties[name] = value; }
        }
    }

    public class SeriesCollection : ChartCollection<Series>
    {
        public Series this[string name]
        {
            // Holds only the members GrassTrack calls, so Series have no default palette colour:
            // this stub starts each one SteelBlue, where the library leaves Color empty and picks
            // a palette colour.
            get { return this.First(s => s.Name == name); }
        }

        public Series Add(string name)
        {
            Series series = new Series(name);
            Add(series);
            return series;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Points.Chart = Chart;
            base.InsertItem(index, item);
        }
    }

    public class ChartAreaCollection : ChartCollection<ChartArea>
    {
        public ChartArea this[string name]
        {
            get { return this.First(a => a.Name == name); }
        }

        protected override void InsertItem(int index, ChartArea item)
        {
            item.AxisX.Chart = item.AxisY.Chart = Chart;
            base.InsertItem(index, item);
        }
    }

    public class ChartArea
    {
        public string Name;
        public Axis AxisX = new Axis(true);
        public Axis AxisY = new Axis(false);
    }

    public class AxisScrollBar
    {
        /// <summary>
        /// This flag is stored and nothing more; no scroll bar is ever drawn, even when zoomed,
        /// unlike the library.
        /// </summary>
        public bool Enabled = true;
    }

    public class AxisScaleView
    {
        private Axis axis;
        private double start = double.NaN;
        private double end = double.NaN;
        private double size = double.NaN;

        internal AxisScaleView(Axis axis)
        {
            this.axis = axis;
        }

        public double ViewMinimum
        {
            get { return double.IsNaN(start) ? axis.Minimum : start; }
        }

        public double ViewMaximum
        {
            get { return double.IsNaN(end) ? axis.Maximum : end; }
        }

        /// <summary>
        /// On the Y axis: the value at the top of the plot.
        /// </summary>
        public double Size
        {
            get { return size; }
            set { size = value; axis.Chart?.Invalidate(); }
        }

        public void Zoom(double viewStart, double viewEnd)
        {
            start = viewStart;
            end = viewEnd;
            axis.Chart?.Invalidate();
        }
    }

    public class Axis
    {
        internal Chart Chart;
        private bool horizontal;
        private double minimum = 0;
        private double maximum = double.NaN;
        public AxisScaleView ScaleView;
        public AxisScrollBar ScrollBar = new AxisScrollBar();

        internal Axis(bool horizontal)
        {
            this.horizontal = horizontal;
            ScaleView = new AxisScaleView(this);
        }

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; Chart?.Invalidate(); }
        }

        /// <summary>
        /// NaN until set: the largest value of the enabled series is used then.
        /// </summary>
        public double Maximum
        {
            get { return double.IsNaN(maximum) ? Chart.LargestValue(horizontal) : maximum; }
            set { maximum = value; Chart?.Invalidate(); }
        }

        /// <summary>
        /// The lowest and highest values the plot shows on this axis.
        /// </summary>
        internal void GetRange(out double low, out double high)
        {
            low = ScaleView.ViewMinimum;
            high = ScaleView.ViewMaximum;
            // Size narrows only the vertical axis here; the library applies a scale view's Size on
            // either axis.
            if (!horizontal && !double.IsNaN(ScaleView.Size) && ScaleView.Size > 0)
            {
                high = low + ScaleView.Size;
            }
            if (!(high > low))
            {
                high = low + 1;
            }
        }

        public double ValueToPixelPosition(double value)
        {
            double low, high;
            GetRange(out low, out high);
            Rectangle plot = Chart.PlotRectangle;
            if (horizontal)
            {
                return plot.Left + (value - low) / (high - low) * plot.Width;
            }
            return plot.Bottom - (value - low) / (high - low) * plot.Height;
        }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType = ChartElementType.Nothing;
        public Series Series;
        public int PointIndex = -1;
    }

    public class Chart : Control
    {
        public SeriesCollection Series = new SeriesCollection();
        public ChartAreaCollection ChartAreas = new ChartAreaCollection();

        public Chart()
        {
            Series.Chart = this;
            ChartAreas.Chart = this;
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        internal Rectangle PlotRectangle
        {
            get { return new Rectangle(60, 10, Math.Max(1, Width - 75), Math.Max(1, Height - 35)); }
        }

        internal double LargestValue(bool xValues)
        {
            IEnumerable<DataPoint> points = Series.Where(s => s.Enabled).SelectMany(s => s.Points);
            // The automatic maximum is the largest Y value times 1.05, or the largest X value plus
            // 0.5 (1 with no points), not rounded to a tidy interval as the library does.
            double largest = points.Select(p => xValues ? p.XValue + 0.5 : p.YValues[0] * 1.05).DefaultIfEmpty(1).Max();
            return largest;
        }

        /// <summary>
        /// Finds the column under a point of the chart.
        /// </summary>
        public HitTestResult HitTest(int x, int y)
        {
            HitTestResult result = new HitTestResult();
            // Only columns of enabled column series are found, the last match winning; everywhere
            // else this stub gives Nothing, where the library also reports elements such as the
            // plot area or an axis.
            if (ChartAreas.Count == 0)
            {
                return result;
            }
            foreach (Series series in Series.Where(s => s.Enabled && s.ChartType == SeriesChartType.Column))
            {
                for (int i = 0; i < series.Points.Count; i++)
                {
                    if (ColumnRectangle(series, series.Points[i]).Contains(x, y))
                    {
                        result.ChartElementType = ChartElementType.DataPoint;
                        result.Series = series;
                        result.PointIndex = i;
                    }
                }
            }
            return result;
        }

        private RectangleF ColumnRectangle(Series series, DataPoint point)
        {
            Axis axisX = ChartAreas[0].AxisX;
            Axis axisY = ChartAreas[0].AxisY;
            double width = series["PointWidth"] != null ? double.Parse(series["PointWidth"], System.Globalization.CultureInfo.InvariantCulture) : 0.8;
            float left = (float)axisX.ValueToPixelPosition(point.XValue - width / 2);
            float right = (float)axisX.ValueToPixelPosition(point.XValue + width / 2);
            float top = (float)axisY.ValueToPixelPosition(point.YValues[0]);
            float bottom = (float)axisY.ValueToPixelPosition(0);
            return new RectangleF(left, Math.Min(top, bottom), right - left, Math.Abs(bottom - top));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (ChartAreas.Count > 0)
            {
                Rectangle plot = PlotRectangle;
                Axis axisY = ChartAreas[0].AxisY;
                double low, high;
                axisY.GetRange(out low, out high);
                // Only the Y axis gets gridlines and labels, in five equal steps; no X labels,
                // titles or legends are drawn, unlike the library.
                for (int i = 0; i <= 5; i++)
                {
                    double value = low + (high - low) * i / 5;
                    float y = (float)axisY.ValueToPixelPosition(value);
                    g.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y);
                    g.DrawString(value.ToString("0"), Font, Brushes.Black, 2, y - 7);
                }

                g.SetClip(plot);
                foreach (Series series in Series.Where(s => s.Enabled))
                {
                    if (series.ChartType == SeriesChartType.Column)
                    {
                        foreach (DataPoint point in series.Points)
                        {
                            Color color = point.Color.IsEmpty ? series.Color : point.Color;
                            RectangleF bar = ColumnRectangle(series, point);
                            Brush brush = point.BackHatchStyle == ChartHatchStyle.Percent40 ? (Brush)new HatchBrush(HatchStyle.Percent40, Color.Black, color) : new SolidBrush(color);
                            g.FillRectangle(brush, bar);
                            brush.Dispose();
                            g.DrawRectangle(Pens.DimGray, bar.X, bar.Y, bar.Width, bar.Height);
                        }
                    }
                    else if (series.Points.Count > 1)
                    {
                        using (Pen pen = new Pen(series.Color, series.BorderWidth))
                        {
                            pen.DashStyle = series.BorderDashStyle == ChartDashStyle.Dash ? DashStyle.Dash : DashStyle.Solid;
                            PointF[] line = series.Points.Select(p => new PointF((float)ChartAreas[0].AxisX.ValueToPixelPosition(p.XValue), (float)axisY.ValueToPixelPosition(p.YValues[0]))).ToArray();
                            g.DrawLines(pen, line);
                        }
                    }
                }
                g.ResetClip();
                g.DrawRectangle(Pens.Black, plot);
            }
            base.OnPaint(e);
        }
    }
}
