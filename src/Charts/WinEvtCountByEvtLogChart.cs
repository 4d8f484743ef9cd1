using System.Drawing;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the Windows events count by event log: one horizontal bar per event log (Security,
    /// Application, System, Directory Service, DNS Server, File Replication Service, others) with
    /// its count. Used by WinEvtCountByEvtLog.
    /// </summary>
    public class WinEvtCountByEvtLogChart : CountChart
    {
        public WinEvtCountByEvtLogChart()
            : base(SeriesChartType.Bar, Color.FromArgb(77, 147, 240))
        {
        }
    }
}
