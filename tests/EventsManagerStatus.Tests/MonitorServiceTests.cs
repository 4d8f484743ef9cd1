/*
 * Runs the monitoring service as a separate mono process fed with timed records, and checks how
 * the status page and its panels react: status and links, licence refusal, observer registration,
 * live statistics, operational history, syslog and maintenance jobs. Service writes the records to
 * an input file, starts Servers.exe in monitor mode on the host's data folder and waits for the
 * EventsManagerMonitor service to run; disposing it ends the process. Tests built with show false
 * start the service before the page first shows, so the page registers its observer with that
 * service. ClickLink and Recorder are also used by the event store tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using EventsManagerStatus.MonitorPanels;
using Xunit;

namespace EventsManagerStatus.Tests
{
    /// <summary>The jobs that rest on the monitoring service stand-in (mono Servers.exe monitor).</summary>
    public class MonitorServiceTests
    {
        /// <summary>A run of the service stand-in on the test's data folder, sending these records.</summary>
        private sealed class Service : IDisposable
        {
            /// <summary>
            /// The mono process that runs the service; Dispose ends it.
            /// </summary>
            private readonly Process process;

            public Service(TestHost host, string records)
            {
                // A fresh name per run keeps two services in one test from sharing an input file.
                // The records sit under one MonitorInput root, and an empty string gives a service
                // that sends nothing.
                string input = Path.Combine(host.DataFolder, "input" + Guid.NewGuid().ToString("N") + ".xml");
                File.WriteAllText(input, "<MonitorInput>" + records + "</MonitorInput>");
                // The arguments are the Servers.exe next to the test assembly, the monitor verb,
                // the data folder and the input file, each quoted in case it holds spaces.
                ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" monitor \"{1}\" \"{2}\"",
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servers.exe"), host.DataFolder, input));
                // With shell execution off, mono is started directly as a child process that
                // Dispose can kill.
                start.UseShellExecute = false;
                process = Process.Start(start);
                // The constructor returns only once the service reports running, so a test can
                // rely on it right away.
                TestHost.WaitFor(() => ServiceController.IsRunning("EventsManagerMonitor"), "the service to start");
            }

            public bool HasExited
            {
                get { return process.HasExited; }
            }

            public void Dispose()
            {
                // A service that already stopped after a Stop record is not killed again.
                // WaitForExit makes sure the process is gone before the next Service starts.
                if (!process.HasExited)
                {
                    process.Kill();
                }
                process.WaitForExit();
            }
        }

        /// <summary>Clicks a link label as a user would, through its LinkClicked event.</summary>
        internal static void ClickLink(LinkLabel link)
        {
            // OnLinkClicked is protected, so it is reached by reflection with the label's first
            // link; this raises LinkClicked just as a click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            // Pumping lets the handlers' follow-up work run before the caller checks its effect.
            TestHost.Pump(200);
        }

        /// <summary>A script that appends its arguments to record.txt in the folder; returns the script's path.</summary>
        internal static string Recorder(string folder)
        {
            string script = Path.Combine(folder, "record.sh");
            // The script appends all its arguments as one line, so each run adds a line; tests
            // check the trimmed end of the file.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> '" + Path.Combine(folder, "record.txt") + "'\n");
            // The script has to be executable before it is used as a viewer or help target, so the
            // chmod call is awaited.
            Process.Start("chmod", "+x " + script).WaitForExit();
            return script;
        }

        /// <summary>One message of the service, as the page hands it to the operational history.</summary>
        internal static List<monitorop.MonitorData.Message> Messages(monitorop.MonitorData.MessageType type, string text)
        {
            // A single Security message from srv-dc01 on job 1, stamped now, in the form the
            // panel's messageReceived request takes.
            return new List<monitorop.MonitorData.Message> { new monitorop.MonitorData.Message {
                Type = type, TimeStamp = DateTime.Now, Machine = "srv-dc01", JobId = "1", LogName = "Security", MessageText = text } };
        }

        private static List<string> Column(DataGridView grid, int column)
        {
            List<string> values = new List<string>();
            for (int row = 0; row < grid.RowCount; row++)
            {
                // Convert.ToString turns a null cell into an empty string, so a row with no value
                // still takes its place in the list.
                values.Add(Convert.ToString(grid.Rows[row].Cells[column].Value));
            }
            return values;
        }

        [Fact]
        public void BackendStatusFollowsTheServiceAndItsLinksReachTheHost()
        {
            using (TestHost host = new TestHost())
            {
                string record = Path.Combine(host.DataFolder, "record.txt");
                BackendStatusMonitorPanel panel = host.PanelOf<BackendStatusMonitorPanel>(host.CurrentView);
                Label service = TestHost.Find<Label>(panel, "lblServiceStatus");
                // With no service running, the page shows Stopped and the syslog link red.
                TestHost.WaitFor(() => service.Text == "Stopped", "the service to show stopped");
                Assert.Equal(System.Drawing.Color.Red, TestHost.Find<LinkLabel>(panel, "lblSyslogStatus").LinkColor);

                using (new Service(host, ""))
                {
                    // refreshData makes the panel read the status again instead of waiting for its
                    // own refresh.
                    host.Page.SendRequest("test", "BackendStatusMonitorPanel", "refreshData");
                    TestHost.WaitFor(() => service.Text == "Running", "the service to show running");
                    Assert.Equal(System.Drawing.Color.Green, TestHost.Find<LinkLabel>(panel, "lblSyslogStatus").LinkColor);
                    Assert.Equal(System.Drawing.Color.Green, TestHost.Find<LinkLabel>(panel, "lblSNMPStatus").LinkColor);
                    Assert.Equal("Database running", TestHost.Find<LinkLabel>(panel, "lblDatabaseStatus").Text);
                    // Refreshing the connection while the service runs raises no message box and
                    // leaves the status at Running.
                    Assert.Empty(TestHost.AnswerMessageBoxes(() => host.Page.OnRequest("test", "refreshConnection")));
                    Assert.Equal("Running", service.Text);
                }
                // Once the service is disposed, the next refresh turns the status back to Stopped.
                host.Page.SendRequest("test", "BackendStatusMonitorPanel", "refreshData");
                TestHost.WaitFor(() => service.Text == "Stopped", "the service to show stopped again");

                // Each link sends a select request to the host: the database link goes to
                // initializer with config_file_storage, and the other two go to
                // EventsManagerStatusView with properties.
                ClickLink(TestHost.Find<LinkLabel>(panel, "lblSyslogStatus"));
                ClickLink(TestHost.Find<LinkLabel>(panel, "lblSNMPStatus"));
                ClickLink(TestHost.Find<LinkLabel>(panel, "lblDatabaseStatus"));
                Assert.Equal(new[] {
                    "EventsManagerStatusView -> idConfigSyslog.select(False, \"properties\")",
                    "EventsManagerStatusView -> idConfigSNMPTraps.select(False, \"properties\")",
                    "initializer -> idConfigDatabase.select(False, \"config_file_storage\")" }, host.Requests);

                // MONO_HELP_VIEWER points help at the recording script, which records the backend
                // status topic.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Recorder(host.DataFolder));
                ClickLink(TestHost.Find<LinkLabel>(panel, "lnkHelp"));
                TestHost.WaitFor(() => File.Exists(record), "the help topic to open");
                Assert.EndsWith("EventsManagerStatus.chm::/backend_status.htm", File.ReadAllText(record).Trim());
            }
        }

        [Fact]
        public void StartServiceIsRefusedWithoutALicence()
        {
            using (TestHost host = new TestHost())
            {
                BackendStatusMonitorPanel panel = host.PanelOf<BackendStatusMonitorPanel>(host.CurrentView);
                LinkLabel start = TestHost.Find<LinkLabel>(panel, "lblStartService");
                // The start link appears once the page sees the service stopped.
                TestHost.WaitFor(() => start.Visible, "the start link");
                // The message boxes the click raises are answered and their texts collected; the
                // licence message must be the only one.
                List<string> texts = TestHost.AnswerMessageBoxes(() => ClickLink(start));
                Assert.Equal(new[] { "The licence is not valid or has expired, so the monitoring service cannot be started." }, texts);
                Assert.Equal("Stopped", TestHost.Find<Label>(panel, "lblServiceStatus").Text);
                // With no audit.log file, the refused start has left no audit line.
                Assert.False(File.Exists(Path.Combine(host.DataFolder, "audit.log")));
            }
        }

        [Fact]
        public void PageRegistersItsObserverTakesMachineStatsAndRegistersAgainAfterAStop()
        {
            // show false lets the first service come up before the page, so the page registers on
            // its first show.
            using (TestHost host = new TestHost(show: false))
            {
                // Two records for the same machine and log, with 75 and 25 scanned messages, are
                // summed into one entry of 100; the Stop record then ends the service.
                using (Service first = new Service(host, "<MachineStats At=\"0\" Machine=\"SRV-DC01\" LogName=\"Security\" ScannedMessages=\"75\" />" +
                    "<MachineStats At=\"0\" Machine=\"SRV-DC01\" LogName=\"Security\" ScannedMessages=\"25\" /><Stop At=\"2\" />"))
                {
                    host.Show();
                    TestHost.WaitFor(() => (bool)TestHost.Field(host.Page, "observerRegistered"), "the observer to register");
                    // The request returns the page's live list, which later records update in
                    // place, so the wait rereads the same object.
                    List<monitorop.MonitorData.MachineStats> stats = (List<monitorop.MonitorData.MachineStats>)host.Page.SendRequest("test", "", "getAllMachineStats");
                    TestHost.WaitFor(() => stats.Count == 1 && stats[0].ScannedMessages == 100, "the machine stats");
                    // The total of 100 is also written to the statistics file, which is read back
                    // here.
                    Assert.Equal(100, new monitorop.XMLStatisticsWriter(false).DeseralizeLogStats()[0].ScannedMessages);
                    TestHost.WaitFor(() => first.HasExited, "the service to stop");
                    // When the service exits, the page notices and clears its registration.
                    TestHost.WaitFor(() => !(bool)TestHost.Field(host.Page, "observerRegistered"), "the observer to be dropped");
                }

                using (new Service(host, ""))
                {
                    // With a new service running, refreshData makes the page register its observer
                    // again.
                    host.Page.SendRequest("test", "BackendStatusMonitorPanel", "refreshData");
                    TestHost.WaitFor(() => (bool)TestHost.Field(host.Page, "observerRegistered"), "the observer to register again");
                    // The service's data provider is reached over .NET remoting IPC at the port
                    // and URI from MonitorDataManager, so observers can be counted on the service
                    // side.
                    monitorop.MonitorDataProvider provider = (monitorop.MonitorDataProvider)Activator.GetObject(typeof(monitorop.MonitorDataProvider),
                        string.Format("ipc://localhost:{0}/{1}", monitorop.MonitorDataManager.MONITOR_DATA_PROVIDER_PORT, monitorop.MonitorDataManager.MONITOR_DATA_PROVIDER_URI));
                    TestHost.WaitFor(() => provider.ObserversCount == 1, "the service to hold the observer");
                    // Closing the page unregisters its observer, so the service holds none
                    // afterwards.
                    host.Page.OnClose();
                    Assert.Equal(0, provider.ObserversCount);
                }
            }
        }

        [Fact]
        public void LiveDataFromTheServiceReachesTheViewsNotShownYet()
        {
            // One MachineStats record with 5 critical security messages and one error message,
            // both at 1, arrive before the Statistics and Job Activity views are ever opened.
            using (TestHost host = new TestHost(show: false))
            using (new Service(host, "<MachineStats At=\"1\" Machine=\"SRV-DC01\" LogName=\"Security\" ScannedMessages=\"75\" CriticalSecMessages=\"5\" />" +
                Error + "At=\"1\" MessageText=\"access denied\" />"))
            {
                host.Show();
                TestHost.WaitFor(() => (bool)TestHost.Field(host.Page, "observerRegistered"), "the observer to register");
                // getAllMachineStats is polled until it returns a list with one entry, which shows
                // the records have been taken in.
                TestHost.WaitFor(() => host.Page.SendRequest("test", "", "getAllMachineStats") is List<monitorop.MonitorData.MachineStats>
                    && ((List<monitorop.MonitorData.MachineStats>)host.Page.SendRequest("test", "", "getAllMachineStats")).Count == 1, "the machine stats");
                // Extra time for the records to reach every panel, including those in views not
                // yet shown.
                TestHost.Pump(2500);

                host.ClickViewButton("Statistics");
                // The 5 critical security messages appear as the first classification bar, and the
                // other bars stay at zero.
                StatisticsViewTests.WaitForBars(host.PanelOf<EventsCountByClassificationMonitorPanel>(host.CurrentView),
                    "eventsTypeByClassificationChart", new double[] { 5, 0, 0, 0, 0, 0 }, "the classification");
                host.ClickViewButton("Job Activity");
                DataGridView grid = TestHost.Find<DataGridView>(host.PanelOf<OperationalHistoryMonitorPanel>(host.CurrentView), "dataGridView");
                // The error message sent with the stats fills the single row of the operational
                // history.
                TestHost.WaitFor(() => grid.RowCount == 1, "the message");
            }
        }

        /// <summary>
        /// Openings of message records, to which a test appends At, MessageText and the closing.
        /// Info comes from srv-dc01 on job 1 and Error from WKS-ACCT17 on job 2, so the computer
        /// filter can tell them apart.
        /// </summary>
        private const string Info = "<Message Type=\"Information\" Machine=\"srv-dc01\" Source=\"EvtCollector\" JobId=\"1\" LogName=\"Security\" ";
        private const string Error = "<Message Type=\"Error\" Machine=\"WKS-ACCT17\" Source=\"EvtCollector\" JobId=\"2\" LogName=\"System\" ";

        [Fact]
        public void OperationalHistoryShowsErrorsFirstFiltersAndHoldsMessagesWhilePaused()
        {
            using (TestHost host = new TestHost(show: false))
            // The messages start two seconds after the registration, once the page has reloaded
            // the history for the registration and for the database: one that comes during a
            // reload can be shown twice or, before the database is known, not at all.
            using (new Service(host, Info + "At=\"2\" MessageText=\"first\" />" + Error + "At=\"2\" MessageText=\"first error\" />" +
                Error + "At=\"5\" MessageText=\"second error\" />" + Info + "At=\"5\" MessageText=\"second\" />" +
                Info + "At=\"5\" MessageText=\"third\" />"))
            {
                host.Show();
                host.ClickViewButton("Job Activity");
                OperationalHistoryMonitorPanel panel = host.PanelOf<OperationalHistoryMonitorPanel>(host.CurrentView);
                DataGridView grid = TestHost.Find<DataGridView>(panel, "dataGridView");
                // The two messages at 2 arrive together, and the error is listed first.
                TestHost.WaitFor(() => grid.RowCount == 2, "the first messages");
                Assert.Equal(new[] { "first error", "first" }, Column(grid, 6));

                ToolStripButton pause = (ToolStripButton)TestHost.Field(panel, "btnControlMessages");
                // While paused, the three messages at 5 collect in newMessages instead of reaching
                // the grid.
                pause.PerformClick();
                TestHost.WaitFor(() => ((System.Collections.IList)TestHost.Field(panel, "newMessages")).Count == 3, "the messages held while paused");
                Assert.Equal(2, grid.RowCount);
                // Resuming adds the held messages, with errors above information and the newest
                // first within each group.
                pause.PerformClick();
                Assert.Equal(new[] { "second error", "first error", "third", "second", "first" }, Column(grid, 6));

                PresentationControls.CheckBoxComboBox computers = TestHost.Find<PresentationControls.CheckBoxComboBox>(panel, "cbComputer");
                // There is one entry per machine seen, srv-dc01 and WKS-ACCT17.
                Assert.Equal(2, computers.CheckBoxItems.Count);
                // Only the entry whose text is SRV-DC01 is checked, whatever its position; the
                // combo lists the machine in upper case while the grid keeps srv-dc01.
                computers.CheckBoxItems[0].Checked = computers.CheckBoxItems[0].Text == "SRV-DC01";
                computers.CheckBoxItems[1].Checked = computers.CheckBoxItems[1].Text == "SRV-DC01";
                // ShowDropDown is not public, so the drop-down is opened by reflection to check
                // that every item lies inside it.
                typeof(PresentationControls.PopupComboBox).GetMethod("ShowDropDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(computers, null);
                foreach (PresentationControls.CheckBoxComboBoxItem item in computers.CheckBoxItems)
                    Assert.True(computers.DropDownControl.Bounds.Contains(item.RectangleToScreen(item.ClientRectangle)), item.Text + " in the drop-down");
                // Closing the drop-down applies the filter, and only the three information
                // messages from srv-dc01 remain.
                computers.DropDownControl.Close();
                TestHost.Pump(200);
                Assert.Equal(new[] { "third", "second", "first" }, Column(grid, 6));
                Assert.Equal(new[] { "srv-dc01", "srv-dc01", "srv-dc01" }, Column(grid, 2));
            }
        }

        [Fact]
        public void OperationalHistoryExportsClearsAndTellsMore()
        {
            using (TestHost host = new TestHost(data =>
            {
                string topics = Path.Combine(data, "toolcfg_helpTopics.xml");
                // The operational history help entry is pointed at the recording script, so
                // opening the help runs the script and creates record.txt.
                File.WriteAllText(topics, File.ReadAllText(topics).Replace("help\\operational_history.htm", Recorder(data)));
            }, false))
            // As above, the messages start after the page's reloads.
            using (new Service(host, Info + "At=\"2\" MessageText=\"scan done\" />" + Error + "At=\"2\" MessageText=\"access denied\" />"))
            {
                host.Show();
                host.ClickViewButton("Job Activity");
                OperationalHistoryMonitorPanel panel = host.PanelOf<OperationalHistoryMonitorPanel>(host.CurrentView);
                DataGridView grid = TestHost.Find<DataGridView>(panel, "dataGridView");
                TestHost.WaitFor(() => grid.RowCount == 2, "the messages");

                string file = Path.Combine(host.DataFolder, "history.csv");
                // The export click returns only after its dialog closes, so this timer fills in
                // the file name and presses the dialog's export button in the meantime.
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form form in new List<Form>(TestHost.OpenForms()))
                    {
                        if (form is Dialogs.DialogExportHistoryData && form.Visible)
                        {
                            ((Dialogs.DialogExportHistoryData)form).FileName = file;
                            ((Button)form.Controls["btnExport"]).PerformClick();
                        }
                    }
                };
                timer.Start();
                TestHost.Find<Button>(panel, "btnExport").PerformClick();
                timer.Stop();
                string[] lines = File.ReadAllLines(file);
                // There is a header line plus one line per message, and the third line holds the
                // error with its fields quoted.
                Assert.Equal(3, lines.Length);
                Assert.Contains("\"Error\"", lines[2]);
                Assert.Contains("\"access denied\"", lines[2]);

                // A message held while paused goes with the clear and does not come back on resume.
                ToolStripButton pause = (ToolStripButton)TestHost.Field(panel, "btnControlMessages");
                pause.PerformClick();
                // Sent while paused, this message is held instead of shown.
                panel.OnRequest("test", "messageReceived", Messages(monitorop.MonitorData.MessageType.Information, "held"));
                ContextMenuStrip menu = grid.ContextMenuStrip;
                // The context menu is shown over the grid, and its first item clears the history.
                menu.Show(grid, new System.Drawing.Point(5, 30));
                menu.Items[0].PerformClick();
                menu.Close();
                // Clearing writes an audit line and empties the stored messages file.
                TestHost.WaitFor(() => File.Exists(Path.Combine(host.DataFolder, "audit.log")), "the audit line");
                Assert.Contains("Operational history messages cleared.", File.ReadAllText(Path.Combine(host.DataFolder, "audit.log")));
                Assert.Empty(new monitorop.XMLStatisticsWriter(false).DeseralizeMessages());
                TestHost.Pump(500);
                Assert.Equal(0, grid.RowCount);
                // Resuming after the clear brings back nothing, so the held message was dropped
                // with the rest.
                pause.PerformClick();
                Assert.Equal(0, grid.RowCount);

                // Tell me more runs the script placed in the help topics.
                ClickLink(TestHost.Find<LinkLabel>(panel, "lnkHelp"));
                TestHost.WaitFor(() => File.Exists(Path.Combine(host.DataFolder, "record.txt")), "the tell-me-more topic to open");
            }
        }

        [Fact]
        public void SyslogMessagesAreNotAvailableWithoutASyslogLicence()
        {
            using (TestHost host = new TestHost(show: false))
            // As above, the records start after the page's reloads.
            using (new Service(host, "<SyslogMessagesInfo At=\"2\" Source=\"Syslog\" Machine=\"192.168.10.20\" MessagesCount=\"40\" />" + Info + "At=\"2\" MessageText=\"scan done\" />"))
            {
                host.Show();
                host.ClickViewButton("Job Activity");
                SyslogMessageHistoryMonitorPanel panel = host.PanelOf<SyslogMessageHistoryMonitorPanel>(host.CurrentView);
                // Without a syslog licence, the panel shows its not-available text and hides its
                // grid.
                TestHost.WaitFor(() => TestHost.Find<Label>(panel, "lblNotAvailable").Visible, "the not-available text");
                Assert.False(TestHost.Find<DataGridView>(panel, "dataGridView").Visible);
                DataGridView history = TestHost.Find<DataGridView>(host.PanelOf<OperationalHistoryMonitorPanel>(host.CurrentView), "dataGridView");
                // The information message from the same input shows that the records did reach the
                // page.
                TestHost.WaitFor(() => history.RowCount == 1, "the message sent with the syslog messages");
                TestHost.Pump(300);
                // Even after the syslog record has had time to arrive, the panel holds no syslog
                // messages.
                Assert.Empty((System.Collections.IList)TestHost.Field(panel, "syslogMessages"));
            }
        }

        [Fact]
        public void MaintenanceJobsShowTheEnabledJobsWithTheStateTheServiceReports()
        {
            // Shared start of the job records; appending 1 or 3 gives two different job ids.
            const string job = "<MaintenanceJobInfo CrmiJobId=\"3f0c6b1e-2a4d-4c1b-9e57-0d8a1c2b3e0";
            using (TestHost host = new TestHost(show: false))
            // The records start a second after the registration: the page hooks its handlers only once
            // RegisterObserver has returned, and a record sent at once can come before them.
            using (new Service(host, job + "1\" At=\"1\" State=\"Running\" StartTime=\"now\" PercentCompleted=\"10\" />" +
                job + "1\" At=\"4\" State=\"Finished\" PercentCompleted=\"100\" />" + job + "3\" At=\"4\" State=\"Running\" StartTime=\"now\" PercentCompleted=\"40\" />" +
                "<Stop At=\"7\" />"))
            {
                host.Show();
                host.ClickViewButton("Job Activity");
                DataGridView grid = TestHost.Find<DataGridView>(host.PanelOf<MaintenanceJobsMonitorPanel>(host.CurrentView), "dataGridView");
                // Three enabled jobs are listed, although the records name only two of them.
                TestHost.WaitFor(() => grid.RowCount == 3, "the enabled jobs");
                Assert.Equal(new[] { "Export events to E:\\Exports\\Events", "Move events to EventsManagerBackup", "Delete events from EventsManagerBackup" }, Column(grid, 2));
                // Only the running job shows a percentage and a start time; the others are Queued
                // with N/A.
                Assert.Equal(new[] { "10%", "N/A", "N/A" }, Column(grid, 4));
                Assert.Equal(new[] { "Running", "Queued", "Queued" }, Column(grid, 5));
                Assert.NotEqual("N/A", Column(grid, 3)[0]);

                // At 4 the first job finishes and its row is removed, while the other reported job
                // now runs at 40%.
                TestHost.WaitFor(() => grid.RowCount == 2, "the finished job to go");
                Assert.Equal(new[] { "40%", "N/A" }, Column(grid, 4));
                Assert.Equal(new[] { "Running", "Queued" }, Column(grid, 5));
                // The Stop at 7 ends the service, and the page clears every row.
                TestHost.WaitFor(() => grid.RowCount == 0, "the rows to clear when the service stops");
            }
        }
    }
}
