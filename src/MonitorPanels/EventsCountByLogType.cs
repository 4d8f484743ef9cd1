/*
 * Counts scanned messages per log family and draws the six totals as a chart, for every machine or
 * for one chosen machine. A row is sorted into a family by looking up its LogName in six name
 * lists fetched through getLogNames. A null winLogs marks the lists as not yet loaded, and each
 * path that counts rows loads them first. OnRequest dispatches by method name: live batches add
 * onto the totals, while refreshes and machine switches zero and rebuild them on BackgroundWorkers
 * whose completion rebinds the chart. The chart is created by the timer on the first SetNewData
 * call, and that tick also runs a full rebuild for the current selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using LandetroAppFramework.UI.ToolStrips;
using CommonUtils;
using EventsManagerStatus.Properties;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
    /// <summary>
    /// Implements a panel showing events received count by log types
    /// </summary>
    public partial class EventsCountByLogType : MonitorPanel
    {
        /// <summary>
        /// Bound once in the constructor to SetNewData and passed to Invoke, so a batch handled off
        /// the UI thread rebinds the chart on the thread that owns it.
        /// </summary>
        private delegate void DelegateSetNewData();
        private DelegateSetNewData delegateSetNewData;
        /// <summary>
        /// Null or empty means every machine is counted; otherwise only rows whose Machine equals
        /// it, ignoring case, are counted. It is set by the machineChanged request and sent with
        /// clearStatistics.
        /// </summary>
        private string machineName;
        /// <summary>
        /// Each list holds the log names of one family, taken from positions 0 to 5 of the
        /// getLogNames result. GetLogNames sets all six together, so a null winLogs means none of
        /// them are loaded.
        /// </summary>
        private List<string> winLogs;
        private List<string> w3cLogs;
        private List<string> sysLogs;
        private List<string> snmpLogs;
        private List<string> sqlLogs;
        private List<string> oracleLogs;
        /// <summary>
        /// Bar labels. AddMachineStats writes index 0 for Oracle rows, 1 for SQL, 2 for SNMP, 3 for
        /// syslog, 4 for W3C and 5 for Windows rows, so this order has to match those indexes.
        /// </summary>
        private string[] xval = { Resources.oracleEvents, Resources.sqlEvents, Resources.snmpEvents,
                                     Resources.syslogEvents, Resources.textLogs, Resources.windowsEvents };
        /// <summary>
        /// One running total per label in xval. It must keep the same length as xval for
        /// DataBindXY. Live stats arrive on the page's queue thread and the two workers rebuild
        /// on theirs, so every change to it, and the loading of the lists, is made under
        /// lock (yval).
        /// </summary>
        private double[] yval = new double[6];
        /// <summary>
        /// Latest list from a refreshData request that arrived while a refresh was running, and
        /// listChanged marks it as waiting. Each later request overwrites it, so only the last list
        /// is kept.
        /// </summary>
        private List<monitorop.MonitorData.MachineStats> newList;
        private bool listChanged;
        /// <summary>
        /// Set only by the updateUserRights request and read when the context menu opens.
        /// </summary>
        private UserRightsPolicy rightsPolicy;

        /// <summary>
        /// Initializes an instance of this class
        /// </summary>
        public EventsCountByLogType()
        {
            InitializeComponent();
            contextMenuStrip.Renderer = new ContextMenuStripRenderer();
            delegateSetNewData = new DelegateSetNewData(SetNewData);
        }

        /// <summary>
        /// Adds statistics to data to show
        /// </summary>
        /// <param name="machineStats">machines staistics</param>
        private void AddMachineStats(monitorop.MonitorData.MachineStats machineStats)
        {
            // The lists are tested in a fixed order, and ScannedMessages goes to the first family
            // whose list contains LogName, so a name in two lists counts once. Lookups are exact
            // and case-sensitive. A name that is in no list counts only if it contains "Oracle";
            // any other name is dropped. Example: a row with LogName "OracleDb", absent from every
            // list, with ScannedMessages 4 raises yval[0] by 4. The lists have to be loaded before
            // this runs.
            if (winLogs.Contains(machineStats.LogName))
            {
                yval[5] += machineStats.ScannedMessages;
            }
            else if (w3cLogs.Contains(machineStats.LogName))
            {
                yval[4] += machineStats.ScannedMessages;
            }
            else if (sysLogs.Contains(machineStats.LogName))
            {
                yval[3] += machineStats.ScannedMessages;
            }
            else if (snmpLogs.Contains(machineStats.LogName))
            {
                yval[2] += machineStats.ScannedMessages;
            }
            else if (sqlLogs.Contains(machineStats.LogName))
            {
                yval[1] += machineStats.ScannedMessages;
            }
            else if (oracleLogs.Contains(machineStats.LogName) || machineStats.LogName.Contains("Oracle"))
            {
                //query on local machine db local con be oracle.*, also
                yval[0] += machineStats.ScannedMessages;
            }
        }
        /// <summary>
        /// Machine on which info is shown changed
        /// </summary>
        private void MachineChanged()
        {
            // Runs on backgroundWorkerChangeMachine, and also directly from timer_Tick on the UI
            // thread. It zeroes the totals, fetches every current row through getAllMachineStats,
            // re-adds the rows for the selection and retitles the clear menu item. A failure is
            // logged and leaves the partly built totals.
            try
            {
                lock (yval)
                {
                    // A switch can come before any stats or refresh loaded the lists, which
                    // AddMachineStats needs.
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }
                    for (int i = 0; i < yval.Length; i++)
                    {
                        yval[i] = 0;
                    }
                    List<monitorop.MonitorData.MachineStats> machineStats =
                        (List<monitorop.MonitorData.MachineStats>)PanelsCreator.SendRequest(Name, "", "getAllMachineStats");
                    if (string.IsNullOrEmpty(machineName))
                    {
                        clearStatisticsToolStripMenuItem.Text = Resources.clearAllStatistics;
                        for (int i = 0; i < machineStats.Count; i++)
                        {
                            AddMachineStats(machineStats[i]);
                        }
                    }
                    else
                    {
                        clearStatisticsToolStripMenuItem.Text = string.Format(Resources.clearAllStatisticsMachine, machineName);
                        for (int i = 0; i < machineStats.Count; i++)
                        {
                            if (string.Compare(machineStats[i].Machine, machineName, true) == 0)
                            {
                                AddMachineStats(machineStats[i]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Get log names
        /// </summary>
        private void GetLogNames()
        {
            // getLogNames has to return an object array whose first six items are string lists in
            // the order Windows, W3C, syslog, SNMP, SQL, Oracle. Callers in this class call it
            // only while winLogs is null.
            object[] ret = (object[])PanelsCreator.SendRequest(Name, "", "getLogNames", null);
            winLogs = (List<string>)ret[0];
            w3cLogs = (List<string>)ret[1];
            sysLogs = (List<string>)ret[2];
            snmpLogs= (List<string>)ret[3];
            sqlLogs = (List<string>)ret[4];
            oracleLogs = (List<string>)ret[5];
        }

        /// <summary>
        /// Received new stats from machines
        /// </summary>
        /// <param name="machineStats">list of machines statistics</param>
        private void ReceivedNewStats(List<monitorop.MonitorData.MachineStats> machineStats)
        {
            try
            {
                lock (yval)
                {
                    // The lists are needed before the first row of a batch can be sorted.
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }
                    // Nothing is zeroed here, unlike RefreshData and MachineChanged, so each batch
                    // adds onto the current totals.
                    for (int i = 0; i < machineStats.Count; i++)
                    {
                        if (string.IsNullOrEmpty(machineName))
                        {
                            AddMachineStats(machineStats[i]);
                        }
                        else
                        {
                            if (string.Compare(machineStats[i].Machine, machineName, true) == 0)
                            {
                                AddMachineStats(machineStats[i]);
                            }
                        }
                    }
                }
                // Before the timer has built the chart, a batch only changes the totals. Invoke
                // runs after the lock is released and waits until the UI thread has rebound the
                // chart.
                if (eventsCountByLogTypeChart != null)
                {
                    eventsCountByLogTypeChart.Invoke(delegateSetNewData);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Refresh data when plugin is resized
        /// </summary>
        /// <param name="machineStatsList">list of machines statistics</param>
        private void RefreshData(List<monitorop.MonitorData.MachineStats> machineStatsList)
        {
            try
            {
                // Runs on backgroundWorkerRefreshData with the list from the refreshData request.
                // Because it zeroes first, the result reflects only that list and none of the
                // earlier live batches.
                lock (yval)
                {
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }
                    for (int i = 0; i < yval.Length; i++)
                    {
                        yval[i] = 0;
                    }
                    for (int i = 0; i < machineStatsList.Count; i++)
                    {
                        if (string.IsNullOrEmpty(machineName))
                        {
                            AddMachineStats(machineStatsList[i]);
                        }
                        else
                        {
                            if (string.Compare(machineStatsList[i].Machine, machineName, true) == 0)
                            {
                                AddMachineStats(machineStatsList[i]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Set new x abd y data to chart
        /// </summary>
        private void SetNewData()
        {
            try
            {                
                // With no chart yet, starting the timer is what creates it, and timer_Tick then
                // binds and rebuilds the totals.
                if (eventsCountByLogTypeChart != null)
                {
                    eventsCountByLogTypeChart.Chart.Series[0].Points.Clear();
                    // Series 0 gets six points, each pairing an xval label with the yval value at
                    // the same index.
                    eventsCountByLogTypeChart.Chart.Series[0].Points.DataBindXY(xval, new System.Collections.IEnumerable[] { yval });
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
        /// Check whether all bars are 0
        /// </summary>
        private bool HasOnlyNullValues()
        {
            try
            {
                // Returns true only when all six totals are exactly zero, and also when an
                // exception is caught, since the code then falls through to the final return.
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
        /// backge worker thread for refreshing data
        /// </summary>
        private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
        {
            RefreshData((List<monitorop.MonitorData.MachineStats>)e.Argument);
        }
        /// <summary>
        /// Refreshed data available
        /// </summary>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A refreshData request arrived during the run. DoWork never checks
            // CancellationPending, so the finished pass used the older list. A new pass is started
            // with the latest list, and binding waits until that pass completes.
            if (listChanged)
            {
                backgroundWorkerRefreshData.RunWorkerAsync(newList);
                listChanged = false;
                newList = null;
            }
            else
            {
                SetNewData();
            }
        }
        /// <summary>
        /// Background worker thread for machine changed event
        /// </summary>
        private void backgroundWorkerChangeMachine_DoWork(object sender, DoWorkEventArgs e)
        {
            MachineChanged();
        }
        /// <summary>
        /// Fata calculated for machine changed
        /// </summary>
        private void backgroundWorkerChangeMachine_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Tells the request side that the switch is done, then rebinds the chart with the new
            // totals.
            PanelsCreator.SendRequest(Name, "", "computerChangedFinished");
            SetNewData();
        }
        /// <summary>
        /// Show the chart and delete thw wait label
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the chart is built once. SetNewData starts the timer only while the
            // chart field is null, and this handler sets that field.
            timer.Stop();
            lblLoading.Hide();
            eventsCountByLogTypeChart = new Charts.EventsCountByLogTypeChart();
            eventsCountByLogTypeChart.Dock = DockStyle.Fill;
            eventsCountByLogTypeChart.Parent = panel;
            eventsCountByLogTypeChart.Chart.Series[0].Points.DataBindXY(xval,
                                                                         new System.Collections.IEnumerable[] { yval });
            // The lists must be loaded before MachineChanged, which sorts every row through
            // AddMachineStats. Its new totals are bound again.
            if (winLogs == null)
            {
                GetLogNames();
            }
            // Called directly, so the fetch and the rebuild run on the UI thread before the panel
            // is shown. The chart field is already set at this point, so the SetNewData that
            // follows rebinds the chart instead of starting the timer again.
            MachineChanged();
            SetNewData();
            panel.Show();
        }
        /// <summary>
        /// Clear statistics
        /// </summary>
        private void clearStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // machineName is passed as it stands, which is null or empty when every machine is
            // shown.
            PanelsCreator.SendRequest(Name, "", "clearStatistics", machineName);
        }
        /// <summary>
        /// Event fired before context menu opens
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu stays closed until timer_Tick has hidden the loading label and built the
            // chart.
            if (lblLoading.Visible)
            {
                e.Cancel = true;
                return;
            }
            // The item is enabled only if the policy value for Monitor.ClearStatistics has all
            // three of its lowest bits set and at least one total is non-zero. Example: a value of
            // 7 or 15 passes the mask test, while 5 or 6 fails it.
            clearStatisticsToolStripMenuItem.Enabled = ((int)rightsPolicy.GetRightPolicy("Monitor.ClearStatistics") & 7) == 7
                      && !HasOnlyNullValues(); 
        }
        /// <summary>
        /// Received request, from elsewhere
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            // Method names are matched ignoring case. An unknown name does nothing, and every
            // branch returns null.
            if (string.Compare(method, "refreshData", true) == 0)
            {
                // refreshData carries the stats list as its second argument. If a refresh is
                // already running, the list is parked for
                // backgroundWorkerRefreshData_RunWorkerCompleted to restart with.
                if (!backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.RunWorkerAsync(list[1]);
                }
                else
                {
                    backgroundWorkerRefreshData.CancelAsync();
                    newList = (List<monitorop.MonitorData.MachineStats>)list[1];
                    listChanged = true;
                }
            }
            else if (string.Compare(method, "machineStatsReceived", true) == 0)
            {
                ReceivedNewStats((List<monitorop.MonitorData.MachineStats>)list[0]); 
            }
            else if (string.Compare(method, "machineChanged", true) == 0)
            {
                machineName = (string)list[0];
                // If a switch is already running, only machineName is updated and no new pass is
                // started.
                if (!backgroundWorkerChangeMachine.IsBusy)
                {
                    backgroundWorkerChangeMachine.RunWorkerAsync();
                }
            }
            else if (string.Compare(method, "cancelWorker", true) == 0)
            {
                // CancelAsync only sets CancellationPending, which neither DoWork handler reads,
                // so a pass that is already running still completes.
                if (backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.CancelAsync();
                }

                if (backgroundWorkerChangeMachine.IsBusy)
                {
                    backgroundWorkerChangeMachine.CancelAsync();
                }
            }
            else if (string.Compare(method, "updateUserRights", true) == 0)
            {
                // Must be set before the context menu first opens, since the opening handler reads
                // it to enable the clear item.
                rightsPolicy = (UserRightsPolicy)list[0];
            }
            return null;
        }
    }
}
