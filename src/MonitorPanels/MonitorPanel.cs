/*
 * Base panel for dashboard charts that counts events per source over a chosen time window and
 * shows the busiest sources. It builds SQL from three templates and a time-range label, loads the
 * rows through SqlCEDatabaseGateway into a DataTable, binds that table to a DevExpress chart,
 * tunes the axes, and fills checkbox combos with source names. LoadDefaultCacheSettings writes
 * static settings (timeout, day count, top count) that every panel shares and that the SQL
 * builders and loaders read. The usual path is FormattedSqlString, then LoadData, SetChartData and
 * SetChartAjustments. LoadHelpTopics must run before LaunchHelp, because it sets the help file
 * path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using PresentationControls;


using DevExpress.XtraCharts;
using System.Xml;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

using EventsManagerStatus.DatabaseModel;
using EventsManagerStatus.Properties;


using LandetroAppFramework.UI;
using selmcrmi;

namespace EventsManagerStatus.MonitorPanels
{
	[Serializable]
	public class MonitorPanel:DashboardPanel
	{
		public MonitorPanel()
		{
			InitializeComponent();
		
		}

		
		#region Public fields
		public static List<PopupChartWindow> zoomedForms = new List<PopupChartWindow>();
		
		/// <summary>
		/// Defaults that LoadDefaultCacheSettings overwrites for all panels at once:
		/// ChartTimeoutFilter is the query timeout passed to GetData, and ChartTimeRange is both
		/// the day count in sqlByDays and the number inside the filterLastXDays label.
		/// </summary>
		public static int ChartTimeoutFilter = 30;            
		public static int ChartRefreshCacheHours = 5;
		public static int ChartTimeRange = 7;
		public static int TopNQuery = 10;
		public static int ChartRefreshInterval = 10;

		public const int cChartMaxReloads = 2;
		public const int cChartDelayBtwReloads = 400;
		#endregion
		#region Protected or private fields
		/// <summary>
		/// Set only by LoadHelpTopics as HomeFolder plus the HelpFile node; LaunchHelp reads it and
		/// gets null if LoadHelpTopics has not run.
		/// </summary>
		private string helpFile;
		private IMonitorPanelsCreator panelsCreator;
		/// <summary>
		/// Shared by both ShowToolTip overloads, which show and hide their hints through it.
		/// </summary>
		DevExpress.Utils.ToolTipController ttPointValue = new DevExpress.Utils.ToolTipController();
		private string tellMeMore = "";
		/// <summary>
		/// The {4} value is the current hour. The window is yesterday from that hour onward plus
		/// today up to and including that hour, so both days include the hour itself. Placeholders:
		/// {0} is the source column expression, {1} a filter prefix, {2} yesterday, {3} today and
		/// {5} the table. {1} is pasted directly before the opening parenthesis, so it must be
		/// empty or end with "AND ". This and the two templates below are built on each read, so
		/// the top count is the TopNQuery that LoadDefaultCacheSettings last set.
		/// </summary>
		protected string sql24H { get { return "SELECT TOPn.sourceArg, event_date2 as event_date, HOURS, TOPall.totals from ("+
				"SELECT {0} as sourceArg, DateAdd(hour,DATEPART(hour,event_time)-12,event_date) as event_date2, DATEPART(hour,event_time) as HOURS, COUNT(0) as totals "+
				"FROM {5}  WITH (nolock) "+ 
				"WHERE   {1}  ((event_date = {2} AND DATEPART(hour,event_time)>={4}) OR (event_date = {3} AND DATEPART(hour,event_time)<={4})) "+
				"GROUP BY {0},DateAdd(hour,DATEPART(hour,event_time)-12,event_date), DATEPART(hour,event_time) ) TOPall inner join ( "+
				" SELECT top (" + TopNQuery + ") sourceArg, sum(totals) as stotals from   "+
				"(SELECT {0} as sourceArg, DateAdd(hour,DATEPART(hour,event_time)-12,event_date) as event_date2, DATEPART(hour,event_time) as HOURS, COUNT(0) as totals "+
				"    FROM {5}  WITH (nolock)   "+ 
				"WHERE   {1}        ((event_date = {2} AND DATEPART(hour,event_time)>={4}) OR (event_date = {3} AND DATEPART(hour,event_time)<={4})) "+
				"    GROUP BY {0},DateAdd(hour,DATEPART(hour,event_time)-12,event_date), DATEPART(hour,event_time)   ) TOPnDistinct "+
				"group by sourceArg "+
				"order by stotals desc ) TOPn on TOPall.sourceArg = TOPn.sourceArg"; } }

		/// <summary>
		/// Counts per source per day. {2} is the day count, {3} is today as a noon stamp and {4} is
		/// the table. The window (today minus N, today] holds N dates: for N = 7, that is six
		/// earlier days plus today. The TOPn join keeps only the TopNQuery sources with the largest
		/// totals across the window.
		/// </summary>
		protected string sqlByDays { get { return "SELECT TOPn.sourceArg, event_date as event_date, TOPall.totals from ("+
				"SELECT {0} as sourceArg, event_date, COUNT(0) as totals "+
				"FROM {4}  WITH (nolock) "+ 
				"WHERE   {1}   (event_date  > DateAdd(\"dd\",-{2}, {3}) AND event_date <=  {3}  ) "+ 
				"GROUP BY {0},event_date ) TOPall inner join ( "+
				" SELECT top (" + TopNQuery + ") sourceArg, sum(totals) as stotals from "+
				"(" +
				"SELECT {0} as sourceArg, event_date, COUNT(0) as totals "+
				"	FROM {4}  WITH (nolock) "+	
				"	WHERE {1}       (event_date  > DateAdd(\"dd\",-{2},{3}) AND event_date <=  {3}  ) "+ 
				"	GROUP BY {0},event_date " +
				") TOPnDistinct "+
				"group by sourceArg "+
				"order by stotals desc ) TOPn on TOPall.sourceArg = TOPn.sourceArg"; } }

		/// <summary>
		/// Hourly counts for a single date {2}, with {3} as the table. Like sql24H, event_date2 is
		/// event_date plus (hour minus 12) hours, which turns a noon date into that hour's
		/// timestamp: a 15:xx event becomes 15:00 on its date.
		/// </summary>
		protected string sqlByDate { get { return "SELECT TOPn.sourceArg, event_date2 as event_date, HOURS, TOPall.totals from ("+
				"SELECT {0} as sourceArg, DateAdd(hour,DATEPART(hour,event_time)-12,event_date) as event_date2, DATEPART(hour,event_time) as HOURS, COUNT(0) as totals "+
				"FROM {3}  WITH (nolock) "+  
				"WHERE   {1}  (event_date = {2})"+
				"GROUP BY {0},DateAdd(hour,DATEPART(hour,event_time)-12,event_date), DATEPART(hour,event_time) ) TOPall inner join ( "+
				" SELECT top (" + TopNQuery + ") sourceArg, sum(totals) as stotals from  ( "  +
				" SELECT {0} as sourceArg, DateAdd(hour,DATEPART(hour,event_time)-12,event_date) as event_date2, DATEPART(hour,event_time) as HOURS, COUNT(0) as totals "+
				"	    FROM {3}  WITH (nolock) "+     
				"	    WHERE   {1}        (event_date = {2})"+
				"	    GROUP BY {0},DateAdd(hour,DATEPART(hour,event_time)-12,event_date), DATEPART(hour,event_time)   )  TOPnDistinct "+
				"group by sourceArg "+
				"order by stotals desc ) TOPn on TOPall.sourceArg = TOPn.sourceArg"; } }

		private string errorMsg="";
		
		/// <summary>
		/// Set to true by LoadData on an empty query, a closed reader, an exception or a table with
		/// no columns, and to false on success. It is left as it was when the gateway is
		/// disconnected or the reader is null.
		/// </summary>
		private bool errorsOnLoad;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private int reloads;

		public IMonitorPanelsCreator PanelsCreator
		{
			get{return panelsCreator;}
			set{panelsCreator = value;}
		}
		#endregion

		/// <summary>
		/// The base versions of these three virtual hooks answer null, an empty string and null.
		/// </summary>
		public virtual object OnRequest(string senderId, string method, params object[] list)
		{
			return null;
		}
		public virtual string GetIpInfo(string ip)
		{
			return "";
		}
		public virtual Dictionary<string,string> GetWhoIsInfo()
		{
			return null;
		}

		/// <summary>
		/// Reads the OperationalHistoryTellMeMore node from toolcfg_helpTopics.xml in the data
		/// folder and passes its text to Process.Start. A load or XPath failure clears the value
		/// and returns quietly. A missing node gives "", so nothing is started. Exceptions from
		/// Process.Start are not caught here.
		/// </summary>
		protected void LaunchOperationalHistoryTellMeMore()
		{
			Branding brand = new Branding();
			GlobalConfig gConf = new GlobalConfig();
			GlobalConfig WebAccessConfig = new GlobalConfig();

			string cfgFile = WebAccessConfig.DataFolder + "\\toolcfg_helpTopics.xml";
			XmlDocument topics= new XmlDocument();
			try
			{
				topics.Load(cfgFile);
				tellMeMore = GetHelpTopicValue(topics, "OperationalHistoryTellMeMore");
			}
			catch(Exception)
			{
				tellMeMore="";
				return;
			}

			if (!tellMeMore.Equals(""))
			{
				System.Diagnostics.Process.Start(tellMeMore);
			}

		}

		/// <summary>
		/// A topicId that parses as Int32 opens by topic id ("120"). Any other text is passed as a
		/// keyword ("Charts"). A null topicId converts to 0 without throwing, so it takes the
		/// topic-id branch.
		/// </summary>
		protected void LaunchHelp(string topicId)
		{
			bool isNumber=true;
			try
			{
				Convert.ToInt32(topicId);
			}catch
			{
				isNumber=false;
			}
			if ( isNumber)
			{
				Help.ShowHelp(this,helpFile,HelpNavigator.TopicId,topicId);
			}
			else
			{
				Help.ShowHelp(this,helpFile,topicId);
			}
		}
		/// <summary>
		/// Loads the help topics XML, sets helpFile and returns the text of the node named topicId.
		/// A missing node yields "". Any load or XPath failure is logged and returns null, leaving
		/// helpFile unchanged. topicId goes into an XPath, so it must be a valid element name.
		/// </summary>
		protected string LoadHelpTopics(string topicId)
		{
			//load help topics
			GlobalConfig gConf = new GlobalConfig();
			string cfgFile = gConf.DataFolder + "\\toolcfg_helpTopics.xml";
			XmlDocument topics= new XmlDocument();
			try
			{
				topics.Load(cfgFile);
				helpFile = gConf.HomeFolder+GetHelpTopicValue(topics, "HelpFile");
				string helpTotal = GetHelpTopicValue(topics, topicId);
				return helpTotal;
			}
			catch(Exception ex)
			{
				LANDETROLog.LogError(ex.Message);
				return null;
			}
		}
		/// <summary>
		/// Looks up the direct child of the HelpTopics root; an absent node returns "" instead of
		/// null.
		/// </summary>
		private string GetHelpTopicValue(XmlDocument xmlDoc, string name)
		{
			XmlNode node;
			node=xmlDoc.SelectSingleNode("/HelpTopics/"+name);
			if (node!=null)
				return(node.InnerText);
			else
				return("");
		}
		/// <summary>
		/// Formats sql with {0} as days and {1} as a SQL expression for today at 12:00.
		/// </summary>
		protected string FormattedSqlString(string sql, int days)
		{
			int[] sizeArray=new int[] {9, 9, 9};
			NumberFormatInfo numberFormat= new NumberFormatInfo();   
			numberFormat.NumberGroupSizes = sizeArray;        
			numberFormat.NumberDecimalDigits = 10;

			
			// The OLE Automation day number counts from 1899-12-30 and SQL Server datetime counts
			// from 1900-01-01, so subtracting 2 makes cast(x as datetime) give the same moment.
			// Noon adds .5: a day number d becomes "(d-2).5000000000". A new NumberFormatInfo is
			// invariant (decimal "."). Group size 9 keeps a five-digit day number free of
			// separators.
			string timestamp = (DateTime.Now.Date.AddHours(12).ToOADate() - 2).ToString("N", numberFormat);
					
			string datestamp1 = String.Format(" cast( {0} as datetime )  ", timestamp);
			string datestamp = String.Format(sql, days, datestamp1);
			return datestamp;
		}
		/// <summary>
		/// Chooses a template by comparing the label text. filterLast24h uses sql24H with yesterday
		/// and today noon stamps and the current hour. The filterLastXDays label built with
		/// ChartTimeRange uses sqlByDays. Any other text is parsed as a date for sqlByDate.
		/// sourceArg, filters and tableName are pasted in as they are.
		/// </summary>
		protected string FormattedSqlString( string timeRange, string sourceArg, string filters, string tableName)
		{
			int[] sizeArray=new int[] {9, 9, 9};
			NumberFormatInfo numberFormat= new NumberFormatInfo();   
			numberFormat.NumberGroupSizes = sizeArray;        
			numberFormat.NumberDecimalDigits = 10;

			string timestamp1 = (DateTime.Now.Date.AddHours(12).ToOADate() - 2).ToString("N", numberFormat);
			string timestamp2 = (DateTime.Now.Date.AddDays(-1).AddHours(12).ToOADate() - 2).ToString("N", numberFormat);

			string datestamp1 =  string.Format(" cast( {0} as datetime )  ", timestamp1);
			string datestamp2 =  string.Format(" cast( {0} as datetime )  ", timestamp2);
			string hr;
			if (timeRange.Equals(Resources.filterLast24h))
			{
				return String.Format(sql24H, sourceArg, filters, datestamp2, datestamp1, DateTime.Now.Hour, tableName);
			}
			if (timeRange.Equals(String.Format(Resources.filterLastXDays, ChartTimeRange)))
			{
				return String.Format(sqlByDays, sourceArg, filters, ChartTimeRange, datestamp1, tableName);
			}


			//last day
			 DateTime dt = DateTime.Parse(timeRange, CultureInfo.InvariantCulture);		
			// A time part in the parsed value is kept, so only a bare date yields the noon stamp
			// that the equality test in sqlByDate can match.
			hr = (dt.AddHours(12).ToOADate() - 2).ToString("N", numberFormat);
			string datestampL = String.Format(" cast( {0} as datetime )  ", hr);
			return String.Format(sqlByDate,  sourceArg, filters, datestampL, tableName);
			 
		}
		/// <summary>
		/// Parses five integers from toolcfg_cachingoptions.xml into the shared statics. A missing
		/// file, a missing node or non-numeric text throws to the caller, and fields parsed before
		/// the failure keep their new values. The refresh interval is raised to at least 10.
		/// </summary>
		protected void LoadDefaultCacheSettings()
		{
			XmlDocument xmlCacheSettings = new XmlDocument();
			xmlCacheSettings.Load(selmcrmi.Config.DataFolder + "\\toolcfg_cachingoptions.xml");
			MonitorPanel.ChartTimeoutFilter= Int32.Parse(xmlCacheSettings.SelectSingleNode("/Cache/FilteringTimeOutSec").InnerText);
			MonitorPanel.ChartRefreshCacheHours = Int32.Parse(xmlCacheSettings.SelectSingleNode("/Cache/RefreshHours").InnerText);
			MonitorPanel.ChartTimeRange = Int32.Parse(xmlCacheSettings.SelectSingleNode("/Cache/TimeRangeDays").InnerText);
			MonitorPanel.TopNQuery = Int32.Parse(xmlCacheSettings.SelectSingleNode("/Cache/TopNQuery").InnerText);
			MonitorPanel.ChartRefreshInterval = Int32.Parse(xmlCacheSettings.SelectSingleNode("/Cache/ChartRefreshInterval").InnerText);
			if (MonitorPanel.ChartRefreshInterval<10)
				MonitorPanel.ChartRefreshInterval = 10;
		}
		/// <summary>
		/// True only for the four full-stacked area view types.
		/// </summary>
		protected bool IsFullStackedView(SeriesViewBase view) {
			return (view is FullStackedAreaSeriesView) || (view is FullStackedArea3DSeriesView) 
				|| (view is FullStackedSplineAreaSeriesView) || (view is FullStackedSplineArea3DSeriesView);
		}
		/// <summary>
		/// Full-stacked views plot shares of 100%, so their values show as whole percents. Area
		/// views, 2D or 3D, get transparency 135 out of 255 so overlapping areas show through.
		/// Other transparable views are made opaque.
		/// </summary>
		protected void UpdateSeries(Series series) {
			if(IsFullStackedView(series.View)) {
				series.PointOptions.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.Percent;
				series.PointOptions.ValueNumericOptions.Precision = 0;
			} else
				series.PointOptions.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
			
			DevExpress.XtraCharts.Native.ITransparableView transparableView = series.View as DevExpress.XtraCharts.Native.ITransparableView;
			if(transparableView != null) {
				if((series.View is AreaSeriesView) || (series.View is Area3DSeriesView)) {
					transparableView.Transparency = (byte)135;
				} else {
					transparableView.Transparency = (byte)0;
				}
			}
		}
		/// <summary>
		/// For each row, takes the first column, keeps the text after the last backslash with
		/// newlines turned into spaces, and stores "short|full": "C:\logs\app" becomes
		/// "app|C:\logs\app". A read error is logged and the partial list is returned. A null
		/// reader gives an empty list.
		/// </summary>
		public List<string> LoadComboData(string query, string typeAll)
		{
			SqlCeDataReader combodata = SqlCEDatabaseGateway.GetData(query, MonitorPanel.ChartTimeoutFilter);
			List<string> comboContent = new List<string>();
			if (combodata != null)
			{
				try
				{
				while (combodata.Read())
				{
					string fullPath;
					string item= combodata[0].ToString();
					fullPath=item;
					string[] path = item.Split('\\');
					item = path[path.Length-1].Replace(Environment.NewLine," ");
					comboContent.Add(item+"|"+fullPath);
				}
				}
				catch(Exception  ex)
				{
					LANDETROLog.LogError("Could not load combo data: {0}", ex.ToString());
				}
				finally
				{
					combodata.Close();
				}
			}
			return comboContent;
		}

		/// <summary>
		/// Rebuilds the combo from "display|full" strings while keeping checks by display text. It
		/// does nothing while the dropdown is open or when the count equals lastNo, so a different
		/// list of the same length is not applied. lastNo is updated before the rebuild. newList is
		/// sorted in place.
		/// </summary>
		public void SetComboItems(ref CheckBoxComboBox combo, List<string> newList, ref int lastNo)
		{
			if (combo.DropDownControl.Visible)
				return;
			if (newList.Count == lastNo)
				return;
			lastNo = newList.Count;
			List<string> checkedItems = new List<string>();

			newList.Sort();
		
			// Item 0 is treated as the "all" entry and must exist. This runs outside the try, so
			// an empty combo throws to the caller.
			string allItem = combo.CheckBoxItems[0].Text;
			bool allItemChecked = combo.CheckBoxItems[0].Checked;
			try
			{
				foreach (CheckBoxComboBoxItem item in combo.CheckBoxItems)
				{
					if (item.Checked)
					{
						checkedItems.Add(item.Text);
					}
				}
				string checkedString ="";
				combo.Clear();
				combo.Items.Clear();
				combo.CheckBoxItems.Clear();
				combo.Items.Add(allItem);
				// When "all" was checked, only it is re-checked and earlier individual checks are
				// dropped.
				if (allItemChecked)
					combo.CheckBoxItems[allItem].Checked = true;
				ToolTip toolTip = new ToolTip();

				string lastItem= "";
				foreach(string item in newList)
				{
					if (!item.Equals(""))
					{
						string[] getToolTip = item.Split(new Char[] {'|'});
						string itemFullPath1="";
						string itemFullPath2 = "";
						// An entry with no "|" throws on index 1; the empty catch leaves
						// itemFullPath2 as "", so the item gets an empty tooltip.
						try
						{
							itemFullPath1 = getToolTip[0];
							itemFullPath2 = getToolTip[1];
						}
						catch(Exception)
						{

						}
						if (!itemFullPath1.Trim().Equals(""))
						{
							// Sorting puts equal display names next to each other. Only the first
							// is added, and each later duplicate changes that item's tooltip to
							// "...\name": "app|C:\a\app" and "app|D:\b\app" become one "app" item
							// with tooltip "...\app".
							if (itemFullPath1 != lastItem)
							{
								combo.Items.Add(itemFullPath1);
								if (checkedItems.Contains(itemFullPath1))
								{
									if (!allItemChecked)
										combo.CheckBoxItems[combo.Items.Count-1].Checked = true;
									checkedString = checkedString + itemFullPath1+", ";
								}
								toolTip.SetToolTip(combo.CheckBoxItems[combo.Items.Count-1], itemFullPath2);
								lastItem = itemFullPath1;
							}//if (itemFullPath1 != lastItem)
							else if (combo.Items.Count>1)
								toolTip.SetToolTip(combo.CheckBoxItems[combo.Items.Count-1], "..."+"\\"+lastItem);
						}//if (!itemFullPath1.Trim().Equals(""))
					}//if (!item.Equals(""))
				}//foreach(string item in newList)

			}
			catch(Exception ex)
			{
				LANDETROLog.LogWarning("error occured while adding new combo items "+ex.Message);
			}

		}
		/// <summary>
		/// Clears the DataSource first, so a null or column-less table leaves the chart empty. One
		/// series is generated per distinct value in seriesDataMemeber, with arguments on a
		/// DateTime scale, and values always come from a column named "totals". The legend and
		/// appearance are set in every case. Errors are logged with the chart name.
		/// </summary>
		public void SetChartData(ref ChartControl chart, DataTable source, string seriesDataMemeber, string argumentDataMember)
		{
			try
			{
				chart.Visible = true;
				chart.Series.Capacity = 10;
				 
				chart.DataSource = null;
				chart.SeriesTemplate.ArgumentScaleType = ScaleType.DateTime;
				chart.SeriesTemplate.ValueScaleType = ScaleType.Numerical;
				if ((source != null)  && ( source.Columns.Count > 0) )
				{
					chart.SeriesTemplate.ValueDataMembers.Clear();
					chart.SeriesDataMember = seriesDataMemeber;
					chart.SeriesTemplate.ArgumentDataMember = argumentDataMember;
					chart.SeriesTemplate.ValueDataMembers.AddRange(new string[] {"totals"});
					

					if (chart.Name.Contains("Last 7 days.Services"))
					{
						chart.DataSource = source;
					}
					else
					{
						chart.DataSource = source;
					}
					 
				}//if (source != null)
				{
					chart.Legend.Visible = true;
					chart.Legend.Shadow.Visible = true;
					chart.Legend.Shadow.Size= 2;
				}
				chart.PaletteBaseColorNumber = 0;
				chart.AppearanceName = "Gray";
			}
			catch(Exception ex)
			{
				LANDETROLog.LogWarning(chart.Name + " ---------  Exception: {0}", ex.Message);
			}
		}
		/// <summary>
		/// Acts only on 2D XYDiagram charts; a 3D diagram is left alone. The scrollMaxX and
		/// scrollMaxY arguments are replaced by the axes' current scrolling maximums, so only the
		/// scroll minimums passed in take effect.
		/// </summary>
		public void SetChartScroll(ref ChartControl chart, double minX, double minY, double maxX, double maxY,
			double scrollMinX, double scrollMinY, double scrollMaxX, double scrollMaxY)
		{
			Diagram3D ch =  chart.Diagram as Diagram3D;
			
			AxisBase x= null;
			AxisBase y= null;
			if (ch == null)
			{
				y = ((XYDiagram)chart.Diagram).AxisY;				
				x = ((XYDiagram)chart.Diagram).AxisX;
				x.Range.SetInternalMinMaxValues(minX, maxX);
				y.Range.SetInternalMinMaxValues(minY, maxY);
				scrollMaxX = x.Range.ScrollingRange.MaxValueInternal;
				scrollMaxY = y.Range.ScrollingRange.MaxValueInternal;
				x.Range.ScrollingRange.SetInternalMinMaxValues(scrollMinX, scrollMaxX);
				y.Range.ScrollingRange.SetInternalMinMaxValues(scrollMinY, scrollMaxY);
				y.Range.AlwaysShowZeroLevel = true;
			}
		}
		/// <summary>
		/// Checks the first item whose text contains text, ignoring case, and unchecks all the
		/// others. With items "Srv01" and "srv02", "srv" checks Srv01. When nothing matches, the
		/// combo shows the search text, except for "xxxyyy", which only clears every check.
		/// </summary>
		protected void CheckFoundComboItem(CheckBoxComboBox combo, string text)
		{
			//Check the found source in combo
			bool foundItem = false;
			foreach(CheckBoxComboBoxItem item in combo.CheckBoxItems)
			{
				if (item.Text.IndexOf(text,StringComparison.OrdinalIgnoreCase)>-1 && !foundItem)
				{
					item.Checked = true;
					combo.Text = item.Text;
					foundItem = true;
					continue;
				}
				item.Checked = false;
			}
			if (!foundItem && !text.Equals("xxxyyy"))
			{
				combo.Text = text;
			}
		}

		/// <summary>
		/// Puts the view type on the chart's series, measures the X axis in days for the last N
		/// days and in hours for the last 24 hours or a picked date, then applies the scale.
		/// </summary>
		public void SetChartAjustments(ref ChartControl chart, string timeRange, ViewType viewType, bool logarithmicScale)
		{
			// Changing the template as well covers series that data binding creates later, not
			// just the ones that exist now.
			chart.SeriesTemplate.ChangeView(viewType);
			foreach (Series series in chart.Series)
			{
				series.ChangeView(viewType);
				UpdateSeries(series);
			}
			// The X axis comes from XYDiagram3D when the diagram is 3D, otherwise from XYDiagram.
			AxisBase x = chart.Diagram is XYDiagram3D ? (AxisBase)((XYDiagram3D)chart.Diagram).AxisX : ((XYDiagram)chart.Diagram).AxisX;
			x.DateTimeMeasureUnit = timeRange.Equals(String.Format(Resources.filterLastXDays, ChartTimeRange))
				? DateTimeMeasurementUnit.Day : DateTimeMeasurementUnit.Hour;
			SetChartAjustments(ref chart, logarithmicScale);
		}

		/// <summary>
		/// A 3D zoom is raised from 100 to 150 only when it is still at 100, so any other zoom is
		/// kept. In 2D, the X title follows the measure unit. Ranges go back to auto, and the
		/// linear Y grid spacing is then chosen from the range maximum.
		/// </summary>
		public void SetChartAjustments(ref ChartControl chart, bool logarithmicScale)
		{
			Diagram3D ch =  chart.Diagram as Diagram3D;
			AxisBase y= null;
			AxisBase x= null;
			AxisX x2D = null;
			AxisY y2D = null;
			if (ch != null)
			{
				x= ((XYDiagram3D)chart.Diagram).AxisX;
				y = ((XYDiagram3D)chart.Diagram).AxisY;
				// Changed only at exactly 100.
				if (ch.ZoomPercent == 100)
					ch.ZoomPercent = 150;
			}
			else
			{
				y = ((XYDiagram)chart.Diagram).AxisY;				
				x = ((XYDiagram)chart.Diagram).AxisX;
				
				x2D = ((XYDiagram)chart.Diagram).AxisX;
				y2D = ((XYDiagram)chart.Diagram).AxisY;
				// Units other than Hour or Day keep whatever X title was there before.
				if (x.DateTimeMeasureUnit == DateTimeMeasurementUnit.Hour)
				{
					x2D.Title.Text = "Hour";
				}
				else if (x.DateTimeMeasureUnit == DateTimeMeasurementUnit.Day)
				{
					x2D.Title.Text = "Day";
				}
				x2D.Title.Font = new Font("Microsoft Sans Serif", 10f);
				x2D.Title.Alignment = StringAlignment.Center;
				x2D.Title.Visible = true;
				y2D.Title.Text = "Count";
				y2D.Title.Font = new Font("Microsoft Sans Serif", 10f);
				y2D.Title.Alignment = StringAlignment.Center;
				y2D.Title.Visible = true;
			}
			y.Range.Auto = true;
			x.Range.Auto = true;
			x.Range.ScrollingRange.Auto = true;
			y.Range.ScrollingRange.Auto = true;

			// DataSource must be a DataTable or null; anything else throws InvalidCastException.
			DataTable source = (DataTable)chart.DataSource;
			if (source == null || source.Rows.Count == 0)
			{
				if (x.DateTimeMeasureUnit == DateTimeMeasurementUnit.Hour)
				{
					// With no rows, the range is fixed so the empty chart still spans the window:
					// at 14:00 the hour axis runs from -10 to 14, and with ChartTimeRange 7 the
					// day axis runs from -7 to 0.
					x.Range.SetInternalMinMaxValues(DateTime.Now.Hour-24, DateTime.Now.Hour);
				}
				else if (x.DateTimeMeasureUnit == DateTimeMeasurementUnit.Day)
				{
					x.Range.SetInternalMinMaxValues(-ChartTimeRange, 0);
				}
			}
			if (logarithmicScale)
			{
				y.Logarithmic = true;
				y.LogarithmicBase = 10.0;
				// A log-10 axis is kept at least two decades high, up to 100.
				if ((double)(y.Range.MaxValue) < 100)
				{
					y.Range.MaxValue = 100;
				}
				y.GridSpacingAuto = true;
			}
			else
			{
				y.Logarithmic = false;
			}
			
			if (!logarithmicScale)
			{
				y.GridSpacingAuto = false;
				// Below 6 the maximum becomes 7 with one line per unit; below 20 the spacing is 3;
				// otherwise it is a tenth of the maximum, truncated, so 250 gives 25.
				if ((double) y.Range.MaxValue < 6.0)
				{
					y.Range.MaxValue = (double) 7;
					y.GridSpacing = (double) 1;
				}
				else if ((double) y.Range.MaxValue < 20.0)
				{
					y.GridSpacing = (double) 3;
				}
				else
				{
					y.GridSpacing = (double) (int)((double)y.Range.MaxValue/10.0);
				}

			}
		}
		/// <summary>
		/// point.Tag must be the bound DataRowView. The hint is totals, plus ", " and the first
		/// column, except on the "DatabaseFillUp" chart: 42 for source "web01" shows "42, web01".
		/// "Z-Others" shows the localized Others label. A null point hides the hint. Any exception
		/// is swallowed and leaves the hint as it was.
		/// </summary>
		public void ShowToolTip(string chartName, SeriesPoint point)
		{
			try
			{
				if (point != null)
				{
					DataRowView row = (DataRowView)point.Tag;
					if (row["totals"] != null)
					{
						string val = row["totals"].ToString();
					ttPointValue.ShowHint(val+(!chartName.Equals("DatabaseFillUp")?", "+(row[0].ToString().Equals("Z-Others")? Resources.legendTextOthers:row[0].ToString()) :""));
					}
				}
				else
				{
					ttPointValue.HideHint();
				}
			}catch(Exception)
			{

			}

		}
		/// <summary>
		/// Like the two-argument overload. A non-empty extraInfo adds a new line starting with the
		/// whoIs label. A null extraInfo throws inside the try, so no hint is shown.
		/// </summary>
		public void ShowToolTip(string chartName, SeriesPoint point, string extraInfo)
		{
			
			try
			{
				if (point != null)
				{
					DataRowView row = (DataRowView)point.Tag;
					if (row["totals"] != null)
					{
						string val = row["totals"].ToString();
						val = val+(!chartName.Equals("DatabaseFillUp")? ", "+(row[0].ToString().Equals("Z-Others")? Resources.legendTextOthers:row[0].ToString()) :"");
						val+=(extraInfo.Equals("")?"":"\n"+Resources.whoIs+extraInfo);
						ttPointValue.ShowHint(val);
					}
				}
				else
				{
					ttPointValue.HideHint();
				}
			}catch(Exception)
			{

			}

		}

		/// <summary>
		/// Returns null when the gateway is disconnected, the query is empty, the reader is null or
		/// the reader is already closed. Otherwise it copies the schema and rows into a new table.
		/// An exception after that point still returns the table, possibly partial or with no
		/// columns, and sets errorsOnLoad.
		/// </summary>
		public DataTable LoadData(string sqlQuery)
		{
			DataTable table = new DataTable("Tablesource");
			if (SqlCEDatabaseGateway.IsConnected)
			{
				SqlCeDataReader dataReader = null;
				string query = sqlQuery;
				if (query.Equals(""))
				{
					errorsOnLoad = true;
					LANDETROLog.LogWarning("load chart: empty query");
					return null;
				}
				try
				{
					dataReader =  SqlCEDatabaseGateway.GetData(query, MonitorPanel.ChartTimeoutFilter);
					if (dataReader == null)
					{
						LANDETROLog.LogWarning("load chart: reader is null");
						return null;
					}
					DataTable _dt= new DataTable();
					// The schema table has one row per result column, holding its ColumnName and
					// its CLR type name, such as "System.Int32", which Type.GetType resolves.
					_dt = dataReader.GetSchemaTable();
					if (dataReader.IsClosed)
					{
						errorsOnLoad = true;
						LANDETROLog.LogWarning("load chart: reader is closed. Connection timed out.");
						return null;
					}
					int column;
					for (column =0;column < _dt.Rows.Count;column++)
					{
						table.Columns.Add(_dt.Rows[column]["ColumnName"].ToString(),
							Type.GetType(_dt.Rows[column]["DataType"].ToString()));
					}

					int fieldCount = dataReader.FieldCount;

					while (dataReader.Read())
					{
						DataRow newRow = table.NewRow();
						for (int i=0;i<fieldCount;i++)
						{
							newRow[i] = dataReader[i];
						}
						try
						{
							// A row that breaks a constraint is logged and skipped without
							// stopping the load.
							table.Rows.Add(newRow);
						}
						catch(Exception ex) 
						{
							LANDETROLog.LogWarning("Exception: {0}", ex.Message);
						}
					}
					table.AcceptChanges();
					dataReader.Close();
				}
				catch(Exception ex)
				{
					errorsOnLoad = true;
					LANDETROLog.LogWarning("load chart: "+ex.Message);
				}

				if (table == null)
				{
					errorsOnLoad = true;
					LANDETROLog.LogWarning("source table is null");
				}
				else if (table.Columns.Count ==0)
				{
						errorsOnLoad = true;
						LANDETROLog.LogWarning("source table has 0 columns.");
				}
				else
				{
					errorsOnLoad = false;
					// Sorts the default view ascending on the first column, which the templates
					// fill with sourceArg.
					table.DefaultView.Sort = table.Columns[0].ColumnName+"";
				}
				try
				{
					if (dataReader != null)
					{
						dataReader.Close();
					}
				}catch(Exception)
				{
					LANDETROLog.LogWarning("Reader could not be closed");
				}
				
				
			}
			else
			{
				return null;
			}
			return table;

		}

		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets DashboardPanel
		/// release its own parts.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer code
		/// <summary>
		/// Applies the localized layout resources to pnlClient and to the panel itself.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitorPanel));
			this.SuspendLayout();
			// 
			// pnlClient
			// 
			resources.ApplyResources(this.pnlClient, "pnlClient");
			// 
			// MonitorPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Name = "MonitorPanel";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
