using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the global events count: one horizontal bar per log source type (Windows, text logs,
    /// syslog, SNMP, SQL) with its count. Used by GlobalEventCountMonitorPanel.
    /// </summary>
    public class GlobalEventCountChart : UserControl
    {
        private readonly Chart chart;

        public GlobalEventCountChart()
        {
            chart = new Chart();
            chart.Dock = DockStyle.Fill;
            ChartArea area = new ChartArea("Default");
            area.AxisY.Title = "Events";
            chart.ChartAreas.Add(area);
            Series series = new Series("Events");
            series.Type = SeriesChartType.Bar;
            series.Color = Color.FromArgb(5, 100, 146);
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
