using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the Windows events count by event log: one horizontal bar per event log (Security,
    /// Application, System, Directory Service, DNS Server, File Replication Service, others) with
    /// its count. Used by WinEvtCountByEvtLog.
    /// </summary>
    public class WinEvtCountByEvtLogChart : UserControl
    {
        private readonly Chart chart;

        public WinEvtCountByEvtLogChart()
        {
            chart = new Chart();
            chart.Dock = DockStyle.Fill;
            ChartArea area = new ChartArea("Default");
            area.AxisY.Title = "Events";
            chart.ChartAreas.Add(area);
            Series series = new Series("Events");
            series.Type = SeriesChartType.Bar;
            series.Color = Color.FromArgb(77, 147, 240);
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
