/*
 * Drives the critical events chart of the General view end to end. Each test seeds the cache
 * through Sample and brings the database up. Start then forces one cache tick. The test changes
 * filter controls and waits, through WaitForTotals, until the chart's per-argument sums match.
 * Totals reads each count from the DataRowView a point carries in its Tag, so the checks follow
 * the data bound to the chart rather than its drawing. Other tests cover the filter lists, the
 * view-events request, hover and zoom, saving filters on close and restoring them on the next
 * show, and page requests reaching the tab through its panel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraCharts;
using EventsManagerStatus.MonitorPanels;
using PresentationControls;
using Xunit;

namespace EventsManagerStatus.Tests
{
    /// <summary>The critical events chart (ChecksMonitorTab) in its panel of the General view.</summary>
    public class CriticalEventsTests
    {
        /// <summary>
        /// Read once for the class, so every sample row and the day picked in the calendar step are
        /// offsets from one instant.
        /// </summary>
        private static readonly DateTime now = DateTime.Now;

        /// <summary>
        /// One row of cache_critical_events. CacheRows.Add fills event_date from event_time, so an
        /// event at 09:41 gets event_date 12:00 of that same day.
        /// </summary>
        private static void Critical(string data, string rule, string computer, string group, int level, string source, DateTime time)
        {
            CacheRows.Add(data, "cache_critical_events", new { rule_name = rule, computer_name = computer, computer_group = group, pc_alert_level = level, table_source = source, event_time = time });
        }

        /// <summary>
        /// Five rows chosen so that each filter removes something: two windows lockouts minutes
        /// old, a level-3 audit clear three hours old, a windows crash three days old and a syslog
        /// failure. With the default filters the chart shows only Account lockout 2 and Audit log
        /// cleared 1, so the old row and the syslog row lie outside the defaults.
        /// </summary>
        private static void Sample(string data)
        {
            Critical(data, "Account lockout", "SRV-DC01", "Servers", 4, "windows", now.AddMinutes(-10));
            Critical(data, "Account lockout", "SRV-DC01", "Servers", 4, "windows", now.AddMinutes(-11));
            Critical(data, "Audit log cleared", "WKS-ACCT17", "Workstations", 3, "windows", now.AddHours(-3));
            Critical(data, "Service crash", "SRV-FILE02", "Servers", 4, "windows", now.AddDays(-3));
            Critical(data, "Daemon failed", "SRV-FILE02", "Servers", 4, "syslog", now.AddMinutes(-5));
        }

        /// <summary>
        /// Ticks timerCache by hand so the tab loads the cache now instead of after its interval.
        /// The tab and the chart are each the first of their type found.
        /// </summary>
        private static ChecksMonitorTab Start(TestHost host, out ChartControl chart)
        {
            host.DatabaseUp();
            ChecksMonitorTab tab = TestHost.FindAll<ChecksMonitorTab>(host.CurrentView)[0];
            TestHost.Tick(tab, "timerCache");
            chart = TestHost.FindAll<ChartControl>(tab)[0];
            return tab;
        }

        /// <summary>The events of each argument of the chart, summed over its points.</summary>
        private static Dictionary<string, int> Totals(ChartControl chart)
        {
            Dictionary<string, int> totals = new Dictionary<string, int>();
            foreach (Series series in chart.Series)
            {
                foreach (SeriesPoint point in series.Points)
                {
                    string argument = point.Argument.ToString();
                    totals[argument] = (totals.ContainsKey(argument) ? totals[argument] : 0) + Convert.ToInt32(((DataRowView)point.Tag)["totals"]);
                }
            }
            return totals;
        }

        private static void WaitForTotals(ChartControl chart, Dictionary<string, int> expected)
        {
            // Orders both sides by key, so the order of the points doesn't matter. The match is
            // exact: an extra or missing argument keeps it waiting until WaitFor gives up, with
            // the expected list in its message.
            TestHost.WaitFor(() => Totals(chart).OrderBy(t => t.Key).SequenceEqual(expected.OrderBy(t => t.Key)),
                "critical events " + string.Join(", ", expected.Select(t => t.Key + "=" + t.Value)));
        }

        [Fact]
        public void ChartPlotsCriticalEventsByCheckComputerAndGroup()
        {
            using (TestHost host = new TestHost(Sample))
            {
                ChartControl chart;
                ChecksMonitorTab tab = Start(host, out chart);
                WaitForTotals(chart, new Dictionary<string, int> { { "Account lockout", 2 }, { "Audit log cleared", 1 } });
                CriticalEventsMonitorPanel panel = host.PanelOf<CriticalEventsMonitorPanel>(host.CurrentView);
                // The panel's title is checked against the text shown for the tab inside it.
                TestHost.WaitFor(() => panel.Title == "CRITICAL EVENTS", "the tab's title on its panel");
                ComboBox view = TestHost.Find<ComboBox>(tab, "cbViewMode");
                // View index 1 groups by computer. Index 2 groups by computer group, whose names
                // the chart shows in upper case although the cache holds Servers and Workstations.
                view.SelectedIndex = 1;
                WaitForTotals(chart, new Dictionary<string, int> { { "SRV-DC01", 2 }, { "WKS-ACCT17", 1 } });
                view.SelectedIndex = 2;
                WaitForTotals(chart, new Dictionary<string, int> { { "SERVERS", 2 }, { "WORKSTATIONS", 1 } });
            }
        }

        [Fact]
        public void PeriodLogTypeAndAlertLevelNarrowTheChart()
        {
            using (TestHost host = new TestHost(Sample))
            {
                ChartControl chart;
                ChecksMonitorTab tab = Start(host, out chart);
                WaitForTotals(chart, new Dictionary<string, int> { { "Account lockout", 2 }, { "Audit log cleared", 1 } });
                ComboBox period = TestHost.Find<ComboBox>(tab, "cbDate");
                // Period index 0 keeps only the lockouts ten and eleven minutes old and drops the
                // row three hours old. Index 2, saved as Last 7 days, brings back the crash from
                // three days ago.
                period.SelectedIndex = 0;
                WaitForTotals(chart, new Dictionary<string, int> { { "Account lockout", 2 } });
                period.SelectedIndex = 2;
                WaitForTotals(chart, new Dictionary<string, int> { { "Account lockout", 2 }, { "Audit log cleared", 1 }, { "Service crash", 1 } });
                period.SelectedIndex = 3;
                DateTime day = now.AddDays(-3).Date;
                // Index 3 filters on one picked day. Raising OnDateSelected as the calendar would,
                // with the crash's date, leaves only that row.
                TestHost.Call(TestHost.Find<MonthCalendar>(tab, "dtPicker"), "OnDateSelected", new DateRangeEventArgs(day, day));
                WaitForTotals(chart, new Dictionary<string, int> { { "Service crash", 1 } });

                period.SelectedIndex = 2;
                // Back on Last 7 days, alert level index 2 keeps only the level-3 audit clear and
                // drops every level-4 row.
                TestHost.Find<ComboBox>(tab, "cbPcAlertLevel").SelectedIndex = 2;
                WaitForTotals(chart, new Dictionary<string, int> { { "Audit log cleared", 1 } });
                TestHost.Find<ComboBox>(tab, "cbPcAlertLevel").SelectedIndex = 0;
                // Log type index 2 is Syslog, the value saved for it in the settings test. It
                // swaps all the windows rows for Daemon failed.
                TestHost.Find<ComboBox>(tab, "cbLogType").SelectedIndex = 2;
                WaitForTotals(chart, new Dictionary<string, int> { { "Daemon failed", 1 } });
            }
        }

        [Fact]
        public void FilterListsOfferTheCacheValuesAndViewEventsAsksForTheLogType()
        {
            using (TestHost host = new TestHost(Sample))
            {
                ChartControl chart;
                ChecksMonitorTab tab = Start(host, out chart);
                CheckBoxComboBox checks = TestHost.Find<CheckBoxComboBox>(tab, "cbChecks");
                CheckBoxComboBox computers = TestHost.Find<CheckBoxComboBox>(tab, "cbComputer");
                CheckBoxComboBox groups = TestHost.Find<CheckBoxComboBox>(tab, "cbComputerGroup");
                // Each list holds an All entry plus each distinct cache value, whatever the period
                // or log type. That gives four checks, including the syslog and three-day-old
                // rows, and three computers.
                TestHost.WaitFor(() => checks.Items.Count == 5 && computers.Items.Count == 4 && groups.Items.Count == 3, "the filter lists");
                // After the All entry the names come in alphabetical order.
                Assert.Equal(new[] { "All checks", "Account lockout", "Audit log cleared", "Daemon failed", "Service crash" }, checks.CheckBoxItems.Select(i => i.Text));
                Assert.Equal(new[] { "All computer groups", "Servers", "Workstations" }, groups.CheckBoxItems.Select(i => i.Text));

                TestHost.Find<ComboBox>(tab, "cbLogType").SelectedIndex = 2;
                // Waits until panelHeader is enabled again, which marks the end of the reload
                // started by the log type change, before clicking.
                TestHost.WaitFor(() => TestHost.Find<Panel>(tab, "panelHeader").Enabled, "the filters");
                TestHost.Find<Button>(tab, "btnViewEvents").PerformClick();
                // With Syslog chosen, the request the tab sends names the syslog critical events.
                Assert.Contains("EventsManagerStatusView -> idBrowser.select(True, \"showSyslogCriticalEvents\")", host.Requests);
            }
        }

        [Fact]
        public void HoverShowsTheCountAndDoubleClickOpensTheChecksZoomWindow()
        {
            using (TestHost host = new TestHost(Sample))
            {
                ChartControl chart;
                Start(host, out chart);
                WaitForTotals(chart, new Dictionary<string, int> { { "Account lockout", 2 }, { "Audit log cleared", 1 } });
                // Gives the chart time to lay out its bars, since the hint comes from the point
                // under the pointer. Either bar's hint, count then argument, is accepted.
                TestHost.Pump(300);
                string hint = TestHost.Hover(chart);
                Assert.True(hint == "2, Account lockout" || hint == "1, Audit log cleared", hint);

                // Raises OnDoubleClick directly with a two-click left-button event at 10,10. The
                // zoom window that opens is then found among the open forms.
                TestHost.Call(chart, "OnDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
                PopupChartWindow zoom = null;
                TestHost.WaitFor(() => (zoom = TestHost.OpenForms().OfType<PopupChartWindow>().FirstOrDefault()) != null && zoom.Visible, "the zoom window");
                Assert.StartsWith("Critical events", zoom.Title);
                // The zoom window hides its own chart type choice but plots the same totals, at a
                // width of at least 1000.
                Assert.False(TestHost.Find<ComboBox>(zoom, "cbChartViewType").Visible);
                ChartControl zoomChart = TestHost.FindAll<ChartControl>(zoom)[0];
                WaitForTotals(zoomChart, new Dictionary<string, int> { { "Account lockout", 2 }, { "Audit log cleared", 1 } });
                Assert.True(zoom.Width >= 1000);
            }
        }

        [Fact]
        public void FiltersAndAutoRefreshAreSavedAndRestored()
        {
            using (TestHost host = new TestHost(Sample))
            {
                ChartControl chart;
                ChecksMonitorTab tab = Start(host, out chart);
                WaitForTotals(chart, new Dictionary<string, int> { { "Account lockout", 2 }, { "Audit log cleared", 1 } });
                // Every choice differs from the defaults, so the restore below is visible. After
                // btnRefresh is clicked, the saved autorefresh reads false.
                TestHost.Find<ComboBox>(tab, "cbViewMode").SelectedIndex = 1;
                TestHost.Find<ComboBox>(tab, "cbLogType").SelectedIndex = 2;
                TestHost.Find<ComboBox>(tab, "cbDate").SelectedIndex = 2;
                TestHost.Find<Button>(tab, "btnRefresh").PerformClick();
                // Closing the window writes toolcfg_generalstatus.xml. Pumping lets the close
                // finish before the file is read.
                host.Window.Close();
                TestHost.Pump(200);

                XmlDocument saved = new XmlDocument();
                saved.Load(Path.Combine(host.DataFolder, "toolcfg_generalstatus.xml"));
                Assert.Equal("Computers", saved.SelectSingleNode("/generalstatus/checks/filters/view").InnerText);
                Assert.Equal("Syslog", saved.SelectSingleNode("/generalstatus/checks/filters/logtype").InnerText);
                Assert.Equal("Last 7 days", saved.SelectSingleNode("/generalstatus/checks/filters/period").InnerText);
                Assert.Equal("false", saved.SelectSingleNode("/generalstatus/checks/autorefresh").InnerText);

                // Showing again builds a new view, so the tab is looked up afresh and its combos
                // are read back from the file.
                host.Show();
                host.DatabaseUp();
                tab = TestHost.FindAll<ChecksMonitorTab>(host.CurrentView)[0];
                Assert.Equal("Computers", TestHost.Find<ComboBox>(tab, "cbViewMode").Text);
                Assert.Equal("Syslog", TestHost.Find<ComboBox>(tab, "cbLogType").Text);
                Assert.Equal("Last 7 days", TestHost.Find<ComboBox>(tab, "cbDate").Text);
            }
        }

        [Fact]
        public void PageRequestsReachTheTabThroughItsPanel()
        {
            using (TestHost host = new TestHost(Sample))
            {
                ChartControl chart;
                ChecksMonitorTab tab = Start(host, out chart);
                // The timer is read from the tab by reflection. Requests addressed to idBrowser
                // must stop and start it through the panel that hosts the tab.
                System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)TestHost.Field(tab, "timerCache");
                host.Page.OnRequest("idBrowser", "stopChartsTimer");
                Assert.False(timer.Enabled);
                host.Page.OnRequest("idBrowser", "startChartsTimer");
                Assert.True(timer.Enabled);

                // ckLogarithmic and cbChartViewType belong to the view, not the tab. The tab's
                // private fields show that the choice arrived, index 0 being Line.
                TestHost.Find<CheckBox>(host.CurrentView, "ckLogarithmic").Checked = true;
                TestHost.Find<ComboBox>(host.CurrentView, "cbChartViewType").SelectedIndex = 0;
                Assert.True((bool)TestHost.Field(tab, "logarithmicScale"));
                Assert.Equal(ViewType.Line, (ViewType)TestHost.Field(tab, "viewType"));
            }
        }
    }
}
