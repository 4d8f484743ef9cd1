using System.Drawing;
using Dundas.Charting.WinControl;

namespace EventsManagerStatus.Charts
{
    /// <summary>
    /// Chart of the events count by classification: one column per severity (critical, high,
    /// medium, low, unclassified, noise) with its count on top. Used by
    /// EventsCountByClassificationMonitorPanel and GlobalEventsCountClasiffMonitorPanel.
    /// </summary>
    public class EventsTypeByClassificationChart : CountChart
    {
        public EventsTypeByClassificationChart()
            : base(SeriesChartType.Column, Color.FromArgb(226, 76, 26))
        {
        }
    }
}
