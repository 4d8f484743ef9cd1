/*
 * Tests the Statistics view's panels against a statistics store that every test seeds with
 * WriteStore. The expected chart values are sums of those records, sometimes with live stats or
 * records added by a test's own callback. OpenStatistics starts the host, opens the view, reports
 * the database up and settles. The other helpers read chart series and private fields by
 * reflection, choose a computer as a user would, open a panel's context menu, and wrap the page in
 * AnswerRecorder to watch the computers list during answers. Most checks poll with WaitFor,
 * because the panels refresh in the background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EventsManagerStatus.Dialogs;
using EventsManagerStatus.MonitorPanels;
using EventsManagerStatus.Views;
using monitorop;
using monitorop.MonitorData;
using Xunit;

namespace EventsManagerStatus.Tests
{
    /// <summary>
    /// The Statistics view's panels as the view creates them, on a statistics store that each test
    /// writes the way the monitoring service does (XMLStatisticsWriter.AddMachineStats).
    /// </summary>
    public class StatisticsViewTests
    {
        /// <summary>
        /// The severity counts are set only when exactly six are given, in the order critical,
        /// high, medium, low, unclassified, noise. With any other number they keep their defaults;
        /// for example, Stats("X", "Security", 40, t) sets only the scanned count.
        /// </summary>
        internal static MachineStats Stats(string machine, string log, int scanned, DateTime time, params int[] severities)
        {
            MachineStats stats = new MachineStats { Machine = machine, LogName = log, ScannedMessages = scanned, TimeStamp = time };
            if (severities.Length == 6)
            {
                stats.CriticalSecMessages = severities[0];
                stats.HighSecMessages = severities[1];
                stats.MediumSecMessages = severities[2];
                stats.LowSecMessages = severities[3];
                stats.UnclassifiedMessages = severities[4];
                stats.NoiseMessages = severities[5];
            }
            return stats;
        }

        /// <summary>A store with two computers' Windows logs, a custom log, syslog and a SQL Server.</summary>
        private static void WriteStore(string dataFolder)
        {
            // Windows logs scan 40+6+10+2 = 58, syslog 8 and SQL 9. Summed by severity the records
            // give 4, 6, 9, 20, 31 and 5 (for example low is 9+0+3+0+8+0 = 20). The timestamps
            // step forward a minute each, so SRV-FILE02's latest activity is its syslog record.
            XMLStatisticsWriter store = new XMLStatisticsWriter(true);
            DateTime now = DateTime.Now;
            store.AddMachineStats(Stats("SRV-DC01", "Security", 40, now.AddMinutes(-5), 3, 5, 7, 9, 11, 5));
            store.AddMachineStats(Stats("SRV-DC01", "DNS Server", 6, now.AddMinutes(-4), 0, 1, 0, 0, 5, 0));
            store.AddMachineStats(Stats("SRV-FILE02", "System", 10, now.AddMinutes(-3), 1, 0, 2, 3, 4, 0));
            store.AddMachineStats(Stats("SRV-FILE02", "Windows PowerShell", 2, now.AddMinutes(-2), 0, 0, 0, 0, 2, 0));
            store.AddMachineStats(Stats("SRV-FILE02", "syslog", 8, now.AddMinutes(-1), 0, 0, 0, 8, 0, 0));
            store.AddMachineStats(Stats("SQL-PROD01", "sql", 9, now, 0, 0, 0, 0, 9, 0));
        }

        /// <summary>
        /// Starts the page on the store, reports the database up as the backend panel does (the page
        /// then refreshes its panels) and opens the Statistics view.
        /// </summary>
        private static TestHost OpenStatistics(Action<string> prepare = null)
        {
            // The prepare callback runs after WriteStore, so it can add records or rewrite files
            // on top of the standard store.
            TestHost host = new TestHost(data =>
            {
                WriteStore(data);
                if (prepare != null)
                {
                    prepare(data);
                }
            });
            host.ClickViewButton("Statistics");
            // The view is opened before the database is reported up, so the refresh that this
            // report starts covers the Statistics panels; Settle then lets that work run.
            host.Page.SendRequest("test", "", "dbConnectionStateChanged", true);
            host.Settle();
            return host;
        }

        /// <summary>The Y values of a chart series once the panel has created its chart.</summary>
        internal static double[] Bars(MonitorPanel panel, string chartField)
        {
            // This returns null until the panel has created its chart. The wrapper's Chart
            // property is read by reflection, and only the first series is returned.
            object chart = TestHost.Field(panel, chartField);
            if (chart == null)
            {
                return null;
            }
            Dundas.Charting.WinControl.Chart dundas = (Dundas.Charting.WinControl.Chart)chart.GetType().GetProperty("Chart").GetValue(chart);
            return dundas.Series[0].Points.Select(p => p.YValues[0]).ToArray();
        }

        internal static void WaitForBars(MonitorPanel panel, string chartField, double[] expected, string what)
        {
            TestHost.WaitFor(() => { double[] bars = Bars(panel, chartField); return bars != null && bars.SequenceEqual(expected); },
                what + " to show " + string.Join(", ", expected));
        }

        /// <summary>Chooses a computer in the view's computers list as a user does.</summary>
        private static void ChooseComputer(ComboBox combo, string name)
        {
            TestHost.WaitFor(() => combo.Items.Count > 1, "the computers list");
            // FindStringExact gives -1 for a missing name, which leaves nothing selected. Setting
            // SelectedIndex in code does not raise SelectionChangeCommitted, so the protected
            // raiser is invoked by reflection to start the panels' change as a user's choice
            // would.
            combo.SelectedIndex = combo.FindStringExact(name);
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
        }

        /// <summary>Opens a panel's context menu over its chart area, as a right click does.</summary>
        internal static ToolStripMenuItem OpenMenu(MonitorPanel panel)
        {
            ContextMenuStrip menu = (ContextMenuStrip)TestHost.Field(panel, "contextMenuStrip");
            // The menu is shown over the panel's inner panel at (20, 20). Pump lets its opening
            // handlers set the first item's text and enabled state, and the item is returned after
            // the menu closes with that state kept.
            menu.Show((Control)TestHost.Field(panel, "panel"), new System.Drawing.Point(20, 20));
            TestHost.Pump(100);
            ToolStripMenuItem item = (ToolStripMenuItem)menu.Items[0];
            menu.Close();
            return item;
        }

        /// <summary>The sums of today's six series (Windows, text, syslog, SNMP, SQL, Oracle).</summary>
        private static double[] TodaySums(TodayEventsCountMonitorPanel panel)
        {
            Charts.TodayEventsCountChart chart = (Charts.TodayEventsCountChart)TestHost.Field(panel, "todayEventsCountChart");
            if (chart == null)
            {
                return null;
            }
            // Each series is summed over all of its points, giving one total per source kind; the
            // result is null until the chart exists.
            return chart.Chart.Series.Select(series => series.Points.Sum(p => p.YValues[0])).ToArray();
        }

        /// <summary>Hands each request on to the page, noting whether the computers list was enabled
        /// right after each computerChangedFinished.</summary>
        private class AnswerRecorder : IMonitorPanelsCreator
        {
            private readonly IMonitorPanelsCreator page;
            private readonly ComboBox combo;
            public readonly List<bool> EnabledAfterAnswers = new List<bool>();

            public AnswerRecorder(IMonitorPanelsCreator page, ComboBox combo)
            {
                this.page = page;
                this.combo = combo;
            }

            /// <summary>
            /// The answer comes from the wrapped page first, and combo.Enabled is read only after
            /// it, so each entry is the list's state right after one panel's
            /// computerChangedFinished was handled.
            /// </summary>
            public object SendRequest(string senderId, string recipientId, string method, params object[] list)
            {
                object result = page.SendRequest(senderId, recipientId, method, list);
                if (method == "computerChangedFinished")
                {
                    EnabledAfterAnswers.Add(combo.Enabled);
                }
                return result;
            }
        }

        [Fact]
        public void CountsByClassificationLogTypeAndEventLogSumAllComputersPlusLiveStats()
        {
            using (TestHost host = OpenStatistics())
            {
                StatusView view = host.CurrentView;
                EventsCountByClassificationMonitorPanel classification = host.PanelOf<EventsCountByClassificationMonitorPanel>(view);
                EventsCountByLogType logType = host.PanelOf<EventsCountByLogType>(view);
                WinEvtCountByEvtLog eventLog = host.PanelOf<WinEvtCountByEvtLog>(view);

                // Critical, high, medium, low, unclassified, noise.
                WaitForBars(classification, "eventsTypeByClassificationChart", new double[] { 4, 6, 9, 20, 31, 5 }, "classification");
                // Oracle, SQL, SNMP, syslog, text, Windows (the custom log counts as Windows here).
                WaitForBars(logType, "eventsCountByLogTypeChart", new double[] { 0, 9, 0, 8, 0, 58 }, "log types");
                // Security, Application, System, Directory, DNS, File Replication, Others.
                WaitForBars(eventLog, "winEvtCountByEvtLogChart", new double[] { 40, 0, 10, 0, 6, 0, 2 }, "event logs");

                // The live stats add 3 Application messages (1 critical, 2 unclassified) and 4
                // oracle messages (all low). Classification becomes 5, 6, 9, 24, 33, 5; log types
                // become oracle 4 and Windows 58+3 = 61; the Application bar becomes 3.
                List<MachineStats> live = new List<MachineStats> {
                    Stats("WKS-ACCT17", "Application", 3, DateTime.Now, 1, 0, 0, 0, 2, 0),
                    Stats("ORA-FIN01", "oracle", 4, DateTime.Now, 0, 0, 0, 4, 0, 0) };
                foreach (string panel in new[] { "EventsCountByClassificationMonitorPanel", "EventsCountByLogType", "WinEvtCountByEvtLog" })
                {
                    // The live stats are sent to each panel by name, with the page's own name as
                    // the sender.
                    host.Page.SendRequest(host.Page.Name, panel, "machineStatsReceived", live);
                }
                WaitForBars(classification, "eventsTypeByClassificationChart", new double[] { 5, 6, 9, 24, 33, 5 }, "classification");
                WaitForBars(logType, "eventsCountByLogTypeChart", new double[] { 4, 9, 0, 8, 0, 61 }, "log types");
                WaitForBars(eventLog, "winEvtCountByEvtLogChart", new double[] { 40, 3, 10, 0, 6, 0, 2 }, "event logs");
            }
        }

        [Fact]
        public void EventLogCountsTakeLiveStatsAfterTheLogNamesFailedToLoadOnce()
        {
            using (TestHost host = OpenStatistics())
            {
                WinEvtCountByEvtLog eventLog = host.PanelOf<WinEvtCountByEvtLog>(host.CurrentView);
                WaitForBars(eventLog, "winEvtCountByEvtLogChart", new double[] { 40, 0, 10, 0, 6, 0, 2 }, "event logs");
                string settings = Path.Combine(host.DataFolder, "settings.xml");
                // With settings.xml moved away the panel's log-name load fails once. The file is
                // restored before the live stats arrive, and the Application bar must still take
                // their 3 messages.
                File.Move(settings, settings + ".away");
                TestHost.Call(eventLog, "GetLogNames");
                File.Move(settings + ".away", settings);

                host.Page.SendRequest(host.Page.Name, "WinEvtCountByEvtLog", "machineStatsReceived",
                    new List<MachineStats> { Stats("WKS-ACCT17", "Application", 3, DateTime.Now) });
                WaitForBars(eventLog, "winEvtCountByEvtLogChart", new double[] { 40, 3, 10, 0, 6, 0, 2 }, "event logs");
            }
        }

        [Fact]
        public void ChoosingAComputerShowsItsCountsOnceEveryPanelHasAnswered()
        {
            using (TestHost host = OpenStatistics())
            {
                StatisticsStatusView view = (StatisticsStatusView)host.CurrentView;
                EventsCountByClassificationMonitorPanel classification = host.PanelOf<EventsCountByClassificationMonitorPanel>(view);
                WaitForBars(classification, "eventsTypeByClassificationChart", new double[] { 4, 6, 9, 20, 31, 5 }, "classification");
                // Every panel's creator is replaced by the recorder, so the panels'
                // computerChangedFinished requests pass through it.
                AnswerRecorder recorder = new AnswerRecorder(host.Page, view.ComputersCombo);
                foreach (MonitorPanel panel in view.PanelsList)
                {
                    panel.PanelsCreator = recorder;
                }

                ChooseComputer(view.ComputersCombo, "SRV-FILE02");
                // The list is disabled at once when a computer is chosen and comes back only after
                // the panels have answered.
                Assert.False(view.ComputersCombo.Enabled);
                TestHost.WaitFor(() => view.ComputersCombo.Enabled, "the computers list to come back");
                // Four panels answer (the activity overview lists every source and does not); the
                // list comes back with the last answer only.
                Assert.Equal(new[] { false, false, false, true }, recorder.EnabledAfterAnswers);

                // Only SRV-FILE02's records count now. Classification is 1, 0, 2, 3+8 = 11, 4+2 =
                // 6, 0; log types give syslog 8 and Windows 10+2 = 12; System 10 and Windows
                // PowerShell 2 fall under the System and Others bars.
                WaitForBars(classification, "eventsTypeByClassificationChart", new double[] { 1, 0, 2, 11, 6, 0 }, "classification");
                WaitForBars(host.PanelOf<EventsCountByLogType>(view), "eventsCountByLogTypeChart", new double[] { 0, 0, 0, 8, 0, 12 }, "log types");
                WaitForBars(host.PanelOf<WinEvtCountByEvtLog>(view), "winEvtCountByEvtLogChart", new double[] { 0, 0, 10, 0, 0, 0, 2 }, "event logs");
                Assert.Equal("Clear statistics of SRV-FILE02", OpenMenu(classification).Text);
            }
        }

        [Fact]
        public void ClearStatisticsFromAPanelResetsTheChosenComputerAndThePanelsShowZero()
        {
            using (TestHost host = OpenStatistics())
            {
                StatisticsStatusView view = (StatisticsStatusView)host.CurrentView;
                WinEvtCountByEvtLog eventLog = host.PanelOf<WinEvtCountByEvtLog>(view);
                TodayEventsCountMonitorPanel today = host.PanelOf<TodayEventsCountMonitorPanel>(view);
                WaitForBars(eventLog, "winEvtCountByEvtLogChart", new double[] { 40, 0, 10, 0, 6, 0, 2 }, "event logs");
                ChooseComputer(view.ComputersCombo, "SRV-FILE02");
                TestHost.WaitFor(() => view.ComputersCombo.Enabled, "the computers list to come back");
                WaitForBars(eventLog, "winEvtCountByEvtLogChart", new double[] { 0, 0, 10, 0, 0, 0, 2 }, "event logs");

                // The clear item acts on the chosen computer, so only SRV-FILE02's records leave
                // the store, and the audit names that computer.
                ToolStripMenuItem clear = OpenMenu(eventLog);
                Assert.True(clear.Enabled);
                clear.PerformClick();

                string audit = Path.Combine(host.DataFolder, "audit.log");
                TestHost.WaitFor(() => File.Exists(audit), "the audit line");
                Assert.Contains("Statistics cleared for computer SRV-FILE02.", File.ReadAllText(audit));
                Assert.Equal(new[] { "SQL-PROD01", "SRV-DC01" }, new XMLStatisticsWriter(false).DeseralizeLogStats().Select(s => s.Machine).Distinct().OrderBy(m => m));
                // An array of all zeros of each chart's length means every bar dropped to zero for
                // the chosen computer.
                WaitForBars(eventLog, "winEvtCountByEvtLogChart", new double[7], "event logs");
                WaitForBars(host.PanelOf<EventsCountByClassificationMonitorPanel>(view), "eventsTypeByClassificationChart", new double[6], "classification");
                WaitForBars(host.PanelOf<EventsCountByLogType>(view), "eventsCountByLogTypeChart", new double[6], "log types");
                TestHost.WaitFor(() => TodaySums(today).All(sum => sum == 0), "today's events to be empty");
                // Nothing left to clear for this computer.
                Assert.False(OpenMenu(eventLog).Enabled);
                Assert.False(OpenMenu(today).Enabled);
            }
        }

        [Fact]
        public void ClearStatisticsStaysDisabledWithoutTheRight()
        {
            using (TestHost host = OpenStatistics(data =>
            {
                string settings = Path.Combine(data, "settings.xml");
                // The value of the Monitor.ClearStatistics right in settings is rewritten before
                // the page starts. With that value every panel's clear item stays disabled, even
                // though the charts and today's events show counts to clear.
                File.WriteAllText(settings, File.ReadAllText(settings).Replace(
                    "<Right Name=\"Monitor.ClearStatistics\" Value=\"15\" />", "<Right Name=\"Monitor.ClearStatistics\" Value=\"3\" />"));
            }))
            {
                StatusView view = host.CurrentView;
                EventsCountByClassificationMonitorPanel classification = host.PanelOf<EventsCountByClassificationMonitorPanel>(view);
                TodayEventsCountMonitorPanel today = host.PanelOf<TodayEventsCountMonitorPanel>(view);
                WaitForBars(classification, "eventsTypeByClassificationChart", new double[] { 4, 6, 9, 20, 31, 5 }, "classification");
                TestHost.WaitFor(() => TodaySums(today) != null && TodaySums(today)[0] > 0, "today's events");
                Assert.False(OpenMenu(classification).Enabled);
                Assert.False(OpenMenu(host.PanelOf<EventsCountByLogType>(view)).Enabled);
                Assert.False(OpenMenu(host.PanelOf<WinEvtCountByEvtLog>(view)).Enabled);
                Assert.False(OpenMenu(today).Enabled);
            }
        }

        [Fact]
        public void TodaysEventsFillFifteenMinuteSlotsFromTheRealTimeStoreAndStartEmptyOnANewDay()
        {
            // Ten seconds ago keeps the record inside today while the test runs. The extra record
            // dated a day earlier must stay out of today's chart.
            DateTime time = DateTime.Now.AddSeconds(-10);
            using (TestHost host = OpenStatistics(data =>
            {
                XMLStatisticsWriter store = new XMLStatisticsWriter(true);
                store.AddMachineStats(Stats("SRV-DC01", "Security", 100, time.AddDays(-1)));
                store.AddMachineStats(Stats("WKS-ACCT17", "Application", 12, time));
            }))
            {
                TodayEventsCountMonitorPanel today = host.PanelOf<TodayEventsCountMonitorPanel>(host.CurrentView);
                // Windows 58 + 12 of today (yesterday's 100 stays out), syslog 8, SQL 9.
                TestHost.WaitFor(() => { double[] sums = TodaySums(today); return sums != null && sums.SequenceEqual(new double[] { 70, 0, 8, 0, 9, 0 }); },
                    "today's events from the store");
                Charts.TodayEventsCountChart chart = (Charts.TodayEventsCountChart)TestHost.Field(today, "todayEventsCountChart");
                // Points are 15-minute slots counted from midnight: point 1 sits at 00:15,
                // compared as an OLE date to six digits. At 10:07, for example, 607/15 = 40.47
                // rounds up to slot 41. That slot holds at least the 12 messages, since other
                // records can fall into it too.
                int slot = (int)Math.Ceiling(time.TimeOfDay.TotalMinutes / 15);
                Assert.Equal(DateTime.Today.AddMinutes(15).ToOADate(), chart.Chart.Series[0].Points[1].XValue, 6);
                Assert.True(chart.Chart.Series[0].Points[slot].YValues[0] >= 12);

                host.Page.SendRequest(host.Page.Name, "TodayEventsCountMonitorPanel", "machineStatsReceived",
                    new List<MachineStats> { Stats("SRV-FILE02", "syslog", 5, DateTime.Now) });
                // Syslog was 8 from the store, and 5 live messages make 13.
                TestHost.WaitFor(() => TodaySums(today)[2] == 13, "the live syslog messages");

                // The chart's next tick after midnight starts the new day empty.
                today.GetType().GetField("chartMinValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(today, DateTime.Today.AddDays(-1));
                TestHost.WaitFor(() => TodaySums(today).All(sum => sum == 0), "a new day to start empty");
            }
        }

        [Fact]
        public void TodaysEventsKeepTheLoadedCountsWhenLiveStatsComeBeforeTheChart()
        {
            // The panel is built outside any view and given the page as its creator. The inner
            // using disposes the panel before the host.
            using (TestHost host = new TestHost(WriteStore))
            using (TodayEventsCountMonitorPanel today = new TodayEventsCountMonitorPanel { PanelsCreator = host.Page })
            {
                // What the refresh worker runs; the chart is created only on the next timer tick.
                TestHost.Call(today, "RefreshData");
                // The live stats arrive while no chart exists yet. The point lists must keep the
                // 58 Windows messages loaded from the store and add the 5 live syslog messages to
                // the stored 8.
                today.OnRequest(host.Page.Name, "machineStatsReceived", new List<MachineStats> { Stats("SRV-FILE02", "syslog", 5, DateTime.Now) });
                Assert.Null(TestHost.Field(today, "todayEventsCountChart"));
                Assert.Equal(58, ((List<int>)TestHost.Field(today, "winPoints")).Sum());
                Assert.Equal(13, ((List<int>)TestHost.Field(today, "syslogPoints")).Sum());
            }
        }

        [Fact]
        public void ActivityOverviewListsEachSourceWithItsCountsAndSendsTheTotal()
        {
            using (TestHost host = OpenStatistics())
            {
                ScanningDetailedStatusMonitorPanel overview = host.PanelOf<ScanningDetailedStatusMonitorPanel>(host.CurrentView);
                DataGridView grid = (DataGridView)TestHost.Field(overview, "dataGridView");
                // Each row is read from cell 1 to cell 7 as strings: the computer name, then the
                // per-source counts, where N/A stands for a source kind that does not apply to
                // that computer.
                Func<string[][]> rows = () => Enumerable.Range(0, grid.RowCount).Select(
                    i => Enumerable.Range(1, 7).Select(j => Convert.ToString(grid.Rows[i].Cells[j].Value)).ToArray()).ToArray();
                // The global event count panel of the General view sends its own total too, so the
                // overview's total is checked as it answers live stats.
                TestHost.WaitFor(() => grid.Visible && grid.RowCount == 5, "the overview");
                Assert.Equal(new[] {
                    new[] { "SRV-DC01", "46", "0", "0", "0", "0", "N/A" },
                    new[] { "SRV-FILE02", "12", "0", "8", "0", "0", "N/A" },
                    new[] { "WKS-ACCT17", "0", "0", "0", "0", "0", "0" },
                    new[] { "SQL-PROD01", "N/A", "N/A", "N/A", "N/A", "9", "N/A" },
                    new[] { "ORA-FIN01", "N/A", "N/A", "N/A", "N/A", "0", "0" } }, rows());
                // Cell 8 holds the last activity: "Not scanned" for a computer with no records,
                // otherwise the latest record time in the long date format.
                Assert.Equal("Not scanned", grid.Rows[2].Cells[8].Value);
                DateTime lastActivity = new XMLStatisticsWriter(false).DeseralizeLogStats().Where(s => s.Machine == "SRV-FILE02").Max(s => s.TimeStamp);
                Assert.Equal(lastActivity.ToString(selmcrmi.FormatUtils.DateFormatLong), grid.Rows[1].Cells[8].Value);

                // The live stats fill the workstation's Windows column with 3 and the oracle
                // server's last column with 4.
                host.Page.SendRequest(host.Page.Name, "ScanningDetailedStatusMonitorPanel", "machineStatsReceived",
                    new List<MachineStats> { Stats("WKS-ACCT17", "Application", 3, DateTime.Now), Stats("ORA-FIN01", "oracle", 4, DateTime.Now) });
                Assert.Equal(new[] { "WKS-ACCT17", "3", "0", "0", "0", "0", "N/A" }, rows()[2]);
                Assert.Equal("4", rows()[4][6]);
                // The shared total counts all stored and live messages: 40+6+10+2+8+9 from the
                // store plus 3+4 live = 82.
                Assert.Equal(82, host.Window.Framework.GetSharedObject("WinEventCount"));
            }
        }

        [Fact]
        public void ActivityOverviewPropertiesAndExport()
        {
            using (TestHost host = OpenStatistics())
            {
                ScanningDetailedStatusMonitorPanel overview = host.PanelOf<ScanningDetailedStatusMonitorPanel>(host.CurrentView);
                DataGridView grid = (DataGridView)TestHost.Field(overview, "dataGridView");
                TestHost.WaitFor(() => grid.Visible && grid.RowCount == 5, "the overview");
                // With the second row selected, Properties forwards a computerProperties request
                // for SRV-FILE02.
                grid.Rows[1].Selected = true;
                ((ToolStripMenuItem)TestHost.Field(overview, "propertiesToolStripMenuItem")).PerformClick();
                Assert.Equal("EventsManagerStatusView -> idComputers.select(True, \"computerProperties\", \"SRV-FILE02\")", host.Requests.Last());

                string file = Path.Combine(host.DataFolder, "overview.csv");
                string title = null;
                // The export button opens a modal dialog, so PerformClick does not return until
                // the dialog closes. The timer polls the open forms every 100 ms, fills in the
                // file name and clicks the dialog's own export button.
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    DialogExportActivityOverviewData dialog = TestHost.OpenForms().OfType<DialogExportActivityOverviewData>().FirstOrDefault(f => f.Visible);
                    if (dialog != null)
                    {
                        timer.Stop();
                        title = dialog.Text;
                        dialog.FileName = file;
                        ((Button)dialog.Controls["btnExport"]).PerformClick();
                    }
                };
                timer.Start();
                ((Button)TestHost.Field(overview, "btnExport")).PerformClick();
                timer.Dispose();

                Assert.Equal("Export Activity Overview Data", title);
                string[] lines = File.ReadAllLines(file);
                string last = new XMLStatisticsWriter(false).DeseralizeLogStats().Where(s => s.Machine == "SRV-FILE02").Max(s => s.TimeStamp).ToString("yyyy-MM-dd HH:mm:ss");
                // The file has one line more than the grid's five rows. N/A cells are written as
                // 0, and the last activity uses the yyyy-MM-dd HH:mm:ss format. The SQL line is
                // checked only up to its time field.
                Assert.Equal(6, lines.Length);
                Assert.Equal("\"SRV-FILE02\",12,0,8,0,0,0,\"" + last + "\"", lines[2]);
                Assert.Equal("\"WKS-ACCT17\",0,0,0,0,0,0,\"Not scanned\"", lines[3]);
                Assert.StartsWith("\"SQL-PROD01\",0,0,0,0,9,0,", lines[4]);
            }
        }
    }
}
