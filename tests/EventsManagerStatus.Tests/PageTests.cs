/*
 * Drives the status page through TestHost and checks what it shows, answers and forwards. Each
 * test builds a host, sometimes seeding the data folder through a callback or starting with the
 * database down. It then works the page through view buttons, OnRequest and SendRequest. It checks
 * the current view, the answers, the requests the host records, files in the data folder, and
 * private state read by reflection. Where the page finishes its work later, the tests wait with
 * TestHost.WaitFor or Pump, and each host is disposed when its using block ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EventsManagerStatus.MonitorPanels;
using EventsManagerStatus.Views;
using monitorop;
using monitorop.MonitorData;
using Xunit;

namespace EventsManagerStatus.Tests
{
    /// <summary>The page as the host joins it: its views, its requests and the host's part.</summary>
    public class PageTests
    {
        private static bool DatabaseConnected()
        {
            // The gateway is looked up by its full type name in the page's assembly, and its
            // IsConnected property is read with a null target, as a static property.
            Type gateway = typeof(EventsManagerStatusView).Assembly.GetType("EventsManagerStatus.DatabaseModel.DatabaseGateway");
            return (bool)gateway.GetProperty("IsConnected").GetValue(null);
        }

        [Fact]
        public void ViewButtonsAndRequestsShowTheirView()
        {
            using (TestHost host = new TestHost())
            {
                // The view buttons are read by index below: after choosing Job Activity only the
                // second button is checked, so choosing a view unchecks the others.
                ToolStrip views = TestHost.Find<ToolStrip>(host.Page, "toolStripViews");
                Assert.IsType<GeneralStatusView>(host.CurrentView);
                Assert.Equal("General", host.CurrentView.Title);

                host.ClickViewButton("Statistics");
                Assert.IsType<StatisticsStatusView>(host.CurrentView);
                host.ClickViewButton("Job Activity");
                Assert.IsType<JobActivityStatusView>(host.CurrentView);
                Assert.Equal(new[] { false, true, false }, new[] { ((ToolStripButton)views.Items[0]).Checked, ((ToolStripButton)views.Items[1]).Checked, ((ToolStripButton)views.Items[2]).Checked });

                // Named requests switch views just as the buttons do, and they also move the
                // checked state of the view buttons.
                host.Page.OnRequest("test", "showGeneralView");
                Assert.IsType<GeneralStatusView>(host.CurrentView);
                host.Page.OnRequest("test", "showJobActivity");
                Assert.IsType<JobActivityStatusView>(host.CurrentView);
                Assert.True(((ToolStripButton)views.Items[1]).Checked);
                Assert.False(((ToolStripButton)views.Items[0]).Checked);
            }
        }

        [Fact]
        public void RequestReachesThePanelOfThatNameInAnyViewAndReturnsItsAnswer()
        {
            using (TestHost host = new TestHost())
            {
                host.ClickViewButton("Statistics");
                // Statistics is the shown view, yet the request still reaches the backend panel by
                // its name and returns that panel's false answer; a recipient name that matches no
                // panel yields null instead of an exception.
                Assert.Equal(false, host.Page.SendRequest("test", "BackendStatusMonitorPanel", "isServiceRunning"));
                Assert.Null(host.Page.SendRequest("test", "NoSuchMonitorPanel", "refreshData", ""));
            }
        }

        [Fact]
        public void StatisticsComputersListShowsComputersAndServersFromSettings()
        {
            using (TestHost host = new TestHost())
            {
                // The list fills after the view opens, so the test waits until there is more than
                // the "All computers" entry. The entries are EventSource objects whose ToString
                // gives the name: computers come first, then servers, and the last one carries the
                // OracleServer source type.
                host.Page.OnRequest("test", "refreshComputerList");
                host.ClickViewButton("Statistics");
                ComboBox combo = ((StatisticsStatusView)host.CurrentView).ComputersCombo;
                TestHost.WaitFor(() => combo.Items.Count > 1, "the computers list");
                List<string> items = new List<string>();
                foreach (object item in combo.Items)
                {
                    items.Add(item.ToString());
                }
                Assert.Equal(new[] { "All computers", "SRV-DC01", "SRV-FILE02", "WKS-ACCT17", "SQL-PROD01", "ORA-FIN01" }, items);
                Assert.Equal(EventSourceType.OracleServer, ((EventSource)combo.Items[5]).SourceType);
            }
        }

        [Fact]
        public void LogNamesAndMachineStatsComeFromSettingsAndStore()
        {
            using (TestHost host = new TestHost(data =>
            {
                // The callback runs before the page starts, so the page finds one Security record
                // of 40 scanned messages in the store.
                XMLStatisticsWriter store = new XMLStatisticsWriter(true);
                store.AddMachineStats(new MachineStats { Machine = "SRV-DC01", LogName = "Security", ScannedMessages = 40, TimeStamp = DateTime.Now });
            }))
            {
                // The answer is an object array of six lists, one per kind of source: index 0
                // holds the Windows log names from settings, index 1 the text log and index 5 the
                // oracle log.
                object[] logNames = (object[])host.Page.SendRequest("test", "", "getLogNames");
                Assert.Equal(6, logNames.Length);
                Assert.Equal(new[] { "Security", "Application", "System", "Directory Service", "DNS Server", "File Replication Service", "Windows PowerShell", "Hardware Events" }, (List<string>)logNames[0]);
                Assert.Equal(new[] { "text" }, (List<string>)logNames[1]);
                Assert.Equal(new[] { "oracle" }, (List<string>)logNames[5]);

                // The page loads the store before it is asked for all machine stats, so the answer
                // holds exactly the seeded record.
                host.Page.GetMachineStatsList();
                List<MachineStats> stats = (List<MachineStats>)host.Page.SendRequest("test", "", "getAllMachineStats");
                Assert.Single(stats);
                Assert.Equal(40, stats[0].ScannedMessages);
            }
        }

        [Fact]
        public void RequestsForOtherPagesReachTheHost()
        {
            using (TestHost host = new TestHost())
            {
                // Each request names another page or panel as its sender, and the host turns each
                // forwarded request into one line. Seven actions give six lines, because
                // setobjectcount forwards nothing and only stores 1234 as the shared
                // WinEventCount. The configDatabase line carries "initializer" as its sender. The
                // console button's request arrives only after Pump lets the click's work run.
                host.Page.SendRequest("LogonEventsMonitorPanel", "", "showFailedLogonEvents");
                host.Page.SendRequest("BackendStatusMonitorPanel", "", "openSyslogServerOptions");
                host.Page.SendRequest("OperationalHistoryMonitorPanel", "", "openSNMPServerOptions");
                host.Page.SendRequest("BackendStatusMonitorPanel", "", "configDatabase");
                host.Page.SendRequest("ScanningDetailedStatusMonitorPanel", "", "computerProperties", "SRV-DC01");
                host.Page.SendRequest("ScanningDetailedStatusMonitorPanel", "", "setobjectcount", 1234);
                TestHost.Find<Button>(host.CurrentView, "btnConsole").PerformClick();
                TestHost.Pump(200);

                Assert.Equal(new[] {
                    "EventsManagerStatusView -> idBrowser.select(True, \"FailedLogonEvents\")",
                    "EventsManagerStatusView -> idConfigSyslog.select(False, \"properties\")",
                    "EventsManagerStatusView -> idConfigSNMPTraps.select(True, \"properties\")",
                    "initializer -> idConfigDatabase.select(False, \"config_file_storage\")",
                    "EventsManagerStatusView -> idComputers.select(True, \"computerProperties\", \"SRV-DC01\")",
                    "idStatusView -> idComputers.select(False, [\"initWizard\"])" }, host.Requests);
                Assert.Equal(1234, host.Window.Framework.GetSharedObject("WinEventCount"));
                Assert.Contains("EventsManagerStatusView -> idConfigSyslog.select(False, \"properties\")", host.Window.RequestsLog.Text);
            }
        }

        [Fact]
        public void ClearStatisticsAndMessagesWithTheDatabaseDownShowTheirMessage()
        {
            using (TestHost host = new TestHost(database: false))
            {
                // Once the page has been told the database is down, each clear request shows a
                // message box. AnswerMessageBoxes closes those boxes and returns their texts in
                // order. An empty computer name means all computers.
                host.Page.SendRequest("test", "", "dbConnectionStateChanged", false);
                List<string> texts = TestHost.AnswerMessageBoxes(() =>
                {
                    host.Page.SendRequest("test", "", "clearStatistics", "");
                    host.Page.SendRequest("test", "", "clearStatistics", "SRV-DC01");
                    host.Page.SendRequest("test", "", "clearMessages");
                });
                Assert.Equal(new[] {
                    "The statistics of all computers could not be cleared: the database is not available.",
                    "The statistics of SRV-DC01 could not be cleared: the database is not available.",
                    "The operational messages could not be cleared: the database is not available." }, texts);

                // The history clears its list all the same, error count included: a message held while
                // paused then shows on resume.
                host.ClickViewButton("Job Activity");
                OperationalHistoryMonitorPanel history = host.PanelOf<OperationalHistoryMonitorPanel>(host.CurrentView);
                history.OnRequest("test", "messageReceived", MonitorServiceTests.Messages(monitorop.MonitorData.MessageType.Error, "access denied"));
                TestHost.AnswerMessageBoxes(() => TestHost.Call(history, "clearAllMessagesToolStripMenuItem_Click", null, EventArgs.Empty));
                // The same button both pauses and resumes: the first click holds incoming
                // messages, and the second click shows them.
                ToolStripButton pause = (ToolStripButton)TestHost.Field(history, "btnControlMessages");
                pause.PerformClick();
                history.OnRequest("test", "messageReceived", MonitorServiceTests.Messages(monitorop.MonitorData.MessageType.Information, "held"));
                pause.PerformClick();
                Assert.Equal(1, TestHost.Find<DataGridView>(history, "dataGridView").RowCount);
            }
        }

        [Fact]
        public void ClearStatisticsResetsTheStoreAndAudits()
        {
            using (TestHost host = new TestHost(data =>
            {
                XMLStatisticsWriter store = new XMLStatisticsWriter(true);
                store.AddMachineStats(new MachineStats { Machine = "SRV-DC01", LogName = "Security", ScannedMessages = 40, TimeStamp = DateTime.Now });
                store.AddMachineStats(new MachineStats { Machine = "SRV-FILE02", LogName = "System", ScannedMessages = 7, TimeStamp = DateTime.Now });
            }))
            {
                // With the database reported up the clear goes ahead. The lower-case name still
                // removes the SRV-DC01 record while SRV-FILE02 stays, and the audit line keeps the
                // name as it was given. The audit file is written later, hence the wait.
                host.Page.SendRequest("test", "", "dbConnectionStateChanged", true);
                host.Page.SendRequest("test", "", "clearStatistics", "srv-dc01");
                string audit = Path.Combine(host.DataFolder, "audit.log");
                TestHost.WaitFor(() => File.Exists(audit), "the audit line");
                Assert.Contains("Statistics cleared for computer srv-dc01.", File.ReadAllText(audit));
                List<MachineStats> left = new XMLStatisticsWriter(false).DeseralizeLogStats();
                Assert.Equal("SRV-FILE02", Assert.Single(left).Machine);

                // While clearing, the page disables itself and panelMain, so the second request
                // waits until both are enabled again. The empty name then empties the whole store.
                TestHost.WaitFor(() => host.Page.Enabled && TestHost.Find<Panel>(host.Page, "panelMain").Enabled, "the page to come back");
                host.Page.SendRequest("test", "", "clearStatistics", "");
                TestHost.WaitFor(() => File.ReadAllText(audit).Contains("Statistics cleared for all computers."), "the second audit line");
                Assert.Empty(new XMLStatisticsWriter(false).DeseralizeLogStats());
            }
        }

        [Fact]
        public void DatabaseStateSetsTheFlagAndTheTimer()
        {
            using (TestHost host = new TestHost())
            {
                // The timer interval follows the reported state: 20000 while connected, 10000
                // while not.
                Timer timer = (Timer)TestHost.Field(host.Page, "timerDatabase");
                host.Page.SendRequest("test", "", "dbConnectionStateChanged", true);
                Assert.True(DatabaseConnected());
                Assert.Equal(20000, timer.Interval);
                host.Page.SendRequest("test", "", "dbConnectionStateChanged", false);
                Assert.False(DatabaseConnected());
                Assert.Equal(10000, timer.Interval);
            }
        }

        [Fact]
        public void MonitoringChecksViewEventsSendsTheCheckFilterToTheEventBrowser()
        {
            using (TestHost host = new TestHost())
            {
                // The General view is the first view shown. Single requires exactly one control of
                // that full type name inside the check panel, and its view-events button forwards
                // an event-browser request that carries the check's filter.
                MonitoringCheckPanel panel = host.PanelOf<MonitoringCheckPanel>(host.CurrentView);
                Control dashboard = TestHost.FindAll<UserControl>(panel).Single(c => c.GetType().FullName == "landetro.NSM.WinForms.UIs.NSMDashboard");
                TestHost.Find<Button>(dashboard, "btnViewEvents").PerformClick();
                Assert.Equal(new[] { "EventsManagerStatusView -> idBrowser.select(True, \"showNSMEvents\", [log format = windows])" }, host.Requests);
            }
        }
    }
}
