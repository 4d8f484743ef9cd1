using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using EventsManagerStatus.Properties;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of today's events count: one line per log type over the 15-minute slots of the day,
    /// in the order that TodayEventsCountMonitorPanel indexes them: 0 Windows, 1 text logs (W3C),
    /// 2 syslog, 3 SNMP, 4 SQL, 5 Oracle. The panel adds points with AddXY(date.ToOADate(), count)
    /// from midnight up to now; the X axis spans today, midnight to midnight.
    /// </summary>
    public class TodayEventsCountChart : UserControl
    {
        private readonly Chart chart;

        public TodayEventsCountChart()
        {
            string[] names = { Resources.windowsEvents, Resources.textLogs, Resources.syslogEvents,
                               Resources.snmpEvents, Resources.sqlEvents, Resources.oracleEvents };
            Color[] colors = { Color.FromArgb(0, 170, 255), Color.FromArgb(5, 100, 146), Color.FromArgb(226, 76, 26),
                               Color.FromArgb(252, 184, 77), Color.FromArgb(77, 147, 240), Color.FromArgb(191, 0, 191) };

            chart = new Chart();
            chart.Dock = DockStyle.Fill;
            ChartArea area = new ChartArea("Default");
            area.AxisX.Title = "Time";
            area.AxisX.LabelStyle.Format = "HH:mm";
            area.AxisY.Title = "Events";
            area.AxisY.Minimum = 0;
            chart.ChartAreas.Add(area);
            chart.Legends.Add(new Legend("Default"));
            for (int i = 0; i < names.Length; i++)
            {
                Series series = new Series(names[i]);
                series.Type = SeriesChartType.Line;
                series.XValueType = ChartValueTypes.DateTime;
                series.Color = colors[i];
                series.BorderWidth = 2;
                chart.Series.Add(series);
            }
            Controls.Add(chart);
            Initialize();
        }

        /// <summary>
        /// The chart; the panel fills Series[0] to Series[5].Points.
        /// </summary>
        public Chart Chart
        {
            get { return chart; }
        }

        /// <summary>
        /// Starts a new day: the X axis spans today from midnight to midnight and every series is
        /// emptied. The six series stay, so the panel's loops over Series still find them.
        /// </summary>
        public void Initialize()
        {
            ChartArea area = chart.ChartAreas[0];
            area.AxisX.Minimum = DateTime.Today.ToOADate();
            area.AxisX.Maximum = DateTime.Today.AddDays(1).ToOADate();
            foreach (Series series in chart.Series)
            {
                series.Points.Clear();
            }
            chart.Invalidate();
        }
    }
}
