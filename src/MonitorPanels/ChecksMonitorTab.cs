/*
 * Shows a chart of critical-event counts read from the cache_critical_events table, with filters
 * for view mode, log type, alert level, period, checks, computers and computer groups. The first
 * OnRequest call runs LoadDefaults, which finds the parent MonitorPanel and restores filter
 * choices from the XML settings file. Filter changes and timer ticks go through RunWorker: a
 * background worker builds the SQL with GetFormatedQuery, loads tableChecks, and its completion
 * handler redraws the chart on the UI thread. Three further workers refill the check, computer and
 * group combo lists. Shared flags coordinate user-driven and timer-driven loads and the startup
 * "please wait" state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using System.Globalization;
using System.Xml;
using EventsManagerStatus.DatabaseModel;
using System.Drawing;
using selmcrmi;
using PresentationControls;
using EventsManagerStatus.Properties;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
	public class ChecksMonitorTab : UserControl
	{
		#region Definitions

		const int sleepTime = 300;
		const string sqlRipDestADDR = " case      when charindex('@03@inbound',rel_ext_tags,0) > 0 then  " +
								 "\t\tcase  " +
								 "\t\t\twhen charindex('@04@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@04@',rel_ext_tags) +4,charindex('~04~',rel_ext_tags)-charindex('@04@',rel_ext_tags)-4)) " +
								 "\t\t\telse 'N/A'         end      " +
								 "when charindex('@03@outbound',rel_ext_tags,0) > 0 then  " +
								 "\t\tcase  " +
								 "\t\t\twhen charindex('@06@',rel_ext_tags,0) > 0 then lower(substring(rel_ext_tags, charindex('@06@',rel_ext_tags) +4,charindex('~06~',rel_ext_tags)-charindex('@06@',rel_ext_tags)-4)) " +
								 "\t\t\telse 'N/A'         end      " +
								 "else ''  end "
							  ;

		const string sqlRipDirection = " case  when charindex('@03@inbound',rel_ext_tags,0) > 0 then 0" +
										" when charindex('@03@outbound',rel_ext_tags,0) > 0 then 1" +
										" else -1 end "
										 ;

		/// <summary>
		/// The {0} slot takes a number of days and {1} an end-date expression; rows are kept when
		/// event_date is after {1} minus {0} days and not after {1}. The same window is used by
		/// sqlChecks and sqlGroups below.
		/// </summary>
		const string sqlScannedComputers =
			"select distinct computer_name from cache_critical_events WITH (nolock) " +
			" where (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1}) " +
			" order by computer_name asc";

		const string sqlChecks =
			"select distinct rule_name from cache_critical_events WITH (nolock) " +
			" where (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1}) " +
			" order by rule_name asc";

		const string sqlGroups =
			"select distinct computer_group from cache_critical_events WITH (nolock) " +
			" where (event_date  > DateAdd(\"dd\",-{0},{1}) AND event_date <= {1}) " +
			" order by computer_group asc";

		/// <summary>
		/// Set by LoadDefaults from the nearest ancestor whose type name contains "MonitorPanel";
		/// stays null when none is found.
		/// </summary>
		private MonitorPanel monitorParent;
		private ChartUtils chartUtils = new ChartUtils();
		private Dictionary<string, List<List<int>>> machineStatsTable = new Dictionary<string, List<List<int>>>();

		private delegate void DelegateSetChartData();

		private DelegateSetChartData delegateSetChartData;
		// application settings
		private string timeRange;
		/// <summary>
		/// Holds a ready SQL predicate taken from dictLogType, not the combo label.
		/// </summary>
		private string logType;
		/// <summary>
		/// Set by the KeyUp handlers so the popup-closed handler runs CheckFoundComboItem for typed
		/// text.
		/// </summary>
		private bool enterPressed;
		private ViewType viewType;
		private bool logarithmicScale;
		private string helpTopicGeneral;

		/// <summary>
		/// Set when the user changes a filter while the chart worker is busy; the completion
		/// handler then starts a fresh load instead of drawing the stale result.
		/// </summary>
		private bool userChangedParams;
		/// <summary>
		/// When true, the timer does not reload data and CheckAnonym does not refill the combo
		/// lists; combo lists are then refilled after each chart load instead.
		/// </summary>
		private bool IsAutoRefreshDisabled;
		private bool isVisible;
		/// <summary>
		/// True when the finished load was started by the timer rather than by the user; handed to
		/// the chart adjustment step.
		/// </summary>
		private bool fromTimer;
		/// <summary>
		/// Makes the completion of a rerun triggered by userChangedParams count as user-driven,
		/// although that rerun was started with user=false.
		/// </summary>
		private bool setFROMTIMERFlagToFalse;
		/// <summary>
		/// Set just before a CheckBoxCheckedChanged handler unticks the "All" item itself, so the
		/// event raised by that change is ignored once.
		/// </summary>
		private bool wasManualChecked;
		private Dictionary<string, string> dictLogType= new Dictionary<string, string>();
		/// <summary>
		/// Maps a view-mode label to "firstColumn,secondColumn"; GetFormatedQuery splits on the
		/// comma, so each value needs exactly one comma.
		/// </summary>
		private Dictionary<string, string> dictSourceArg = new Dictionary<string, string>();
		private Dictionary<string, string> dictPorts = new Dictionary<string, string>();
		private Dictionary<string, string> dictProtocols = new Dictionary<string, string>();
		/// <summary>
		/// check, scannedComputer and computerGroup hold the combo texts last applied, as
		/// comma-plus-space separated lists.
		/// </summary>
		private string check = "";
		/// <summary>
		/// Either empty or a full SQL predicate set by cbPcAlertLevel_SelectedIndexChanged.
		/// </summary>
		private string pcAlertLevel = "";
		private string scannedComputer = "";
		private string computerGroup = "";
		private string sourceArg = "";
		private string filters = "";
		// Guards filters: the chart worker and a double-click on the UI thread both build the query.
		private object filtersLock = new object();
		/// <summary>
		/// Replaced on the worker thread by LoadChartData and read on the UI thread for drawing,
		/// axis labels, the cursor and the zoom window.
		/// </summary>
		private DataTable tableChecks = new DataTable("Checks");
		private DateTime StartTime = DateTime.Now;
		/// <summary>
		/// False only between a dbConnectionEstablished refresh (with auto-refresh on) and the next
		/// timer tick or refresh click; while false, DisableFilters shows the "please wait" title
		/// and the chart-load completion does not re-enable the filters.
		/// </summary>
		private bool StartupCachingTimedOut = true;
		private int selectedViewTypeIndex = 2;
		/// <summary>
		/// Current tab title; DisableFilters and EnableFilters switch it and push it to the parent
		/// only when isVisible is set.
		/// </summary>
		private string _title = Resources.CHIE;
		#endregion

		/// <summary>
		/// Chart events are wired here because the designer code does not subscribe them;
		/// SetChartData is kept in a delegate so the worker completion can pass it to chart.Invoke.
		/// </summary>
		public ChecksMonitorTab()
		{
			InitializeComponent();

			delegateSetChartData = SetChartData;

			chart.ObjectHotTracked += new HotTrackEventHandler(chart_ObjectHotTracked);
			chart.CustomDrawSeries += new CustomDrawSeriesEventHandler(chart_CustomDrawSeries);
			chart.CustomDrawSeriesPoint += new CustomDrawSeriesPointEventHandler(chart_CustomDrawSeriesPoint);
			chart.CustomDrawAxisLabel += new CustomDrawAxisLabelEventHandler(chart_CustomDrawAxisLabel);
			chart.DoubleClick += new EventHandler(chart_DoubleClick);
			
		}

		/// <summary>
		/// Axis labels are drawn by ChartUtils from whichever table was loaded last.
		/// </summary>
		private void chart_CustomDrawAxisLabel(object sender, CustomDrawAxisLabelEventArgs e)
		{			
			chartUtils.CustomDrawAxisLabel(tableChecks, e);
		}

		private void chart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
		{
			
		}

		public MonitorPanel MonitorParent
		{
			get { return monitorParent; }
			set { monitorParent = value; }
		}

		/// <summary>
		/// Controls whether title changes made by DisableFilters and EnableFilters are copied to
		/// the parent panel.
		/// </summary>
		public bool IsVisible
		{
			get { return isVisible; }
			set { isVisible = value; }
		}

		public string _Title { get { return _title; } set { _title = value; } }

		/// <summary>
		/// Keeps only the text after the last backslash in legend entries; "a\b\c" becomes "c", and
		/// text without a backslash is left unchanged.
		/// </summary>
		private void chart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
		{
			string[] crt = e.LegendText.Split('\\');
			e.LegendText = crt[crt.Length - 1];
		}

		/// <summary>
		/// Builds the WHERE fragments from the current selections and hands them to ChartUtils with
		/// the table name and the two columns from sourceArg. Called from the chart worker and from
		/// a double-click, and it rewrites the shared filters field, which is why it runs under
		/// filtersLock.
		/// </summary>
		protected string GetFormatedQuery()
		{
			lock (filtersLock)
			{
				filters = "";
				string filterComputers = "";
				string filterComputerGroups = "";
				string filterChecks = "";
				// A blank selection is replaced by a fixed placeholder text, so the non-empty
				// checks below always pass and an IN filter is built from that placeholder.
				string checkFilter = check.Trim().Equals("") ? "zzzzzzzzxxxx" : check;
				string scannedComputerFilter = scannedComputer.Trim().Equals("") ? "zzzzzzzzxxx" : scannedComputer;
				string computerGroupFilter = computerGroup.Trim().Equals("") ? "zzzzzzzzxxxx" : computerGroup;

				// A list containing the "all" label anywhere gets no filter. Otherwise quotes are
				// doubled and ", " becomes a value separator: "srv1, o'x" turns into computer_name
				// in ('srv1','o''x').
				if(!scannedComputerFilter.Equals(""))
				{
					if(scannedComputerFilter.IndexOf(Resources.filterAllComputers) < 0)
					{
						filterComputers = " computer_name in ('" + scannedComputerFilter.Replace("'", "''").Replace(", ", "','") + "') ";
					}
				}

				if(!computerGroupFilter.Equals(""))
				{
					if(computerGroupFilter.IndexOf(Resources.filterAllComputerGroups) < 0)
					{
						filterComputerGroups = " computer_group in ('" + computerGroupFilter.Replace("'", "''").Replace(", ", "','") + "') ";
					}
				}

				if(!checkFilter.Equals(""))
				{
					if(checkFilter.IndexOf(Resources.filterAllChecks) < 0)
					{
						filterChecks = " rule_name in ('" + checkFilter.Replace("'", "''").Replace(", ", "','") + "') ";
					}
				}

				filters = filterComputers;
				filters += (!string.IsNullOrEmpty(filters) && !string.IsNullOrEmpty(filterComputers) ? " AND " : "") + filterComputers;
				filters += (!string.IsNullOrEmpty(filters) && !string.IsNullOrEmpty(filterComputerGroups) ? " AND " : "") + filterComputerGroups;
				filters += (!string.IsNullOrEmpty(filters) && !string.IsNullOrEmpty(filterChecks) ? " AND " : "") + filterChecks;
				// pcAlertLevel and logType are already complete predicates, so they are appended
				// as they are, joined by AND.
				filters += (!string.IsNullOrEmpty(filters) && !string.IsNullOrEmpty(pcAlertLevel) ? " AND " : "") + pcAlertLevel;
				filters += (!string.IsNullOrEmpty(filters) && !string.IsNullOrEmpty(logType) ? " AND " : "") + logType;

				// When not empty, the filter string always ends with " AND ".
				if(!string.IsNullOrEmpty(filters))
				{ 
					filters += " AND ";
				}

				// Given "rule_name,event_date", the first column is "rule_name" and the second
				// "event_date".
				return chartUtils.FormattedSqlString(timeRange, sourceArg.Split(',')[0], filters, @"cache_critical_events", sourceArg.Split(',')[1]);
			}
		}

		/// <summary>
		/// One-time setup run from LoadDefaults: loads chart settings, fills the label-to-SQL
		/// dictionaries, sets built-in defaults and then overrides them with values from the XML
		/// settings file. Setting SelectedIndex raises the combo handlers, which may call
		/// RunWorker. A missing XML node throws, and the catch skips everything after the failing
		/// line, including the final btnRefresh_Click.
		/// </summary>
		private void SetDefaults()
		{
			try
			{
				chartUtils.LoadDefaultSettings();
				// ChartRefreshInterval is in seconds; the timer wants milliseconds, so 30 becomes
				// 30000.
				timerCache.Interval = ChartUtils.ChartRefreshInterval * 1000;

				chart.Name = "Checks";
				// The third period item is rewritten to show the configured day range.
				cbDate.Items[2] = string.Format(Resources.filterLastXDays, ChartUtils.ChartTimeRange.ToString());
				// The calendar is moved into the outer panel and stays hidden until "specific
				// date" is chosen.
				dtPicker.Parent = panel;
				dtPicker.Hide();
				panel.Show();

				// fill the dictionary
				dictSourceArg.Clear();
				// Keys are the resource labels, and lookups use the combo's displayed text, so a
				// label missing here throws KeyNotFoundException in
				// cbViewMode_SelectedIndexChanged.
				dictSourceArg.Add(Resources.checksChecks, "rule_name,event_date");
				dictSourceArg.Add(Resources.checksComputers, "computer_name,event_date");
				dictSourceArg.Add(Resources.checksComputerGroups, "computer_group,event_date");
				dictSourceArg.Add(Resources.checksChecks + "/" + Resources.checksComputers, "rule_name,computer_name");
				dictSourceArg.Add(Resources.checksChecks + "/" + Resources.checksComputerGroups, "rule_name,computer_group");

				dictLogType.Clear();
				dictLogType.Add(Resources.criticalsWindows, "TABLE_SOURCE in ('windows')");
				dictLogType.Add(Resources.criticalsText, "TABLE_SOURCE in ('text')");
				dictLogType.Add(Resources.criticalsSyslog, "TABLE_SOURCE in ('syslog')");
				dictLogType.Add(Resources.criticalsSNMP, "TABLE_SOURCE in ('snmp')");
				dictLogType.Add(Resources.criticalsSQL, "TABLE_SOURCE in ('sql')");
				dictLogType.Add(Resources.criticalsOracle, "TABLE_SOURCE in ('oracle')");

				cbChecks.Items.Clear();
				cbChecks.Items.Add(Resources.filterAllChecks);
				cbComputer.Items.Clear();
				cbComputer.Items.Add(Resources.filterAllComputers);
				cbComputerGroup.Items.Clear();
				cbComputerGroup.Items.Add(Resources.filterAllComputerGroups);

				// Subscribed here, not in the designer code; this relies on SetDefaults running
				// once, since a second call would add duplicate handlers.
				cbChecks.OnPopupClosed += new EventHandler(cbChecks_OnPopupClosed);
				cbComputer.OnPopupClosed += new EventHandler(cbComputer_OnPopupClosed);
				cbComputerGroup.OnPopupClosed += new EventHandler(cbComputerGroup_OnPopupClosed);	
				
				cbViewMode.DropDownStyle = ComboBoxStyle.DropDownList;

				//set default values
				sourceArg = dictSourceArg[Resources.checksChecks];
				cbViewMode.SelectedIndex = 0;
				timeRange = Resources.filterLast24h;
				cbDate.SelectedIndex = 0;
				pcAlertLevel = "";
				cbPcAlertLevel.SelectedIndex = 0;
				logType = dictLogType[Resources.criticalsWindows];
				cbLogType.SelectedIndex = 0;
				SetDateLabel();

				XmlDocument doc = new XmlDocument();
				doc.Load(Config.DataFolder + "\\" + "toolcfg_generalstatus.xml");
				cbViewMode.Text = doc.SelectSingleNode("/generalstatus/checks/filters/view").InnerText;
				cbComputer.Text = doc.SelectSingleNode("/generalstatus/checks/filters/computers").InnerText;
				cbChecks.Text = doc.SelectSingleNode("/generalstatus/checks/filters/events").InnerText;
				cbPcAlertLevel.Text = doc.SelectSingleNode("/generalstatus/checks/filters/alertlevel").InnerText;
				cbLogType.Text = doc.SelectSingleNode("/generalstatus/checks/filters/logtype").InnerText;
				cbComputerGroup.Text = doc.SelectSingleNode("/generalstatus/checks/filters/computergroups").InnerText;
				string period = doc.SelectSingleNode("/generalstatus/checks/filters/period").InnerText;
				DateTime date;
				// A saved period that parses as a date is added as an item so that setting
				// cbDate.Text can select it in the drop-down list.
				if(DateTime.TryParse(period, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				{
					cbDate.Items.Add(period);
				}
				cbDate.Text = period;
				check = cbChecks.Text;
				scannedComputer = cbComputer.Text;
				computerGroup = cbComputerGroup.Text;

				// When the restored text is exactly the "all" label, that checkbox item is ticked
				// to match.
				if(check.Equals(Resources.filterAllChecks))
				{
					((CheckBox)cbChecks.CheckBoxItems[Resources.filterAllChecks]).Checked = true;
				}
				if(scannedComputer.Equals(Resources.filterAllComputers))
				{
					((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = true;
				}
				if(computerGroup.Equals(Resources.filterAllComputerGroups))
				{
					((CheckBox)cbComputerGroup.CheckBoxItems[Resources.filterAllComputerGroups]).Checked = true;
				}

				// The file stores "true" when auto-refresh is on, but the field is read as
				// "disabled"; the btnRefresh_Click call that follows inverts it. Stored "true"
				// gives true here, then false after the toggle, so auto-refresh ends up enabled.
				IsAutoRefreshDisabled = doc.SelectSingleNode("/generalstatus/checks/autorefresh").InnerText.Equals("true");
				btnRefresh_Click(null, null);
			}
			catch(Exception ex)
			{
				LANDETROLog.LogError("Exception: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Item counts last applied to each combo list, passed by ref to SetComboItems; -1 is their
		/// start value and is set again when the connection is refreshed.
		/// </summary>
		private int lastComputersNo=-1;
		bool firstTimeLoad = true;
		private int lastComputerGroupsNo=-1;
		private int lastChecksNo = -1;

		/// <summary>
		/// Starts a chart load unless the chart is hidden. A user request disables the filters
		/// first; if a load is already running, a user request is remembered in userChangedParams,
		/// while a timer request is dropped.
		/// </summary>
		private void RunWorker(bool user)
		{
			if(!chart.Visible)
			{
				return;
			}

			if(user)
			{
				DisableFilters();
			}

			if(!backgroundWorker.IsBusy)
			{
				// The user flag is echoed as the worker result, so the completion handler knows
				// how the load started.
				backgroundWorker.RunWorkerAsync(user);
			}
			else if(user)
			{
				userChangedParams = true;
			}
		}

		/// <summary>
		/// Shows today's date for the last-hour and last-24-hours ranges, the parsed date for a
		/// picked MM/dd/yy range, and hides the label for the multi-day range.
		/// </summary>
		private void SetDateLabel()
		{
			DateTime dateTime = DateTime.Now;
			if(timeRange.Equals(Resources.filterLast24h) ||
				timeRange.Equals(Resources.filterLastHour) ||
				DateTime.TryParse(timeRange, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
			{
				lbDate.Visible = true;
				lbDate.Text = dateTime.ToString(FormatUtils.DateFormatShort);
			}
			else
			{
				lbDate.Visible = false;
			}
		}

		/// <summary>
		/// Runs on the worker thread. A table with no columns is reloaded up to two more times, 400
		/// ms apart, so LoadData is called at most three times; a null table is not retried.
		/// </summary>
		private void LoadChartData()
		{
			LANDETROLog.LogInfo("chart CHECKS: load data...", new object[0]);
			string sql = GetFormatedQuery();
			LANDETROLog.LogInfo("The query : " + sql, new object[0]);
			tableChecks = chartUtils.LoadData(sql, false);
			int RetryCounter = 0;
			if(tableChecks != null)
			{
				while(RetryCounter < 2 && tableChecks.Columns.Count == 0)
				{

					LANDETROLog.LogWarning("Sleep 1 sec before reload. Waits: " + RetryCounter.ToString(), new object[0]);
					System.Threading.Thread.Sleep(400);
					RetryCounter++;
					LANDETROLog.LogWarning("Chart CHECKS is reloading...", new object[0]);
					// Each retry sends a query text one trailing space longer than the previous
					// one, with the second LoadData argument set to true.
					sql += " ";
					tableChecks = chartUtils.LoadData(sql, true);
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread through chart.Invoke. The previous axis ranges are read before the
		/// chart is refilled and are passed with fromTimer to the adjustment step, which runs only
		/// when rows were loaded. If the diagram is not an XYDiagram, the ranges stay 0 to 1.
		/// </summary>
		protected void SetChartData()
		{
			try
			{
				chart.Name = timeRange + ".Checks";
				double lastMinValueInternal = 0.0;
				double lastMaxValueInternal = 1.0;
				double lastMinYValueInternal = 0.0;
				double lastMaxYValueInternal = 1.0;
				XYDiagram diagram = chart.Diagram as XYDiagram;
				if(diagram != null)
				{
					lastMinValueInternal = diagram.AxisX.Range.MinValueInternal;
					lastMaxValueInternal = diagram.AxisX.Range.MaxValueInternal;
					lastMinYValueInternal = diagram.AxisY.Range.MinValueInternal;
					lastMaxYValueInternal = diagram.AxisY.Range.MaxValueInternal;
				}


				chartUtils.SetChecksChartData(ref  chart, tableChecks, "sourceArg", "extraArg", timeRange);

				if(tableChecks != null && tableChecks.Rows.Count != 0)
					chartUtils.SetChecksChartAjustments(ref  chart, lastMinValueInternal, lastMaxValueInternal, lastMinYValueInternal, lastMaxYValueInternal, fromTimer);
			}
			catch(NullReferenceException)
			{
				LANDETROLog.LogInfo("error: Object reference not set to an instance of an object", new object[0]);
			}
			catch(Exception e)
			{
				LANDETROLog.LogInfo("error: " + e.Message, new object[0]);
			}
		}

		/// <summary>
		/// With anonymization on, hides the chart and refresh button and shows the notice label.
		/// Otherwise it refills the combo lists only when auto-refresh is on and no drop-down is
		/// open, so a list is not replaced while the user is choosing, and then makes the chart
		/// visible again.
		/// </summary>
		public void CheckAnonym()
		{
			if(EncryptionSettings.AnonymizeData)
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
				if(!IsAutoRefreshDisabled && !cbViewMode.DroppedDown && !cbLogType.DroppedDown && !cbPcAlertLevel.DroppedDown && !cbDate.DroppedDown && !cbChecks.DropDownControl.Visible && !cbComputer.DropDownControl.Visible && !cbComputerGroup.DropDownControl.Visible)
				{
					LoadFilters();
				}

				if(!chart.Visible)
				{
					chart.Visible = true;
				}

				lbAnon.Visible = false;
			}
		}

		/// <summary>
		/// Handles string commands from the panel framework, compared case-insensitively. The first
		/// call runs LoadDefaults. Exceptions from any command are logged, CheckAnonym always runs
		/// afterwards, and null is always returned.
		/// </summary>
		public object OnRequest(string senderId, string method, params object[] list)
		{
			if(firstTimeLoad)
			{
				LoadDefaults();
				firstTimeLoad = false;
			}

			try
			{
				if(string.Compare(method, "stopChartsTimer", true) == 0)
				{
					timerCache.Stop();
				}
				else if(string.Compare(method, "startChartsTimer", true) == 0)
				{
					timerCache.Start();
				}
				if(string.Compare(method, "saveSettings", true) == 0)
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(Config.DataFolder + "\\" + "toolcfg_generalstatus.xml");

					doc.SelectSingleNode("/generalstatus/checks/filters/view").InnerText = cbViewMode.Text;
					doc.SelectSingleNode("/generalstatus/checks/filters/computers").InnerText = cbComputer.Text;
					doc.SelectSingleNode("/generalstatus/checks/filters/events").InnerText = cbChecks.Text;
					doc.SelectSingleNode("/generalstatus/checks/filters/alertlevel").InnerText = cbPcAlertLevel.Text;
					doc.SelectSingleNode("/generalstatus/checks/filters/logtype").InnerText = cbLogType.Text;
					doc.SelectSingleNode("/generalstatus/checks/filters/computergroups").InnerText = cbComputerGroup.Text;
					// The "specific date" label is saved as the last-24-hours range; a picked date
					// item is saved as its own text and restored by SetDefaults.
					doc.SelectSingleNode("/generalstatus/checks/filters/period").InnerText = cbDate.Text.Equals(Resources.specificDate) ? Resources.filterLast24h : cbDate.Text;

					// Written inverted, matching the way SetDefaults reads this node back.
					doc.SelectSingleNode("/generalstatus/checks/autorefresh").InnerText = IsAutoRefreshDisabled ? "false" : "true";

					doc.Save(Config.DataFolder + "\\" + "toolcfg_generalstatus.xml"); 
				}
				else if(string.Compare(method, "refreshData", true) == 0)
				{
					if(firstTimeLoad)
					{
						LoadDefaults();
						firstTimeLoad = false;
					}
					// list[0] must name the event that caused the refresh; a missing or null entry
					// throws and is logged.
					string sender = list[0].ToString();

					if(sender.Equals("refreshConnection") ||
						sender.Equals("dbConnectionEstablished"))
					{
						// reset last combo loaded items number
						lastComputersNo = -1;
						lastComputerGroupsNo = -1;
						lastChecksNo = -1;
						DatabaseGateway.GetNewConnectionString();
					}
					else if(sender.Equals("dbConnectionLost"))
					{
						// After a lost connection, each list is cut back to its "all" item, which
						// is ticked and selected, and the stored selections are reset so the next
						// query has no per-item filter.
						cbChecks.Clear();
						cbChecks.Items.Add(Resources.filterAllChecks);
						check = Resources.filterAllChecks;

						cbComputer.Clear();
						cbComputer.Items.Add(Resources.filterAllComputers);
						scannedComputer = Resources.filterAllComputers;

						cbComputerGroup.Clear();
						cbComputerGroup.Items.Add(Resources.filterAllComputerGroups);
						computerGroup = Resources.filterAllComputerGroups;

						((CheckBox)cbChecks.CheckBoxItems[Resources.filterAllChecks]).Checked = true;
						cbChecks.SelectedIndex = 0;
						((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = true;
						cbComputer.SelectedIndex = 0;
						((CheckBox)cbComputerGroup.CheckBoxItems[Resources.filterAllComputerGroups]).Checked = true;
						cbComputerGroup.SelectedIndex = 0;
					}
					// RunWorker does nothing while the chart is hidden; after LoadDefaults hides
					// it, CheckAnonym at the end of this method shows it again unless
					// anonymization is on.
					if(DatabaseGateway.IsConnected)
					{
						RunWorker(true);

						if(!backgroundWorkerLoadComputers.IsBusy)
							backgroundWorkerLoadComputers.RunWorkerAsync();

						if(!backgroundWorkerLoadGroups.IsBusy)
							backgroundWorkerLoadGroups.RunWorkerAsync();

						if(!backgroundWorkerLoadChecks.IsBusy)
							backgroundWorkerLoadChecks.RunWorkerAsync();

						if(sender.Equals("dbConnectionEstablished"))
						{
							// Enters the startup wait: filters stay disabled and the "please wait"
							// title shows until the next timer tick sets StartupCachingTimedOut.
							// Restarting the timer resets its countdown.
							if(!IsAutoRefreshDisabled)
							{
								timerCache.Stop();
								StartupCachingTimedOut = false;
								DisableFilters();
								timerCache.Start();
							}
						}
					}
				}
				else if(string.Compare(method, "cancelWorker", true) == 0)
				{
					if(backgroundWorker.IsBusy)
					{
						backgroundWorker.CancelAsync();
					}
					if(backgroundWorkerLoadComputers.IsBusy)
					{
						backgroundWorkerLoadComputers.CancelAsync();
					}
					if(backgroundWorkerLoadGroups.IsBusy)
					{
						backgroundWorkerLoadGroups.CancelAsync();
					}
					if(backgroundWorkerLoadChecks.IsBusy)
					{
						backgroundWorkerLoadChecks.CancelAsync();
					}
				}
				// list[0] must be a ViewType and list[1] an int; a wrong type throws an
				// InvalidCastException, which is logged.
				if(string.Compare(method, "viewTypeChanged", true) == 0)
				{
					viewType = (ViewType)list[0];
					selectedViewTypeIndex = (int)list[1];
				}
				else if(string.Compare(method, "logarithmicScaleChanged", true) == 0)
				{
					logarithmicScale = (bool)list[0];
				}
			}
			catch(Exception e)
			{
				LANDETROLog.LogWarning("Exception: {0}", e.Message);
			}

			CheckAnonym();

			return null;
		}


		/// <summary>
		/// Choosing "specific date" opens the calendar without querying; any other item becomes the
		/// time range and triggers a user load.
		/// </summary>
		private void cbDate_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(cbDate.Text.Equals(Resources.specificDate))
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

		/// <summary>
		/// If the calendar loses focus without a pick, the combo text goes back to the range
		/// currently in use.
		/// </summary>
		private void dtPicker_Leave(object sender, EventArgs e)
		{
			dtPicker.Hide();
			if(cbDate.Text.Equals(Resources.specificDate))
			{
				cbDate.Text = timeRange;
			}
		}

		/// <summary>
		/// Accepts only dates from ChartTimeRange days ago up to now. Items 0 to 3 are fixed, so
		/// index 4 holds the one picked date; the previous one is removed first. Selecting index 4
		/// raises cbDate_SelectedIndexChanged, which copies the new text into timeRange and starts
		/// the load.
		/// </summary>
		private void dtPicker_DateSelected(object sender, DateRangeEventArgs e)
		{
			if((e.Start.CompareTo(DateTime.Now) > 0) || (e.Start.CompareTo(DateTime.Now.AddDays(-ChartUtils.ChartTimeRange)) < 0))
			{
				MessageBox.Show(string.Format(Resources.selectDateMsg, ChartUtils.ChartTimeRange), Resources.specificDate);
				return;
			}
			// Invariant culture keeps the MM/dd/yy text parseable by the TryParse calls in
			// SetDateLabel and SetDefaults.
			timeRange = string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yy}", e.Start);

			//Delete previously picked date (if any)
			if(cbDate.Items.Count > 4)
			{
				cbDate.Items.RemoveAt(4);
			}

			cbDate.Items.Add(timeRange);
			cbDate.SelectedIndex = 4;
			dtPicker.Hide();
		}

		/// <summary>
		/// Asks the panel framework to open the event list that matches the selected log type. The
		/// button is disabled in LoadDefaults when no parent panel is found, which keeps
		/// monitorParent from being null here.
		/// </summary>
		private void btnViewEvents_Click(object sender, EventArgs e)
		{
			if(cbLogType.Text.Equals(Resources.criticalsWindows))
			{
				monitorParent.PanelsCreator.SendRequest(Name, null, "showWinCriticalEvents");
			}
			else if(cbLogType.Text.Equals(Resources.criticalsText))
			{
				monitorParent.PanelsCreator.SendRequest(Name, null, "showTextCriticalEvents");
			}
			else if(cbLogType.Text.Equals(Resources.criticalsSyslog))
			{
				monitorParent.PanelsCreator.SendRequest(Name, null, "showSyslogCriticalEvents");
			}
			else if(cbLogType.Text.Equals(Resources.criticalsSNMP))
			{
				monitorParent.PanelsCreator.SendRequest(Name, null, "showSNMPCriticalEvents");
			}
			else if(cbLogType.Text.Equals(Resources.criticalsSQL))
			{
				monitorParent.PanelsCreator.SendRequest(Name, null, "showSQLCriticalEvents");
			}
			else if(cbLogType.Text.Equals(Resources.criticalsOracle))
			{
				monitorParent.PanelsCreator.SendRequest(Name, null, "showOracleCriticalEvents");
			}	
		}

		/// <summary>
		/// The displayed view-mode text must be a key of dictSourceArg.
		/// </summary>
		private void cbViewMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			sourceArg = dictSourceArg[cbViewMode.Text];
			RunWorker(true);
		}

		/// <summary>
		/// Load errors are only logged, so RunWorkerCompleted still runs and e.Result still carries
		/// the user flag.
		/// </summary>
		private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			e.Result = e.Argument;
			try
			{
				LoadChartData();
			}
			catch(Exception ex)
			{
				LANDETROLog.LogInfo("ChecksMonitorTab : Error in LoadChartData. {0}", ex.Message);
			}
		}

		/// <summary>
		/// Blocks the header and chart during a load. The "please wait" title is used only in the
		/// startup wait and never while anonymization is on.
		/// </summary>
		private void DisableFilters()
		{
			Cursor = Cursors.WaitCursor;
			panelHeader.Enabled = false;
			chart.Enabled = false;
			if(!StartupCachingTimedOut && !EncryptionSettings.AnonymizeData)
			{
				_title = Resources.CHIEPleaseWait;
				if(this.isVisible)
				{
					monitorParent.Title = _title;
				}
			}
		}

		/// <summary>
		/// Reverses DisableFilters. The title is restored only after the startup wait, and the
		/// chart shows a hand cursor only when there are rows to open with a double-click.
		/// </summary>
		private void EnableFilters()
		{
			panelHeader.Enabled = true;
			Cursor = Cursors.Arrow;
			lblLoading.Hide();
			chart.Enabled = true;
			if(StartupCachingTimedOut)
			{
				_title = Resources.CHIE;
				if(this.isVisible)
				{
					monitorParent.Title = _title;
				}
			}
			if(tableChecks == null || tableChecks.Rows.Count == 0)
			{
				chart.Cursor = Cursors.Arrow;
			}
			else
			{
				chart.Cursor = Cursors.Hand;
			}
		}

		/// <summary>
		/// Runs when a chart load ends. If the user changed filters meanwhile, the result is not
		/// drawn: a new load starts and setFROMTIMERFlagToFalse makes that load count as
		/// user-driven. For example, a timer load finishes with userChangedParams set, so the rerun
		/// starts; when it finishes, fromTimer becomes true from its argument and is then forced
		/// back to false before drawing.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if(!chart.Visible)
			{
				return;
			}
			fromTimer = !((bool)e.Result);
			if(userChangedParams)
			{
				fromTimer = false;
				userChangedParams = false;
				RunWorker(false);

				setFROMTIMERFlagToFalse = true;

				return;
			}
			else
			{
				if(setFROMTIMERFlagToFalse)
				{
					fromTimer = false;
					setFROMTIMERFlagToFalse = false;
				}
			}
			// During the startup wait the filters stay disabled; the next timer tick clears the
			// wait.
			if(StartupCachingTimedOut)
			{
				EnableFilters();
			}
			if(chart != null)
			{
				if(!chart.Visible)
				{
					lblLoading.Hide();
					chart.Show();
					chart.BringToFront();
				}
				chart.Invoke(delegateSetChartData);

				// With auto-refresh off, CheckAnonym does not refill the combo lists, so they are
				// refilled here after each chart load.
				if(IsAutoRefreshDisabled)
				{
					LoadFilters();
				}
			}
		}

		/// <summary>
		/// Runs on a worker thread and passes the distinct computer names from the configured day
		/// window, with the "all" label, to the completion handler.
		/// </summary>
		private void backgroundWorkerLoadComputers_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			List<string> scannedComputersData = chartUtils.LoadComboData(
				ChartUtils.FormattedSqlString(sqlScannedComputers, ChartUtils.ChartTimeRange), Resources.filterAllComputers);
			e.Result = scannedComputersData;
		}

		/// <summary>
		/// Keeps "All computers" exclusive. Ticking it unticks every other item; ticking another
		/// item while "All" is ticked unticks "All", and wasManualChecked makes the event raised by
		/// that change return early.
		/// </summary>
		private void cbComputer_CheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if(wasManualChecked)
			{
				wasManualChecked = false;
				return;
			}
			CheckBoxComboBoxItem item = (CheckBoxComboBoxItem)sender;
			if(item.Text.Equals(Resources.filterAllComputers))
			{
				if(item.Checked)
				{
					foreach(CheckBoxComboBoxItem itm in cbComputer.CheckBoxItems)
					{
						if(!itm.Text.Equals(Resources.filterAllComputers))
						{
							itm.Checked = false;
						}
					}
				}
			}
			else if(item.Checked && ((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked)
			{
				wasManualChecked = true;
				((CheckBox)cbComputer.CheckBoxItems[Resources.filterAllComputers]).Checked = false;
			}
		}

		/// <summary>
		/// Runs when the popup closes or Enter is pressed. Only a changed selection text is applied
		/// and triggers a user load; after Enter, the typed text is matched against the list items
		/// first.
		/// </summary>
		private void cbComputer_OnPopupClosed(object sender, EventArgs e)
		{
			bool checkChanged = true;

			// asure no partial selection of filter
			cbComputer.SelectAll();

			if(scannedComputer == cbComputer.Text)
			{
				checkChanged = false;
			}
			else
			{
				scannedComputer = cbComputer.Text;
			}

			if(checkChanged)
			{ 
				if(enterPressed)
				{
					enterPressed = false;
					chartUtils.CheckFoundComboItem((CheckBoxComboBox)sender, scannedComputer);
				}

				RunWorker(true);
			}
		}

		private void cbChecks_OnPopupClosed(object sender, EventArgs e)
		{
			bool checkChanged = true;

			// asure no partial selection of filter
			cbChecks.SelectAll();

			if(check == cbChecks.Text)
			{
				checkChanged = false;
			}
			else
			{
				check = cbChecks.Text;
			}

			if(checkChanged)
			{
				if(enterPressed)
				{
					enterPressed = false;
					chartUtils.CheckFoundComboItem((CheckBoxComboBox)sender, check);
				}

				RunWorker(true);
			}
		}

		private void cbComputerGroup_OnPopupClosed(object sender, EventArgs e)
		{
			bool checkChanged = true;

			// asure no partial selection of filter
			cbComputerGroup.SelectAll();

			if(computerGroup == cbComputerGroup.Text)
			{
				checkChanged = false;
			}
			else
			{
				computerGroup = cbComputerGroup.Text;
			}

			if(checkChanged)
			{
				if(enterPressed)
				{
					enterPressed = false;
					chartUtils.CheckFoundComboItem((CheckBoxComboBox)sender, computerGroup);
				}

				RunWorker(true);
			}
		}

		/// <summary>
		/// Opens a zoomed chart window for a left double-click when data is loaded. The title names
		/// the view, period and filters; the dimension shown by the view itself is left out, so the
		/// Computers view (index 1) lists checks and groups but not computers. An open window with
		/// the same title is brought forward instead of creating another.
		/// </summary>
		private void chart_DoubleClick(object sender, EventArgs e)
		{
			if(tableChecks == null || tableChecks.Rows.Count == 0)
			{
				return;
			}

			if(((MouseEventArgs)e).Button == System.Windows.Forms.MouseButtons.Left)
			{
				GetFormatedQuery();
				bool isOpened = false;
				string title = "";

				title = string.Concat(
					Resources.CHIE[0], 
					Resources.CHIE.Substring(1, Resources.CHIE.Length-1).ToLower(CultureInfo.InvariantCulture),
					chartUtils.GetDate(timeRange), 
					cbViewMode.Text, 
					". ", 
					cbViewMode.SelectedIndex != 0 ? Resources.chartTitleChecks +": " + (this.check.Equals(Resources.filterAllChecks) ? Resources.filterAll : this.check) + ". " : "", 
					Resources.chartTitleAlertLevel, ": ", this.pcAlertLevel.Equals("") ? Resources.filterAll : cbPcAlertLevel.Text, ". ",
					cbViewMode.SelectedIndex != 1 ? Resources.chartTitleComputers + ": " + (this.scannedComputer.Equals(Resources.filterAllComputers) ? Resources.filterAll : this.scannedComputer) + ". " : "",
					cbViewMode.SelectedIndex != 2 ? Resources.chartTitleComputerGroups + ": " + (this.computerGroup.Equals(Resources.filterAllComputerGroups) ? Resources.filterAll : this.computerGroup) + ". ": ""
					);

				try
				{
					foreach(Form popup in MonitorPanel.zoomedForms)
					{
						if(title.Equals(((PopupChartWindow)popup).Title) && !popup.IsDisposed)
						{
							isOpened = true;
							popup.Show();
							popup.BringToFront();
						}
					}
				}
				catch(Exception){ }

				if(!isOpened)
				{
					PopupChartWindow zoomChart = new PopupChartWindow(
						monitorParent,
						GetFormatedQuery(),
						timeRange,
						tableChecks,
						"sourceArg",
						"extraArg"						);

					zoomChart.SetChecksChartData();
					zoomChart.Icon = Resources.esm;
					zoomChart.Text = title;
					// Registered in the shared list so a later double-click with the same title
					// finds it.
					MonitorPanel.zoomedForms.Add(zoomChart);
					zoomChart.Show();
				}
			}
		}

		/// <summary>
		/// In the Computers and Computer groups views, the first column of the hovered point's row
		/// is looked up with GetIpInfo for the tooltip; a null result becomes an empty string.
		/// </summary>
		private void chart_ObjectHotTracked(object sender, HotTrackEventArgs e)
		{
			SeriesPoint seriesPoint = e.AdditionalObject as SeriesPoint;
			string machineHint = "";
			if(seriesPoint != null)
			{
				if(cbViewMode.SelectedIndex == 1 || cbViewMode.SelectedIndex == 2)
				{
					DataRowView dataRowView = (DataRowView)seriesPoint.Tag;
					machineHint = chartUtils.GetIpInfo(dataRowView[0].ToString());
				}
			}

			if(machineHint == null)
				machineHint = "";

			chartUtils.ShowToolTip("", e.AdditionalObject as SeriesPoint, machineHint);
		}

		/// <summary>
		/// Starts each idle combo-list worker, only while a database connection exists.
		/// </summary>
		private void LoadFilters()
		{
			if(DatabaseGateway.IsConnected)
			{
				if(!backgroundWorkerLoadComputers.IsBusy)
					backgroundWorkerLoadComputers.RunWorkerAsync();
				if(!backgroundWorkerLoadGroups.IsBusy)
					backgroundWorkerLoadGroups.RunWorkerAsync();
				if(!backgroundWorkerLoadChecks.IsBusy)
					backgroundWorkerLoadChecks.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Each tick ends the startup wait, applies the anonymization state and, when connected
		/// with auto-refresh on and anonymization off, starts a timer-driven load.
		/// </summary>
		private void timerCache_Tick(object sender, EventArgs e)
		{
			LANDETROLog.LogInfo("Timer update Checks Events tick " + DateTime.Now.ToString(), new object[0]);
			StartupCachingTimedOut = true;
			CheckAnonym();
			if(DatabaseGateway.IsConnected && !IsAutoRefreshDisabled && !EncryptionSettings.AnonymizeData)
			{
				RunWorker(false);
			}
		}

		private void backgroundWorkerLoadComputers_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ChartUtils.SetComboItems(ref cbComputer, (List<string>)e.Result, ref lastComputersNo);
		}

		/// <summary>
		/// Toggles auto-refresh and always (re)starts the timer. Turning it off also ends the
		/// startup wait and re-enables the filters unless a load is running; the button image and
		/// tooltip show the action the next click will take.
		/// </summary>
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			timerCache.Start();
			if(!IsAutoRefreshDisabled)
			{
				StartupCachingTimedOut = true;
				if(!backgroundWorker.IsBusy) EnableFilters();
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

		/// <summary>
		/// The help topic is loaded on the first click and reused; any failure is ignored.
		/// </summary>
		private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if(helpTopicGeneral == null)
				{
					helpTopicGeneral = chartUtils.LoadHelpTopics("NetworkActivityTopicId");
				}
				chartUtils.LaunchHelp(monitorParent, helpTopicGeneral);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Enter applies typed text right away through the same path as closing the popup.
		/// </summary>
		private void cbComputer_KeyUp(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				enterPressed = true;
				cbComputer_OnPopupClosed(sender, null);
			}
		}

		private void btnRefresh_MouseEnter(object sender, EventArgs e)
		{
			btnRefresh.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Runs once, from the first OnRequest. Walks up the parent chain to the first control
		/// whose type name contains "MonitorPanel". The chart is hidden after SetDefaults and a
		/// loading label shown, so loads are skipped until CheckAnonym shows the chart again.
		/// </summary>
		private void LoadDefaults()
		{
			Control parent;
			for(parent = Parent; parent != null; parent = parent.Parent)
			{
				if(parent.GetType().Name.IndexOf("MonitorPanel") >= 0)
				{
					break;
				}
			}
			if(parent != null)
			{
				monitorParent = (MonitorPanel)parent;
			}
			else
			{
				monitorParent = null;
				btnViewEvents.Enabled = false;
			}
			SetDefaults();
			chart.Visible = false;
			lblLoading.Show();
			lblLoading.BringToFront();
			toolTipButton.SetToolTip(btnRefresh, Resources.disableAutorefresh);
		}

		/// <summary>
		/// Same pattern as the computer list, for distinct computer groups.
		/// </summary>
		private void backgroundWorkerLoadGroups_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			List<string> scannedComputersData = chartUtils.LoadComboData(
				ChartUtils.FormattedSqlString(sqlGroups, ChartUtils.ChartTimeRange), Resources.filterAllComputerGroups);
			e.Result = scannedComputersData;
		}

		private void backgroundWorkerLoadGroups_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ChartUtils.SetComboItems(ref cbComputerGroup, (List<string>)e.Result, ref lastComputerGroupsNo);
		}

		/// <summary>
		/// Same pattern again, for distinct rule names shown in the checks list.
		/// </summary>
		private void backgroundWorkerLoadChecks_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			List<string> scannedComputersData = chartUtils.LoadComboData(
				ChartUtils.FormattedSqlString(sqlChecks, ChartUtils.ChartTimeRange), Resources.filterAllChecks);
			e.Result = scannedComputersData;
		}

		private void backgroundWorkerLoadChecks_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ChartUtils.SetComboItems(ref cbChecks, (List<string>)e.Result, ref lastChecksNo);
		}

		/// <summary>
		/// Same "All is exclusive" logic as cbComputer_CheckBoxCheckedChanged, for the checks list.
		/// </summary>
		private void cbChecks_CheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if(wasManualChecked)
			{
				wasManualChecked = false;
				return;
			}
			CheckBoxComboBoxItem item = (CheckBoxComboBoxItem)sender;
			if(item.Text.Equals(Resources.filterAllChecks))
			{
				if(item.Checked)
				{
					foreach(CheckBoxComboBoxItem itm in cbChecks.CheckBoxItems)
					{
						if(!itm.Text.Equals(Resources.filterAllChecks))
						{
							itm.Checked = false;
						}
					}
				}
			}
			else if(item.Checked && ((CheckBox)cbChecks.CheckBoxItems[Resources.filterAllChecks]).Checked)
			{
				wasManualChecked = true;
				((CheckBox)cbChecks.CheckBoxItems[Resources.filterAllChecks]).Checked = false;
			}
		}

		private void cbChecks_KeyUp(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				enterPressed = true;
				cbChecks_OnPopupClosed(sender, null);
			}
		}

		/// <summary>
		/// Maps the alert-level index to a ready predicate; index 0 and any unknown index mean no
		/// alert-level filter.
		/// </summary>
		private void cbPcAlertLevel_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch(cbPcAlertLevel.SelectedIndex)
			{
				case 0:
					{
						pcAlertLevel = "";
						break;
					}
				case 1:
					{
						pcAlertLevel = " [PC_ALERT_LEVEL] = 4 ";
						break;
					}
				case 2:
					{
						pcAlertLevel = " [PC_ALERT_LEVEL] = 3 ";
						break;
					}
				default:
					{
						pcAlertLevel = "";
						break;
					}
			}
			RunWorker(true);
		}

		/// <summary>
		/// The displayed label must be a key of dictLogType, or this throws.
		/// </summary>
		private void cbLogType_SelectedIndexChanged(object sender, EventArgs e)
		{
			logType = dictLogType[cbLogType.Text];
			RunWorker(true);
		}

		/// <summary>
		/// Same "All is exclusive" logic, for the computer-group list.
		/// </summary>
		private void cbComputerGroup_CheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if(wasManualChecked)
			{
				wasManualChecked = false;
				return;
			}
			CheckBoxComboBoxItem item = (CheckBoxComboBoxItem)sender;
			if(item.Text.Equals(Resources.filterAllComputerGroups))
			{
				if(item.Checked)
				{
					foreach(CheckBoxComboBoxItem itm in cbComputerGroup.CheckBoxItems)
					{
						if(!itm.Text.Equals(Resources.filterAllComputerGroups))
						{
							itm.Checked = false;
						}
					}
				}
			}
			else if(item.Checked && ((CheckBox)cbComputerGroup.CheckBoxItems[Resources.filterAllComputerGroups]).Checked)
			{
				wasManualChecked = true;
				((CheckBox)cbComputerGroup.CheckBoxItems[Resources.filterAllComputerGroups]).Checked = false;
			}
		}

		private void cbComputerGroup_KeyUp(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				enterPressed = true;
				cbComputerGroup_OnPopupClosed(sender, null);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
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
			this.panel = new System.Windows.Forms.Panel();
			this.lbAnon = new System.Windows.Forms.Label();
			this.lblLoading = new System.Windows.Forms.Label();
			this.chart = new DevExpress.XtraCharts.ChartControl();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.cbLogType = new System.Windows.Forms.ComboBox();
			this.cbPcAlertLevel = new System.Windows.Forms.ComboBox();
			this.cbChecks = new PresentationControls.CheckBoxComboBox();
			this.cbComputerGroup = new PresentationControls.CheckBoxComboBox();
			this.btnViewEvents = new System.Windows.Forms.Button();
			this.cbViewMode = new System.Windows.Forms.ComboBox();
			this.cbComputer = new PresentationControls.CheckBoxComboBox();
			this.lbDate = new System.Windows.Forms.Label();
			this.cbDate = new System.Windows.Forms.ComboBox();
			this.dtPicker = new System.Windows.Forms.MonthCalendar();
			this.timerCache = new System.Windows.Forms.Timer(this.components);
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.backgroundWorkerLoadComputers = new System.ComponentModel.BackgroundWorker();
			this.toolTipButton = new System.Windows.Forms.ToolTip(this.components);
			this.backgroundWorkerLoadGroups = new System.ComponentModel.BackgroundWorker();
			this.backgroundWorkerLoadChecks = new System.ComponentModel.BackgroundWorker();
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
			// panel
			// 
			this.panel.BackColor = System.Drawing.Color.White;
			this.panel.Controls.Add(this.lbAnon);
			this.panel.Controls.Add(this.lblLoading);
			this.panel.Controls.Add(this.chart);
			this.panel.Controls.Add(this.btnRefresh);
			this.panel.Controls.Add(this.panelHeader);
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(1200, 486);
			this.panel.TabIndex = 50;
			// 
			// lbAnon
			// 
			this.lbAnon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lbAnon.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbAnon.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.lbAnon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lbAnon.Location = new System.Drawing.Point(220, 185);
			this.lbAnon.Name = "lbAnon";
			this.lbAnon.Size = new System.Drawing.Size(743, 42);
			this.lbAnon.TabIndex = 55;
			this.lbAnon.Text = "Graph disabled while anonymization is active";
			this.lbAnon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblLoading
			// 
			this.lblLoading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblLoading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblLoading.Location = new System.Drawing.Point(229, 132);
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Size = new System.Drawing.Size(743, 22);
			this.lblLoading.TabIndex = 52;
			this.lblLoading.Text = "Loading...";
			this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chart
			// 
			this.chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.chart.BorderOptions.Visible = false;
			xyDiagram1.AxisX.Color = System.Drawing.Color.Black;
			xyDiagram1.AxisX.GridLines.Visible = true;
			xyDiagram1.AxisX.Label.Antialiasing = true;
			xyDiagram1.AxisX.Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			xyDiagram1.AxisX.MinorCount = 1;
			xyDiagram1.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
			xyDiagram1.AxisX.Range.SideMarginsEnabled = true;
			xyDiagram1.AxisX.Tickmarks.MinorVisible = false;
			xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
			xyDiagram1.AxisY.Color = System.Drawing.Color.Black;
			xyDiagram1.AxisY.Label.Antialiasing = true;
			xyDiagram1.AxisY.Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			xyDiagram1.AxisY.NumericOptions.Format = DevExpress.XtraCharts.NumericFormat.Number;
			xyDiagram1.AxisY.NumericOptions.Precision = 0;
			xyDiagram1.AxisY.Range.ScrollingRange.SideMarginsEnabled = true;
			xyDiagram1.AxisY.Range.SideMarginsEnabled = true;
			xyDiagram1.AxisY.Tickmarks.MinorVisible = false;
			xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
			xyDiagram1.DefaultPane.BackColor = System.Drawing.Color.White;
			xyDiagram1.DefaultPane.Shadow.Visible = true;
			xyDiagram1.EnableScrolling = true;
			this.chart.Diagram = xyDiagram1;
			this.chart.Legend.Visible = false;
			this.chart.Location = new System.Drawing.Point(0, 72);
			this.chart.Name = "chart";
			sideBySideBarSeriesLabel1.LineVisible = true;
			series1.Label = sideBySideBarSeriesLabel1;
			series1.Name = "Series 1";
			sideBySideBarSeriesLabel2.LineVisible = true;
			series2.Label = sideBySideBarSeriesLabel2;
			series2.Name = "Series 2";
			this.chart.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
            series1,
            series2};
			sideBySideBarSeriesLabel3.LineVisible = true;
			this.chart.SeriesTemplate.Label = sideBySideBarSeriesLabel3;
			this.chart.Size = new System.Drawing.Size(1200, 414);
			this.chart.TabIndex = 51;
			// 
			// btnRefresh
			// 
			this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnRefresh.FlatAppearance.BorderSize = 0;
			this.btnRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
			this.btnRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
			this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRefresh.ForeColor = System.Drawing.Color.Transparent;
			this.btnRefresh.Image = global::EventsManagerStatus.Properties.Resources.stop_cache;
			this.btnRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnRefresh.Location = new System.Drawing.Point(1173, 10);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(19, 19);
			this.btnRefresh.TabIndex = 25;
			this.btnRefresh.Tag = "refresh";
			this.btnRefresh.UseVisualStyleBackColor = false;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.btnRefresh.MouseEnter += new System.EventHandler(this.btnRefresh_MouseEnter);
			// 
			// panelHeader
			// 
			this.panelHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelHeader.Controls.Add(this.cbLogType);
			this.panelHeader.Controls.Add(this.cbPcAlertLevel);
			this.panelHeader.Controls.Add(this.cbChecks);
			this.panelHeader.Controls.Add(this.cbComputerGroup);
			this.panelHeader.Controls.Add(this.btnViewEvents);
			this.panelHeader.Controls.Add(this.cbViewMode);
			this.panelHeader.Controls.Add(this.cbComputer);
			this.panelHeader.Controls.Add(this.lbDate);
			this.panelHeader.Controls.Add(this.cbDate);
			this.panelHeader.Controls.Add(this.dtPicker);
			this.panelHeader.Location = new System.Drawing.Point(0, 0);
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.Size = new System.Drawing.Size(1168, 72);
			this.panelHeader.TabIndex = 6;
			// 
			// cbLogType
			// 
			this.cbLogType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLogType.FormattingEnabled = true;
			this.cbLogType.Items.AddRange(new object[] {
            "Windows",
            "Text",
            "Syslog",
            "SNMP",
            "SQL",
            "Oracle"});
			this.cbLogType.Location = new System.Drawing.Point(164, 10);
			this.cbLogType.Name = "cbLogType";
			this.cbLogType.Size = new System.Drawing.Size(122, 21);
			this.cbLogType.TabIndex = 28;
			this.cbLogType.SelectedIndexChanged += new System.EventHandler(this.cbLogType_SelectedIndexChanged);
			// 
			// cbPcAlertLevel
			// 
			this.cbPcAlertLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPcAlertLevel.FormattingEnabled = true;
			this.cbPcAlertLevel.Items.AddRange(new object[] {
            "All alerts",
            "Critical",
            "High"});
			this.cbPcAlertLevel.Location = new System.Drawing.Point(292, 10);
			this.cbPcAlertLevel.Name = "cbPcAlertLevel";
			this.cbPcAlertLevel.Size = new System.Drawing.Size(121, 21);
			this.cbPcAlertLevel.TabIndex = 27;
			this.cbPcAlertLevel.SelectedIndexChanged += new System.EventHandler(this.cbPcAlertLevel_SelectedIndexChanged);
			// 
			// cbChecks
			// 
			this.cbChecks.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cbChecks.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbChecks.CheckBoxProperties = checkBoxProperties1;
			this.cbChecks.DisplayMemberSingleItem = "";
			this.cbChecks.FormattingEnabled = true;
			this.cbChecks.Location = new System.Drawing.Point(14, 37);
			this.cbChecks.Name = "cbChecks";
			this.cbChecks.Size = new System.Drawing.Size(206, 21);
			this.cbChecks.TabIndex = 26;
			this.cbChecks.CheckBoxCheckedChanged += new System.EventHandler(this.cbChecks_CheckBoxCheckedChanged);
			this.cbChecks.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbChecks_KeyUp);
			// 
			// cbComputerGroup
			// 
			this.cbComputerGroup.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cbComputerGroup.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			checkBoxProperties2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbComputerGroup.CheckBoxProperties = checkBoxProperties2;
			this.cbComputerGroup.DisplayMemberSingleItem = "";
			this.cbComputerGroup.FormattingEnabled = true;
			this.cbComputerGroup.Location = new System.Drawing.Point(363, 37);
			this.cbComputerGroup.Name = "cbComputerGroup";
			this.cbComputerGroup.Size = new System.Drawing.Size(147, 21);
			this.cbComputerGroup.TabIndex = 25;
			this.cbComputerGroup.CheckBoxCheckedChanged += new System.EventHandler(this.cbComputerGroup_CheckBoxCheckedChanged);
			this.cbComputerGroup.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbComputerGroup_KeyUp);
			// 
			// btnViewEvents
			// 
			this.btnViewEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnViewEvents.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnViewEvents.Location = new System.Drawing.Point(1093, 9);
			this.btnViewEvents.Name = "btnViewEvents";
			this.btnViewEvents.Size = new System.Drawing.Size(75, 23);
			this.btnViewEvents.TabIndex = 24;
			this.btnViewEvents.Text = "View events";
			this.btnViewEvents.UseVisualStyleBackColor = true;
			this.btnViewEvents.Click += new System.EventHandler(this.btnViewEvents_Click);
			// 
			// cbViewMode
			// 
			this.cbViewMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbViewMode.FormattingEnabled = true;
			this.cbViewMode.Items.AddRange(new object[] {
            "Events",
            "Computers",
            "Computer groups",
            "Events/Computers",
            "Events/Computer groups"});
			this.cbViewMode.Location = new System.Drawing.Point(14, 10);
			this.cbViewMode.Name = "cbViewMode";
			this.cbViewMode.Size = new System.Drawing.Size(144, 21);
			this.cbViewMode.TabIndex = 21;
			this.cbViewMode.SelectedIndexChanged += new System.EventHandler(this.cbViewMode_SelectedIndexChanged);
			// 
			// cbComputer
			// 
			this.cbComputer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cbComputer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			checkBoxProperties3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbComputer.CheckBoxProperties = checkBoxProperties3;
			this.cbComputer.DisplayMemberSingleItem = "";
			this.cbComputer.FormattingEnabled = true;
			this.cbComputer.Location = new System.Drawing.Point(226, 37);
			this.cbComputer.Name = "cbComputer";
			this.cbComputer.Size = new System.Drawing.Size(131, 21);
			this.cbComputer.TabIndex = 15;
			this.cbComputer.CheckBoxCheckedChanged += new System.EventHandler(this.cbComputer_CheckBoxCheckedChanged);
			this.cbComputer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbComputer_KeyUp);
			// 
			// lbDate
			// 
			this.lbDate.AutoSize = true;
			this.lbDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lbDate.Location = new System.Drawing.Point(516, 13);
			this.lbDate.Name = "lbDate";
			this.lbDate.Size = new System.Drawing.Size(35, 13);
			this.lbDate.TabIndex = 13;
			this.lbDate.Text = "label1";
			this.lbDate.Visible = false;
			// 
			// cbDate
			// 
			this.cbDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDate.FormattingEnabled = true;
			this.cbDate.Items.AddRange(new object[] {
            "Last hour",
            "Last 24 hours",
            "Last 7 days",
            "Specific date"});
			this.cbDate.Location = new System.Drawing.Point(419, 10);
			this.cbDate.Name = "cbDate";
			this.cbDate.Size = new System.Drawing.Size(91, 21);
			this.cbDate.TabIndex = 10;
			this.cbDate.SelectedIndexChanged += new System.EventHandler(this.cbDate_SelectedIndexChanged);
			// 
			// dtPicker
			// 
			this.dtPicker.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.dtPicker.Location = new System.Drawing.Point(419, 31);
			this.dtPicker.Name = "dtPicker";
			this.dtPicker.TabIndex = 11;
			this.dtPicker.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.dtPicker_DateSelected);
			this.dtPicker.Leave += new System.EventHandler(this.dtPicker_Leave);
			// 
			// timerCache
			// 
			this.timerCache.Interval = 10000;
			this.timerCache.Tick += new System.EventHandler(this.timerCache_Tick);
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			// 
			// backgroundWorkerLoadComputers
			// 
			this.backgroundWorkerLoadComputers.WorkerSupportsCancellation = true;
			this.backgroundWorkerLoadComputers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadComputers_DoWork);
			this.backgroundWorkerLoadComputers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadComputers_RunWorkerCompleted);
			// 
			// backgroundWorkerLoadGroups
			// 
			this.backgroundWorkerLoadGroups.WorkerSupportsCancellation = true;
			this.backgroundWorkerLoadGroups.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadGroups_DoWork);
			this.backgroundWorkerLoadGroups.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadGroups_RunWorkerCompleted);
			// 
			// backgroundWorkerLoadChecks
			// 
			this.backgroundWorkerLoadChecks.WorkerSupportsCancellation = true;
			this.backgroundWorkerLoadChecks.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadChecks_DoWork);
			this.backgroundWorkerLoadChecks.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadChecks_RunWorkerCompleted);
			// 
			// ChecksMonitorTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel);
			this.Name = "ChecksMonitorTab";
			this.Size = new System.Drawing.Size(1200, 486);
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

		}

		#endregion


		#region Fields

		private System.ComponentModel.IContainer components;
		private Panel panel;
		private ChartControl chart;
		private Button btnRefresh;
		private Panel panelHeader;
		private Button btnViewEvents;
		private CheckBoxComboBox cbComputer;

		private Label lbDate;
		private ComboBox cbDate;
		private MonthCalendar dtPicker;
		private ComboBox cbViewMode;

		/// <summary>
		/// The designer interval is replaced in SetDefaults by ChartRefreshInterval seconds.
		/// </summary>
		private System.Windows.Forms.Timer timerCache;
		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private System.ComponentModel.BackgroundWorker backgroundWorkerLoadComputers;
		private System.Windows.Forms.ToolTip toolTipButton;
		private CheckBoxComboBox cbComputerGroup;
		private System.ComponentModel.BackgroundWorker backgroundWorkerLoadGroups;
		private CheckBoxComboBox cbChecks;
		private ComboBox cbPcAlertLevel;
		private System.ComponentModel.BackgroundWorker backgroundWorkerLoadChecks;
		private Label lblLoading;
		private Label lbAnon;
		private ComboBox cbLogType;


		#endregion
	}
}
