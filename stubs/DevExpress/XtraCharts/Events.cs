// Stand-in for DevExpress XtraCharts (DevExpress.XtraCharts), a plain renderer: the chart's event
// arguments and handlers.
using System;

namespace DevExpress.XtraCharts
{
    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);
    public delegate void CustomDrawSeriesEventHandler(object sender, CustomDrawSeriesEventArgs e);
    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);
    public delegate void CustomDrawAxisLabelEventHandler(object sender, CustomDrawAxisLabelEventArgs e);
    public delegate void ChartZoomEventHandler(object sender, ChartZoomEventArgs e);

    /// <summary>
    /// Over a point: AdditionalObject is the SeriesPoint. Elsewhere in the chart, and on leaving
    /// it, it is null.
    /// </summary>
    public class HotTrackEventArgs : EventArgs
    {
        internal HotTrackEventArgs(object additionalObject)
        {
            AdditionalObject = additionalObject;
        }

        public object AdditionalObject { get; }
    }

    /// <summary>
    /// Raised once per series each time the chart is drawn, before the series and the legend.
    /// </summary>
    public class CustomDrawSeriesEventArgs : EventArgs
    {
        internal CustomDrawSeriesEventArgs(string legendText)
        {
            LegendText = legendText;
        }

        public string LegendText { get; set; }
    }

    /// <summary>
    /// Raised for each point as it is drawn; bars get BarDrawOptions.
    /// </summary>
    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        internal CustomDrawSeriesPointEventArgs(SeriesPoint point, DrawOptions drawOptions)
        {
            SeriesPoint = point;
            SeriesDrawOptions = drawOptions;
        }

        public SeriesPoint SeriesPoint { get; }
        public DrawOptions SeriesDrawOptions { get; }
    }

    public class AxisLabelItem
    {
        internal AxisLabelItem(AxisBase axis, double axisValueInternal, string text)
        {
            Axis = axis;
            AxisValueInternal = axisValueInternal;
            Text = text;
        }

        public AxisBase Axis { get; }
        public double AxisValueInternal { get; }

        /// <summary>
        /// An empty text draws no label.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// Raised for each axis label as it is drawn.
    /// </summary>
    public class CustomDrawAxisLabelEventArgs : EventArgs
    {
        internal CustomDrawAxisLabelEventArgs(AxisLabelItem item)
        {
            Item = item;
        }

        public AxisLabelItem Item { get; }
    }

    public enum ChartZoomEventType
    {
        ZoomIn,
        ZoomOut
    }

    /// <summary>
    /// Raised after a wheel zoom has been applied; the ranges are copies, so a handler may put the
    /// old bounds back on the axes.
    /// </summary>
    public class ChartZoomEventArgs : EventArgs
    {
        internal ChartZoomEventArgs(ChartZoomEventType type, AxisRange oldX, AxisRange oldY, AxisRange newX, AxisRange newY)
        {
            Type = type;
            OldAxisXRange = oldX;
            OldAxisYRange = oldY;
            NewAxisXRange = newX;
            NewAxisYRange = newY;
        }

        public ChartZoomEventType Type { get; }
        public AxisRange OldAxisXRange { get; }
        public AxisRange OldAxisYRange { get; }
        public AxisRange NewAxisXRange { get; }
        public AxisRange NewAxisYRange { get; }
    }
}
