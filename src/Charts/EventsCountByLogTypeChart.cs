using System.Drawing;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the events count by log type: one horizontal bar per log type (Oracle, SQL, SNMP,
    /// syslog, text logs, Windows) with its count. Used by EventsCountByLogType.
    /// </summary>
    public class EventsCountByLogTypeChart : CountChart
    {
        public EventsCountByLogTypeChart()
            : base(SeriesChartType.Bar, Color.FromArgb(0, 170, 255))
        {
        }
    }
}
