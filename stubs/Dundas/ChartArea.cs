// Stand-in for Dundas Chart for Windows Forms (Dundas.Charting.WinControl): the chart area with its
// two axes, and the legend, with only the settings that the project's charts use.
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    public class ChartArea
    {
        public ChartArea(string name)
        {
            Name = name;
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public string Name { get; set; }

        /// <summary>
        /// The category or X axis: along the bottom, or along the left for Bar series.
        /// </summary>
        public Axis AxisX { get; private set; }

        /// <summary>
        /// The value axis: along the left, or along the bottom for Bar series.
        /// </summary>
        public Axis AxisY { get; private set; }
    }

    public class Axis
    {
        public Axis()
        {
            Title = "";
            Minimum = double.NaN;
            Maximum = double.NaN;
            LabelStyle = new LabelStyle();
        }

        public string Title { get; set; }

        /// <summary>
        /// Lowest value shown; NaN means from the data (0 for values).
        /// </summary>
        public double Minimum { get; set; }

        /// <summary>
        /// Highest value shown; NaN means from the data.
        /// </summary>
        public double Maximum { get; set; }

        public LabelStyle LabelStyle { get; private set; }
    }

    public class LabelStyle
    {
        public LabelStyle()
        {
            Format = "";
        }

        /// <summary>
        /// .NET format string of the axis labels, e.g. "HH:mm" for dates or "#,0" for numbers.
        /// </summary>
        public string Format { get; set; }
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
    }

    /// <summary>
    /// The legend is drawn below the chart area when enabled and the chart has several series.
    /// </summary>
    public class Legend
    {
        public Legend(string name)
        {
            Name = name;
            Enabled = true;
        }

        public string Name { get; set; }

        public bool Enabled { get; set; }
    }

    public class LegendCollection : Collection<Legend>
    {
    }
}
