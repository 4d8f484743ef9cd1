/*
 * Drives the chart panels of the General view against a dashboard cache that each test fills
 * before the page starts. Every test builds a TestHost whose callback writes rows through the
 * Logon, Service and Connection helpers, or edits a settings file, in the fresh data folder.
 * StartChart then brings the database up and fires timerCache once by hand. Actions go through the
 * real controls, or through TestHost.Call on their protected handlers, and results are read back
 * as per-series totals. Results are awaited with WaitFor and WaitForTotals rather than asserted
 * straight after an action, since a chart may fill after the call that changed it returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraCharts;
using EventsManagerStatus.MonitorPanels;
using PresentationControls;
using Xunit;

namespace EventsManagerStatus.Tests
{
    /// <summary>The Logon, System services and Network charts of the General view, over the dashboard cache.</summary>
    public class CacheChartTests
    {
        /// <summary>
        /// Read once when the class initializes and shared by every test, so each row time and each
        /// expected window is an offset from the same instant; AddMinutes(-20) is twenty minutes
        /// before this value, not before the moment the row is written.
        /// </summary>
        private static readonly DateTime now = DateTime.Now;

        /// <summary>Starts the page on the filled cache, connected, past the startup caching phase.</summary>
        private static T StartChart<T>(TestHost host, out ChartControl chart) where T : MonitorPanel
        {
            host.DatabaseUp();
            T panel = host.PanelOf<T>(host.CurrentView);
            // Fires timerCache by hand so the first load from the cache happens now rather than
            // after the timer's interval.
            TestHost.Tick(panel, "timerCache");
            // Takes the first chart that FindAll returns for the panel; a panel without one makes
            // the index throw.
            chart = TestHost.FindAll<ChartControl>(panel)[0];
            return panel;
        }

        /// <summary>Each series of the chart with the sum of its points.</summary>
        private static Dictionary<string, double> Totals(ChartControl chart)
        {
            Dictionary<string, double> totals = new Dictionary<string, double>();
            foreach (Series series in chart.Series)
            {
                // Only the first value of each point is added, so a series with points 2 and 1
                // totals 3; a second series with the same name overwrites the first in the
                // dictionary.
                totals[series.Name] = series.Points.Cast<SeriesPoint>().Sum(p => p.Values[0]);
            }
            return totals;
        }

        /// <summary>Waits until the chart shows exactly these series totals.</summary>
        private static void WaitForTotals(ChartControl chart, Dictionary<string, double> expected)
        {
            // Both sides are sorted by key before SequenceEqual, so series order does not matter,
            // but the names must match exactly: an extra series, such as a user outside the
            // period, keeps the wait going. The string lists the expected totals for WaitFor's
            // failure message.
            TestHost.WaitFor(() => Totals(chart).OrderBy(t => t.Key).SequenceEqual(expected.OrderBy(t => t.Key)),
                "chart totals " + string.Join(", ", expected.Select(t => t.Key + "=" + t.Value)));
        }

        /// <summary>Checks one item of a check-box combo and closes its drop-down, as a user does.</summary>
        private static void Choose(CheckBoxComboBox combo, string item)
        {
            // The combo's items come from the cache, so the indexer is only used once the item
            // exists.
            TestHost.WaitFor(() => combo.CheckBoxItems[item] != null, "the item " + item);
            // Opening the drop-down and pumping before the check, then closing and pumping again,
            // lets each step's queued messages run before the next one.
            combo.DroppedDown = true;
            TestHost.Pump(100);
            combo.CheckBoxItems[item].Checked = true;
            combo.DropDownControl.Close();
            TestHost.Pump(100);
        }

        /// <summary>Picks a day in the chart's calendar, as a user does.</summary>
        private static void PickDate(MonitorPanel panel, DateTime day)
        {
            // Index 2 of cbDate is the choice that shows the calendar, as
            // LogonChartShowsAPickedDate checks; the day is then selected by calling
            // OnDateSelected with a one-day range instead of clicking the calendar.
            TestHost.Find<ComboBox>(panel, "cbDate").SelectedIndex = 2;
            TestHost.Call(TestHost.Find<MonthCalendar>(panel, "dtPicker"), "OnDateSelected", new DateRangeEventArgs(day, day));
        }

        /// <summary>Runs the action under a day-first regional setting, on the UI thread and the workers.</summary>
        private static void DayFirst(Action action)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Setting DefaultThreadCurrentCulture as well as the current thread's culture makes
            // threads that have not set their own culture use en-GB too, where the short date
            // reads day/month/year.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                // The previous thread culture is put back, but the default for other threads is
                // cleared to null rather than restored, so they fall back to the system culture.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        private static void Logon(string data, string user, int category, int workHours, DateTime time, string computer = "SRV-DC01")
        {
            // Adds one logon row to cache_logons. In the filter test, cbSource index 3 (saved as
            // "Failed logons") keeps only the category 0 row, and index 2 keeps only the workHours
            // 0 row.
            CacheRows.Add(data, "cache_logons", new { eventid = 4624, category = category, in_work_hours = workHours, scanned_computer = computer, username = user, event_time = time });
        }

        private static void Service(string data, string service, int flags, string computer, DateTime time)
        {
            // Adds one service row to cache_services; the services test shows the default state
            // filter counting flags 4 rows and cbServiceStates index 4 counting the flags 1 row.
            CacheRows.Add(data, "cache_services", new { eventid = 7036, flags = flags, scanned_computer = computer, servicename = service, event_time = time });
        }

        private static void Connection(string data, string app, int direction, string port, string source, DateTime time)
        {
            // Adds one connection row to cache_netfiltering. Destination, computer and user are
            // fixed, so grouping by destination puts every row in one series; the default
            // direction filter shows direction 1 rows and cbDirection index 0 the direction 0
            // ones.
            CacheRows.Add(data, "cache_netfiltering", new { eventid = 5156, appname = app, port = port, sourceaddr = source, destaddr = "203.0.113.30", direction = direction, protocol = "6", computer = "SRV-DC01", username = "alice", event_time = time });
        }

        [Fact]
        public void LogonChartCountsTheLast24HoursByUser()
        {
            using (TestHost host = new TestHost(data =>
            {
                Logon(data, "alice", 1, 1, now.AddMinutes(-20));
                Logon(data, "alice", 1, 1, now.AddMinutes(-21));
                Logon(data, "alice", 0, 1, now.AddHours(-5));
                Logon(data, "bob", 1, 0, now.AddHours(-2));
                Logon(data, "carol", 1, 1, now.AddDays(-3));
                // Eleven more users, each with one logon 26 to 36 hours back: outside the last 24
                // hours, but with alice, bob and carol they make fourteen users in the last 7
                // days, four more than a top ten.
                for (int i = 0; i < 11; i++)
                {
                    Logon(data, "user" + i, 1, 1, now.AddHours(-26 - i));
                }
            }))
            {
                ChartControl chart;
                LogonEventsMonitorPanel panel = StartChart<LogonEventsMonitorPanel>(host, out chart);
                // alice counts all three of hers, including the category 0 one five hours back,
                // and bob's out-of-hours logon counts as well, since cbSource's default index
                // filters no kind; carol at three days and the eleven older users fall outside the
                // window.
                WaitForTotals(chart, new Dictionary<string, double> { { "alice", 3 }, { "bob", 1 } });
                Assert.Equal(DateTimeMeasurementUnit.Hour, ((XYDiagram)chart.Diagram).AxisX.DateTimeMeasureUnit);

                // The last 7 days show the top ten users of the cache, by day.
                TestHost.Find<ComboBox>(panel, "cbDate").SelectedIndex = 1;
                // Fourteen users have logons in the week, yet only ten series appear.
                TestHost.WaitFor(() => chart.Series.Count == 10, "the top ten users");
                Assert.Equal(DateTimeMeasurementUnit.Day, ((XYDiagram)chart.Diagram).AxisX.DateTimeMeasureUnit);
                // alice has the most logons, so she is among the ten, and her three logons add up
                // whichever days they fall on.
                Assert.Equal(3, Totals(chart)["alice"]);
            }
        }

        [Fact]
        public void LogonChartShowsAsManyTopUsersAsTheCacheSettingsSay()
        {
            using (TestHost host = new TestHost(data =>
            {
                string options = Path.Combine(data, "toolcfg_cachingoptions.xml");
                // Lowers TopNQuery in the caching options from 10 to 2; the replace only takes
                // effect if the file holds exactly that element text.
                File.WriteAllText(options, File.ReadAllText(options).Replace("<TopNQuery>10</TopNQuery>", "<TopNQuery>2</TopNQuery>"));
                for (int i = 1; i <= 6; i++)
                {
                    // i from 1 to 3 gives alice, 4 and 5 bob, 6 carol: counts 3, 2 and 1, so a top
                    // two keeps alice and bob and drops carol.
                    Logon(data, i <= 3 ? "alice" : i <= 5 ? "bob" : "carol", 1, 1, now.AddMinutes(-i));
                }
            }))
            {
                ChartControl chart;
                StartChart<LogonEventsMonitorPanel>(host, out chart);
                WaitForTotals(chart, new Dictionary<string, double> { { "alice", 3 }, { "bob", 2 } });
            }
        }

        [Fact]
        public void LogonChartShowsAPickedDate()
        {
            using (TestHost host = new TestHost(data =>
            {
                Logon(data, "alice", 1, 1, now.AddDays(-2));
                Logon(data, "alice", 1, 1, now.AddDays(-2).AddMinutes(1));
                Logon(data, "bob", 1, 1, now.AddDays(-4));
                Logon(data, "bob", 1, 1, now.AddMinutes(-1));
            }))
            {
                ChartControl chart;
                LogonEventsMonitorPanel panel = StartChart<LogonEventsMonitorPanel>(host, out chart);
                // Only bob's logon a minute back is inside the last 24 hours; alice's two and
                // bob's other one are days old.
                WaitForTotals(chart, new Dictionary<string, double> { { "bob", 1 } });
                TestHost.Find<ComboBox>(panel, "cbDate").SelectedIndex = 2;
                MonthCalendar calendar = TestHost.Find<MonthCalendar>(panel, "dtPicker");
                // Choosing index 2 shows the dtPicker calendar.
                Assert.True(calendar.Visible);
                DateTime day = now.AddDays(-2).Date;
                TestHost.Call(calendar, "OnDateSelected", new DateRangeEventArgs(day, day));
                // The day two days back holds alice's two logons and nothing else.
                WaitForTotals(chart, new Dictionary<string, double> { { "alice", 2 } });
                // lbDate shows the picked day in the current culture's short date pattern.
                Assert.Equal(day.ToString("d"), TestHost.Find<Label>(panel, "lbDate").Text);

                // A day-first regional setting picks the same day, not the one with day and month swapped.
                DayFirst(() =>
                {
                    // Under en-GB a pick four days back must still give bob's old logon and a
                    // label in the day-first pattern.
                    PickDate(panel, now.AddDays(-4).Date);
                    WaitForTotals(chart, new Dictionary<string, double> { { "bob", 1 } });
                    Assert.Equal(now.AddDays(-4).Date.ToString("d"), TestHost.Find<Label>(panel, "lbDate").Text);
                });
            }
        }

        [Fact]
        public void LogonFiltersOfferTheCacheValuesAndNarrowTheChart()
        {
            using (TestHost host = new TestHost(data =>
            {
                Logon(data, "alice", 1, 1, now.AddMinutes(-5));
                Logon(data, "bob", 1, 0, now.AddMinutes(-5));
                Logon(data, "carol", 0, 1, now.AddMinutes(-5));
                Logon(data, "dave", 1, 1, now.AddMinutes(-5), "SRV-FILE02");
            }))
            {
                ChartControl chart;
                LogonEventsMonitorPanel panel = StartChart<LogonEventsMonitorPanel>(host, out chart);
                // All four rows, from both computers, show at cbSource's default index.
                WaitForTotals(chart, new Dictionary<string, double> { { "alice", 1 }, { "bob", 1 }, { "carol", 1 }, { "dave", 1 } });
                ComboBox kind = TestHost.Find<ComboBox>(panel, "cbSource");
                // Index 3 keeps only carol's category 0 row.
                kind.SelectedIndex = 3;
                WaitForTotals(chart, new Dictionary<string, double> { { "carol", 1 } });
                // Index 2 keeps only bob's row, the one with workHours 0.
                kind.SelectedIndex = 2;
                WaitForTotals(chart, new Dictionary<string, double> { { "bob", 1 } });
                // Index 1 keeps rows with category 1 and workHours 1 on either computer: alice and
                // dave.
                kind.SelectedIndex = 1;
                WaitForTotals(chart, new Dictionary<string, double> { { "alice", 1 }, { "dave", 1 } });

                CheckBoxComboBox computers = TestHost.Find<CheckBoxComboBox>(panel, "cbComputer");
                // "All computers" plus the two distinct computers of the rows, in this order.
                TestHost.WaitFor(() => computers.Items.Count == 3, "the computers of the cache");
                Assert.Equal(new[] { "All computers", "SRV-DC01", "SRV-FILE02" }, computers.CheckBoxItems.Select(i => i.Text));
                Choose(computers, "SRV-FILE02");
                // Checking one computer unchecks "All computers", and the chart narrows to dave,
                // the only row from that computer.
                Assert.False(computers.CheckBoxItems["All computers"].Checked);
                WaitForTotals(chart, new Dictionary<string, double> { { "dave", 1 } });
            }
        }

        [Fact]
        public void EmptyCacheGivesAnEmptyChartOverTheLast24Hours()
        {
            // Replaces the cache with the blank database file before the page starts, so it reads
            // no rows.
            using (TestHost host = new TestHost(data => File.Copy(Path.Combine(data, "OperationalDashboard", "dashboard_blank.sdf"), Path.Combine(data, "OperationalDashboard", "dashboard.sdf"))))
            {
                ChartControl chart;
                StartChart<LogonEventsMonitorPanel>(host, out chart);
                AxisX axis = ((XYDiagram)chart.Diagram).AxisX;
                // On the empty chart the X range's internal values are hour numbers: the maximum
                // is the current hour and the minimum 24 less, so at 09:30 the range runs from -15
                // to 9.
                TestHost.WaitFor(() => chart.DataSource != null && axis.Range.MaxValueInternal == DateTime.Now.Hour, "the empty chart");
                Assert.Empty(chart.Series);
                Assert.Equal(DateTime.Now.Hour - 24, axis.Range.MinValueInternal);
                // With no data the Y axis still ends at 7.
                Assert.Equal(7.0, (double)((XYDiagram)chart.Diagram).AxisY.Range.MaxValue);
            }
        }

        [Fact]
        public void RefreshButtonTogglesAutoRefreshAndViewEventsAsksTheBrowser()
        {
            using (TestHost host = new TestHost(data => Logon(data, "carol", 0, 1, now.AddMinutes(-5))))
            {
                ChartControl chart;
                LogonEventsMonitorPanel panel = StartChart<LogonEventsMonitorPanel>(host, out chart);
                WaitForTotals(chart, new Dictionary<string, double> { { "carol", 1 } });
                Button refresh = TestHost.Find<Button>(panel, "btnRefresh");
                // The first click turns auto-refresh off: a row added afterwards and a timer tick
                // leave carol at 1 even after a second of pumping.
                refresh.PerformClick();
                Logon(host.DataFolder, "carol", 0, 1, now.AddMinutes(-4));
                TestHost.Tick(panel, "timerCache");
                TestHost.Pump(1000);
                Assert.Equal(1, Totals(chart)["carol"]);
                // The second click turns it back on, and the next tick picks up the new row,
                // making 2.
                refresh.PerformClick();
                TestHost.Tick(panel, "timerCache");
                WaitForTotals(chart, new Dictionary<string, double> { { "carol", 2 } });

                TestHost.Find<ComboBox>(panel, "cbSource").SelectedIndex = 3;
                TestHost.WaitFor(() => panel.Controls.Find("panelHeader", true)[0].Enabled, "the filters");
                TestHost.Find<Button>(panel, "btnViewEvents").PerformClick();
                // With Failed logons chosen, View events sends the browser a select request for
                // FailedLogonEvents, which the host records as text in Requests.
                Assert.Contains("EventsManagerStatusView -> idBrowser.select(True, \"FailedLogonEvents\")", host.Requests);
            }
        }

        [Fact]
        public void HoverShowsTheCountAndDoubleClickOpensTheZoomWindow()
        {
            using (TestHost host = new TestHost(data =>
            {
                Logon(data, "alice", 1, 1, now.AddMinutes(-1));
                Logon(data, "alice", 1, 1, now.AddMinutes(-2));
            }))
            {
                ChartControl chart;
                StartChart<LogonEventsMonitorPanel>(host, out chart);
                WaitForTotals(chart, new Dictionary<string, double> { { "alice", 2 } });
                TestHost.Pump(300);
                // The hint reads the count, then the series name.
                Assert.Equal("2, alice", TestHost.Hover(chart));

                TestHost.Call(chart, "OnDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
                PopupChartWindow zoom = null;
                // zoom is assigned inside the condition so the window found is kept for the
                // asserts that follow.
                TestHost.WaitFor(() => (zoom = TestHost.OpenForms().OfType<PopupChartWindow>().FirstOrDefault()) != null && zoom.Visible, "the zoom window");
                Assert.StartsWith("Top logon events", zoom.Title);
                // Title must begin with the text and may carry more, while the window's Text must
                // equal it exactly.
                Assert.Equal("Top logon events", zoom.Text);
                ChartControl zoomChart = TestHost.FindAll<ChartControl>(zoom)[0];
                WaitForTotals(zoomChart, new Dictionary<string, double> { { "alice", 2 } });

                ComboBox chartType = TestHost.Find<ComboBox>(zoom, "cbChartViewType");
                // The zoom window's own cbChartViewType and ckLogarithmic act on its chart only;
                // the checkbox is toggled through its OnClick handler.
                chartType.SelectedItem = "Lines";
                Assert.IsType<LineSeriesView>(zoomChart.Series[0].View);
                TestHost.Call(TestHost.Find<CheckBox>(zoom, "ckLogarithmic"), "OnClick", EventArgs.Empty);
                Assert.True(((XYDiagram)zoomChart.Diagram).AxisY.Logarithmic);

                System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)TestHost.Field(zoom, "timerRefresh");
                // The zoom window refreshes on its own timer, which its Refresh button stops, as
                // the panel's button stops auto-refresh.
                Assert.True(timer.Enabled);
                TestHost.Find<Button>(zoom, "btnRefresh").PerformClick();
                Assert.False(timer.Enabled);

                string image = Path.Combine(host.DataFolder, "zoom.jpg");
                // AnswerFileDialog supplies the path to the file dialog that btnExportToImage
                // opens; a non-empty file shows the image was written.
                TestHost.AnswerFileDialog(image, () => TestHost.Find<Button>(zoom, "btnExportToImage").PerformClick());
                Assert.True(new FileInfo(image).Length > 0);
                zoom.Close();
            }
        }

        [Fact]
        public void GeneralViewChartTypeScaleAndArrangeReachEveryChart()
        {
            using (TestHost host = new TestHost(data =>
            {
                Logon(data, "alice", 1, 1, now.AddMinutes(-1));
                Service(data, "Spooler", 4, "SRV-DC01", now.AddMinutes(-1));
                Connection(data, "chrome", 1, "443", "192.0.2.10", now.AddMinutes(-1));
            }))
            {
                host.DatabaseUp();
                // Picks the three chart panels by type; the view holds other panels too.
                List<MonitorPanel> panels = host.CurrentView.PanelsList.Where(p => p is LogonEventsMonitorPanel || p is NetworkEventsMonitorPanel || p is SystemServicesEventsMonitorPanel).ToList();
                panels.ForEach(p => TestHost.Tick(p, "timerCache"));
                List<ChartControl> charts = panels.Select(p => TestHost.FindAll<ChartControl>(p)[0]).ToList();
                Assert.Equal(3, charts.Count);
                // One row per table gives each chart a single series.
                TestHost.WaitFor(() => charts.All(c => c.Series.Count == 1), "the three charts");

                // Index 0 is Lines, saved as viewtype 0 and shown as "Lines" in the persistence
                // test; this view-level combo, like ckLogarithmic below, changes every chart at
                // once.
                TestHost.Find<ComboBox>(host.CurrentView, "cbChartViewType").SelectedIndex = 0;
                Assert.All(charts, c => Assert.IsType<LineSeriesView>(c.Series[0].View));
                TestHost.Find<CheckBox>(host.CurrentView, "ckLogarithmic").Checked = true;
                Assert.All(charts, c => Assert.True(((XYDiagram)c.Diagram).AxisY.Logarithmic));

                TestHost.Call(charts[0], "OnDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
                // Zoom windows for the first and third of the three charts.
                TestHost.Call(charts[2], "OnDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
                TestHost.WaitFor(() => TestHost.OpenForms().OfType<PopupChartWindow>().Count(f => f.Visible) == 2, "two zoom windows");
                LinkLabel arrange = TestHost.Find<LinkLabel>(host.CurrentView, "lnkArrange");
                // Arranging puts the zoom windows side by side: sorted by Left, the first starts
                // at 0 and the second at the first's width, at the same top.
                TestHost.Call(arrange, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(arrange.Links[0]));
                TestHost.Pump(300);
                List<PopupChartWindow> zooms = TestHost.OpenForms().OfType<PopupChartWindow>().OrderBy(f => f.Left).ToList();
                Assert.Equal(0, zooms[0].Left);
                Assert.Equal(zooms[0].Width, zooms[1].Left);
                Assert.Equal(zooms[0].Top, zooms[1].Top);
            }
        }

        [Fact]
        public void ChartFiltersAreSavedWhenThePageClosesAndRestoredAtTheNextStart()
        {
            using (TestHost host = new TestHost(data => Logon(data, "carol", 0, 1, now.AddMinutes(-5))))
            {
                ChartControl chart;
                LogonEventsMonitorPanel panel = StartChart<LogonEventsMonitorPanel>(host, out chart);
                WaitForTotals(chart, new Dictionary<string, double> { { "carol", 1 } });
                TestHost.Find<ComboBox>(panel, "cbSource").SelectedIndex = 3;
                TestHost.Find<ComboBox>(panel, "cbDate").SelectedIndex = 1;
                // This click turns the panel's auto-refresh off, which is saved as autorefresh
                // false.
                TestHost.Find<Button>(panel, "btnRefresh").PerformClick();
                TestHost.Find<ComboBox>(host.CurrentView, "cbChartViewType").SelectedIndex = 0;
                // Closing the main window writes the choices to toolcfg_generalstatus.xml; pumping
                // lets the close finish before the file is read.
                host.Window.Close();
                TestHost.Pump(200);

                XmlDocument saved = new XmlDocument();
                saved.Load(Path.Combine(host.DataFolder, "toolcfg_generalstatus.xml"));
                // cbSource index 3 and cbDate index 1 are saved by their texts, "Failed logons"
                // and "Last 7 days", not by index.
                Assert.Equal("Failed logons", saved.SelectSingleNode("/generalstatus/logonsevents/filters/name").InnerText);
                Assert.Equal("Last 7 days", saved.SelectSingleNode("/generalstatus/logonsevents/filters/period").InnerText);
                Assert.Equal("false", saved.SelectSingleNode("/generalstatus/logonsevents/autorefresh").InnerText);
                Assert.Equal("0", saved.SelectSingleNode("/generalstatus/viewtype").InnerText);

                // Show starts the page again, which reads the saved file back into the new panel
                // and the view.
                host.Show();
                panel = host.PanelOf<LogonEventsMonitorPanel>(host.CurrentView);
                Assert.Equal("Failed logons", TestHost.Find<ComboBox>(panel, "cbSource").Text);
                Assert.Equal("Last 7 days", TestHost.Find<ComboBox>(panel, "cbDate").Text);
                Assert.Equal("Lines", TestHost.Find<ComboBox>(host.CurrentView, "cbChartViewType").Text);
            }
        }

        [Fact]
        public void AnonymizedDataHidesTheCharts()
        {
            using (TestHost host = new TestHost(data =>
            {
                Logon(data, "alice", 1, 1, now.AddMinutes(-1));
                string settings = Path.Combine(data, "settings.xml");
                // Turns AnonymizeData on in settings.xml before start; EncryptionSettings compares
                // that element's text with "true".
                File.WriteAllText(settings, File.ReadAllText(settings).Replace("<AnonymizeData>false", "<AnonymizeData>true"));
            }))
            {
                host.DatabaseUp();
                // Every panel with a chart, except EventsCountByDatabaseFillUp, must hide its
                // first chart and show lbAnon instead.
                foreach (MonitorPanel panel in host.CurrentView.PanelsList.Where(p => !(p is EventsCountByDatabaseFillUp) && TestHost.FindAll<ChartControl>(p).Count > 0))
                {
                    Assert.False(TestHost.FindAll<ChartControl>(panel)[0].Visible);
                    Assert.True(TestHost.Find<Label>(panel, "lbAnon").Visible);
                }
            }
        }

        [Fact]
        public void ServicesChartCountsByStateAndGroupsOneServiceByComputer()
        {
            using (TestHost host = new TestHost(data =>
            {
                Service(data, "Spooler", 4, "SRV-DC01", now.AddMinutes(-1));
                Service(data, "Spooler", 4, "SRV-FILE02", now.AddMinutes(-2));
                Service(data, "BITS", 4, "SRV-DC01", now.AddMinutes(-3));
                Service(data, "Spooler", 1, "SRV-DC01", now.AddMinutes(-4));
                Service(data, "Spooler", 4, "SRV-DC01", now.AddDays(-3));
            }))
            {
                ChartControl chart;
                SystemServicesEventsMonitorPanel panel = StartChart<SystemServicesEventsMonitorPanel>(host, out chart);
                // At the default state filter only flags 4 rows of the last 24 hours count:
                // Spooler on both computers and BITS once; the flags 1 Spooler row and the one
                // three days back are left out.
                WaitForTotals(chart, new Dictionary<string, double> { { "Spooler", 2 }, { "BITS", 1 } });
                // Index 4 counts the flags 1 row instead.
                TestHost.Find<ComboBox>(panel, "cbServiceStates").SelectedIndex = 4;
                WaitForTotals(chart, new Dictionary<string, double> { { "Spooler", 1 } });
                TestHost.Find<ComboBox>(panel, "cbServiceStates").SelectedIndex = 0;
                CheckBoxComboBox services = TestHost.Find<CheckBoxComboBox>(panel, "cbServices");
                TestHost.Tick(panel, "timerCache");
                Choose(services, "Spooler");
                // Back at index 0 with one service chosen, series are computers rather than
                // services: Spooler's two recent flags 4 rows, one per computer.
                WaitForTotals(chart, new Dictionary<string, double> { { "SRV-DC01", 1 }, { "SRV-FILE02", 1 } });

                // A day picked under a day-first regional setting gives that day's period.
                DayFirst(() =>
                {
                    // The day three days back holds only the old flags 4 Spooler row on SRV-DC01.
                    PickDate(panel, now.AddDays(-3).Date);
                    WaitForTotals(chart, new Dictionary<string, double> { { "SRV-DC01", 1 } });
                });
            }
        }

        [Fact]
        public void NetworkChartCountsByViewModeAndDirection()
        {
            using (TestHost host = new TestHost(data =>
            {
                Connection(data, "chrome", 1, "443", "192.0.2.10", now.AddMinutes(-1));
                Connection(data, "chrome", 1, "80", "192.0.2.10", now.AddMinutes(-2));
                Connection(data, "outlook", 1, "443", "198.51.100.20", now.AddMinutes(-3));
                Connection(data, "svchost", 0, "53", "198.51.100.20", now.AddMinutes(-4));
            }))
            using (new Whois(host.DataFolder))
            {
                ChartControl chart;
                NetworkEventsMonitorPanel panel = StartChart<NetworkEventsMonitorPanel>(host, out chart);
                // The default mode groups by application and shows only direction 1, so svchost's
                // direction 0 row is missing: chrome 2, outlook 1.
                WaitForTotals(chart, new Dictionary<string, double> { { "chrome", 2 }, { "outlook", 1 } });
                ComboBox mode = TestHost.Find<ComboBox>(panel, "cbViewMode");
                mode.SelectedIndex = 6;
                // Index 6 groups by port: 443 from chrome and outlook, 80 from chrome.
                WaitForTotals(chart, new Dictionary<string, double> { { "443", 2 }, { "80", 1 } });
                TestHost.Find<ComboBox>(panel, "cbDirection").SelectedIndex = 0;
                // cbDirection index 0 shows only the direction 0 row, port 53.
                WaitForTotals(chart, new Dictionary<string, double> { { "53", 1 } });
                mode.SelectedIndex = 1;
                // Index 1 groups by source address and keeps the direction filter, so only
                // svchost's source is left.
                WaitForTotals(chart, new Dictionary<string, double> { { "198.51.100.20", 1 } });
            }
        }

        /// <summary>Hot-tracks the first bar of that series, as the mouse over it does; returns the hint.</summary>
        private static string HoverBar(ChartControl chart, string series)
        {
            SeriesPoint point = chart.Series[series].Points[0];
            // SetHotTracked is called through TestHost.Call with the series' first point as both
            // arguments, standing for the mouse moving onto that bar.
            TestHost.Call(chart, "SetHotTracked", point, point);
            // The hint is the visible form named ToolTipControllerHint; First throws when no such
            // form is open.
            return TestHost.OpenForms().First(f => f.Name == "ToolTipControllerHint" && f.Visible).Text;
        }

        [Fact]
        public void NetworkAddressHoverShowsWhatTheRegistriesKnowAndKeepsIt()
        {
            // One shared time makes the two chrome rows identical, and both still count.
            DateTime time = now.AddMinutes(-1);
            using (TestHost host = new TestHost(data =>
            {
                Connection(data, "chrome", 1, "443", "192.0.2.10", time);
                Connection(data, "chrome", 1, "443", "192.0.2.10", time);
                Connection(data, "backup", 1, "443", "10.20.30.40", time);
            }))
            using (Whois whois = new Whois(host.DataFolder))
            {
                ChartControl chart;
                NetworkEventsMonitorPanel panel = StartChart<NetworkEventsMonitorPanel>(host, out chart);
                WaitForTotals(chart, new Dictionary<string, double> { { "chrome", 2 }, { "backup", 1 } });
                // In application mode the hint has only the count and name, no WHOIS line.
                Assert.Equal("2, chrome", HoverBar(chart, "chrome"));

                ComboBox mode = TestHost.Find<ComboBox>(panel, "cbViewMode");
                mode.SelectedIndex = 1;
                WaitForTotals(chart, new Dictionary<string, double> { { "192.0.2.10", 2 }, { "10.20.30.40", 1 } });
                // Switching to source addresses starts lookups; GetWhoIsInfo holds one answer per
                // address once both have ended.
                TestHost.WaitFor(() => panel.GetWhoIsInfo() != null && panel.GetWhoIsInfo().Count == 2, "the lookup of both addresses");
                Assert.Equal("2, 192.0.2.10\nWHOIS: 192.0.2.10 - US,EXDOC(Example Documentation Networks)\n" +
                    "mail.example.com(example.com) - Example Registrar LLC,Example Documentation Networks", HoverBar(chart, "192.0.2.10"));
                // An address with no registry answer is shown as N/A.
                Assert.Equal("1, 10.20.30.40\nWHOIS: 10.20.30.40 - N/A", HoverBar(chart, "10.20.30.40"));

                mode.SelectedIndex = 2;
                WaitForTotals(chart, new Dictionary<string, double> { { "203.0.113.30", 3 } });
                // Destination mode adds its one address, so the answers grow to three: earlier
                // answers are kept, not replaced.
                TestHost.WaitFor(() => panel.GetWhoIsInfo().Count == 3, "the lookup of the destination");
                Assert.Equal("3, 203.0.113.30\nWHOIS: 203.0.113.30 - AU,EXAMPLE-NET-AP(Example Pacific Pty Ltd)\n" +
                    "host.example.org(example.org) - Example Registrar LLC,Example Pacific Pty Ltd", HoverBar(chart, "203.0.113.30"));

                // The answers stay when the WHOIS servers are gone.
                whois.Dispose();
                // With the WHOIS servers stopped, switching back still reaches three answers and
                // the same registry text, so the hint comes from answers already held.
                mode.SelectedIndex = 1;
                WaitForTotals(chart, new Dictionary<string, double> { { "192.0.2.10", 2 }, { "10.20.30.40", 1 } });
                TestHost.WaitFor(() => panel.GetWhoIsInfo().Count == 3, "the lookup to end");
                Assert.StartsWith("2, 192.0.2.10\nWHOIS: 192.0.2.10 - US,EXDOC(Example Documentation Networks)\nmail.example.com", HoverBar(chart, "192.0.2.10"));
            }
        }
    }
}
