using System.Drawing;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the global events count: one horizontal bar per log source type (Windows, text logs,
    /// syslog, SNMP, SQL) with its count. Used by GlobalEventCountMonitorPanel.
    /// </summary>
    public class GlobalEventCountChart : CountChart
    {
        public GlobalEventCountChart()
            : base(SeriesChartType.Bar, Color.FromArgb(5, 100, 146))
        {
        }
    }
}
