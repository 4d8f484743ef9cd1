using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the events count by classification: one column per severity (critical, high,
    /// medium, low, unclassified, noise) with its count on top. Used by
    /// EventsCountByClassificationMonitorPanel and GlobalEventsCountClasiffMonitorPanel.
    /// </summary>
    public class EventsTypeByClassificationChart : UserControl
    {
        private readonly Chart chart;

        public EventsTypeByClassificationChart()
        {
            chart = new Chart();
            chart.Dock = DockStyle.Fill;
            ChartArea area = new ChartArea("Default");
            area.AxisY.Title = "Events";
            chart.ChartAreas.Add(area);
            Series series = new Series("Events");
            series.Type = SeriesChartType.Column;
            series.Color = Color.FromArgb(226, 76, 26);
            series.ShowLabelAsValue = true;
            chart.Series.Add(series);
            Controls.Add(chart);
        }

        /// <summary>
        /// The chart; the panel binds its labels and counts to Series[0].Points.
        /// </summary>
        public Chart Chart
        {
            get { return chart; }
        }
    }
}
