/*
 * Seeds the SQLite event store under a test data folder with rows of given log formats, then
 * drives the database fill-up panel and the new backup job dialog against those rows. Events
 * rewrites the store before or during a test. FillUp finds the panel and its chart in the host's
 * current view, and Bars turns the chart's Count series into text that the waits compare with the
 * expected counts. The panel reads the store on its own and again on each tick of its timer, so
 * the checks wait until the chart text matches instead of asserting at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using EventsManagerStatus.BackUpJob;
using EventsManagerStatus.MonitorPanels;
using Mono.Data.Sqlite;
using Xunit;

namespace EventsManagerStatus.Tests
{
    /// <summary>The database fill-up panel over the event store (the DLib stand-in's SQLite file) and the backup dialog that takes its counts.</summary>
    public class EventStoreTests
    {
        /// <summary>
        /// Expected Bars text after seeding 3 sql, 2 text and 7 windows rows: one bar per event
        /// kind in this fixed order, with zero for each kind that has no rows.
        /// </summary>
        private const string Counts = "Oracle Server Messages 0, SQL Server Messages 3, SNMP Traps Messages 0, Syslog Messages 0, Text Logs Events 2, Windows Events 7";

        /// <summary>Replaces the rows of the test's event store with that many events of each log format.</summary>
        private static void Events(string data, params (string format, int count)[] events)
        {
            // The store file is EventStore/events.db under the data folder; the DELETE and INSERT
            // below need the events table to exist there already.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(data, "EventStore", "events.db")))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                // Every earlier row goes first, so a later call replaces the counts instead of
                // adding to them: seeding only snmp 4 afterwards leaves every other kind at 0.
                command.CommandText = "DELETE FROM events";
                command.ExecuteNonQuery();
                // The column name holds a space, so it is quoted; one command object serves every
                // insert.
                command.CommandText = "INSERT INTO events (\"log format\") VALUES (@format)";
                foreach ((string format, int count) in events)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // The parameter is cleared and added again on each pass so the reused
                        // command never carries two @format values; a count of zero inserts
                        // nothing.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@format", format);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>The bars of the fill-up chart, each as its event kind and count.</summary>
        private static string Bars(ChartControl chart)
        {
            // Gives an empty string while the chart has no Count series yet, so a wait that
            // compares with expected text keeps polling instead of failing.
            Series series = chart.Series["Count"];
            // Each point becomes its argument, a space and its first value, joined by commas in
            // series order, for example "SQL Server Messages 3".
            return series == null ? "" : string.Join(", ", series.Points.Cast<SeriesPoint>().Select(p => p.Argument + " " + p.Values[0]));
        }

        private static EventsCountByDatabaseFillUp FillUp(TestHost host, out ChartControl chart)
        {
            EventsCountByDatabaseFillUp panel = host.PanelOf<EventsCountByDatabaseFillUp>(host.CurrentView);
            // Takes the first chart inside the panel; a panel with no chart throws here.
            chart = TestHost.FindAll<ChartControl>(panel)[0];
            return panel;
        }

        [Fact]
        public void FillUpShowsTheStoreCountsColouredByHowFullRefreshesAndOpensItsHelp()
        {
            // The store is seeded before the host starts, so the panel's first read already finds
            // 3, 2 and 7 events.
            using (TestHost host = new TestHost(data => Events(data, ("sql", 3), ("text", 2), ("windows", 7))))
            {
                ChartControl chart;
                EventsCountByDatabaseFillUp panel = FillUp(host, out chart);
                TestHost.WaitFor(() => chart.Visible && Bars(chart) == Counts, "the store's counts");
                // Extra pumping lets the chart finish drawing before it is hovered.
                TestHost.Pump(300);
                Assert.Equal("7", TestHost.Hover(chart));

                // The bars are green below a third of 10^9 events, yellow below two thirds, red above.
                List<Color> colours = new List<Color>();
                // Every point drawn during the off-screen render records its colour; with all
                // counts far below the first limit, the render yields a single distinct colour.
                chart.CustomDrawSeriesPoint += (sender, e) => colours.Add(e.SeriesDrawOptions.Color);
                chart.DrawToBitmap(new Bitmap(chart.Width, chart.Height), new Rectangle(0, 0, chart.Width, chart.Height));
                Assert.Equal(new[] { Color.FromArgb(81, 137, 3) }, colours.Distinct());
                // CorrectDrawOptions is called directly on each side of both limits: 329999999
                // gives Green and 330000000 Yellow, 659999999 gives Yellow and 660000000 Red, so
                // each limit belongs to the higher band.
                Assert.Equal(new[] { "Green", "Yellow", "Yellow", "Red" }, new[] { 329999999d, 330000000d, 659999999d, 660000000d }
                    .Select(count => (string)TestHost.Call(panel, "CorrectDrawOptions", new BarDrawOptions(), count)));

                // Every minute the counts are read again.
                Events(host.DataFolder, ("snmp", 4));
                // Ticking the panel's timer runs the periodic reread at once, without waiting a
                // minute.
                TestHost.Tick(panel, "timer");
                TestHost.WaitFor(() => Bars(chart) == "Oracle Server Messages 0, SQL Server Messages 0, SNMP Traps Messages 4, Syslog Messages 0, Text Logs Events 0, Windows Events 0", "the new counts");

                // Help opens through the viewer named in MONO_HELP_VIEWER, here the recording
                // script, which writes the chm topic it receives to record.txt.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", MonitorServiceTests.Recorder(host.DataFolder));
                MonitorServiceTests.ClickLink(TestHost.Find<LinkLabel>(panel, "lnkHelp"));
                string record = Path.Combine(host.DataFolder, "record.txt");
                TestHost.WaitFor(() => File.Exists(record), "the help topic to open");
                Assert.EndsWith("EventsManagerStatus.chm::/database_fill_up.htm", File.ReadAllText(record).Trim());
            }
        }

        [Fact]
        public void FillUpHidesItsChartWhileTheStoreCannotBeReachedAndShowsItOnceItCan()
        {
            // Set by the setup callback, which moves the seeded file to a .away name so that the
            // panel's first load finds no store.
            string store = null;
            using (TestHost host = new TestHost(data =>
            {
                store = Path.Combine(data, "EventStore", "events.db");
                Events(data, ("sql", 3), ("text", 2), ("windows", 7));
                File.Move(store, store + ".away");
            }))
            {
                ChartControl chart;
                EventsCountByDatabaseFillUp panel = FillUp(host, out chart);
                Label loading = TestHost.Find<Label>(panel, "lblLoading");
                // The loading label hides when the first load ends, and the failed load must leave
                // the chart hidden.
                TestHost.WaitFor(() => !loading.Visible, "the first load to end");
                Assert.False(chart.Visible);

                // Putting the file back and ticking the timer makes the next reread succeed and
                // show the chart with the seeded counts.
                File.Move(store + ".away", store);
                TestHost.Tick(panel, "timer");
                TestHost.WaitFor(() => chart.Visible && Bars(chart) == Counts, "the counts once the store is there");
            }
        }

        [Fact]
        public void BackupDialogPreselectsTheLogTypesWithEventsHandsTheJobToTheRunnerAndClosesOnAnyKey()
        {
            using (TestHost host = new TestHost(data => Events(data, ("sql", 3), ("text", 2), ("windows", 7))))
            {
                ChartControl chart;
                EventsCountByDatabaseFillUp panel = FillUp(host, out chart);
                TestHost.WaitFor(() => Bars(chart) == Counts, "the store's counts");
                // The dialog gets the panel's own fill-up table, so the counts it works from are
                // the ones the chart shows.
                DataTable fillUp = (DataTable)TestHost.Field(panel, "tableFillUp");

                DNewBackupJob dialog = new DNewBackupJob();
                TestHost.Call(dialog, "SetLogs", fillUp);
                dialog.Show(host.Window);
                TestHost.Pump(200);
                // Only the log types that have events are checked: sql gives chkMSSQL, text gives
                // chkW3C and windows gives chkWINEVENT. The names are sorted so the comparison
                // does not depend on control order.
                Assert.Equal(new[] { "chkMSSQL", "chkW3C", "chkWINEVENT" }, TestHost.FindAll<CheckBox>(dialog).Where(c => c.Checked).Select(c => c.Name).OrderBy(n => n));

                string job = null;
                // The click on btBackup returns only after the job runner window it opens has
                // closed. Meanwhile this timer, ticking on the message loop, reads the runner's
                // job label and closes the runner.
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (EnterpriseMaintenance.DRunJob runner in TestHost.OpenForms().OfType<EnterpriseMaintenance.DRunJob>().Where(f => f.Visible).ToList())
                    {
                        job = TestHost.Find<Label>(runner, "lblJob").Text;
                        runner.Close();
                    }
                };
                timer.Start();
                TestHost.Find<Button>(dialog, "btBackup").PerformClick();
                timer.Stop();
                // The job text lists the checked types as WINEVENT, W3C, MSSQL, not in the order
                // of the check box names, and the dialog is disposed after the hand-over.
                Assert.Equal("Job: CheckTrueBackup to SQLDatabase \"\"\r\nLog types: WINEVENT, W3C, MSSQL\r\nFilters: none", job);
                Assert.True(dialog.IsDisposed);

                // A key pressed where the focus is (a check box or the button) closes the dialog.
                dialog = new DNewBackupJob();
                dialog.Show(host.Window);
                TestHost.Pump(200);
                Control focused = dialog.Controls.Find("btBackup", true)[0];
                focused.Focus();
                Message key = Message.Create(focused.Handle, 0x0102 /* WM_CHAR */, (IntPtr)'x', IntPtr.Zero);
                // ProcessKeyMessage is reached by reflection with a typed character, as the
                // message loop would deliver it to the focused button.
                TestHost.Call(focused, "ProcessKeyMessage", key);
                TestHost.Pump(200);
                Assert.True(dialog.IsDisposed);
            }
        }
    }
}
