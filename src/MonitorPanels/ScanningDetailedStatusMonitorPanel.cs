/*
 * Shows, for each event source in a supplied list, how many messages of each log family have been
 * scanned and when the source was last active, in a virtual-mode grid. Requests arrive through
 * OnRequest. A full stats list is rebuilt into per-machine totals on a background worker, and live
 * stats are added to the existing totals. A new source list replaces the rows and prunes totals
 * for sources no longer listed. Totals live in a dictionary keyed by lower-cased machine name and
 * are guarded by locking that dictionary, because workers write it while the grid reads it on the
 * UI thread through CellValueNeeded. Log names, which decide the counter a stat feeds, are fetched
 * through PanelsCreator when first needed, and after every rebuild or live update the grand total
 * of all counters is sent back the same way.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EventsManagerStatus.DatabaseModel;
using EventsManagerStatus.Dialogs;
using EventsManagerStatus.Properties;
using monitorop.MonitorData;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

#endregion Using Directives

namespace EventsManagerStatus.MonitorPanels
{
    public class ScanningDetailedStatusMonitorPanel : MonitorPanel
    {
        private DatabaseGateway databaseGateway = new DatabaseGateway();
        /// <summary>
        /// Grand total of all six counters over every machine, rebuilt from zero by SendNotifyToQsd
        /// each time it is sent.
        /// </summary>
        private int totalSumQSD = 0;

        /// <summary>
        /// Built once in the constructor so the worker-side handlers can marshal SetNewData and
        /// RefreshGrid onto the grid's UI thread with Invoke.
        /// </summary>
        private DelegateSetNewData delegateSetNewData;
        private DelegateRefreshGrid delegateRefreshGrid;

        /// <summary>
        /// Filled by the refresh worker and by live stats on the page's queue worker, and read by
        /// the grid on the UI thread, so every use locks it.
        /// </summary>
        private Dictionary<string, MachineStatus> machinesStatus = new Dictionary<string, MachineStatus>();
        /// <summary>
        /// Defines the grid rows: row i shows computersList[i]. It is replaced whole by the
        /// refreshComputerList request and reordered in place by SetNewData when a sort order is
        /// set. A source with no entry in machinesStatus still gets a row, with zero counts.
        /// </summary>
        private List<EventSource> computersList = new List<EventSource>();

        /// <summary>
        /// Names of the logs that feed each counter, filled together by GetLogNames; winLogs being
        /// null is the test for not yet loaded, and AddMachineStats uses all six lists whenever it
        /// is set.
        /// </summary>
        private List<string> winLogs = null;
        private List<string> w3cLogs = null;
        private List<string> sysLogs = null;
        private List<string> snmpLogs = null;
        private List<string> sqlLogs = null;
        private List<string> oracleLogs = null;

        private System.Globalization.NumberFormatInfo numberFormatInfo;

        /// <summary>
        /// Name order for computersList: None until the first header click, then flipped between
        /// Ascending and Descending by dataGridView_ColumnHeaderMouseClick.
        /// </summary>
        private SortOrder sortOrder = SortOrder.None;

        /// <summary>
        /// A refreshData list that arrived while the worker was busy; listChanged marks that one is
        /// waiting, and the completed handler restarts the worker with it and clears both.
        /// </summary>
        private List<MachineStats> newList = null;
        private bool listChanged = false;

        public ScanningDetailedStatusMonitorPanel() : base()
        {
            InitializeComponent();

            this.delegateSetNewData = new DelegateSetNewData(this.SetNewData);
            this.delegateRefreshGrid = new DelegateRefreshGrid(this.RefreshGrid);

            // Built with useUserOverride false, so the culture's stock settings are used rather
            // than the user's own changes. With zero decimal digits the "N" format gives whole
            // numbers with group separators, e.g. 1234567 becomes 1,234,567 under en-US.
            this.numberFormatInfo = new System.Globalization.CultureInfo(
                System.Globalization.CultureInfo.CurrentCulture.LCID,
                false).NumberFormat;
            this.numberFormatInfo.NumberDecimalDigits = 0;
        }

        /// <summary>
        /// Drops the totals of any machine no longer in computersList and returns whether anything
        /// was dropped. Matching is case-insensitive, so a key "host1" is kept while the list holds
        /// "HOST1".
        /// </summary>
        private bool RemoveMachines()
        {
            bool listChanged = false;
            List<string> machinesToRemove = new List<string>();

            lock (this.machinesStatus)
            {
                Dictionary<string, MachineStatus> auxMachinesStatus =
                    new Dictionary<string, MachineStatus>(this.machinesStatus);

                // Names are gathered first and removed after the scan, since a Dictionary cannot
                // be changed while its keys are being enumerated.
                foreach (string machine in auxMachinesStatus.Keys)
                {
                    if (this.FindInComputerList(machine) == -1)
                    {
                        machinesToRemove.Add(machine);
                        listChanged = true;
                    }
                }

                if (listChanged)
                {
                    for (int i = machinesToRemove.Count - 1; i >= 0; i--)
                    {
                        this.machinesStatus.Remove(machinesToRemove[i]);
                    }
                }
            }

            return listChanged;
        }

        /// <summary>
        /// Linear, case-insensitive search by Name; returns the first matching index, or -1 when
        /// the list is empty or has no match.
        /// </summary>
        private int FindInComputerList(string machine)
        {
            int index = -1;
            for (int i = 0; i < this.computersList.Count; i++)
            {
                if (string.Compare(this.computersList[i].Name, machine, true) == 0)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Rebuilds all totals from scratch from a full stats list, then reports the new grand
        /// total. Each entry is added inside its own try, so one bad entry is logged and skipped
        /// while the rest are still counted.
        /// </summary>
        private void GetMachinesStatus(List<MachineStats> machineStatsList)
        {
            // Clear the dictionary.
            lock (this.machinesStatus)
            {
                this.machinesStatus.Clear();
            }

            try
            {
                // AddMachineStats does no locking of its own, so the whole fill is done under the
                // dictionary lock.
                lock (this.machinesStatus)
                {
                    for (int i = 0; i < machineStatsList.Count; i++)
                    {
                        try
                        {
                            this.AddMachineStats(machineStatsList[i]);
                        }
                        catch (Exception ex)
                        {
                            LANDETROLog.LogError("Exception: {0}", ex.Message);
                        }
                    }
                }

                this.SendNotifyToQsd();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        private void GetLogNames()
        {
            // Expects an object array holding six string lists in the fixed order Windows, W3C,
            // syslog, SNMP, SQL Server, Oracle. A shorter array or a wrong type throws, and the
            // callers catch and log that.
            object[] names = (object[])this.PanelsCreator.SendRequest(Name, "", "getLogNames", null);

            this.winLogs = (List<string>)names[0];
            this.w3cLogs = (List<string>)names[1];
            this.sysLogs = (List<string>)names[2];
            this.snmpLogs = (List<string>)names[3];
            this.sqlLogs = (List<string>)names[4];
            this.oracleLogs = (List<string>)names[5];
        }

        /// <summary>
        /// Adds a stat object to the source's overall stats
        /// </summary>
        /// <param name="machineStats">Object with statistical info related to scanning</param>
        private void AddMachineStats(MachineStats machineStats)
        {
            // Callers must hold the machinesStatus lock. The log name is tested against the six
            // lists in order, and only the first match gets ScannedMessages added. A name in none
            // of them adds nothing, though an existing entry's LastActivity may still move
            // forward. Example: an entry with WinEvtCount 10 and a stat of 5 for a Windows log
            // ends at 15.
            try
            {
                if (this.machinesStatus.ContainsKey(machineStats.Machine.ToLowerInvariant()))
                {
                    // MachineStatus is a struct, so this is a copy; the changes take effect only
                    // when it is stored back below.
                    MachineStatus machineStatus = this.machinesStatus[machineStats.Machine.ToLowerInvariant()];

                    if (this.winLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.WinEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.w3cLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.W3CEvtCount += machineStats.ScannedMessages;

                    }
                    else if (this.sysLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.SyslogEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.snmpLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.SNMPTrapsEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.sqlLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.SQLServerEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.oracleLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.OracleServerEvtCount += machineStats.ScannedMessages;
                    }

                    // LastActivity only moves forward, so stats arriving out of time order cannot
                    // make a machine look less recently active.
                    if (machineStatus.LastActivity < machineStats.TimeStamp)
                    {
                        machineStatus.LastActivity = machineStats.TimeStamp;
                    }

                    this.machinesStatus[machineStats.Machine.ToLowerInvariant()] = machineStatus;
                }
                else
                {
                    // A new entry takes the stat's timestamp as it is, with no comparison, and
                    // starts every counter at zero before the one matching counter is added.
                    MachineStatus machineStatus = new MachineStatus();

                    machineStatus.LastActivity = machineStats.TimeStamp;
                    machineStatus.WinEvtCount = 0;
                    machineStatus.W3CEvtCount = 0;
                    machineStatus.SyslogEvtCount = 0;
                    machineStatus.SNMPTrapsEvtCount = 0;
                    machineStatus.SQLServerEvtCount = 0;
                    machineStatus.OracleServerEvtCount = 0;

                    if (this.winLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.WinEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.w3cLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.W3CEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.sysLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.SyslogEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.snmpLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.SNMPTrapsEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.sqlLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.SQLServerEvtCount += machineStats.ScannedMessages;
                    }
                    else if (this.oracleLogs.Contains(machineStats.LogName))
                    {
                        machineStatus.OracleServerEvtCount += machineStats.ScannedMessages;
                    }

                    // Keys are lower-cased invariantly, and every lookup in this class lowers the
                    // name the same way, so names differing only in case share one entry.
                    this.machinesStatus.Add(machineStats.Machine.ToLowerInvariant(), machineStatus);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Handles live stats: adds them to the current totals rather than rebuilding, repaints the
        /// grid and reports the new grand total.
        /// </summary>
        private void ReceivedNewStats(List<MachineStats> machineStats)
        {
            try
            {
                LANDETROLog.LogInfo("New stats");

                if (this.winLogs == null)
                {
                    this.GetLogNames();
                }

                // The lock is released before the UI call below. Invoke waits for the UI thread,
                // and the repaint it triggers runs CellValueNeeded, which takes this same lock.
                lock (this.machinesStatus)
                {
                    for (int i = 0; i < machineStats.Count; i++)
                    {
                        this.AddMachineStats(machineStats[i]);
                    }
                }

                // Call the refresh on UI.
                this.dataGridView.Invoke(this.delegateRefreshGrid);

                this.SendNotifyToQsd();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Body of the refresh worker: loads the log names if needed, then rebuilds the totals. Any
        /// exception is logged, so the worker completes normally.
        /// </summary>
        private void RefreshData(List<MachineStats> machineStatsList)
        {
            try
            {
                if (this.winLogs == null)
                {
                    this.GetLogNames();
                }

                this.GetMachinesStatus(machineStatsList);
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Re-sorts the rows by name when a sort order is set and swaps the
        /// loading label for the grid. It then sets RowCount, which in virtual mode is all the grid
        /// needs, and shows the empty-list label over the grid when there are no rows.
        /// </summary>
        private void SetNewData()
        {
            try
            {
                if (this.sortOrder == SortOrder.Ascending)
                {
                    this.computersList.Sort(this.SortByMachine);
                }
                else if (this.sortOrder == SortOrder.Descending)
                {
                    this.computersList.Sort(this.SortByMachineDesc);
                }

                this.lblLoading.Hide();
                this.dataGridView.Show();

                // Refresh grid
                this.dataGridView.RowCount = this.computersList.Count;

                if (this.dataGridView.RowCount == 0)
                {
                    this.lblEmptyList.BringToFront();
                    this.lblEmptyList.Show();
                }
                else
                {
                    this.lblEmptyList.Hide();
                }

                this.dataGridView.Refresh();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Sums all six counters over every machine and sends the sum through PanelsCreator as
        /// setobjectcount. Example: one machine with 3 Windows and 4 syslog messages plus another
        /// with 5 SNMP traps gives 12.
        /// </summary>
        private void SendNotifyToQsd()
        {
            LANDETROLog.LogInfo("Setting new data for QSD");
            // Send new value to QSD

            this.totalSumQSD = 0;

            if (this.machinesStatus != null)
            {
                lock (this.machinesStatus)
                {
                    foreach (string machine in this.machinesStatus.Keys)
                    {
                        totalSumQSD += this.machinesStatus[machine].SNMPTrapsEvtCount +
                            this.machinesStatus[machine].SQLServerEvtCount +
                            this.machinesStatus[machine].OracleServerEvtCount +
                            this.machinesStatus[machine].SyslogEvtCount +
                            this.machinesStatus[machine].W3CEvtCount +
                            this.machinesStatus[machine].WinEvtCount;
                    }
                }
            }

            LANDETROLog.LogInfo("The new status for QSD is: " + totalSumQSD);

            this.PanelsCreator.SendRequest(this.Name, "", "setobjectcount", this.totalSumQSD);
        }

        /// <summary>
        /// Repaints with the existing RowCount; used after live stats, which change values but not
        /// the number of rows.
        /// </summary>
        private void RefreshGrid()
        {
            this.dataGridView.Refresh();
        }

        /// <summary>
        /// Maps a message source to its display string from the resources; any value not listed
        /// gives an empty string.
        /// </summary>
        private string GetSource(MessageSource source)
        {
            switch (source)
            {
                case MessageSource.DatabaseModule:
                    {
                        return Properties.Resources.databaseModule;
                    }
                case MessageSource.EventCollector:
                    {
                        return Properties.Resources.evtCollector;
                    }
                case MessageSource.ProcessorService:
                    {
                        return Properties.Resources.processorService;
                    }
                case MessageSource.SyslogCollector:
                    {
                        return Properties.Resources.syslogCollector;
                    }
                case MessageSource.W3CCollector:
                    {
                        return Properties.Resources.w3CCollector;
                    }
            }
            return "";
        }

        /// <summary>
        /// Both comparers order by Name with string.CompareTo, which is culture-sensitive; the
        /// descending one swaps the arguments.
        /// </summary>
        private int SortByMachine(EventSource x, EventSource y)
        {
            return x.Name.CompareTo(y.Name);
        }

        private int SortByMachineDesc(EventSource x, EventSource y)
        {
            return y.Name.CompareTo(x.Name);
        }

        #region Background worker event handlers

        /// <summary>
        /// Runs off the UI thread with the list given to RunWorkerAsync. It never checks
        /// CancellationPending, so a cancelled run still finishes its rebuild.
        /// </summary>
        private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
        {
            this.RefreshData((List<MachineStats>)e.Argument);
        }

        /// <summary>
        /// If a newer list arrived while the worker ran, the worker is started again with it and
        /// the grid update is left to that run; otherwise the rows are refreshed. Of several
        /// requests that arrive during one run, only the last is rebuilt.
        /// </summary>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.listChanged)
            {
                // RunWorkerAsync takes its argument at the call, so clearing the fields afterwards
                // does not affect this run.
                this.backgroundWorkerRefreshData.RunWorkerAsync(this.newList);

                this.listChanged = false;
                this.newList = null;
            }
            else
            {
                this.SetNewData();
            }
        }

        #endregion Background worker event handlers

        #region Data grid event handlers

        /// <summary>
        /// Virtual-mode source of every cell value, run under the machinesStatus lock. Columns are
        /// 0 icon, 1 name, 2 to 5 Windows, W3C, syslog and SNMP counts, 6 SQL Server, 7 Oracle and
        /// 8 last activity; column 9 is never given a value. On an exception the cell gets the
        /// Template image in column 0 or an empty string elsewhere.
        /// </summary>
        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                lock (this.machinesStatus)
                {
                    // RowCount can be ahead of a list that was just replaced, so a row past its
                    // end gets the Template image and blank text instead of throwing.
                    if (e.RowIndex < this.computersList.Count)
                    {
                        EventSource computer = this.computersList[e.RowIndex];

                        if (this.machinesStatus.ContainsKey(computer.Name.ToLowerInvariant()))
                        {
                            MachineStatus machineStatus = this.machinesStatus[computer.Name.ToLowerInvariant()];

                            // Cell with the value needed.
                            switch (e.ColumnIndex)
                            {
                                case 0:
                                    {
                                        // Icon by source type: Computer uses image 0, SQLServer 2
                                        // and OracleServer 3; any other type keeps 0. Image 1 is
                                        // not chosen here.
                                        int imageIndex = 0;
                                        switch (computer.SourceType)
                                        {
                                            case EventSourceType.Computer:
                                                imageIndex = 0;
                                                break;
                                            case EventSourceType.SQLServer:
                                                imageIndex = 2;
                                                break;
                                            case EventSourceType.OracleServer:
                                                imageIndex = 3;
                                                break;
                                        }

                                        e.Value = this.imageList.Images[imageIndex];
                                        break;
                                    }
                                case 1:
                                    {
                                        e.Value = computer.Name;
                                        break;
                                    }
                                case 2:
                                    {
                                        // Columns 2 to 5 show counts only for Computer sources,
                                        // and other types show the NA text. SQL Server counts in
                                        // column 6 are shown for every type, and Oracle counts in
                                        // column 7 only for OracleServer sources.
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            machineStatus.WinEvtCount.ToString("N", this.numberFormatInfo) :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 3:
                                    {
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            machineStatus.W3CEvtCount.ToString("N", this.numberFormatInfo) :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 4:
                                    {
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            machineStatus.SyslogEvtCount.ToString("N", this.numberFormatInfo) :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 5:
                                    {
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            machineStatus.SNMPTrapsEvtCount.ToString("N", this.numberFormatInfo) :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 6:
                                    {
                                        e.Value = machineStatus.SQLServerEvtCount.ToString("N", this.numberFormatInfo);
                                        break;
                                    }
                                case 7:
                                    {
                                        e.Value = computer.SourceType == EventSourceType.OracleServer ?
                                            machineStatus.OracleServerEvtCount.ToString("N", this.numberFormatInfo) :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 8:
                                    {
                                        // A LastActivity of DateTime.MinValue, the struct's
                                        // default, is shown as the not-scanned text instead of a
                                        // date.
                                        e.Value = (machineStatus.LastActivity != DateTime.MinValue) ?
                                            machineStatus.LastActivity.ToString(selmcrmi.FormatUtils.DateFormatLong) :
                                            Properties.Resources.notScanned;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // A listed source with no totals yet shows zero counts, NA in columns
                            // 2 to 5 for non-Computer sources, and the not-scanned text.
                            switch (e.ColumnIndex)
                            {
                                case 0:
                                    {
                                        int imageIndex = 0;
                                        switch (computer.SourceType)
                                        {
                                            case EventSourceType.Computer:
                                                imageIndex = 0;
                                                break;
                                            case EventSourceType.SQLServer:
                                                imageIndex = 2;
                                                break;
                                            case EventSourceType.OracleServer:
                                                imageIndex = 3;
                                                break;
                                        }
                                        e.Value = this.imageList.Images[imageIndex];
                                        break;
                                    }
                                case 1:
                                    {
                                        e.Value = computer.Name;
                                        break;
                                    }
                                case 2:
                                    {
                                        // Windows events
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            "0" :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 3:
                                    {
                                        // W3C events
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            "0" :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 4:
                                    {
                                        // Syslog messages
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            "0" :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 5:
                                    {
                                        // SNMP notifications
                                        e.Value = computer.SourceType == EventSourceType.Computer ?
                                            "0" :
                                            Properties.Resources.NA;
                                        break;
                                    }
                                case 6:
                                    {
                                        // Columns 6 and 7 get the integer 0 for every source type,
                                        // whereas the count columns above get the string "0".
                                        e.Value = 0;
                                        break;
                                    }
                                case 7:
                                    {
                                        e.Value = 0;
                                        break;
                                    }
                                case 8:
                                    {
                                        e.Value = Properties.Resources.notScanned;
                                        break;
                                    }
                            }
                        }
                    }
                    else
                    {
                        if (e.ColumnIndex == 0)
                        {
                            e.Value = Properties.Resources.Template;
                        }
                        else
                        {
                            e.Value = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);

                if (e.ColumnIndex == 0)
                {
                    e.Value = Properties.Resources.Template;
                }
                else
                {
                    e.Value = "";
                }
            }
        }

        /// <summary>
        /// Invalidate marks the whole grid for repaint after a horizontal scroll.
        /// </summary>
        private void dataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                this.dataGridView.Invalidate();
            }
        }

        private void dataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Clears the Focus flag from the parts to paint, so no focus rectangle is drawn around
            // the current row; the other parts paint as usual.
            e.PaintParts &= ~DataGridViewPaintParts.Focus;
        }

        private void dataGridView_Enter(object sender, EventArgs e)
        {
            // Selected rows use highlight colours only while the grid has focus. Leave restores
            // the Control colours the designer sets as the default, so an unfocused selection
            // looks muted.
            this.dataGridView.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            this.dataGridView.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
        }

        private void dataGridView_Leave(object sender, EventArgs e)
        {
            this.dataGridView.DefaultCellStyle.SelectionBackColor = SystemColors.Control;
            this.dataGridView.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
        }

        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // For a width change on any column but the first and the last, the empty-list label,
            // if shown, is brought back in front and repainted so the grid does not draw over it.
            if (e.Column.Index > 0 &&
                e.Column.Index < this.dataGridView.Columns.Count - 1 &&
                this.lblEmptyList.Visible)
            {
                this.lblEmptyList.BringToFront();
                this.lblEmptyList.Invalidate();
            }
        }

        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a left click on a column whose SortMode is not NotSortable changes the order;
            // the count and date columns are set NotSortable. The first click gives Ascending and
            // each later click flips it. Rows are ordered by source name whichever column was
            // clicked.
            if (e.Button == MouseButtons.Left &&
                this.dataGridView.Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
            {
                if (this.sortOrder == SortOrder.None)
                {
                    this.sortOrder = SortOrder.Ascending;
                }
                else
                {
                    this.sortOrder = (this.sortOrder == SortOrder.Descending) ? SortOrder.Ascending : SortOrder.Descending;
                }

                this.dataGridView.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = this.sortOrder;

                this.SetNewData();
            }
        }

        #endregion Data grid event handlers

        #region Event handlers

        /// <summary>
        /// Dispatches on method, compared case-insensitively; unknown methods are ignored and null
        /// is always returned. refreshData reads its stats list from list[1], and the other
        /// requests read theirs from list[0].
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            if (string.Compare(method, "refreshData", true) == 0)
            {
                // While a rebuild runs, the newest list is stashed for the completed handler
                // instead of starting a second run, since RunWorkerAsync throws on a busy worker.
                if (!this.backgroundWorkerRefreshData.IsBusy)
                {
                    this.backgroundWorkerRefreshData.RunWorkerAsync(list[1]);
                }
                else
                {
                    this.backgroundWorkerRefreshData.CancelAsync();
                    this.newList = (List<MachineStats>)list[1];
                    this.listChanged = true;
                }
            }
            else if (string.Compare(method, "machineStatsReceived", true) == 0)
            {
                this.ReceivedNewStats((List<MachineStats>)list[0]);
            }
            else if (string.Compare(method, "refreshComputerList", true) == 0)
            {
                // The reference is taken as given. Pruning then happens on this thread, and the
                // row update is marshalled to the UI thread.
                this.computersList = (List<EventSource>)list[0];

                this.RemoveMachines();
                this.dataGridView.Invoke(this.delegateSetNewData);
            }
            else if (string.Compare(method, "cancelWorker", true) == 0)
            {
                if (this.backgroundWorkerRefreshData.IsBusy)
                {
                    this.backgroundWorkerRefreshData.CancelAsync();
                }
            }

            return null;
        }

        #endregion Event handlers

        /// <summary>
        /// Signatures for the methods marshalled with Control.Invoke.
        /// </summary>
        private delegate void DelegateSetNewData();

        private delegate void DelegateRefreshGrid();

        /// <summary>
        /// Shows the export dialog modally and disposes it once it closes.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            DialogExportActivityOverviewData exportActivityOverviewData = new DialogExportActivityOverviewData();
            exportActivityOverviewData.Text = "Export Activity Overview Data";
            exportActivityOverviewData.ShowDialog();
            exportActivityOverviewData.Dispose();
        }

        private void pnlClient_Resize(object sender, EventArgs e)
        {
            // Keeps the export button 30 pixels from the right edge of the client panel as it
            // resizes. Example: a panel 600 wide and a button 80 wide put the button's left edge
            // at 490.
            this.btnExport.Left = this.pnlClient.Width - this.btnExport.Width - 30;
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reads the machine name from column 1 of the first selected row. The context menu is
            // shown only when a row is selected, and CellMouseDown selects the row under the
            // pointer for any button, right included.
            string machine = this.dataGridView.SelectedRows[0].Cells[1].Value.ToString();

            this.PanelsCreator.SendRequest(this.Name, null, "computerProperties", machine);
        }

        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A negative index means a header cell, which selects nothing.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                this.dataGridView.Rows[e.RowIndex].Selected = true;
            }
        }

        private void dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            // The menu opens on right-button release, after CellMouseDown has already selected the
            // row under the pointer.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            if (this.dataGridView.SelectedRows.Count > 0)
            {
                this.contextMenu.Show(this.dataGridView, e.Location);
            }
        }

        #region Designer

        /// <summary>
        /// Disposes the designer's components container, which owns the context menu and image
        /// list, before the base panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanningDetailedStatusMonitorPanel));
            this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.imageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.ColumnMachine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnWinEvtCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnW3CEvtCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSyslogMessagesCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSNMPMessageCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSQLServerMessageCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnOracleServerMessageCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLastScanDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblLoading = new System.Windows.Forms.Label();
            this.lblEmptyList = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnExport = new System.Windows.Forms.Button();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.lblEmptyList);
            this.pnlClient.Controls.Add(this.lblLoading);
            this.pnlClient.Controls.Add(this.dataGridView);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Resize += new System.EventHandler(this.pnlClient_Resize);
            // 
            // backgroundWorkerRefreshData
            // 
            this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
            this.backgroundWorkerRefreshData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefreshData_DoWork);
            this.backgroundWorkerRefreshData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefreshData_RunWorkerCompleted);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.imageColumn,
            this.ColumnMachine,
            this.ColumnWinEvtCount,
            this.ColumnW3CEvtCount,
            this.ColumnSyslogMessagesCount,
            this.ColumnSNMPMessageCount,
            this.ColumnSQLServerMessageCount,
            this.ColumnOracleServerMessageCount,
            this.ColumnLastScanDate,
            this.Column1});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView.RowHeadersVisible = false;
            // 18 rather than 16: under Mono a row must be 5 pixels taller than its font for its text to be drawn.
            this.dataGridView.RowTemplate.Height = 18;
            this.dataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.StandardTab = true;
            this.dataGridView.VirtualMode = true;
            this.dataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
            this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
            this.dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
            this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
            this.dataGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridView_RowPrePaint);
            this.dataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView_Scroll);
            this.dataGridView.Enter += new System.EventHandler(this.dataGridView_Enter);
            this.dataGridView.Leave += new System.EventHandler(this.dataGridView_Leave);
            this.dataGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridView_MouseUp);
            // 
            // imageColumn
            // 
            resources.ApplyResources(this.imageColumn, "imageColumn");
            this.imageColumn.Name = "imageColumn";
            this.imageColumn.ReadOnly = true;
            this.imageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ColumnMachine
            // 
            resources.ApplyResources(this.ColumnMachine, "ColumnMachine");
            this.ColumnMachine.Name = "ColumnMachine";
            this.ColumnMachine.ReadOnly = true;
            // 
            // ColumnWinEvtCount
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColumnWinEvtCount.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.ColumnWinEvtCount, "ColumnWinEvtCount");
            this.ColumnWinEvtCount.Name = "ColumnWinEvtCount";
            this.ColumnWinEvtCount.ReadOnly = true;
            this.ColumnWinEvtCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnW3CEvtCount
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColumnW3CEvtCount.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.ColumnW3CEvtCount, "ColumnW3CEvtCount");
            this.ColumnW3CEvtCount.Name = "ColumnW3CEvtCount";
            this.ColumnW3CEvtCount.ReadOnly = true;
            this.ColumnW3CEvtCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnSyslogMessagesCount
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColumnSyslogMessagesCount.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.ColumnSyslogMessagesCount, "ColumnSyslogMessagesCount");
            this.ColumnSyslogMessagesCount.Name = "ColumnSyslogMessagesCount";
            this.ColumnSyslogMessagesCount.ReadOnly = true;
            this.ColumnSyslogMessagesCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnSNMPMessageCount
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColumnSNMPMessageCount.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.ColumnSNMPMessageCount, "ColumnSNMPMessageCount");
            this.ColumnSNMPMessageCount.Name = "ColumnSNMPMessageCount";
            this.ColumnSNMPMessageCount.ReadOnly = true;
            this.ColumnSNMPMessageCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnSQLServerMessageCount
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColumnSQLServerMessageCount.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.ColumnSQLServerMessageCount, "ColumnSQLServerMessageCount");
            this.ColumnSQLServerMessageCount.Name = "ColumnSQLServerMessageCount";
            this.ColumnSQLServerMessageCount.ReadOnly = true;
            this.ColumnSQLServerMessageCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnOracleServerMessageCount
            // 
            this.ColumnOracleServerMessageCount.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.ColumnOracleServerMessageCount, "ColumnOracleServerMessageCount");
            this.ColumnOracleServerMessageCount.Name = "ColumnOracleServerMessageCount";
            this.ColumnOracleServerMessageCount.ReadOnly = true;
            this.ColumnOracleServerMessageCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnLastScanDate
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColumnLastScanDate.DefaultCellStyle = dataGridViewCellStyle10;
            resources.ApplyResources(this.ColumnLastScanDate, "ColumnLastScanDate");
            this.ColumnLastScanDate.Name = "ColumnLastScanDate";
            this.ColumnLastScanDate.ReadOnly = true;
            this.ColumnLastScanDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // lblEmptyList
            // 
            resources.ApplyResources(this.lblEmptyList, "lblEmptyList");
            this.lblEmptyList.Name = "lblEmptyList";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Computer16.ico");
            this.imageList.Images.SetKeyName(1, "ComputerDisabled16.ico");
            this.imageList.Images.SetKeyName(2, "db16.ico");
            this.imageList.Images.SetKeyName(3, "oracle32.png");
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = EventsManagerStatus.Properties.Resources.globe16;
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // ScanningDetailedStatusMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExport);
            this.Image = EventsManagerStatus.Properties.Resources.war;
            this.Name = "ScanningDetailedStatusMonitorPanel";
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            this.pnlClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// WorkerSupportsCancellation is set in InitializeComponent, so CancelAsync does not throw
        /// on this worker.
        /// </summary>
        private BackgroundWorker backgroundWorkerRefreshData;
        /// <summary>
        /// Runs in VirtualMode: it holds no row data, and every cell comes from
        /// dataGridView_CellValueNeeded using the RowCount set in SetNewData.
        /// </summary>
        private DataGridView dataGridView;
        private Label lblLoading;
        private Label lblEmptyList;
        /// <summary>
        /// Image order matters, because CellValueNeeded picks images by index 0 to 3.
        /// </summary>
        private ImageList imageList;
        private DataGridViewImageColumn imageColumn;
        private DataGridViewTextBoxColumn ColumnMachine;
        private DataGridViewTextBoxColumn ColumnWinEvtCount;
        private DataGridViewTextBoxColumn ColumnW3CEvtCount;
        private DataGridViewTextBoxColumn ColumnSyslogMessagesCount;
        private DataGridViewTextBoxColumn ColumnSNMPMessageCount;
        private DataGridViewTextBoxColumn ColumnSQLServerMessageCount;
        private DataGridViewTextBoxColumn ColumnOracleServerMessageCount;
        private DataGridViewTextBoxColumn ColumnLastScanDate;
        private Button btnExport;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        /// <summary>
        /// Fill-sized last column that takes up spare width; it is never given a value.
        /// </summary>
        private DataGridViewTextBoxColumn Column1;

        /// <summary>
        /// A value type, so reading it from the dictionary yields a copy that must be written back
        /// after changes. All counters are int.
        /// </summary>
        private struct MachineStatus
        {
            public int WinEvtCount;
            public int W3CEvtCount;
            public int SyslogEvtCount;
            public int SNMPTrapsEvtCount;
            public int SQLServerEvtCount;
            public int OracleServerEvtCount;
            public DateTime LastActivity;
        }

        #endregion Designer
    }
}
