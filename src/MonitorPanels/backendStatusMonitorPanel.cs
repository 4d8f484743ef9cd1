/*
 * Shows a status panel for a Windows service, its database connection and four listeners: syslog
 * and SNMP, each over TCP and UDP. The refresh worker's DoWork gathers state off the UI thread
 * from the service controller and registry, a database connection attempt, settings and
 * named-mutex checks, and its RunWorkerCompleted handler draws labels, icons and tooltips from the
 * fields it filled. The fields serviceController, status, isConnected, oldValue and the four
 * ServerState objects carry the data from gathering to drawing. Comparing old and new values
 * decides when "serviceStateChanged" and "dbConnectionStateChanged" go out through
 * PanelsCreator.SendRequest. A second worker flushes settings and starts the service after the
 * start link's license checks, and other panels drive everything through OnRequest.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using Microsoft.Win32;

// ESM modues
using selmcrmi;
using selmcrmi.DbConnections;

using LandetroAppFramework.UI.ToolStrips;
using NSESMSettings;
using PluginCommon;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
    /// <summary>
    /// Hosted as a MonitorPanel, so pnlClient and the Image and Title properties used in
    /// InitializeComponent come from the base class.
    /// </summary>
    public class BackendStatusMonitorPanel : MonitorPanel
    {
        #region class ServerState
        //Represents the server state: enabled and running states and the port on wich it's listening.
        internal class ServerState
        {
            /// <summary>
            /// Kept as text because the UDP settings already supply a string while the TCP ports
            /// are converted with ToString; the value is only used to fill tooltip format
            /// arguments.
            /// </summary>
            public string Port
            {
                get
                {
                    return port;
                }
                set
                {
                    port = value;
                }
            }

            /// <summary>
            /// The TCP getters copy a bool setting here, and the UDP getters copy the result of
            /// comparing a string setting with "1".
            /// </summary>
            public Boolean Enabled
            {
                get
                {
                    return enabled;
                }
                set
                {
                    enabled = value;
                }
            }

            /// <summary>
            /// Filled from SafeMutex.MutexExists for the listener's mutex name, and used as the
            /// sign that the listener is up.
            /// </summary>
            public Boolean Running
            {
                get
                {
                    return running;
                }
                set
                {
                    running = value;
                }
            }
            #region class members
            /// <summary>
            /// Starts as an empty string, so a ServerState that was never filled from settings
            /// formats as a blank port rather than a null.
            /// </summary>
            private string port = "";
            private Boolean enabled;
            private Boolean running;
            #endregion
        }
       
        #endregion

        /// <summary>
        /// Supplies the service names through GetProperty: "ServiceName" for the main service and
        /// "ServiceESMMonitor" for the second one started by the start worker.
        /// </summary>
        private selmcrmi.Branding branding = new selmcrmi.Branding();

        #region class members
        /// <summary>
        /// Read once in the constructor, then used both as the ServiceController name and as the
        /// last part of the registry key path in GetServiceInfo.
        /// </summary>
        private string serviceName;
        /// <summary>
        /// Null until the first refresh worker runs. The start path only runs once it exists,
        /// because the start link becomes visible only in the Stopped branch and OnRequest calls
        /// the click handler only with a non-null controller.
        /// </summary>
        private ServiceController serviceController;
        /// <summary>
        /// Account name from the service's ObjectName registry value, shown in the service tooltip.
        /// </summary>
        private String username;
        /// <summary>
        /// Either the matching process's StartTime, the NA resource text, or
        /// ConfigMgr.LastServiceActivity when the service is stopped.
        /// </summary>
        private String startedTime;
        /// <summary>
        /// Set when reading or refreshing the controller throws; the drawing then takes the stopped
        /// look without touching the controller.
        /// </summary>
        private Boolean serviceNotFound = false;
        /// <summary>
        /// Status as it was before the latest Refresh. It stays at the enum default of 0 after the
        /// first refresh, which matches no real status, so the first draw that sees Running or
        /// Stopped always counts as a change.
        /// </summary>
        private ServiceControllerStatus status;
        /// <summary>
        /// Raised by the "registerObserver" request and cleared by the first draw that sees
        /// Running, so it causes exactly one extra serviceStateChanged true.
        /// </summary>
        private Boolean registerObserver = false;

        /// <summary>
        /// Latest TryConnect result, also returned by the "isConnected" request.
        /// </summary>
        private Boolean isConnected = false;
        /// <summary>
        /// Previous value of isConnected. SetNewDatabaseData sends a notice only when the two
        /// differ.
        /// </summary>
        private Boolean oldValue = false;

        /// <summary>
        /// Computed in RefreshServersData; decides whether listener states are judged at all or
        /// everything draws red.
        /// </summary>
        private Boolean isServiceRunning;

        /// <summary>
        /// The four listener states are replaced whole by the getters on every servers refresh,
        /// never changed in place.
        /// </summary>
        ServerState syslogTcpServer;
        ServerState syslogUdpServer;
        ServerState snmpTcpServer;
        ServerState snmpUdpServer;

        /// <summary>
        /// Updated only through the "hasSyslogLicence" request, which redraws the listeners when
        /// the value changes.
        /// </summary>
        Boolean hasSyslogLicense = true;

        /// <summary>
        /// Assigned only through the "updateUserRights" request. It is read when the Stopped state
        /// is drawn, to decide whether the start link appears.
        /// </summary>
        CommonUtils.UserRightsPolicy userRights;

        // keep the help topic for performance reasons
        string helpTopicGeneral;

        #endregion

        #region constructors

        /// <summary>
        /// InitializeComponent must run first so the controls exist. The service name is then read
        /// once, and placeholder listener states are created so a draw before the first refresh
        /// finds objects with empty ports instead of null fields.
        /// </summary>
        public BackendStatusMonitorPanel()
        {
            LANDETROLog.LogInfo("Initialize backendStatusMonitorPanel...");

            InitializeComponent();
            serviceName = branding.GetProperty("ServiceName");

            syslogTcpServer = new ServerState();
            syslogUdpServer = new ServerState();
            snmpTcpServer = new ServerState();
            snmpUdpServer = new ServerState();
        }
        #endregion

        #region private methods
        #region RefreshServersData
        //Gets tcp syslog server state
        private ServerState GetSyslogTcpServer()
        {
            ServerState serverState = new ServerState();

            // TCP syslog settings expose a bool and a numeric port; the UDP getter below reads
            // string fields instead.
            serverState.Enabled = NSAdvancedSettings.NSSyslogSettings.O_SyslogSettings.TCPEnabled;
            serverState.Port = NSAdvancedSettings.NSSyslogSettings.O_SyslogSettings.TCPPort.ToString();
            // Running reflects whether the listener's named mutex exists, not a probe of the port.
            serverState.Running = selmcrmi.SafeMutex.MutexExists(selmcrmi.SafeMutex.SYSLOG_SERVER_TCP);

            return serverState;
        }

        //Gets udp syslog server state
        private ServerState GetSyslogUdpServer()
        {
            ServerState serverState = new ServerState();

            // Enabled only for the exact string "1"; values such as "true", " 1" or null give
            // false.
            serverState.Enabled = NSAdvancedSettings.NSSyslogSettings.O_SyslogSettings.Enabled == "1";
            serverState.Port = NSAdvancedSettings.NSSyslogSettings.O_SyslogSettings.Port;
            serverState.Running = selmcrmi.SafeMutex.MutexExists(selmcrmi.SafeMutex.SYSLOG_SERVER_UDP);

            return serverState;
        }

        //Gets tcp snmp server state
        private ServerState GetSnmpTcpServer()
        {
            ServerState serverState = new ServerState();

            // Same pattern as the syslog TCP getter, read from the SNMP traps settings.
            serverState.Enabled = NSAdvancedSettings.NSSnmpTrapsSettings.O_SnmpTrapsSettings.TcpEnabled;
            serverState.Port = NSAdvancedSettings.NSSnmpTrapsSettings.O_SnmpTrapsSettings.TcpPort.ToString();
            serverState.Running = selmcrmi.SafeMutex.MutexExists(selmcrmi.SafeMutex.SNMP_SERVER_TCP); 

            return serverState;
        }

        //Gets udp snmp server state
        private ServerState GetSnmpUdpServer()
        {
            ServerState serverState = new ServerState();

            // Same exact "1" rule as the UDP syslog getter.
            serverState.Enabled = NSAdvancedSettings.NSSnmpTrapsSettings.O_SnmpTrapsSettings.Enabled == "1";
            serverState.Port = NSAdvancedSettings.NSSnmpTrapsSettings.O_SnmpTrapsSettings.Port;
            serverState.Running = selmcrmi.SafeMutex.MutexExists(selmcrmi.SafeMutex.SNMP_SERVER_UDP);

            return serverState;
        }
        #endregion

        #region SetNewSyslogSnmpData
        //Show the panel and hide "Loading..." label when data is obtained.
        private void UpdatePanel(Boolean show)
        {
            // The loading label and the panel are always set opposite: show true hides
            // "Loading..." and reveals the status panel.
            lblLoading.Visible = !show;
            panel.Visible = show;
        }

        //Displays the syslog state and tooltip
        private void SetSyslogData()
        {
            try
            {
                // The TCP port goes in as the first format argument and the UDP port as the
                // second; a format failure is caught below and leaves the previous look.
                ttGeneral.SetToolTip(lblSyslogStatus, String.Format(Properties.Resources.syslogStatus,syslogTcpServer.Port, syslogUdpServer.Port));

                // Green needs the service running and at least one listener's mutex present; for
                // example, service running with TCP down and UDP up still draws green.
                if
                (
                    isServiceRunning &&
                    (
                        syslogTcpServer.Running
                        || syslogUdpServer.Running
                    )
                )
                {
                    // A new Font is built from the current one on each draw; the link text itself
                    // is never changed here, only its colour and icon.
                    lblSyslogStatus.Font = new Font(lblSyslogStatus.Font, FontStyle.Bold);
                    lblSyslogStatus.LinkColor = Color.Green;
                    pictureBoxSyslog.Image = Properties.Resources.runningState;
                }
                else if
                (
                    isServiceRunning
                    && !syslogTcpServer.Running
                    && !syslogUdpServer.Running
                )
                {
                    // Service running but neither listener up draws the same red look as a stopped
                    // service.
                    lblSyslogStatus.Font = new Font(lblSyslogStatus.Font, FontStyle.Bold);
                    lblSyslogStatus.LinkColor = Color.Red;
                    pictureBoxSyslog.Image = Properties.Resources.Error16Xp;
                }
                else if (!isServiceRunning)
                {
                    // With the service stopped the listener flags are not consulted, so a mutex
                    // seen at that moment still draws red.
                    lblSyslogStatus.Font = new Font(lblSyslogStatus.Font, FontStyle.Bold);
                    lblSyslogStatus.LinkColor = Color.Red;
                    pictureBoxSyslog.Image = Properties.Resources.Error16Xp;
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the label keeps whatever state it had before.
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }

        //Displays the snmp state and tooltip
        private void SetSNMPData()
        {
            try
            {
                // Same three-way rule as the syslog display, applied to the SNMP listeners and
                // their own label and icon.
                ttGeneral.SetToolTip(lblSNMPStatus, String.Format(Properties.Resources.SNMPStatus, snmpTcpServer.Port, snmpUdpServer.Port));

                if
                (
                    isServiceRunning &&
                    (
                        snmpTcpServer.Running
                        || snmpUdpServer.Running
                    )
                )
                {
                    lblSNMPStatus.Font = new Font(lblSNMPStatus.Font, FontStyle.Bold);
                    lblSNMPStatus.LinkColor = Color.Green;
                    pictureBoxSNMP.Image = Properties.Resources.runningState;
                }
                else if
                (
                    isServiceRunning
                    && !snmpTcpServer.Running
                    && !snmpUdpServer.Running
                )
                {
                    lblSNMPStatus.Font = new Font(lblSNMPStatus.Font, FontStyle.Bold);
                    lblSNMPStatus.LinkColor = Color.Red;
                    pictureBoxSNMP.Image = Properties.Resources.Error16Xp;
                }
                else if (!isServiceRunning)
                {
                    lblSNMPStatus.Font = new Font(lblSNMPStatus.Font, FontStyle.Bold);
                    lblSNMPStatus.LinkColor = Color.Red;
                    pictureBoxSNMP.Image = Properties.Resources.Error16Xp;
                }
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }
        #endregion

        //Gets service user account and service executable process startup time
        private void GetServiceInfo()
        {
            try
            {
                // The service's key under HKLM holds ObjectName (the account) and ImagePath (the
                // executable path used to find the running process).
                RegistryKey service = Registry.LocalMachine;
                RegistryKey key = service.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName);
                if (key != null)
                {
                    username = (string)key.GetValue("ObjectName");
                    // Relies on RefreshServiceStatusData having created the controller first; the
                    // process lookup happens only when the service is not Stopped.
                    if (serviceController.Status != ServiceControllerStatus.Stopped)
                    {
                        string imagePath = (string)key.GetValue("ImagePath");
                        key.Close();

                        // Takes the part after the last backslash, then the part before the first
                        // dot. For example, C:\Svc\app.exe becomes app.exe and then app, the form
                        // GetProcessesByName expects. A name without a dot makes Substring throw,
                        // which the catch below logs, leaving startedTime unchanged.
                        string processName = imagePath.Substring(imagePath.LastIndexOf("\\") + 1, imagePath.Length - imagePath.LastIndexOf("\\") - 1);
                        processName = processName.Substring(0, processName.IndexOf("."));

                        // Can return several processes with the same name from different folders,
                        // hence the path check below.
                        Process[] processes = System.Diagnostics.Process.GetProcessesByName(processName);

                        if (processes.Length > 0)
                        {
                            Boolean found = false;
                            foreach (Process process in processes)
                            {
                                if (process.MainModule != null)
                                {
                                    // The full MainModule path is compared case-insensitively with
                                    // ImagePath, and the first process that matches supplies the
                                    // start time.
                                    if (String.Compare(process.MainModule.FileName, imagePath, true) == 0)
                                    {
                                        this.startedTime = process.StartTime.ToString();
                                        found = true;

                                        break;
                                    }
                                }
                            }
                            // Processes with the right name exist, but none runs from the
                            // service's path.
                            if (!found)
                            {
                                this.startedTime = Properties.Resources.NA;
                            }
                        }
                        else
                        {
                            this.startedTime = Properties.Resources.NA;
                        }

                    }
                    else
                    {
                        // For a stopped service, the last activity time recorded by ConfigMgr is
                        // shown instead of a process start time.
                        key.Close();
                        startedTime = ConfigMgr.LastServiceActivity.ToString();
                    }
                }
                // Closes the HKLM root handle opened at the top; the subkey was closed in
                // whichever branch ran.
                service.Close();
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }

        //Refreshes service status (running/not running)
        private void RefreshServiceStatusData()
        {
            try
            {
                // The first run only creates the controller. Later runs save the old status and
                // then Refresh, so the draw can compare before and after.
                if (serviceController == null)
                {
                    serviceController = new ServiceController(serviceName);
                }
                else
                {
                    // Status is read before Refresh so it holds the value cached since the
                    // previous refresh; after Refresh, the next Status read queries the service
                    // again.
                    status = serviceController.Status;
                    serviceController.Refresh();
                }
                
                // Cleared on every successful pass, so a service that reappears is shown normally
                // again.
                serviceNotFound = false;
                GetServiceInfo();
            }
            catch (Exception e)
            {
                LANDETROLog.LogWarning("Exception: ", e.Message);
                // Any exception from reading or refreshing the controller ends up here. The draw
                // then shows the stopped look and hides the start link.
                serviceNotFound = true;
            }
        }
        #endregion

        #region Database Backend functions

        //Gets db connection state
        private void RefreshDatabaseBackendData()
        {
            try
            {
                // oldValue must be copied before isConnected is overwritten, because
                // SetNewDatabaseData notifies other panels only when the two differ. TryConnect
                // runs a query on a connection of its own; a server that does not answer takes
                // the connect timeout.
                oldValue = isConnected;
                isConnected = new DatabaseModel.DatabaseGateway().TryConnect();
            }
            catch (Exception e)
            {
                // If TryConnect throws, isConnected keeps its value; because oldValue was already
                // set equal to it, no database change notice is sent for this pass.
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }
        #endregion

        //Gets servers states: syslog tcp-udp, snmp tcp-udp
        private void RefreshServersData()
        {
            try
            {
                // Only Running counts. StartPending, StopPending and a null controller all make
                // the listeners draw red.
                isServiceRunning = null != serviceController && serviceController.Status == ServiceControllerStatus.Running;
                // Each getter returns a new ServerState, so the fields are swapped for fresh
                // objects.
                syslogTcpServer = GetSyslogTcpServer();
                syslogUdpServer = GetSyslogUdpServer();
                snmpTcpServer = GetSnmpTcpServer();
                snmpUdpServer = GetSnmpUdpServer();
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }

        //Displays servers states: syslog tcp-udp, snmp tcp-udp
        private void SetNewServersData()
        {
            try
            {
                // Shows the panel before drawing, so the listener rows become visible even when
                // the service or database draw failed.
                UpdatePanel(true);
                SetSyslogData();
                SetSNMPData();
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Case-sensitive substring test against every running process name, stopping at the first
        /// hit. For example, "esmproc" also matches a process named "myesmproc2".
        /// </summary>
        public bool IsProcessOpen(string name)
        {
            foreach (Process clsProcess in Process.GetProcesses())
            {
                if (clsProcess.ProcessName.Contains(name))
                {
                    return true;
                }
            }
            return false;
        }
        #region SetNewServiceStatusData
        //Displays service status and start/stop link buttons
        private void SetNewServiceStatusData()
        {
            try
            {
                //overlapping bug fix
                if (!backgroundWorkerStartService.IsBusy)
                {
                    // Done here as well as in the other draw methods because any one of them may
                    // be the first to run after loading.
                    lblLoading.Hide();
                    panel.Show();
                    
                    //1.Gets service information
                    if (!serviceNotFound && null != serviceController)
                    {
                        // The started-style tooltip is set for every found controller and is
                        // replaced only in the Stopped branch.
                        ttGeneral.SetToolTip(lblServiceStatus, String.Format(Properties.Resources.serviceStatusStarted, username, startedTime));

                        //2.Displays service information
                        if (serviceController.Status == ServiceControllerStatus.Running)
                        {
                            // Status values other than Running, StopPending and Stopped, such as
                            // StartPending or Paused, match no branch and keep the previous text,
                            // icon and link visibility.
                            picturBox.Image = Properties.Resources.runningState;
                            lblServiceStatus.Text = Properties.Resources.serviceRunning;
                            lblServiceStatus.Font = new Font(lblServiceStatus.Font, FontStyle.Bold);
                            lblServiceStatus.ForeColor = Color.Green;
                            lblStartService.Hide();
                        }
                        else if (serviceController.Status == ServiceControllerStatus.StopPending)
                        {
                            picturBox.Image = Properties.Resources.Error16Xp;
                            lblServiceStatus.Text = Properties.Resources.serviceStopping;
                            lblServiceStatus.Font = new Font(lblServiceStatus.Font, FontStyle.Bold);
                            lblServiceStatus.ForeColor = Color.Red;
                            lblStartService.Hide();
                        }
                        else if (serviceController.Status == ServiceControllerStatus.Stopped)
                        {
                            ttGeneral.SetToolTip(lblServiceStatus, String.Format(Properties.Resources.serviceStatusStopped, username, startedTime));
                            
                            picturBox.Image = Properties.Resources.Error16Xp;
                            lblServiceStatus.Text = Properties.Resources.serviceStopped;
                            lblServiceStatus.Font = new Font(lblServiceStatus.Font, FontStyle.Bold);
                            lblServiceStatus.ForeColor = Color.Red;
                            // The right is granted only when the allowedBit flag is set in the
                            // policy value for "Monitor.StartService".
                            Boolean hasStartServiceRights = (userRights.GetRightPolicy("Monitor.StartService") & CommonUtils.UserRightsPolicy.RightPolicy.allowedBit) == CommonUtils.UserRightsPolicy.RightPolicy.allowedBit;
                            // The start link also stays hidden while any process whose name
                            // contains "esmproc" is running.
                            hasStartServiceRights = hasStartServiceRights && !IsProcessOpen("esmproc");
                            lblStartService.Visible = hasStartServiceRights;
                            
                        }
                    }
                    else
                    {
                        // Without a usable controller there is nothing to start, so the start link
                        // is hidden regardless of rights.
                        ttGeneral.SetToolTip(lblServiceStatus, String.Format(Properties.Resources.serviceStatusStopped, username, startedTime));
                        picturBox.Image = Properties.Resources.Error16Xp;
                        lblServiceStatus.Text = Properties.Resources.serviceStopped;
                        lblServiceStatus.Font = new Font(lblServiceStatus.Font, FontStyle.Bold);
                        lblServiceStatus.ForeColor = Color.Red;
                        lblStartService.Hide();
                    }

                    // A pending registerObserver takes precedence over the change check, and is
                    // answered on the first draw that reports Running.
                    if (registerObserver && serviceController != null && serviceController.Status == ServiceControllerStatus.Running )
                    {
                        registerObserver = false;
                        PanelsCreator.SendRequest(base.Name, "", "serviceStateChanged", true);
                    }
                    else if (serviceController != null && status != serviceController.Status)
                    {
                        // status is the value before the last Refresh. For example, Stopped then
                        // Running sends true, and Running then Stopped sends false; moves into any
                        // other state send nothing.
                        if (serviceController.Status == ServiceControllerStatus.Running)
                        {
                            PanelsCreator.SendRequest(this.Name, "", "serviceStateChanged", true);
                        }
                        else if (serviceController.Status == ServiceControllerStatus.Stopped)
                        {
                            PanelsCreator.SendRequest(this.Name, "", "serviceStateChanged", false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }
        #endregion

        /// <summary>
        /// True when the main file storage has either a database name or a path set.
        /// </summary>
        public bool IsDatabaseConfigured
        {
            get 
            {
                return !string.IsNullOrEmpty(DbConnsMgr.MainFileStorage.DbName) || !string.IsNullOrEmpty(DbConnsMgr.MainFileStorage.Path);
            }
        }

        #region SetNewDatabaseData
        //Displays database options and database state
        private void SetNewDatabaseData()
        {
            try
            {
                lblLoading.Hide();
                panel.Show();

                // Without configuration the connection result is ignored and the row is always red
                // with an N/A tooltip.
                if (IsDatabaseConfigured)
                {
                    // The tooltip receives the literal "internal" as its first argument and the
                    // configured database name as its second.
                    ttGeneral.SetToolTip(lblDatabaseStatus, string.Format(Properties.Resources.serverDatabase, "internal", DbConnsMgr.MainFileStorage.DbName));

                    if (isConnected)
                    {
                        lblDatabaseStatus.Text = Properties.Resources.databseRunning;
                        lblDatabaseStatus.Font = new Font(lblDatabaseStatus.Font, FontStyle.Bold);
                        lblDatabaseStatus.LinkColor = Color.Green;
                        pictureBox.Image = Properties.Resources.runningState;
                    }
                    else
                    {
                        lblDatabaseStatus.Text = Properties.Resources.databaseStopped;
                        lblDatabaseStatus.Font = new Font(lblDatabaseStatus.Font, FontStyle.Bold);
                        lblDatabaseStatus.LinkColor = Color.Red;
                        pictureBox.Image = Properties.Resources.Error16Xp;
                    }
                }
                else
                {
                    lblDatabaseStatus.Text = Properties.Resources.databaseNotConfigured;
                    lblDatabaseStatus.Font = new Font(lblDatabaseStatus.Font, FontStyle.Bold);
                    lblDatabaseStatus.LinkColor = Color.Red;
                    ttGeneral.SetToolTip(lblDatabaseStatus, String.Format(Properties.Resources.serverDatabase, Properties.Resources.NA, Properties.Resources.NA));
                    pictureBox.Image = Properties.Resources.Error16Xp;
                }

                // Notifies only on a transition. For example, false then true sends true, true
                // then false sends false, and equal values send nothing.
                if (oldValue == false && isConnected == true)
                {
                    PanelsCreator.SendRequest(this.Name, "", "dbConnectionStateChanged", true);
                }
                else if (oldValue == true && isConnected == false)
                {
                    PanelsCreator.SendRequest(this.Name, "", "dbConnectionStateChanged", false);
                }
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }
        #endregion

        //Displays panel info
        private void SetNewData()
        {
            // Each of these shows the panel and hides the loading label. The service status is
            // drawn first: a database state change starts the next refresh at once, whose worker
            // would otherwise overwrite the service status this refresh compares against.
            SetNewServiceStatusData();
            SetNewDatabaseData();
            SetNewServersData();
        }

        #region backgroundWorkerRefreshData_DoWork
        /// <summary>
        /// Runs on a worker thread in this order: the service is refreshed before the servers,
        /// because RefreshServersData reads the controller's status to set isServiceRunning.
        /// </summary>
        private void backgroundWorkerRefreshData_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            RefreshServiceStatusData();
            RefreshDatabaseBackendData();
            RefreshServersData();
        }

        /// <summary>
        /// Runs on the thread that started the worker, the UI thread when OnRequest starts it, so
        /// drawing the controls here is allowed.
        /// </summary>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            SetNewData();
        }
        #endregion


        #region backgroundWorkerStartService_DoWork
        private void backgroundWorkerStartService_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Settings are flushed first, then the main service is started, then the second
            // service named "ServiceESMMonitor".
            try
            {
                // flush before start service
                LANDETROLog.LogInfo("Flushing settings...");
                selmcrmi.ConfigMgr.FlushSettings();
                LANDETROLog.LogInfo("Settings flushed.");

                // start ESM service
                serviceController.Start();
                // Failures with the second service are logged on their own and do not skip the
                // status refresh below.
                try
                {
                    // Created once and kept in scESMMgr for later starts.
                    if (this.scESMMgr == null)
                    {
                        this.scESMMgr = new ServiceController(this.branding.GetProperty("ServiceESMMonitor"));
                    }
                    if (this.scESMMgr != null && this.scESMMgr.Status != ServiceControllerStatus.Running)
                    {
                        this.scESMMgr.Start();
                    }
                }
                catch (Exception exception)
                {
                    LANDETROLog.LogExceptionEx("Unexpected exception when starting ESMMgr: ", exception);
                }

                // ServiceController.Start does not wait for Running, so this refresh records
                // whatever status the service reports now, often StartPending. A failure in the
                // main Start skips it.
                RefreshServiceStatusData();
            }
            catch (Exception exception)
            {
                LANDETROLog.LogError("Exception: {0}", exception.Message);
            } 
        }

        private void backgroundWorkerStartService_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Set only on the success path, so the database and listener rows are redrawn only
            // when they were reloaded.
            bool started = false;
            //Preventing double message
            if (serviceController.Status == ServiceControllerStatus.Stopped || serviceController.Status == ServiceControllerStatus.StopPending)
            {
                // Start counts as failed only if the service still reports Stopped or StopPending;
                // StartPending counts as started.
                CommonUtils.MsgBox.Show(this,Properties.Resources.cannotStartService, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                EventsManagerAudit.Audit.LogInfo(Properties.Resources.AuditServiceStarted);

                // OnRequest in this class answers "registerObserver" by setting the
                // registerObserver flag, which the next draw that sees Running consumes.
                PanelsCreator.SendRequest(this.Name, "", "registerObserver", "");
                // These reloads run on the UI thread here, so a slow database connect holds the
                // form until TryConnect returns.
                RefreshDatabaseBackendData();
                RefreshServersData();
                started = true;
            }
            //overlapping bug fix
            SetNewServiceStatusData();
            // Drawn after the service status, as SetNewData does, and only when they were
            // reloaded above; this also sends the database change that the reload found.
            if (started)
            {
                SetNewDatabaseData();
                SetNewServersData();
            }
        }
        #endregion
 
        #region events
        #region lblStartService_Click
        /// <summary>
        /// Also called from OnRequest with a null event argument; the argument is never read.
        /// </summary>
        private void lblStartService_Click(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Licensing licensing = new Licensing();
            General.LicenseValidator licenseValidator = new General.LicenseValidator(licensing.LicenseKey);

            // An invalid or expired license blocks the start with a warning before any UI change.
            if (!licenseValidator.IsValid || licenseValidator.IsExpired)
            {
                CommonUtils.MsgBox.Show(Properties.Resources.InvalidLicense,
                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Counts computers minus disabled ones. For example, 12 computers with 2 disabled
            // gives 10, and with 8 allowed the message reports 2 over.
            int computersCount = ComputerTypes.ComputersCount - ServiceState.ComputersInfo.DisabledMachinesCount;
            if (computersCount > licenseValidator.ComputersAllowed)
            {
                CommonUtils.MsgBox.Show(
                    String.Format(Properties.Resources.LicenseExceeded,
                        computersCount - licenseValidator.ComputersAllowed),
                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //overlapping bug fix
            if (!backgroundWorkerStartService.IsBusy)
            {
                /* Starting the service might take some time to be done.
                 * Show "Starting..." insted of "Error Running" until the service status changes.
                 */

                lblStartService.Hide();
                // Shows "Starting..." in green right away, because the worker's completion handler
                // redraws only after Start returns.
                lblServiceStatus.Text = Properties.Resources.serviceStarting;
                lblServiceStatus.Font = new Font(lblServiceStatus.Font, FontStyle.Bold);
                lblServiceStatus.ForeColor = Color.Green;
                picturBox.Image = Properties.Resources.runningState;
                // Reached only when the worker is idle; calling RunWorkerAsync on a busy
                // BackgroundWorker would throw.
                backgroundWorkerStartService.RunWorkerAsync();
            }
        }
        #endregion

        #region LinkClicked Start/Stop syslog/snmp servers (Server Options)
        //Opens Server Properties - Syslog Server Options
        private void lnkSysLogProp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Sent with a null target and no arguments; the SNMP link below follows the same
            // pattern.
            PanelsCreator.SendRequest(this.Name, null, "openSyslogServerOptions", new object[0]);
        }

        //Opens Server Properties - SNMP Server Options
        private void lnkSNMPProp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {

            PanelsCreator.SendRequest(this.Name, null, "openSNMPServerOptions", new object[0]);
        }
        #endregion

        #region onRequest

        /// <summary>
        /// Method names are compared case-insensitively. Only "isServiceRunning" and "isConnected"
        /// return a value; every other method, an unknown one, or a caught exception returns null.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            try
            {
                if (String.Compare(method, "refreshData", true) == 0)
                {
                    // A refresh requested while one is already running is dropped, not queued.
                    if (!backgroundWorkerRefreshData.IsBusy)
                    {
                        backgroundWorkerRefreshData.RunWorkerAsync();
                    }

                    //on connection refresh or connection notification
                    if (list.Length > 0 && String.Compare(list[0].ToString(), "refreshConnection", true) == 0)
                    {
                        //start service if stopped
                        if (serviceController != null && serviceController.Status == ServiceControllerStatus.Stopped)
                            lblStartService_Click(lblStartService, null);

                        // Runs at once on the UI thread without waiting for the worker, using the
                        // controller state from the last refresh.
                        RefreshServersData();
                        SetNewServersData();
                    }
                }
                else if (String.Compare(method, "hasSyslogLicence", true) == 0)
                {
                    // list[0] must be a bool: another type fails the cast, and an empty list
                    // throws, both caught below. The listeners are redrawn only when the value
                    // actually changes.
                    if ((null != list[0]) && (hasSyslogLicense != (bool)list[0]))
                    {
                        hasSyslogLicense = (bool)list[0];
                        SetNewServersData();
                    }
                }
                else if (String.Compare(method, "isServiceRunning", true) == 0)
                {
                    return serviceController != null && (serviceController.Status == ServiceControllerStatus.Running);
                }
                else if (String.Compare(method, "registerObserver", true) == 0)
                {
                    // Only raises the flag; the announcement happens in SetNewServiceStatusData
                    // once the service reports Running.
                    registerObserver = true;
                }

                else if (String.Compare(method, "cancelWorker", true) == 0)
                {
                    if (backgroundWorkerRefreshData.IsBusy)
                    {
                        // CancelAsync is allowed because WorkerSupportsCancellation is set to true
                        // for both workers in InitializeComponent; without it the call would
                        // throw.
                        backgroundWorkerRefreshData.CancelAsync();
                    }

                    if (backgroundWorkerStartService.IsBusy)
                    {
                        backgroundWorkerStartService.CancelAsync();
                    }
                }
                else if (String.Compare(method, "updateUserRights", true) == 0)
                {
                    // list[0] must be a UserRightsPolicy. The full redraw that follows reuses the
                    // data from the last refresh, so the start link's visibility reflects the new
                    // rights.
                    userRights = ((CommonUtils.UserRightsPolicy)list[0]);
                    SetNewData();
                }
                else if (String.Compare(method, "isConnected", true) == 0)
                {
                    return isConnected;
                }

            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
            return null;
        }
        #endregion

        #region lblDBConfig_LinkClicked
        /// <summary>
        /// Wired to both lblDBConfig and lblDatabaseStatus in InitializeComponent, so clicking the
        /// status text also opens database configuration.
        /// </summary>
        private void lblDBConfig_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            PanelsCreator.SendRequest(this.Name, null, "configDatabase", new object[0]);
        }
        #endregion

        #region lnkHelp_LinkClicked
        private void lnkHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The topic is looked up on the first click only and cached in helpTopicGeneral.
                if (helpTopicGeneral == null)
                    helpTopicGeneral = LoadHelpTopics("BackendStatusTopicId");

                LaunchHelp(helpTopicGeneral);
            }
            catch
            {
                // Debug.Fail only acts in builds with DEBUG defined; otherwise a failure to launch
                // help passes silently.
                System.Diagnostics.Debug.Fail("Couldn't launch help!");
            }
        }
        #endregion

        #region LoadBackendStateMonitorPanelForm
        private void BackendStatusMonitorPanel_Load(object sender, EventArgs e)
        {
            // Matches the help link's background to the tab strip colour, overriding the fixed
            // colour set by the designer.
            lnkHelp.BackColor = DisplayInformation.ColorTable.TabStripBackground;

            ttGeneral.SetToolTip(lblStartService, Properties.Resources.startService);
        }
        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components owns ttGeneral, because the ToolTip was constructed with this container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblLoading = new System.Windows.Forms.Label();
            this.backgroundWorkerStartService = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
            this.ttGeneral = new System.Windows.Forms.ToolTip(this.components);
            this.panel = new System.Windows.Forms.Panel();
            this.lblDBConfig = new System.Windows.Forms.LinkLabel();
            this.lblSNMPStatus = new System.Windows.Forms.LinkLabel();
            this.lblDatabaseStatus = new System.Windows.Forms.LinkLabel();
            this.lblStartService = new System.Windows.Forms.LinkLabel();
            this.lblServiceStatus = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.picturBox = new System.Windows.Forms.PictureBox();
            this.lblSyslogStatus = new System.Windows.Forms.LinkLabel();
            this.pictureBoxSyslog = new System.Windows.Forms.PictureBox();
            this.pictureBoxSNMP = new System.Windows.Forms.PictureBox();
            this.lnkHelp = new System.Windows.Forms.LinkLabel();
            this.pnlClient.SuspendLayout();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSyslog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSNMP)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.panel);
            this.pnlClient.Size = new System.Drawing.Size(319, 89);
            // 
            // lblLoading
            // 
            this.lblLoading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLoading.Location = new System.Drawing.Point(18, 6);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(154, 22);
            this.lblLoading.TabIndex = 42;
            this.lblLoading.Text = "Loading...";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // backgroundWorkerStartService
            // 
            this.backgroundWorkerStartService.WorkerSupportsCancellation = true;
            this.backgroundWorkerStartService.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerStartService_DoWork);
            this.backgroundWorkerStartService.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerStartService_RunWorkerCompleted);
            // 
            // backgroundWorkerRefreshData
            // 
            this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
            this.backgroundWorkerRefreshData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefreshData_DoWork);
            this.backgroundWorkerRefreshData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefreshData_RunWorkerCompleted);
            // 
            // ttGeneral
            // 
            this.ttGeneral.ToolTipTitle = "Service Status";
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Controls.Add(this.lblDBConfig);
            this.panel.Controls.Add(this.lblSNMPStatus);
            this.panel.Controls.Add(this.lblDatabaseStatus);
            this.panel.Controls.Add(this.lblStartService);
            this.panel.Controls.Add(this.lblServiceStatus);
            this.panel.Controls.Add(this.pictureBox);
            this.panel.Controls.Add(this.picturBox);
            this.panel.Controls.Add(this.lblSyslogStatus);
            this.panel.Controls.Add(this.lblLoading);
            this.panel.Controls.Add(this.pictureBoxSyslog);
            this.panel.Controls.Add(this.pictureBoxSNMP);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(319, 89);
            this.panel.TabIndex = 45;
            this.panel.Visible = false;
            // 
            // lblDBConfig
            // 
            this.lblDBConfig.ActiveLinkColor = System.Drawing.Color.Transparent;
            this.lblDBConfig.AutoSize = true;
            this.lblDBConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDBConfig.Image = Properties.Resources.dbconfig;
            this.lblDBConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDBConfig.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblDBConfig.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lblDBConfig.Location = new System.Drawing.Point(279, 55);
            this.lblDBConfig.Name = "lblDBConfig";
            this.lblDBConfig.Size = new System.Drawing.Size(20, 17);
            this.lblDBConfig.TabIndex = 61;
            this.lblDBConfig.TabStop = true;
            this.lblDBConfig.Text = "   ";
            this.lblDBConfig.Visible = false;
            this.lblDBConfig.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDBConfig_LinkClicked);
            // 
            // lblSNMPStatus
            // 
            this.lblSNMPStatus.ActiveLinkColor = System.Drawing.Color.Black;
            this.lblSNMPStatus.AutoSize = true;
            this.lblSNMPStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSNMPStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSNMPStatus.Location = new System.Drawing.Point(135, 36);
            this.lblSNMPStatus.Name = "lblSNMPStatus";
            this.lblSNMPStatus.Size = new System.Drawing.Size(78, 13);
            this.lblSNMPStatus.TabIndex = 60;
            this.lblSNMPStatus.TabStop = true;
            this.lblSNMPStatus.Text = "SNMP Traps";
            this.lblSNMPStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSNMPProp_LinkClicked);
            // 
            // lblDatabaseStatus
            // 
            this.lblDatabaseStatus.ActiveLinkColor = System.Drawing.Color.Black;
            this.lblDatabaseStatus.AutoSize = true;
            this.lblDatabaseStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblDatabaseStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDatabaseStatus.Location = new System.Drawing.Point(29, 57);
            this.lblDatabaseStatus.Name = "lblDatabaseStatus";
            this.lblDatabaseStatus.Size = new System.Drawing.Size(185, 13);
            this.lblDatabaseStatus.TabIndex = 46;
            this.lblDatabaseStatus.TabStop = true;
            this.lblDatabaseStatus.Text = "Database server is not running!";
            this.lblDatabaseStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDBConfig_LinkClicked);
            // 
            // lblStartService
            // 
            this.lblStartService.AutoSize = true;
            this.lblStartService.Image = Properties.Resources.run;
            this.lblStartService.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStartService.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblStartService.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lblStartService.Location = new System.Drawing.Point(279, 13);
            this.lblStartService.Name = "lblStartService";
            this.lblStartService.Size = new System.Drawing.Size(16, 13);
            this.lblStartService.TabIndex = 56;
            this.lblStartService.TabStop = true;
            this.lblStartService.Text = "   ";
            this.lblStartService.Visible = false;
            this.lblStartService.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblStartService_Click);
            // 
            // lblServiceStatus
            // 
            this.lblServiceStatus.AutoSize = true;
            this.lblServiceStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblServiceStatus.Location = new System.Drawing.Point(29, 13);
            this.lblServiceStatus.Name = "lblServiceStatus";
            this.lblServiceStatus.Size = new System.Drawing.Size(249, 13);
            this.lblServiceStatus.TabIndex = 37;
            this.lblServiceStatus.Text = "LANDETRO EventsManager service is not running.";
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Properties.Resources.Error16Xp;
            this.pictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox.Location = new System.Drawing.Point(10, 54);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(16, 16);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 48;
            this.pictureBox.TabStop = false;
            // 
            // picturBox
            // 
            this.picturBox.Image = Properties.Resources.Error16Xp;
            this.picturBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picturBox.InitialImage = null;
            this.picturBox.Location = new System.Drawing.Point(10, 10);
            this.picturBox.Name = "picturBox";
            this.picturBox.Size = new System.Drawing.Size(16, 16);
            this.picturBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picturBox.TabIndex = 35;
            this.picturBox.TabStop = false;
            // 
            // lblSyslogStatus
            // 
            this.lblSyslogStatus.ActiveLinkColor = System.Drawing.Color.Black;
            this.lblSyslogStatus.AutoSize = true;
            this.lblSyslogStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSyslogStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSyslogStatus.Location = new System.Drawing.Point(51, 36);
            this.lblSyslogStatus.Name = "lblSyslogStatus";
            this.lblSyslogStatus.Size = new System.Drawing.Size(44, 13);
            this.lblSyslogStatus.TabIndex = 57;
            this.lblSyslogStatus.TabStop = true;
            this.lblSyslogStatus.Text = "Syslog";
            this.lblSyslogStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSysLogProp_LinkClicked);
            // 
            // pictureBoxSyslog
            // 
            this.pictureBoxSyslog.Image = Properties.Resources.Error16Xp;
            this.pictureBoxSyslog.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxSyslog.Location = new System.Drawing.Point(32, 33);
            this.pictureBoxSyslog.Name = "pictureBoxSyslog";
            this.pictureBoxSyslog.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSyslog.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxSyslog.TabIndex = 51;
            this.pictureBoxSyslog.TabStop = false;
            // 
            // pictureBoxSNMP
            // 
            this.pictureBoxSNMP.Image = Properties.Resources.Error16Xp;
            this.pictureBoxSNMP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxSNMP.Location = new System.Drawing.Point(116, 33);
            this.pictureBoxSNMP.Name = "pictureBoxSNMP";
            this.pictureBoxSNMP.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSNMP.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxSNMP.TabIndex = 53;
            this.pictureBoxSNMP.TabStop = false;
            // 
            // lnkHelp
            // 
            this.lnkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkHelp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(235)))), ((int)(((byte)(247)))));
            this.lnkHelp.Image = Properties.Resources.help;
            this.lnkHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkHelp.Location = new System.Drawing.Point(283, 4);
            this.lnkHelp.Name = "lnkHelp";
            this.lnkHelp.Size = new System.Drawing.Size(16, 16);
            this.lnkHelp.TabIndex = 62;
            this.lnkHelp.TabStop = true;
            this.lnkHelp.Text = "   ";
            this.lnkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            // 
            // BackendStatusMonitorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lnkHelp);
            this.Image = Properties.Resources.Services16;
            this.Name = "BackendStatusMonitorPanel";
            this.Size = new System.Drawing.Size(325, 120);
            this.Title = "LANDETRO EventsManager Service Status";
            this.Load += new System.EventHandler(this.BackendStatusMonitorPanel_Load);
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.Controls.SetChildIndex(this.lnkHelp, 0);
            this.pnlClient.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSyslog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSNMP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region Iinit Designer ONLY
        //level 1
        private System.Windows.Forms.Label lblLoading;

        //level 2

        private System.ComponentModel.BackgroundWorker backgroundWorkerStartService;
        /// <summary>
        /// Its DoWork gathers and its RunWorkerCompleted draws; both handlers are attached in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerRefreshData;
        /// <summary>
        /// Shared tooltip for the service, syslog, SNMP, database and start-link controls.
        /// </summary>
        private System.Windows.Forms.ToolTip ttGeneral;

        //level 3
        private System.Windows.Forms.Panel panel;
        /// <summary>
        /// pictureBoxSNMP and pictureBoxSyslog show listener state, pictureBox shows database
        /// state, and picturBox shows service state.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSNMP;
        private System.Windows.Forms.PictureBox pictureBoxSyslog;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.LinkLabel lblDatabaseStatus;
        private System.Windows.Forms.Label lblServiceStatus;
        private System.Windows.Forms.PictureBox picturBox;
        /// <summary>
        /// Hidden by the designer; only the Stopped branch of SetNewServiceStatusData makes it
        /// visible.
        /// </summary>
        private System.Windows.Forms.LinkLabel lblStartService;
        private System.Windows.Forms.LinkLabel lblSyslogStatus;
        private System.Windows.Forms.LinkLabel lblSNMPStatus;
        private System.Windows.Forms.LinkLabel lblDBConfig;
        private System.Windows.Forms.LinkLabel lnkHelp;

        /// <summary>
        /// Container whose disposal in Dispose also releases the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components = null; 

        /// <summary>
        /// Controller for the second service named "ServiceESMMonitor", created on the first start
        /// attempt and reused afterwards.
        /// </summary>
        private ServiceController scESMMgr;
        #endregion
    }
}
