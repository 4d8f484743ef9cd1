/*
 * Charts Windows service events from the cache_services table as a chart that can be filtered by
 * computer, service, service state and time period. A filter change or a timer tick calls
 * RunWorker, and the chart background worker builds SQL in GetFormatedQuery, loads tableServices
 * through LoadData, and its completed handler draws the result through SetChartData. Two more
 * workers fill the computer and service check-box combos from distinct cache values. OnRequest
 * takes commands from the host panel system (timer, settings, connection changes, view type) and
 * always ends in CheckAnonym, which hides the chart while data anonymization is on. Filter choices
 * and the auto-refresh flag are read from and saved to toolcfg_generalstatus.xml in
 * selmcrmi.Config.DataFolder.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Xml;
using System.Threading;
using System.Security.Cryptography;

using EventsManagerStatus.Charts;
using EventsManagerStatus.DatabaseModel;
using EventsManagerStatus.Properties;


using DevExpress.XtraCharts;
using System.ServiceProcess;
using PresentationControls;
using LandetroAppFramework.UI.ToolStrips;

using CommonUtils;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;


namespace EventsManagerStatus.MonitorPanels
{
	/// <summary>
	/// A MonitorPanel subclass whose UI-thread handlers and background workers share the filter
	/// fields, tableServices and the flags userChangedParams, StartupCachingTimedOut and
	/// IsAutoRefreshDisabled.
	/// </summary>
	public class SystemServicesEventsMonitorPanel : MonitorPanel
	{
		/// <summary>
		/// Signature of SetChartData, so the chart worker's completed handler can run it through
		/// chart.Invoke.
		/// </summary>
		private delegate void DelegateShowNewData();
		protected const int SERVICE_STARTED = 1;
		protected const int SERVICE_FAILED_TO_START = 2;
		protected const int SERVICE_STOPPED = 3;
		protected const int SERVICE_STOPPED_UNEXPECTEDLY = 4;
		protected const int SERVICE_HUNG_ON_START = 5;

		int[] groupSizes = {9};
		private Dictionary<string, List<List<int>>> machineStatsTable = new Dictionary<string, List<List<int>>>();

		const int sleepTime = 150; //ms

		private DelegateShowNewData delegateShowNewData;
		private string machineName;
		private bool userChangedParams;
		private NumberFormatInfo formatInfo;
		private NumberFormatInfo numberFormatInfo;
		private DateTime chartMinValue;
		private UserRightsPolicy rightsPolicy;
		private System.Data.DataTable data;
		private SqlDataReader readerComputers;
		private SqlDataReader readerServices;
		private DateTime specificDate;
		private string timeRange;
		private ViewType viewType;
		private bool logarithmicScale;
		/// <summary>
		/// True means the timer does not reload the chart; combos are then refreshed after each
		/// chart load instead of in CheckAnonym.
		/// </summary>
		private bool IsAutoRefreshDisabled;
		private bool IsTimmerRunning;
		private string helpTopicGeneral;
		private bool oneServiceSelectedOnly;
		/// <summary>
		/// Starts true; set false only when a connection is established with auto-refresh on, and
		/// set true again by the next timer tick or by btnRefresh_Click. While false, the completed
		/// handler leaves the filters disabled and DisableFilters shows the please-wait title.
		/// </summary>
		private bool StartupCachingTimedOut = true;
		private DateTime StartTime = DateTime.Now;

		#region PEC string Definitions
		/// <summary>
		/// When ext_tags has no '~01~' marker the name is 'N/A'; otherwise it takes the characters
		/// from position 6 up to just before the marker and replaces CRLF with spaces.
		/// </summary>
		private const string sqlServiceName = "case charindex('~01~',ext_tags) when 0 then 'N/A' else replace(substring(ext_tags,6,charindex('~01~',ext_tags)-6),'\r\n',' ') end "; // ~01~
		/* This query populates the cache on first load. Select only the specific Service events in MAX_DAYS old that have not been cached yet*/
		string sqlCacheServices = "with CacheData as ( select ID, [EVENTID]=case charindex('@02@stopped~02~',ext_tags) when 0 then case charindex('@02@running~02~',ext_tags) when 0 then eventid else 7037 end else 7036 end,event_date,EVENT_TIME, SCANNED_COMPUTER, [SERVICENAME]=case charindex('~01~',ext_tags) when 0 then 'N/A' else replace(substring(ext_tags,6,charindex('~01~',ext_tags)-6),'\r\n',' ') end , ROW_NUMBER() OVER (order by event_date desc ) AS 'ROWNUMBER'  from system_events  WHERE (source='Service Control Manager')  AND ((eventid in (7034,7031,7026,7000,7011,7023)) OR (charindex('@02@stopped~02~',ext_tags)>0) OR (charindex('@02@running~02~',ext_tags)>0))  AND event_date>=DateAdd(day,-{0},'{1} 12:00')  AND (NOT EXISTS (select id from cache_services where system_events.id=cache_services.id))  ) insert into cache_services (ID,EVENTID,event_date,EVENT_TIME, SCANNED_COMPUTER, SERVICENAME) select ID,EVENTID,event_date,EVENT_TIME, SCANNED_COMPUTER, SERVICENAME from CacheData where CacheData.ROWNUMBER<=5000 ";

		/// <summary>
		/// Removes cached rows whose id no longer exists in system_events, reading system_events
		/// with NOLOCK.
		/// </summary>
		private string sqlCacheSynchronize = "delete from cache_services  where not exists ( select id from system_events  WITH (nolock)  where cache_services.id=system_events.id )";

		/// <summary>
		/// String that lists all the computers from the cache_services table.
		/// </summary>
		private const string sqlScannedComputers = @"select distinct scanned_computer from cache_services  WITH (nolock)  WHERE (event_date  > DateAdd(""dd"",-{0},{1}) AND event_date <= {1})  order by scanned_computer asc";

		/// <summary>
		/// String that lists all the services from the cache_services table.
		/// </summary>
		private const string sqlServicesList = @"SELECT DISTINCT servicename FROM cache_services  WITH (nolock)  WHERE (event_date  > DateAdd(""dd"",-{0},{1}) AND event_date <= {1})  order by servicename asc";

		/// <summary>
		/// String that represents the number of cached records.
		/// </summary>
		private const string recsToCache = "10000";

		#endregion
		string cacheState = "caching";

		/// <summary>
		/// The delegate is bound after InitializeComponent so backgroundWorker_RunWorkerCompleted
		/// always has a target to invoke.
		/// </summary>
		public SystemServicesEventsMonitorPanel()
		{
			InitializeComponent();
			delegateShowNewData = SetChartData;
		}

		/// <summary>
		/// Builds the WHERE fragment in filters, sets sourceArg and oneServiceSelectedOnly, then
		/// hands them to FormattedSqlString over cache_services. It runs on the chart worker and
		/// from chart_Click on the UI thread, which is why everything happens under filtersLock.
		/// Returns "" when either selection is empty, and then filters is left empty.
		/// </summary>
		protected string GetFormatedQuery()
		{
			lock (filtersLock)
			{
				filters = "";
				// Single quotes are doubled before the text is spliced into SQL literals, so a
				// name such as O'Neil becomes O''Neil.
				string scannedComputer = this.scannedComputer.Replace("'", "''");
				string serviceName = this.serviceName.Replace("'", "''");

				//check we have to display anything
				if ((serviceName.Equals("")) || scannedComputer.Equals("")) return "";

				//comp
				string filterComp = "";
				// If the all-computers entry appears anywhere in the text, no computer condition
				// is added, even when other names are listed too. Example: "A, B" becomes
				// scanned_computer in ('A','B').
				if ((!scannedComputer.Equals("")) && (scannedComputer.IndexOf(Resources.filterAllComputers) < 0))
					filterComp = " scanned_computer in ('" + (scannedComputer.Replace(", ", "','")) + "') ";

				//srvc
				string filterServ = "";
				if ((!serviceName.Equals("")) && (serviceName.IndexOf(Resources.filterAllServices) < 0))
					filterServ = "servicename in ('" + (serviceName.Replace(", ", "','")) + "') ";

				oneServiceSelectedOnly = false;
				// A single service means the text has no comma and is not the all-services entry.
				// For "A" the series argument becomes scanned_computer, so the chart splits that
				// service by computer; for "A, B" it stays servicename.
				if ((serviceName.IndexOf(",") < 0) && (!filterServ.Equals("")))
				{ //it's only 1 service selected
					oneServiceSelectedOnly = true;
					sourceArg = "scanned_computer";
					// Example with computer "X" and service "A": scanned_computer in ('X') AND
					// servicename ='A'.
					filters += ((!filterComp.Equals(""))) ? filterComp + " AND servicename ='" + serviceName + "' " : "servicename ='" + serviceName + "'";
				}
				else
				{
					sourceArg = "servicename";
					// AND is inserted only when both the computer and the service condition are
					// non-empty.
					filters += filterComp + ((!string.IsNullOrEmpty(filterComp) && (!string.IsNullOrEmpty(filterServ))) ? " AND " : "") + filterServ;
				}
				// The state condition is always appended and filters always ends in " AND ". With
				// every filter on "all" and state index 0, filters is " [FLAGS] = 4  AND ".
				if (!string.IsNullOrEmpty(filters)) filters += " AND " + serviceState + " AND ";
				else filters = serviceState + " AND ";

				return FormattedSqlString(timeRange, sourceArg, filters, "cache_services");
			}
		}

		/// <summary>
		/// Written on the chart worker thread by LoadChartData; read on the UI thread by
		/// SetChartData, chart_Click and EnableFilters.
		/// </summary>
		private System.Data.DataTable tableServices = new System.Data.DataTable("Services");

		/// <summary>
		/// Either "scanned_computer" or "servicename", as chosen by GetFormatedQuery.
		/// </summary>
		string sourceArg = "";
		/// <summary>
		/// serviceName and scannedComputer hold the combo text, a comma-plus-space separated list
		/// of the checked items.
		/// </summary>
		string serviceName = "";
		/// <summary>
		/// One of the dictServiceStates values.
		/// </summary>
		string serviceState = "";
		string scannedComputer = "";
		string filters = "";
		// Guards filters, sourceArg and oneServiceSelectedOnly: the chart worker and a double-click
		// on the UI thread both build the query.
		object filtersLock = new object();

		/// <summary>
		/// Maps the cbServiceStates index, as a string, to a [FLAGS] condition.
		/// </summary>
		Dictionary<string, string> dictServiceStates = new Dictionary<string, string>();

		/// <summary>
		/// Fills the combos, reads the saved filters from the XML file, then toggles auto-refresh
		/// through btnRefresh_Click. Any exception, such as a missing XML node, is logged and skips
		/// every later step, including that toggle.
		/// </summary>
		private void SetDefaults()
		{
			try
			{
				LoadDefaultCacheSettings();
				// The interval is set in seconds and converted to milliseconds, e.g. 60 becomes
				// 60000.
				this.timerCache.Interval = MonitorPanel.ChartRefreshInterval * 1000;

				this.lnkHelp.BackColor = System.Windows.Forms.Control.DefaultBackColor;
				chart.Name = "SystemServices";

				// Item 1 of cbDate is rewritten so its label shows the configured number of days.
				cbDate.Items[1] = String.Format(Resources.filterLastXDays, MonitorPanel.ChartTimeRange.ToString());

				// The calendar sits on the outer panel and stays hidden until the specific-date
				// entry is picked.
				dtPicker.Parent = panel;
				dtPicker.Hide();
				panel.Show();

				//the dictionary with the services states
				dictServiceStates.Clear();
				// Key order follows the cbServiceStates item order. ServiceControllerStatus gives
				// Running 4, StartPending 2, ContinuePending 5, StopPending 3 and Stopped 1, so
				// key "0" yields " [FLAGS] = 4 ".
				dictServiceStates.Add("0", " [FLAGS] = " + ((int)ServiceControllerStatus.Running).ToString() + " ");
				dictServiceStates.Add("1", " [FLAGS] = " + ((int)ServiceControllerStatus.StartPending).ToString() + " ");
				dictServiceStates.Add("2", " [FLAGS] = " + ((int)ServiceControllerStatus.ContinuePending).ToString() + " ");
				dictServiceStates.Add("3", " [FLAGS] = " + ((int)ServiceControllerStatus.StopPending).ToString() + " ");
				dictServiceStates.Add("4", " [FLAGS] = " + ((int)ServiceControllerStatus.Stopped).ToString() + " ");

				cbComputer.Items.Clear();
				cbComputer.Items.Add(Resources.filterAllComputers);
				cbComputer.OnPopupClosed += cbComputer_OnPopupClosed;

				cbServices.OnPopupClosed += cbServices_OnPopupClosed;
				cbServices.Items.Clear();
				cbServices.Items.Add(Resources.filterAllServices);

				// These defaults are overwritten below by the values saved in the XML file.
				serviceState = dictServiceStates["0"];
				cbServiceStates.SelectedIndex = 0;
				timeRange = EventsManagerStatus.Properties.Resources.filterLast24h;
				cbDate.SelectedIndex = 0;
				SetDateLabel();


				System.Xml.XmlDocument xmldocs = new System.Xml.XmlDocument();
				xmldocs.Load(selmcrmi.Config.DataFolder + @"\toolcfg_generalstatus.xml");
				cbServiceStates.Text = xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/statusname").InnerText;
				cbComputer.Text = xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/computers").InnerText;
				cbServices.Text = xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/servicename").InnerText;
				string period = xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/period").InnerText;
				DateTime tempd;
				// A saved specific date is added as an extra item, at index 3 after the three
				// designer items, so that setting cbDate.Text can select it.
				if (DateTime.TryParse(period, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempd))
				{
					cbDate.Items.Add(period);
				}
				cbDate.Text = period;
				IsAutoRefreshDisabled = xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/autorefresh").InnerText.Equals("true");

				scannedComputer = cbComputer.Text;
				serviceName = cbServices.Text;

				// Setting the combo text alone does not check the all entry, so it is checked here
				// explicitly.
				if (scannedComputer.Equals(Resources.filterAllComputers))
				{
					((CheckBox)(cbComputer.CheckBoxItems[Resources.filterAllComputers])).Checked = true;
				}

				if (serviceName.Equals(Resources.filterAllServices))
				{
					((CheckBox)(cbServices.CheckBoxItems[Resources.filterAllServices])).Checked = true;
				}

				// Called with null arguments only to apply the toggle, the button image and the
				// tooltip.
				btnRefresh_Click(null, null);
			}
			catch (Exception e)
			{
				LANDETROLog.LogError("Exception: {0}", e.Message);

			}
		}

		/// <summary>
		/// User cannot cange the filters for this panel only if it is running in anonymous mode.
		/// Once this condition is met user no longer will interact with the panel 
		/// until the permissions are changed back from anonymous to none
		/// </summary>
		public void CheckAnonym()
		{

			// While anonymization is on, the filters stay disabled and only the lbAnon label is
			// shown.
			if (selmcrmi.EncryptionSettings.AnonymizeData == true)
			{
				lblLoading.Hide();
				DisableFilters();
				btnRefresh.Hide();
				this.Cursor = Cursors.Default;
				chart.Visible = false;
				lbAnon.Visible = true;
			}
			else
			{
				btnRefresh.Show();
				if (!IsAutoRefreshDisabled)
				{
					// The combo lists are not reloaded while any dropdown is open, so items are
					// not replaced under the user's pointer.
					if ((!cbServiceStates.DroppedDown) &&
						(!cbDate.DroppedDown) &&
						(!cbComputer.DropDownControl.Visible) &&
						(!cbServices.DropDownControl.Visible))
					{
						LoadFilters();
					}
				}
			
				// This is the only step that makes a hidden chart visible again, and RunWorker
				// does nothing while the chart is hidden.
				if (!chart.Visible) chart.Visible = true;
				lbAnon.Visible = false;
			}

		}
		/// <summary>
		/// Index of the chosen chart view type; updated by the viewTypeChanged request and passed
		/// to popup windows.
		/// </summary>
		int selectedViewTypeIndex = 2;

		/// <summary>
		/// Choosing the specific-date entry only opens the calendar. The reload happens when
		/// dtPicker_DateSelected selects the new date item, which raises this handler again with
		/// that date as the text.
		/// </summary>
		private void cbDate_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbDate.Text.Equals(Resources.specificDate))
			{
				dtPicker.Show();
				dtPicker.BringToFront();
				dtPicker.Focus();
			}
			else
			{
				timeRange = cbDate.Text;
				RunWorker(true); //the user changed parameters
			}
			SetDateLabel();
		}

		/// <summary>
		/// The selected index is used directly as the dictionary key, so "2" selects the
		/// ContinuePending condition.
		/// </summary>
		private void cbServiceStates_SelectedIndexChanged(object sender, EventArgs e)
		{
			serviceState = dictServiceStates[cbServiceStates.SelectedIndex.ToString()];
			RunWorker(true); //the user changed parameters
		}

		/// <summary>
		/// Shows today's date for the last-24h range and the parsed date for a specific date; hides
		/// the label for other ranges. TryParse is skipped for last-24h, so d keeps DateTime.Now.
		/// </summary>
		private void SetDateLabel()
		{
			DateTime d = DateTime.Now;
			if ((timeRange.Equals(Resources.filterLast24h) || (DateTime.TryParse(timeRange, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))))
			{
				lbDate.Visible = true;
				lbDate.Text = d.ToString(selmcrmi.FormatUtils.DateFormatShort);
			}
			else
			{
				lbDate.Visible = false;
			}
		}

		/// <summary>
		/// If the calendar loses focus without a pick, cbDate is set back to the previous range
		/// text, which reselects that item.
		/// </summary>
		private void dtPicker_Leave(object sender, EventArgs e)
		{
			dtPicker.Hide();
			if (cbDate.Text.Equals(Resources.specificDate))
			{
				cbDate.Text = timeRange;
			}
		}

		/// <summary>
		/// Only dates from ChartTimeRange days ago up to now are accepted; with ChartTimeRange 7, a
		/// date eight days back is rejected with a message.
		/// </summary>
		private void dtPicker_DateSelected(object sender, DateRangeEventArgs e)
		{
			if ((e.Start > DateTime.Now) || ((e.Start < DateTime.Now.AddDays(-MonitorPanel.ChartTimeRange))))
			{
				MessageBox.Show(String.Format(Resources.selectDateMsg, MonitorPanel.ChartTimeRange), Resources.specificDate);
				return;
			}

			// The date is stored in invariant MM/dd/yy form so that SetDateLabel and later loads
			// can parse it with the invariant culture.
			timeRange = String.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yy}", e.Start);
			// At most one custom date item is kept, always at index 3; selecting it raises
			// cbDate_SelectedIndexChanged, which starts the reload.
			if (cbDate.Items.Count > 3) cbDate.Items.RemoveAt(3);
			cbDate.Items.Add(timeRange);
			cbDate.SelectedIndex = 3;

			dtPicker.Hide();
		}

		private void btnViewEvents_Click(object sender, EventArgs e)
		{
			PanelsCreator.SendRequest(this.Name, null, "showSCMEvents");
		}

		/// <summary>
		/// Exceptions are only logged, so the completed handler still runs and tableServices keeps
		/// its previous table.
		/// </summary>
		private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				LoadChartData();
			}


			catch (Exception ex)
			{
				LANDETROLog.LogError("System Services: Error in LoadChartData: {0}", ex.Message);
			}
		}

		/// <summary>
		/// The please-wait title appears only during startup caching and never while anonymizing.
		/// </summary>
		private void DisableFilters()
		{
			this.Cursor = Cursors.WaitCursor;
			this.panelHeader.Enabled = false;
			// Chart stuff
			chart.Enabled = false;
			if (!StartupCachingTimedOut && !selmcrmi.EncryptionSettings.AnonymizeData) Title = Resources.TSSEPleaseWait;
		}
		/// <summary>
		/// The title is reset only once startup caching is over. The hand cursor shows that a
		/// double-click will open a popup, which happens only when data is present.
		/// </summary>
		private void EnableFilters()
		{
		
			this.panelHeader.Enabled = true;

			this.Cursor = Cursors.Arrow;
			lblLoading.Hide();
			chart.Enabled = true;

			if (StartupCachingTimedOut)
				Title = Resources.TSSE;
			if ((tableServices == null) || (tableServices.Rows.Count == 0))
				chart.Cursor = Cursors.Arrow;
			else
			{
				chart.Cursor = Cursors.Hand;
			}
		}

		/// <summary>
		/// Runs on the chart worker thread.
		/// </summary>
		private void LoadChartData()
		{
			LANDETROLog.LogInfo("chart SERVICES: load data...");
			string query = GetFormatedQuery(); //filters were set in here
			LANDETROLog.LogInfo("The query " + query);


			tableServices = LoadData(query);
		}

		/// <summary>
		/// While the worker is busy, a user change only sets userChangedParams, and the completed
		/// handler then starts one more run with the new filters. Non-user calls made while busy
		/// are dropped.
		/// </summary>
		private void RunWorker(bool user)
		{
			if (!chart.Visible) return;
			if (user)
			{
				DisableFilters();
				userChangedParams = true; //this is ignored just the first time because backgroundworker is BUSY
			}
			if (!backgroundWorker.IsBusy) backgroundWorker.RunWorkerAsync(0);
		}

		/// <summary>
		/// This event is rised when the Chart data thread is finished.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (!chart.Visible) return;

			// The finished result came from filters that have since changed, so it is not drawn; a
			// fresh run starts instead and the filters stay disabled.
			if (userChangedParams)
			{
				userChangedParams = false;
				RunWorker(false);
				return;
			}
			if (StartupCachingTimedOut)
			{
				EnableFilters();
			}

			if (chart != null)
			{
				if (!chart.Visible)
				{
					lblLoading.Hide();
					chart.Visible = true;
				}
				// Draws tableServices through SetChartData.
				chart.Invoke(delegateShowNewData);
				// With auto-refresh off, CheckAnonym does not reload the combos, so they are
				// refreshed here after each load.
				if (IsAutoRefreshDisabled)
					LoadFilters();
			}
		}
		/// <summary>
		/// Shared by both combo handlers. It is set before the all entry is unchecked in code, so
		/// the CheckedChanged event that follows is ignored once.
		/// </summary>
		bool wasManualChecked = false;

		/// <summary>
		/// Checking the all entry unchecks every other item, and checking another item while all is
		/// checked unchecks all. Items unchecked in the loop raise events that match neither
		/// branch.
		/// </summary>
		private void cbServices_CheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if (wasManualChecked)
			{
				wasManualChecked = false;
				return;
			}
			CheckBoxComboBoxItem temp = (CheckBoxComboBoxItem)sender;
			if (temp.Text.Equals(Resources.filterAllServices))
			{
				if (temp.Checked)
					foreach (CheckBoxComboBoxItem item in cbServices.CheckBoxItems)
						if (!item.Text.Equals(Resources.filterAllServices))
							(item).Checked = false;

			}
			else if (temp.Checked && ((CheckBox)(cbServices.CheckBoxItems[Resources.filterAllServices])).Checked)
			{
				wasManualChecked = true;
				((CheckBox)(cbServices.CheckBoxItems[Resources.filterAllServices])).Checked = false;

			}

		}

		private void cbComputer_CheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if (wasManualChecked)
			{
				wasManualChecked = false;
				return;
			}
			CheckBoxComboBoxItem temp = (CheckBoxComboBoxItem)sender;
			if (temp.Text.Equals(Resources.filterAllComputers))
			{
				if (temp.Checked)
					foreach (CheckBoxComboBoxItem item in cbComputer.CheckBoxItems)
						if (!item.Text.Equals(Resources.filterAllComputers))
							(item).Checked = false;

			}
			else if ((temp.Checked) && ((CheckBox)(cbComputer.CheckBoxItems[Resources.filterAllComputers])).Checked)
			{
				wasManualChecked = true;
				((CheckBox)(cbComputer.CheckBoxItems[Resources.filterAllComputers])).Checked = false;

			}
		}


		/// <summary>
		/// Reloads only when the closed combo's text differs from the stored selection. A blank box
		/// is stored as "xxxyyy", so a second close with the box still blank compares equal and
		/// skips the reload.
		/// </summary>
		void cbComputer_OnPopupClosed(object sender, EventArgs e)
		{
			LANDETROLog.LogInfo("Popup Computers : Closed");
			bool updateData = true;
			((ComboBox)cbComputer).SelectAll();

			if (scannedComputer == ((PopupComboBox)(cbComputer)).Text)
				updateData = false;

			if (((PopupComboBox)(cbComputer)).Text.Trim().Equals(""))
			{
				if (scannedComputer.Equals("xxxyyy"))
					updateData = false;
				else scannedComputer = "xxxyyy";
			}
			else
			{
				scannedComputer = ((PopupComboBox)(cbComputer)).Text;
			}
			if (updateData)
			{
				// enterPressed is set only by cbComputer_KeyUp, so typed text is matched to an
				// item only when Enter closed the popup.
				if (enterPressed)
				{
					enterPressed = false;
					CheckFoundComboItem((CheckBoxComboBox)sender, scannedComputer);
				}
				LANDETROLog.LogInfo("Popup Computers : Has changed run worker");
				RunWorker(true);
			}

		}

		/// <summary>
		/// Same logic as cbComputer_OnPopupClosed, applied to the services combo and serviceName.
		/// </summary>
		void cbServices_OnPopupClosed(object sender, EventArgs e)
		{
			LANDETROLog.LogInfo("Popup Services : Closed");
			bool updateData = true;
			((ComboBox)cbServices).SelectAll();

			if (serviceName == ((PopupComboBox)(cbServices)).Text)
				updateData = false;

			if (((PopupComboBox)(cbServices)).Text.Trim().Equals(""))
			{
				if (serviceName.Equals("xxxyyy"))
					updateData = false;
				else serviceName = "xxxyyy";
			}
			else
			{
				serviceName = ((PopupComboBox)(cbServices)).Text;
			}
			if (updateData)
			{
				if (enterPressed)
				{
					enterPressed = false;
					CheckFoundComboItem((CheckBoxComboBox)sender, serviceName);
				}
				LANDETROLog.LogInfo("Popup Services: Has changed run worker");
				RunWorker(true);
			}
		}


		/// <summary>
		/// The chart name includes the time range, followed by the shared series and axis
		/// adjustments.
		/// </summary>
		private void SetChartData()
		{
			chart.Name = timeRange + ".Services";
			SetChartData(ref chart, tableServices, "sourceArg", "event_date");
			SetChartAjustments(ref chart, timeRange, viewType, logarithmicScale);
		}

		/// <summary>
		/// Wired to DoubleClick. It opens, or brings to the front, a popup chart for the current
		/// filters, and does nothing without data or when the click is not a left click.
		/// </summary>
		private void chart_Click(object sender, EventArgs e)
		{
			if ((tableServices == null) || (tableServices.Rows.Count == 0) ||
				((MouseEventArgs)e).Button != MouseButtons.Left) return;

			// Called only to refresh oneServiceSelectedOnly before the title is built; the
			// returned query is discarded.
			GetFormatedQuery();
			bool formFound = false;
			ChartUtils chartU = new ChartUtils();

			// The first character of TSSE is kept as is and the rest is lowercased. The title is
			// the key used to find an already open popup.
			string titulo =
			Resources.TSSE[0] + (Resources.TSSE.Substring(1, Resources.TSSE.Length - 1).ToLower(CultureInfo.InvariantCulture)) +
				chartU.GetDate(timeRange) +
			((oneServiceSelectedOnly) ? Resources.chartTitleService + ": " + serviceName + ". " + Resources.chartTitleServiceState + ": " : Resources.chartTitleServiceThat) +
				" " + cbServiceStates.Text.ToLower(CultureInfo.InvariantCulture) + ". " + Resources.chartTitlePeriod + ": " + timeRange +
			(oneServiceSelectedOnly ? "" : ". " + Resources.chartTitleComputers + ": " + ((scannedComputer.Equals(Resources.filterAllComputers)) ? Resources.filterAll : scannedComputer));

			// look for a form that might be already opened with our same title
			try
			{
				// Popups are matched by title, and a disposed popup is skipped. Any exception
				// while scanning, such as a form that is not a PopupChartWindow, ends the search,
				// and a new popup is opened.
				foreach (Form f in zoomedForms)
				{
					if (titulo.Equals(((PopupChartWindow)f).Title))
					{
						if (!f.IsDisposed)
						{
							formFound = true;
							f.Show();
							f.BringToFront();
						};
					};
				};
			}
			catch (Exception)
			{
			}
			if (!formFound)
			{
				// The popup gets its own freshly built query and the current table, view index and
				// scale.
				PopupChartWindow popup2 = new PopupChartWindow(this, GetFormatedQuery());
				popup2.SetChartParams(timeRange, tableServices, "sourceArg", "event_date", selectedViewTypeIndex, logarithmicScale);
				popup2.Icon = Resources.esm;
				popup2.Text = titulo;

				zoomedForms.Add(popup2);
				popup2.Show();
			}

		}

		/// <summary>
		/// Passed by ref to SetComboItems together with the combo lists.
		/// </summary>
		int lastServicesNo = -1;
		int lastComputersNo = -1;

		/// <summary>
		/// Method names are compared case-insensitively. The timer commands form a separate if
		/// chain from the others. Every call ends in CheckAnonym, even after a logged exception,
		/// and always returns null.
		/// </summary>
		public override object OnRequest(
			string senderId,
			string method,
			params object[] list)
		{

			try
			{
				if (String.Compare(method, "stopChartsTimer", true) == 0)
				{
					timerCache.Stop();
				}
				else if (String.Compare(method, "startChartsTimer", true) == 0)
				{
					timerCache.Start();
				}
				if ((String.Compare(method, "saveSettings", true) == 0))
				{
					XmlDocument xmldocs = new XmlDocument();
					xmldocs.Load(selmcrmi.Config.DataFolder + @"\toolcfg_generalstatus.xml");
					xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/statusname").InnerText = cbServiceStates.Text;
					xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/computers").InnerText = cbComputer.Text;
					xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/servicename").InnerText = cbServices.Text;
					// The specific-date entry is selected only while the calendar is open; it is
					// saved as last-24h, while a picked date is saved as its own text.
					xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/filters/period").InnerText = (cbDate.Text.Equals(Resources.specificDate)) ? Resources.filterLast24h : cbDate.Text;
					xmldocs.SelectSingleNode("/generalstatus/servicesstatusevents/autorefresh").InnerText = IsAutoRefreshDisabled ? "false" : "true";
					xmldocs.Save(selmcrmi.Config.DataFolder + @"\toolcfg_generalstatus.xml");
				}
				else if (String.Compare(method, "refreshData", true) == 0)
				{
					// list[0] carries the reason for the refresh.
					string arg = list[0].ToString();
					if ((arg.Equals("refreshConnection")) || arg.Equals("dbConnectionEstablished"))
					{
						lastComputersNo = lastServicesNo = -1; // Force combo reload
						DatabaseGateway.GetNewConnectionString();
					}
					else if (arg.Equals("dbConnectionLost"))
					{

						// On a lost connection both combos shrink to their all entry, which is
						// checked and selected, so the filters match what can be loaded.
						cbComputer.Clear();
						cbComputer.Items.Add(Resources.filterAllComputers);
						scannedComputer = Resources.filterAllComputers;
						((CheckBox)(cbComputer.CheckBoxItems[Resources.filterAllComputers])).Checked = true;
						cbComputer.SelectedIndex = 0;

						cbServices.Clear();
						cbServices.Items.Add(Resources.filterAllServices);
						serviceName = Resources.filterAllServices;
						((CheckBox)(cbServices.CheckBoxItems[Resources.filterAllServices])).Checked = true;
						cbServices.SelectedIndex = 0;
					}
					if (DatabaseGateway.IsConnected)
					{
						RunWorker(false);
						if (!backgroundWorkerLoadComputers.IsBusy) backgroundWorkerLoadComputers.RunWorkerAsync();
						if (!backgroundWorkerLoadServices.IsBusy) backgroundWorkerLoadServices.RunWorkerAsync();
						// On a new connection with auto-refresh on, the timer is restarted and
						// StartupCachingTimedOut is cleared, so the filters stay disabled under
						// the please-wait title until the next tick.
						if (arg.Equals("dbConnectionEstablished"))
						{
							if (!IsAutoRefreshDisabled)
							{
								timerCache.Stop();
								StartupCachingTimedOut = false;
								DisableFilters();
								timerCache.Start();
							}
						}
					}

				}
				else if (String.Compare(method, "cancelWorker", true) == 0)
				{
					// Only requests cancellation on each busy worker.
					if (backgroundWorker.IsBusy) backgroundWorker.CancelAsync();
					if (backgroundWorkerLoadComputers.IsBusy) backgroundWorkerLoadComputers.CancelAsync();
					if (backgroundWorkerLoadServices.IsBusy) backgroundWorkerLoadServices.CancelAsync();
				}
				else if (String.Compare(method, "viewTypeChanged", true) == 0)
				{
					// list[0] is the ViewType and list[1] the matching combo index.
					viewType = (ViewType)list[0];
					selectedViewTypeIndex = (int)list[1];
					SetChartAjustments(ref chart, timeRange, viewType, logarithmicScale);

				}
				else if (String.Compare(method, "logarithmicScaleChanged", true) == 0)
				{
					logarithmicScale = (bool)list[0];
					SetChartAjustments(ref chart, logarithmicScale);
				}

			}
			catch (Exception e)
			{
				LANDETROLog.LogWarning("Exception: ", e.Message);

			}
			CheckAnonym();
			return null;
		}

		private void chart_ObjectHotTracked(object sender, HotTrackEventArgs e)
		{
			ShowToolTip("", e.AdditionalObject as SeriesPoint);
		}
		/// <summary>
		/// After SetDefaults the chart is hidden behind the loading label. It stays hidden until
		/// CheckAnonym shows it on a timer tick or a host request.
		/// </summary>
		private void SystemServicesEventsMonitorPanel_Load(object sender, EventArgs e)
		{
			this.SetDefaults();
			chart.Visible = false;
			lblLoading.Show();
			lblLoading.BringToFront();
			lnkHelp.BackColor = LandetroAppFramework.UI.ToolStrips.DisplayInformation.ColorTable.TabStripBackground;
			toolTipButton.SetToolTip(btnRefresh, Resources.disableAutorefresh);
		}

		/// <summary>
		/// Starts each combo worker only when connected and idle, so a load already running is not
		/// repeated.
		/// </summary>
		private void LoadFilters()
		{
			if (DatabaseGateway.IsConnected)
			{
				if (!backgroundWorkerLoadComputers.IsBusy) backgroundWorkerLoadComputers.RunWorkerAsync();
				if (!backgroundWorkerLoadServices.IsBusy) backgroundWorkerLoadServices.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Each tick ends startup caching, lets CheckAnonym update visibility and the combos, then
		/// reloads the chart only when connected, auto-refresh is on and anonymization is off.
		/// </summary>
		private void timerCache_Tick(object sender, EventArgs e)
		{

			LANDETROLog.LogInfo("Timer update System Service tick " + DateTime.Now.ToString());
			StartupCachingTimedOut = true;

			CheckAnonym();

			if ((DatabaseGateway.IsConnected) && (!IsAutoRefreshDisabled) && (!selmcrmi.EncryptionSettings.AnonymizeData))
			{
				RunWorker(false);
			}

		}

		/// <summary>
		/// Lists the distinct services in the cache for the last ChartTimeRange days; the result
		/// list goes to the completed handler on the UI thread.
		/// </summary>
		private void backgroundWorkerLoadServices_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			e.Result = LoadComboData(FormattedSqlString(sqlServicesList, MonitorPanel.ChartTimeRange), Resources.filterAllServices);
		}

		private void backgroundWorkerLoadServices_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			SetComboItems(ref cbServices, (List<string>)e.Result, ref lastServicesNo);
		}
		/// <summary>
		/// Set by the KeyUp handlers and cleared by the popup-closed handlers when they use it.
		/// </summary>
		bool enterPressed = false;
		/// <summary>
		/// Lists the distinct computers in the cache for the last ChartTimeRange days.
		/// </summary>
		private void backgroundWorkerLoadComputers_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			e.Result = LoadComboData(FormattedSqlString(sqlScannedComputers, MonitorPanel.ChartTimeRange), Resources.filterAllComputers);

		}
		private void backgroundWorkerLoadComputers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			SetComboItems(ref cbComputer, (List<string>)e.Result, ref lastComputersNo);
		}

		/// <summary>
		/// Toggles auto-refresh and always starts the timer. When auto-refresh is turned off,
		/// startup caching also ends, and the filters are re-enabled at once unless the chart
		/// worker is running.
		/// </summary>
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			//force cache reload
			timerCache.Start();

			if (!IsAutoRefreshDisabled)
			{
				StartupCachingTimedOut = true;
				if (!backgroundWorker.IsBusy) EnableFilters();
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
		/// The help topic is looked up once and cached. Any failure to load or launch it is
		/// ignored.
		/// </summary>
		private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if (helpTopicGeneral == null) helpTopicGeneral = LoadHelpTopics("ServiceStatusTopicId");
				LaunchHelp(helpTopicGeneral);

			}
			catch { }
		}

		/// <summary>
		/// Enter is handled like closing the popup, with the typed text treated as the selection.
		/// </summary>
		private void cbServices_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				enterPressed = true;
				cbServices_OnPopupClosed(sender, null);
			}
		}

		private void cbComputer_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				enterPressed = true;
				cbComputer_OnPopupClosed(sender, null);
			}
		}



		private void btnRefresh_MouseEnter(object sender, EventArgs e)
		{
			btnRefresh.Cursor = Cursors.Arrow;
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and wires the controls. The 10000 ms timer interval set here is replaced in
		/// SetDefaults, cbDate gets three items that leave index 3 free for a custom date, and the
		/// chart's DoubleClick goes to chart_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemServicesEventsMonitorPanel));
			DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
			DevExpress.XtraCharts.StackedBarSeriesLabel stackedBarSeriesLabel1 = new DevExpress.XtraCharts.StackedBarSeriesLabel();
			DevExpress.XtraCharts.StackedBarSeriesView stackedBarSeriesView1 = new DevExpress.XtraCharts.StackedBarSeriesView();
			PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
			PresentationControls.CheckBoxProperties checkBoxProperties2 = new PresentationControls.CheckBoxProperties();
			this.panel = new System.Windows.Forms.Panel();
			this.lbAnon = new System.Windows.Forms.Label();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.lblLoading = new System.Windows.Forms.Label();
			this.chart = new DevExpress.XtraCharts.ChartControl();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.cbServices = new PresentationControls.CheckBoxComboBox();
			this.cbComputer = new PresentationControls.CheckBoxComboBox();
			this.lbDate = new System.Windows.Forms.Label();
			this.cbServiceStates = new System.Windows.Forms.ComboBox();
			this.btnViewEvents = new System.Windows.Forms.Button();
			this.dtPicker = new System.Windows.Forms.MonthCalendar();
			this.cbDate = new System.Windows.Forms.ComboBox();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.backgroundWorkerLoadComputers = new System.ComponentModel.BackgroundWorker();
			this.timerCache = new System.Windows.Forms.Timer(this.components);
			this.backgroundWorkerLoadServices = new System.ComponentModel.BackgroundWorker();
			this.toolTipButton = new System.Windows.Forms.ToolTip(this.components);
			this.lnkHelp = new System.Windows.Forms.LinkLabel();
			this.pnlClient.SuspendLayout();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView1)).BeginInit();
			this.panelHeader.SuspendLayout();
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
			this.panel.Controls.Add(this.btnRefresh);
			this.panel.Controls.Add(this.lblLoading);
			this.panel.Controls.Add(this.chart);
			this.panel.Controls.Add(this.panelHeader);
			resources.ApplyResources(this.panel, "panel");
			this.panel.Name = "panel";
			// 
			// lbAnon
			// 
			resources.ApplyResources(this.lbAnon, "lbAnon");
			this.lbAnon.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.lbAnon.Name = "lbAnon";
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
			// lblLoading
			// 
			resources.ApplyResources(this.lblLoading, "lblLoading");
			this.lblLoading.Name = "lblLoading";
			// 
			// chart
			// 
			resources.ApplyResources(this.chart, "chart");
			this.chart.BorderOptions.Visible = false;
			xyDiagram1.AxisX.Color = System.Drawing.Color.Black;
			xyDiagram1.AxisX.GridLines.Visible = true;
			xyDiagram1.AxisX.InterlacedColor = System.Drawing.Color.FromArgb(255, 128, 128);
			xyDiagram1.AxisX.Label.Antialiasing = true;
			xyDiagram1.AxisX.Label.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
			xyDiagram1.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
			xyDiagram1.AxisX.Range.SideMarginsEnabled = true;
			xyDiagram1.AxisX.Tickmarks.MinorVisible = false;
			xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
			xyDiagram1.AxisY.Color = System.Drawing.Color.Black;
			xyDiagram1.AxisY.InterlacedColor = System.Drawing.Color.FromArgb(255, 192, 192);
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
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(0, 170, 255), System.Drawing.Color.FromArgb(0, 170, 255)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(5, 100, 146), System.Drawing.Color.FromArgb(5, 100, 146)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(226, 76, 26), System.Drawing.Color.FromArgb(226, 76, 26)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(252, 184, 77), System.Drawing.Color.FromArgb(252, 184, 77)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(77, 147, 240), System.Drawing.Color.FromArgb(77, 147, 240)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(191, 0, 191), System.Drawing.Color.FromArgb(0, 0, 191)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(5, 100, 0), System.Drawing.Color.FromArgb(5, 0, 146)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(0, 76, 26), System.Drawing.Color.FromArgb(0, 76, 26)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(252, 0, 77), System.Drawing.Color.FromArgb(0, 184, 77)),
				new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(77, 0, 240), System.Drawing.Color.FromArgb(77, 0, 240))}));
			this.chart.SeriesDataMember = "RULE_NAME";
			this.chart.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
			this.chart.SeriesTemplate.ArgumentDataMember = "event_date";
			resources.ApplyResources(stackedBarSeriesLabel1, "stackedBarSeriesLabel1");
			stackedBarSeriesLabel1.ShowForZeroValues = true;
			stackedBarSeriesLabel1.Visible = false;
			this.chart.SeriesTemplate.Label = stackedBarSeriesLabel1;
			this.chart.SeriesTemplate.ValueDataMembersSerializable = "RULES#";
			stackedBarSeriesView1.Shadow.Visible = true;
			this.chart.SeriesTemplate.View = stackedBarSeriesView1;
			this.chart.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.chart_ObjectHotTracked);
			this.chart.DoubleClick += new System.EventHandler(this.chart_Click);
			// 
			// panelHeader
			// 
			resources.ApplyResources(this.panelHeader, "panelHeader");
			this.panelHeader.Controls.Add(this.cbServices);
			this.panelHeader.Controls.Add(this.cbComputer);
			this.panelHeader.Controls.Add(this.lbDate);
			this.panelHeader.Controls.Add(this.cbServiceStates);
			this.panelHeader.Controls.Add(this.btnViewEvents);
			this.panelHeader.Controls.Add(this.dtPicker);
			this.panelHeader.Controls.Add(this.cbDate);
			this.panelHeader.Name = "panelHeader";
			// 
			// cbServices
			// 
			this.cbServices.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cbServices.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbServices.CheckBoxProperties = checkBoxProperties1;
			this.cbServices.DisplayMemberSingleItem = "";
			this.cbServices.FormattingEnabled = true;
			resources.ApplyResources(this.cbServices, "cbServices");
			this.cbServices.Name = "cbServices";
			this.cbServices.CheckBoxCheckedChanged += new System.EventHandler(this.cbServices_CheckBoxCheckedChanged);
			this.cbServices.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbServices_KeyUp);
			// 
			// cbComputer
			// 
			this.cbComputer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cbComputer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			checkBoxProperties2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbComputer.CheckBoxProperties = checkBoxProperties2;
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
			// cbServiceStates
			// 
			this.cbServiceStates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbServiceStates.FormattingEnabled = true;
			this.cbServiceStates.Items.AddRange(new object[] {
				resources.GetString("cbServiceStates.Items"),
				resources.GetString("cbServiceStates.Items1"),
				resources.GetString("cbServiceStates.Items2"),
				resources.GetString("cbServiceStates.Items3"),
				resources.GetString("cbServiceStates.Items4")});
			resources.ApplyResources(this.cbServiceStates, "cbServiceStates");
			this.cbServiceStates.Name = "cbServiceStates";
			this.cbServiceStates.SelectedIndexChanged += new System.EventHandler(this.cbServiceStates_SelectedIndexChanged);
			// 
			// btnViewEvents
			// 
			resources.ApplyResources(this.btnViewEvents, "btnViewEvents");
			this.btnViewEvents.Name = "btnViewEvents";
			this.btnViewEvents.UseVisualStyleBackColor = true;
			this.btnViewEvents.Click += new System.EventHandler(this.btnViewEvents_Click);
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
			// timerCache
			// 
			this.timerCache.Interval = 10000;
			this.timerCache.Tick += new System.EventHandler(this.timerCache_Tick);
			// 
			// backgroundWorkerLoadServices
			// 
			this.backgroundWorkerLoadServices.WorkerSupportsCancellation = true;
			this.backgroundWorkerLoadServices.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadServices_DoWork);
			this.backgroundWorkerLoadServices.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadServices_RunWorkerCompleted);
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
			// SystemServicesEventsMonitorPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lnkHelp);
			this.Name = "SystemServicesEventsMonitorPanel";
			this.Load += new System.EventHandler(this.SystemServicesEventsMonitorPanel_Load);
			this.Controls.SetChildIndex(this.pnlClient, 0);
			this.Controls.SetChildIndex(this.lnkHelp, 0);
			this.pnlClient.ResumeLayout(false);
			this.panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private EventsManagerStatus.Charts.TodayEventsCountChart todayEventsCountChart;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Panel panelHeader;
		private System.Windows.Forms.Button btnViewEvents;
		/// <summary>
		/// Shown only while a specific date is being picked.
		/// </summary>
		private System.Windows.Forms.MonthCalendar dtPicker;
		private System.Windows.Forms.ComboBox cbDate;
		private System.Windows.Forms.ComboBox cbServiceStates;
		private System.Windows.Forms.Label lbDate;
		/// <summary>
		/// Loads the chart data; the two workers below fill the combo lists.
		/// </summary>
		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private PresentationControls.CheckBoxComboBox cbComputer;
		private PresentationControls.CheckBoxComboBox cbServices;
		private System.ComponentModel.BackgroundWorker backgroundWorkerLoadComputers;
		private DevExpress.XtraCharts.ChartControl chart;
		/// <summary>
		/// A Windows Forms timer, so Tick runs on the UI thread.
		/// </summary>
		private System.Windows.Forms.Timer timerCache;
		private System.Windows.Forms.Label lblLoading;
		private System.ComponentModel.BackgroundWorker backgroundWorkerLoadServices;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.ToolTip toolTipButton;
		private System.Windows.Forms.LinkLabel lnkHelp;
		private System.Windows.Forms.Label lbAnon;
    }
}
