/*
 * Builds a status panel whose labels and link labels for syslog and SNMP ports over TCP and UDP,
 * loading and not-available labels, and a cancellable background worker are laid out from
 * resources in InitializeComponent. Each ServerState holds one listener's port text and enabled
 * and running flags. The panel also holds a user rights policy and license and service flags.
 */
using System.ComponentModel;
using System.Windows.Forms;
using monitorop;
using monitorop.MonitorData;
using System.Drawing;

using className = EventsManagerStatus.MonitorPanels.SyslogServerStatusMonitorPanel;
using Microsoft.Win32;
using System.ServiceProcess;


namespace EventsManagerStatus.MonitorPanels
{
	public class SyslogServerStatusMonitorPanel : MonitorPanel
	{
		private bool isServiceRunning;

		// Syslog and snmp
		internal class ServerState
		{
			/// <summary>
			/// Defaults: empty port text, disabled and not running.
			/// </summary>
			private string port		= "";
			private bool enabled	= false;
			private bool running	= false;

			public string Port
			{
				set { port = value; }
				get { return port; }
			}

			public bool Enabled
			{
				set { enabled = value; }
				get { return enabled; }
			}

			public bool Running
			{
				set { running = value; }
				get { return running; }
			}
		}
		
		private CommonUtils.UserRightsPolicy userRights;
		
		/// <summary>
		/// One ServerState for each protocol and transport pair: syslog and SNMP, each over TCP and
		/// UDP.
		/// </summary>
		private ServerState syslogTcpServer;
		private ServerState syslogUdpServer;
		private ServerState snmpTcpServer;
		private ServerState snmpUdpServer;
		
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label lblLoading;
		private System.Windows.Forms.Label lblSyslogPortTcp;
		private System.Windows.Forms.Label lblPlaceHolder;
		private System.ComponentModel.BackgroundWorker backgroundWorkerRefreshData;
		private bool hasSyslogLicense = true;
		private System.Windows.Forms.Label lblNotAvailable;
		private System.Windows.Forms.LinkLabel lblSyslogPortValueTcp;
		private System.Windows.Forms.LinkLabel lblSNMPPortValueTcp;
		private System.Windows.Forms.Label lblSNMPPortTcp;
		private System.Windows.Forms.LinkLabel lblSyslogPortValueUdp;
		private System.Windows.Forms.Label lblSyslogPortUdp;
		private System.Windows.Forms.LinkLabel lblSNMPPortValueUdp;
		private System.Windows.Forms.Label lblSNMPPortUdp;

		public SyslogServerStatusMonitorPanel()
		{
			// Creates the controls and applies their localized layout from the resource file.
			InitializeComponent();
		}

        #region Component Designer generated code
        /// <summary>
        /// Disposes the component container when one exists, then the base panel.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyslogServerStatusMonitorPanel));
			this.panel = new System.Windows.Forms.Panel();
			this.lblSNMPPortValueUdp = new System.Windows.Forms.LinkLabel();
			this.lblSNMPPortUdp = new System.Windows.Forms.Label();
			this.lblSyslogPortValueUdp = new System.Windows.Forms.LinkLabel();
			this.lblSyslogPortUdp = new System.Windows.Forms.Label();
			this.lblSNMPPortValueTcp = new System.Windows.Forms.LinkLabel();
			this.lblSNMPPortTcp = new System.Windows.Forms.Label();
			this.lblSyslogPortValueTcp = new System.Windows.Forms.LinkLabel();
			this.lblSyslogPortTcp = new System.Windows.Forms.Label();
			this.lblPlaceHolder = new System.Windows.Forms.Label();
			this.lblLoading = new System.Windows.Forms.Label();
			this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
			this.lblNotAvailable = new System.Windows.Forms.Label();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlClient
			// 
			resources.ApplyResources(this.pnlClient, "pnlClient");
			// 
			// panel
			// 
			resources.ApplyResources(this.panel, "panel");
			this.panel.Controls.Add(this.lblSNMPPortValueUdp);
			this.panel.Controls.Add(this.lblSNMPPortUdp);
			this.panel.Controls.Add(this.lblSyslogPortValueUdp);
			this.panel.Controls.Add(this.lblSyslogPortUdp);
			this.panel.Controls.Add(this.lblSNMPPortValueTcp);
			this.panel.Controls.Add(this.lblSNMPPortTcp);
			this.panel.Controls.Add(this.lblSyslogPortValueTcp);
			this.panel.Controls.Add(this.lblSyslogPortTcp);
			this.panel.Controls.Add(this.lblPlaceHolder);
			this.panel.Name = "panel";
			// 
			// lblSNMPPortValueUdp
			// 
			resources.ApplyResources(this.lblSNMPPortValueUdp, "lblSNMPPortValueUdp");
			this.lblSNMPPortValueUdp.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lblSNMPPortValueUdp.Name = "lblSNMPPortValueUdp";
			// 
			// lblSNMPPortUdp
			// 
			resources.ApplyResources(this.lblSNMPPortUdp, "lblSNMPPortUdp");
			this.lblSNMPPortUdp.Name = "lblSNMPPortUdp";
			// 
			// lblSyslogPortValueUdp
			// 
			resources.ApplyResources(this.lblSyslogPortValueUdp, "lblSyslogPortValueUdp");
			this.lblSyslogPortValueUdp.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lblSyslogPortValueUdp.Name = "lblSyslogPortValueUdp";
			// 
			// lblSyslogPortUdp
			// 
			resources.ApplyResources(this.lblSyslogPortUdp, "lblSyslogPortUdp");
			this.lblSyslogPortUdp.Name = "lblSyslogPortUdp";
			// 
			// lblSNMPPortValueTcp
			// 
			resources.ApplyResources(this.lblSNMPPortValueTcp, "lblSNMPPortValueTcp");
			this.lblSNMPPortValueTcp.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lblSNMPPortValueTcp.Name = "lblSNMPPortValueTcp";
			// 
			// lblSNMPPortTcp
			// 
			resources.ApplyResources(this.lblSNMPPortTcp, "lblSNMPPortTcp");
			this.lblSNMPPortTcp.Name = "lblSNMPPortTcp";
			// 
			// lblSyslogPortValueTcp
			// 
			this.lblSyslogPortValueTcp.LinkColor = System.Drawing.Color.RoyalBlue;
			resources.ApplyResources(this.lblSyslogPortValueTcp, "lblSyslogPortValueTcp");
			this.lblSyslogPortValueTcp.Name = "lblSyslogPortValueTcp";
			// 
			// lblSyslogPortTcp
			// 
			resources.ApplyResources(this.lblSyslogPortTcp, "lblSyslogPortTcp");
			this.lblSyslogPortTcp.Name = "lblSyslogPortTcp";
			// 
			// lblPlaceHolder
			// 
			resources.ApplyResources(this.lblPlaceHolder, "lblPlaceHolder");
			this.lblPlaceHolder.Name = "lblPlaceHolder";
			// 
			// lblLoading
			// 
			resources.ApplyResources(this.lblLoading, "lblLoading");
			this.lblLoading.Name = "lblLoading";
			// 
			// backgroundWorkerRefreshData
			// 
			this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
			// 
			// lblNotAvailable
			// 
			resources.ApplyResources(this.lblNotAvailable, "lblNotAvailable");
			this.lblNotAvailable.Name = "lblNotAvailable";
			// 
			// SyslogServerStatusMonitorPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel);
			this.Controls.Add(this.lblLoading);
			this.Controls.Add(this.lblNotAvailable);
			this.Image = global::EventsManagerStatus.Properties.Resources.Services16;
			this.Name = "SyslogServerStatusMonitorPanel";
			this.Controls.SetChildIndex(this.pnlClient, 0);
			this.Controls.SetChildIndex(this.lblNotAvailable, 0);
			this.Controls.SetChildIndex(this.lblLoading, 0);
			this.Controls.SetChildIndex(this.panel, 0);
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
		#endregion
	}    
}
