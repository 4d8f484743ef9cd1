// Stand-in for DevExpress XtraCharts (DevExpress.XtraCharts), a plain renderer: the layout and
// drawing of a ChartControl. Titles on top, the legend on the right, the plot area with its axes
// below; bars for bar views, lines for line views, filled areas for area views, round markers for
// point views. The same pass returns the regions that hot-tracking tests against.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace DevExpress.XtraCharts
{
    internal class ChartRenderer
    {
        private static readonly Color[] DefaultPalette =
        {
            Color.FromArgb(79, 129, 189), Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89),
            Color.FromArgb(128, 100, 162), Color.FromArgb(75, 172, 198), Color.FromArgb(247, 150, 70),
            Color.FromArgb(127, 127, 127), Color.FromArgb(189, 168, 0)
        };

        private readonly ChartControl chart;

        internal ChartRenderer(ChartControl chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// The plot area of the last layout.
        /// </summary>
        internal RectangleF PlotRect { get; private set; }

        internal class PlotItem
        {
            public SeriesPoint Point;
            public double X;
            public double Y0;
            public double Y1;
            public double Value;
        }

        internal class PlotSeries
        {
            public Series Series;
            public ViewKind Kind;
            public List<PlotItem> Items = new List<PlotItem>();
            public Color Color;
            public string LegendText;

            public bool IsBar
            {
                get { return Kind == ViewKind.SideBySideBar || Kind == ViewKind.StackedBar; }
            }

            public bool Stacked
            {
                get { return Kind == ViewKind.StackedBar || Kind == ViewKind.StackedArea || Kind == ViewKind.FullStackedArea; }
            }
        }

        internal class HitRegion
        {
            public RectangleF Bounds;
            public bool Round;
            public object Object;
            public SeriesPoint Point;

            public bool Contains(Point location)
            {
                if (!Round)
                {
                    return Bounds.Contains(location);
                }
                float cx = Bounds.X + Bounds.Width / 2;
                float cy = Bounds.Y + Bounds.Height / 2;
                float r = Bounds.Width / 2;
                return (location.X - cx) * (location.X - cx) + (location.Y - cy) * (location.Y - cy) <= r * r;
            }
        }

        private class Tick
        {
            public double Value;
            public string Text;
            public SizeF Size;
        }

        #region Plot data

        /// <summary>
        /// The visible series as internal coordinates: X on the argument axis, Y0..Y1 on the value
        /// axis (Y0 is the stack below a stacked item, else 0; full stacks are shares of 0..1).
        /// </summary>
        internal static List<PlotSeries> BuildPlot(ChartControl chart, AxisBase axisX, AxisBase axisY)
        {
            ScaleType scaleX = axisX.ScaleType;
            Dictionary<string, int> qualitative = new Dictionary<string, int>();
            if (scaleX == ScaleType.Qualitative)
            {
                List<string> arguments = chart.GetQualitativeArguments();
                for (int i = 0; i < arguments.Count; i++)
                {
                    qualitative[arguments[i]] = i;
                }
            }
            List<PlotSeries> plot = new List<PlotSeries>();
            foreach (Series series in chart.Series)
            {
                if (!series.Visible)
                {
                    continue;
                }
                PlotSeries plotSeries = new PlotSeries { Series = series, Kind = series.View.Kind };
                foreach (SeriesPoint point in series.Points)
                {
                    double x;
                    if (point.Values.Length == 0 || !TryGetX(point, axisX, scaleX, qualitative, out x))
                    {
                        continue;
                    }
                    double value = point.DateTimeValues != null ? axisY.ToInternal(point.DateTimeValues[0]) : point.Values[0];
                    plotSeries.Items.Add(new PlotItem { Point = point, X = x, Y1 = value, Value = value });
                }
                if (scaleX != ScaleType.Qualitative)
                {
                    plotSeries.Items = plotSeries.Items.OrderBy(item => item.X).ToList();
                }
                plot.Add(plotSeries);
            }
            Stack(plot);
            return plot;
        }

        private static bool TryGetX(SeriesPoint point, AxisBase axisX, ScaleType scaleX, Dictionary<string, int> qualitative, out double x)
        {
            object argument = point.RawArgument;
            x = 0;
            if (scaleX == ScaleType.Qualitative)
            {
                int index;
                bool found = qualitative.TryGetValue(point.Argument, out index);
                x = index;
                return found;
            }
            if (argument is DateTime)
            {
                // On a DateTime axis a point falls on the start of its measure unit (a day's
                // points on the day, an hour's on the hour).
                x = scaleX == ScaleType.DateTime ? Math.Floor(axisX.ToInternal(argument) + 1e-9) : ((DateTime)argument).ToOADate();
                return true;
            }
            if (SeriesPoint.IsNumber(argument))
            {
                x = Convert.ToDouble(argument);
                return true;
            }
            DateTime date;
            if (scaleX == ScaleType.DateTime && DateTime.TryParse(point.Argument, out date))
            {
                x = Math.Floor(axisX.ToInternal(date) + 1e-9);
                return true;
            }
            return double.TryParse(point.Argument, out x);
        }

        private static void Stack(List<PlotSeries> plot)
        {
            Dictionary<double, double> totals = new Dictionary<double, double>();
            foreach (PlotSeries series in plot.Where(s => s.Kind == ViewKind.FullStackedArea))
            {
                foreach (PlotItem item in series.Items)
                {
                    double total;
                    totals.TryGetValue(item.X, out total);
                    totals[item.X] = total + Math.Abs(item.Value);
                }
            }
            Dictionary<string, double> above = new Dictionary<string, double>();
            foreach (PlotSeries series in plot.Where(s => s.Stacked))
            {
                foreach (PlotItem item in series.Items)
                {
                    double value = item.Value;
                    if (series.Kind == ViewKind.FullStackedArea)
                    {
                        value = totals[item.X] == 0 ? 0 : value / totals[item.X];
                    }
                    string key = series.Kind + "|" + item.X.ToString("R") + (value < 0 ? "-" : "+");
                    double start;
                    above.TryGetValue(key, out start);
                    item.Y0 = start;
                    item.Y1 = start + value;
                    above[key] = item.Y1;
                }
            }
        }

        /// <summary>
        /// The least gap between sorted values, 1 when there is none.
        /// </summary>
        internal static double MinSpacing(List<double> sorted)
        {
            double spacing = double.MaxValue;
            for (int i = 1; i < sorted.Count; i++)
            {
                double gap = sorted[i] - sorted[i - 1];
                if (gap > 1e-9 && gap < spacing)
                {
                    spacing = gap;
                }
            }
            return spacing == double.MaxValue ? 1 : spacing;
        }

        private Color SeriesColor(int index, SeriesViewBase view)
        {
            if (!view.Color.IsEmpty)
            {
                return view.Color;
            }
            int entry = chart.PaletteBaseColorNumber > 0 ? chart.PaletteBaseColorNumber - 1 : index;
            Palette palette = chart.PaletteRepository[chart.PaletteName];
            if (palette != null && palette.Count > 0)
            {
                return palette[entry % palette.Count].Color;
            }
            return DefaultPalette[entry % DefaultPalette.Length];
        }

        #endregion

        #region Layout and drawing

        private AxisBase axisX;
        private AxisBase axisY;
        private bool rotated;
        private double xMin, xMax, yMin, yMax;
        private bool logY;
        private double logBase;

        private double Fraction(AxisBase axis, double value)
        {
            double fraction;
            if (axis == axisX)
            {
                fraction = (value - xMin) / (xMax - xMin);
            }
            else if (logY)
            {
                double v = Math.Max(value, yMin / 1000);
                fraction = (Math.Log(v, logBase) - Math.Log(yMin, logBase)) / (Math.Log(yMax, logBase) - Math.Log(yMin, logBase));
            }
            else
            {
                fraction = (value - yMin) / (yMax - yMin);
            }
            return Math.Max(-2, Math.Min(3, fraction));
        }

        private float HorizontalPixel(double value)
        {
            return PlotRect.Left + (float)(Fraction(rotated ? axisY : axisX, value) * PlotRect.Width);
        }

        private float VerticalPixel(double value)
        {
            return PlotRect.Bottom - (float)(Fraction(rotated ? axisX : axisY, value) * PlotRect.Height);
        }

        private PointF At(double x, double y)
        {
            return rotated ? new PointF(HorizontalPixel(y), VerticalPixel(x)) : new PointF(HorizontalPixel(x), VerticalPixel(y));
        }

        /// <summary>
        /// Lays out and draws the chart into bounds, raising the CustomDraw events, and returns
        /// the hit regions in drawing order (diagram, points, legend).
        /// </summary>
        internal List<HitRegion> Render(Graphics g, Rectangle bounds)
        {
            List<HitRegion> regions = new List<HitRegion>();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush back = new SolidBrush(chart.BackColor))
            {
                g.FillRectangle(back, bounds);
            }
            if (chart.BorderOptions.Visible)
            {
                using (Pen pen = new Pen(chart.BorderOptions.Color.IsEmpty ? Color.Gray : chart.BorderOptions.Color))
                {
                    g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }
            }
            RectangleF area = new RectangleF(bounds.X + 6, bounds.Y + 6, bounds.Width - 12, bounds.Height - 12);

            StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            foreach (ChartTitle title in chart.Titles)
            {
                SizeF size = g.MeasureString(title.Text, title.Font, Math.Max(1, (int)area.Width));
                // Titles are always drawn in black and stacked at the top in this stub, unlike
                // DevExpress, where a chart title has its own TextColor and can be docked to any
                // side through its Dock property.
                g.DrawString(title.Text, title.Font, Brushes.Black, new RectangleF(area.X, area.Y, area.Width, size.Height), center);
                area.Y += size.Height + 4;
                area.Height -= size.Height + 4;
            }

            Diagram diagram = chart.Diagram;
            ChartControl.GetAxes(diagram, out axisX, out axisY);
            XYDiagram xy = diagram as XYDiagram;
            rotated = xy != null && xy.Rotated;
            List<PlotSeries> plot = BuildPlot(chart, axisX, axisY);
            for (int i = 0; i < plot.Count; i++)
            {
                PlotSeries series = plot[i];
                series.Color = SeriesColor(i, series.Series.View);
                CustomDrawSeriesEventArgs e = new CustomDrawSeriesEventArgs(series.Series.Name);
                chart.RaiseCustomDrawSeries(e);
                series.LegendText = e.LegendText ?? "";
            }

            RectangleF legendRect = RectangleF.Empty;
            Font legendFont = chart.Legend.Font;
            float lineHeight = legendFont.Height + 4;
            if (chart.Legend.Visible && plot.Count > 0)
            {
                float textWidth = plot.Max(s => g.MeasureString(s.LegendText, legendFont).Width);
                float width = Math.Min(textWidth + 28, area.Width / 2);
                // The legend always goes at the top of the right edge in this stub, unlike
                // DevExpress, where the legend's AlignmentHorizontal and AlignmentVertical
                // properties choose its place.
                legendRect = new RectangleF(area.Right - width, area.Y, width, plot.Count * lineHeight + 8);
                area.Width -= width + 8;
            }

            xMin = axisX.Range.MinValueInternal;
            xMax = axisX.Range.MaxValueInternal;
            if (xMin > xMax)
            {
                double swap = xMin;
                xMin = xMax;
                xMax = swap;
            }
            if (xMax - xMin < 1e-12)
            {
                xMax = xMin + 1;
            }
            yMin = axisY.Range.MinValueInternal;
            yMax = axisY.Range.MaxValueInternal;
            if (yMin > yMax)
            {
                double swap = yMin;
                yMin = yMax;
                yMax = swap;
            }
            logY = axisY.IsLogarithmic;
            logBase = axisY.LogarithmicBase > 1 ? axisY.LogarithmicBase : 10;
            if (logY)
            {
                if (yMin <= 0)
                {
                    yMin = Math.Min(1, yMax > 0 ? yMax / logBase : 1);
                }
                if (yMax <= yMin)
                {
                    yMax = yMin * logBase;
                }
            }
            else if (yMax - yMin < 1e-12)
            {
                yMax = yMin + 1;
            }

            AxisBase horizontal = rotated ? axisY : axisX;
            AxisBase vertical = rotated ? axisX : axisY;
            List<Tick> horizontalTicks = MakeTicks(g, horizontal, area.Width - 60, true);
            List<Tick> verticalTicks = MakeTicks(g, vertical, area.Height - 40, false);

            float left = 4;
            float bottom = 4;
            float titleLeft = 0;
            float titleBottom = 0;
            if (vertical.Visible && vertical.Label.Visible && verticalTicks.Count > 0)
            {
                left += verticalTicks.Max(t => t.Size.Width) + 6;
            }
            if (vertical.Visible && vertical.Title.Visible && vertical.Title.Text.Length > 0)
            {
                titleLeft = vertical.Title.Font.Height + 4;
                left += titleLeft;
            }
            if (horizontal.Visible && horizontal.Label.Visible && horizontalTicks.Count > 0)
            {
                bottom += horizontalTicks.Max(t => t.Size.Height) + 6;
            }
            if (horizontal.Visible && horizontal.Title.Visible && horizontal.Title.Text.Length > 0)
            {
                titleBottom = horizontal.Title.Font.Height + 4;
                bottom += titleBottom;
            }
            left = Math.Min(left, area.Width / 2);
            PlotRect = new RectangleF(area.X + left, area.Y + 6, Math.Max(10, area.Width - left - 10), Math.Max(10, area.Height - 6 - bottom));
            RectangleF plotRect = PlotRect;
            regions.Add(new HitRegion { Bounds = plotRect, Object = diagram });

            Color paneBack = xy != null ? xy.BackColor : Color.White;
            Color paneBorder = xy != null ? xy.BorderColor : Color.Black;
            if (xy != null && xy.Shadow.Visible)
            {
                using (SolidBrush shadow = new SolidBrush(xy.Shadow.Color))
                {
                    g.FillRectangle(shadow, plotRect.X + xy.Shadow.Size, plotRect.Y + xy.Shadow.Size, plotRect.Width, plotRect.Height);
                }
            }
            using (SolidBrush pane = new SolidBrush(paneBack))
            {
                g.FillRectangle(pane, plotRect);
            }
            DrawGridLines(g, horizontal, horizontalTicks, true);
            DrawGridLines(g, vertical, verticalTicks, false);

            GraphicsState state = g.Save();
            g.SetClip(plotRect);
            List<double> xs = plot.SelectMany(s => s.Items).Select(item => item.X).Distinct().OrderBy(x => x).ToList();
            double barWidth = MinSpacing(xs) * 0.6;
            int slots = plot.Count(s => s.Kind == ViewKind.SideBySideBar);
            int slot = 0;
            foreach (PlotSeries series in plot)
            {
                if (series.IsBar)
                {
                    DrawBars(g, series, barWidth, series.Kind == ViewKind.SideBySideBar ? slot++ : 0,
                        series.Kind == ViewKind.SideBySideBar ? slots : 1, regions);
                }
                else if (series.Kind == ViewKind.Point)
                {
                    DrawPoints(g, series, regions);
                }
                else if (series.Kind == ViewKind.Area || series.Kind == ViewKind.StackedArea || series.Kind == ViewKind.FullStackedArea)
                {
                    DrawArea(g, series, regions);
                }
                else
                {
                    DrawLine(g, series, regions);
                }
            }
            foreach (PlotSeries series in plot)
            {
                DrawSeriesLabels(g, series);
            }
            g.Restore(state);

            using (Pen border = new Pen(paneBorder))
            {
                g.DrawRectangle(border, plotRect.X, plotRect.Y, plotRect.Width, plotRect.Height);
            }
            DrawAxis(g, horizontal, horizontalTicks, true, titleBottom);
            DrawAxis(g, vertical, verticalTicks, false, titleLeft);

            if (!legendRect.IsEmpty)
            {
                DrawLegend(g, plot, legendRect, lineHeight);
                regions.Add(new HitRegion { Bounds = legendRect, Object = chart.Legend });
            }
            return regions;
        }

        private double AxisMin(AxisBase axis)
        {
            return axis == axisX ? xMin : yMin;
        }

        private double AxisMax(AxisBase axis)
        {
            return axis == axisX ? xMax : yMax;
        }

        /// <summary>
        /// Label positions: every GridSpacing internal units, powers of the base on logarithmic
        /// axes, argument indices on qualitative axes; with GridSpacingAuto a round step, widened
        /// until the labels do not overlap. Each label goes through CustomDrawAxisLabel.
        /// </summary>
        private List<Tick> MakeTicks(Graphics g, AxisBase axis, float length, bool horizontal)
        {
            length = Math.Max(length, 20);
            int wanted = Math.Max(2, (int)(length / 50));
            for (int multiplier = 1; ; multiplier++)
            {
                List<double> values = TickValues(axis, wanted, multiplier);
                List<Tick> ticks = new List<Tick>();
                bool labels = axis.Visible && axis.Label.Visible;
                foreach (double value in values)
                {
                    Tick tick = new Tick { Value = value, Text = "" };
                    if (labels)
                    {
                        AxisLabelItem item = new AxisLabelItem(axis, value, axis.FormatLabel(value));
                        chart.RaiseCustomDrawAxisLabel(new CustomDrawAxisLabelEventArgs(item));
                        tick.Text = item.Text ?? "";
                        SizeF size = g.MeasureString(tick.Text, axis.Label.Font);
                        double angle = axis.Label.Angle * Math.PI / 180;
                        tick.Size = new SizeF(
                            (float)(Math.Abs(size.Width * Math.Cos(angle)) + Math.Abs(size.Height * Math.Sin(angle))),
                            (float)(Math.Abs(size.Width * Math.Sin(angle)) + Math.Abs(size.Height * Math.Cos(angle))));
                    }
                    ticks.Add(tick);
                }
                if (!labels || !axis.GridSpacingAuto || ticks.Count < 2 || multiplier >= 20)
                {
                    return ticks;
                }
                double gap = Math.Abs(Fraction(axis, values[1]) - Fraction(axis, values[0])) * length;
                float needed = horizontal ? ticks.Max(t => t.Size.Width) + 8 : ticks.Max(t => t.Size.Height) + 2;
                if (gap >= needed)
                {
                    return ticks;
                }
            }
        }

        private List<double> TickValues(AxisBase axis, int wanted, int multiplier)
        {
            double min = AxisMin(axis);
            double max = AxisMax(axis);
            List<double> values = new List<double>();
            if (axis.ScaleType == ScaleType.Qualitative)
            {
                int count = chart.GetQualitativeArguments().Count;
                double first = Math.Max(0, Math.Ceiling(min - 1e-9));
                double last = Math.Min(count - 1, Math.Floor(max + 1e-9));
                double step = axis.GridSpacingAuto ? multiplier : Math.Max(1, Math.Round(axis.GridSpacing));
                for (double v = first; v <= last; v += step)
                {
                    values.Add(v);
                }
            }
            else if (axis == axisY && logY)
            {
                double kMin = Math.Ceiling(Math.Log(min, logBase) - 1e-9);
                double kMax = Math.Floor(Math.Log(max, logBase) + 1e-9);
                for (double k = kMin; k <= kMax; k += multiplier)
                {
                    values.Add(Math.Pow(logBase, k));
                }
            }
            else
            {
                double span = max - min;
                double step;
                if (axis.GridSpacingAuto || axis.GridSpacing <= 0 || span / axis.GridSpacing > 500)
                {
                    step = NiceStep(span / wanted);
                    if (axis.ScaleType == ScaleType.DateTime)
                    {
                        step = Math.Max(1, step);
                    }
                    step *= multiplier;
                }
                else
                {
                    step = axis.GridSpacing;
                }
                for (double v = Math.Ceiling(min / step - 1e-9) * step; v <= max + step * 1e-9; v += step)
                {
                    // Rounded to the step's precision, so 0.1 steps read 0.3 and not 0.30000000000000004.
                    int digits = Math.Max(0, Math.Min(15, 3 - (int)Math.Floor(Math.Log10(step))));
                    values.Add(Math.Abs(v) < step * 1e-9 ? 0 : Math.Round(v, digits));
                }
            }
            return values;
        }

        private static double NiceStep(double raw)
        {
            if (raw <= 0 || double.IsNaN(raw) || double.IsInfinity(raw))
            {
                return 1;
            }
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double fraction = raw / magnitude;
            double nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
            return nice * magnitude;
        }

        private float TickPixel(AxisBase axis, double value, bool horizontal)
        {
            return horizontal ? HorizontalPixel(value) : VerticalPixel(value);
        }

        private void DrawGridLines(Graphics g, AxisBase axis, List<Tick> ticks, bool horizontal)
        {
            if (!axis.GridLines.Visible)
            {
                return;
            }
            RectangleF plot = PlotRect;
            using (Pen pen = new Pen(axis.GridLines.Color))
            {
                foreach (Tick tick in ticks)
                {
                    float p = TickPixel(axis, tick.Value, horizontal);
                    if (horizontal && p >= plot.Left && p <= plot.Right)
                    {
                        g.DrawLine(pen, p, plot.Top, p, plot.Bottom);
                    }
                    else if (!horizontal && p >= plot.Top && p <= plot.Bottom)
                    {
                        g.DrawLine(pen, plot.Left, p, plot.Right, p);
                    }
                }
            }
        }

        private void DrawAxis(Graphics g, AxisBase axis, List<Tick> ticks, bool horizontal, float titleSpace)
        {
            if (!axis.Visible)
            {
                return;
            }
            RectangleF plot = PlotRect;
            using (Pen pen = new Pen(axis.Color))
            {
                if (horizontal)
                {
                    g.DrawLine(pen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                }
                else
                {
                    g.DrawLine(pen, plot.Left, plot.Top, plot.Left, plot.Bottom);
                }
                foreach (Tick tick in ticks)
                {
                    float p = TickPixel(axis, tick.Value, horizontal);
                    if ((horizontal && (p < plot.Left - 1 || p > plot.Right + 1)) || (!horizontal && (p < plot.Top - 1 || p > plot.Bottom + 1)))
                    {
                        continue;
                    }
                    if (axis.Tickmarks.Visible)
                    {
                        if (horizontal)
                        {
                            g.DrawLine(pen, p, plot.Bottom, p, plot.Bottom + 3);
                        }
                        else
                        {
                            g.DrawLine(pen, plot.Left - 3, p, plot.Left, p);
                        }
                    }
                    if (tick.Text.Length == 0)
                    {
                        continue;
                    }
                    PointF middle = horizontal
                        ? new PointF(p, plot.Bottom + 5 + tick.Size.Height / 2)
                        : new PointF(plot.Left - 5 - tick.Size.Width / 2, p);
                    // Axis labels are always drawn in black in this stub, unlike DevExpress, where
                    // an axis label's TextColor sets their colour.
                    DrawRotatedText(g, tick.Text, axis.Label.Font, Brushes.Black, middle, axis.Label.Angle);
                }
            }
            if (axis.Title.Visible && axis.Title.Text.Length > 0)
            {
                Font font = axis.Title.Font;
                if (horizontal)
                {
                    float y = plot.Bottom + 5 + (ticks.Count > 0 && axis.Label.Visible ? ticks.Max(t => t.Size.Height) + 2 : 0) + font.Height / 2f;
                    DrawRotatedText(g, axis.Title.Text, font, Brushes.Black, new PointF(plot.Left + plot.Width / 2, y), 0);
                }
                else
                {
                    float x = plot.Left - 5 - (ticks.Count > 0 && axis.Label.Visible ? ticks.Max(t => t.Size.Width) + 2 : 0) - font.Height / 2f;
                    DrawRotatedText(g, axis.Title.Text, font, Brushes.Black, new PointF(x, plot.Top + plot.Height / 2), 90);
                }
            }
        }

        /// <summary>
        /// Draws text centred on a point, turned anticlockwise by angle degrees.
        /// </summary>
        private static void DrawRotatedText(Graphics g, string text, Font font, Brush brush, PointF middle, int angle)
        {
            SizeF size = g.MeasureString(text, font);
            GraphicsState state = g.Save();
            g.TranslateTransform(middle.X, middle.Y);
            if (angle != 0)
            {
                g.RotateTransform(-angle);
            }
            g.DrawString(text, font, brush, -size.Width / 2, -size.Height / 2);
            g.Restore(state);
        }

        private double Baseline
        {
            get { return logY || axisY.ScaleType == ScaleType.DateTime ? yMin : 0; }
        }

        private static RectangleF Normalize(PointF a, PointF b)
        {
            return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        private void DrawBars(Graphics g, PlotSeries series, double barWidth, int slot, int slots, List<HitRegion> regions)
        {
            BarSeriesView view = series.Series.View as BarSeriesView;
            double slotWidth = barWidth / slots;
            foreach (PlotItem item in series.Items)
            {
                double x0 = item.X - barWidth / 2 + slot * slotWidth;
                double y0 = series.Stacked ? item.Y0 : Baseline;
                RectangleF rect = Normalize(At(x0, y0), At(x0 + slotWidth, item.Y1));
                BarDrawOptions options = new BarDrawOptions { Color = series.Color };
                if (view != null)
                {
                    options.FillStyle = view.FillStyle.Clone();
                }
                chart.RaiseCustomDrawSeriesPoint(new CustomDrawSeriesPointEventArgs(item.Point, options));
                if (view != null && view.Shadow.Visible)
                {
                    using (SolidBrush shadow = new SolidBrush(view.Shadow.Color))
                    {
                        g.FillRectangle(shadow, rect.X + view.Shadow.Size, rect.Y + view.Shadow.Size, rect.Width, rect.Height);
                    }
                }
                RectangleGradientFillOptions gradient = options.FillStyle.Options as RectangleGradientFillOptions;
                if (options.FillStyle.FillMode == FillMode.Gradient && gradient != null && rect.Width >= 1 && rect.Height >= 1)
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, gradient.Color2, options.Color,
                        rotated ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(options.Color))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
                if (options.Border.Visible)
                {
                    using (Pen pen = new Pen(options.Border.Color.IsEmpty ? System.Windows.Forms.ControlPaint.Dark(options.Color) : options.Border.Color))
                    {
                        g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                    }
                }
                RectangleF hit = rect;
                if (rotated && hit.Width < 4)
                {
                    hit.Width = 4;
                }
                else if (!rotated && hit.Height < 4)
                {
                    hit.Y -= 4 - hit.Height;
                    hit.Height = 4;
                }
                regions.Add(new HitRegion { Bounds = hit, Object = series.Series, Point = item.Point });
            }
        }

        private void RaisePointEvents(PlotSeries series)
        {
            foreach (PlotItem item in series.Items)
            {
                chart.RaiseCustomDrawSeriesPoint(new CustomDrawSeriesPointEventArgs(item.Point, new DrawOptions { Color = series.Color }));
            }
        }

        private static void AddRoundRegion(List<HitRegion> regions, PointF center, float radius, PlotSeries series, SeriesPoint point)
        {
            regions.Add(new HitRegion
            {
                Bounds = new RectangleF(center.X - radius, center.Y - radius, radius * 2, radius * 2),
                Round = true,
                Object = series.Series,
                Point = point
            });
        }

        private void DrawPoints(Graphics g, PlotSeries series, List<HitRegion> regions)
        {
            PointSeriesView view = series.Series.View as PointSeriesView;
            float size = view != null ? Math.Max(2, view.PointMarkerOptions.Size) : 8;
            foreach (PlotItem item in series.Items)
            {
                DrawOptions options = new DrawOptions { Color = series.Color };
                chart.RaiseCustomDrawSeriesPoint(new CustomDrawSeriesPointEventArgs(item.Point, options));
                PointF center = At(item.X, item.Y1);
                using (SolidBrush brush = new SolidBrush(options.Color))
                {
                    g.FillEllipse(brush, center.X - size / 2, center.Y - size / 2, size, size);
                }
                AddRoundRegion(regions, center, Math.Max(size / 2, 5), series, item.Point);
            }
        }

        private PointF[] LinePoints(PlotSeries series)
        {
            List<PointF> points = new List<PointF>();
            foreach (PlotItem item in series.Items)
            {
                PointF p = At(item.X, item.Y1);
                if (series.Kind == ViewKind.StepLine && points.Count > 0)
                {
                    PointF previous = points[points.Count - 1];
                    points.Add(rotated ? new PointF(previous.X, p.Y) : new PointF(p.X, previous.Y));
                }
                points.Add(p);
            }
            return points.ToArray();
        }

        private void DrawLine(Graphics g, PlotSeries series, List<HitRegion> regions)
        {
            RaisePointEvents(series);
            PointF[] points = LinePoints(series);
            using (Pen pen = new Pen(series.Color, 2))
            {
                if (points.Length > 2 && series.Kind == ViewKind.Spline)
                {
                    g.DrawCurve(pen, points);
                }
                else if (points.Length > 1)
                {
                    g.DrawLines(pen, points);
                }
            }
            using (SolidBrush brush = new SolidBrush(series.Color))
            {
                foreach (PlotItem item in series.Items)
                {
                    PointF center = At(item.X, item.Y1);
                    g.FillEllipse(brush, center.X - 3, center.Y - 3, 6, 6);
                    AddRoundRegion(regions, center, 6, series, item.Point);
                }
            }
        }

        private void DrawArea(Graphics g, PlotSeries series, List<HitRegion> regions)
        {
            RaisePointEvents(series);
            if (series.Items.Count == 0)
            {
                return;
            }
            Native.ITransparableView transparable = series.Series.View as Native.ITransparableView;
            int alpha = 255 - (transparable != null ? transparable.Transparency : 0);
            List<PointF> outline = new List<PointF>();
            foreach (PlotItem item in series.Items)
            {
                outline.Add(At(item.X, item.Y1));
            }
            List<PointF> polygon = new List<PointF>(outline);
            for (int i = series.Items.Count - 1; i >= 0; i--)
            {
                PlotItem item = series.Items[i];
                polygon.Add(At(item.X, series.Stacked ? item.Y0 : Baseline));
            }
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(Math.Max(alpha, 40), series.Color)))
            {
                g.FillPolygon(brush, polygon.ToArray());
            }
            using (Pen pen = new Pen(series.Color, 2))
            {
                if (outline.Count > 1)
                {
                    g.DrawLines(pen, outline.ToArray());
                }
            }
            for (int i = 0; i < series.Items.Count; i++)
            {
                AddRoundRegion(regions, outline[i], 6, series, series.Items[i].Point);
            }
        }

        private void DrawSeriesLabels(Graphics g, PlotSeries series)
        {
            SeriesLabelBase label = series.Series.Label;
            if (label == null || !label.Visible)
            {
                return;
            }
            // Point labels are always drawn in the default system font and in black in this stub,
            // unlike DevExpress, where a series label has its own Font and TextColor.
            Font font = SystemFonts.DefaultFont;
            foreach (PlotItem item in series.Items)
            {
                if (item.Value == 0 && !label.ShowForZeroValues)
                {
                    continue;
                }
                string text;
                if (item.Point.DateTimeValues != null)
                {
                    text = item.Point.DateTimeValues[0].ToString();
                }
                else
                {
                    double value = series.Kind == ViewKind.FullStackedArea ? item.Y1 - item.Y0 : item.Value;
                    text = series.Series.PointOptions.ValueNumericOptions.FormatValue(value);
                }
                SizeF size = g.MeasureString(text, font);
                PointF end = At(item.X, item.Y1);
                PointF middle = rotated ? new PointF(end.X + 4 + size.Width / 2, end.Y) : new PointF(end.X, end.Y - 4 - size.Height / 2);
                if (series.Kind == ViewKind.StackedBar)
                {
                    // A stacked bar's label sits in the middle of its own segment.
                    middle = At(item.X, (item.Y0 + item.Y1) / 2);
                }
                if (!label.BackColor.IsEmpty)
                {
                    using (SolidBrush back = new SolidBrush(label.BackColor))
                    {
                        g.FillRectangle(back, middle.X - size.Width / 2, middle.Y - size.Height / 2, size.Width, size.Height);
                    }
                }
                DrawRotatedText(g, text, font, Brushes.Black, middle, 0);
            }
        }

        private void DrawLegend(Graphics g, List<PlotSeries> plot, RectangleF rect, float lineHeight)
        {
            Legend legend = chart.Legend;
            if (legend.Shadow.Visible)
            {
                using (SolidBrush shadow = new SolidBrush(legend.Shadow.Color))
                {
                    g.FillRectangle(shadow, rect.X + legend.Shadow.Size, rect.Y + legend.Shadow.Size, rect.Width, rect.Height);
                }
            }
            using (SolidBrush back = new SolidBrush(legend.BackColor))
            {
                g.FillRectangle(back, rect);
            }
            if (legend.Border.Visible)
            {
                using (Pen pen = new Pen(legend.Border.Color.IsEmpty ? Color.Gray : legend.Border.Color))
                {
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                }
            }
            float y = rect.Y + 4;
            foreach (PlotSeries series in plot)
            {
                using (SolidBrush box = new SolidBrush(series.Color))
                {
                    g.FillRectangle(box, rect.X + 6, y + (lineHeight - 10) / 2, 10, 10);
                }
                g.DrawString(series.LegendText, legend.Font, Brushes.Black,
                    new RectangleF(rect.X + 22, y + 2, rect.Width - 24, lineHeight), new StringFormat(StringFormatFlags.NoWrap));
                y += lineHeight;
            }
        }

        #endregion
    }
}
