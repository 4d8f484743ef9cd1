/*
 * Plots today's scanned-message counts as six series, one per log category, in 15-minute slots.
 * Stats are kept per machine in machineStatsTable, and six point lists hold what the chart shows:
 * either the sum over all machines or the counts of the selected machine. OnRequest drives
 * everything. A refresh request rebuilds all counts from the XML statistics on a background
 * worker, live stats are added under a lock, and a machine change recomputes the point lists on a
 * second worker. The chart is created on the first draw through timer, after which timerChart
 * redraws it and clears the data when the day changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using CommonUtils;
using EventsManagerStatus.Charts;
using EventsManagerStatus.Properties;
using LandetroAppFramework.UI.ToolStrips;
using monitorop;
using monitorop.MonitorData;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
    public partial class TodayEventsCountMonitorPanel : MonitorPanel
    {
        /// <summary>
        /// {0} is the day number of today's midnight and {1} is one slot as a fraction of a day,
        /// both built by RefreshData. The SQL INTERVAL column counts whole slots since midnight,
        /// rounded up, which is the same slot number that UpdateList computes from a timestamp.
        /// </summary>
        private const string query = @" SELECT MACHINE, LOG_NAME, CEILING((CAST([TIME_STAMP] AS DECIMAL(20, 10)) / {1}) - ({0} / {1})) AS INTERVAL,  SUM(SCANNED_MESSAGES) AS SUM_EVTS  FROM LOG_STATS_RT  WHERE CAST([TIME_STAMP] AS DECIMAL( 20, 7 )) >= {0}  GROUP BY CEILING((CAST([TIME_STAMP] AS DECIMAL(20, 10)) / {1}) - ({0} / {1})), MACHINE, LOG_NAME  ORDER BY CEILING((CAST([TIME_STAMP] AS DECIMAL(20, 10)) / {1}) - ({0} / {1})) ";
        private DelegateSetNewData delegateSetNewData;
        /// <summary>
        /// A null or empty value selects all machines. Otherwise only stats whose machine matches
        /// this name, ignoring case, reach the point lists.
        /// </summary>
        private string machineName = null;
        /// <summary>
        /// These six point lists hold one count per slot, indexed by slot number. They are
        /// pre-sized in the constructor and zeroed in place by EmptyUiLists, so any slot index from
        /// 0 to 96 stays valid.
        /// </summary>
        private List<int> winPoints = new List<int>();
        private List<int> w3cPoints = new List<int>();
        private List<int> syslogPoints = new List<int>();
        private List<int> snmpPoints = new List<int>();
        private List<int> sqlPoints = new List<int>();
        private List<int> oraclePoints = new List<int>();

        /// <summary>
        /// RefreshData writes the formatted query into CmdText. A refreshData request whose first
        /// argument is "refreshConnection" refreshes the connection first.
        /// </summary>
        private DatabaseModel.DatabaseGateway databaseGateway = new DatabaseModel.DatabaseGateway();
        /// <summary>
        /// These six name lists decide which series a log feeds. They stay null until GetLogNames
        /// fills them, and a null winLogs is what triggers that call.
        /// </summary>
        private List<string> winLogs;
        private List<string> w3cLogs;
        private List<string> sysLogs;
        private List<string> snmpLogs;
        private List<string> sqlLogs;
        private List<string> oracleLogs;
        /// <summary>
        /// This invariant-style format writes day numbers with ten decimals. It groups digits by
        /// nine, so a five-digit day number gets no group separator.
        /// </summary>
        private NumberFormatInfo formatInfo;
        private int[] groupSizes = { 9 };
        /// <summary>
        /// Minutes per slot. 1440 / 15 + 1 gives 97 slots, because slot 0 is midnight exactly and a
        /// time late in the day such as 23:59 rounds up to 96.
        /// </summary>
        private int interval = 15;
        private NumberFormatInfo numberFormatInfo;
        /// <summary>
        /// Live stats arrive on the page's queue thread and the two workers rebuild on theirs, so
        /// they change this table and the six point lists only under lock (machineStatsTable).
        /// </summary>
        private Dictionary<string, List<List<int>>> machineStatsTable = new Dictionary<string, List<List<int>>>();
        /// <summary>
        /// The day the chart currently shows. It keeps its default value until timer_Tick creates
        /// the chart.
        /// </summary>
        private DateTime chartMinValue;
        /// <summary>
        /// ReceivedNewStats sets this after clearing data for a new day, so that timerChart_Tick,
        /// on the UI thread, reinitializes the chart.
        /// </summary>
        private bool initializeChart;
        /// <summary>
        /// Set when a refresh is requested while one is running. The completed handler then runs
        /// one more refresh instead of drawing.
        /// </summary>
        private bool listChanged;
        /// <summary>
        /// Set by the updateUserRights request and read when the context menu opens.
        /// </summary>
        private UserRightsPolicy rightsPolicy;

        public TodayEventsCountMonitorPanel()
        {
            InitializeComponent();

            // The designer sets the chart timer to 30 seconds; this line overrides that with 1
            // second.
            this.contextMenuStrip.Renderer = new ContextMenuStripRenderer();

            this.delegateSetNewData = new DelegateSetNewData(SetNewData);
            this.formatInfo = new NumberFormatInfo();
            formatInfo.NumberGroupSizes = groupSizes;
            formatInfo.NumberDecimalDigits = 10;
            this.timerChart.Interval = 1000;
            numberFormatInfo = (new CultureInfo(CultureInfo.CurrentCulture.LCID, false)).NumberFormat;
            numberFormatInfo.NumberDecimalDigits = 0;

            // All six point lists start with 97 zeros, so the slot indexes used by the add methods
            // and by MachineChanged exist from the start.
            int size = (1440/interval) + 1;
            for (int i = 0; i < size; i++)
            {
                winPoints.Add(0);
                w3cPoints.Add(0);
                syslogPoints.Add(0);
                snmpPoints.Add(0);
                sqlPoints.Add(0);
                oraclePoints.Add(0);
            }
        }

        /// <summary>
        /// Builds the per-machine entry for machineStatsTable: six series, in the same order as the
        /// point lists, each holding 97 zeros.
        /// </summary>
        private List<List<int>> CreateEmptyList()
        {
            List<List<int>> list = new List<List<int>>();

            int size = (1440/interval) + 1;
            for (int i = 0; i < 6; i++)
            {
                List<int> sublist = new List<int>();
                for (int j = 0; j < size; j++)
                {
                    sublist.Add(0);
                }
                list.Add(sublist);
            }
            return list;
        }

        /// <summary>
        /// Zeroes the values in place rather than clearing, so the lists keep their 97 slots.
        /// </summary>
        private void EmptyUiLists()
        {
            for (int j = 0; j < winPoints.Count; j++)
            {
                winPoints[j] = 0;
                w3cPoints[j] = 0;
                syslogPoints[j] = 0;
                snmpPoints[j] = 0;
                sqlPoints[j] = 0;
                oraclePoints[j] = 0;
            }
        }

        /// <summary>
        /// Adds one stat to the matching series of a per-machine entry and returns the same list
        /// object. The series is picked by the first log-name list that contains the name. Names
        /// with "Oracle" in them also go to the Oracle series, and any other name is ignored.
        /// </summary>
        private List<List<int>> UpdateList(List<List<int>> list, MachineStats machineStats)
        {
            // The time of day is rounded up to the next slot. For example, 10:07 is 607 minutes,
            // and 607 / 15 = 40.47, which gives slot 41. The chart plots that slot at 10:15.
            Int32 position = (Int32)Math.Ceiling(machineStats.TimeStamp.TimeOfDay.TotalMinutes/interval);

            if (winLogs.Contains(machineStats.LogName))
            {
                list[0][position] += machineStats.ScannedMessages;
            }
            else if (w3cLogs.Contains(machineStats.LogName))
            {
                list[1][position] += machineStats.ScannedMessages;
            }
            else if (sysLogs.Contains(machineStats.LogName))
            {
                list[2][position] += machineStats.ScannedMessages;
            }
            else if (snmpLogs.Contains(machineStats.LogName))
            {
                list[3][position] += machineStats.ScannedMessages;
            }
            else if (sqlLogs.Contains(machineStats.LogName))
            {
                list[4][position] += machineStats.ScannedMessages;
            }
            else if (oracleLogs.Contains(machineStats.LogName) || machineStats.LogName.Contains("Oracle"))
            {
                list[5][position] += machineStats.ScannedMessages;
            }
            return list;
        }

        /// <summary>
        /// Applies the same slot and series rules as UpdateList, but writes to the displayed point
        /// lists. A stat counts only if no machine is selected or its machine matches the selected
        /// one, ignoring case.
        /// </summary>
        private void AddMachineStatsToUiLists(MachineStats machineStats)
        {
            try
            {
                Int32 position = (Int32)Math.Ceiling(machineStats.TimeStamp.TimeOfDay.TotalMinutes/interval);
                if (String.IsNullOrEmpty(machineName) || String.Compare(machineName, machineStats.Machine, true) == 0)
                {
                    if (winLogs.Contains(machineStats.LogName))
                    {
                        winPoints[position] += machineStats.ScannedMessages;
                    }
                    else if (w3cLogs.Contains(machineStats.LogName))
                    {
                        w3cPoints[position] += machineStats.ScannedMessages;
                    }
                    else if (sysLogs.Contains(machineStats.LogName))
                    {
                        syslogPoints[position] += machineStats.ScannedMessages;
                    }
                    else if (snmpLogs.Contains(machineStats.LogName))
                    {
                        snmpPoints[position] += machineStats.ScannedMessages;
                    }
                    else if (sqlLogs.Contains(machineStats.LogName))
                    {
                        sqlPoints[position] += machineStats.ScannedMessages;
                    }
                    else if (oracleLogs.Contains(machineStats.LogName) || machineStats.LogName.Contains("Oracle"))
                    {
                        oraclePoints[position] += machineStats.ScannedMessages;
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Keys are the machine name lowercased with the invariant culture, the same form
        /// MachineChanged uses to look a machine up. A machine seen for the first time gets a
        /// zeroed entry before the stat is added.
        /// </summary>
        private void AddMachineStatsToInternalList(MachineStats machineStats)
        {
            try
            {
                if (machineStatsTable.ContainsKey(machineStats.Machine.ToLower(CultureInfo.InvariantCulture)))
                {
                    machineStatsTable[machineStats.Machine.ToLower(CultureInfo.InvariantCulture)] = UpdateList(machineStatsTable[machineStats.Machine.ToLower(CultureInfo.InvariantCulture)], machineStats);
                }
                else
                {
                    var list = CreateEmptyList();
                    machineStatsTable.Add(machineStats.Machine.ToLower(CultureInfo.InvariantCulture), UpdateList(list, machineStats));
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the displayed lists from machineStatsTable after machineName changes or after a
        /// refresh. It also sets the clear-menu text to match the selection.
        /// </summary>
        private void MachineChanged()
        {
            try
            {
                lock (machineStatsTable)
                {
                    if (String.IsNullOrEmpty(machineName))
                    {
                        // With no machine selected, each series is the slot-by-slot sum over every
                        // machine's entry.
                        EmptyUiLists();
                        clearStatisticsToolStripMenuItem.Text = Properties.Resources.clearAllStatistics;
                        foreach (List<List<int>> list in machineStatsTable.Values)
                        {
                            for (int i = 0; i < list[0].Count; i++)
                            {
                                winPoints[i] += list[0][i];
                            }
                            for (int i = 0; i < list[1].Count; i++)
                            {
                                w3cPoints[i] += list[1][i];
                            }
                            for (int i = 0; i < list[2].Count; i++)
                            {
                                syslogPoints[i] += list[2][i];
                            }
                            for (int i = 0; i < list[3].Count; i++)
                            {
                                snmpPoints[i] += list[3][i];
                            }
                            for (int i = 0; i < list[4].Count; i++)
                            {
                                sqlPoints[i] += list[4][i];
                            }
                            for (int i = 0; i < list[5].Count; i++)
                            {
                                oraclePoints[i] += list[5][i];
                            }
                        }
                    }
                    else
                    {
                        clearStatisticsToolStripMenuItem.Text = String.Format(Resources.clearAllStatisticsMachine, machineName);
                        if (machineStatsTable.ContainsKey(machineName.ToLower(CultureInfo.InvariantCulture)))
                        {
                            List<List<int>> list = machineStatsTable[machineName.ToLower(CultureInfo.InvariantCulture)];
                            // The selected machine's counts are copied into the displayed lists,
                            // so later live stats update both copies separately. A machine with no
                            // entry shows all zeros.
                            winPoints.Clear();
                            winPoints.AddRange(list[0]);
                            w3cPoints.Clear();
                            w3cPoints.AddRange(list[1]);
                            syslogPoints.Clear();
                            syslogPoints.AddRange(list[2]);
                            snmpPoints.Clear();
                            snmpPoints.AddRange(list[3]);
                            sqlPoints.Clear();
                            sqlPoints.AddRange(list[4]);
                            oraclePoints.Clear();
                            oraclePoints.AddRange(list[5]);
                        }
                        else
                        {
                            EmptyUiLists();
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
        /// Runs for machineStatsReceived requests. It holds the table lock while adding each stat
        /// to both the displayed lists and the per-machine table.
        /// </summary>
        private void ReceivedNewStats(List<MachineStats> machineStats)
        {
            try
            {
                lock (machineStatsTable)
                {
                    if (winLogs == null) GetLogNames();

                    // Midnight rollover: the previous day's data is discarded. chartMinValue stays at
                    // its default until the chart is created, so until then there is no day to roll
                    // over from, and today's counts that a refresh loaded stay. initializeChart asks
                    // timerChart_Tick to reset the chart on the UI timer.
                    if (todayEventsCountChart != null && this.chartMinValue < DateTime.Today)
                    {
                        this.initializeChart = true;
                        machineStatsTable.Clear();
                        EmptyUiLists();
                        this.chartMinValue = DateTime.Today;
                    }

                    for (int i = 0; i < machineStats.Count; i++)
                    {
                        AddMachineStatsToUiLists(machineStats[i]);
                        AddMachineStatsToInternalList(machineStats[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        private void GetLogNames()
        {
            try
            {
                // The reply is expected to hold six List<string> in the same order as the series.
                // If the request throws, the lists stay null, and the next ReceivedNewStats or
                // RefreshData call asks again.
                Object[] logTypes = (object[])PanelsCreator.SendRequest(this.Name, String.Empty, "getLogNames", null);
                winLogs = (List<string>)logTypes[0];
                w3cLogs = (List<string>)logTypes[1];
                sysLogs = (List<string>)logTypes[2];
                snmpLogs = (List<string>)logTypes[3];
                sqlLogs = (List<string>)logTypes[4];
                oracleLogs = (List<string>)logTypes[5];
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Replaces all counts with the statistics read from XML. It is called from RefreshData,
        /// which already holds the table lock.
        /// </summary>
        private void GetStats()
        {
            try
            {
                EmptyUiLists();
                machineStatsTable.Clear();
                XMLStatisticsWriter xmlStats = new XMLStatisticsWriter(false);
                List<MachineStats> machineStats = xmlStats.DeseralizeLogStatsRT();
                for (int i = 0; i < machineStats.Count; i++)
                {
                    AddMachineStatsToUiLists(machineStats[i]);
                    AddMachineStatsToInternalList(machineStats[i]);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Runs on backgroundWorkerRefreshData. Under the lock it formats the query, reloads all
        /// counts, and then rebuilds the displayed lists for the current selection.
        /// </summary>
        private void RefreshData()
        {
            try
            {
                lock (machineStatsTable)
                {
                    if (winLogs == null) GetLogNames();

                    DateTime limiteDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                    // Takes today's midnight as an OLE Automation day number and moves it back two
                    // days. Its "N" format gives a whole number followed by ten zero decimals.
                    string begin = (limiteDate.ToOADate() - 2).ToString("N", formatInfo);

                    limiteDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 00, interval, 0);
                    // The same date at 00:15 differs from midnight only by 15 / 1440 of a day.
                    string interv = (limiteDate.ToOADate() - 2).ToString("N", formatInfo);
                    // Keeping the part from the decimal point on and prefixing a zero gives
                    // "0.0104166667", which is one slot as a fraction of a day.
                    interv = '0' + interv.Substring(interv.IndexOf("."));

                    databaseGateway.CmdText = String.Format(query, begin, interv);
                    GetStats();
                    MachineChanged();
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Before the chart exists, this only starts timer, whose tick creates the chart and then
        /// calls back here. After that, it redraws all six series.
        /// </summary>
        private void SetNewData()
        {
            try
            {
                if (todayEventsCountChart != null)
                {
                    AddPoints(winPoints, 0);
                    AddPoints(w3cPoints, 1);
                    AddPoints(syslogPoints, 2);
                    AddPoints(snmpPoints, 3);
                    AddPoints(sqlPoints, 4);
                    AddPoints(oraclePoints, 5);
                    todayEventsCountChart.Chart.Invalidate();
                }
                else
                {
                    this.timer.Start();
                }
            }
            catch (Exception exc)
            {
                LANDETROLog.LogError("Exception: {0}", exc.Message);
            }
        }

        /// <summary>
        /// Plots one point per slot at midnight plus 15 minutes times the slot index, stopping at
        /// the first slot after now. That last point is drawn at the current time. For example, at
        /// 10:07, slot 40 is drawn at 10:00, slot 41 at 10:07, and no later slots are plotted.
        /// </summary>
        private void AddPoints(List<int> points, int seriesIndex)
        {
            try
            {
                todayEventsCountChart.Chart.Series[seriesIndex].Points.Clear();
                bool reachedNow = false;
                for (int i = 0; i < points.Count && !reachedNow; i++)
                {
                    DateTime date = DateTime.Today.AddMinutes(interval*i);
                    if (date > DateTime.Now)
                    {
                        date = DateTime.Now;
                        reachedNow = true;
                    }
                    todayEventsCountChart.Chart.Series[seriesIndex].Points.AddXY(date.ToOADate(), points[i]);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Returns true when every point in the series is zero. It also returns true if reading the
        /// chart throws.
        /// </summary>
        private bool HasOnlyNullValues(int seriesIndex)
        {
            try
            {
                for (int i = 0; i < todayEventsCountChart.Chart.Series[seriesIndex].Points.Count; i++)
                {
                    if (todayEventsCountChart.Chart.Series[seriesIndex].Points[i].YValues[0] != 0f)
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

        private void CriticalEventsMonitorPanel_Load(object sender, EventArgs e)
        {
        }

        private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Runs on the UI thread after a refresh. If another refresh was requested meanwhile, it
        /// starts one more and clears the flag instead of drawing, so only the last refresh is
        /// plotted.
        /// </summary>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (listChanged)
            {
                backgroundWorkerRefreshData.RunWorkerAsync();
                this.listChanged = false;
            }
            else
            {
                SetNewData();
            }
        }

        private void backgroundWorkerChangeMachine_DoWork(object sender, DoWorkEventArgs e)
        {
            MachineChanged();
        }

        /// <summary>
        /// Tells the requester the machine switch is done, redraws, and restarts the chart timer
        /// stopped in OnRequest once the chart exists.
        /// </summary>
        private void backgroundWorkerChangeMachine_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            PanelsCreator.SendRequest(this.Name, String.Empty, "computerChangedFinished");
            SetNewData();
            if (todayEventsCountChart != null)
            {
                LANDETROLog.LogInfo("TodayEvents. Chart Timer Started");
                this.timerChart.Start();
            }
        }

        /// <summary>
        /// Runs once. It stops itself, replaces the loading label with the chart, records the shown
        /// day, and starts the periodic redraw.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            LANDETROLog.LogInfo("TodayEvents. Timer Stoped");
            this.timer.Stop();
            this.lblLoading.Hide();

            this.chartMinValue = DateTime.Today;
            todayEventsCountChart = new TodayEventsCountChart { Dock = DockStyle.Fill, Parent = panel };
            this.panel.Show();
            SetNewData();
            LANDETROLog.LogInfo("TodayEvents. Chart Timer Started");
            this.timerChart.Start();
        }

        /// <summary>
        /// Each tick redraws the chart. On a new day it also reinitializes the chart and clears all
        /// counts. If ReceivedNewStats has already cleared them for the new day, it moves
        /// chartMinValue forward, so only the initializeChart flag fires here and the chart is
        /// reset.
        /// </summary>
        private void timerChart_Tick(object sender, EventArgs e)
        {
            if (this.chartMinValue < DateTime.Today)
            {
                todayEventsCountChart.Initialize();
                machineStatsTable.Clear();
                EmptyUiLists();
                this.chartMinValue = DateTime.Today;
            }
            else if (initializeChart)
            {
                this.initializeChart = false;
                todayEventsCountChart.Initialize();
            }
            SetNewData();
        }

        /// <summary>
        /// Sends the current machineName, where null or empty means all machines, matching the menu
        /// text that MachineChanged sets.
        /// </summary>
        private void clearStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PanelsCreator.SendRequest(
                this.Name, 
                String.Empty,
                "clearStatistics",
                machineName);
        }

        /// <summary>
        /// While the loading label is visible, the chart does not exist yet, so the menu is not
        /// opened.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (lblLoading.Visible)
            {
                e.Cancel = true;
                return;
            }
            var hasOnlyNullValues = true;
            for (var j = 0; j < todayEventsCountChart.Chart.Series.Count; j++)
            {
                if (!HasOnlyNullValues(j))
                {
                    hasOnlyNullValues = false;
                    break;
                }
            }

            // Clearing is enabled only when the user's right for Monitor.ClearStatistics includes
            // Save and at least one series has a nonzero point.
            this.clearStatisticsToolStripMenuItem.Enabled = ((rightsPolicy.GetRightPolicy("Monitor.ClearStatistics") & GrantedRights.Save) == GrantedRights.Save) && !hasOnlyNullValues;
        }

        /// <summary>
        /// Handles requests by method name, ignoring case, and always returns null.
        /// </summary>
        public override object OnRequest(String senderId, String method, params object[] list)
        {
            if (String.Compare(method, "refreshData", true) == 0)
            {
                if (list.Length > 0 && String.Compare((String)list[0], "refreshConnection", true) == 0)
                {
                    databaseGateway.RefreshConnection();
                }
                // A refresh requested while the worker runs is not lost: it sets listChanged so
                // the completed handler runs it afterwards.
                if (!backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.RunWorkerAsync();
                }
                else
                {
                    listChanged = true;
                }
            }
            else if (String.Compare(method, "machineStatsReceived", true) == 0)
            {
                ReceivedNewStats((List<MachineStats>)list[0]);
            }
            else if (String.Compare(method, "machineChanged", true) == 0)
            {
                // The new name is stored even when the worker is busy. A worker that is already
                // running reads machineName when MachineChanged runs, which may be before or after
                // this change.
                machineName = (String)list[0];
                if (!backgroundWorkerChangeMachine.IsBusy)
                {
                    LANDETROLog.LogInfo("TodayEvents. Chart Timer Stoped");
                    // Redraws pause while the lists are rebuilt. The change worker's completed
                    // handler starts the timer again.
                    this.timerChart.Stop();
                    backgroundWorkerChangeMachine.RunWorkerAsync();
                }
            }
            else if (String.Compare(method, "cancelWorker", true) == 0)
            {
                // Only workers that are running get a cancellation request.
                if (backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.CancelAsync();
                }
                if (backgroundWorkerChangeMachine.IsBusy)
                {
                    backgroundWorkerChangeMachine.CancelAsync();
                }
            }
            else if (String.Compare(method, "updateUserRights", true) == 0)
            {
                rightsPolicy = (UserRightsPolicy)list[0];
            }

            return null;
        }
    }
}
