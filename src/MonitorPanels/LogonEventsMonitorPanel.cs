/*
 * Shows a chart of logon events read from the cache_logons table, filtered by event kind, by
 * computers and by a time range that the user picks in the header combos. User changes and timer
 * ticks go through RunWorker, which builds the query with GetFormatedQuery and loads it into
 * tableLogons on backgroundWorker; the completion handler then draws the table on the UI thread
 * through SetChartData. A second worker fills the computer list. OnRequest handles the host's
 * commands: it starts and stops the timer, saves the filters to toolcfg_generalstatus.xml, reacts
 * to connection changes and chart view changes, and tiles the zoomed popup windows. SetDefaults
 * runs on Load and gives timeRange and scannedComputer their first values, which the query and
 * label code read without null checks.
 */
#region System

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

#endregion

#region LandetroSoftware

using DevExpress.XtraCharts;

using CommonUtils;
using EventsManagerStatus.Charts;
using EventsManagerStatus.DatabaseModel;
using EventsManagerStatus.Properties;
using LandetroAppFramework.UI;
using LandetroAppFramework.UI.ToolStrips;
using selmcrmi;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

#endregion

namespace EventsManagerStatus.MonitorPanels
{
    public class LogonEventsMonitorPanel : MonitorPanel
    {
        private System.ComponentModel.IContainer components;
        private TodayEventsCountChart todayEventsCountChart;
        private Panel panel;
        private BackgroundWorker backgroundWorker;

        const int sleepTime = 300; //miliseconds

        /// <summary>
        /// {0} is a day count subtracted from the upper bound {1}, and {1} appears twice, so the
        /// same end date is used on both sides of the interval.
        /// </summary>
        private const string sqlScannedComputers = "select distinct scanned_computer from cache_logons " +
        " WITH (nolock) " +
            " WHERE (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1}) " + //time interval filter
            " order by scanned_computer asc";

        private const string recsToCache = "10000";

        /// <summary>
        /// Tries three marker pairs in ext_tags in a fixed order and takes the text between the
        /// first pair found. The +10 and -10 skip the opening marker, which is '@', eight
        /// characters and '@'. If a marker is found but the text between is empty, it falls back to
        /// the lower-cased part of username after the first backslash, up to 100 characters. With
        /// no marker at all the result is 'n/a'.
        /// </summary>
        private const string sqlRippedUserName = " case     case charindex('@5369D687@',ext_tags)        when 0 then           case charindex('@39F9B700@',ext_tags)             when 0 then                case charindex('@E14F680C@',ext_tags)                   when 0 then 'n/a'                   else substring(ext_tags, charindex('@E14F680C@',ext_tags) +10,charindex('~E14F680C~',ext_tags)-charindex('@E14F680C@',ext_tags)-10)                   end             else substring(ext_tags, charindex('@39F9B700@',ext_tags) +10,charindex('~39F9B700~',ext_tags)-charindex('@39F9B700@',ext_tags)-10)           end        else substring(ext_tags, charindex('@5369D687@',ext_tags) +10,charindex('~5369D687~',ext_tags)-charindex('@5369D687@',ext_tags)-10)     end     when '' then        case username          when '' then 'n/a'         else lower(substring(username , charindex('\\',username)+1,100))        end     else        lower(case charindex('@5369D687@',ext_tags)   when 0 then          case charindex('@39F9B700@',ext_tags)    when 0 then            case charindex('@E14F680C@',ext_tags)               when 0 then 'n/a'               else substring(ext_tags, charindex('@E14F680C@',ext_tags) +10,charindex('~E14F680C~',ext_tags)-charindex('@E14F680C@',ext_tags)-10)            end            else substring(ext_tags, charindex('@39F9B700@',ext_tags) +10,charindex('~39F9B700~',ext_tags)-charindex('@39F9B700@',ext_tags)-10) end          else substring(ext_tags, charindex('@5369D687@',ext_tags) +10,charindex('~5369D687~',ext_tags)-charindex('@5369D687@',ext_tags)-10) end)  end ";

        private const string AllLogons = " ";
        /// <summary>
        /// The two success filters differ only in IN_WORK_HOURS. Both need one of the four listed
        /// event IDs.
        /// </summary>
        private const string SuccessfulLogonsOutsideWorkHours = " ([EVENTID] = 644  OR  [EVENTID] = 4740  OR  [CATEGORY] LIKE '%Logon%' OR  [CATEGORY] LIKE '%Logoff%') AND     (([EVENTID] = 528  OR  [EVENTID] = 540  OR  [EVENTID] = 4624  OR  [EVENTID] = 4636 )) AND     ([IN_WORK_HOURS] = 0) ";
        private const string SuccessfulLogonsDuringWorkHours = " ([EVENTID] = 644  OR  [EVENTID] = 4740  OR  [CATEGORY] LIKE '%Logon%' OR  [CATEGORY] LIKE '%Logoff%') AND     (([EVENTID] = 528  OR  [EVENTID] = 540  OR  [EVENTID] = 4624  OR  [EVENTID] = 4636 )) AND     ([IN_WORK_HOURS] = 1) ";
        /// <summary>
        /// The bounds are exclusive, so the ranges cover IDs 529 to 537 and 4625 to 4633, plus the
        /// listed single IDs.
        /// </summary>
        private const string FailedLogons = " ([EVENTID] = 644  OR  [EVENTID] = 4740  OR  [CATEGORY] LIKE '%Logon%' OR  [CATEGORY] LIKE '%Logoff%') AND   ((([EVENTID] > 528  AND  [EVENTID] < 538 ) OR ( [EVENTID] > 4624  AND  [EVENTID] < 4634 ) OR  [EVENTID] = 539  OR  [EVENTID] = 548  OR  [EVENTID] = 549  OR  [EVENTID] = 4635  OR  [EVENTID] = 4644  OR  [EVENTID] = 4645 )) ";

        string helpTopicGeneral;
        private DelegateShowNewData delegateShowNewData;
        private ChartControl chart;
        private Panel panelHeader;
        private MonthCalendar dtPicker;
        private ComboBox cbDate;
        private ComboBox cbSource;
        private Label lbDate;
        private Button btnViewEvents;
        private PresentationControls.CheckBoxComboBox cbComputer;
        private LinkLabel lnkHelp;
        private Label lblLoading;
        private Label lbAnon;

        private BackgroundWorker backgroundWorkerLoadDefaults;

        private Dictionary<string, List<List<int>>> machineStatsTable = new Dictionary<string, List<List<int>>>();
        private string timeRange;
        private Dictionary<string, string> dictSourceColumn = new Dictionary<string, string>();
        private string scannedComputer;
        private DevExpress.XtraCharts.ViewType viewType;
        /// <summary>
        /// Index of the chart view, written to the settings file on saveSettings and handed to
        /// zoomed popups.
        /// </summary>
        private int selectedViewTypeIndex = 2;
        private bool logarithmicScale;
        private DataTable tableLogons = new DataTable("Logons");
        private Timer timerCache;
        private Button btnRefresh;
        private ToolTip toolTipButton;
        /// <summary>
        /// Set by a user-driven RunWorker so that the next completion starts one more load instead
        /// of drawing.
        /// </summary>
        private bool userChangedParams = false;
        private DateTime StartTime = DateTime.Now;

        /// <summary>
        /// Starts as the out-of-work-hours success filter. cbSource_SelectedIndexChanged replaces
        /// it whenever the source index is set.
        /// </summary>
        private string sqlFilter = " ([EVENTID] = 644  OR  [EVENTID] = 4740  OR  [CATEGORY] LIKE '%Logon%' OR  [CATEGORY] LIKE '%Logoff%') AND     (([EVENTID] = 528  OR  [EVENTID] = 540  OR  [EVENTID] = 4624  OR  [EVENTID] = 4636 )) AND     ([IN_WORK_HOURS] = 0) ";

        /// <summary>
        /// Returns an empty string when scannedComputer is empty, which LoadData then receives as
        /// is. A selection such as "PC1, PC2" becomes scanned_computer in ('PC1','PC2'), with
        /// single quotes doubled first. The clause is left out when the all-computers entry is in
        /// the text.
        /// </summary>
        protected string GetFormatedQuery()
        {
            string filter = "";

            if (scannedComputer.Equals("")) return "";

            string tempStr = "";
            if (scannedComputer.IndexOf(Resources.filterAllComputers) < 0 && !scannedComputer.Equals(""))
                tempStr = " scanned_computer in ('" + scannedComputer.Replace("'", "''").Replace(", ", "','") + "') ";

            // Each non-empty part ends with " AND ", so the filter is passed on with a trailing
            // connector.
            filter += sqlFilter.Equals("") ? "" : sqlFilter + " AND ";
            filter += tempStr.Equals("") ? "" : tempStr + " AND ";

            string userNameColumn = "[username]";

            return FormattedSqlString(timeRange, userNameColumn, filter, "cache_logons");
        }





        public LogonEventsMonitorPanel()
        {
            try
            {
                LANDETROLog.LogInfo("Constructing pannel.");

                InitializeComponent();

                LANDETROLog.LogInfo("Initializing delegate.");
                // SetChartData is reached only through this delegate via chart.Invoke, so it has
                // to exist before the first load completes.
                delegateShowNewData = new DelegateShowNewData(SetChartData);
               
                LANDETROLog.LogInfo("Pannel created.");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogException(ex);
            }
        }


        /// <summary>
        /// True while the timer should not reload the chart. The refresh button toggles it, and the
        /// settings file stores it in the opposite sense under autorefresh.
        /// </summary>
        bool IsAutoRefreshDisabled = false;

        public void CheckAnonym()
        {
            // When data is anonymized, the chart is hidden behind lbAnon and the filters stay
            // disabled. Otherwise the chart is shown again.
            if (EncryptionSettings.AnonymizeData)
            {
                lblLoading.Hide();
                DisableFilters();
                btnRefresh.Hide();
                Cursor = Cursors.Default;
                chart.Visible = false;
                lbAnon.Visible = true;
            }
            else
            {
                btnRefresh.Show();
                // The computer list is not refilled while any of the three drop-downs is open, so
                // the items are not replaced while the user picks from them.
                if (!IsAutoRefreshDisabled && !cbSource.DroppedDown && !cbDate.DroppedDown && !cbComputer.DropDownControl.Visible)
                    LoadFilters();

                if (!chart.Visible)
                    chart.Visible = true;

                lbAnon.Visible = false;
            }
        }


        private void SetDefaults()
        {
            try
            {
                LoadDefaultCacheSettings();
                // ChartRefreshInterval is in seconds, so 30 gives an interval of 30000 ms. This
                // replaces the 10000 set by the designer.
                timerCache.Interval = ChartRefreshInterval * 1000;

                LANDETROLog.LogWarning("Logons set defaults ");

                chart.Name = "Logons";

                dtPicker.Parent = panel;
                panelHeader.BringToFront();
                dtPicker.Hide();
                panel.Show();

                cbComputer.Items.Clear();
                cbComputer.Items.Add(Resources.filterAllComputers);
                cbComputer.OnPopupClosed += new EventHandler(cbComputer_OnPopupClosed);

                cbDate.SelectedIndex = 0;
                cbSource.SelectedIndex = 0;
                // timeRange must be set before SetDateLabel, which calls Equals on it.
                timeRange = Resources.filterLast24h;
                SetDateLabel();
                // Item 1 of cbDate is rewritten with the configured day count, for example "last 7
                // days" when ChartTimeRange is 7.
                cbDate.Items[1] = String.Format(Resources.filterLastXDays, ChartTimeRange.ToString());

                XmlDocument xml = new XmlDocument();
                xml.Load(Config.DataFolder + "\\toolcfg_generalstatus.xml");

                cbSource.Text = xml.SelectSingleNode("/generalstatus/logonsevents/filters/name").InnerText;
                LANDETROLog.LogInfo("cbSource.Text " + cbSource.Text);
                cbComputer.Text = xml.SelectSingleNode("/generalstatus/logonsevents/filters/computers").InnerText;
                LANDETROLog.LogInfo("cbComputer.Text " + cbComputer.Text);

                string strDate = xml.SelectSingleNode("/generalstatus/logonsevents/filters/period").InnerText;
                LANDETROLog.LogInfo("strDate " + strDate);
                DateTime dateTime;
                // A saved specific date is added as an extra item so that setting cbDate.Text can
                // select it. Other saved texts must match an existing item.
                if (DateTime.TryParse(strDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                    cbDate.Items.Add(strDate);
                cbDate.Text = strDate;

                // "true" in the file makes this flag true, but the btnRefresh_Click call at the
                // end toggles it back to false. So a saved "true" ends with auto-refresh on, and
                // saveSettings writes "true" again for that state.
                IsAutoRefreshDisabled = xml.SelectSingleNode("/generalstatus/logonsevents/autorefresh").InnerText.Equals("true") ? true : false;

                scannedComputer = cbComputer.Text;

                // Ticks the all-computers box to match the loaded text. The check event then
                // unticks every other item.
                if (scannedComputer.Equals(Resources.filterAllComputers))
                    ((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = true;

                // Called as a toggle, not as a click. It starts the timer and flips
                // IsAutoRefreshDisabled into its working sense.
                btnRefresh_Click(null, null);
            }
            catch (Exception ex)
            {
                // Any missing node or file stops the remaining defaults at that point. The error
                // is only logged.
                LANDETROLog.LogWarning("ERROR in LOGONS: set defaults... " + ex.Message);
            }
        }

        private void cbDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The "specific date" item only opens the calendar. The load starts from
            // dtPicker_DateSelected once a date is chosen.
            if (cbDate.Text.Equals(Resources.specificDate))
            {
                dtPicker.Show();
                dtPicker.BringToFront();
                dtPicker.Focus();
            }
            else
            {
                timeRange = cbDate.Text;
                RunWorker(true);
            }

            SetDateLabel();
        }

        private void SetDateLabel()
        {
            DateTime dt = DateTime.Now;
            // For "last 24h" TryParse is skipped and dt stays at now, so the label shows today. A
            // parsed date shows that day. "Last X days" does not parse, so the label is hidden.
            if (timeRange.Equals(Resources.filterLast24h) || DateTime.TryParse(timeRange, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                lbDate.Visible = true;
                lbDate.Text = dt.ToString(FormatUtils.DateFormatShort);
            }
            else
                lbDate.Visible = false;
        }

        private void dtPicker_Leave(object sender, EventArgs e)
        {
            dtPicker.Hide();
            // If the calendar closes without a date, the combo goes back to the current range so
            // it does not stay on "specific date".
            if (cbDate.Text.Equals(Resources.specificDate))
                cbDate.Text = timeRange;
        }

        private void dtPicker_DateSelected(object sender, DateRangeEventArgs e)
        {
            // Only dates from ChartTimeRange days ago up to now are accepted. With a range of 7, a
            // date 8 days back shows the message and changes nothing.
            if (e.Start > DateTime.Now || e.Start < DateTime.Now.AddDays(-ChartTimeRange))
            {
                MessageBox.Show(string.Format(Resources.selectDateMsg, ChartTimeRange), Resources.specificDate);
                return;
            }

            // Written and parsed back with the invariant culture, so the text is month first
            // with "/" whatever the regional settings.
            timeRange = string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yy}", e.Start);

            // The three fixed items sit at indexes 0 to 2, and only one chosen date is kept, at
            // index 3. Selecting it raises cbDate_SelectedIndexChanged, which copies the text into
            // timeRange and loads.
            if (cbDate.Items.Count > 3)
                cbDate.Items.RemoveAt(3);

            cbDate.Items.Add(timeRange);
            cbDate.SelectedIndex = 3;
            dtPicker.Hide();
        }

        private void btnViewEvents_Click(object sender, EventArgs e)
        {
            // Each source index maps to a request name for the host. Any other index sends
            // nothing.
            switch (cbSource.SelectedIndex)
            {
                case 0:
                    PanelsCreator.SendRequest(Name, null, "showAllLogonsEvents");
                    break;
                case 1:
                    PanelsCreator.SendRequest(Name, null, "showSuccLogonDuringWorkHoursEvents");
                    break;
                case 2:
                    PanelsCreator.SendRequest(Name, null, "showSuccLogonOutWorkHoursEvents");
                    break;
                case 3:
                    PanelsCreator.SendRequest(Name, null, "showFailedLogonEvents");
                    break;
            }
        }

        private void cbSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index order must match the four cbSource items and the same switch in
            // btnViewEvents_Click and chart_DoubleClick.
            switch (cbSource.SelectedIndex)
            {
                case 0:
                    sqlFilter = "";
                    break;
                case 1:
                    sqlFilter = " [CATEGORY] = 1 AND [IN_WORK_HOURS] = 1 ";
                    break;
                case 2:
                    sqlFilter = " [CATEGORY] = 1 AND [IN_WORK_HOURS] = 0 ";
                    break;
                case 3:
                    sqlFilter = " [CATEGORY] = 0 ";
                    break;
            }

            // The reload waits until the chart exists. RunWorker reads chart.Visible.
            if (chart != null)
                RunWorker(true);
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Exceptions are caught here, so they never reach RunWorkerCompleted as an error.
                // A failed load leaves the previous tableLogons in place.
                if (DatabaseGateway.IsConnected)
                    LoadChartData();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogInfo("LOGONS: Error in LoadChartData ----- " + ex.Message);
            }
        }

        private void DisableFilters()
        {
            Cursor = Cursors.WaitCursor;
            panelHeader.Enabled = false;
            chart.Enabled = false;

            // The wait title is shown only during startup caching, which the timer ends on its
            // first tick.
            if (StartupCachingTimedOut == false && !EncryptionSettings.AnonymizeData)
                this.Title = Resources.TILEPleaseWait;
        }

        private void EnableFilters()
        {
            panelHeader.Enabled = true;
            lblLoading.Hide();
            Cursor = Cursors.Arrow;
            chart.Enabled = true;
            if (StartupCachingTimedOut == true)
                this.Title = Resources.TILE;

            // The hand cursor hints that a double-click opens a popup. With no rows,
            // chart_DoubleClick does nothing.
            if (tableLogons == null || tableLogons.Rows.Count == 0)
                chart.Cursor = Cursors.Arrow;
            else
                chart.Cursor = Cursors.Hand;
        }
        private void LoadChartData()
        {
            LANDETROLog.LogInfo("chart LOGONS: load data...");
            string strQuery = GetFormatedQuery();
            LANDETROLog.LogInfo("The Query : " + strQuery);
            // Runs on the worker thread and replaces the shared table. Drawing reads it later on
            // the UI thread.
            tableLogons = LoadData(strQuery);
        }

        /// <summary>
        /// Nothing loads while the chart is hidden. A user change disables the filters and sets
        /// userChangedParams. If a load is already running, no second worker starts, and the
        /// completion handler starts the next one.
        /// </summary>
        private void RunWorker(bool user)
        {
            if (!chart.Visible)
                return;

            if (user)
            {
                DisableFilters();
                userChangedParams = true;
            }

            if (!backgroundWorker.IsBusy)
                backgroundWorker.RunWorkerAsync(0);
        }

        /// <summary>
        /// Runs on the thread that started the worker. After a user-driven run, the first
        /// completion only clears the flag and starts one more load, and that second completion
        /// draws. For example, changing the source gives two loads and one draw.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!chart.Visible)
            {
                lblLoading.Hide();
                return;
            }

            if (userChangedParams)
            {
                userChangedParams = false;
                RunWorker(false);
                return;
            }

            // The filters are re-enabled only after startup caching has timed out, so the first
            // auto-loads keep the header locked.
            if (StartupCachingTimedOut == true)
                EnableFilters();
            if (chart != null)
            {
                if (!chart.Visible)
                {
                    lblLoading.Hide();
                    chart.Visible = true;
                }

                // Runs SetChartData on the chart's thread before going on, so tableLogons is not
                // replaced during drawing.
                chart.Invoke(delegateShowNewData);

                // With auto-refresh off, the computer list is refreshed after each draw, because
                // CheckAnonym skips it in that state.
                if (IsAutoRefreshDisabled)
                    LoadFilters();
            }
        }

        private void cbComputer_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Skips the event raised when the code below unticks the all-computers box itself.
            if (wasManualChecked)
            {
                wasManualChecked = false;
                return;
            }

            PresentationControls.CheckBoxComboBoxItem cbItem = (PresentationControls.CheckBoxComboBoxItem)sender;
            if (cbItem.Text.Equals(Resources.filterAllComputers))
            {
                // Ticking "all computers" unticks every specific computer. Those unticks raise
                // this event with Checked false, which falls through without action.
                if (cbItem.Checked)
                    foreach (PresentationControls.CheckBoxComboBoxItem cbI in cbComputer.CheckBoxItems)
                        if (!cbI.Text.Equals(Resources.filterAllComputers))
                            cbI.Checked = false;
            }
            else if (cbItem.Checked)
            {
                // Ticking one computer while "all" is ticked unticks "all", so the two kinds never
                // stay checked together.
                if (((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked)
                {
                    wasManualChecked = true;
                    ((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = false;
                }
            }
        }

        /// <summary>
        /// Set just before the code unticks the all-computers box. The event that follows clears
        /// it.
        /// </summary>
        bool wasManualChecked = false;
        /// <summary>
        /// Also called from cbComputer_KeyUp with null arguments. Reloads only when the selected
        /// text differs from scannedComputer.
        /// </summary>
        private void cbComputer_OnPopupClosed(object sender, EventArgs e)
        {
            bool runChartWorker = true;

            cbComputer.SelectAll();

            if (scannedComputer == cbComputer.Text)
                runChartWorker = false;

            // An empty selection stores the fixed text "xxxyyy", so the query's in-list matches
            // that text. Closing empty a second time does not reload.
            if (cbComputer.Text.Trim().Equals(""))
            {
                if (scannedComputer.Equals("xxxyyy"))
                    runChartWorker = false;
                else
                    scannedComputer = "xxxyyy";
            }
            else
                scannedComputer = cbComputer.Text;

            if (runChartWorker)
            {
                // Only when Enter triggered the close, the typed text is passed to
                // CheckFoundComboItem before loading.
                if (enterPressed)
                {
                    enterPressed = false;
                    CheckFoundComboItem((PresentationControls.CheckBoxComboBox)sender, scannedComputer);
                }
                RunWorker(true);
            }
        }

        private void backgroundWorkerLoadDefaults_DoWork(object sender, DoWorkEventArgs e)
        {
            // Lists the distinct computers seen in the last ChartTimeRange days, with the
            // all-computers entry passed along to LoadComboData.
            e.Result = LoadComboData(FormattedSqlString(sqlScannedComputers, ChartTimeRange), Resources.filterAllComputers);
        }

        /// <summary>
        /// Passed by reference so SetComboItems can keep it between loads. It is reset to -1 when
        /// the connection is refreshed or re-established.
        /// </summary>
        private int lastComputersNo = -1;
        private void backgroundWorkerLoadDefaults_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetComboItems(ref cbComputer, (List<string>)e.Result, ref lastComputersNo);
        }

        protected void SetChartData()
        {
            // The chart name carries the time range, for example "Last 24 hours.Logons" when that
            // is the range text.
            chart.Name = timeRange + ".Logons";

            SetChartData(ref chart, tableLogons, "sourceArg", "event_date");
            SetChartAjustments(ref chart, timeRange, viewType, logarithmicScale);
        }

        private delegate void DelegateShowNewData();


        /// <summary>
        /// Method names are matched case-insensitively. The timer, settings and view checks are
        /// separate if-chains, so each name is tested in all three. Every call ends with
        /// CheckAnonym and returns null, and exceptions are only logged.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            try
            {
                if (string.Compare(method, "stopChartsTimer", true) == 0)
                    timerCache.Stop();
                else if (string.Compare(method, "startChartsTimer", true) == 0)
                    timerCache.Start();

                if (string.Compare(method, "saveSettings", true) == 0)
                {
                    XmlDocument xml = new XmlDocument();
                    xml.Load(Config.DataFolder + "\\toolcfg_generalstatus.xml");

                    xml.SelectSingleNode("/generalstatus/viewtype").InnerText = selectedViewTypeIndex.ToString();
                    xml.SelectSingleNode("/generalstatus/logarithmicscale").InnerText = logarithmicScale ? "true" : "false";
                    xml.SelectSingleNode("/generalstatus/logonsevents/filters/name").InnerText = cbSource.Text;
                    xml.SelectSingleNode("/generalstatus/logonsevents/filters/computers").InnerText = cbComputer.Text;
                    // The specific-date item is saved as "last 24h", but a chosen date at index 3
                    // is saved as its text and re-added on load.
                    xml.SelectSingleNode("/generalstatus/logonsevents/filters/period").InnerText = cbDate.Text.Equals(Resources.specificDate) ? Resources.filterLast24h : cbDate.Text;
                    xml.SelectSingleNode("/generalstatus/logonsevents/autorefresh").InnerText = IsAutoRefreshDisabled ? "false" : "true";

                    xml.Save(Config.DataFolder + "\\toolcfg_generalstatus.xml");
                }
                else if (string.Compare(method, "refreshData", true) == 0)
                {
                    string iTextParam = list[0].ToString();

                    // On reconnect the computer count is reset so the next list load is applied,
                    // and the connection string is fetched again.
                    if (iTextParam.Equals("refreshConnection") || iTextParam.Equals("dbConnectionEstablished"))
                    {
                        lastComputersNo = -1;
                        DatabaseGateway.GetNewConnectionString();
                    }
                    else if(iTextParam.Equals("dbConnectionLost"))
                    {
                        // When the connection is lost, the list shrinks to the all-computers entry
                        // and the filter falls back to it.
                        cbComputer.Clear();
                        cbComputer.Items.Add(Resources.filterAllComputers);
                        scannedComputer = Resources.filterAllComputers;
                        ((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = true;
                        cbComputer.SelectedIndex = 0;
                    }

                    if (DatabaseGateway.IsConnected)
                    {
                        RunWorker(false);

                        if (!backgroundWorkerLoadDefaults.IsBusy)
                            backgroundWorkerLoadDefaults.RunWorkerAsync();

                        // A newly established connection restarts startup caching. The title shows
                        // the wait text and the header stays locked until the next timer tick.
                        if (iTextParam.Equals("dbConnectionEstablished") && !IsAutoRefreshDisabled)
                        {
                            timerCache.Stop();
                            StartupCachingTimedOut = false;
                            DisableFilters();
                            timerCache.Start();
                        }
                    }
                }
                else if (string.Compare(method, "cancelWorker", true) == 0)
                {
                    // CancelAsync only requests cancellation and does not stop a running query.
                    if (backgroundWorker.IsBusy)
                        backgroundWorker.CancelAsync();
                    if (backgroundWorkerLoadDefaults.IsBusy)
                        backgroundWorkerLoadDefaults.CancelAsync();
                }

                if (string.Compare(method, "viewTypeChanged", true) == 0)
                {
                    viewType = (DevExpress.XtraCharts.ViewType)list[0];
                    selectedViewTypeIndex = (int)list[1];
                    SetChartAjustments(ref chart, timeRange, viewType, logarithmicScale);
                }
                else if (string.Compare(method, "logarithmicScaleChanged", true) == 0)
                {
                    logarithmicScale = (bool)list[0];
                    SetChartAjustments(ref chart, logarithmicScale);
                }
                else if (string.Compare(method, "arrangeZoomForms", true) == 0)
                {
                    int width = 0;
                    int height = 0;

                    // Counts only the popups that are still open, for example 3 of 4 when one is
                    // closed.
                    int number = zoomedForms.Count;
                    for (int i = 0; i < zoomedForms.Count; i++)
                        if (zoomedForms[i].IsClosed)
                            number--;

                    if (number > 0)
                    {
                        int colNo = 0;
                        int lineNo = 0;

                        // Within number > 0 the first matched branch applies. For a number of 1
                        // the layout is 1 column and 2 rows: the popup goes on top and the main
                        // window below.
                        if (number == 0)
                        {
                            colNo = 1;
                            lineNo = 1;
                        }
                        else if (number == 1)
                        {
                            colNo = 1;
                            lineNo = 2;
                        }
                        else if (number == 2)
                        {
                            colNo = 2;
                            lineNo = 2;
                        }
                        else if (number == 3)
                        {
                            colNo = 2;
                            lineNo = 2;
                        }
                        else if (number == 8)
                        {
                            colNo = 3;
                            lineNo = 3;
                        }
                        else
                        {
                            // For 4 popups, the root is exactly 2, so it uses 2 columns and 3
                            // rows. For 5 popups, the root is 2.23, giving 2 columns, and 3×2 ≥ 6
                            // gives 3 rows. For 7 popups, the root is 2.64, giving 2 columns, and
                            // 3×2 < 8 gives 4 rows.
                            colNo = (int)Math.Truncate(Math.Sqrt((double)number));
                            if (Math.Sqrt((double)number) == colNo)
                                lineNo = colNo + 1;
                            else if ((colNo + 1) * colNo >= number + 1)
                                lineNo = colNo + 1;
                            else
                                lineNo = colNo + 2;
                        }

                        height = Screen.PrimaryScreen.WorkingArea.Height / lineNo;
                        width = Screen.PrimaryScreen.WorkingArea.Width / colNo;
                        int k = 0;
                        int j = 0;
                        int i = 0;

                        // The inner loop moves i on every pass but moves k only after a slot is
                        // used, so closed popups are skipped without taking a cell. When i reaches
                        // the popup count, the main window takes the next cell and stretches to
                        // the right edge.
                        for (j = 0; j < lineNo; j++)
                        {
                            for (k = 0; k < colNo; i++)
                            {
                                if (i < zoomedForms.Count && zoomedForms[i].IsClosed) continue;

                                if (i == zoomedForms.Count)
                                {
                                    foreach (Form f in Application.OpenForms)
                                        if (f.GetType().FullName == "LandetroAppFramework.UI.FrmMain")
                                        {
                                            f.WindowState = FormWindowState.Normal;
                                            f.Left = width * k;
                                            f.Top = height * j;
                                            f.Width = Screen.PrimaryScreen.WorkingArea.Width - f.Left;
                                            f.Height = height;
                                            f.Focus();
                                        }
                                }
                                else if (i < zoomedForms.Count)
                                {
                                    zoomedForms[i].WindowState = FormWindowState.Normal;
                                    zoomedForms[i].Left = width * k;
                                    zoomedForms[i].Top = height * j;
                                    zoomedForms[i].Width = width;
                                    zoomedForms[i].Height = height;
                                }

                                k++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogWarning("Exception: ", ex.Message);
            }

            CheckAnonym();

            return null;
        }

        private void chart_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            // Passes null when the tracked object is not a series point.
            ShowToolTip("", e.AdditionalObject as SeriesPoint);
        }

        private void LogonEventsMonitorPanel_Load(object sender, EventArgs e)
        {
            // SetDefaults runs while the chart is still visible. The chart is then hidden behind
            // the loading label, and CheckAnonym shows it again unless data is anonymized.
            SetDefaults();
            lblLoading.Show();
            lblLoading.BringToFront();
            chart.Visible = false;
            lnkHelp.BackColor = DisplayInformation.ColorTable.TabStripBackground;

            toolTipButton.SetToolTip(btnRefresh, Resources.disableAutorefresh);

            CheckAnonym();
        }

        private void LoadFilters()
        {
            if (DatabaseGateway.IsConnected)
                if (!backgroundWorkerLoadDefaults.IsBusy)
                    backgroundWorkerLoadDefaults.RunWorkerAsync();
        }

        private bool StartupCachingTimedOut = true;
        /// <summary>
        /// The first tick ends startup caching, so EnableFilters restores the normal title from
        /// then on.
        /// </summary>
        private void timerCache_Tick(object sender, EventArgs e)
        {
            LANDETROLog.LogInfo("Timer update Logon Events tick " + DateTime.Now.ToString());

            StartupCachingTimedOut = true;
            CheckAnonym();
            if (DatabaseGateway.IsConnected && !IsAutoRefreshDisabled && !EncryptionSettings.AnonymizeData)
                RunWorker(false);
        }

        /// <summary>
        /// Always starts the timer, then toggles auto-refresh. Turning it off unlocks the header at
        /// once when no load is running.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            timerCache.Start();

            if (!IsAutoRefreshDisabled)
            {
                StartupCachingTimedOut = true;

                if (!backgroundWorker.IsBusy)
                    EnableFilters();

                btnRefresh.Image = Resources.refresh_cache;
                toolTipButton.SetToolTip(btnRefresh, Resources.enableAutorefresh);
                IsAutoRefreshDisabled = true;
            }
            else
            {
                btnRefresh.Image = Resources.stop_cache;
                toolTipButton.SetToolTip(btnRefresh, Resources.disableAutorefresh);
                IsAutoRefreshDisabled = false;
            }
        }
        
        private void chart_DoubleClick(object sender, EventArgs e)
        {
            // Only a left double-click on a chart that has rows opens a popup.
            if (tableLogons == null || tableLogons.Rows.Count == 0 || ((MouseEventArgs)e).Button != MouseButtons.Left)
                return;

            string query = GetFormatedQuery();
            bool isOpen = false;

            ChartUtils chartUtils = new ChartUtils();
            // The popup title is built from the tile text with only its first letter kept in upper
            // case, then the date, the source name and the computers. An open popup with the same
            // title is brought forward instead of creating a second one.
            string title = Resources.TILE[0] + Resources.TILE.Substring(1, Resources.TILE.Length - 1).ToLower(CultureInfo.InvariantCulture) + chartUtils.GetDate(timeRange);
            switch (cbSource.SelectedIndex)
            {
                case 0:
                    title += Resources.chartTitleAllLogons;
                    break;
                case 1:
                    title += Resources.chartTitleSuccsLogonsDuringWorkHours;
                    break;
                case 2:
                    title += Resources.chartTitleSuccsLogonsOutWorkHours;
                    break;
                case 3:
                    title += Resources.chartTitleFailedLogons;
                    break;
            }
            title += Resources.chartTitleComputers + ": " + (scannedComputer.Equals(Resources.filterAllComputers) ? Resources.filterAll : scannedComputer);
            try
            {
                foreach (Form f in zoomedForms)
                    if (title == ((PopupChartWindow)f).Title && !f.IsDisposed)
                    {
                        isOpen = true;
                        f.Show();
                        f.BringToFront();
                    }
            }
            catch (Exception) { }

            if (!isOpen)
            {
                PopupChartWindow pwp = new PopupChartWindow(this, GetFormatedQuery());
                pwp.SetChartParams(timeRange, tableLogons, "sourceArg", "event_date", selectedViewTypeIndex, logarithmicScale);
                pwp.Icon = Resources.esm;
                pwp.Text = title;
                zoomedForms.Add(pwp);
                pwp.Show();
            }
        }

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The topic id is looked up once and then reused. Help errors are ignored.
                if (helpTopicGeneral == null)
                    helpTopicGeneral = LoadHelpTopics("ImportantLogonEventsTopicId");

                LaunchHelp(helpTopicGeneral);
            }
            catch (Exception)
            {
            }
        }

        private void chart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
        {
            // Keeps only the text after the last backslash, so "DOMAIN\PC1" shows as "PC1". Text
            // without a backslash is unchanged.
            string[] args = e.LegendText.Split('\\');
            e.LegendText = args[args.Length - 1];
        }

        bool enterPressed = false;
        private void cbComputer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Pressing Enter applies the typed selection at once, through the same path as
                // closing the popup.
                enterPressed = true;
                cbComputer_OnPopupClosed(sender, null);
            }
        }

        void btnRefresh_MouseEnter(object sender, EventArgs e)
        {
            btnRefresh.Cursor = Cursors.Arrow;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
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
        /// The series are built from the bound table: RULE_NAME splits the series, event_date gives
        /// the arguments and RULES# gives the stacked bar values. The timer interval set here is
        /// replaced in SetDefaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogonEventsMonitorPanel));
            PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.StackedBarSeriesLabel stackedBarSeriesLabel1 = new DevExpress.XtraCharts.StackedBarSeriesLabel();
            DevExpress.XtraCharts.StackedBarSeriesView stackedBarSeriesView1 = new DevExpress.XtraCharts.StackedBarSeriesView();
            this.panel = new System.Windows.Forms.Panel();
            this.lbAnon = new System.Windows.Forms.Label();
            this.lblLoading = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.cbComputer = new PresentationControls.CheckBoxComboBox();
            this.btnViewEvents = new System.Windows.Forms.Button();
            this.lbDate = new System.Windows.Forms.Label();
            this.cbSource = new System.Windows.Forms.ComboBox();
            this.dtPicker = new System.Windows.Forms.MonthCalendar();
            this.cbDate = new System.Windows.Forms.ComboBox();
            this.chart = new DevExpress.XtraCharts.ChartControl();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerLoadDefaults = new System.ComponentModel.BackgroundWorker();
            this.timerCache = new System.Windows.Forms.Timer(this.components);
            this.toolTipButton = new System.Windows.Forms.ToolTip(this.components);
            this.lnkHelp = new System.Windows.Forms.LinkLabel();
            this.pnlClient.SuspendLayout();
            this.panel.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.panel);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            // 
            // panel
            // 
            this.panel.Controls.Add(this.lbAnon);
            this.panel.Controls.Add(this.lblLoading);
            this.panel.Controls.Add(this.btnRefresh);
            this.panel.Controls.Add(this.panelHeader);
            this.panel.Controls.Add(this.chart);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // lbAnon
            // 
            resources.ApplyResources(this.lbAnon, "lbAnon");
            this.lbAnon.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lbAnon.Name = "lbAnon";
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnRefresh.Image = global::EventsManagerStatus.Properties.Resources.stop_cache;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Tag = "refresh";
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.btnRefresh.MouseEnter += new System.EventHandler(this.btnRefresh_MouseEnter);
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.Controls.Add(this.cbComputer);
            this.panelHeader.Controls.Add(this.btnViewEvents);
            this.panelHeader.Controls.Add(this.lbDate);
            this.panelHeader.Controls.Add(this.cbSource);
            this.panelHeader.Controls.Add(this.dtPicker);
            this.panelHeader.Controls.Add(this.cbDate);
            this.panelHeader.Name = "panelHeader";
            // 
            // cbComputer
            // 
            this.cbComputer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbComputer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbComputer.CheckBoxProperties = checkBoxProperties1;
            this.cbComputer.DisplayMemberSingleItem = "";
            this.cbComputer.FormattingEnabled = true;
            resources.ApplyResources(this.cbComputer, "cbComputer");
            this.cbComputer.Name = "cbComputer";
            this.cbComputer.CheckBoxCheckedChanged += new System.EventHandler(this.cbComputer_CheckBoxCheckedChanged);
            this.cbComputer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbComputer_KeyUp);
            // 
            // btnViewEvents
            // 
            resources.ApplyResources(this.btnViewEvents, "btnViewEvents");
            this.btnViewEvents.Name = "btnViewEvents";
            this.btnViewEvents.UseVisualStyleBackColor = true;
            this.btnViewEvents.Click += new System.EventHandler(this.btnViewEvents_Click);
            // 
            // lbDate
            // 
            resources.ApplyResources(this.lbDate, "lbDate");
            this.lbDate.Name = "lbDate";
            // 
            // cbSource
            // 
            this.cbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSource.FormattingEnabled = true;
            this.cbSource.Items.AddRange(new object[] {
            resources.GetString("cbSource.Items"),
            resources.GetString("cbSource.Items1"),
            resources.GetString("cbSource.Items2"),
            resources.GetString("cbSource.Items3")});
            resources.ApplyResources(this.cbSource, "cbSource");
            this.cbSource.Name = "cbSource";
            this.cbSource.SelectedIndexChanged += new System.EventHandler(this.cbSource_SelectedIndexChanged);
            // 
            // dtPicker
            // 
            resources.ApplyResources(this.dtPicker, "dtPicker");
            this.dtPicker.Name = "dtPicker";
            this.dtPicker.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.dtPicker_DateSelected);
            this.dtPicker.Leave += new System.EventHandler(this.dtPicker_Leave);
            // 
            // cbDate
            // 
            this.cbDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDate.FormattingEnabled = true;
            this.cbDate.Items.AddRange(new object[] {
            resources.GetString("cbDate.Items"),
            resources.GetString("cbDate.Items1"),
            resources.GetString("cbDate.Items2")});
            resources.ApplyResources(this.cbDate, "cbDate");
            this.cbDate.Name = "cbDate";
            this.cbDate.SelectedIndexChanged += new System.EventHandler(this.cbDate_SelectedIndexChanged);
            // 
            // chart
            // 
            resources.ApplyResources(this.chart, "chart");
            this.chart.BorderOptions.Visible = false;
            xyDiagram1.AxisX.Color = System.Drawing.Color.Black;
            xyDiagram1.AxisX.GridLines.Visible = true;
            xyDiagram1.AxisX.InterlacedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            xyDiagram1.AxisX.Label.Antialiasing = true;
            xyDiagram1.AxisX.Label.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
            xyDiagram1.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
            xyDiagram1.AxisX.Range.SideMarginsEnabled = true;
            xyDiagram1.AxisX.Tickmarks.MinorVisible = false;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.Color = System.Drawing.Color.Black;
            xyDiagram1.AxisY.InterlacedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            xyDiagram1.AxisY.Label.Antialiasing = true;
            xyDiagram1.AxisY.Label.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font1")));
            xyDiagram1.AxisY.Range.ScrollingRange.SideMarginsEnabled = true;
            xyDiagram1.AxisY.Range.SideMarginsEnabled = true;
            xyDiagram1.AxisY.Tickmarks.MinorVisible = false;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.DefaultPane.BackColor = System.Drawing.Color.White;
            xyDiagram1.DefaultPane.BorderColor = System.Drawing.Color.Black;
            xyDiagram1.DefaultPane.Shadow.Visible = true;
            this.chart.Diagram = xyDiagram1;
            this.chart.Legend.Antialiasing = true;
            this.chart.Legend.Border.Color = System.Drawing.Color.Black;
            this.chart.Legend.Font = ((System.Drawing.Font)(resources.GetObject("chart.Legend.Font")));
            this.chart.Name = "chart";
            this.chart.PaletteName = "Palette 1";
            this.chart.PaletteRepository.Add("Palette 1", new DevExpress.XtraCharts.Palette("Palette 1", DevExpress.XtraCharts.PaletteScaleMode.Repeat, new DevExpress.XtraCharts.PaletteEntry[] {
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(170)))), ((int)(((byte)(255))))), System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(170)))), ((int)(((byte)(255)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(100)))), ((int)(((byte)(146))))), System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(100)))), ((int)(((byte)(146)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(76)))), ((int)(((byte)(26))))), System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(76)))), ((int)(((byte)(26)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(184)))), ((int)(((byte)(77))))), System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(184)))), ((int)(((byte)(77)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(147)))), ((int)(((byte)(240))))), System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(147)))), ((int)(((byte)(240)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(0)))), ((int)(((byte)(191))))), System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(191)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(100)))), ((int)(((byte)(0))))), System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(0)))), ((int)(((byte)(146)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(76)))), ((int)(((byte)(26))))), System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(76)))), ((int)(((byte)(26)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(0)))), ((int)(((byte)(77))))), System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(184)))), ((int)(((byte)(77)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(0)))), ((int)(((byte)(240))))), System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(0)))), ((int)(((byte)(240))))))}));
            this.chart.SeriesDataMember = "RULE_NAME";
            this.chart.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            this.chart.SeriesTemplate.ArgumentDataMember = "event_date";
            resources.ApplyResources(stackedBarSeriesLabel1, "stackedBarSeriesLabel1");
            stackedBarSeriesLabel1.Visible = false;
            this.chart.SeriesTemplate.Label = stackedBarSeriesLabel1;
            this.chart.SeriesTemplate.ValueDataMembersSerializable = "RULES#";
            stackedBarSeriesView1.Shadow.Visible = true;
            this.chart.SeriesTemplate.View = stackedBarSeriesView1;
            this.chart.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.chart_ObjectHotTracked);
            this.chart.CustomDrawSeries += new DevExpress.XtraCharts.CustomDrawSeriesEventHandler(this.chart_CustomDrawSeries);
            this.chart.DoubleClick += new System.EventHandler(this.chart_DoubleClick);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // backgroundWorkerLoadDefaults
            // 
            this.backgroundWorkerLoadDefaults.WorkerSupportsCancellation = true;
            this.backgroundWorkerLoadDefaults.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadDefaults_DoWork);
            this.backgroundWorkerLoadDefaults.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadDefaults_RunWorkerCompleted);
            // 
            // timerCache
            // 
            this.timerCache.Interval = 10000;
            this.timerCache.Tick += new System.EventHandler(this.timerCache_Tick);
            // 
            // lnkHelp
            // 
            resources.ApplyResources(this.lnkHelp, "lnkHelp");
            this.lnkHelp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(235)))), ((int)(((byte)(247)))));
            this.lnkHelp.Image = global::EventsManagerStatus.Properties.Resources.help;
            this.lnkHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkHelp.Name = "lnkHelp";
            this.lnkHelp.TabStop = true;
            this.lnkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            // 
            // LogonEventsMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lnkHelp);
            this.Name = "LogonEventsMonitorPanel";
            this.Load += new System.EventHandler(this.LogonEventsMonitorPanel_Load);
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.Controls.SetChildIndex(this.lnkHelp, 0);
            this.pnlClient.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
