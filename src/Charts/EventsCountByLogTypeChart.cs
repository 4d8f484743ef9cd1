using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the events count by log type: one horizontal bar per log type (Oracle, SQL, SNMP,
    /// syslog, text logs, Windows) with its count. Used by EventsCountByLogType.
    /// </summary>
    public class EventsCountByLogTypeChart : UserControl
    {
        private readonly Chart chart;

        public EventsCountByLogTypeChart()
        {
            chart = new Chart();
            chart.Dock = DockStyle.Fill;
            ChartArea area = new ChartArea("Default");
            area.AxisY.Title = "Events";
            chart.ChartAreas.Add(area);
            Series series = new Series("Events");
            series.Type = SeriesChartType.Bar;
            series.Color = Color.FromArgb(0, 170, 255);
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
