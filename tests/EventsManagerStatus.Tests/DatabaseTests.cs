/*
 * Checks the panels and commands that read or write the host's SQL Server database. Rows are
 * written straight into its file before the page is shown, and live MachineStats arrive as page
 * requests. Each test waits on bar values or control states that the page reaches asynchronously.
 * ShowOneRow gives several tests the same starting point: one LOG_STATS row seen by both global
 * panels. The clearing tests follow the command through the audit log and the stores, including
 * when the store is unreadable, the table dropped, the right missing or the database stopped. The
 * last test moves the database to another port and refreshes the connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EventsManagerStatus.MonitorPanels;
using Mono.Data.Sqlite;
using monitorop;
using monitorop.MonitorData;
using Xunit;
using Message = monitorop.MonitorData.Message;

namespace EventsManagerStatus.Tests
{
    /// <summary>
    /// The jobs that rest on SQL Server (the stand-in, mono Servers.exe sql, that TestHost runs): the
    /// two global-count panels of the General view, clearing from them, clear messages, and the
    /// backend panel's database state.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Like StatisticsViewTests.Stats, but timed at the current moment instead of a given time.
        /// </summary>
        private static MachineStats Live(string machine, string log, int scanned, params int[] severities)
        {
            return StatisticsViewTests.Stats(machine, log, scanned, DateTime.Now, severities);
        }

        /// <summary>
        /// Compares the bars of globalEventCountChart in order through
        /// StatisticsViewTests.WaitForBars.
        /// </summary>
        private static void WaitForCount(MonitorPanel panel, params double[] bars)
        {
            StatisticsViewTests.WaitForBars(panel, "globalEventCountChart", bars, "the global event count");
        }

        private static void WaitForClassification(MonitorPanel panel, params double[] bars)
        {
            StatisticsViewTests.WaitForBars(panel, "eventsTypeByClassificationChart", bars, "the global events by classification");
        }

        /// <summary>
        /// Shows the page on one LOG_STATS row, 40 Security events of SRV-DC01 with these six
        /// severity counts, once both global panels show it; returns the count panel.
        /// </summary>
        private static GlobalEventCountMonitorPanel ShowOneRow(TestHost host, out GlobalEventsCountClasiffMonitorPanel classification, params int[] severities)
        {
            // Security falls in the Windows bar, so the count panel shows 40 in its first bar
            // only. The classification panel shows the six severities as given.
            host.Database.LogStats("SRV-DC01", "Security", 40, severities);
            host.Show();
            GlobalEventCountMonitorPanel count = host.PanelOf<GlobalEventCountMonitorPanel>(host.CurrentView);
            classification = host.PanelOf<GlobalEventsCountClasiffMonitorPanel>(host.CurrentView);
            // Both waits must pass before returning, so callers start from panels that have
            // already loaded this row.
            WaitForCount(count, 40, 0, 0, 0, 0);
            WaitForClassification(classification, Array.ConvertAll(severities, c => (double)c));
            return count;
        }

        [Fact]
        public void GlobalEventCountSumsEachSourceTypeAddsLiveStatsAndSendsTheTotal()
        {
            using (TestHost host = new TestHost(show: false))
            {
                // Security and System share the Windows bar, 1200 + 30 = 1230. The oracle row's 7
                // events reach no bar of this panel.
                host.Database.LogStats("SRV-DC01", "Security", 1200);
                host.Database.LogStats("SRV-FILE02", "System", 30);
                host.Database.LogStats("WEB01", "text", 50);
                host.Database.LogStats("SRV-FILE02", "syslog", 300);
                host.Database.LogStats("SQL-PROD01", "sql", 90);
                host.Database.LogStats("ORA-FIN01", "oracle", 7);
                host.Show();
                GlobalEventCountMonitorPanel panel = host.PanelOf<GlobalEventCountMonitorPanel>(host.CurrentView);
                // Windows, text logs, syslog, SNMP, SQL Server: Oracle has no bar.
                WaitForCount(panel, 1230, 50, 300, 0, 90);
                // The activity overview sends its own total while the views load; once they have
                // settled, the total that reaches the host is this panel's.
                host.Settle();
                // Live stats reach the panel as a page request. Security adds 5 to Windows (1235),
                // snmp fills the SNMP bar with 4, and a log name that no bar knows adds nothing.
                host.Page.SendRequest(host.Page.Name, "GlobalEventCountMonitorPanel", "machineStatsReceived",
                    new List<MachineStats> { Live("SRV-DC01", "Security", 5, 0, 0, 0, 0, 0, 0), Live("RTR-01", "snmp", 4, 0, 0, 0, 0, 0, 0),
                        Live("SRV-DC01", "Unknown log", 100, 0, 0, 0, 0, 0, 0) });
                WaitForCount(panel, 1235, 50, 300, 4, 90);
                // The shared WinEventCount is the sum of the five bars, 1235 + 50 + 300 + 4 + 90 =
                // 1679. Neither the unknown log's 100 nor oracle's 7 is in it.
                Assert.Equal(1679, host.Window.Framework.GetSharedObject("WinEventCount"));
            }
        }

        [Fact]
        public void GlobalEventsByClassificationSumsTheSixSeveritiesOverAllMachinesAndAddsLiveStats()
        {
            using (TestHost host = new TestHost(show: false))
            {
                // This panel sums every row, oracle included. Critical is 1 + 10 = 11, high is 2 +
                // 20 = 22 and noise is 6 + 1 = 7.
                host.Database.LogStats("SRV-DC01", "Security", 21, 1, 2, 3, 4, 5, 6);
                host.Database.LogStats("SRV-DC01", "System", 11, 10, 0, 0, 0, 0, 1);
                host.Database.LogStats("ORA-FIN01", "oracle", 20, 0, 20, 0, 0, 0, 0);
                host.Show();
                GlobalEventsCountClasiffMonitorPanel panel = host.PanelOf<GlobalEventsCountClasiffMonitorPanel>(host.CurrentView);
                // Critical, high, medium, low, unclassified, noise.
                WaitForClassification(panel, 11, 22, 3, 4, 5, 7);

                host.Settle();
                // The live row adds one to each severity, so critical becomes 11 + 1 = 12.
                host.Page.SendRequest(host.Page.Name, "GlobalEventsCountClasiffMonitorPanel", "machineStatsReceived",
                    new List<MachineStats> { Live("WKS-ACCT17", "Application", 6, 1, 1, 1, 1, 1, 1) });
                WaitForClassification(panel, 12, 23, 4, 5, 6, 8);
            }
        }

        [Fact]
        public void ClearStatisticsOnEitherGlobalPanelClearsEveryComputer()
        {
            using (TestHost host = new TestHost(data =>
            {
                // Two machines go into the XML statistics store before the host starts. False
                // keeps the page hidden until ShowOneRow shows it.
                XMLStatisticsWriter store = new XMLStatisticsWriter(true);
                store.AddMachineStats(Live("SRV-DC01", "Security", 40, 1, 0, 0, 0, 0, 0));
                store.AddMachineStats(Live("SRV-FILE02", "System", 7, 0, 1, 0, 0, 0, 0));
            }, false))
            {
                GlobalEventsCountClasiffMonitorPanel classification;
                GlobalEventCountMonitorPanel count = ShowOneRow(host, out classification, 1, 0, 0, 0, 0, 0);
                string audit = Path.Combine(host.DataFolder, "audit.log");

                // Clearing from the count panel empties the XML store for both machines, not only
                // the machine of the database row, and writes one audit line.
                ToolStripMenuItem clear = StatisticsViewTests.OpenMenu(count);
                Assert.Equal("Clear statistics of all computers", clear.Text);
                Assert.True(clear.Enabled);
                clear.PerformClick();
                TestHost.WaitFor(() => File.Exists(audit), "the audit line");
                Assert.Contains("Statistics cleared for all computers.", File.ReadAllText(audit));
                Assert.Empty(new XMLStatisticsWriter(false).DeseralizeLogStats());

                host.Settle();
                // A fresh entry gives the second clearing, this time from the classification
                // panel, something to remove. It then adds the second audit line.
                new XMLStatisticsWriter(true).AddMachineStats(Live("SRV-DC01", "Security", 3, 1, 0, 0, 0, 0, 0));
                clear = StatisticsViewTests.OpenMenu(classification);
                Assert.True(clear.Enabled);
                clear.PerformClick();
                TestHost.WaitFor(() => File.ReadAllLines(audit).Length == 2, "the second audit line");
                Assert.Empty(new XMLStatisticsWriter(false).DeseralizeLogStats());

                // A statistics store that can't be read is not cleared, and no clearing is audited.
                host.Settle();
                // With statistics.xml unreadable, the test waits for panelMain to be enabled
                // again, which marks the end of the clearing, and then finds no third audit line.
                File.WriteAllText(Path.Combine(host.DataFolder, "statistics.xml"), "unreadable");
                StatisticsViewTests.OpenMenu(count).PerformClick();
                Panel main = TestHost.Find<Panel>(host.Page, "panelMain");
                TestHost.WaitFor(() => main.Enabled, "the clearing to end");
                Assert.Equal(2, File.ReadAllLines(audit).Length);
            }
        }

        [Fact]
        public void ClearStatisticsIsNotOfferedOnTheGlobalPanelsWithoutTheRight()
        {
            using (TestHost host = new TestHost(data =>
            {
                string settings = Path.Combine(data, "settings.xml");
                // Changes the Monitor.ClearStatistics value in settings.xml before the host reads
                // it. With that value, both global panels offer the menu item disabled.
                File.WriteAllText(settings, File.ReadAllText(settings).Replace(
                    "<Right Name=\"Monitor.ClearStatistics\" Value=\"15\" />", "<Right Name=\"Monitor.ClearStatistics\" Value=\"3\" />"));
            }, false))
            {
                GlobalEventsCountClasiffMonitorPanel classification;
                GlobalEventCountMonitorPanel count = ShowOneRow(host, out classification, 1, 0, 0, 0, 0, 0);
                Assert.False(StatisticsViewTests.OpenMenu(count).Enabled);
                Assert.False(StatisticsViewTests.OpenMenu(classification).Enabled);
            }
        }

        [Fact]
        public void ClearMessagesDeletesTheStoredMessagesAuditsAndReloadsTheHistory()
        {
            // The XML store starts with one error message, and the database gets two MESSAGES rows
            // beside it.
            using (TestHost host = new TestHost(data => new XMLStatisticsWriter(true).SerializeMessages(new List<Message> {
                new Message { Type = MessageType.Error, TimeStamp = DateTime.Now, Machine = "SRV-DC01", JobId = "1", LogName = "Security", MessageText = "access denied" } }), false))
            {
                host.Database.Add("MESSAGES", new { TIMESTAMP = "2026-01-05 10:00:00", TYPE = 1, MACHINE = "SRV-DC01", LOG_NAME = "Security", MESSAGE_TEXT = "access denied" });
                host.Database.Add("MESSAGES", new { TIMESTAMP = "2026-01-05 10:01:00", TYPE = 0, MACHINE = "SRV-DC01", LOG_NAME = "Security", MESSAGE_TEXT = "scan done" });
                host.Show();
                host.DatabaseUp();
                // The history panel lives in the Job Activity view, so that view is opened before
                // the panel is looked up.
                host.ClickViewButton("Job Activity");
                OperationalHistoryMonitorPanel panel = host.PanelOf<OperationalHistoryMonitorPanel>(host.CurrentView);
                DataGridView grid = TestHost.Find<DataGridView>(panel, "dataGridView");
                TestHost.WaitFor(() => grid.RowCount == 1, "the stored message");

                ContextMenuStrip menu = grid.ContextMenuStrip;
                // Shows the grid's context menu before clicking its first item, as a right click
                // would, and closes it afterwards.
                menu.Show(grid, new System.Drawing.Point(5, 30));
                menu.Items[0].PerformClick();
                menu.Close();
                string audit = Path.Combine(host.DataFolder, "audit.log");
                TestHost.WaitFor(() => File.Exists(audit), "the audit line");
                Assert.Contains("Operational history messages cleared.", File.ReadAllText(audit));
                // Clearing deletes every MESSAGES row. It then reloads the panel into its empty
                // state, and panelMain is enabled again once the command ends.
                Assert.Equal(0, host.Database.Count("MESSAGES"));
                TestHost.WaitFor(() => panel.Controls.Find("lblEmptyList", true)[0].Visible, "the history to reload empty");
                Assert.True(TestHost.Find<Panel>(host.Page, "panelMain").Enabled);

                // A database error while deleting is not audited as a clearing.
                using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(host.DataFolder, "database.sqlite")))
                {
                    connection.Open();
                    // Dropping MESSAGES makes the next delete fail. The clear is then sent as a
                    // page request and waited on through panelMain.
                    new SqliteCommand("DROP TABLE MESSAGES", connection).ExecuteNonQuery();
                }
                host.Page.SendRequest("OperationalHistoryMonitorPanel", "", "clearMessages");
                TestHost.WaitFor(() => TestHost.Find<Panel>(host.Page, "panelMain").Enabled, "the clearing to end");
                Assert.Single(File.ReadAllLines(audit));
            }
        }

        [Fact]
        public void WithTheDatabaseStoppedThePanelsShowNoDataAndClearingIsRefused()
        {
            using (TestHost host = new TestHost(show: false))
            {
                GlobalEventsCountClasiffMonitorPanel classification;
                GlobalEventCountMonitorPanel count = ShowOneRow(host, out classification, 1, 2, 3, 4, 5, 6);
                Control status = host.PanelOf<BackendStatusMonitorPanel>(host.CurrentView).Controls.Find("lblDatabaseStatus", true)[0];
                Assert.Equal("Database running", status.Text);

                // The server process is killed, and the host is left without a Database.
                host.Database.Dispose();
                host.Database = null;
                // The page asks the backend panel again at each tick of its database timer.
                TestHost.Tick(host.Page, "timerDatabase");
                // SqlClient gives up on a server that does not answer after its connect timeout (15 s).
                TestHost.WaitFor(() => status.Text == "Database not available", "the backend panel to report the database stopped", 40000);
                // With no database, both global panels drop to zero in every bar and offer
                // clearing disabled. A clear messages request raises one message box, answered and
                // returned by AnswerMessageBoxes.
                WaitForCount(count, 0, 0, 0, 0, 0);
                WaitForClassification(classification, 0, 0, 0, 0, 0, 0);
                Assert.False(StatisticsViewTests.OpenMenu(count).Enabled);
                Assert.False(StatisticsViewTests.OpenMenu(classification).Enabled);
                Assert.Equal(new[] { "The operational messages could not be cleared: the database is not available." },
                    TestHost.AnswerMessageBoxes(() => host.Page.SendRequest("OperationalHistoryMonitorPanel", "", "clearMessages")));
            }
        }

        [Fact]
        public void RefreshConnectionReadsTheSettingsAgainAndThePanelsReload()
        {
            using (TestHost host = new TestHost(show: false))
            {
                GlobalEventsCountClasiffMonitorPanel classification;
                GlobalEventCountMonitorPanel count = ShowOneRow(host, out classification, 1, 0, 0, 0, 0, 0);
                // Lets loading started by the first show finish before the server is replaced.
                host.Settle();

                // The database moves to another port of this machine, with one more row.
                host.Database.Dispose();
                // UseFreePort rewrites the port in settings_database.xml. The new server opens the
                // same database.sqlite, so the Security row stays beside the new syslog row.
                Database.UseFreePort(host.DataFolder);
                host.Database = new Database(host.DataFolder);
                host.Database.LogStats("SRV-FILE02", "syslog", 8, 0, 0, 0, 8, 0, 0);
                // The backend panel also tries to start the stopped service, which the licence refuses.
                Assert.Equal(new[] { "The licence is not valid or has expired, so the monitoring service cannot be started." },
                    TestHost.AnswerMessageBoxes(() => host.Page.OnRequest("idConfigDatabase", "refreshConnection")));
                // After the refresh, the panels read from the new port. Syslog's 8 joins
                // Security's 40 in the count, and the classification gains 8 low events beside the
                // 1 critical.
                WaitForCount(count, 40, 0, 8, 0, 0);
                WaitForClassification(classification, 1, 0, 0, 8, 0, 0);
                // The backend panel reports the database running again on its new port.
                Assert.Equal("Database running", host.PanelOf<BackendStatusMonitorPanel>(host.CurrentView).Controls.Find("lblDatabaseStatus", true)[0].Text);
            }
        }
    }
}
