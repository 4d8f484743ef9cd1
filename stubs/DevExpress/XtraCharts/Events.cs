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
    /// Over a point: Object is its Series and AdditionalObject the SeriesPoint. Elsewhere in the
    /// chart: Object is the diagram, the legend or the chart, and AdditionalObject is null. On
    /// leaving the chart both are null.
    /// </summary>
    public class HotTrackEventArgs : EventArgs
    {
        internal HotTrackEventArgs(object obj, object additionalObject)
        {
            Object = obj;
            AdditionalObject = additionalObject;
        }

        public object Object { get; }
        public object AdditionalObject { get; }
    }

    /// <summary>
    /// Raised once per series each time the chart is drawn, before the series and the legend.
    /// </summary>
    public class CustomDrawSeriesEventArgs : EventArgs
    {
        internal CustomDrawSeriesEventArgs(Series series, string legendText, DrawOptions drawOptions)
        {
            Series = series;
            LegendText = legendText;
            SeriesDrawOptions = drawOptions;
        }

        public Series Series { get; }
        public string LegendText { get; set; }
        public DrawOptions SeriesDrawOptions { get; }
    }

    /// <summary>
    /// Raised for each point as it is drawn; bars get BarDrawOptions.
    /// </summary>
    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        internal CustomDrawSeriesPointEventArgs(Series series, SeriesPoint point, DrawOptions drawOptions)
        {
            Series = series;
            SeriesPoint = point;
            SeriesDrawOptions = drawOptions;
        }

        public Series Series { get; }
        public SeriesPoint SeriesPoint { get; }
        public DrawOptions SeriesDrawOptions { get; }
    }

    public class AxisLabelItem
    {
        internal AxisLabelItem(AxisBase axis, object axisValue, double axisValueInternal, string text)
        {
            Axis = axis;
            AxisValue = axisValue;
            AxisValueInternal = axisValueInternal;
            Text = text;
        }

        public AxisBase Axis { get; }
        public object AxisValue { get; }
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
