// Stand-in for Dundas Chart for Windows Forms (Dundas.Charting.WinControl): a chart series, its
// collection and the chart and value types that the project's charts set.
using System.Collections.ObjectModel;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// How a series is drawn: Bar is horizontal bars, Column vertical bars.
    /// </summary>
    public enum SeriesChartType
    {
        Bar,
        Column,
        Line
    }

    /// <summary>
    /// What the X values of a series are. With DateTime they are OLE Automation dates.
    /// </summary>
    public enum ChartValueTypes
    {
        Auto,
        DateTime
    }

    public class Series
    {
        private readonly DataPointCollection points;

        public Series(string name)
        {
            Name = name;
            Type = SeriesChartType.Column;
            Color = Color.FromArgb(0, 170, 255);
            BorderWidth = 1;
            XValueType = ChartValueTypes.Auto;
            points = new DataPointCollection(this);
        }

        public string Name { get; set; }

        public SeriesChartType Type { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// Line width of Line series.
        /// </summary>
        public int BorderWidth { get; set; }

        /// <summary>
        /// When true, each point's value is written on or above its bar.
        /// </summary>
        public bool ShowLabelAsValue { get; set; }

        public ChartValueTypes XValueType { get; set; }

        public DataPointCollection Points
        {
            get { return points; }
        }

        /// <summary>
        /// The chart that holds this series, set when it is added to Chart.Series.
        /// </summary>
        internal Chart Chart { get; set; }
    }

    public class SeriesCollection : Collection<Series>
    {
        private readonly Chart chart;

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (Series series in this)
            {
                series.Chart = null;
            }
            base.ClearItems();
            chart.Invalidate();
        }
    }
}
