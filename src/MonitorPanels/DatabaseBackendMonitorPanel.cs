using System.Windows.Forms;

namespace EventsManagerStatus.MonitorPanels
{
    /// <summary>
    /// Implements a panel to show backend database status
    /// </summary>
    public partial class DatabaseBackendMonitorPanel : MonitorPanel
    {
        /// <summary>
        /// Initializes an instance of this class
        /// </summary>
        public DatabaseBackendMonitorPanel()
        {
            // Layout, labels, tooltip and the dbconfig image all come from the designer and its
            // resources.
            InitializeComponent();
        }

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }
    }
}
