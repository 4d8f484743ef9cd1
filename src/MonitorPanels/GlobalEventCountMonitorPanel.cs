/*
 * Shows a chart of scanned-message totals for five log categories, each defined by a list of log
 * names, and reports their sum. Two paths share the totals in yval under a lock. A "refreshData"
 * request runs RefreshData on a background worker, which reloads all five sums from LOG_STATS. A
 * "machineStatsReceived" request adds live counts through ReceivedNewStats. The name lists are
 * fetched once through PanelsCreator and are used both to build the SQL and to route live stats.
 * After each update SetNewData rebinds the chart, or on the first update starts the timer whose
 * tick creates it, and then sends the grand total onward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
    public class GlobalEventCountMonitorPanel : MonitorPanel
    {
        #region Members

        #region Private Members

        private delegate void DelegateSetNewData();
        /// <summary>
        /// Five single-row subqueries, one per category, are cross joined, so the result is exactly
        /// one row with five sum columns in the order of xval and yval. Placeholders {0} to {4}
        /// take the IN lists built by ListToString. A category whose names match no rows yields a
        /// NULL sum, which RefreshData leaves at zero.
        /// </summary>
        private const string query = "SELECT SELECT_WIN.SUM_WIN, SELECT_W3C.SUM_W3C, SELECT_SYSLOG.SUM_SYSLOG, SELECT_SNMP.SUM_SNMP " +
                " , SELECT_SQL.SUM_SQL" +
                " FROM (SELECT SUM(SCANNED_MESSAGES) AS SUM_WIN FROM LOG_STATS WHERE (LOG_NAME IN ({0}))) AS SELECT_WIN CROSS JOIN " +
                "(SELECT  SUM(SCANNED_MESSAGES) AS SUM_W3C FROM LOG_STATS AS LOG_STATS_1 WHERE (LOG_NAME IN ({1}))) AS SELECT_W3C " +
                "CROSS JOIN (SELECT SUM(SCANNED_MESSAGES) AS SUM_SYSLOG FROM LOG_STATS AS LOG_STATS_2 WHERE (LOG_NAME IN ({2}))) AS SELECT_SYSLOG CROSS JOIN " +
                "(SELECT SUM(SCANNED_MESSAGES) AS SUM_SNMP FROM LOG_STATS AS LOG_STATS_3 WHERE (LOG_NAME IN ({3}))) AS SELECT_SNMP CROSS JOIN " +
                "(SELECT SUM(SCANNED_MESSAGES) AS SUM_SQL FROM LOG_STATS AS LOG_STATS_4 WHERE (LOG_NAME IN ({4}))) AS SELECT_SQL";

        /// <summary>
        /// Cached delegate to SetNewData, handed to Control.Invoke when live stats must redraw the
        /// chart on its UI thread.
        /// </summary>
        private DelegateSetNewData delegateSetNewData;

        private DatabaseGateway databaseGateway = new DatabaseGateway();

        /// <summary>
        /// Stays empty until GetLogNames formats the query with the loaded log names.
        /// </summary>
        private string selectSql = "";

        /// <summary>
        /// Null until GetLogNames runs, so it also marks whether the five name lists have been
        /// loaded; the other four lists are assigned together with it.
        /// </summary>
        private List<string> winLogs;

        private List<string> w3cLogs;

        private List<string> sysLogs;

        private List<string> snmpLogs;

        private List<string> sqlLogs;

        /// <summary>
        /// Chart labels; index i names the total in yval[i] and the query's column i.
        /// </summary>
        private string[] xval = { Properties.Resources.windowsEvents, Properties.Resources.textLogs, Properties.Resources.syslogEvents, Properties.Resources.snmpEvents, Properties.Resources.sqlEvents};
        /// <summary>
        /// Live stats arrive on the page's queue thread and the refresh runs on the worker's, so
        /// both change the totals, and load the name lists, only under lock (yval).
        /// </summary>
        private double[] yval = new double[5];

        /// <summary>
        /// Set only by an "updateUserRights" request and read when the context menu opens.
        /// </summary>
        private UserRightsPolicy userRights;
        #endregion

        #endregion

        #region Constructors

        public GlobalEventCountMonitorPanel()
        {
            InitializeComponent();

            contextMenuStrip.Renderer = new LandetroAppFramework.UI.ToolStrips.ContextMenuStripRenderer();

            delegateSetNewData = new DelegateSetNewData(SetNewData);
        }
        #endregion

        /// <summary>
        /// Builds the body of a SQL IN list: each name becomes an N'...' literal with single quotes
        /// doubled, joined by commas. A null entry becomes an empty literal and an empty list
        /// returns NULL, which matches no name, since SQL Server refuses an empty IN list.
        /// Example: {"System", "a'b"} gives N'System',N'a''b'.
        /// </summary>
        private string ListToString(List<string> list)
        {
            string logs = "NULL";

            if (list.Count > 0)
            {
                logs = "";
                // The loop stops before the last name so that name can be appended after it
                // without a trailing comma.
                for (int i = 0; i < list.Count - 1; i++)
                {
                    logs += "N'" + (list[i] ?? "").Replace("'", "''") + "',";
                }

                logs += "N'" + (list[list.Count - 1] ?? "").Replace("'", "''") + "'";
            }

            return logs;
        }

        private void GetLogNames()
        {
            // The reply is expected to be an object array whose first five entries are string
            // lists in category order; any other shape throws here and is logged by the calling
            // method's catch.
            object[] logs = (object[])PanelsCreator.SendRequest(base.Name, "", "getLogNames", null);
            winLogs = (List<string>)logs[0];
            w3cLogs = (List<string>)logs[1];
            sysLogs = (List<string>)logs[2];
            snmpLogs = (List<string>)logs[3];
            sqlLogs = (List<string>)logs[4];

            // The query text is built once, because both callers reach this method only while
            // winLogs is null, so it keeps the names as they were at that moment.
            selectSql = String.Format(query, ListToString(winLogs), ListToString(w3cLogs), ListToString(sysLogs), ListToString(snmpLogs), ListToString(sqlLogs));

        }

        /// <summary>
        /// Called when new statistics are received
        /// 
        /// Calculate the sum of the scanned messages from each log.
        /// </summary>
        /// <param name="machineStats">list of statistics</param>
        private void ReceivedNewStats(List<MachineStats> machineStats)
        {
            try
            {
                // Loading the names and adding to the totals happen under the same lock
                // RefreshData holds, so a refresh cannot zero or overwrite yval while live counts
                // are being added.
                lock (yval)
                {
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }

                    for (int i = 0; i < machineStats.Count; i++)
                    {
                        // Lists are tried in category order and the first match wins, so a name
                        // present in two lists counts only in the earlier one. Example: a stat
                        // whose LogName is in winLogs, with ScannedMessages 40, raises yval[0] by
                        // 40 and leaves the other totals unchanged.
                        if (winLogs.Contains(machineStats[i].LogName))
                        {
                            yval[0] += machineStats[i].ScannedMessages;
                        }
                        else if (w3cLogs.Contains(machineStats[i].LogName))
                        {
                            yval[1] += machineStats[i].ScannedMessages;
                        }
                        else if (sysLogs.Contains(machineStats[i].LogName))
                        {
                            yval[2] += machineStats[i].ScannedMessages;
                        }
                        else if (snmpLogs.Contains(machineStats[i].LogName))
                        {
                            yval[3] += machineStats[i].ScannedMessages;
                        }
                        else if (sqlLogs.Contains(machineStats[i].LogName))
                        {
                            yval[4] += machineStats[i].ScannedMessages;
                        }
                        else
                        {
                            // A name found in none of the lists is only logged; its messages are
                            // not added to any total.
                            LANDETROLog.LogInfo("Unknown log name: {0}", machineStats[i].LogName);
                        }
                    }
                }
                // Before the chart exists the counts only accumulate. Afterwards Invoke runs
                // SetNewData on the chart's UI thread and waits for it, outside the lock.
                if (globalEventCountChart != null)
                {
                    this.globalEventCountChart.Invoke(delegateSetNewData);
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
                // Same lock as ReceivedNewStats, held for the whole query so live counts wait
                // until the database totals are in place.
                lock (yval)
                {
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }

                    // Totals are zeroed first, so when the backend is not connected, or a sum is
                    // NULL, the chart shows zero rather than older counts.
                    for (int i = 0; i < yval.Length; i++)
                    {                    
                        yval[i] = 0;
                    }

                    // Connection state is asked of the backend status panel through PanelsCreator;
                    // the reply is cast to bool.
                    if ((bool)PanelsCreator.SendRequest(base.Name, "BackendStatusMonitorPanel", "isConnected", null))
                    {
                        databaseGateway.CmdText = selectSql;
                        SqlDataReader reader = databaseGateway.GetData();
                        while (reader.Read())
                        {
                            // A failure on any column is logged and ends reading that row, so that
                            // column and the ones after it keep zero.
                            try
                            {

                                if (!reader.IsDBNull(0))
                                {
                                    // Each column is read as a 32-bit integer and overwrites,
                                    // rather than adds to, its total.
                                    yval[0] = reader.GetInt32(0);
                                }

                                if (!reader.IsDBNull(1))
                                {
                                    yval[1] = reader.GetInt32(1);
                                }

                                if (!reader.IsDBNull(2))
                                {
                                    yval[2] = reader.GetInt32(2);
                                }

                                if (!reader.IsDBNull(3))
                                {
                                    yval[3] = reader.GetInt32(3);
                                }

                                if (!reader.IsDBNull(4))
                                {
                                    yval[4] = reader.GetInt32(4);
                                }

                            }
                            catch (Exception ex)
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
                // A null chart means the first update: the timer is started, and its tick creates
                // and binds the chart.
                if (globalEventCountChart != null)
                {
                    globalEventCountChart.Chart.Series[0].Points.DataBindXY(xval, new IEnumerable[] { yval });
                }
                else
                {
                    timer.Start();
                }

                // Sent after every update, including when only the timer was started.
                SendNotifyToQsd();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        private void SendNotifyToQsd()
        {
            // Each total is truncated to int before adding. Example: totals {1200, 35, 0, 7, 0}
            // send 1242 with the "setobjectcount" request.
            int sumall = 0;
            foreach (double num32 in yval)
            {
                int item = (int)num32;
                sumall += item;
            }

            PanelsCreator.SendRequest(base.Name,"", "setobjectcount", new object[] { sumall});
        }

        /// <summary>
        /// Return true if all data are equal to 0
        /// </summary>
        private bool HasOnlyNullValues()
        {
            try
            {
                // Any non-zero total ends the scan early; the Clear Statistics menu item uses the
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
            // Runs on the worker's thread, so RefreshData touches no controls and only fills yval.
            this.RefreshData();
        }

        /// <summary>
        /// Call setNewData when RefreshData is completed
        /// </summary>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs once the worker finishes, whether the refresh read data, found the backend
            // disconnected or logged an error.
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

            globalEventCountChart = new GlobalEventCountChart();
            globalEventCountChart.Dock = System.Windows.Forms.DockStyle.Fill;
            globalEventCountChart.Parent = this.panel;

            globalEventCountChart.Chart.Series[0].Points.DataBindXY(xval, new IEnumerable[] { yval });

            panel.Show();
        }

        /// <summary>
        /// When the user clicks on ClearStatistics
        /// </summary>
        private void clearStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Only sends the request; this handler does not change the totals itself.
            PanelsCreator.SendRequest(base.Name, "", "clearStatistics", new Object[] { ""});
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
                // Enabled only when the Monitor.ClearStatistics policy holds all three of Modify,
                // Read and Write and at least one total is non-zero. Example: a policy of Read and
                // Write alone masks to a value lacking Modify, so the item is disabled.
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
            // Method names are compared ignoring case; unrecognised methods do nothing, and every
            // call returns null.
            if (String.Compare(method, "refreshData", true) == 0)
            {
                // An optional first argument "refreshConnection" makes the gateway refresh its
                // connection before the query runs.
                if (list.Length > 0 && String.Compare((string)list[0], "refreshConnection", true) == 0)
                {
                    databaseGateway.RefreshConnection();
                }
                // A refresh requested while the worker is still busy is dropped, not queued.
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
            else if (String.Compare(method, "showChart", true) == 0)
            { 
                // Creates the chart at once without binding data; from then on SetNewData rebinds
                // it directly and the timer is not started.
                if (globalEventCountChart == null)
                {
                    globalEventCountChart = new GlobalEventCountChart();
                    globalEventCountChart.Dock = System.Windows.Forms.DockStyle.Fill;
                    globalEventCountChart.Parent = this.panel;
                }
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
                // Stored for contextMenuStrip_Opening, which reads the Monitor.ClearStatistics
                // rights from it.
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
        private System.Windows.Forms.Label lblLoading;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRefreshData;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Null until timer_Tick or a "showChart" request creates it; the null checks elsewhere
        /// choose between rebinding and deferred creation.
        /// </summary>
        private GlobalEventCountChart globalEventCountChart;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearStatisticsToolStripMenuItem;

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalEventCountMonitorPanel));
            this.lblLoading = new System.Windows.Forms.Label();
            this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
            this.panel = new System.Windows.Forms.Panel();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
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
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // backgroundWorkerRefreshData
            // 
            this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
            this.backgroundWorkerRefreshData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefreshData_DoWork);
            this.backgroundWorkerRefreshData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefreshData_RunWorkerCompleted);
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
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // GlobalEventCountMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Image = Properties.Resources.PieChart16;
            this.Name = "GlobalEventCountMonitorPanel";
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.pnlClient.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
