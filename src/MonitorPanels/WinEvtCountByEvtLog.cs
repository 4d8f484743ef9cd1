using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CommonUtils;
using Dundas.Charting.WinControl;
using EventsManagerStatus.Charts;
using monitorop;
using selmcrmi.DbStructure;
using LandetroAppFramework.UI.ToolStrips;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;
using MonitorData=monitorop.MonitorData;

namespace EventsManagerStatus.MonitorPanels
{
    public partial class WinEvtCountByEvtLog : MonitorPanel
    {
        /// <summary>
        /// Delegate for SetNewData.
        /// </summary>
        private delegate void DelegateSetNewData();
        private DelegateSetNewData delegateSetNewData;
        private string machineName;
        private List<string> winLogs;
        private List<string> others;
        /// <summary>
        /// Holds the list that arrived while backgroundWorkerRefreshData was busy. listChanged
        /// marks it as pending.
        /// </summary>
        private List<MonitorData.MachineStats> newList;
        private bool listChanged;
        private UserRightsPolicy userRights;
        private string[] xval = new string[] { Properties.Resources.security, 
                                               Properties.Resources.application, 
                                               Properties.Resources.system, 
                                               Properties.Resources.directory, 
                                               Properties.Resources.dnsServer, 
                                               Properties.Resources.fileReplicationService, 
                                               Properties.Resources.others };
        /// <summary>
        /// There is one count per xval label, index for index. The last slot is Others. Live
        /// stats arrive on the page's queue thread and the two workers recount on theirs, so
        /// every change to it, and the loading of the log lists, is made under lock (yval).
        /// </summary>
        private double[] yval = new double[7];
        private string customLogsTableName = "CUSTOM_LOGS";


        /// <summary>
        /// Class constructor.
        /// </summary>
        public WinEvtCountByEvtLog()
        {

            InitializeComponent();
            
            //Set contextmenu renderer.
            this.contextMenuStrip.Renderer = new ContextMenuStripRenderer();

            // The delegate is kept so ReceivedNewStats can pass it to Invoke without allocating
            // one each time.
            delegateSetNewData = new DelegateSetNewData(this.SetNewData);
        }
        
        /// <summary>
        /// Adds machine stats to the array.
        /// </summary>
        /// <param name="machineStats"></param>
        private void AddMachineStats(MonitorData.MachineStats machineStats)
        {
            // Stats for a log that is in neither list are ignored.
            if (winLogs.Contains(machineStats.LogName))
            {
                // The bar index is the log's position in winLogs as read from the database, so
                // that order decides which xval label a count lands under. AddMachineStats adds to
                // the slot, so callers zero yval before a full recount.
                yval[winLogs.IndexOf(machineStats.LogName)] +=
                        machineStats.ScannedMessages;
            }
            else if (others.Contains(machineStats.LogName))
            {
                // Every log in the others list goes into the last slot, the Others bar.
                yval[yval.Length - 1] += machineStats.ScannedMessages;
            }
        }
        
        /// <summary>
        /// Changes the machine that the panel is analysing.
        /// </summary>
        private void MachineChanged()
        {
            try
            {
                lock (yval)
                {
                    // A switch can come before any stats or refresh loaded the log lists.
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }
                    // The counts are rebuilt from scratch because AddMachineStats accumulates.
                    for (int i = 0; i < yval.Length; ++i)
                    {
                        yval[i] = 0;
                    }
                    List<MonitorData.MachineStats> lMachineStats = (List<MonitorData.MachineStats>)PanelsCreator.SendRequest(Name,
                        "", "getAllMachineStats");
                    // An empty or null machine name means totals across all machines.
                    if (string.IsNullOrEmpty(machineName))
                    {
                        clearStatisticsToolStripMenuItem.Text =
                            Properties.Resources.clearAllStatistics;

                        foreach (MonitorData.MachineStats ms in lMachineStats)
                        {
                            AddMachineStats(ms);
                        }
                    }
                    else
                    {
                        clearStatisticsToolStripMenuItem.Text =
                            String.Format(
                            Properties.Resources.clearAllStatisticsMachine, 
                            machineName);

                        foreach (MonitorData.MachineStats ms in lMachineStats)
                        {
                            // Machine names are matched without regard to case.
                            if (string.Compare(ms.Machine, machineName, true) == 0)
                                AddMachineStats(ms);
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
        /// Gets the name of the event logs and puts them into 2 arrays: One with
        /// the Windows event logs and the others with other event logs.
        /// This is made to divide the different type of event logs.
        /// </summary>
        private void GetLogNames()
        {
            try
            {
                winLogs = new List<string>();
                others = new List<string>();
                //Get all windowsLogs from the database.
                List<LogTableInfo> lEventLogTablesInfo =
                    DbStructureInfo.GetLogTablesInfo(LogType.LT_WINDOWSEVENTLOG);
                foreach (LogTableInfo lti in lEventLogTablesInfo)
                {
                    // Logs stored in the custom logs table count as Others even though they are
                    // Windows event logs. The table name is compared without regard to case.
                    if (string.Compare(lti.TableName, customLogsTableName, true) == 0)
                    {
                        others.Add(lti.LogName);
                    }
                    else
                    {
                        winLogs.Add(lti.LogName);
                    }
                }
                //Get all osLogs from the database.
                lEventLogTablesInfo = DbStructureInfo.GetLogTablesInfo(LogType.LT_OSLOG);
                // Every OS log is shown under Others.
                foreach (LogTableInfo lti in lEventLogTablesInfo)
                {
                    others.Add(lti.LogName);
                }
            }
            catch (Exception ex)
            {
                // Unloaded again, so that the next stats or refresh reads the names anew instead
                // of sorting every later stat against the part read so far.
                winLogs = null;
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Called when new stats are received.
        /// </summary>
        /// <param name="machineStats">List with machine stats</param>
        private void ReceivedNewStats(List<MonitorData.MachineStats> machineStats)
        {
            try
            {
                lock (yval)
                {
                    // Log names are loaded on the first data that arrives, and again after a failed
                    // load.
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }

                    PanelsCreator.SendRequest(Name, "", "getAllMachineStats");

                    // Unlike RefreshData, this adds the new stats to the current totals without
                    // zeroing them first.
                    for (int i = 0; i < machineStats.Count; i++)
                    {
                        //The machine has to be in the windows log or other logs.
                        if (winLogs.Contains(machineStats[i].LogName) ||
                            others.Contains(machineStats[i].LogName))
                        {
                            if (string.IsNullOrEmpty(machineName))
                            {
                                AddMachineStats(machineStats[i]);
                            }
                            else if (string.Compare(machineStats[i].Machine, machineName, true) == 0)
                            {
                                AddMachineStats(machineStats[i]);
                            }
                        }
                    }
                }

                if (winEvtCountByEvtLogChart != null)
                {
                    // Invoke runs SetNewData on the chart's owning thread and blocks until it
                    // finishes.
                    winEvtCountByEvtLogChart.Invoke(delegateSetNewData);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }
        
        /// <summary>
        /// Refreshes all data retrieved from the database.
        /// </summary>
        /// <param name="machineStatsList"></param>
        private void RefreshData(List<MonitorData.MachineStats> machineStatsList)
        {
            try
            {
                lock (yval)
                {
                    if (winLogs == null)
                    {
                        GetLogNames();
                    }
                    //Put all values to 0.
                    for (int i = 0; i < yval.Length; ++i)
                    {
                        yval[i] = 0;
                    }

                    //Add the stats of all machines or of the selected machine.
                    for (int i = 0; i < machineStatsList.Count; ++i)
                    {

                        if (string.IsNullOrEmpty(machineName))
                        {
                            AddMachineStats(machineStatsList[i]);
                        }
                        else if (string.Compare(machineStatsList[i].Machine, machineName, true) == 0)
                        {
                            AddMachineStats(machineStatsList[i]);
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
        /// Sets new data to the panel.
        /// </summary>
        private void SetNewData()
        {
            try
            {
                // Before the timer has created the chart, the counts stay in yval, and timer_Tick
                // binds them when it builds the chart.
                if (winEvtCountByEvtLogChart != null)
                {
                    winEvtCountByEvtLogChart.Chart.Series[0].Points.DataBindXY(xval, yval);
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
        /// Checks if the current panel has only null values.
        /// </summary>
        /// <returns></returns>
        private bool HasOnlyNullValues()
        {
            try
            {
                for (int i = 0; i < yval.Length; ++i)
                {
                    if (yval[i] != 0)
                        return false;
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
            return true;

        }













        #region Events

        /// <summary>
        /// Called when backgroundWorkerRefreshData does work.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
        {
            RefreshData((List<MonitorData.MachineStats>)e.Argument);
        }

        /// <summary>
        /// Called when backgroundWorkerRefreshData has work completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // RunWorkerAsync cannot start while the worker is busy, so a list that arrived during
            // the run is started here instead of binding the old counts. Only the newest pending
            // list is kept.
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
        /// Called when backgroundWorkerChangeMachine does work.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerChangeMachine_DoWork(object sender, DoWorkEventArgs e)
        {
            MachineChanged();
        }

        /// <summary>
        /// Called when backgroundWorkerChangeMachine has work completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerChangeMachine_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // The requester is told the switch is finished before the new counts are bound.
            PanelsCreator.SendRequest(Name, "", "computerChangedFinished");
            SetNewData();
        }

        /// <summary>
        /// Called when timer ticks.
        /// This function creates the chart, binds the data and shows the panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once, so the chart is created only once.
            timer.Stop();
            lblLoading.Hide();
            winEvtCountByEvtLogChart = new WinEvtCountByEvtLogChart();
            winEvtCountByEvtLogChart.Dock = DockStyle.Fill;
            winEvtCountByEvtLogChart.Parent = panel;
            winEvtCountByEvtLogChart.Chart.Series[0].Points.DataBindXY(xval, yval);
            panel.Show();
        }

        /// <summary>
        /// Called when the clearStatistics menu item is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A null or empty machineName is passed as is, and the menu text then offers to clear
            // all statistics.
            PanelsCreator.SendRequest(Name, "", "clearStatistics", machineName);
        }

        /// <summary>
        /// Called when the contextmenu is shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (lblLoading.Visible)
            {
                // The menu is suppressed while the loading label shows, that is, before the chart
                // exists.
                e.Cancel = true;
            }
            else
            {
                // The policy value must have all three low bits set: 7 or 15 enables the item, 5
                // or 6 does not. It also stays disabled while every bar is zero.
                clearStatisticsToolStripMenuItem.Enabled = (((int)userRights.GetRightPolicy(
                    "Monitor.ClearStatistics") & 7) == 7 &&
                    !HasOnlyNullValues());
            }
        }

        #endregion
        












        /// <summary>
        /// Receives a request from another panel
        /// </summary>
        /// <param name="senderId">Name of the sender panel</param>
        /// <param name="method">Method to use</param>
        /// <param name="list">Array with the other parameters</param>
        /// <returns>object</returns>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            if (string.Compare(method, "refreshData", true) == 0)
            {
                if (!backgroundWorkerRefreshData.IsBusy)
                {
                    // The stats list arrives as the second parameter.
                    backgroundWorkerRefreshData.RunWorkerAsync(list[1]);
                }
                else
                {
                    // The new list is queued, and the completed handler restarts the worker with
                    // it.
                    backgroundWorkerRefreshData.CancelAsync();
                    newList = (List<MonitorData.MachineStats>)list[1];
                    listChanged = true;
                }
            }
            else if (string.Compare(method, "machineStatsReceived", true) == 0)
            {
                ReceivedNewStats((List<MonitorData.MachineStats>)list[0]);
            }
            else if (string.Compare(method, "machineChanged", true) == 0)
            {
                // The name is stored even when the worker is busy. A busy worker is not restarted
                // for this request.
                machineName = (string)list[0];
                if (!backgroundWorkerChangeMachine.IsBusy)
                {
                    backgroundWorkerChangeMachine.RunWorkerAsync();
                }
            }
            else if (string.Compare(method, "cancelWorker", true) == 0)
            {
                if (backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.CancelAsync();
                }
            }
            else if (string.Compare(method, "updateUserRights", true) == 0)
            {
                this.userRights = (UserRightsPolicy)list[0];
            }
            return null;
        }

    }
}
