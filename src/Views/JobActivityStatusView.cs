namespace EventsManagerStatus.Views
{
    /// <summary>The Job Activity view: maintenance jobs, operational history and syslog messages.</summary>
    public class JobActivityStatusView : StatusView
    {
        public JobActivityStatusView(IMonitorPanelsCreator panelsCreator)
        {
            this.panelsCreator = panelsCreator;
            Title = Properties.Resources.jobActivity;
            TitleDescription = Properties.Resources.jobActivityDescription;
            ViewInfoId = "Job Activity";
        }
    }
}
