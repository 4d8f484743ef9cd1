/*
 * Hosts three status views (general, job activity, statistics), shown one at a time from a
 * toolbar, and routes named requests between the host framework and the monitor panels inside
 * those views. When the backend service runs, it registers a remoting observer over an IPC channel
 * with a monitor data provider. The observer callbacks only append to lock-guarded queues, and
 * machine stats are also merged into running per-machine, per-log totals. A one-second timer
 * starts background workers that swap each non-empty queue for a fresh list and send the batch to
 * fixed panel names. Database connection changes, service state changes and statistics resets call
 * RefreshData, which reloads the computer list and the stored machine stats off the UI thread and
 * pushes them to the panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using CommonUtils;
using EventsManagerStatus.Views;
using EventsManagerStatus.Observer;
using EventsManagerStatus.DatabaseModel;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroAppFramework.UI.ToolStrips;
using monitorop;
using monitorop.MonitorData;
using NSESMSettings;
using selmcrmi;
using selmcrmi.DbStructure;
using selmcrmi.SQLServerAudit;
using selmcrmi.ComputersSettings;
using Message = monitorop.MonitorData.Message;
using GFILog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus
{
    /// <summary>
    /// SendRequest and OnRequest form the message bus of this page. A request with an empty
    /// recipient is handled here by method name. A request with a recipient goes to the first panel
    /// of that name in the general, job activity and statistics views, searched in that order.
    /// </summary>
    [Page()]
    public class EventsManagerStatusView : PageControl, IMonitorPanelsCreator
    {
        /// <summary>
        /// Sums each severity counter and the scanned count per machine and log name from
        /// log_stats, and takes the latest TIME_STAMP as LAST_ACTIVITY.
        /// </summary>
        const string query = "SELECT     MACHINE, LOG_NAME, SUM(SCANNED_MESSAGES) AS COUNT_MESSAGES, " +
                             "SUM(CRITICAL_SEC_MSGS) AS SUM_CRITICAL, SUM(HIGH_SEC_MSGS)  AS SUM_HIGH, " +
                             "SUM(MEDIUM_SEC_MSGS) AS SUM_MEDIUM, SUM(LOW_SEC_MSGS) AS SUM_LOW, SUM(UNCLASSIFIED_MSGS)  AS SUM_UNCLASSIFIED, " +
                             "SUM(NOISE_MSGS) AS SUM_NOISE, MAX(TIME_STAMP) AS LAST_ACTIVITY  FROM         log_stats  " +
                             "GROUP BY MACHINE, LOG_NAME ";
        /// <summary>
        /// Supplies the plain computer names that GetComputersList wraps as event sources.
        /// </summary>
        private ComputersManager computersManager = new ComputersManager();
        /// <summary>
        /// Instance used for ClearMessages and RefreshConnection. The connected flag is the static
        /// DatabaseGateway.IsConnected, which DatabaseConnectionEstablished and
        /// DatabaseConnectionLost set.
        /// </summary>
        private DatabaseGateway databaseGateway = new DatabaseGateway();
        /// <summary>
        /// Holds the IpcChannel that hosts the observer. RegisterObserver stops and unregisters any
        /// earlier channel before it creates a new one, so at most one is kept here.
        /// </summary>
        private IpcChannel tcpChannel;
        /// <summary>
        /// Used both as the channel's portName and in the observer URL given to the provider, so
        /// the provider calls back into this channel. It is 7788 unless the constructor parses the
        /// monitor ClientPort setting.
        /// </summary>
        private int tcpPort = 7788;
        /// <summary>
        /// Set to true as soon as the service is found running, before the provider accepts the
        /// observer. It goes back to false on any registration failure and on unregistration, and
        /// serviceStateChanged reads it to decide whether to register or unregister.
        /// </summary>
        private bool observerRegistered;
        /// <summary>
        /// Remembered so UnRegisterObserver passes the provider the same URL that RegisterObserver
        /// gave it. It is emptied afterwards.
        /// </summary>
        private string observerUrl = "";
        /// <summary>
        /// Remoting proxy to the monitor data provider. RegisterObserver sets it and
        /// UnRegisterObserver sets it to null.
        /// </summary>
        private MonitorDataProvider mdProvider;
        /// <summary>
        /// Counter that gives every channel registration a new name. It is incremented before use,
        /// so the first channel is named "Server3", the next "Server4", and so on.
        /// </summary>
        private int ipcServerName = 2;
        /// <summary>
        /// Attempts left for registration. Each failure waits 500 ms, asks
        /// BackendStatusMonitorPanel to register again and takes one off. A successful registration
        /// puts it back to 40.
        /// </summary>
        private int retry = 40;
        /// <summary>
        /// Countdown of statistics panels that still have to answer computerChangedFinished after a
        /// computer change. The computers combo is enabled again when it reaches zero or less.
        /// </summary>
        private int statisticsPanels;
        /// <summary>
        /// Running totals per machine and log name. GetMachineStatsList reloads them from the
        /// stored statistics, and live stats are merged in under queueLock. getAllMachineStats and
        /// the refresh requests hand out this list object itself, and a reload replaces it with a
        /// new object.
        /// </summary>
        private List<MachineStats> machineStatsList = new List<MachineStats>();
        /// <summary>
        /// Raw machine stats as received. Entries here are the received objects, while
        /// machineStatsList holds clones, so merging totals never changes a batch already given to
        /// panels.
        /// </summary>
        private List<MachineStats> machineStatsQueue = new List<MachineStats>();
        /// <summary>
        /// Operational messages waiting for the next drain of OperationalHistoryMonitorPanel.
        /// </summary>
        private List<Message> messagesQueue = new List<Message>();
        /// <summary>
        /// Syslog message info waiting for SyslogMessageHistoryMonitorPanel.
        /// </summary>
        private List<ServerMessageInfo> syslogMessagesQueue = new List<ServerMessageInfo>();
        /// <summary>
        /// Job info waiting for the active and queued job panels.
        /// </summary>
        private List<JobInfo> jobInfosQueue = new List<JobInfo>();
        /// <summary>
        /// Maintenance job info waiting for MaintenanceJobsMonitorPanel.
        /// </summary>
        private List<MaintenanceJobInfo> maintenanceJobsQueue = new List<MaintenanceJobInfo>();
        // Guards the queues and machineStatsList: the observer adds on remoting threads while the
        // queue workers swap the queues and GetMachineStatsList reloads the list.
        private readonly object queueLock = new object();
        /// <summary>
        /// Created on first use, either by GetMachineStatsList or by the clear-statistics worker,
        /// both of which run off the UI thread.
        /// </summary>
        private XMLStatisticsWriter xmlStatistics;

        /// <summary>
        /// The three views are created in the Load handler, not in the constructor, so they are
        /// null until the page loads. Their Framework is set there as well.
        /// </summary>
        private GeneralStatusView generalStatusView;
        private JobActivityStatusView jobActivityStatusView;
        private StatisticsStatusView statisticsStatusView;

        /// <summary>
        /// Adds the toolbar buttons in the order general, job activity, statistics. The Load
        /// handler clicks Items[0] to show the general view, and UncheckToolbarButtons casts every
        /// item to ToolStripButton, so this order and the item type matter.
        /// </summary>
        public EventsManagerStatusView()
        {
            InitializeComponent();
            this.contextMenuStrip.Renderer = new ContextMenuStripRenderer();
            this.toolStripViews.Renderer = new SecondaryToolStripRendered();

            ToolStripButton btn = new ToolStripButton();
            btn.Text = Properties.Resources.general;
            btn.Font = new System.Drawing.Font(btn.Font, System.Drawing.FontStyle.Bold);
            btn.Image = (System.Drawing.Image)Properties.Resources.mon;
            btn.Click += new EventHandler(btnGeneral_Click);
            this.toolStripViews.Items.Add(btn);
            btn = new ToolStripButton();
            btn.Text = Properties.Resources.jobActivity;
            btn.Font = new System.Drawing.Font(btn.Font, System.Drawing.FontStyle.Bold);
            btn.Image = (System.Drawing.Image)Properties.Resources.mon;
            btn.Click += new EventHandler(btnJobActivity_Click);
            this.toolStripViews.Items.Add(btn);
            btn = new ToolStripButton();
            btn.Text = Properties.Resources.statistics;
            btn.Font = new System.Drawing.Font(btn.Font, System.Drawing.FontStyle.Bold);
            btn.Image = (System.Drawing.Image)Properties.Resources.mon;
            btn.Click += new EventHandler(btnStatistics_Click);
            this.toolStripViews.Items.Add(btn);

            // If ClientPort does not parse as an integer, the 7788 default stays.
            int port;
            if (Int32.TryParse(NSAdvancedSettings.NSMonitor.O_Monitor.ClientPort, out port))
            {
                tcpPort = port;
            }
        }


        /// <summary>
        /// Runs on the machine-stats worker. It clears the current totals and replaces them with
        /// the deserialized stored stats, all under queueLock so observer merges cannot run in
        /// between. Because the clear comes first, a failed deserialize leaves the list empty; the
        /// error is only logged.
        /// </summary>
        public void GetMachineStatsList()
        {
            try
            {
                lock (queueLock)
                {
                    machineStatsList.Clear();
                    if (xmlStatistics == null)
                    {
                        xmlStatistics = new XMLStatisticsWriter(false);
                    }

                    machineStatsList = xmlStatistics.DeseralizeLogStats();
                }
            }
            catch (Exception ex)
            {

                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Broadcasts a request to every panel of one view, with this page's Name as sender, and
        /// discards the answers. It iterates over a copy of PanelsList so the list can change
        /// during a call. An exception from one panel is logged and the remaining panels still get
        /// the request.
        /// </summary>
        public void SendRequestToPanelsFromView(Views.StatusView statusView, string method, params object[] list)
        {
            foreach (MonitorPanels.MonitorPanel monitorPanel in new List<MonitorPanels.MonitorPanel>(statusView.PanelsList))
            {
                try
                {
                    monitorPanel.OnRequest(this.Name, method, list);
                }
                catch (Exception ex)
                {
                   GFILog.LogError("Exception: {0}", ex.Message);
                }
            }
        }
        /// <summary>
        /// Returns the answer of the first non-null panel whose Name equals recipientId, ignoring
        /// case. requestSent tells the caller whether to try the next view. If that panel throws,
        /// the exception is logged and requestSent ends up false, so SendRequest goes on to search
        /// the next view.
        /// </summary>
        public object SendRequestToView(Views.StatusView statusView, out bool requestSent, string senderId, string recipientId, string method, params object[] list)
        {
            try
            {
                foreach (MonitorPanels.MonitorPanel monitorPanel in new List<MonitorPanels.MonitorPanel>(statusView.PanelsList))
                {
                    if (monitorPanel != null && String.Compare(monitorPanel.Name, recipientId, true) == 0)
                    {
                        requestSent = true;
                        return monitorPanel.OnRequest(senderId, method, list);
                    }
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
            requestSent = false;
            return null;
        }
        /// <summary>
        /// With a null or empty recipient, the method name, compared without case, picks a command
        /// handled here. Only getLogNames and getAllMachineStats return a value; every other
        /// command and any unknown name return null. With a recipient, the request goes through the
        /// three views in order and returns the first matching panel's answer, or null. Any
        /// exception is logged and yields null.
        /// </summary>
        public object SendRequest(string senderId, string recipientId, string method, params object[] list)
        {
            try
            {
                bool requestSent = false;
                object result;
                if (string.IsNullOrEmpty(recipientId))
                {
                    if (string.Compare(method, "getLogNames", true) == 0)
                    {
                        return GetLogNames();
                    }
                    else if (string.Compare(method, "getAllMachineStats", true) == 0)
                    {
                        // Read without taking queueLock. The caller gets the live list, which a
                        // later reload may replace.
                        return machineStatsList;
                    }

                    else if (string.Compare(method, "registerObserver", true) == 0)
                    {
                        // A registration request made while one is already running is dropped, not
                        // queued.
                        if (!backgroundWorkerRegisterObserver.IsBusy)
                        {
                            backgroundWorkerRegisterObserver.RunWorkerAsync();
                        }
                    }
                    else if (string.Compare(method, "clearMessages", true) == 0)
                    {
                        // Refused with a message box while not connected. While a clear is already
                        // running, the request is ignored silently. The page stays disabled until
                        // the completion handler enables it again.
                        if (!DatabaseGateway.IsConnected)
                        {
                            MsgBox.Show(this, Properties.Resources.clearingMessagesFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            if (!backgroundWorkerClearMessages.IsBusy)
                            {
                                UseWaitCursor = true;
                                this.panelMain.Enabled = false;
                                Framework.SetStatusBar(Properties.Resources.clearingMessages, 0, true);
                                backgroundWorkerClearMessages.RunWorkerAsync();
                            }
                        }
                    }
                    else if (String.Compare(method, "clearStatistics", true) == 0)
                    {
                        if (!DatabaseGateway.IsConnected)
                        {
                            // list[0] is the machine name, and null or empty means all machines.
                            // It must be a string or null, and a missing argument throws and is
                            // logged by the outer catch.
                            if (String.IsNullOrEmpty((string)list[0]))
                            {
                                MsgBox.Show(this, Properties.Resources.clearingAllStatisticsFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                MsgBox.Show(this, string.Format(Properties.Resources.clearingAllStatisticsMachineFailed, (string)list[0]), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            if (!backgroundWorkerClearStatistics.IsBusy)
                            {
                                UseWaitCursor = true;
                                this.panelMain.Enabled = false;

                                if (string.IsNullOrEmpty((string)list[0]))
                                {
                                    Framework.SetStatusBar(Properties.Resources.clearAllStatistics, 0, true);
                                }
                                else
                                {
                                    Framework.SetStatusBar(string.Format(Properties.Resources.clearAllStatisticsMachine, (string)list[0]), 0, true);
                                }
                                // The machine name travels as the worker argument. The worker
                                // turns an empty name into "%".
                                backgroundWorkerClearStatistics.RunWorkerAsync(list[0]);
                            }
                        }
                    }
                    else if (string.Compare(method, "dbConnectionStateChanged", true) == 0)
                    {
                        GFILog.LogInfo("Connection state changed {0}", list[0]);
                        // list[0] must be a bool: true marks the database connected, false marks
                        // it lost.
                        if ((bool)list[0])
                        {
                            DatabaseConnectionEstablished();
                        }
                        else
                        {
                            DatabaseConnectionLost();
                        }
                    }
                    else if (string.Compare(method, "serviceStateChanged", true) == 0)
                    {
                        if ((bool)list[0])
                        {
                            // true means the service runs: register unless already registered, and
                            // only if the worker is idle.
                            if (!observerRegistered)
                            {
                                if (!backgroundWorkerRegisterObserver.IsBusy)
                                {
                                    backgroundWorkerRegisterObserver.RunWorkerAsync();
                                }
                            }
                        }
                        else
                        {
                            if (observerRegistered)
                            {
                                // Job panels are refreshed after unregistering, because live job
                                // info no longer arrives.
                                UnRegisterObserver();
                                SendRequest(Name, "ActiveJobsMonitorPanel", "refreshData");
                                SendRequest(Name, "QueuedJobsMonitorPanel", "refreshData");
                            }
                            // The empty reason limits the refresh to the backend and fill-up
                            // panels, the computer list and the machine stats; the four event
                            // panels are left out.
                            RefreshData("");
                        }
                    }
                    else if (string.Compare(method, "computerChangedFinished", true) == 0)
                    {
                        // Example: with five statistics panels the counter starts at four, and the
                        // fourth answer brings it to zero and enables the combo.
                        statisticsPanels--;
                        if (statisticsPanels <= 0)
                        {
                            statisticsStatusView.ComputersCombo.Enabled = true;
                            statisticsStatusView.ComputersCombo.Focus();
                        }
                    }
                    else if (string.Compare(method, "openSyslogServerOptions", true) == 0)
                    {
                        // The final arguments differ only by sender: false when
                        // BackendStatusMonitorPanel asked, true otherwise. senderId must not be
                        // null here.
                        if (senderId.Equals("BackendStatusMonitorPanel"))
                        {
                            Framework.SendRequest(Name, "idConfigSyslog", "select", false, "properties");
                        }
                        else
                        {
                            Framework.SendRequest(Name, "idConfigSyslog", "select", true, "properties");
                        }
                    }
                    else if (string.Compare(method, "openSNMPServerOptions", true) == 0)
                    {
                        if (senderId.Equals("BackendStatusMonitorPanel"))
                        {
                            Framework.SendRequest(Name, "idConfigSNMPTraps", "select", false, "properties");
                        }
                        else
                        {
                            Framework.SendRequest(Name, "idConfigSNMPTraps", "select", true, "properties");
                        }
                    }
                    else if (string.Compare(method, "configDatabase", true) == 0)
                    {
                        // This request uses "initializer" as sender, not this page's Name.
                        Framework.SendRequest("initializer", "idConfigDatabase", "select", false, "config_file_storage");
                    }
                    else if (string.Compare(method, "setobjectcount", true) == 0)
                    {
                        GFILog.LogInfo("Setting the global object count for QSD", list[0].ToString());
                        // list[0] is stored as the framework's shared object "WinEventCount".
                        Framework.SetSharedObject("WinEventCount", list[0]);
                    }
                    else if (string.Compare(method, "showSCMEvents", true) == 0)
                    {
                        // The show commands below forward to idBrowser with a fixed key. Only
                        // showNSMEvents and computerProperties also pass list[0].
                        Framework.SendRequest(Name, "idBrowser", "select", true, "SysSCMEvnts");
                    }
                    else if (string.Compare(method, "showOutboundNetEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "OutboundNetEvnts");
                    }
                    else if (string.Compare(method, "showInboundNetEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "InboundNetEvnts");
                    }
                    else if (string.Compare(method, "showWinCriticalEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "showWinCriticalEvents");
                    }
                    else if (string.Compare(method, "showTextCriticalEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "showTextCriticalEvents");
                    }
                    else if (string.Compare(method, "showSyslogCriticalEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "showSyslogCriticalEvents");
                    }
                    else if (string.Compare(method, "showSNMPCriticalEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "showSNMPCriticalEvents");
                    }
                    else if (string.Compare(method, "showSQLCriticalEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "showSQLCriticalEvents");
                    }
                    else if (string.Compare(method, "showOracleCriticalEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "showOracleCriticalEvents");
                    }
                    else if (string.Compare(method, "showFailedLogonEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "FailedLogonEvents");
                    }
                    else if (string.Compare(method, "showSuccLogonOutWorkHoursEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "SuccLogonOutWorkHoursEvnts");
                    }
                    else if (string.Compare(method, "showSuccLogonDuringWorkHoursEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "SuccLogonDuringWorkHoursEvnts");
                    }
                    else if (string.Compare(method, "showAllLogonsEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "AllLogonsEvnts");
                    }
                    else if (string.Compare(method, "showNSMEvents", true) == 0)
                    {
                        Framework.SendRequest(Name, "idBrowser", "select", true, "showNSMEvents", list[0]);
                    }
                    else if (string.Compare(method, "computerProperties", true) == 0)
                    {
                        Framework.SendRequest(Name, "idComputers", "select", true, "computerProperties", list[0]);
                    }
                }
                else
                {
                    // The general view is searched first, then job activity, then statistics. A
                    // panel name used in two views is reached only in the first.
                    result = SendRequestToView(generalStatusView, out requestSent, senderId, recipientId, method, list);
                    if (!requestSent)
                    {
                        result = SendRequestToView(jobActivityStatusView, out requestSent, senderId, recipientId, method, list);
                        if (!requestSent)
                        {
                            result = SendRequestToView(statisticsStatusView, out requestSent, senderId, recipientId, method, list);
                        }
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Checks one button and unchecks the rest, so exactly one view button is checked. The
        /// click handlers treat a checked button as the view already shown.
        /// </summary>
        private void UncheckToolbarButtons(ToolStripButton checkedButton)
        {
            for (int btnIndex = 0; btnIndex < toolStripViews.Items.Count; btnIndex++)
            {
                ToolStripButton button = (ToolStripButton)toolStripViews.Items[btnIndex];
                if (button != checkedButton)
                {
                    button.Checked = false;
                }
            }
            checkedButton.Checked = true;
        }
        /// <summary>
        /// list[0] selects the scope. "refreshConnection", "dbConnectionEstablished" and
        /// "dbConnectionLost" also refresh the four event panels, while any other value refreshes
        /// only the backend and fill-up panels. The whole list travels through the machine-stats
        /// worker and comes back as its result. A worker that is busy ignores this call, so that
        /// refresh's argument is lost.
        /// </summary>
        private void RefreshData(params object[] list)
        {
            try
            {
                SendRequest(this.Name, "BackendStatusMonitorPanel", "refreshData", list);
                // list[0] must not be null. Otherwise ToString throws after the backend panel was
                // already asked, and the rest of the refresh is skipped and logged.
                if (list[0].ToString().Equals("refreshConnection") ||
                    list[0].ToString().Equals("dbConnectionEstablished") ||
                    list[0].ToString().Equals("dbConnectionLost"))
                {
                    SendRequest(this.Name, "CriticalEventsMonitorPanel", "refreshData", list);
                    SendRequest(this.Name, "LogonEventsMonitorPanel", "refreshData", list);
                    SendRequest(this.Name, "SystemServicesEventsMonitorPanel", "refreshData", list);
                    SendRequest(this.Name, "NetworkEventsMonitorPanel", "refreshData", list);
                }
                SendRequest(this.Name, "EventsCountByDatabaseFillUp", "refreshData", list);
                if (!backgroundWorkerGetComputersList.IsBusy)
                {
                    backgroundWorkerGetComputersList.RunWorkerAsync();
                }
                if (!backgroundWorkerGetMachineStats.IsBusy)
                {
                    backgroundWorkerGetMachineStats.RunWorkerAsync(list);
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Sends "cancelWorker" to every panel of the three views.
        /// </summary>
        private void CancelWorkers()
        {
            SendRequestToPanelsFromView(generalStatusView, "cancelWorker");
            SendRequestToPanelsFromView(jobActivityStatusView, "cancelWorker");
            SendRequestToPanelsFromView(statisticsStatusView, "cancelWorker");
        }
        /// <summary>
        /// Returns the log names in the same order as the table info; an empty input gives an empty
        /// list.
        /// </summary>
        private List<string> GetLogsList(List<LogTableInfo> logs)
        {
            List<string> logsList = new List<string>();
            for (int i = 0; i < logs.Count; i++)
            {
                logsList.Add(logs[i].LogName);
            }
            return logsList;
        }
        /// <summary>
        /// Returns a six-element array that callers read by position: the Windows event log names
        /// followed by the message log names, then five single-item lists with the fixed tags text,
        /// syslog, snmp, sql and oracle. On any failure it returns null.
        /// </summary>
        private object GetLogNames()
        {
            List<LogTableInfo> logTablesInfo;
            List<string> logNames;
            try
            {
                logTablesInfo = DbStructureInfo.GetLogTablesInfo(LogType.Event);
                logNames = GetLogsList(logTablesInfo);
                logTablesInfo = DbStructureInfo.GetLogTablesInfo(LogType.Message);
                logNames.AddRange(GetLogsList(logTablesInfo));

                return new object[] { logNames, new List<string> { "text" }, 
                                              new List<string> { "syslog" }, 
                                              new List<string> { "snmp" }, 
                                              new List<string> { "sql" }, 
                                              new List<string> { "oracle" } };
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Runs on the register-observer worker, so its 500 ms sleeps do not block the UI. If
        /// BackendStatusMonitorPanel reports the service stopped, or gives no answer, nothing
        /// changes and nothing is retried. The worker's completion handler refreshes data whatever
        /// the outcome.
        /// </summary>
        private void RegisterObserver()
        {
            try
            {
                object stateResult = SendRequest(Name, "BackendStatusMonitorPanel", "isServiceRunning", null);
                // A non-null answer that is not a bool throws here and takes the retry path in the
                // catch.
                bool isServiceRunning = (stateResult != null) ? (bool)stateResult : false;

                if (isServiceRunning)
                {
                    observerRegistered = true;
                    GFILog.LogInfo("Registering observer...");
                    // An earlier channel is removed first, so this page never has two channels
                    // registered.
                    if (tcpChannel != null)
                    {
                        tcpChannel.StopListening(null);
                        ChannelServices.UnregisterChannel(tcpChannel);
                        tcpChannel = null;
                    }

                    IDictionary tcpProperties = new Hashtable();
                    ipcServerName++;
                    // Example: with the counter at 2 and the default port, the first channel gets
                    // name "Server3" and portName "localhost:7788".
                    tcpProperties["name"] = "Server" + ipcServerName.ToString();
                    tcpProperties["portName"] = string.Format("localhost:{0}", tcpPort);
                    tcpProperties["includeVersions"] = false;
                    tcpProperties["strictBinding"] = false;
                    tcpProperties["secure"] = false;
                    // S-1-1-0 is the well-known Everyone SID. It is translated to the local
                    // account name because authorizedGroup takes a name, and that name differs
                    // between Windows languages.
                    SecurityIdentifier everyOne = new SecurityIdentifier("S-1-1-0");
                    NTAccount everyOneAccount = (NTAccount)everyOne.Translate(typeof(NTAccount));
                    tcpProperties["authorizedGroup"] = everyOneAccount.Value;

                    tcpChannel = new IpcChannel(tcpProperties, null, null);
                    ChannelServices.RegisterChannel(tcpChannel, false);

                    string path = string.Format("ipc://localhost:{1}/{0}", MonitorDataManager.MONITOR_DATA_PROVIDER_URI,
                        MonitorDataManager.MONITOR_DATA_PROVIDER_PORT);
                    // Activator.GetObject only builds a proxy. A provider that is not listening
                    // fails later, at the RegisterObserver call, and that failure goes to the
                    // catch and its retry.
                    mdProvider = (MonitorDataProvider)Activator.GetObject(typeof(MonitorDataProvider), path);
                    try
                    {
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(StatusObserver), "Observer", WellKnownObjectMode.Singleton);
                    }
                    catch (RemotingException)
                    {
                        // .NET replaces an earlier registration of the same URI; Mono refuses it,
                        // and the registration it keeps serves the same observer.
                    }
                    // The handlers are attached before the service is told, so that nothing it sends
                    // right away is lost.
                    StatusObserver.OnJobInfoReceived -= new StatusObserver.JobInfoReceived(StatusObserver_OnJobInfoReceived);
                    StatusObserver.OnMachineStatsReceive -= new StatusObserver.MachineStatsReceived(StatusObserver_OnMachineStatsReceive);
                    StatusObserver.OnMessageReceived -= new StatusObserver.MessageReceived(StatusObserver_OnMessageReceived);
                    StatusObserver.OnSyslogMessagesInfoReceived -= new StatusObserver.SyslogMessagesInfoReceived(StatusObserver_OnSyslogMessagesInfoReceived);
                    StatusObserver.OnMaintenanceJobInfoReceived -= new StatusObserver.MaintenanceJobInfoReceived(StatusObserver_OnMaintenanceJobInfoReceived);
                    StatusObserver.OnResetMonitorDataReceived -= new StatusObserver.ResetMonitorDataReceived(StatusObserver_OnResetMonitorDataReceived);
                    StatusObserver.OnStopMonitorReceived -= new StatusObserver.StopMonitorReceived(StatusObserver_OnStopMonitorReceived);

                    // Each handler was removed just above, so repeated registrations leave exactly
                    // one subscription of each. The events belong to the StatusObserver type, not
                    // to an instance, so subscriptions outlive channel changes and unregistration.
                    StatusObserver.OnJobInfoReceived += new StatusObserver.JobInfoReceived(StatusObserver_OnJobInfoReceived);
                    StatusObserver.OnMachineStatsReceive += new StatusObserver.MachineStatsReceived(StatusObserver_OnMachineStatsReceive);
                    StatusObserver.OnMessageReceived += new StatusObserver.MessageReceived(StatusObserver_OnMessageReceived);
                    StatusObserver.OnSyslogMessagesInfoReceived += new StatusObserver.SyslogMessagesInfoReceived(StatusObserver_OnSyslogMessagesInfoReceived);
                    StatusObserver.OnMaintenanceJobInfoReceived += new StatusObserver.MaintenanceJobInfoReceived(StatusObserver_OnMaintenanceJobInfoReceived);
                    StatusObserver.OnResetMonitorDataReceived += new StatusObserver.ResetMonitorDataReceived(StatusObserver_OnResetMonitorDataReceived);
                    StatusObserver.OnStopMonitorReceived += new StatusObserver.StopMonitorReceived(StatusObserver_OnStopMonitorReceived);

                    // A null proxy takes the same retry path as an exception, but returns before
                    // the success log and before retry is reset.
                    if (mdProvider != null)
                    {
                        // Same port as the channel's portName plus the "Observer" URI registered
                        // above, so the provider's callbacks reach the StatusObserver singleton in
                        // this process.
                        observerUrl = string.Format("ipc://localhost:{0}/Observer", tcpPort);
                        GFILog.LogInfo("MonitorDataProvider.RegisterObserver started.");
                        mdProvider.RegisterObserver(observerUrl);
                        GFILog.LogInfo("MonitorDataProvider.RegisterObserver ended.");
                    }
                    else
                    {
                        GFILog.LogError("An null pointer exception occured while registering the observer.");
                        observerRegistered = false;
                        if (retry > 0)
                        {
                            Thread.Sleep(500);
                            SendRequest(Name, "BackendStatusMonitorPanel", "registerObserver");
                            retry--;
                        }
                        return;
                    }

                    GFILog.LogInfo("Observer registration completed successfully.");

                    // Only a successful registration resets the budget, so 40 failures in a row
                    // end the retries.
                    retry = 40;
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
                observerRegistered = false;
                // Example: a provider that never comes up is asked to register again 40 times,
                // half a second apart, before the attempts stop.
                if (retry > 0)
                {
                    Thread.Sleep(500);
                    SendRequest(Name, "BackendStatusMonitorPanel", "registerObserver");
                    retry--;
                }
            }
        }
        /// <summary>
        /// Marks the observer unregistered first, then tells the provider; a provider error there
        /// is only a warning. The channel and the event handlers stay in place, and the next
        /// RegisterObserver replaces the channel.
        /// </summary>
        private void UnRegisterObserver()
        {
            try
            {
                GFILog.LogInfo("Unregistering observer...");

                observerRegistered = false;

                if (mdProvider != null)
                {
                    try
                    {
                        mdProvider.UnregisterObserver(observerUrl);
                    }
                    catch (Exception ex)
                    {
                        GFILog.LogWarning(ex.Message);
                    }
                }

                mdProvider = null;


                observerUrl = "";
                GFILog.LogInfo("Observer unregistration completed succesfully.");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Polls the backend panel every 20 s while connected. Stop and Start restart the count
        /// from now.
        /// </summary>
        private void DatabaseConnectionEstablished()
        {
            DatabaseGateway.IsConnected = true;
            this.timerDatabase.Stop();
            this.timerDatabase.Interval = 20000;
            this.timerDatabase.Start();

            RefreshData("dbConnectionEstablished");
        }
        /// <summary>
        /// Polls every 10 s while disconnected, twice as often as while connected.
        /// </summary>
        private void DatabaseConnectionLost()
        {
            DatabaseGateway.IsConnected = false;
            this.timerDatabase.Stop();
            this.timerDatabase.Interval = 10000;
            this.timerDatabase.Start();

            RefreshData("dbConnectionLost");
        }
        /// <summary>
        /// Linear search by machine and log name, ignoring case, so "PC1"/"Security" matches
        /// "pc1"/"SECURITY". It returns -1 when there is no match or when the search throws.
        /// Callers hold queueLock.
        /// </summary>
        private int MachineStatsIndex(MachineStats stats)
        {
            try
            {
                for (int i = 0; i < machineStatsList.Count; i++)
                {
                    if (string.Compare(stats.Machine, machineStatsList[i].Machine, true) == 0 &&
                        string.Compare(stats.LogName, machineStatsList[i].LogName, true) == 0)
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
            return -1;
        }
        /// <summary>
        /// Adds every counter and keeps the later of each date, changing statsToUpdate in place and
        /// returning it. Example: 3 critical plus 2 received gives 5. IsScanning, the scan success
        /// flag and the scan counts keep the values of the first clone.
        /// </summary>
        private MachineStats UpdateMachineStats(MachineStats statsToUpdate, MachineStats stats)
        {
            statsToUpdate.CriticalSecMessages += stats.CriticalSecMessages;
            statsToUpdate.HighSecMessages += stats.HighSecMessages;
            statsToUpdate.MediumSecMessages += stats.MediumSecMessages;
            statsToUpdate.LowSecMessages += stats.LowSecMessages;
            statsToUpdate.UnclassifiedMessages += stats.UnclassifiedMessages;
            statsToUpdate.NoiseMessages += stats.NoiseMessages;
            statsToUpdate.ScannedMessages += stats.ScannedMessages;

            statsToUpdate.LastScanDate = stats.LastScanDate > statsToUpdate.LastScanDate ? stats.LastScanDate : statsToUpdate.LastScanDate;
            statsToUpdate.TimeStamp = stats.TimeStamp > statsToUpdate.TimeStamp ? stats.TimeStamp : statsToUpdate.TimeStamp;
            return statsToUpdate;
        }
        /// <summary>
        /// Wraps each configured computer name as a Computer event source, in the manager's order.
        /// </summary>
        private List<EventSource> GetComputersList()
        {
            List<EventSource> computers = new List<EventSource>();
            List<string> comps = computersManager.GetComputerNames();

            for (int i = 0; i < comps.Count; i++)
            {
                computers.Add(new EventSource(comps[i], EventSourceType.Computer));
            }
            return computers;
        }
        /// <summary>
        /// Lists every server of every SQL audit group. Servers of MsSql groups become SQLServer
        /// sources and servers of any other type become OracleServer.
        /// </summary>
        private List<EventSource> GetSQLServersList()
        {
            List<EventSource> computers = new List<EventSource>();

            SQLServerAuditSettings settings = SQLServerAuditSettingsMgr.LoadSettings();

            for (int i = 0; i < settings.Groups.Count; i++)
            {
                SQLGroupInfo group = settings.Groups[i];
                for (int j = 0; j < settings.Groups[i].Servers.Count; j++)
                {
                    computers.Add(new EventSource(settings.Groups[i].Servers[j].Name,
                        (group.SqlServerType == SQLServerType.MsSql ? EventSourceType.SQLServer : EventSourceType.OracleServer)));
                }
            }
            return computers;
        }
        /// <summary>
        /// Each of the ten named panels gets the policy through the normal routing. A panel missing
        /// from this list gets no update.
        /// </summary>
        private void UpdateUserRights(UserRightsPolicy userRights)
        {
            SendRequest(Name, "BackendStatusMonitorPanel", "updateUserRights", userRights);
            SendRequest(Name, "EventsCountByDatabaseFillUp", "updateUserRights", userRights);
            SendRequest(Name, "EventsCountByClassificationMonitorPanel", "updateUserRights", userRights);
            SendRequest(Name, "EventsCountByLogType", "updateUserRights", userRights);
            SendRequest(Name, "GlobalEventCountMonitorPanel", "updateUserRights", userRights);
            SendRequest(Name, "GlobalEventsCountClasiffMonitorPanel", "updateUserRights", userRights);
            SendRequest(Name, "OperationalHistoryMonitorPanel", "updateUserRights", userRights);
            SendRequest(Name, "SyslogMessageHistoryMonitorPanel", "updateUserRights", userRights);
            SendRequest(Name, "TodayEventsCountMonitorPanel", "updateUserRights", userRights);
            SendRequest(Name, "WinEvtCountByEvtLog", "updateUserRights", userRights);
        }
        /// <summary>
        /// Copies every property into a new object. The totals list then never shares an instance
        /// with the queued batch, so later merges do not change stats already sent to panels.
        /// </summary>
        private MachineStats CloneMachineStats(MachineStats stats)
        {
            MachineStats result = new MachineStats();
            result.CriticalSecMessages = stats.CriticalSecMessages;
            result.HighSecMessages = stats.HighSecMessages;
            result.IsScanning = stats.IsScanning;
            result.LastScanDate = stats.LastScanDate;
            result.LastScanSucceded = stats.LastScanSucceded;
            result.LogName = stats.LogName;
            result.LowSecMessages = stats.LowSecMessages;
            result.Machine = stats.Machine;
            result.MediumSecMessages = stats.MediumSecMessages;
            result.NoFailedScans = stats.NoFailedScans;
            result.NoiseMessages = stats.NoiseMessages;
            result.NoSuccessfullScans = stats.NoSuccessfullScans;
            result.ScannedMessages = stats.ScannedMessages;
            result.TimeStamp = stats.TimeStamp;
            result.UnclassifiedMessages = stats.UnclassifiedMessages;
            return result;
        }
        /// <summary>
        /// Queues the received stats for the drain worker and merges them into the totals. A new
        /// machine and log pair is added as a clone, and a known pair has its counters added.
        /// </summary>
        void StatusObserver_OnMachineStatsReceive(MachineStats stats)
        {
            lock (queueLock)
            {
                machineStatsQueue.Add(stats);

                int index = MachineStatsIndex(stats);
                if (index == -1)
                {
                    machineStatsList.Add(CloneMachineStats(stats));
                }
                else
                {
                    machineStatsList[index] = UpdateMachineStats(machineStatsList[index], stats);
                }
            }
        }
        /// <summary>
        /// The handlers below only enqueue under the lock. Panels see the items at the next queue
        /// timer tick.
        /// </summary>
        void StatusObserver_OnMessageReceived(Message message)
        {
            lock (queueLock)
            {
                messagesQueue.Add(message);
            }
        }
        void StatusObserver_OnSyslogMessagesInfoReceived(ServerMessageInfo syslogMessagesInfo)
        {
            lock (queueLock)
            {
                syslogMessagesQueue.Add(syslogMessagesInfo);
            }
        }
        void StatusObserver_OnJobInfoReceived(JobInfo jobInfo)
        {
            lock (queueLock)
            {
                jobInfosQueue.Add(jobInfo);
            }
        }
        void StatusObserver_OnMaintenanceJobInfoReceived(MaintenanceJobInfo jobInfo)
        {
            lock (queueLock)
            {
                maintenanceJobsQueue.Add(jobInfo);
            }
        }
        void StatusObserver_OnResetMonitorDataReceived(string machine)
        {

        }
        /// <summary>
        /// Drops the current registration, then asks BackendStatusMonitorPanel to register again
        /// and refreshes the three job panels.
        /// </summary>
        void StatusObserver_OnStopMonitorReceived()
        {
            UnRegisterObserver();
            SendRequest(Name, "BackendStatusMonitorPanel", "registerObserver");
            SendRequest(Name, "ActiveJobsMonitorPanel", "refreshData");
            SendRequest(Name, "QueuedJobsMonitorPanel", "refreshData");
            SendRequest(Name, "MaintenanceJobsMonitorPanel", "refreshData");
        }

        #region Events Handlers

        /// <summary>
        /// Creates the views and gives them the framework, subscribes to their events, shows the
        /// general view, starts the database and queue timers, and sends the first backend refresh
        /// and the login user's rights policy.
        /// </summary>
        private void EventsManagerStatusView_Load(object sender, EventArgs e)
        {
            generalStatusView = new GeneralStatusView(this);
            jobActivityStatusView = new JobActivityStatusView(this);
            statisticsStatusView = new StatisticsStatusView(this);
            generalStatusView.Framework = Framework;
            jobActivityStatusView.Framework = Framework;
            statisticsStatusView.Framework = Framework;
            // The views not shown yet get their windows now: their panels take the service's live
            // data through Invoke, which needs a window, from the start.
            jobActivityStatusView.CreateControl();
            statisticsStatusView.CreateControl();

            statisticsStatusView.OnComputerChanged += statisticsStatusView_OnComputerChanged;
            generalStatusView.OnViewTypeChanged += generalStatusView_OnViewTypeChanged;
            generalStatusView.OnLogarithmicScaleChanged += generalStatusView_OnLogarithmicScaleChanged;
            generalStatusView.OnArrangeZoomForms += generalStatusView_OnArrangeZoomForms;

            // Items[0] is the general button, because the constructor added it first.
            btnGeneral_Click(toolStripViews.Items[0], e);

            this.timerDatabase.Start();
            this.timerQueue.Start();

            SendRequest(Name, "BackendStatusMonitorPanel", "refreshData");
            UpdateUserRights((UserRightsPolicy)Framework.GetSharedObject("loginUserRightsPolicy"));
        }

        /// <summary>
        /// The handlers below relay chart settings from the general view to all of its panels.
        /// </summary>
        void generalStatusView_OnArrangeZoomForms()
        {
            SendRequestToPanelsFromView(generalStatusView, "arrangeZoomForms", null);
        }

        void generalStatusView_OnLogarithmicScaleChanged(bool check)
        {
            SendRequestToPanelsFromView(generalStatusView, "logarithmicScaleChanged", check);
        }

        void generalStatusView_OnViewTypeChanged(DevExpress.XtraCharts.ViewType viewType, int selectedViewTypeIndex)
        {
            // The view's current ChartViewType is sent together with the selected index.
            SendRequestToPanelsFromView(generalStatusView, "viewTypeChanged", generalStatusView.ChartViewType, selectedViewTypeIndex);
        }

        /// <summary>
        /// Does nothing if this view is already shown. Otherwise it swaps the content of panelMain
        /// for this view. Controls.Clear does not dispose the removed view, so the other views keep
        /// their panels and state while hidden.
        /// </summary>
        private void btnGeneral_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            if (!button.Checked)
            {
                UncheckToolbarButtons(button);
                panelMain.Controls.Clear();
                generalStatusView.Parent = this.panelMain;
                generalStatusView.Dock = DockStyle.Fill;
                generalStatusView.ContextMenuStrip = contextMenuStrip;
                generalStatusView.Focus();
            }
        }
        private void btnJobActivity_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            if (!button.Checked)
            {
                UncheckToolbarButtons(button);
                panelMain.Controls.Clear();
                jobActivityStatusView.Parent = this.panelMain;
                jobActivityStatusView.Dock = DockStyle.Fill;
                jobActivityStatusView.ContextMenuStrip = contextMenuStrip;
                jobActivityStatusView.Focus();
            }
        }
        private void btnStatistics_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            if (!button.Checked)
            {
                UncheckToolbarButtons(button);
                panelMain.Controls.Clear();
                statisticsStatusView.Parent = this.panelMain;
                statisticsStatusView.Dock = DockStyle.Fill;
                statisticsStatusView.ContextMenuStrip = contextMenuStrip;
                statisticsStatusView.Focus();
            }
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Keeps RegisterObserver and its sleeps off the UI thread.
        /// </summary>
        private void backgroundWorkerRegisterObserver_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            RegisterObserver();
        }
        /// <summary>
        /// Refreshes data after every registration attempt, whether it succeeded or not.
        /// </summary>
        private void backgroundWorkerRegisterObserver_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            RefreshData("");
        }
        private void statisticsStatusView_OnComputerChanged(string computerName)
        {
            // Every panel of the view answers computerChangedFinished but the activity overview
            // (ScanningDetailedStatusMonitorPanel), which lists all sources whichever is chosen.
            statisticsPanels = statisticsStatusView.PanelsList.Count - 1;
            // The counter is set before the broadcast, so panels that answer during the call
            // already count down from the right value.
            SendRequestToPanelsFromView(statisticsStatusView, "machineChanged", computerName);
        }

        /// <summary>
        /// The interval is 10 s or 20 s depending on the last known connection state.
        /// </summary>
        private void timerDatabase_Tick(object sender, EventArgs e)
        {
            SendRequest(this.Name, "BackendStatusMonitorPanel", "refreshData");
        }
        /// <summary>
        /// Polls the shared object "licHasSyslog" at the timer's interval (the designer leaves the
        /// 100 ms default). Once it is non-null, it tells the two panels and stops; while it is
        /// null, the timer is re-enabled and polling continues.
        /// </summary>
        private void timerHasSyslogLicence_Tick(object sender, EventArgs e)
        {
            try
            {
                this.timerHasSyslogLicence.Enabled = false;

                object ret = Framework.GetSharedObject("licHasSyslog");
                if (ret != null)
                {
                    //send to Syslog panel
                    SendRequest(Name, "SyslogMessageHistoryMonitorPanel", "hasSyslogLicence", ret);
                    SendRequest(Name, "BackendStatusMonitorPanel", "hasSyslogLicence", ret);
                }
                else
                {
                    this.timerHasSyslogLicence.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }

        private void backgroundWorkerClearMessages_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // ClearMessages returns the success flag. On an exception Result stays null, and
                // the completion handler skips the audit entry.
                e.Result = databaseGateway.ClearMessages();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }

        private void backgroundWorkerClearMessages_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The audit entry is written only when the clear reported true. The page is
                // enabled again and the history panel refreshed either way.
                if ((e.Result != null) && (bool)e.Result)
                {
                    EventsManagerAudit.Audit.LogInfoDB(4, Properties.Resources.AuditOpMessCleared);
                }
                UseWaitCursor = false;
                this.panelMain.Enabled = true;
                Framework.SetStatusBar("", -1, false);
                SendRequest(Name, "OperationalHistoryMonitorPanel", "refreshData");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }

        private void backgroundWorkerClearStatistics_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                string computerName = "";
                if (e.Argument != null)
                {
                    computerName = (string)e.Argument;
                }

                if (xmlStatistics == null)
                {
                    xmlStatistics = new XMLStatisticsWriter(false);
                }
                // An empty or missing name becomes "%", which is passed for all machines.
                xmlStatistics.ResetMachineStats(string.IsNullOrEmpty(computerName) ? "%" : computerName);
                // The machine name is passed on so the completion handler can choose the audit
                // text.
                e.Result = e.Argument;
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
                // The completion handler audits the reset only when no error reaches it.
                throw;
            }
        }
        private void backgroundWorkerClearStatistics_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Result is read only when Error is null, because reading a BackgroundWorker
                // result after a failure throws. An empty name gives the all-machines text;
                // otherwise the text names the machine.
                if (e.Error == null)
                {
                    EventsManagerAudit.Audit.LogInfoDB(4, (e.Result == null) || (string.IsNullOrEmpty(e.Result as string)) ? Properties.Resources.AuditStatisticsCleared : string.Format(Properties.Resources.AuditStatisticsClearedMachine, e.Result as string));
                }
                UseWaitCursor = false;
                this.panelMain.Enabled = true;
                Framework.SetStatusBar("", -1, false);
                // Reloads the stored stats, so the panels show the reset values.
                RefreshData("");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        private void backgroundWorkerGetComputersList_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Plain computers come first, followed by the SQL Server and Oracle servers.
                List<EventSource> computers = GetComputersList();
                computers.AddRange(GetSQLServersList());
                e.Result = computers;
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        private void backgroundWorkerGetComputersList_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A failed load leaves Result null, and null is then handed to both the view and
                // the panel.
                List<EventSource> computers = (List<EventSource>)e.Result;
                statisticsStatusView.Computers = computers;
                SendRequest(Name, "ScanningDetailedStatusMonitorPanel", "refreshComputerList", computers);
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Count is checked without the lock as a quick skip for an empty queue. The swap happens
        /// under the lock, so callbacks keep adding to the fresh list while this batch is sent
        /// outside it. All seven panels get the same list instance.
        /// </summary>
        private void backgroundWorkerQueue_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (machineStatsQueue.Count > 0)
                {
                    List<MachineStats> machineStatsToSend;
                    lock (queueLock)
                    {
                        machineStatsToSend = machineStatsQueue;
                        machineStatsQueue = new List<MachineStats>();
                    }
                    SendRequest(Name, "ScanningDetailedStatusMonitorPanel", "machineStatsReceived", machineStatsToSend);
                    SendRequest(Name, "EventsCountByClassificationMonitorPanel", "machineStatsReceived", machineStatsToSend);
                    SendRequest(Name, "EventsCountByLogType", "machineStatsReceived", machineStatsToSend);
                    SendRequest(Name, "WinEvtCountByEvtLog", "machineStatsReceived", machineStatsToSend);
                    SendRequest(Name, "GlobalEventCountMonitorPanel", "machineStatsReceived", machineStatsToSend);
                    SendRequest(Name, "TodayEventsCountMonitorPanel", "machineStatsReceived", machineStatsToSend);
                    SendRequest(Name, "GlobalEventsCountClasiffMonitorPanel", "machineStatsReceived", machineStatsToSend);
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// The workers below follow the same pattern: a cheap count check, a swap under the lock,
        /// and a send outside it.
        /// </summary>
        private void backgroundWorkerMessagesQueue_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (messagesQueue.Count > 0)
                {
                    List<Message> messagesToSend;
                    lock (queueLock)
                    {
                        messagesToSend = messagesQueue;
                        messagesQueue = new List<Message>();
                    }
                    SendRequest(Name, "OperationalHistoryMonitorPanel", "messageReceived", messagesToSend);
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        private void backgroundWorkerSyslogMessagesQueue_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (syslogMessagesQueue.Count > 0)
                {
                    List<ServerMessageInfo> syslogMessagesToSend;
                    lock (queueLock)
                    {
                        syslogMessagesToSend = syslogMessagesQueue;
                        syslogMessagesQueue = new List<ServerMessageInfo>();
                    }
                    SendRequest(Name, "SyslogMessageHistoryMonitorPanel", "syslogMessageReceived", syslogMessagesToSend);
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        private void backgroundWorkerJobInfosQueue_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (jobInfosQueue.Count > 0)
                {
                    List<JobInfo> jobInfosToSend;
                    lock (queueLock)
                    {
                        jobInfosToSend = jobInfosQueue;
                        jobInfosQueue = new List<JobInfo>();
                    }
                    // Both job panels receive the same batch instance.
                    SendRequest(Name, "ActiveJobsMonitorPanel", "jobInfoReceived", jobInfosToSend);
                    SendRequest(Name, "QueuedJobsMonitorPanel", "jobInfoReceived", jobInfosToSend);
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        private void backgroundWorkerMaintenanceJobsQueue_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (maintenanceJobsQueue.Count > 0)
                {
                    List<MaintenanceJobInfo> jobInfosToSend;
                    lock (queueLock)
                    {
                        jobInfosToSend = maintenanceJobsQueue;
                        maintenanceJobsQueue = new List<MaintenanceJobInfo>();
                    }
                    SendRequest(Name, "MaintenanceJobsMonitorPanel", "maintenanceJobInfoReceived", jobInfosToSend);
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        private void backgroundWorkerGetMachineStats_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The argument, which is RefreshData's params array, passes through unchanged as the
            // result.
            GetMachineStatsList();
            e.Result = e.Argument;
        }
        private void backgroundWorkerGetMachineStats_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // RefreshData always passes its params array, so result[0] is the refresh reason.
            object[] result = e.Result != null ? (object[])e.Result : null;
            // The activity overview gets the reason and the totals list as two arguments. The two
            // global count panels get the whole array.
            SendRequest(Name, "ScanningDetailedStatusMonitorPanel", "refreshData", result[0], machineStatsList);
            SendRequest(Name, "GlobalEventCountMonitorPanel", "refreshData", result);
            SendRequest(Name, "GlobalEventsCountClasiffMonitorPanel", "refreshData", result);

            // Panels of the job activity view get only the reason, and statistics panels get the
            // reason and the totals.
            SendRequestToPanelsFromView(jobActivityStatusView, "refreshData", result[0]);
            SendRequestToPanelsFromView(statisticsStatusView, "refreshData", result[0], machineStatsList);
        }

        /// <summary>
        /// Each tick, one second apart, starts every idle drain worker. A worker still busy skips
        /// the tick, and its items wait for the next one.
        /// </summary>
        private void timerQueue_Tick(object sender, EventArgs e)
        {
            if (!backgroundWorkerQueue.IsBusy)
            {
                backgroundWorkerQueue.RunWorkerAsync();
            }
            if (!backgroundWorkerMessagesQueue.IsBusy)
            {
                backgroundWorkerMessagesQueue.RunWorkerAsync();
            }
            if (!backgroundWorkerSyslogMessagesQueue.IsBusy)
            {
                backgroundWorkerSyslogMessagesQueue.RunWorkerAsync();
            }
            if (!backgroundWorkerJobInfosQueue.IsBusy)
            {
                backgroundWorkerJobInfosQueue.RunWorkerAsync();
            }
            if (!backgroundWorkerMaintenanceJobsQueue.IsBusy)
            {
                backgroundWorkerMaintenanceJobsQueue.RunWorkerAsync();
            }
        }
        #endregion

        /// <summary>
        /// On each selection the page clears the status bar, refreshes the backend panel, restarts
        /// the database and queue timers and starts the licence poll.
        /// </summary>
        public override void OnSelect()
        {
            try
            {
                Framework.SetStatusBar("", -1, false);
                SendRequest(Name, "BackendStatusMonitorPanel", "refreshData");
                this.timerDatabase.Start();
                this.timerQueue.Start();
                this.timerHasSyslogLicence.Start();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Only the timers stop here. The observer stays registered, so the queues keep filling and
        /// are drained when the page is selected again.
        /// </summary>
        public override void OnLeave()
        {
            try
            {
                this.timerDatabase.Stop();
                this.timerQueue.Stop();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Stops the timers, requests cancellation of the busy workers, unregisters the observer,
        /// tells every panel to cancel its worker, and asks only the general view's panels to save
        /// their settings.
        /// </summary>
        public override void OnClose()
        {
            this.timerDatabase.Stop();
            this.timerQueue.Stop();
            if (backgroundWorkerClearMessages.IsBusy)
            {
                backgroundWorkerClearMessages.CancelAsync();
            }
            if (backgroundWorkerClearStatistics.IsBusy)
            {
                backgroundWorkerClearStatistics.CancelAsync();
            }
            if (backgroundWorkerQueue.IsBusy)
            {
                backgroundWorkerQueue.CancelAsync();
            }
            if (backgroundWorkerMessagesQueue.IsBusy)
            {
                backgroundWorkerMessagesQueue.CancelAsync();
            }
            if (backgroundWorkerSyslogMessagesQueue.IsBusy)
            {
                backgroundWorkerSyslogMessagesQueue.CancelAsync();
            }
            if (backgroundWorkerJobInfosQueue.IsBusy)
            {
                backgroundWorkerJobInfosQueue.CancelAsync();
            }
            if (backgroundWorkerMaintenanceJobsQueue.IsBusy)
            {
                backgroundWorkerMaintenanceJobsQueue.CancelAsync();
            }

            UnRegisterObserver();
            CancelWorkers();
            SendRequestToPanelsFromView(generalStatusView, "saveSettings");
        }
        /// <summary>
        /// Entry point for requests from the framework. The method name is compared without case,
        /// unknown names are ignored, and the result is always null; any exception is logged.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            try
            {
                GFILog.LogInfo("EventsStatusManager received '{0}' request.", method);

                if (string.Compare(method, "refreshConnection", true) == 0)
                {
                    GFILog.LogInfo("Database configured {0}.", DatabaseGateway.IsDatabaseConfigured);
                    // The connection string is rebuilt before the gateway reconnects. The refresh
                    // reason then makes the four event panels reload too.
                    DatabaseGateway.GetNewConnectionString();
                    databaseGateway.RefreshConnection();
                    GFILog.LogInfo("Database configured {0}.", DatabaseGateway.IsDatabaseConfigured);
                    RefreshData("refreshConnection");
                }
                else if (string.Compare(method, "refreshComputerList", true) == 0)
                {
                    if (!backgroundWorkerGetComputersList.IsBusy)
                    {
                        backgroundWorkerGetComputersList.RunWorkerAsync();
                    }
                }
                else if (string.Compare(method, "stopChartsTimer", true) == 0)
                {
                    SendRequestToPanelsFromView(generalStatusView, "stopChartsTimer");
                }
                else if (string.Compare(method, "startChartsTimer", true) == 0)
                {
                    SendRequestToPanelsFromView(generalStatusView, "startChartsTimer");
                }
                else if (string.Compare(method, "select", true) == 0)
                {
                    // "select" is passed to the base page without its arguments.
                    base.OnRequest(senderId, method, null);
                }
                else if (string.Compare(method, "showJobActivity", true) == 0)
                {
                    // Buttons are found by their text, so a button whose text stops matching the
                    // resource string can no longer be selected this way.
                    foreach (ToolStripButton button in toolStripViews.Items)
                    {
                        if (button.Text.Equals(Properties.Resources.jobActivity.ToString()))
                            btnJobActivity_Click(button, new EventArgs());
                    }
                }
                else if (string.Compare(method, "showGeneralView", true) == 0)
                {
                    foreach (ToolStripButton button in toolStripViews.Items)
                    {
                        if (button.Text.Equals(Properties.Resources.general.ToString()))
                            btnGeneral_Click(button, new EventArgs());
                    }
                }
                else if (string.Compare(method, "updateUserRights", true) == 0)
                {
                    UpdateUserRights((UserRightsPolicy)Framework.GetSharedObject("loginUserRightsPolicy"));
                }
            }

            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
            return null;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStripViews;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private LandetroAppFramework.UI.ActionsNavigationPanel actionsNavigationPanelCommonTaks;
        private LandetroAppFramework.UI.NavigationPanel navigationPanel;
        private System.Windows.Forms.RadioButton radioButtonComputers;
        private System.Windows.Forms.RadioButton radioButtonStatistics;
        private System.Windows.Forms.RadioButton radioButtonJobActivity;
        private System.Windows.Forms.RadioButton radioButtonGeneralStatus;
        private LandetroAppFramework.UI.ActionLinkLabel lblRefresh;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRegisterObserver;
        private System.Windows.Forms.Timer timerDatabase;
        private System.ComponentModel.BackgroundWorker backgroundWorkerClearMessages;
        private System.ComponentModel.BackgroundWorker backgroundWorkerClearStatistics;
        private System.ComponentModel.BackgroundWorker backgroundWorkerGetComputersList;
        private System.Windows.Forms.Timer timerHasSyslogLicence;
        private System.ComponentModel.BackgroundWorker backgroundWorkerQueue;
        private System.Windows.Forms.Timer timerQueue;
        private System.ComponentModel.BackgroundWorker backgroundWorkerMessagesQueue;
        private System.ComponentModel.BackgroundWorker backgroundWorkerSyslogMessagesQueue;
        private System.ComponentModel.BackgroundWorker backgroundWorkerJobInfosQueue;
        private System.ComponentModel.BackgroundWorker backgroundWorkerGetMachineStats;
        private System.ComponentModel.BackgroundWorker backgroundWorkerMaintenanceJobsQueue;

        /// <summary>
        /// Disposing the container also disposes the three timers and the context menu created with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the workers to their handlers. The five queue drain workers have no completion
        /// handler, and the queue timer runs at 1000 ms while the database timer starts at 10000
        /// ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventsManagerStatusView));
            this.toolStripViews = new System.Windows.Forms.ToolStrip();
            this.panelMain = new System.Windows.Forms.Panel();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsNavigationPanelCommonTaks = new LandetroAppFramework.UI.ActionsNavigationPanel();
            this.lblRefresh = new LandetroAppFramework.UI.ActionLinkLabel();
            this.navigationPanel = new LandetroAppFramework.UI.NavigationPanel();
            this.radioButtonComputers = new System.Windows.Forms.RadioButton();
            this.radioButtonStatistics = new System.Windows.Forms.RadioButton();
            this.radioButtonJobActivity = new System.Windows.Forms.RadioButton();
            this.radioButtonGeneralStatus = new System.Windows.Forms.RadioButton();
            this.backgroundWorkerRegisterObserver = new System.ComponentModel.BackgroundWorker();
            this.timerDatabase = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerClearMessages = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerClearStatistics = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerGetComputersList = new System.ComponentModel.BackgroundWorker();
            this.timerHasSyslogLicence = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerQueue = new System.ComponentModel.BackgroundWorker();
            this.timerQueue = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerMessagesQueue = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerSyslogMessagesQueue = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerJobInfosQueue = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerGetMachineStats = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerMaintenanceJobsQueue = new System.ComponentModel.BackgroundWorker();
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.navigationPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            this.navigationControl.Controls.Add(this.actionsNavigationPanelCommonTaks);
            this.navigationControl.Controls.Add(this.navigationPanel);
            resources.ApplyResources(this.navigationControl, "navigationControl");
            this.navigationControl.TabStop = false;
            this.navigationControl.Controls.SetChildIndex(this.panelPlaceHolder, 0);
            this.navigationControl.Controls.SetChildIndex(this.navigationPanel, 0);
            this.navigationControl.Controls.SetChildIndex(this.actionsNavigationPanelCommonTaks, 0);
            // 
            // panelPlaceHolder
            // 
            resources.ApplyResources(this.panelPlaceHolder, "panelPlaceHolder");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            // 
            // panelPageContent
            // 
            this.panelPageContent.Controls.Add(this.panelMain);
            this.panelPageContent.Controls.Add(this.toolStripViews);
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            // 
            // toolStripViews
            // 
            this.toolStripViews.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.toolStripViews, "toolStripViews");
            this.toolStripViews.Name = "toolStripViews";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // actionsNavigationPanelCommonTaks
            // 
            this.actionsNavigationPanelCommonTaks.ActionsList.Add(this.lblRefresh);
            this.actionsNavigationPanelCommonTaks.BackColor = System.Drawing.SystemColors.Window;
            this.actionsNavigationPanelCommonTaks.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.actionsNavigationPanelCommonTaks, "actionsNavigationPanelCommonTaks");
            this.actionsNavigationPanelCommonTaks.Name = "actionsNavigationPanelCommonTaks";
            // 
            // lblRefresh
            // 
            resources.ApplyResources(this.lblRefresh, "lblRefresh");
            this.lblRefresh.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.lblRefresh.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lblRefresh.Name = "lblRefresh";
            this.lblRefresh.StartsGroup = false;
            this.lblRefresh.TabStop = true;
            this.lblRefresh.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            // 
            // navigationPanel
            // 
            this.navigationPanel.BackColor = System.Drawing.SystemColors.Window;
            this.navigationPanel.ContextMenuStrip = this.contextMenuStrip;
            this.navigationPanel.Controls.Add(this.radioButtonComputers);
            this.navigationPanel.Controls.Add(this.radioButtonStatistics);
            this.navigationPanel.Controls.Add(this.radioButtonJobActivity);
            this.navigationPanel.Controls.Add(this.radioButtonGeneralStatus);
            resources.ApplyResources(this.navigationPanel, "navigationPanel");
            this.navigationPanel.Name = "navigationPanel";
            // 
            // radioButtonComputers
            // 
            resources.ApplyResources(this.radioButtonComputers, "radioButtonComputers");
            this.radioButtonComputers.Name = "radioButtonComputers";
            this.radioButtonComputers.UseVisualStyleBackColor = true;
            // 
            // radioButtonStatistics
            // 
            resources.ApplyResources(this.radioButtonStatistics, "radioButtonStatistics");
            this.radioButtonStatistics.Name = "radioButtonStatistics";
            this.radioButtonStatistics.UseVisualStyleBackColor = true;
            // 
            // radioButtonJobActivity
            // 
            resources.ApplyResources(this.radioButtonJobActivity, "radioButtonJobActivity");
            this.radioButtonJobActivity.Name = "radioButtonJobActivity";
            this.radioButtonJobActivity.UseVisualStyleBackColor = true;
            // 
            // radioButtonGeneralStatus
            // 
            resources.ApplyResources(this.radioButtonGeneralStatus, "radioButtonGeneralStatus");
            this.radioButtonGeneralStatus.Name = "radioButtonGeneralStatus";
            this.radioButtonGeneralStatus.UseVisualStyleBackColor = true;
            // 
            // backgroundWorkerRegisterObserver
            // 
            this.backgroundWorkerRegisterObserver.WorkerSupportsCancellation = true;
            this.backgroundWorkerRegisterObserver.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRegisterObserver_DoWork);
            this.backgroundWorkerRegisterObserver.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRegisterObserver_RunWorkerCompleted);
            // 
            // timerDatabase
            // 
            this.timerDatabase.Interval = 10000;
            this.timerDatabase.Tick += new System.EventHandler(this.timerDatabase_Tick);
            // 
            // backgroundWorkerClearMessages
            // 
            this.backgroundWorkerClearMessages.WorkerSupportsCancellation = true;
            this.backgroundWorkerClearMessages.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerClearMessages_DoWork);
            this.backgroundWorkerClearMessages.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerClearMessages_RunWorkerCompleted);
            // 
            // backgroundWorkerClearStatistics
            // 
            this.backgroundWorkerClearStatistics.WorkerSupportsCancellation = true;
            this.backgroundWorkerClearStatistics.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerClearStatistics_DoWork);
            this.backgroundWorkerClearStatistics.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerClearStatistics_RunWorkerCompleted);
            // 
            // backgroundWorkerGetComputersList
            // 
            this.backgroundWorkerGetComputersList.WorkerSupportsCancellation = true;
            this.backgroundWorkerGetComputersList.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerGetComputersList_DoWork);
            this.backgroundWorkerGetComputersList.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerGetComputersList_RunWorkerCompleted);
            // 
            // timerHasSyslogLicence
            // 
            this.timerHasSyslogLicence.Tick += new System.EventHandler(this.timerHasSyslogLicence_Tick);
            // 
            // backgroundWorkerQueue
            // 
            this.backgroundWorkerQueue.WorkerSupportsCancellation = true;
            this.backgroundWorkerQueue.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerQueue_DoWork);
            // 
            // timerQueue
            // 
            this.timerQueue.Interval = 1000;
            this.timerQueue.Tick += new System.EventHandler(this.timerQueue_Tick);
            // 
            // backgroundWorkerMessagesQueue
            // 
            this.backgroundWorkerMessagesQueue.WorkerSupportsCancellation = true;
            this.backgroundWorkerMessagesQueue.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerMessagesQueue_DoWork);
            // 
            // backgroundWorkerSyslogMessagesQueue
            // 
            this.backgroundWorkerSyslogMessagesQueue.WorkerSupportsCancellation = true;
            this.backgroundWorkerSyslogMessagesQueue.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerSyslogMessagesQueue_DoWork);
            // 
            // backgroundWorkerJobInfosQueue
            // 
            this.backgroundWorkerJobInfosQueue.WorkerSupportsCancellation = true;
            this.backgroundWorkerJobInfosQueue.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerJobInfosQueue_DoWork);
            // 
            // backgroundWorkerGetMachineStats
            // 
            this.backgroundWorkerGetMachineStats.WorkerSupportsCancellation = true;
            this.backgroundWorkerGetMachineStats.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerGetMachineStats_DoWork);
            this.backgroundWorkerGetMachineStats.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerGetMachineStats_RunWorkerCompleted);
            // 
            // backgroundWorkerMaintenanceJobsQueue
            // 
            this.backgroundWorkerMaintenanceJobsQueue.WorkerSupportsCancellation = true;
            this.backgroundWorkerMaintenanceJobsQueue.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerMaintenanceJobsQueue_DoWork);
            // 
            // EventsManagerStatusView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "EventsManagerStatusView";
            this.SplitterPosition = 235;
            this.Load += new System.EventHandler(this.EventsManagerStatusView_Load);
            this.Controls.SetChildIndex(this.navigationControl, 0);
            this.Controls.SetChildIndex(this.splitter, 0);
            this.Controls.SetChildIndex(this.panelPageContent, 0);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.panelPageContent.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.navigationPanel.ResumeLayout(false);
            this.navigationPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    };
}
