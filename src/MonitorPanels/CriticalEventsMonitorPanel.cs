using System.Windows.Forms;

namespace EventsManagerStatus.MonitorPanels
{
    /// <summary>
    /// The critical events panel of the General view: it holds the critical events chart, a
    /// ChecksMonitorTab, shows the tab's title and hands the tab every request it gets.
    /// </summary>
    public class CriticalEventsMonitorPanel : MonitorPanel
    {
        private readonly ChecksMonitorTab checksMonitorTab = new ChecksMonitorTab();

        public CriticalEventsMonitorPanel()
        {
            Name = "CriticalEventsMonitorPanel";
            checksMonitorTab.Dock = DockStyle.Fill;
            checksMonitorTab.IsVisible = true;
            pnlClient.Controls.Add(checksMonitorTab);
            Title = checksMonitorTab._Title;
        }

        public override object OnRequest(string senderId, string method, params object[] list)
        {
            return checksMonitorTab.OnRequest(senderId, method, list);
        }
    }
}
