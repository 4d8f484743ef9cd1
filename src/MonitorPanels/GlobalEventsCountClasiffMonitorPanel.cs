/*
 * Shows a chart of message counts by classification, totalled over all machines. Two paths share
 * the six totals in yval under a lock. A "refreshData" request runs RefreshData on a background
 * worker, which reloads per-machine sums from LOG_STATS and adds each row through AddMachineStats.
 * A "machineStatsReceived" request adds live records through the same method. SetNewData then
 * rebinds the chart or, on the first update, starts the timer whose tick creates it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using EventsManagerStatus.Charts;
using monitorop.MonitorData;
using EventsManagerStatus.DatabaseModel;
using System.Data.SqlClient;
using System.ComponentModel;
using CommonUtils;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;


namespace EventsManagerStatus.MonitorPanels
{
    public class GlobalEventsCountClasiffMonitorPanel : MonitorPanel
    {
        #region Members

        #region Private Members

        private delegate void DelegateSetNewData();

        /// <summary>
        /// Returns one row per machine with six sums in the same order as yval; RefreshData adds
        /// the rows together again, so the grouping only splits the totals into rows.
        /// </summary>
        private const string query = "SELECT MACHINE, " +
                " SUM(CRITICAL_SEC_MSGS) AS SUM_CRITICAL, SUM(HIGH_SEC_MSGS) AS SUM_HIGH,  " +
                " SUM(MEDIUM_SEC_MSGS) AS SUM_MEDIUM,  SUM(LOW_SEC_MSGS) AS SUM_LOW, " +
                " SUM(UNCLASSIFIED_MSGS)AS SUM_UNCLASSIFIED, SUM(NOISE_MSGS)AS SUM_NOISE" +
                " FROM LOG_STATS" +
                " GROUP BY MACHINE";

        private DelegateSetNewData delegateSetNewData;

        private DatabaseGateway databaseGateway = new DatabaseGateway();

        /// <summary>
        /// Chart labels; index i names the total in yval[i] and the query's column i+1.
        /// </summary>
        private string[] xval = { Properties.Resources.critical, Properties.Resources.high, Properties.Resources.medium, Properties.Resources.low, 
                Properties.Resources.unclassified, Properties.Resources.noise};
        /// <summary>
        /// Live stats arrive on the page's queue thread and the refresh runs on the worker's, so
        /// both change the totals only under lock (yval).
        /// </summary>
        private double[] yval = new double[6];

        /// <summary>
        /// Set only by an "updateUserRights" request and read when the context menu opens.
        /// </summary>
        private UserRightsPolicy userRights;

        private string selectSql = "";

        #endregion

        #endregion

        #region Constructors

        public GlobalEventsCountClasiffMonitorPanel()
        {
            InitializeComponent();

            contextMenuStrip.Renderer = new LandetroAppFramework.UI.ToolStrips.ContextMenuStripRenderer();

            delegateSetNewData = new DelegateSetNewData(SetNewData);

            // The query has no parameters, so its text is fixed here for every refresh.
            selectSql = query;
        }
        #endregion

        /// <summary>
        /// Adds one record's six counts to the running totals without any reset; both callers hold
        /// the yval lock. Example: a record with 3 critical and 10 noise messages raises yval[0] by
        /// 3 and yval[5] by 10.
        /// </summary>
        private void AddMachineStats(MachineStats machineStats)
        {
            yval[0] += machineStats.CriticalSecMessages;
            yval[1] += machineStats.HighSecMessages;
            yval[2] += machineStats.MediumSecMessages;
            yval[3] += machineStats.LowSecMessages;
            yval[4] += machineStats.UnclassifiedMessages;
            yval[5] += machineStats.NoiseMessages;
        }

        /// <summary>
        /// Called when new statistics are received
        /// </summary>
        /// <param name="machineStats">list of statistics</param>
        private void ReceivedNewStats(List<MachineStats> machineStats)
        {
            try
            {
                lock (yval)
                {
                    // Every record is added whatever its machine or log name; there is no category
                    // filter here.
                    for (int i = 0; i < machineStats.Count; i++)
                    {
                        AddMachineStats(machineStats[i]);                    
                    }
                }

                // Before the chart exists counts only accumulate. Afterwards Invoke runs
                // SetNewData on the chart's UI thread and waits for it.
                if (eventsTypeByClassificationChart != null)
                {
                    this.eventsTypeByClassificationChart.Invoke(delegateSetNewData);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Called when a refresh is needed
        /// 
        /// Execute the query for a refresh
        /// </summary>
        private void RefreshData()
        {
            try
            {
                // Held for the whole query so live records cannot be added between the reset and
                // the database sums.
                lock (yval)
                {
                
                    // Zeroed first because AddMachineStats only adds; without this each refresh
                    // would stack on the last one. It also means a disconnected backend leaves
                    // zeros.
                    for (int i = 0; i < yval.Length; i++)
                    {                    
                        yval[i] = 0;
                    }

                    // Connection state is asked of the backend status panel; the reply is cast to
                    // bool.
                    if ((bool)PanelsCreator.SendRequest(base.Name, "BackendStatusMonitorPanel", "isConnected", null))
                    {
                        databaseGateway.CmdText = selectSql;
                        SqlDataReader reader = databaseGateway.GetData();
                        while (reader.Read())
                        {
                            try
                            {
                                // A fresh record is made for each row; NULL columns are left unset
                                // on it rather than read.
                                MachineStats machineStats = new MachineStats();
                                if (!reader.IsDBNull(0))
                                {                                
                                    // The machine name is stored, but AddMachineStats does not use
                                    // it.
                                    machineStats.Machine = reader.GetString(0);
                                }

                                if (!reader.IsDBNull(1))
                                {
                                    machineStats.CriticalSecMessages = reader.GetInt32(1);
                                }

                                if (!reader.IsDBNull(2))
                                {
                                    machineStats.HighSecMessages = reader.GetInt32(2);
                                }

                                if (!reader.IsDBNull(3))
                                {
                                    machineStats.MediumSecMessages = reader.GetInt32(3);
                                }

                                if (!reader.IsDBNull(4))
                                {
                                    machineStats.LowSecMessages = reader.GetInt32(4);
                                }

                                if (!reader.IsDBNull(5))
                                {
                                    machineStats.UnclassifiedMessages = reader.GetInt32(5);
                                }

                                if (!reader.IsDBNull(6))
                                {
                                    machineStats.NoiseMessages = reader.GetInt32(6);
                                }
                                // Reached only when every column read succeeds. A failure above is
                                // logged and skips the whole row, so a partly read machine adds
                                // nothing.
                                AddMachineStats(machineStats);

                            }
                            catch(Exception ex)
                            {
                                LANDETROLog.LogError("Exception: {0}", ex.Message);
                            }
                        }
                        reader.Close();
                        databaseGateway.CloseConnection();
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
            finally
            {
                // Also after a failed read, so the reader and the connection are released.
                databaseGateway.CloseConnection();
            }
        }

        /// <summary>
        /// Called when we need a refresh is completed.
        /// 
        /// Update the chart with new values or we show the chart if is hidden.
        /// </summary>
        private void SetNewData()
        {
            try
            {
                // A null chart means the first update, so the timer is started, and its tick
                // creates and binds the chart.
                if (eventsTypeByClassificationChart != null)
                {
                    eventsTypeByClassificationChart.Chart.Series[0].Points.DataBindXY(xval, new IEnumerable[] { yval });
                }
                else
                {
                    timer.Start();
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Return true if all data are equal to 0
        /// </summary>
        private bool HasOnlyNullValues()
        {
            try
            {
                // Any non-zero total ends the scan early; the Clear Statistics item uses the
                // result to stay disabled when nothing has been counted.
                for (int i = 0; i < yval.Length; i++)
                {
                    if (yval[i] != 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
            return true;
        }

        /// <summary>
        /// When the refresh thread is invoked call the refreshdata
        /// </summary>
        private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker's thread and only fills yval; no controls are touched here.
            this.RefreshData();
        }

        /// <summary>
        /// Call setNewData when RefreshData is completed
        /// </summary>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs once the worker finishes, whether or not data was read.
            this.SetNewData();
        }

        /// <summary>
        /// Show chart when the timer procs
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the chart is created only once; later updates go through
            // SetNewData's non-null branch.
            timer.Stop();
            lblLoading.Hide();

            eventsTypeByClassificationChart = new EventsTypeByClassificationChart();
            eventsTypeByClassificationChart.Dock = System.Windows.Forms.DockStyle.Fill;
            eventsTypeByClassificationChart.Parent = this.panel;

            eventsTypeByClassificationChart.Chart.Series[0].Points.DataBindXY(xval, new IEnumerable[] { yval });

            panel.Show();
        }

        /// <summary>
        /// When the user clicks on ClearStatistics
        /// </summary>
        private void clearStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only sends the request; this handler does not change the totals itself.
            PanelsCreator.SendRequest(base.Name, "", "clearStatistics", new Object[] { "" });
        }

        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While the loading label is visible the menu is not opened at all.
            if (lblLoading.Visible)
            {
                e.Cancel = true;
            }
            else
            {
                // Enabled only when the Monitor.ClearStatistics policy holds all of Modify, Read
                // and Write and some total is non-zero. Example: Read and Write alone mask to a
                // value lacking Modify, so the item is disabled.
                clearStatisticsToolStripMenuItem.Enabled = ((userRights.GetRightPolicy("Monitor.ClearStatistics") & (UserRightsPolicy.Rights.Modify | UserRightsPolicy.Rights.Read | UserRightsPolicy.Rights.Write)) == (UserRightsPolicy.Rights.Modify | UserRightsPolicy.Rights.Read | UserRightsPolicy.Rights.Write)) && !HasOnlyNullValues();
            }
        }

        #region Override Methods
        /// <summary>
        /// Handle the messages
        /// </summary>
        /// <param name="senderId"> Id of the monitor panel who send this message</param>
        /// <param name="method"> The message type </param>
        /// <param name="list"> Parameters for the message</param>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            // Method names are compared ignoring case; this panel has no "showChart" case, and
            // every call returns null.
            if (String.Compare(method, "refreshData", true) == 0)
            {
                // An optional first argument "refreshConnection" refreshes the gateway connection
                // before the query.
                if (list.Length > 0 && String.Compare((string)list[0], "refreshConnection", true) == 0)
                {
                    databaseGateway.RefreshConnection();
                }
                // A refresh requested while the worker is busy is dropped, not queued.
                if (!backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.RunWorkerAsync();
                }
            }
            else if (String.Compare(method, "machineStatsReceived", true) == 0)
            {
                // list[0] must be a List<MachineStats>; any other type throws here, outside
                // ReceivedNewStats's catch.
                ReceivedNewStats((List<MachineStats>)list[0]);
            }
            else if (String.Compare(method, "cancelWorker", true) == 0)
            {
                if (backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.CancelAsync();
                }
            }
            else if (String.Compare(method, "updateUserRights", true) == 0)
            {
                userRights = (UserRightsPolicy)list[0];
            }
            return null;
        }

        #endregion
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRefreshData;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Panel panel;
        /// <summary>
        /// Null until timer_Tick creates it; the null checks choose between rebinding and deferred
        /// creation.
        /// </summary>
        private EventsTypeByClassificationChart eventsTypeByClassificationChart;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearStatisticsToolStripMenuItem;

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalEventsCountClasiffMonitorPanel));
            this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
            this.lblLoading = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.panel = new System.Windows.Forms.Panel();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlClient.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.lblLoading);
            this.pnlClient.Controls.Add(this.panel);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            // 
            // backgroundWorkerRefreshData
            // 
            this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
            this.backgroundWorkerRefreshData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefreshData_DoWork);
            this.backgroundWorkerRefreshData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefreshData_RunWorkerCompleted);
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // panel
            // 
            this.panel.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearStatisticsToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // clearStatisticsToolStripMenuItem
            // 
            this.clearStatisticsToolStripMenuItem.Name = "clearStatisticsToolStripMenuItem";
            resources.ApplyResources(this.clearStatisticsToolStripMenuItem, "clearStatisticsToolStripMenuItem");
            this.clearStatisticsToolStripMenuItem.Click += new System.EventHandler(this.clearStatisticsToolStripMenuItem_Click);
            // 
            // GlobalEventsCountClasiffMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Image = Properties.Resources.PieChart16;
            this.Name = "GlobalEventsCountClasiffMonitorPanel";
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.pnlClient.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
