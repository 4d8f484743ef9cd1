using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// A chart of counts: one series of bars, named "Events", with each count shown on its bar.
    /// The panels bind their labels and counts to Chart.Series[0].Points.
    /// </summary>
    public class CountChart : UserControl
    {
        private readonly Chart chart;

        protected CountChart(SeriesChartType type, Color color)
        {
            chart = new Chart();
            chart.Dock = DockStyle.Fill;
            ChartArea area = new ChartArea("Default");
            area.AxisY.Title = "Events";
            chart.ChartAreas.Add(area);
            Series series = new Series("Events");
            series.Type = type;
            series.Color = color;
            series.ShowLabelAsValue = true;
            chart.Series.Add(series);
            Controls.Add(chart);
        }

        public Chart Chart
        {
            get { return chart; }
        }
    }
}
