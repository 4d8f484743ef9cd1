/*
 * Charts network events with event id 5156 for the Network Activity panel, reading them from the
 * cache_netfiltering table and narrowing them by direction, period, computers, ports,
 * applications, users and protocols. Each filter choice is kept as text; GetFormatedQuery turns
 * those texts into a SQL condition, backgroundWorker runs it through LoadChartData on a worker
 * thread, and the completion handler draws tableNetFiltering. For two view modes the completion
 * handler also starts an IP lookup worker that fills ipInfos for the chart tooltips, and five more
 * workers refill the check-box combos from distinct cache values. OnRequest carries the host's
 * commands: timer control, saving filters to XML, connection changes and chart view changes;
 * timerCache drives auto refresh. SetDefaults, run on Load, restores the saved filters, and it
 * must run before any query, because GetFormatedQuery returns an empty query while the computer or
 * port text is still empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CommonUtils;
using DevExpress.XtraCharts;
using EventsManagerStatus.Charts;
using EventsManagerStatus.DatabaseModel;
using EventsManagerStatus.MonitorPanels;
using EventsManagerStatus.Properties;
using LandetroAppFramework.UI.ToolStrips;
using IpLookup;
using PresentationControls;
using selmcrmi;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
    public class NetworkEventsMonitorPanel : MonitorPanel
    {
        /// <summary>
        /// Maps each distinct first-column value of the chart table to its lookup text, or to ""
        /// when the lookup gave nothing useful. The field stays null until WhoIsIPs first runs, so
        /// its readers check for null.
        /// </summary>
        private Dictionary<string, string> ipInfos;
        // Guards ipInfos between the IP lookup worker, which adds to it, and the tooltips on the
        // UI thread, which read it.
        private object ipInfosLock = new object();

        /// <summary>
        /// Help topic id, loaded on the first help link click and reused on later clicks.
        /// </summary>
        private string helpTopicGeneral;
        #region delegates
        /// <summary>
        /// Lets the chart query's completion handler run SetChartData through chart.Invoke.
        /// </summary>
        private delegate void DelegateShowNewData();
        private DelegateShowNewData delegateShowNewData;
        #endregion

        #region Queries
        //for NetFiltering cache

        private string sqlCacheNetFiltering = "with CacheData as ( select ID,EVENTID,event_date,EVENT_TIME, [APPNAME] =  case charindex('@02@',rel_ext_tags) when 0 then 'N/A' else replace(lower(substring(rel_ext_tags, charindex('@02@',rel_ext_tags) +4,charindex('~02~',rel_ext_tags)-charindex('@02@',rel_ext_tags)-4)),'.exe','') end , PORT =  case      when charindex('@03@inbound',rel_ext_tags,0) > 0 then  \t\tcase            when charindex('@05@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@05@',rel_ext_tags) +4,charindex('~05~',rel_ext_tags)-charindex('@05@',rel_ext_tags)-4))           else 'N/A'         end      when charindex('@03@outbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@07@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@07@',rel_ext_tags) +4,charindex('~07~',rel_ext_tags)-charindex('@07@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      else ''  end , SOURCEADDR =  case      when charindex('@03@inbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@06@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@06@',rel_ext_tags) +4,charindex('~06~',rel_ext_tags)-charindex('@06@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      when charindex('@03@outbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@04@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@04@',rel_ext_tags) +4,charindex('~04~',rel_ext_tags)-charindex('@04@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      else ''  end , DESTADDR =  case      when charindex('@03@inbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@04@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@04@',rel_ext_tags) +4,charindex('~04~',rel_ext_tags)-charindex('@04@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      when charindex('@03@outbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@06@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@06@',rel_ext_tags) +4,charindex('~06~',rel_ext_tags)-charindex('@06@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      else ''  end ,  DIRECTION =  case  when charindex('@03@inbound',rel_ext_tags,0) > 0 then 0 when charindex('@03@outbound',rel_ext_tags,0) > 0 then 1 else -1 end , PROTOCOL =  case       when charindex('@08@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@08@',rel_ext_tags) +4,charindex('~08~',rel_ext_tags)-charindex('@08@',rel_ext_tags)-4))      else 'N/A' end  ,COMPUTER,USERNAME, ROW_NUMBER() OVER (order by event_date desc ) AS 'ROWNUMBER'  from events  with (nolock) where [EVENTID] = 5156   AND event_date>=DateAdd(day,-{0},'{1} 12:00')  AND (NOT EXISTS (select id from cache_netfiltering where events.id=cache_netfiltering.id)) ) insert into cache_netfiltering (ID,EVENTID,event_date,EVENT_TIME,APPNAME,PORT,SOURCEADDR,DESTADDR,DIRECTION,PROTOCOL,COMPUTER,USERNAME) select ID,EVENTID,event_date,EVENT_TIME,APPNAME,PORT,SOURCEADDR,DESTADDR,DIRECTION,PROTOCOL,COMPUTER,USERNAME from CacheData where CacheData.ROWNUMBER<=5000 ";

        /// <summary>
        /// Deletes cached rows whose id no longer exists in the events table, so the cache holds no
        /// row without a source event.
        /// </summary>
        private string sqlCacheSynchronize = "delete from cache_netfiltering " +
            " where not exists ( select id from events "
            + "  where cache_netfiltering.id=events.id )";

        private const int sleepTime = 300; //how long between to check-box combo refreshes
        private const string recsToCache = "10000";

        // building columns name from tags e.g. rel_ext_tags like '%@6@%') and @6@
        private const string sqlRipAppName =
            " case charindex('@02@',rel_ext_tags) " +
            "when 0 then 'N/A' " +
            "else replace(lower(substring(rel_ext_tags, charindex('@02@',rel_ext_tags) +4,charindex('~02~',rel_ext_tags)-charindex('@02@',rel_ext_tags)-4)),'.exe','') " +
            "end ";

        private const string sqlRipProtocol =
            " case       when charindex('@08@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@08@',rel_ext_tags) +4,charindex('~08~',rel_ext_tags)-charindex('@08@',rel_ext_tags)-4))      else 'N/A' end ";

        //process direction
        private const string sqlRipPort =
            " case      when charindex('@03@inbound',rel_ext_tags,0) > 0 then  \t\tcase            when charindex('@05@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@05@',rel_ext_tags) +4,charindex('~05~',rel_ext_tags)-charindex('@05@',rel_ext_tags)-4))           else 'N/A'         end      when charindex('@03@outbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@07@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@07@',rel_ext_tags) +4,charindex('~07~',rel_ext_tags)-charindex('@07@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      else ''  end ";

        private const string sqlRipSourceADDR =
            " case      when charindex('@03@inbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@06@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@06@',rel_ext_tags) +4,charindex('~06~',rel_ext_tags)-charindex('@06@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      when charindex('@03@outbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@04@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@04@',rel_ext_tags) +4,charindex('~04~',rel_ext_tags)-charindex('@04@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      else ''  end ";

        /// <summary>
        /// Uses the same two markers as the source expression but swapped, so one stored field
        /// lands in the source column for one direction and in the destination column for the
        /// other.
        /// </summary>
        private const string sqlRipDestADDR =
            " case      when charindex('@03@inbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@04@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@04@',rel_ext_tags) +4,charindex('~04~',rel_ext_tags)-charindex('@04@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      when charindex('@03@outbound',rel_ext_tags,0) > 0 then  \t\tcase  \t\t\twhen charindex('@06@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@06@',rel_ext_tags) +4,charindex('~06~',rel_ext_tags)-charindex('@06@',rel_ext_tags)-4)) \t\t\telse 'N/A'         end      else ''  end ";

        /// <summary>
        /// The codes are 0 for inbound, 1 for outbound and -1 for neither. They match cbDirection's
        /// item indexes, which GetFormatedQuery writes into its "direction=" condition.
        /// </summary>
        private const string sqlRipDirection =
            " case  when charindex('@03@inbound',rel_ext_tags,0) > 0 then 0 when charindex('@03@outbound',rel_ext_tags,0) > 0 then 1 else -1 end ";

        /// <summary>
        /// FormattedSqlString fills {0} with the day count and {1} with the end date expression.
        /// The window starts after {1} minus {0} days and ends at {1} inclusive. The distinct,
        /// sorted computer names feed cbComputer.
        /// </summary>
        private const string sqlScannedComputers = "select distinct computer from cache_netfiltering WITH (nolock)  where (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1})  order by computer asc";

        /// <summary>
        /// Uses the same date window as the computer list, giving the distinct application names
        /// shown in cbApps.
        /// </summary>
        private const string sqlApplications = "select distinct appname from cache_netfiltering  WITH (nolock)   where (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1})  order by appname asc";

        /// <summary>
        /// Uses the same date window, giving the distinct user names shown in cbUsers.
        /// </summary>
        private const string sqlUsers = "select distinct username from cache_netfiltering  WITH (nolock)  where (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1})  order by username asc";

        /// <summary>
        /// Uses the same date window, giving the distinct protocol values passed to the protocols
        /// completion handler.
        /// </summary>
        private const string sqlProtocols = "select distinct protocol from cache_netfiltering  WITH (nolock)  where (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1})  order by protocol asc";

        /// <summary>
        /// Returns the ten most frequent ports across the whole cache, with no date window. The
        /// order among ports with equal counts is not fixed by the query.
        /// </summary>
        private const string sqlPortsList = "with Top10 as (     select port, freq = count(*) from cache_netfiltering group by port ) select top 10 port from Top10 order by freq desc ";

        #endregion

        #region Fields

        private Dictionary<string, List<List<int>>> machineStatsTable = new Dictionary<string, List<List<int>>>();
        /// <summary>
        /// Maps each view-mode display text to the cache column charted on the argument axis.
        /// SetDefaults fills it, and cbViewMode_SelectedIndexChanged looks up the combo text here,
        /// which throws for a text that is not a key.
        /// </summary>
        private Dictionary<string, string> dictSourceArg = new Dictionary<string, string>();

        /// <summary>
        /// Maps a known-port item text "name (number)" to its number. The entries come from
        /// toolcfg_knownports.xml, and GetFormatedQuery uses them to swap item texts for numbers.
        /// </summary>
        private Dictionary<string, string> dictPorts = new Dictionary<string, string>();
        /// <summary>
        /// Maps "Description (Decimal)" to "Decimal|Decimal", built from
        /// toolcfg_knownprotocols.xml. GetFormatedQuery uses it to swap protocol texts before it
        /// strips everything but digits, commas, pipes and spaces.
        /// </summary>
        private Dictionary<string, string> dictProtocols = new Dictionary<string, string>();

        /// <summary>
        /// This field and the four after sourceArg hold the last applied text of each check-box
        /// combo, with items separated by ", " as the combo shows them. They are "" until
        /// SetDefaults runs, and "xxxyyy" after a combo was closed with empty text.
        /// </summary>
        private string scannedComputer = "";
        /// <summary>
        /// Holds the cache column name taken from dictSourceArg for the current view mode.
        /// </summary>
        private string sourceArg = "";
        private string port = "";
        private string app = "";
        private string user = "";
        private string protocol = "";
        /// <summary>
        /// Holds the WHERE condition text, rebuilt from scratch on every GetFormatedQuery call.
        /// </summary>
        private string filters = "";
        /// <summary>
        /// Each LoadChartData replaces this table on the worker thread. It is then drawn, handed to
        /// the zoom popup, and walked by WhoIsIPs.
        /// </summary>
        private DataTable tableNetFiltering = new DataTable("NetFiltering");
        /// <summary>
        /// Holds Resources.filterLast24h, the "last X days" item text, or a picked date in MM/dd/yy
        /// form. SetDateLabel and SetChartAjustments read it.
        /// </summary>
        private string timeRange;
        /// <summary>
        /// StopQuery pumps messages until this becomes true or the chart worker stops.
        /// </summary>
        private bool IsQueryInExecution = false;

        private DateTime StartTime = DateTime.Now;
        /// <summary>
        /// Starts true. It is set false when the database connection is established with auto
        /// refresh on, and set true by every timer tick. While it is false, DisableFilters shows
        /// the "please wait" title and the completion handler leaves the filters disabled.
        /// </summary>
        private bool StartupCachingTimedOut = true;

        /// <summary>
        /// Holds the view type index passed to the zoom popup; the viewTypeChanged request updates
        /// it.
        /// </summary>
        private int selectedViewTypeIndex = 2;
        private ViewType viewType;
        private bool logarithmicScale=false;

        /// <summary>
        /// Uses 0 for inbound and 1 for outbound, the same as cbDirection's index and the cache
        /// DIRECTION codes.
        /// </summary>
        private int direction;
        /// <summary>
        /// Counters handed by reference to SetComboItems for the four filled combos. A refreshData
        /// request for a new connection resets them to -1.
        /// </summary>
        private int lastComputersNo = -1, lastAppsNo = -1, lastUsersNo = -1, lastProtocolsNo = -1;
        /// <summary>
        /// While set, the completion handler reruns the query instead of drawing. This makes sure a
        /// filter change made during a running query is picked up.
        /// </summary>
        private bool userChangedParams = false; //true when an filter is changed by the user
        /// <summary>
        /// Toggled by btnRefresh_Click. The XML stores the inverse: "true" there means auto refresh
        /// is on. On load, "true" sets this flag true, and the btnRefresh_Click call then flips it
        /// to false.
        /// </summary>
        private bool IsAutoRefreshDisabled = false;
        private bool onePortSelectedOnly = false;

        // required for 'select all' check boxes
        private bool wasManualChecked;
        /// <summary>
        /// Set by the Return key handlers just before they call a popup-closed handler directly.
        /// The handler then runs CheckFoundComboItem.
        /// </summary>
        private bool enterPressed;

        private System.ComponentModel.IContainer components = null;
        private EventsManagerStatus.Charts.TodayEventsCountChart todayEventsCountChart;
        private System.Windows.Forms.Panel panel;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.MonthCalendar dtPicker;
        private System.Windows.Forms.ComboBox cbDate;
        private System.Windows.Forms.ComboBox cbDirection;
        private System.Windows.Forms.Label lbDate;
        private PresentationControls.CheckBoxComboBox cbComputer;
        /// <summary>
        /// Starts with the designer interval; SetDefaults replaces it with ChartRefreshInterval
        /// seconds.
        /// </summary>
        private System.Windows.Forms.Timer timerCache;
        private PresentationControls.CheckBoxComboBox cbPorts;
        private System.ComponentModel.BackgroundWorker backgroundWorkerLoadComputers;
        private System.ComponentModel.BackgroundWorker backgroundWorkerLoadPorts;
        private PresentationControls.CheckBoxComboBox cbApps;
        private System.ComponentModel.BackgroundWorker backgroundWorkerLoadApps;
        private System.Windows.Forms.ComboBox cbViewMode;
        private PresentationControls.CheckBoxComboBox cbUsers;
        private System.ComponentModel.BackgroundWorker backgroundWorkerLoadUsers;
        private PresentationControls.CheckBoxComboBox cbProtocols;
        private System.ComponentModel.BackgroundWorker backgroundWorkerProtocols;
        private System.Windows.Forms.Button btnViewEvents;
        private System.Windows.Forms.Button btnRefresh;
        /// <summary>
        /// Has no completion handler; GetWhoIsInfo checks IsBusy to tell whether ipInfos is still
        /// being filled.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerIpLookup;
        private System.Windows.Forms.ToolTip toolTipButton;
        private System.Windows.Forms.LinkLabel lnkHelp;
        private DevExpress.XtraCharts.ChartControl chart;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.Label lbAnon;
        #endregion Fields

        #region Inherited Methods

        #region Constructors
        /// <summary>
        /// Constructor of Network Activity monitor panel
        /// </summary>
        public NetworkEventsMonitorPanel()
        {
            // Must run first, because the following lines subscribe to chart events and load the
            // layout into the chart the designer creates.
            InitializeComponent();
            delegateShowNewData += new DelegateShowNewData(this.SetChartData);
            this.chart.ObjectHotTracked += new HotTrackEventHandler(chart_ObjectHotTracked);
            chart.CustomDrawSeries += new CustomDrawSeriesEventHandler(this.chart_CustomDrawSeries);
            // A double click on the chart opens or re-shows the zoom window through chart_Click.
            this.chart.DoubleClick += new EventHandler(this.chart_Click);
            // restore saved chart layout
            chart.LoadFromFile(selmcrmi.Config.DataFolder + "\\toolcfg_chartdefaultlayout.xml");
        }
        #endregion

        // show only the last part of the series names in the chart legend
        private void chart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
        {
            string label = e.LegendText;
            // A legend text "Net\PC1" splits into "Net" and "PC1", and only "PC1" is shown. A text
            // without a backslash is kept whole.
            string[] str = label.Split('\\');

            e.LegendText = str[str.Length - 1];
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a '...' SQL literal; for example,
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Keeps only digits, commas, pipes and spaces. For example, "80, 443|x(" becomes "80,
        /// 443|", so port and protocol names that were not mapped to numbers drop out of the IN
        /// list.
        /// </summary>
        private static string KeepNumericList(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
                if ((c >= '0' && c <= '9') || c == ',' || c == '|' || c == ' ')
                    sb.Append(c);
            return sb.ToString();
        }

        /// <summary>
        /// Builds the chart query from the filter fields and also stores the condition in the
        /// filters field. Each combo contributes a condition only when its text is set and does not
        /// contain that combo's "All" entry. The conditions are joined with AND, the direction test
        /// is added last, and FormattedSqlString wraps the result with the time range and the
        /// charted column over cache_netfiltering.
        /// </summary>
        protected String GetFormatedQuery()
        {
            string computerConditionFilter = "";
            string portConditionFilter = "";
            string protocolsConditionFilter = "";
            string appConditionFilter = "";
            string userConditionFilter = "";

            // Clears the field first, so text from an earlier call cannot leak into this
            // condition.
            filters = "";

            string localPort = port;
            string localScannedComputer = scannedComputer;
            string localApp = app;
            string localUser = user;
            string localProtocol = protocol;

            // Both texts are "" only before SetDefaults has copied the combo texts, so no query is
            // built then.
            if (port.Equals("") || scannedComputer.Equals(""))
                return "";

            // A text such as "PC1, PC2" becomes " computer in ('PC1','PC2') ". Any text that
            // contains the All entry adds no condition.
            if (!localScannedComputer.Equals("") &&
                    localScannedComputer.IndexOf(Resources.filterAllComputers) < 0)
                computerConditionFilter = " computer in ('" + EscapeSqlText(localScannedComputer).Replace(", ", "','") + "') ";

            if (!localPort.Equals("") &&
                    localPort.IndexOf(Resources.filterAllPorts) < 0)
            {
                // Wrapping the text in commas lets each item be matched as ",item," without
                // hitting part of another item. For example, "http (80), 8080" becomes ",http
                // (80),8080," and then ",80,8080," once the known-port text is swapped.
                portConditionFilter = "," + localPort.Replace(", ", ",") + ",";

                foreach (KeyValuePair<string, string> itemPort in dictPorts)
                    portConditionFilter = portConditionFilter.Replace("," + itemPort.Key + ",", "," + itemPort.Value + ",");

                // Strips the outer commas again, so ",80,8080," becomes "80,8080" and finally "
                // port in ( 80,8080 ) ".
                portConditionFilter = portConditionFilter.Remove(0, 1);
                portConditionFilter = portConditionFilter.Remove(portConditionFilter.Length - 1, 1);
                portConditionFilter = string.Format(" port in ( {0} ) ", KeepNumericList(portConditionFilter));
            }

            if (!localProtocol.Equals("") &&
                    localProtocol.IndexOf(Resources.filterAllProtocols) < 0)
            {
                // Uses the same comma wrapping as the ports. A known protocol text "X (6)" becomes
                // ",6|6," and ends as " protocol in ( 6|6 ) ".
                protocolsConditionFilter = "," + localProtocol.Replace(", ", ",") + ",";

                foreach (KeyValuePair<string, string> itemProtocol in dictProtocols)
                    protocolsConditionFilter = protocolsConditionFilter.Replace("," + itemProtocol.Key + ",", "," + itemProtocol.Value + ",");
                protocolsConditionFilter = protocolsConditionFilter.Remove(0, 1);
                protocolsConditionFilter = protocolsConditionFilter.Remove(protocolsConditionFilter.Length - 1, 1);
                protocolsConditionFilter = string.Format(" protocol in ( {0} ) ", KeepNumericList(protocolsConditionFilter));
            }

            if (!localApp.Equals("") &&
                       localApp.IndexOf(Resources.filterAllApps) < 0)
            {
                // Normalizes the separators before escaping, so "a, b" becomes "a,b". It then
                // turns into " (appname like '%a' OR appname like '%b') ", which matches names
                // ending in each entry.
                localApp = EscapeSqlText(localApp.Replace(", ", ","));
                appConditionFilter = " (appname like '%" + localApp.Replace(",", "' OR appname like '%") + "') ";
            }

            if (!localUser.Equals("") &&
                    localUser.IndexOf(Resources.filterAllUsers) < 0)
            {
                // Users get the same treatment as applications: each comma-separated name becomes
                // one like '%name' test, joined by OR.
                localUser = EscapeSqlText(localUser.Replace(", ", ","));
                userConditionFilter = " (username like '%" + localUser.Replace(",", "' OR username like '%") + "') ";
            }

            // Each step adds " AND " only when both the text so far and the new condition are
            // non-empty, so empty filters leave no dangling AND.
            filters = computerConditionFilter + (!(string.IsNullOrEmpty(computerConditionFilter)) && !(string.IsNullOrEmpty(portConditionFilter)) ? " AND " : "") + portConditionFilter;
            filters = filters + (!(string.IsNullOrEmpty(filters)) && !(string.IsNullOrEmpty(appConditionFilter)) ? " AND " : "") + appConditionFilter;
            filters = filters + (!(string.IsNullOrEmpty(filters)) && !(string.IsNullOrEmpty(userConditionFilter)) ? " AND " : "") + userConditionFilter;
            filters = filters + (!(string.IsNullOrEmpty(filters)) && !(string.IsNullOrEmpty(protocolsConditionFilter)) ? " AND " : "") + protocolsConditionFilter;
            // The direction test is always appended, for example " direction=1", so the condition
            // reaches FormattedSqlString with a trailing " AND ".
            filters = filters + (!(string.IsNullOrEmpty(filters)) ? " AND " : "") + " direction=" + direction;

            if (string.IsNullOrEmpty(filters))
                return FormattedSqlString(timeRange, sourceArg, filters, "cache_netfiltering");
            else
                return FormattedSqlString(timeRange, sourceArg, filters + " AND ", "cache_netfiltering");
        }

        #region Methods
        /// <summary>
        /// Restores the panel's defaults and saved filters, then applies the saved auto-refresh
        /// state. Any exception, such as a missing XML file or node, is logged and skips every
        /// remaining step.
        /// </summary>
        private void SetDefaults()
        {
            try
            {
                LoadDefaultCacheSettings();

                // ChartRefreshInterval is in seconds; 30 gives an interval of 30000 ms.
                this.timerCache.Interval = MonitorPanel.ChartRefreshInterval * 1000;
                this.chart.Name = "SystemServices";
                // Item 1 of the period combo shows the configured day count through the
                // filterLastXDays format.
                cbDate.Items[1] = string.Format(Resources.filterLastXDays, MonitorPanel.ChartTimeRange);
                // set parent for monthcalendar to avoid hiding it when thr user refreshes the panel
                this.dtPicker.Parent = panel;
                // The calendar stays hidden until "specific date" is chosen in cbDate.
                this.dtPicker.Hide();
                // this panel is already hidden by default because query can
                // take some time to execute
                this.panel.Show();
                // initialize combo boxes
                dictSourceArg.Clear();
                // This must be filled before cbViewMode.SelectedIndex is set below. That
                // assignment raises cbViewMode_SelectedIndexChanged, which looks its text up in
                // this dictionary.
                dictSourceArg.Add(Resources.networkApplications, "appname");
                dictSourceArg.Add(Resources.networkSourceAddresses, "SOURCEADDR");
                dictSourceArg.Add(Resources.networkDestinationAddresses, "DESTADDR");
                dictSourceArg.Add(Resources.networkProtocols, "PROTOCOL");
                dictSourceArg.Add(Resources.networkComputers, "computer");
                dictSourceArg.Add(Resources.networkUsers, "username");
                dictSourceArg.Add(Resources.networkPorts, "port");
                cbComputer.Items.Clear();
                cbComputer.Items.Add(Resources.filterAllComputers);
                // The popup-closed handlers are attached here and not in the designer; each change
                // of a combo's selection reaches RunWorker through them.
                cbComputer.OnPopupClosed += new EventHandler(this.cbComputer_OnPopupClosed);
                cbPorts.OnPopupClosed += new EventHandler(this.cbPorts_OnPopupClosed);
                cbApps.OnPopupClosed += new EventHandler(this.cbApps_OnPopupClosed);
                cbUsers.OnPopupClosed += new EventHandler(this.cbUsers_OnPopupClosed);
                cbProtocols.OnPopupClosed += new EventHandler(this.cbProtocols_OnPopupClosed);
                cbViewMode.DropDownStyle = ComboBoxStyle.DropDownList;
                cbPorts.Items.Clear();
                cbPorts.Items.Add(Resources.filterAllPorts);
                //load known ports from the xml file
                XmlDocument xmlDoc;
                xmlDoc = new XmlDocument();
                // Each port node needs a "name" attribute; a node without one throws, which ends
                // SetDefaults through the catch block.
                xmlDoc.Load(selmcrmi.Config.DataFolder + "\\toolcfg_knownports.xml");
                XmlNodeList nodeLst = xmlDoc.SelectNodes("/KnownPorts/port");

                foreach (XmlNode node in nodeLst)
                {
                    // The item text and the dictionary key are built the same way, so
                    // GetFormatedQuery can map a checked item back to its number.
                    cbPorts.Items.Add(node.Attributes["name"].Value + " (" + node.InnerText + ")");
                    dictPorts[node.Attributes["name"].Value + " (" + node.InnerText + ")"] = node.InnerText;
                }

                //load known protocols from the xml file
                xmlDoc.Load(selmcrmi.Config.DataFolder + "\\toolcfg_knownprotocols.xml");
                // Protocols go only into dictProtocols here. cbProtocols gets its items later from
                // the protocols worker.
                nodeLst = xmlDoc.SelectNodes("/KnownProtocols/Protocol");

                foreach (XmlNode node in nodeLst)
                    dictProtocols[node["Description"].InnerText + " (" + node["Decimal"].InnerText + ")"] = node["Decimal"].InnerText + "|" + node["Decimal"].InnerText;

                cbApps.Items.Clear();
                cbApps.Items.Add(Resources.filterAllApps);
                cbUsers.Items.Clear();
                cbUsers.Items.Add(Resources.filterAllUsers);
                cbProtocols.Items.Clear();
                cbProtocols.Items.Add(Resources.filterAllProtocols);

                // Defaults to outbound. Setting the index raises cbDirection_SelectedIndexChanged,
                // which sets direction again and calls RunWorker.
                direction = 1;
                cbDirection.SelectedIndex = 1;
                // The view mode starts as applications, matching cbViewMode index 0.
                sourceArg = dictSourceArg[Resources.networkApplications];
                cbViewMode.SelectedIndex = 0;
                // Setting index 0 below raises cbDate_SelectedIndexChanged, which copies that
                // item's text into timeRange.
                timeRange = Resources.filterLast24h;
                cbDate.SelectedIndex = 0;
                SetDateLabel();

                //read last filter settings from xml
                XmlDocument doc = new XmlDocument();
                // Each saved node must exist; a missing node throws and the rest of SetDefaults is
                // skipped.
                doc.Load(selmcrmi.Config.DataFolder + "\\toolcfg_generalstatus.xml");
                // On DropDownList combos, setting Text selects the matching item if there is one,
                // which raises the combo's selection handler.
                cbViewMode.Text = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/name").InnerText;
                cbDirection.Text = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/direction").InnerText;
                cbComputer.Text = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/computers").InnerText;
                cbUsers.Text = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/users").InnerText;
                cbPorts.Text = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/ports").InnerText;
                cbApps.Text = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/applications").InnerText;
                cbProtocols.Text = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/protocols").InnerText;

                String periodChoice = doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/period").InnerText;
                DateTime dt;
                // A saved picked date is not among the fixed items, so it is added as item 3 to
                // let cbDate.Text select it. Saved texts that do not parse as dates are expected
                // to match a fixed item.
                if (DateTime.TryParse(periodChoice, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    cbDate.Items.Add(periodChoice);
                cbDate.Text = periodChoice;

                // Copying the restored texts into the fields means the first popup close with
                // unchanged text does not count as a change.
                app = cbApps.Text;
                user = cbUsers.Text;
                protocol = cbProtocols.Text;
                scannedComputer = cbComputer.Text;
                port = cbPorts.Text;

                // When the saved text is exactly the All entry, the All box is checked so the
                // check box state agrees with the text.
                if (scannedComputer.Equals(Resources.filterAllComputers))
                    ((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = true;
                if (port.Equals(Resources.filterAllPorts))
                    ((CheckBox)cbPorts.CheckBoxItems[Resources.filterAllPorts]).Checked = true;
                if (app.Equals(Resources.filterAllApps))
                    ((CheckBox)cbApps.CheckBoxItems[Resources.filterAllApps]).Checked = true;
                if (user.Equals(Resources.filterAllUsers))
                    ((CheckBox)cbUsers.CheckBoxItems[Resources.filterAllUsers]).Checked = true;
                if (protocol.Equals(Resources.filterAllProtocols))
                    ((CheckBox)cbProtocols.CheckBoxItems[Resources.filterAllProtocols]).Checked = true;

                // "true" in the file means auto refresh is on. This sets the flag true, and the
                // btnRefresh_Click call below flips it to false.
                IsAutoRefreshDisabled = doc.SelectSingleNode("/generalstatus/networkactivityevents/autorefresh").InnerText.Equals("true");
                // Flips the restored flag into place, sets the matching button image and tooltip,
                // and starts timerCache.
                btnRefresh_Click(null, null);
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Switches the panel between the anonymized state and the normal state. OnRequest calls it
        /// after every request, and timerCache_Tick calls it on every tick.
        /// </summary>
        public void CheckAnonym()
        {
            // Check if data anonymization is enabled
            if (EncryptionSettings.AnonymizeData)
            {
                this.lblLoading.Hide();
                // In the anonymized state the header and chart are disabled, the refresh button
                // and chart are hidden, and only the lbAnon text is shown.
                DisableFilters();
                btnRefresh.Hide();
                this.Cursor = System.Windows.Forms.Cursors.Default;
                this.chart.Visible = false;
                lbAnon.Visible = true;
            }
            else
            {
                btnRefresh.Show();
                // Refills the filter lists only while auto refresh is on and no drop-down is open,
                // so a list the user is looking at is not repopulated under them.
                if (!IsAutoRefreshDisabled && !cbViewMode.DroppedDown && !this.cbDirection.DroppedDown && !this.cbDate.DroppedDown
                            && !this.cbUsers.DropDownControl.Visible && !cbComputer.DropDownControl.Visible && !cbPorts.DropDownControl.Visible
                            && !cbApps.DropDownControl.Visible && !cbProtocols.DropDownControl.Visible)
                    LoadFilters();
                // After Load hides the chart, this is where it becomes visible again; until then
                // RunWorker does nothing.
                if (!chart.Visible)
                {
                    chart.Visible = true;
                }
                lbAnon.Visible = false;
            }
        }

        /// <summary>
        /// Starts the chart query. Passing true means the user changed a filter: the header is
        /// disabled and userChangedParams is set.
        /// </summary>
        private void RunWorker(bool user)
        {
            // While the chart is hidden, whether during loading or anonymization, no query is
            // started.
            if (!chart.Visible)
            {
                return;
            }
            if (user)
            {

                DisableFilters();
                userChangedParams = true;
            }
            // When the worker is already busy, nothing is queued here. The userChangedParams flag
            // set above makes the completion handler run the query again with the new filters.
            if (!this.backgroundWorker.IsBusy)
                this.backgroundWorker.RunWorkerAsync(0);
        }

        /// <summary>
        /// Pumps UI messages until IsQueryInExecution is true or the chart worker has stopped, and
        /// then asks a still-running worker to cancel.
        /// </summary>
        private void StopQuery()
        {
            while (!IsQueryInExecution && this.backgroundWorker.IsBusy)
                Application.DoEvents();

            if (this.backgroundWorker.IsBusy)
            {
                this.backgroundWorker.CancelAsync();

                if (this.backgroundWorker.CancellationPending)
                    this.backgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// For the 24-hour range, the || short-circuits and dt stays DateTime.Now, so today's date
        /// is shown. A picked date such as "05/14/24" parses and that date is shown. The "last X
        /// days" text does not parse, so the label is hidden.
        /// </summary>
        private void SetDateLabel()
        {
            DateTime dt = DateTime.Now;
            if (timeRange.Equals(Resources.filterLast24h) || DateTime.TryParse(timeRange, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                lbDate.Visible = true;
                lbDate.Text = dt.ToString(FormatUtils.DateFormatShort);
            }
            else
                lbDate.Visible = false;
        }

        /// <summary>
        /// Runs on the chart worker thread. It builds the query from the current filter fields and
        /// replaces tableNetFiltering with the result of LoadData.
        /// </summary>
        private void LoadChartData()
        {
            LANDETROLog.LogInfo("chart NETWORK: load data...");
            String queryFormated;

            queryFormated = this.GetFormatedQuery();
            LANDETROLog.LogInfo("The query : " + queryFormated);
            tableNetFiltering = LoadData(queryFormated);
        }

        /// <summary>
        /// Runs on the UI thread through delegateShowNewData. It passes the literal column names
        /// "sourceArg" and "event_date" to the base SetChartData, then applies the view type and
        /// logarithmic scale.
        /// </summary>
        protected void SetChartData()
        {
            chart.Name = timeRange + ".NetFiltering";
            SetChartData(ref chart, tableNetFiltering,
                                "sourceArg", "event_date");

            SetChartAjustments(ref chart, timeRange, viewType, logarithmicScale);
        }
        #endregion

        /// <summary>
        /// Runs on the IP lookup worker. It looks up each first-column value of the chart table
        /// that has no entry yet in ipInfos and stores the result.
        /// </summary>
        private void WhoIsIPs()
        {
            if (ipInfos == null)
            {
                ipInfos = new Dictionary<string, string>();
            }
            if (tableNetFiltering == null)
            {
                return;
            }
            foreach (DataRow dr in tableNetFiltering.Rows)
            {
                // Only this worker adds entries, so the ContainsKey check outside the lock cannot
                // race with another add.
                if (!ipInfos.ContainsKey(dr[0].ToString()))
                {
                    string ipInfo = IpInfo.GetIpInfo(dr[0].ToString());
                    if (ipInfo == null)
                    {
                        ipInfo = "";
                    }
                    if (ipInfo.Trim().ToLower(CultureInfo.InvariantCulture) == dr[0].ToString().ToLower(CultureInfo.InvariantCulture).Trim())
                    {
                        ipInfo = "";
                    }
                    lock (ipInfosLock)
                    {
                        ipInfos.Add(dr[0].ToString(), ipInfo);
                    }
                }
            }
        }
        #region Implementation of MonitorPanel

        /// <summary>
        /// Method names are compared ignoring case. The timer pair, the settings/refresh/cancel
        /// group and the view-type pair are three separate if chains, so one call can match at most
        /// one name from each. Exceptions are logged, CheckAnonym always runs afterwards, and the
        /// result is always null.
        /// </summary>
        public override Object OnRequest(String senderId, String method, params Object[] list)
        {
            try
            {
                // Stopping and starting timerCache pauses and resumes both auto refresh and the
                // periodic CheckAnonym calls.
                if (string.Compare(method, "stopChartsTimer", true) == 0)
                {
                    this.timerCache.Stop();
                }
                else if (string.Compare(method, "startChartsTimer", true) == 0)
                {
                    this.timerCache.Start();
                }
                if (string.Compare(method, "saveSettings", true) == 0)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(selmcrmi.Config.DataFolder + "\\toolcfg_generalstatus.xml");
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/name").InnerText = cbViewMode.Text;
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/direction").InnerText = cbDirection.Text;
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/computers").InnerText = cbComputer.Text;
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/users").InnerText = cbUsers.Text;
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/ports").InnerText = cbPorts.Text;
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/applications").InnerText = cbApps.Text;
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/protocols").InnerText = cbProtocols.Text;
                    // A "specific date" entry is saved as the 24-hour range. An already-picked
                    // date text is saved as it is, and SetDefaults adds it back as item 3.
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/filters/period").InnerText = cbDate.Text.Equals(Resources.specificDate) ? Resources.filterLast24h : cbDate.Text;
                    // The flag is stored inverted: auto refresh on is written as "true".
                    doc.SelectSingleNode("/generalstatus/networkactivityevents/autorefresh").InnerText = IsAutoRefreshDisabled ? "false" : "true";
                    doc.Save(selmcrmi.Config.DataFolder + "\\toolcfg_generalstatus.xml");
                }
                else if (string.Compare(method, "refreshData", true) == 0)
                {

                    // A refreshData request needs its reason text in list[0]; without it an
                    // exception is thrown, logged, and nothing else runs.
                    string obj = list[0].ToString();
                    if (obj.Equals("refreshConnection") || obj.Equals("dbConnectionEstablished"))
                    {
                        // Resets the four counters that SetComboItems receives, before the filter
                        // workers below run again on the new connection.
                        lastComputersNo = -1;
                        lastAppsNo = -1;
                        lastUsersNo = -1;
                        lastProtocolsNo = -1;
                        DatabaseGateway.GetNewConnectionString();
                    }
                    else if (obj.Equals("dbConnectionLost"))
                    {
                        // When the connection is lost, the computer list falls back to the checked
                        // All entry alone, so the next query is not limited to computers that may
                        // be gone.
                        cbComputer.Clear();
                        cbComputer.Items.Add(Resources.filterAllComputers);
                        scannedComputer = Resources.filterAllComputers;
                        ((CheckBox)this.cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = true;
                        this.cbComputer.SelectedIndex = 0;
                    }

                    // With a live connection, the chart query and the list workers start; a worker
                    // that is already busy is left running.
                    if (DatabaseGateway.IsConnected)
                    {
                        RunWorker(false);
                        if (!this.backgroundWorkerLoadComputers.IsBusy)
                            this.backgroundWorkerLoadComputers.RunWorkerAsync();
                        if (!this.backgroundWorkerLoadPorts.IsBusy)
                            this.backgroundWorkerLoadPorts.RunWorkerAsync();
                        if (!this.backgroundWorkerLoadApps.IsBusy)
                            this.backgroundWorkerLoadApps.RunWorkerAsync();
                        if (!this.backgroundWorkerLoadUsers.IsBusy)
                            this.backgroundWorkerLoadUsers.RunWorkerAsync();
                        if (!this.backgroundWorkerProtocols.IsBusy)
                            this.backgroundWorkerProtocols.RunWorkerAsync();
                        if (obj.Equals("dbConnectionEstablished"))
                        {
                            if (!IsAutoRefreshDisabled)
                            {
                                // Restarting the timer and clearing StartupCachingTimedOut keeps
                                // the header disabled with the "please wait" title. The chart
                                // query started above will not enable the filters; the next tick
                                // sets the flag back to true and runs a query whose completion
                                // does.
                                timerCache.Stop();
                                StartupCachingTimedOut = false;
                                DisableFilters();
                                timerCache.Start();
                            }
                        }
                    }
                }
                else if (string.Compare(method, "cancelWorker", true) == 0)
                {
                    // Cancellation is only requested. The handlers run to completion and their
                    // completion events still fire.
                    if (this.backgroundWorker.IsBusy)
                        this.backgroundWorker.CancelAsync();
                    if (this.backgroundWorkerLoadComputers.IsBusy)
                        this.backgroundWorkerLoadComputers.CancelAsync();
                    if (this.backgroundWorkerLoadPorts.IsBusy)
                        this.backgroundWorkerLoadPorts.CancelAsync();
                    if (this.backgroundWorkerLoadApps.IsBusy)
                        this.backgroundWorkerLoadApps.CancelAsync();
                    if (this.backgroundWorkerLoadUsers.IsBusy)
                        this.backgroundWorkerLoadUsers.CancelAsync();
                    if (this.backgroundWorkerProtocols.IsBusy)
                        this.backgroundWorkerProtocols.CancelAsync();
                }
                if (string.Compare(method, "viewTypeChanged", true) == 0)
                {
                    // Expects a ViewType in list[0] and an int index in list[1]; other types throw
                    // an exception that is logged.
                    viewType = (ViewType)list[0];
                    selectedViewTypeIndex = (int)list[1];
                    SetChartAjustments(ref chart, timeRange, viewType, logarithmicScale);
                }
                else if (string.Compare(method, "logarithmicScaleChanged", true) == 0)
                {
                    logarithmicScale = (bool)list[0];
                    SetChartAjustments(ref chart, logarithmicScale);
                }
            }
            catch (Exception e)
            {
                LANDETROLog.LogWarning("Exception: ", e.Message);
            }
            // Runs even after an exception, so the anonymized or normal layout always matches the
            // current setting.
            CheckAnonym();
            return null;
        }
        /// <summary>
        /// Returns an empty dictionary while the lookup is still filling ipInfos. Otherwise it
        /// returns the shared dictionary itself, which is null if no lookup has run yet.
        /// </summary>
        public override Dictionary<string, string> GetWhoIsInfo()
        {
            if (backgroundWorkerIpLookup.IsBusy)
            {
                return new Dictionary<string, string>();
            }
            return this.ipInfos;
        }
        #endregion

        /// <summary>
        /// Applies the protocols combo's text when its popup closes or Return is pressed. A text
        /// equal to the last applied one is no change. Empty text is stored as the "xxxyyy"
        /// sentinel, so closing it empty again is also no change. On a change, Return first runs
        /// CheckFoundComboItem, and then the query runs with the user flag set.
        /// </summary>
        private void cbProtocols_OnPopupClosed(object sender, EventArgs e)
        {
            bool change = true;
            this.cbProtocols.SelectAll();

            if (this.protocol == this.cbProtocols.Text)
                change = false;

            // For example, if the field holds "6" and the text is cleared, the field becomes
            // "xxxyyy" and the query runs. Clearing it again finds the sentinel already in place,
            // so nothing runs.
            if (this.cbProtocols.Text.Trim().Equals(""))
            {
                if (this.protocol.Equals("xxxyyy"))
                    change = false;
                else
                    this.protocol = "xxxyyy";
            }
            else
                this.protocol = this.cbProtocols.Text;

            if (change)
            {
                if (enterPressed)
                {
                    enterPressed = false;
                    CheckFoundComboItem((CheckBoxComboBox)sender, this.protocol);
                }
                RunWorker(true);
            }
        }

        /// <summary>
        /// Follows the same change test and sentinel handling as the protocols combo, applied to
        /// the users filter.
        /// </summary>
        private void cbUsers_OnPopupClosed(object sender, EventArgs e)
        {
            bool change = true;
            this.cbUsers.SelectAll();

            if (this.user == this.cbUsers.Text)
                change = false;

            if (this.cbUsers.Text.Trim().Equals(""))
            {
                if (this.user.Equals("xxxyyy"))
                    change = false;
                else
                {
                    this.user = "xxxyyy";
                }
            }
            else
                this.user = this.cbUsers.Text;

            if (change)
            {
                if (enterPressed)
                {
                    enterPressed = false;
                    CheckFoundComboItem((CheckBoxComboBox)sender, this.user);
                }
                RunWorker(true);
            }
        }

        /// <summary>
        /// Follows the same change test and sentinel handling as the protocols combo, applied to
        /// the applications filter.
        /// </summary>
        private void cbApps_OnPopupClosed(object sender, EventArgs e)
        {
            bool change = true;
            this.cbApps.SelectAll();

            if (this.app == this.cbApps.Text)
                change = false;

            if (this.cbApps.Text.Trim().Equals(""))
            {
                if (this.app.Equals("xxxyyy"))
                    change = false;
                else
                {
                    this.app = "xxxyyy";
                }
            }
            else
                this.app = this.cbApps.Text;

            if (change)
            {
                if (enterPressed)
                {
                    enterPressed = false;
                    CheckFoundComboItem((CheckBoxComboBox)sender, this.app);
                }
                RunWorker(true);
            }
        }

        /// <summary>
        /// The "specific date" item only opens the calendar; timeRange changes once a date is
        /// picked. Any other item becomes the new range and starts a user query.
        /// </summary>
        private void cbDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDate.Text.Equals(Resources.specificDate))
            {
                this.dtPicker.Show();
                this.dtPicker.BringToFront();
                this.dtPicker.Focus();
            }
            else
            {
                timeRange = cbDate.Text;
                RunWorker(true);
            }
            SetDateLabel();
        }

        /// <summary>
        /// When focus leaves the calendar without a valid pick, the combo goes back to the current
        /// range text. Setting Text raises cbDate_SelectedIndexChanged, which reruns the query with
        /// that same range.
        /// </summary>
        private void dtPicker_Leave(object sender, EventArgs e)
        {
            dtPicker.Hide();
            if (cbDate.Text.Equals(Resources.specificDate))
                cbDate.Text = timeRange;

        }

        private void dtPicker_DateSelected(object sender, DateRangeEventArgs e)
        {
            // A pick must fall between now minus ChartTimeRange days and now. With a range of 7, a
            // date 10 days back shows the message and changes nothing.
            if (e.Start > DateTime.Now || e.Start < DateTime.Now.AddDays(-MonitorPanel.ChartTimeRange))
            {
                MessageBox.Show(string.Format(Resources.selectDateMsg, MonitorPanel.ChartTimeRange), Resources.specificDate);
                return;
            }
            // The month comes first and the year has two digits. The text is written and parsed
            // back with the invariant culture, so the "/" stays whatever the regional settings.
            // This text is what saveSettings stores and SetDefaults parses back.
            timeRange = string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yy}", e.Start);
            // Items 0 to 2 are fixed, and index 3 holds a single picked date, so an older pick is
            // removed before the new one is added.
            if (cbDate.Items.Count > 3)
                cbDate.Items.RemoveAt(3);
            cbDate.Items.Add(timeRange);
            // Selecting index 3 raises cbDate_SelectedIndexChanged, which copies the date text
            // into timeRange again and starts the query.
            cbDate.SelectedIndex = 3;
            this.dtPicker.Hide();
        }

        private void btnViewEvents_Click(object sender, EventArgs e)
        {
            // Index 1 of cbDirection is outbound and index 0 is inbound, the same split the query
            // uses.
            if (cbDirection.SelectedIndex == 1)
                PanelsCreator.SendRequest(this.Name, null, "showOutboundNetEvents"); //outbound
            else
                PanelsCreator.SendRequest(this.Name, null, "showInboundNetEvents"); //inbound
        }

        private void cbDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is used directly as the direction code, 0 or 1, that
            // GetFormatedQuery writes.
            direction = cbDirection.SelectedIndex;
            if (chart != null)
            {
                RunWorker(true);
            }
        }

        /// <summary>
        /// The combo text must be a key of dictSourceArg; the mapped column becomes the chart
        /// argument for the next query.
        /// </summary>
        private void cbViewMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            sourceArg = dictSourceArg[cbViewMode.Text];
            RunWorker(true);
        }

        /// <summary>
        /// Exceptions are logged, and a failed load keeps the previous table, which the completion
        /// handler redraws.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                LoadChartData();
            }
            catch (System.Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Puts up the wait cursor and blocks the header and chart while a query runs. The "please
        /// wait" title appears only during startup caching, and never while data is anonymized.
        /// </summary>
        private void DisableFilters()
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.panelHeader.Enabled = false;
            this.chart.Enabled = false;
            if (!StartupCachingTimedOut && !EncryptionSettings.AnonymizeData)
            {
                this.Title = Resources.TNAEPleaseWait;
            }
        }

        /// <summary>
        /// Re-enables the header and chart and hides the loading label. The title is reset only
        /// after startup caching has ended.
        /// </summary>
        private void EnableFilters()
        {
            this.panelHeader.Enabled = true;

            this.lblLoading.Hide();
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.chart.Enabled = true;
            if (StartupCachingTimedOut)
            {
                this.Title = Resources.TNAE;
            }
            // The hand cursor is shown only when there are rows, because chart_Click ignores
            // clicks on an empty table.
            if (tableNetFiltering == null || tableNetFiltering.Rows.Count == 0)
            {
                this.chart.Cursor = Cursors.Arrow;
            }
            else
                this.chart.Cursor = Cursors.Hand;

        }

        /// <summary>
        /// Runs on the UI thread after each chart query. A pending user change triggers one more
        /// query instead of a redraw. Otherwise it draws the table, starts the IP lookup for view
        /// modes 1 and 2, and, with auto refresh off, refreshes the filter lists here, since
        /// CheckAnonym only does that while auto refresh is on.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (!this.chart.Visible)
            {
                return;
            }
            // A user change made while a query ran, or the change that started the query, is
            // followed by one more query without the user flag. Only that query's result is drawn.
            if (userChangedParams)
            {
                userChangedParams = false;
                RunWorker(false);
            }
            else
            {
                // While startup caching is still in progress, the filters stay disabled after
                // drawing.
                if (StartupCachingTimedOut)
                {
                    EnableFilters();
                }
                if (this.chart != null)
                {
                    if (!this.chart.Visible)
                    {
                        this.lblLoading.Hide();
                        this.chart.Visible = true;
                    }
                    // Draws the chart through the delegate set up in the constructor.
                    this.chart.Invoke(this.delegateShowNewData);
                    // In these two view modes the chart's first column holds the values that
                    // WhoIsIPs looks up for tooltips.
                    if (cbViewMode.SelectedIndex == 1 || cbViewMode.SelectedIndex == 2)
                    {

                        if (!this.backgroundWorkerIpLookup.IsBusy)
                        {
                            this.backgroundWorkerIpLookup.RunWorkerAsync();
                        }
                    }

                    // With auto refresh off, CheckAnonym does not refill the lists, so they are
                    // refreshed after each query instead.
                    if (IsAutoRefreshDisabled)
                        LoadFilters();

                }
            }

        }

        /// <summary>
        /// Keeps the All entry and the single computers exclusive. Checking All unchecks every
        /// other item; each of those unchecks raises this handler again but matches neither branch.
        /// Checking an item while All is checked unchecks All, and wasManualChecked swallows the
        /// event that uncheck raises.
        /// </summary>
        private void cbComputer_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (wasManualChecked)
            {
                wasManualChecked = false;
                return;
            }
            CheckBoxComboBoxItem i = (CheckBoxComboBoxItem)sender;
            if (i.Text.Equals(Resources.filterAllComputers))
            {
                if (i.Checked)
                {
                    foreach (CheckBoxComboBoxItem item in this.cbComputer.CheckBoxItems)
                        if (!item.Text.Equals(Resources.filterAllComputers))
                            item.Checked = false;
                }
            }
            else if ((i.Checked) && ((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked)
            // we need a flag here because the 'Select all' would be unchecked 
            // otherwise triggering cbComputer_CheckBoxCheckedChanged, which check
            // the 'Select all' again. Endless loop.
            {
                // The flag is shared by all five combos and is cleared by the next event of any of
                // them, which is the one raised by the line below.
                wasManualChecked = true;
                ((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = false;
            }
        }


        /// <summary>
        /// Follows the same change test and sentinel handling as the protocols combo, applied to
        /// the computers filter.
        /// </summary>
        private void cbComputer_OnPopupClosed(object sender, EventArgs e)
        {
            bool change = true;
            this.cbComputer.SelectAll();

            if (this.scannedComputer == this.cbComputer.Text)
                change = false;

            if (this.cbComputer.Text.Trim().Equals(""))
            {
                if (this.scannedComputer.Equals("xxxyyy"))
                    change = false;
                else
                    this.scannedComputer = "xxxyyy";
            }
            else
                this.scannedComputer = this.cbComputer.Text;
            if (change)
            {
                if (enterPressed)
                {
                    enterPressed = false;
                    CheckFoundComboItem((CheckBoxComboBox)sender, this.scannedComputer);
                }
                this.RunWorker(true);
            }
        }


        /// <summary>
        /// Follows the same change test and sentinel handling, but CheckFoundComboItem runs on
        /// every change, whether or not Return was pressed.
        /// </summary>
        private void cbPorts_OnPopupClosed(object sender, EventArgs e)
        {
            bool change = true;
            this.cbPorts.SelectAll();

            if (this.port == this.cbPorts.Text)
                change = false;

            if (this.cbPorts.Text.Trim().Equals(""))
            {
                if (this.port.Equals("xxxyyy"))
                    change = false;
                else
                    this.port = "xxxyyy";
            }
            else
                this.port = this.cbPorts.Text;

            if (change)
            {
                CheckFoundComboItem((CheckBoxComboBox)sender, this.port);
                this.RunWorker(true);
            }
        }

        /// <summary>
        /// Handles a chart double click and opens a zoom window for the current data. It does
        /// nothing for an empty table or for a button other than the left one.
        /// </summary>
        private void chart_Click(object sender, EventArgs e)
        {

            if (tableNetFiltering == null || tableNetFiltering.Rows.Count == 0 || ((MouseEventArgs)e).Button != MouseButtons.Left)
                return;

            this.GetFormatedQuery();
            bool exists = false;
            string title = "";
            ChartUtils chartUtils = new ChartUtils();
            // Keeps the first letter of the TNAE title and lowercases the rest, then appends the
            // date, view mode, direction and each filter. A filter set to its All entry is shown
            // as filterAll.
            title = Resources.TNAE[0] + Resources.TNAE.Substring(1, Resources.TNAE.Length - 1).ToLower(CultureInfo.InvariantCulture) +
                    chartUtils.GetDate(timeRange) +
                    cbViewMode.Text + ". " +
                    (cbDirection.SelectedIndex == 0 ? Resources.networkInboundMsgs + ". " : Resources.networkOutboundMsgs + ". ") +
                    Resources.chartTitleApps + ": " + (app.Equals(Resources.filterAllApps) ? Resources.filterAll : app) + ". " +
                    Resources.chartTitleComputers + ": " + (scannedComputer.Equals(Resources.filterAllComputers) ? Resources.filterAll : scannedComputer) + ". " +
                    Resources.chartTitlePorts + ": " + (port.Equals(Resources.filterAllPorts) ? Resources.filterAll : port) + ". " +
                    Resources.chartTitleUsers + ": " + (user.Equals(Resources.filterAllUsers) ? Resources.filterAll : user) + ". " +
                    Resources.chartTitleProtocols + ": " + (protocol.Equals(Resources.filterAllProtocols) ? Resources.filterAll : protocol);
            try
            {
                // An open window with the same title is shown again instead of being duplicated.
                // An exception during this search is ignored and leaves exists as it stood.
                foreach (Form f in MonitorPanel.zoomedForms)
                    if (title.Equals(((PopupChartWindow)f).Title) && !f.IsDisposed)
                    {
                        exists = true;
                        f.Show();
                        f.BringToFront();
                    }
            }
            catch (Exception) { }
            if (!exists)
            {
                // The popup receives this panel, the current query and the same table, so it
                // charts exactly what the panel shows.
                PopupChartWindow popup = new PopupChartWindow(this, GetFormatedQuery());

                popup.SetChartParams(timeRange, tableNetFiltering,
                                "sourceArg", "event_date", selectedViewTypeIndex, logarithmicScale);
                popup.Icon = Resources.esm;
                popup.Text = title;
                MonitorPanel.zoomedForms.Add(popup);
                popup.Show();
            }
        }

        /// <summary>
        /// Builds the tooltip for the point under the mouse. Only view modes 1 and 2 add lookup
        /// text, read from the first column of the point's DataRowView tag.
        /// </summary>
        private void chart_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            SeriesPoint point = e.AdditionalObject as SeriesPoint;
            string ipInfo = "";
            if (point != null)
            {
                if (this.cbViewMode.SelectedIndex == 1 || this.cbViewMode.SelectedIndex == 2)
                {
                    DataRowView dr = (DataRowView)point.Tag;
                    ipInfo = this.GetIpInfo(dr[0].ToString());
                }
            }
            if (ipInfo == null)
            {
                ipInfo = "";
            }
            // ShowToolTip also receives a null point when the tracked object is not a series
            // point.
            ShowToolTip("", (e.AdditionalObject as SeriesPoint), ipInfo);
        }

        /// <summary>
        /// Returns the lookup text for one address. A placeholder is returned while the chart query
        /// runs, and "N/A" when there is no entry or the entry is empty.
        /// </summary>
        public override string GetIpInfo(string ip)
        {
            string ipInfo = "";
            // This checks the chart query worker, not the lookup worker; the lookup only starts
            // after a chart query completes.
            if (backgroundWorker.IsBusy)
            {
                ipInfo = "retrieving whois information...";
            }
            else
            {
                lock (ipInfosLock)
                {
                    // The lock keeps this read from overlapping an add made by WhoIsIPs on the
                    // lookup worker.
                    if (ipInfos == null || !ipInfos.ContainsKey(ip))
                    {
                        ipInfo = "N/A";
                    }
                    else if (ipInfos[ip] == "")
                    {
                        ipInfo = "N/A";
                    }
                    else
                    {
                        ipInfo = ipInfos[ip];
                    }
                }
            }
            return ipInfo;
        }

        /// <summary>
        /// Restores the defaults, then hides the chart behind the loading label. RunWorker and the
        /// completion handler do nothing until CheckAnonym makes the chart visible again.
        /// </summary>
        void NetworkEventsMonitorPanel_Load(object sender, EventArgs e)
        {
            SetDefaults();
            this.chart.Visible = false;
            this.lblLoading.Show();
            this.lblLoading.BringToFront();
            this.lnkHelp.BackColor = DisplayInformation.ColorTable.TabStripBackground;
            toolTipButton.SetToolTip(btnRefresh, Resources.disableAutorefresh);
        }

        /// <summary>
        /// Starts each filter-list worker that is not already running, and only while the database
        /// is connected.
        /// </summary>
        private void LoadFilters()
        {
            if (DatabaseGateway.IsConnected)
            {
                if (!this.backgroundWorkerLoadComputers.IsBusy)
                    this.backgroundWorkerLoadComputers.RunWorkerAsync();
                if (!this.backgroundWorkerLoadPorts.IsBusy)
                    this.backgroundWorkerLoadPorts.RunWorkerAsync();
                if (!this.backgroundWorkerLoadApps.IsBusy)
                    this.backgroundWorkerLoadApps.RunWorkerAsync();
                if (!this.backgroundWorkerLoadUsers.IsBusy)
                    this.backgroundWorkerLoadUsers.RunWorkerAsync();
                if (!this.backgroundWorkerProtocols.IsBusy)
                    this.backgroundWorkerProtocols.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Each tick ends startup caching, reapplies the anonymization state, and, when connected
        /// with auto refresh on and data not anonymized, reruns the chart query.
        /// </summary>
        private void timerCache_Tick(object sender, EventArgs e)
        {
            LANDETROLog.LogInfo("Timer update Network Events tick : " + DateTime.Now.ToString());
            StartupCachingTimedOut = true;
            CheckAnonym();
            if (DatabaseGateway.IsConnected)
            {
                if (!IsAutoRefreshDisabled && !EncryptionSettings.AnonymizeData)
                {
                    RunWorker(false);
                }
            }
        }

        /// <summary>
        /// Reads the distinct computers for the configured day window; LoadComboData receives the
        /// All entry along with the query.
        /// </summary>
        private void backgroundWorkerLoadComputers_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = LoadComboData(FormattedSqlString(sqlScannedComputers, MonitorPanel.ChartTimeRange),
                         Resources.filterAllComputers);
        }

        /// <summary>
        /// Runs on the UI thread and replaces the computer items through SetComboItems, which also
        /// receives lastComputersNo by reference.
        /// </summary>
        private void backgroundWorkerLoadComputers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetComboItems(ref cbComputer, (List<string>)e.Result, ref lastComputersNo);
        }

        private void backgroundWorkerLoadPorts_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void backgroundWorkerLoadPorts_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Reads the distinct application names for the configured day window.
        /// </summary>
        private void backgroundWorkerLoadApps_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = LoadComboData(FormattedSqlString(sqlApplications, MonitorPanel.ChartTimeRange),
                         Resources.filterAllApps);
        }

        private void backgroundWorkerLoadApps_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetComboItems(ref cbApps, (List<string>)e.Result, ref lastAppsNo);
        }

        /// <summary>
        /// Reads the distinct user names for the configured day window.
        /// </summary>
        private void backgroundWorkerLoadUsers_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = LoadComboData(FormattedSqlString(sqlUsers, MonitorPanel.ChartTimeRange),
                            Resources.filterAllUsers);
        }

        private void backgroundWorkerLoadUsers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetComboItems(ref cbUsers, (List<string>)e.Result, ref lastUsersNo);
        }

        /// <summary>
        /// Reads the distinct protocol values for the configured day window.
        /// </summary>
        private void backgroundWorkerProtocols_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = LoadComboData(FormattedSqlString(sqlProtocols, MonitorPanel.ChartTimeRange),
                            Resources.filterAllProtocols);
        }

        /// <summary>
        /// Before the list is shown, each value that equals a dictProtocols value is replaced by
        /// its key, written twice with a pipe between. For example, a value "6|6" whose key is "X
        /// (6)" becomes "X (6)|X (6)". Errors in this step are logged and the list is used as it
        /// stands.
        /// </summary>
        private void backgroundWorkerProtocols_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<string> protocols = (List<string>)e.Result;
            try
            {
                for (int i = 0; i < protocols.Count; i++)
                {

                    if (dictProtocols.ContainsValue(protocols[i]))
                    {
                        foreach (string key in dictProtocols.Keys)
                        {
                            if (dictProtocols[key] == protocols[i])
                            {
                                protocols[i] = key + "|" + key;
                                break;
                            }
                        }
                    }



                }
            }
            catch (Exception exc)
            {
                LANDETROLog.LogError("create new list of protocols: failed. " + exc.Message);
            }
            SetComboItems(ref cbProtocols, protocols, ref lastProtocolsNo);
        }
        /// <summary>
        /// Keeps the ports combo's All entry exclusive in the same way as the computers combo,
        /// using the shared wasManualChecked flag to swallow the event raised by unchecking All.
        /// </summary>
        private void cbPorts_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (wasManualChecked)
            {
                wasManualChecked = false;
                return;
            }
            CheckBoxComboBoxItem i = (CheckBoxComboBoxItem)sender;
            if (i.Text.Equals(Resources.filterAllPorts))
            {
                if (i.Checked)
                {
                    foreach (CheckBoxComboBoxItem item in this.cbPorts.CheckBoxItems)
                        if (!item.Text.Equals(Resources.filterAllPorts))
                            item.Checked = false;
                }
            }
            else if ((i.Checked) && ((CheckBox)cbPorts.CheckBoxItems[Resources.filterAllPorts]).Checked)
            // we need a flag here because the 'Select all' would be unchecked 
            // otherwise triggering cbPorts_CheckBoxCheckedChanged, which check
            // the 'Select all' again. Endless loop.
            {
                wasManualChecked = true;
                ((CheckBox)cbPorts.CheckBoxItems[Resources.filterAllPorts]).Checked = false;
            }
        }

        /// <summary>
        /// Applies the same All-entry exclusivity to the applications combo.
        /// </summary>
        private void cbApps_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (wasManualChecked)
            {
                wasManualChecked = false;
                return;
            }
            CheckBoxComboBoxItem i = (CheckBoxComboBoxItem)sender;
            if (i.Text.Equals(Resources.filterAllApps))
            {
                if (i.Checked)
                {
                    foreach (CheckBoxComboBoxItem item in this.cbApps.CheckBoxItems)
                        if (!item.Text.Equals(Resources.filterAllApps))
                            item.Checked = false;
                }
            }
            else if ((i.Checked) && ((CheckBox)cbApps.CheckBoxItems[Resources.filterAllApps]).Checked)
            // we need a flag here because the 'Select all' would be unchecked 
            // otherwise triggering cbApps_CheckBoxCheckedChanged, which check
            // the 'Select all' again. Endless loop.
            {
                wasManualChecked = true;
                ((CheckBox)cbApps.CheckBoxItems[Resources.filterAllApps]).Checked = false;
            }
        }

        /// <summary>
        /// Applies the same All-entry exclusivity to the users combo.
        /// </summary>
        private void cbUsers_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (wasManualChecked)
            {
                wasManualChecked = false;
                return;
            }
            CheckBoxComboBoxItem i = (CheckBoxComboBoxItem)sender;
            if (i.Text.Equals(Resources.filterAllUsers))
            {
                if (i.Checked)
                {
                    foreach (CheckBoxComboBoxItem item in this.cbUsers.CheckBoxItems)
                        if (!item.Text.Equals(Resources.filterAllUsers))
                            item.Checked = false;
                }
            }
            else if ((i.Checked) && ((CheckBox)cbUsers.CheckBoxItems[Resources.filterAllUsers]).Checked)
            // we need a flag here because the 'Select all' would be unchecked 
            // otherwise triggering cbUsers_CheckBoxCheckedChanged, which check
            // the 'Select all' again. Endless loop.
            {
                wasManualChecked = true;
                ((CheckBox)cbUsers.CheckBoxItems[Resources.filterAllUsers]).Checked = false;
            }
        }

        /// <summary>
        /// Applies the same All-entry exclusivity to the protocols combo.
        /// </summary>
        private void cbProtocols_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (wasManualChecked)
            {
                wasManualChecked = false;
                return;
            }
            CheckBoxComboBoxItem i = (CheckBoxComboBoxItem)sender;
            if (i.Text.Equals(Resources.filterAllProtocols))
            {
                if (i.Checked)
                {
                    foreach (CheckBoxComboBoxItem item in this.cbProtocols.CheckBoxItems)
                        if (!item.Text.Equals(Resources.filterAllProtocols))
                            item.Checked = false;
                }
            }
            else if ((i.Checked) && ((CheckBox)cbProtocols.CheckBoxItems[Resources.filterAllProtocols]).Checked)
            // we need a flag here because the 'Select all' would be unchecked 
            // otherwise triggering cbProtocols_CheckBoxCheckedChanged, which check
            // the 'Select all' again. Endless loop.
            {
                wasManualChecked = true;
                ((CheckBox)cbProtocols.CheckBoxItems[Resources.filterAllProtocols]).Checked = false;
            }
        }

        // static helper method matching combo box items with empty text
        private static bool matchPredicate(CheckBoxComboBoxItem item)
        {
            // Matches only items whose text is exactly empty.
            if (item.Text.Equals(""))
                return true;
            return false;
        }

        /// <summary>
        /// Return applies the typed port text at once, by running the popup-closed handler
        /// directly; that handler does not read its EventArgs.
        /// </summary>
        private void cbPorts_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                enterPressed = true;
                cbPorts_OnPopupClosed(sender, null);
            }
        }

        /// <summary>
        /// Return applies the typed protocol text at once, with enterPressed making the handler run
        /// CheckFoundComboItem.
        /// </summary>
        private void cbProtocols_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                enterPressed = true;
                cbProtocols_OnPopupClosed(sender, null);
            }
        }

        /// <summary>
        /// Toggles auto refresh and always (re)starts the timer. Turning it off ends startup
        /// caching, enables the filters when no query is running, and shows the refresh image.
        /// Turning it on shows the stop image; the next tick then runs the query.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            timerCache.Start();
            if (!IsAutoRefreshDisabled)
            {
                StartupCachingTimedOut = true;
                if (!backgroundWorker.IsBusy)
                {
                    EnableFilters();
                }
                btnRefresh.Image = global::EventsManagerStatus.Properties.Resources.refresh_cache; ;
                this.toolTipButton.SetToolTip(this.btnRefresh, Resources.enableAutorefresh);
                IsAutoRefreshDisabled = true;
            }
            else
            {
                btnRefresh.Image = global::EventsManagerStatus.Properties.Resources.stop_cache; ;
                this.toolTipButton.SetToolTip(this.btnRefresh, Resources.disableAutorefresh);
                IsAutoRefreshDisabled = false;
            }

        }

        /// <summary>
        /// Exceptions from the lookup are logged at info level and leave ipInfos with the entries
        /// added so far.
        /// </summary>
        private void backgroundWorkerIpLookup_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                WhoIsIPs();
            }
            catch (Exception exc)
            {
                LANDETROLog.LogInfo(exc.Message);
            }
        }

        /// <summary>
        /// The topic id is loaded once and then cached. Any failure to load or launch help is
        /// ignored.
        /// </summary>
        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (this.helpTopicGeneral == null)
                    this.helpTopicGeneral = LoadHelpTopics("NetworkActivityTopicId");
                LaunchHelp(this.helpTopicGeneral);
            }
            catch { }
        }

        /// <summary>
        /// Return applies the typed application text at once through the popup-closed handler.
        /// </summary>
        private void cbApps_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                enterPressed = true;
                cbApps_OnPopupClosed(sender, null);
            }
        }

        /// <summary>
        /// Return applies the typed user text at once through the popup-closed handler.
        /// </summary>
        private void cbUsers_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                enterPressed = true;
                cbUsers_OnPopupClosed(sender, null);
            }
        }

        /// <summary>
        /// Return applies the typed computer text at once through the popup-closed handler.
        /// </summary>
        private void cbComputer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                enterPressed = true;
                cbComputer_OnPopupClosed(sender, null);
            }
        }

        /// <summary>
        /// Sets an explicit arrow cursor on the button, so it does not take the wait cursor that
        /// DisableFilters sets on the panel.
        /// </summary>
        private void btnRefresh_MouseEnter(object sender, EventArgs e)
        {
            btnRefresh.Cursor = Cursors.Arrow;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the timer and the tooltip, and then the base
        /// panel.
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
        /// Creates and lays out the controls, chart series and workers, and wires their events. The
        /// selection handlers attached here are the ones SetDefaults triggers when it sets the
        /// combo indexes. The timer interval set here is replaced in SetDefaults, and the IP lookup
        /// worker gets no completion handler, so readers check its IsBusy.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel2 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel3 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties2 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties3 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties4 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties5 = new PresentationControls.CheckBoxProperties();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkEventsMonitorPanel));
            this.panel = new System.Windows.Forms.Panel();
            this.lblLoading = new System.Windows.Forms.Label();
            this.chart = new DevExpress.XtraCharts.ChartControl();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.btnViewEvents = new System.Windows.Forms.Button();
            this.cbProtocols = new PresentationControls.CheckBoxComboBox();
            this.cbUsers = new PresentationControls.CheckBoxComboBox();
            this.cbViewMode = new System.Windows.Forms.ComboBox();
            this.cbApps = new PresentationControls.CheckBoxComboBox();
            this.cbPorts = new PresentationControls.CheckBoxComboBox();
            this.cbComputer = new PresentationControls.CheckBoxComboBox();
            this.lbDate = new System.Windows.Forms.Label();
            this.cbDirection = new System.Windows.Forms.ComboBox();
            this.cbDate = new System.Windows.Forms.ComboBox();
            this.dtPicker = new System.Windows.Forms.MonthCalendar();
            this.lnkHelp = new System.Windows.Forms.LinkLabel();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.timerCache = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerLoadComputers = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerLoadPorts = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerLoadApps = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerLoadUsers = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerProtocols = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerIpLookup = new System.ComponentModel.BackgroundWorker();
            this.toolTipButton = new System.Windows.Forms.ToolTip(this.components);
            this.lbAnon = new System.Windows.Forms.Label();
            this.pnlClient.SuspendLayout();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel3)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.lbAnon);
            this.pnlClient.Controls.Add(this.panel);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            // 
            // panel
            // 
            this.panel.Controls.Add(this.lblLoading);
            this.panel.Controls.Add(this.chart);
            this.panel.Controls.Add(this.btnRefresh);
            this.panel.Controls.Add(this.panelHeader);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // chart
            // 
            resources.ApplyResources(this.chart, "chart");
            xyDiagram1.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
            xyDiagram1.AxisX.Range.SideMarginsEnabled = true;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.Range.ScrollingRange.SideMarginsEnabled = true;
            xyDiagram1.AxisY.Range.SideMarginsEnabled = true;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            this.chart.Diagram = xyDiagram1;
            this.chart.Name = "chart";
            sideBySideBarSeriesLabel1.LineVisible = true;
            series1.Label = sideBySideBarSeriesLabel1;
            resources.ApplyResources(series1, "series1");
            sideBySideBarSeriesLabel2.LineVisible = true;
            series2.Label = sideBySideBarSeriesLabel2;
            resources.ApplyResources(series2, "series2");
            this.chart.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1,
        series2};
            sideBySideBarSeriesLabel3.LineVisible = true;
            this.chart.SeriesTemplate.Label = sideBySideBarSeriesLabel3;
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnRefresh.ForeColor = System.Drawing.Color.Transparent;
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
            this.panelHeader.Controls.Add(this.btnViewEvents);
            this.panelHeader.Controls.Add(this.cbProtocols);
            this.panelHeader.Controls.Add(this.cbUsers);
            this.panelHeader.Controls.Add(this.cbViewMode);
            this.panelHeader.Controls.Add(this.cbApps);
            this.panelHeader.Controls.Add(this.cbPorts);
            this.panelHeader.Controls.Add(this.cbComputer);
            this.panelHeader.Controls.Add(this.lbDate);
            this.panelHeader.Controls.Add(this.cbDirection);
            this.panelHeader.Controls.Add(this.cbDate);
            this.panelHeader.Controls.Add(this.dtPicker);
            this.panelHeader.Name = "panelHeader";
            // 
            // btnViewEvents
            // 
            resources.ApplyResources(this.btnViewEvents, "btnViewEvents");
            this.btnViewEvents.Name = "btnViewEvents";
            this.btnViewEvents.UseVisualStyleBackColor = true;
            this.btnViewEvents.Click += new System.EventHandler(this.btnViewEvents_Click);
            // 
            // cbProtocols
            // 
            this.cbProtocols.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbProtocols.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbProtocols.CheckBoxProperties = checkBoxProperties1;
            this.cbProtocols.DisplayMemberSingleItem = "";
            this.cbProtocols.FormattingEnabled = true;
            resources.ApplyResources(this.cbProtocols, "cbProtocols");
            this.cbProtocols.Name = "cbProtocols";
            this.cbProtocols.CheckBoxCheckedChanged += new System.EventHandler(this.cbProtocols_CheckBoxCheckedChanged);
            this.cbProtocols.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbProtocols_KeyUp);
            // 
            // cbUsers
            // 
            this.cbUsers.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbUsers.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            checkBoxProperties2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbUsers.CheckBoxProperties = checkBoxProperties2;
            this.cbUsers.DisplayMemberSingleItem = "";
            this.cbUsers.FormattingEnabled = true;
            resources.ApplyResources(this.cbUsers, "cbUsers");
            this.cbUsers.Name = "cbUsers";
            this.cbUsers.CheckBoxCheckedChanged += new System.EventHandler(this.cbUsers_CheckBoxCheckedChanged);
            this.cbUsers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbUsers_KeyUp);
            // 
            // cbViewMode
            // 
            this.cbViewMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbViewMode.FormattingEnabled = true;
            this.cbViewMode.Items.AddRange(new object[] {
            resources.GetString("cbViewMode.Items"),
            resources.GetString("cbViewMode.Items1"),
            resources.GetString("cbViewMode.Items2"),
            resources.GetString("cbViewMode.Items3"),
            resources.GetString("cbViewMode.Items4"),
            resources.GetString("cbViewMode.Items5"),
            resources.GetString("cbViewMode.Items6")});
            resources.ApplyResources(this.cbViewMode, "cbViewMode");
            this.cbViewMode.Name = "cbViewMode";
            this.cbViewMode.SelectedIndexChanged += new System.EventHandler(this.cbViewMode_SelectedIndexChanged);
            // 
            // cbApps
            // 
            this.cbApps.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbApps.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            checkBoxProperties3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbApps.CheckBoxProperties = checkBoxProperties3;
            this.cbApps.DisplayMemberSingleItem = "";
            this.cbApps.FormattingEnabled = true;
            resources.ApplyResources(this.cbApps, "cbApps");
            this.cbApps.Name = "cbApps";
            this.cbApps.CheckBoxCheckedChanged += new System.EventHandler(this.cbApps_CheckBoxCheckedChanged);
            this.cbApps.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbApps_KeyUp);
            // 
            // cbPorts
            // 
            this.cbPorts.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbPorts.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            checkBoxProperties4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbPorts.CheckBoxProperties = checkBoxProperties4;
            this.cbPorts.DisplayMemberSingleItem = "";
            this.cbPorts.FormattingEnabled = true;
            resources.ApplyResources(this.cbPorts, "cbPorts");
            this.cbPorts.Name = "cbPorts";
            this.cbPorts.CheckBoxCheckedChanged += new System.EventHandler(this.cbPorts_CheckBoxCheckedChanged);
            this.cbPorts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbPorts_KeyUp);
            // 
            // cbComputer
            // 
            this.cbComputer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbComputer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            checkBoxProperties5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbComputer.CheckBoxProperties = checkBoxProperties5;
            this.cbComputer.DisplayMemberSingleItem = "";
            this.cbComputer.FormattingEnabled = true;
            resources.ApplyResources(this.cbComputer, "cbComputer");
            this.cbComputer.Name = "cbComputer";
            this.cbComputer.CheckBoxCheckedChanged += new System.EventHandler(this.cbComputer_CheckBoxCheckedChanged);
            this.cbComputer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbComputer_KeyUp);
            // 
            // lbDate
            // 
            resources.ApplyResources(this.lbDate, "lbDate");
            this.lbDate.Name = "lbDate";
            // 
            // cbDirection
            // 
            this.cbDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDirection.FormattingEnabled = true;
            this.cbDirection.Items.AddRange(new object[] {
            resources.GetString("cbDirection.Items"),
            resources.GetString("cbDirection.Items1")});
            resources.ApplyResources(this.cbDirection, "cbDirection");
            this.cbDirection.Name = "cbDirection";
            this.cbDirection.SelectedIndexChanged += new System.EventHandler(this.cbDirection_SelectedIndexChanged);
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
            // dtPicker
            // 
            resources.ApplyResources(this.dtPicker, "dtPicker");
            this.dtPicker.Name = "dtPicker";
            this.dtPicker.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.dtPicker_DateSelected);
            this.dtPicker.Leave += new System.EventHandler(this.dtPicker_Leave);
            // 
            // lnkHelp
            // 
            resources.ApplyResources(this.lnkHelp, "lnkHelp");
            this.lnkHelp.BackColor = System.Drawing.Color.FromArgb(231, 235, 247);
            this.lnkHelp.Image = global::EventsManagerStatus.Properties.Resources.help;
            this.lnkHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkHelp.Name = "lnkHelp";
            this.lnkHelp.TabStop = true;
            this.lnkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // timerCache
            // 
            this.timerCache.Interval = 10000;
            this.timerCache.Tick += new System.EventHandler(this.timerCache_Tick);
            // 
            // backgroundWorkerLoadComputers
            // 
            this.backgroundWorkerLoadComputers.WorkerSupportsCancellation = true;
            this.backgroundWorkerLoadComputers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadComputers_DoWork);
            this.backgroundWorkerLoadComputers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadComputers_RunWorkerCompleted);
            // 
            // backgroundWorkerLoadPorts
            // 
            this.backgroundWorkerLoadPorts.WorkerSupportsCancellation = true;
            this.backgroundWorkerLoadPorts.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadPorts_DoWork);
            this.backgroundWorkerLoadPorts.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadPorts_RunWorkerCompleted);
            // 
            // backgroundWorkerLoadApps
            // 
            this.backgroundWorkerLoadApps.WorkerSupportsCancellation = true;
            this.backgroundWorkerLoadApps.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadApps_DoWork);
            this.backgroundWorkerLoadApps.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadApps_RunWorkerCompleted);
            // 
            // backgroundWorkerLoadUsers
            // 
            this.backgroundWorkerLoadUsers.WorkerSupportsCancellation = true;
            this.backgroundWorkerLoadUsers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadUsers_DoWork);
            this.backgroundWorkerLoadUsers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadUsers_RunWorkerCompleted);
            // 
            // backgroundWorkerProtocols
            // 
            this.backgroundWorkerProtocols.WorkerSupportsCancellation = true;
            this.backgroundWorkerProtocols.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerProtocols_DoWork);
            this.backgroundWorkerProtocols.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerProtocols_RunWorkerCompleted);
            // 
            // backgroundWorkerIpLookup
            // 
            this.backgroundWorkerIpLookup.WorkerSupportsCancellation = true;
            this.backgroundWorkerIpLookup.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerIpLookup_DoWork);
            // 
            // lbAnon
            // 
            resources.ApplyResources(this.lbAnon, "lbAnon");
            this.lbAnon.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lbAnon.Name = "lbAnon";
            // 
            // NetworkEventsMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lnkHelp);
            this.Name = "NetworkEventsMonitorPanel";
            this.Load += new System.EventHandler(this.NetworkEventsMonitorPanel_Load);
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.Controls.SetChildIndex(this.lnkHelp, 0);
            this.pnlClient.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
