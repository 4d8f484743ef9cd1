/*
 * Builds SQL text for event-count charts, runs it into DataTables, and configures DevExpress
 * charts, axes, tooltips and check-box filter combos around the results. Static settings (time
 * range, timeout, refresh interval) are filled by LoadDefaultSettings from a caching-options XML
 * file and are read by the query builders and axis adjusters. A usual path is FormattedSqlString
 * choosing and filling a template, LoadData running it, SetChecksChartData or SetChartData binding
 * the table, then SetChecksChartAjustments or SetChartAjustments fixing ranges.
 * CustomDrawAxisLabel turns the ordinal column from SetChecksChartData back into text.
 * LoadHelpTopics must run before LaunchHelp, because it sets helpFile.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using System.Drawing;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using PresentationControls;

using DevExpress.XtraCharts;
using DevExpress.Utils;


using selmcrmi;
using System.Xml.XPath;
using System.Diagnostics;
using DevExpress.XtraCharts.Native;
using EventsManagerStatus.DatabaseModel;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
    /// <summary>
    /// Instance state is the help file path, the tooltip controller and the last seen point count.
    /// The public static settings are shared by every instance, so LoadDefaultSettings on one
    /// instance changes them for all.
    /// </summary>
    class ChartUtils
    {
        /// <summary>
        /// Passed as the command timeout to SqlCEDatabaseGateway.GetData by both LoadComboData and
        /// LoadData.
        /// </summary>
        public static int ChartTimeoutFilter = 30; //timeout value used for queries regarding filter items for the graphs
        /// <summary>
        /// Set from the RefreshHours node by LoadDefaultSettings.
        /// </summary>
        public static int ChartRefreshCacheHours = 5;
        /// <summary>
        /// Used as the day count in the days query and to build the matching time-range label.
        /// GetDate uses it for the caption range, and the empty-chart axis ranges use it as well.
        /// </summary>
        public static int ChartTimeRange = 7; //how many days backwards does the chart show data for
        /// <summary>
        /// LoadDefaultSettings raises any configured value below 10 back to 10.
        /// </summary>
        public static int ChartRefreshInterval = 10; //how many seconds should a graph be refreshed
        /// <summary>
        /// Instance field, unlike the other settings; LoadDefaultSettings overwrites it from the
        /// TopNQuery node.
        /// </summary>
        public int TopNQuery = 10;

        public const int cChartMaxReloads = 2;
        public const int cChartDelayBtwReloads = 400;

        /// <summary>
        /// Set by LoadHelpTopics to HomeFolder plus the HelpFile node text; LaunchHelp opens this
        /// file.
        /// </summary>
        private string helpFile;
        /// <summary>
        /// Written only by LoadData: true after an empty query, a closed reader, an exception or a
        /// column-less result, and false after a successful load.
        /// </summary>
        private bool errorsOnLoad;
        private int reloads;
        private string errorMsg = "";

        /// <summary>
        /// One controller is shared by both ShowToolTip overloads, so showing a new hint replaces
        /// the previous one.
        /// </summary>
        DevExpress.Utils.ToolTipController ttPointValue = new DevExpress.Utils.ToolTipController();
        /// <summary>
        /// Holds the last target read from the help-topics XML; it is reset to empty when loading
        /// fails.
        /// </summary>
        private string tellMeMore = "";

        /// <summary>
        /// Template for the "last N days" range. {0} is the grouping column expression, {1} the
        /// filter text, {2} the day count, {3} the reference date expression, {4} the table and {5}
        /// the secondary column expression. {1} sits directly before the date condition, so it must
        /// be empty or end with a connector such as AND. Rows with event_date after date-minus-N
        /// and up to date are counted per ({0},{5}) pair and ordered by extraArg.
        /// </summary>
        protected string sqlByDaysChecks
        {
            get
            {
                return
                    @"SELECT sourceArg,extraArg,totals from (" +
                        @"	SELECT {0} as sourceArg, {5} as extraArg, COUNT(0) as totals " +
                        @"	FROM {4} " +
                        @" WITH (nolock) " +
                        @"	WHERE   {1}   " +
                        @" (event_date  > DateAdd(""dd"",-{2}, {3}) AND event_date <=  {3}  ) " +
                        @"	GROUP BY {0},{5} ) TOPall order by extraArg";
            }
        }

        /// <summary>
        /// Single-day template. {2} is the date expression compared for equality with event_date,
        /// {3} the table and {4} the secondary column. {1} has the same trailing-connector rule as
        /// the other templates.
        /// </summary>
        protected string sqlByDateChecks
        {
            get
            {
                return
                    @"SELECT sourceArg,extraArg,totals from (" +
                        @"	SELECT {0} as sourceArg, {4} as extraArg, COUNT(0) as totals " +
                        @"	FROM {3} " +
                        @" WITH (nolock) " +
                        @"	WHERE   {1} " +
                        @" (event_date = {2})" +
                        @"	GROUP BY {0},{4} ) TOPall order by extraArg ";
            }
        }

        /// <summary>
        /// Last-hour template. {2} is today's date, {3} the current hour and {4} the current
        /// minute. The second branch uses ({3}+23)%24, which is the previous hour. At 14:20, for
        /// example, it matches 14:00–14:20 and 13:20–13:59 on today's event_date.
        /// </summary>
        protected string sqlByLastHourChecks
        {
            get
            {
                return
                    @"SELECT sourceArg,extraArg,totals from (" +
                        @"	SELECT {0} as sourceArg, {6} as extraArg, COUNT(0) as totals " +
                        @"	FROM {5} " +
                        @" WITH (nolock) " +
                        @"	WHERE   {1} " +
                        @" (event_date = {2} AND ((DATEPART(hour,event_time)={3} AND DATEPART(minute,event_time)<={4}) OR (DATEPART(hour,event_time)=({3}+23)%24 AND DATEPART(minute,event_time)>={4}))) " +
                        @"	GROUP BY {0},{6} ) TOPall order by extraArg ";
            }
        }

        /// <summary>
        /// Last-24-hours template. {2} is yesterday and {3} today; {4} is the current hour. At
        /// 09:40, for example, it matches yesterday's hours 09–23 and today's hours 00–09, counting
        /// whole hours.
        /// </summary>
        protected string sqlBy24HChecks
        {
            get
            {
                return
                    @"SELECT sourceArg,extraArg,totals from (" +
                        @"	SELECT {0} as sourceArg, {6} as extraArg, COUNT(0) as totals " +
                        @"	FROM {5} " +
                        @" WITH (nolock) " +
                        @"	WHERE   {1} " +
                        @" ((event_date = {2} AND DATEPART(hour,event_time)>={4}) OR (event_date = {3} AND DATEPART(hour,event_time)<={4})) " +
                        @"	GROUP BY {0},{6} ) TOPall order by extraArg ";
            }
        }

        #region Needed for 3Dpie/Bar charts
        /// <summary>
        /// Virtual hook whose base version returns null, so callers must handle a null result.
        /// </summary>
        public virtual object OnRequest(string senderId, string method, params object[] list)
        {
            return null;
        }

        /// <summary>
        /// Base version returns an empty string for any ip.
        /// </summary>
        public virtual string GetIpInfo(string ip)
        {
            return "";
        }

        /// <summary>
        /// Base version returns null rather than an empty dictionary.
        /// </summary>
        public virtual Dictionary<string, string> GetWhoIsInfo()
        {
            return null;
        }
        #endregion

        #region tell-me-more links methods
        /// <summary>
        /// Reads the OperationalHistoryTellMeMore node from toolcfg_helpTopics.xml in the data
        /// folder and starts it as a process. A missing file, a bad XML file or a missing node
        /// leaves tellMeMore empty, and then nothing is launched.
        /// </summary>
        protected void LaunchOperationalHistoryTellMeMore()
        {
            Branding branding = new Branding();
            GlobalConfig globalConfig = new GlobalConfig();
            GlobalConfig toolConfig = new GlobalConfig();
            string cfgFilePath = toolConfig.DataFolder + "\\toolcfg_helpTopics.xml";
            XmlDocument cfgDoc = new XmlDocument();
            try
            {
                cfgDoc.Load(cfgFilePath);
                tellMeMore = this.GetHelpTopicValue(cfgDoc, "OperationalHistoryTellMeMore");
            }
            catch (Exception)
            {
                tellMeMore = "";
            }
            if (tellMeMore != "")
            {
                // Process.Start with a single string is resolved through the shell, so the node
                // text may name a document or a URL as well as an executable.
                Process.Start(tellMeMore);
            }
        }
        #endregion

        #region help methods
        /// <summary>
        /// Opens helpFile at a numeric topic id through HelpNavigator.TopicId, or passes the text
        /// as a topic path otherwise. helpFile is empty until LoadHelpTopics has run.
        /// </summary>
        public void LaunchHelp(Control parent, string topicId)
        {
            // Convert.ToInt32 throws for empty, non-numeric or out-of-range text, and that selects
            // the path branch. A null string converts to 0, so null takes the TopicId branch.
            bool isInt = true; try { Convert.ToInt32(topicId); } catch { isInt = false; }
            if (isInt)
            {
                Help.ShowHelp(parent, helpFile, HelpNavigator.TopicId, topicId);
            }
            else
            {
                Help.ShowHelp(parent, helpFile, topicId);
            }
        }

        /// <summary>
        /// Reloads the XML on every call. It sets helpFile as a side effect and returns the text of
        /// the node named topicId. The result is "" when that node is absent, and null, with the
        /// error logged, when the file cannot be read or the query fails.
        /// </summary>
        public string LoadHelpTopics(string topicId)
        {
            GlobalConfig toolConfig = new GlobalConfig();
            string cfgFilePath = toolConfig.DataFolder + "\\toolcfg_helpTopics.xml";
            XmlDocument cfgDoc = new XmlDocument();
            try
            {
                cfgDoc.Load(cfgFilePath);
                // Runs before the topic lookup, so helpFile is updated even when topicId has no
                // node.
                helpFile = toolConfig.HomeFolder + this.GetHelpTopicValue(cfgDoc, "HelpFile");
                string topicName = this.GetHelpTopicValue(cfgDoc, topicId);
                return topicName;

            }
            catch (Exception e)
            {
                LANDETROLog.LogError(e.Message);
                return null;
            }
        }

        private string GetHelpTopicValue(XmlDocument xmlDoc, string name)
        {
            // Looks only at direct children of the HelpTopics root. name is joined into the XPath
            // as is, so a name that is not a valid element name makes SelectSingleNode throw; both
            // callers catch that.
            XmlNode xmlNodeHelpTopic = xmlDoc.SelectSingleNode("/HelpTopics/" + name);
            if (xmlNodeHelpTopic != null)
                return xmlNodeHelpTopic.InnerText;
            else
                return "";
        }
        #endregion

        /// <summary>
        /// Fills a template's {0} with days and {1} with a SQL cast of today at noon. The extra 12
        /// hours match the -12 hour offset that the extraArg expressions below subtract from
        /// event_date.
        /// </summary>
        public static string FormattedSqlString(string sql, int days)
        {
            NumberFormatInfo numberFormat;
            // Group size 9 means the "N" format inserts a group separator only for integer parts
            // of ten or more digits, which a date's OLE day number never reaches.
            int[] digits = { 9 };
            string date1;
            string date1Str;

            numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSizes = digits;
            numberFormat.NumberDecimalDigits = 10; // this way we get values like 39507.6666666667 < has to be like this due to SQLserver not understanding "E+" notations in numbers like 3.95076666666667E+4

            // OLE Automation day 0 is two days earlier than day 0 of a SQL Server
            // numeric-to-datetime cast, hence the -2. A noon value n.5 therefore becomes (n-2).5,
            // printed with ten decimals, for example 12345.5000000000.
            date1 = ((DateTime.Now.Date.AddHours(12)).ToOADate() - 2f).ToString("N", numberFormat);
            date1Str = string.Format(" cast( {0} as datetime )  ", date1);
            return string.Format(sql, days, date1Str);
        }

        /// <summary>
        /// Picks a template by comparing timeRange with the localized labels for last 24h, last
        /// hour and last N days; any other text is parsed as a date. sourceArg is wrapped in
        /// upper() except for rule_name. extraArg event_date is replaced by a timestamp at the
        /// range's resolution, and any other extraArg is upper-cased.
        /// </summary>
        public string FormattedSqlString(string timeRange, string sourceArg, string filters, string tableName, string extraArg)
        {
            NumberFormatInfo numberFormat;
            int[] digits = { 9 };
            string date1, date2;
            string date1Str, date2Str;

            numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSizes = digits;
            numberFormat.NumberDecimalDigits = 10;

            // date1 is today at noon and date2 is yesterday at noon, both shifted into SQL
            // Server's day numbering.
            date1 = ((DateTime.Now.Date.AddHours(12)).ToOADate() - 2d).ToString("N", numberFormat);
            date2 = ((DateTime.Now.Date.AddDays(-1).AddHours(12)).ToOADate() - 2d).ToString("N", numberFormat);
            date1Str = string.Format(" cast( {0} as datetime )  ", date1);
            date2Str = string.Format(" cast( {0} as datetime )  ", date2);

            if (timeRange.Equals(EventsManagerStatus.Properties.Resources.filterLast24h)) // last 24h
            {
                // The event_date expression is the day plus the event's hour (the -12 removes the
                // noon offset), so the result groups by hour.
                return string.Format(sqlBy24HChecks,
                    sourceArg.Equals("rule_name", StringComparison.OrdinalIgnoreCase) ? sourceArg : ("upper(" + sourceArg + ")"), //0
                    filters,       //1
                    date2Str,      // 2
                    date1Str,      // 3
                    DateTime.Now.Hour, // 4
                    tableName,     // 5
                    extraArg.Equals("event_date", StringComparison.OrdinalIgnoreCase) ? "DateAdd(hour,DATEPART(hour,event_time)-12,event_date) " : "upper(" + extraArg + ")" //6
                    );
            }
            if (timeRange.Equals(EventsManagerStatus.Properties.Resources.filterLastHour)) // last hour
            {
                // Here the expression also adds the event minute, which gives minute-resolution
                // buckets inside the hour window.
                return string.Format(sqlByLastHourChecks,
                    sourceArg.Equals("rule_name", StringComparison.OrdinalIgnoreCase) ? sourceArg : ("upper(" + sourceArg + ")"), // 0
                    filters,       // 1
                    date1Str,      // 2
                    DateTime.Now.Hour,   // 3
                    DateTime.Now.Minute, // 4
                    tableName,     // 5
                    extraArg.Equals("event_date", StringComparison.OrdinalIgnoreCase) ? "DATEADD ( minute, DATEPART ( minute, event_time ), " +
                        "DateAdd ( hour, DATEPART ( hour, event_time )-12, event_date ) ) " : "upper(" + extraArg + ")" // 6
                    );
            }
            // Matches only the label built from the current ChartTimeRange, for example the
            // filterLastXDays text formatted with 7.
            if (timeRange.Equals(string.Format(EventsManagerStatus.Properties.Resources.filterLastXDays, ChartTimeRange.ToString())))
            {
                // For day ranges event_date stays a plain day, so the groups are per day.
                return string.Format(sqlByDaysChecks,
                    sourceArg.Equals("rule_name", StringComparison.OrdinalIgnoreCase) ? sourceArg : ("upper(" + sourceArg + ")"), // 0
                    filters,      // 1
                    ChartTimeRange, // 2
                    date1Str, // 3
                    tableName,    // 4
                    extraArg.Equals("event_date", StringComparison.OrdinalIgnoreCase) ? "event_date" : "upper(" + extraArg + ")" //5
                    );
            }
            else
            {
                DateTime date;
                // Parsing is culture-invariant. Text that is neither a known label nor a date
                // throws FormatException, and this method does not catch it.
                date = DateTime.Parse(timeRange, CultureInfo.InvariantCulture);
                // The chosen day is also moved to noon so that it compares equal to event_date in
                // the single-day template.
                date1 = ((date.AddHours(12)).ToOADate() - 2d).ToString("N", numberFormat);
                date1Str = string.Format(" cast( {0} as datetime )  ", date1);
                return string.Format(sqlByDateChecks,
                    sourceArg.Equals("rule_name", StringComparison.OrdinalIgnoreCase) ? sourceArg : ("upper(" + sourceArg + ")"), //0
                    filters,  // 1
                    date1Str, // 2
                    tableName, //3
                    extraArg.Equals("event_date", StringComparison.OrdinalIgnoreCase) ? "DateAdd(hour,DATEPART(hour,event_time)-12,event_date)" : "upper(" + extraArg + ")" //4
                    );
            }


        }

        /// <summary>
        /// Reads five integers from toolcfg_cachingoptions.xml. A missing file, a missing node
        /// (null InnerText access) or non-integer text throws to the caller. Fields are assigned in
        /// order, so a failure partway leaves the earlier ones already updated.
        /// </summary>
        public void LoadDefaultSettings()
        {
            XmlDocument cacheCfgDoc = new XmlDocument();
            cacheCfgDoc.Load(Config.DataFolder + "\\toolcfg_cachingoptions.xml"); //throws exception
            ChartTimeoutFilter = int.Parse(cacheCfgDoc.SelectSingleNode("/Cache/FilteringTimeOutSec").InnerText);
            ChartRefreshCacheHours = int.Parse(cacheCfgDoc.SelectSingleNode("/Cache/RefreshHours").InnerText);
            ChartTimeRange = int.Parse(cacheCfgDoc.SelectSingleNode("/Cache/TimeRangeDays").InnerText);
            TopNQuery = int.Parse(cacheCfgDoc.SelectSingleNode("/Cache/TopNQuery").InnerText);
            ChartRefreshInterval = int.Parse(cacheCfgDoc.SelectSingleNode("/Cache/ChartRefreshInterval").InnerText); //throws exception
            // Refresh interval floor of 10 seconds, the same as the field's default.
            if (ChartRefreshInterval < 10) { ChartRefreshInterval = 10; }
        }

        /// <summary>
        /// True only for the four full-stacked area view types (2D, 3D, spline, spline 3D).
        /// </summary>
        public bool IsFullStackedView(SeriesViewBase view)
        {
            return view is FullStackedAreaSeriesView || view is FullStackedArea3DSeriesView || view is FullStackedSplineAreaSeriesView || view is FullStackedSplineArea3DSeriesView;
        }

        /// <summary>
        /// Full-stacked views plot shares of a whole, so their point labels show whole-number
        /// percentages; every other view uses general numbers.
        /// </summary>
        public void UpdateSeries(Series series)
        {
            if (IsFullStackedView(series.View))
            {
                series.PointOptions.ValueNumericOptions.Format = NumericFormat.Percent;
                series.PointOptions.ValueNumericOptions.Precision = 0;
            }
            else
            {
                series.PointOptions.ValueNumericOptions.Format = NumericFormat.General;
            }
            ITransparableView transparableView = series.View as ITransparableView;
            if (transparableView != null)
            {
                // Area views get partial transparency so overlapping areas stay visible; other
                // transparable views are made opaque.
                if (series.View is AreaSeriesView || series.View is Area3DSeriesView)
                {
                    transparableView.Transparency = 135;
                }
                else
                {
                    transparableView.Transparency = 0;
                }
            }
        }

        /// <summary>
        /// Runs query and turns each row's first column into a "display|full" entry. display is the
        /// last backslash-separated segment with CRLF replaced by a space, so "A\\B" gives
        /// "B|A\\B". When typeAll is the all-computers label, the full value is used for both
        /// halves. A null reader yields an empty list, and a read error is logged and returns the
        /// rows read so far.
        /// </summary>
        public List<string> LoadComboData(string query, string typeAll)
        {
            SqlCeDataReader reader = SqlCEDatabaseGateway.GetData(query, ChartTimeoutFilter);
            List<string> filterData = new List<string>();
            string value;
            string fullValue;
            char[] localSplitSep = { '\\' };
            string[] splitted;
            if (reader != null)
            {
                try
                {
                    while (reader.Read())
                    {
                        value = reader[0].ToString();
                        fullValue = value;
                        splitted = value.Split(localSplitSep);
                        value = (splitted[splitted.Length - 1]).Replace("\r\n", " ");
                        if (typeAll.Equals(EventsManagerStatus.Properties.Resources.filterAllComputers))
                        {
                            filterData.Add(fullValue + "|" + fullValue);
                        }
                        else
                            filterData.Add(value + "|" + fullValue);
                    }
                }
                catch (Exception e)
                {
                    LANDETROLog.LogError("Could not load combo data: {0}", e.ToString());
                }
                finally
                {
                    // Closing in finally releases the reader whether the loop ends normally or
                    // throws.
                    reader.Close();
                }
            }
            return filterData;
        }

        /// <summary>
        /// Rebuilds the combo from newList, keeping the first "all" entry and the previous check
        /// marks. It returns early while the drop-down is open, so the list does not change under
        /// the user, and when the count matches lastNo. Only the count is compared, so a new list
        /// of the same length is not applied. newList is sorted in place, so the caller's list is
        /// reordered.
        /// </summary>
        public static void SetComboItems(ref CheckBoxComboBox combo, List<string> newList, ref int lastNo)
        {
            if (combo.DropDownControl.Visible)
                return;
            if (newList.Count == lastNo)
                return;
            lastNo = newList.Count;

            List<string> selected = new List<string>();
            newList.Sort();
            // Runs before the try block, so a combo without an item at index 0 throws to the
            // caller.
            string all = combo.CheckBoxItems[0].Text;
            bool checkAll = ((CheckBox)combo.CheckBoxItems[0]).Checked;

            try
            {
                //get selected
                foreach (CheckBoxComboBoxItem item in combo.CheckBoxItems)
                {
                    if (item.Checked)
                        selected.Add(item.Text);
                }

                // All three collections are cleared. The code then indexes CheckBoxItems by the
                // same text and position as Items, which relies on Items.Add creating the matching
                // check box.
                combo.Clear();
                combo.Items.Clear();
                combo.CheckBoxItems.Clear();

                combo.Items.Add(all);
                // When "all" was checked it is re-checked, and individual items below are then
                // left unchecked.
                if (checkAll)
                    ((CheckBox)combo.CheckBoxItems[all]).Checked = true;

                // A new ToolTip is created on each rebuild that gets past the early returns.
                ToolTip tt = new ToolTip();
                string repeatedItem = "";

                foreach (string item in newList)
                {
                    if (!item.Equals(""))
                    {
                        // An entry without '|' keeps its whole text as display; value stays empty
                        // because the exception from index 1 is swallowed.
                        string[] splitted = item.Split('|');
                        string display = "";
                        string value = "";
                        try
                        {
                            display = splitted[0];
                            value = splitted[1];
                        }
                        catch (Exception) { }
                        if (!display.Trim().Equals(""))
                        {
                            // After sorting, entries with the same display text sit next to each
                            // other, because they share the "display|" prefix. So comparing with
                            // the previous one is enough to drop duplicates.
                            if (display != repeatedItem)
                            {
                                combo.Items.Add(display);
                                if (selected.Contains(display))
                                {
                                    if (!checkAll)
                                        ((CheckBox)combo.CheckBoxItems[combo.Items.Count - 1]).Checked = true;
                                }

                                tt.SetToolTip(combo.CheckBoxItems[combo.Items.Count - 1], value);
                                repeatedItem = display;
                            }
                            else if (combo.Items.Count > 1)
                            {
                                // A repeated display keeps one item, and that item's tooltip
                                // becomes "...\\" plus the short name instead of any one full
                                // value.
                                tt.SetToolTip(combo.CheckBoxItems[combo.Items.Count - 1], "...\\" + repeatedItem);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LANDETROLog.LogWarning("error occured while adding new combo items " + e.Message);
            }
        }

        /// <summary>
        /// Draws a single red point series on a rotated diagram, with arguments along AxisX and
        /// values along AxisY. If column 1 of source is DateTime, its times are the values.
        /// Otherwise each distinct text in argumentDataValue gets an integer ordinal in a
        /// "&lt;name&gt;Ord" column, and CustomDrawAxisLabel later turns those back into text. Any
        /// exception is logged, which can leave the chart partly configured.
        /// </summary>
        public void SetChecksChartData(ref ChartControl chart, DataTable source, string argumentDataMember, string argumentDataValue, string timeRange)
        {
            int count = 0;
            try
            {

                #region initialization
                // Clearing first keeps repeated calls from stacking extra series.
                chart.Series.Clear();
                chart.Visible = true;

                Series series = new Series("seriesChecks", ViewType.Point);
                chart.Series.Add(series);

                //axis params
                DevExpress.XtraCharts.AxisX axisX = ((XYDiagram)chart.Diagram).AxisX;
                DevExpress.XtraCharts.AxisY axisY = ((XYDiagram)chart.Diagram).AxisY;

                axisY.Range.Auto = true;
                axisY.Label.Angle = 0;
                axisY.Title.Text = "";

                //grid params
                axisY.GridLines.Visible = true;
                // With a grid step of 1 and zero decimals, each integer ordinal gets its own
                // gridline and label.
                axisY.GridSpacing = 1;
                axisY.NumericOptions.Format = DevExpress.XtraCharts.NumericFormat.FixedPoint;
                axisY.NumericOptions.Precision = 0;

                axisX.Range.Auto = true;
                axisX.Range.ScrollingRange.Auto = true;
                axisY.Range.ScrollingRange.Auto = true;
                #endregion

                axisX.Label.EndText = "";
                axisX.GridLines.Visible = true;

                if (source != null)
                {
                    // Qualitative arguments give each distinct sourceArg value its own slot
                    // instead of a numeric position.
                    series.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Qualitative;
                    series.ArgumentDataMember = argumentDataMember;

                    if (source.Columns[1].DataType.Name.Equals("DateTime"))
                    {
                        series.ValueScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                        series.ValueDataMembers.AddRange(new string[] { argumentDataValue });
                    }
                    else
                    {
                        // The ordinal column is added once and reused on later calls; its values
                        // are recomputed every time.
                        if (source.Columns.IndexOf(argumentDataValue + "Ord") < 0)
                        {
                            source.Columns.Add(argumentDataValue + "Ord", typeof(short));
                            source.AcceptChanges();
                        }
                            // The sentinel makes the first row always count as a new value.
                            // Ordinals start at 1.
                            string prevValue = "zzzzzzz_none";
                            string currValue = "";
                            for (int i = 0; i < source.Rows.Count; i++)
                            {
                                // Numbering relies on equal values being adjacent, which the
                                // templates' ORDER BY extraArg provides. Rows a, A, b get 1, 1, 2,
                                // since the comparison ignores case. A DBNull value fails this
                                // cast, and the outer catch logs it.
                                currValue = (string)source.Rows[i][argumentDataValue];
                                if (!currValue.Equals(prevValue, StringComparison.OrdinalIgnoreCase)) //new item
                                {
                                    count++;
                                    prevValue = currValue;
                                }
                                source.Rows[i][argumentDataValue + "Ord"] = count;
                            }
                            source.AcceptChanges();
                        series.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                        series.ValueDataMembers.AddRange(new string[] { argumentDataValue + "Ord" });
                    }

                    series.DataSource = source;
                    series.Label.Visible = false;
                }
                // Reached when there is no source or the values are times. The axis unit is
                // minutes for last hour, hours for last 24h or a specific date, and days for
                // anything else.
                if ((source == null) || (series.ValueScaleType == DevExpress.XtraCharts.ScaleType.DateTime)) //no source or dates as Y values
                {
                    series.ValueScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                    #region period of time to display (cosmetics)
                    DateTime parsedDate;
                    if (timeRange.Equals(EventsManagerStatus.Properties.Resources.filterLastHour))
                    {
                        axisY.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Minute;
                        axisY.DateTimeGridAlignment = DevExpress.XtraCharts.DateTimeMeasurementUnit.Minute;
                        axisY.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.Custom;
                        axisY.DateTimeOptions.FormatString = "mm";

                        axisY.Label.Angle = 45;
                        axisY.Label.EndText = "m";
                    }
                    else
                        if (timeRange.Equals(EventsManagerStatus.Properties.Resources.filterLast24h) ||
                            (DateTime.TryParse(timeRange, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate)) //last 24h or specific date
                            )
                        {
                            axisY.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour;
                            axisY.DateTimeGridAlignment = DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour;
                            axisY.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.Custom;
                            axisY.DateTimeOptions.FormatString = "HH";

                            axisY.Label.EndText = "h";
                        }
                        else // every other period of time
                        {
                            axisY.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Day;
                            axisY.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.Custom;
                            axisY.DateTimeOptions.FormatString = "dd";

                            axisY.Label.EndText = "";
                        }
                    #endregion period of time to display (cosmetics)

                    // With no data, scrolling is turned off and a fixed range is set from the
                    // current clock. At minute 20, for example, the minute range is -40 to 20; the
                    // day range spans ChartTimeRange days ending at 0.
                    if ((source == null) || ((source != null) && (source.Rows.Count == 0)))
                    {
                        (chart.Diagram as XYDiagram2D).EnableScrolling = false;
                        if (axisY.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Minute)
                        {
                            axisY.Range.SetInternalMinMaxValues(DateTime.Now.Minute - 60, DateTime.Now.Minute);
                        }
                        else if (axisY.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour)
                        {
                            axisY.Range.SetInternalMinMaxValues(DateTime.Now.Hour - 24, DateTime.Now.Hour);
                        }
                        else if (axisY.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Day)
                        {
                            axisY.Range.SetInternalMinMaxValues(-(ChartTimeRange - 1), 0);
                        }
                    }
                    else
                    {
                        if (source == null)
                        {
                            axisY.Label.Visible = false;
                        }
                        else
                        {
                            axisY.Label.Visible = true;
                            // Pads the current range by one unit on each side so that the
                            // outermost points do not sit on the plot edge.
                            axisY.Range.SetInternalMinMaxValues(axisY.Range.MinValueInternal - 1, axisY.Range.MaxValueInternal + 1);
                        }
                    }
                    // Yaxis is the same axis object as axisY; the title follows the unit chosen
                    // above.
                    DevExpress.XtraCharts.AxisY Yaxis = ((XYDiagram)chart.Diagram).AxisY;
                    //set ytitle and format in the graph
                    if (Yaxis.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour)
                    {
                        Yaxis.Title.Text = "Hour";
                    }
                    else if (Yaxis.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Day)
                    {
                        Yaxis.Title.Text = "Day";
                    }
                    else if (Yaxis.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Minute)
                    {
                        Yaxis.Title.Text = "Min";
                    }

                    Yaxis.Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f);
                    Yaxis.Title.Alignment = StringAlignment.Center;
                    Yaxis.Title.Visible = true;
                }
                else
                {
                    (chart.Diagram as XYDiagram2D).EnableScrolling = false;
                    // Ordinals run from 1 to count, so 0..count+1 leaves one empty step at each
                    // end; with three distinct values the range is 0 to 4.
                    axisY.Range.SetInternalMinMaxValues(0, count + 1);
                    axisY.Label.Angle = 25;
                }

                ((PointSeriesView)series.View).Color = Color.Red;
                ((PointSeriesView)series.View).PointMarkerOptions.Size = 14;
                (chart.Diagram as XYDiagram).AxisY.Visible = true;

                (chart.Diagram as XYDiagram).Rotated = true;
                ((XYDiagram2D)((XYDiagram)chart.Diagram).DefaultPane).BackColor = Color.White;
                chart.Legend.Visible = false;
                // Resetting the palette start and applying the Gray appearance gives every chart
                // built here the same look.
                chart.PaletteBaseColorNumber = 0;
                chart.AppearanceName = "Gray";
            }
            catch (Exception e)
            {
                // Logged as a warning with the chart name; no exception reaches the caller.
                LANDETROLog.LogWarning(chart.Name + " ---------  Exception: {0}", e.Message);
            }

        }

        /// <summary>
        /// Uses the series template, so one series is made per distinct value of the
        /// seriesDataMember column. Arguments come from an event_date column and values from a
        /// totals column, so source must contain both. A null or column-less source leaves the
        /// chart unbound with an empty DataSource.
        /// </summary>
        public void SetChartData(ref ChartControl chart, DataTable source, string seriesDataMemeber, string argumentDataMember)
        {
            try
            {
                chart.Visible = true;
                chart.Series.Capacity = 10;
                // Unbinding first ensures the template changes apply before the new table is
                // bound.
                chart.DataSource = null;

                chart.SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                chart.SeriesTemplate.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;

                if ((source != null) && (source.Columns.Count > 0))
                {
                    // Cleared so that repeated calls do not keep adding "totals" to the value
                    // members.
                    chart.SeriesTemplate.ValueDataMembers.Clear();

                    chart.SeriesDataMember = seriesDataMemeber;
                    chart.SeriesTemplate.ArgumentDataMember = "event_date";
                    chart.SeriesTemplate.ValueDataMembers.AddRange(new string[] { "totals" });
                    chart.DataSource = source;
                }

                chart.Legend.Visible = true;
                chart.Legend.Shadow.Visible = true;
                chart.Legend.Shadow.Size = 2;
                chart.PaletteBaseColorNumber = 0;
                chart.AppearanceName = "Gray";
            }
            catch (Exception e)
            {
                LANDETROLog.LogWarning(chart.Name + " ---------  Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Sets the visible and scrolling ranges on 2D diagrams; a 3D diagram is left unchanged.
        /// </summary>
        public void SetChartScroll(ref ChartControl chart, double minX, double minY, double maxX, double maxY,
            double scrollMinX, double scrollMinY, double scrollMaxX, double scrollMaxY)
        {
            Diagram3D diagram3d = chart.Diagram as Diagram3D;
            AxisBase axisY = null;
            AxisBase axisX = null;

            if (diagram3d == null)
            {
                axisY = ((XYDiagram)chart.Diagram).AxisY;
                axisX = ((XYDiagram)chart.Diagram).AxisX;

                axisX.Range.SetInternalMinMaxValues(minX, maxX);


                axisY.Range.SetInternalMinMaxValues(minY, maxY);
                // The passed scrollMaxX and scrollMaxY are replaced by the axes' current scrolling
                // maxima, so only the scroll minimums from the caller take effect.
                scrollMaxX = axisX.Range.ScrollingRange.MaxValueInternal;
                scrollMaxY = axisY.Range.ScrollingRange.MaxValueInternal;
                axisX.Range.ScrollingRange.SetInternalMinMaxValues(scrollMinX, scrollMaxX);
                axisY.Range.ScrollingRange.SetInternalMinMaxValues(scrollMinY, scrollMaxY);
                // Keeps zero inside the Y range even when all values are far above it.
                axisY.Range.AlwaysShowZeroLevel = true;
            }
        }

        /// <summary>
        /// Checks the first item whose text contains text (case-insensitive) and unchecks all the
        /// others. The combo shows that item's text, or the search text when nothing matched. For
        /// an empty string IndexOf returns 0, but the IsNullOrEmpty test rejects it, so every item
        /// is unchecked.
        /// </summary>
        public void CheckFoundComboItem(CheckBoxComboBox combo, string text)
        {
            bool found = false;
            foreach (CheckBoxComboBoxItem item in combo.CheckBoxItems)
            {
                if ((item.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) > -1) && (!found) && (!string.IsNullOrEmpty(text)))
                {
                    item.Checked = true;
                    combo.Text = item.Text;
                    found = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
            if (!found)
            {
                combo.Text = text;
            }
        }

        /// <summary>
        /// For 3D diagrams, raises a zoom still at 100 percent to 150. For 2D diagrams, sets the
        /// axis titles from the X time unit. Then it resets ranges to automatic, fixes the X range
        /// for empty data and sets the Y scale.
        /// </summary>
        public void SetChartAjustments(ref ChartControl chart, bool logarithmicScale)
        {
            Diagram3D diagram3d = chart.Diagram as Diagram3D;
            AxisBase axisY = null;
            AxisBase axisX = null;
            DevExpress.XtraCharts.AxisX axisX2 = null;
            DevExpress.XtraCharts.AxisY axisY2 = null;
            if (diagram3d != null)
            {
                axisX = ((XYDiagram3D)chart.Diagram).AxisX;
                axisY = ((XYDiagram3D)chart.Diagram).AxisY;
                if (diagram3d.ZoomPercent == 100)
                {
                    diagram3d.ZoomPercent = 150;
                }
            }
            else
            {
                axisY = ((XYDiagram)chart.Diagram).AxisY;
                axisX = ((XYDiagram)chart.Diagram).AxisX;
                axisX2 = ((XYDiagram)chart.Diagram).AxisX;
                axisY2 = ((XYDiagram)chart.Diagram).AxisY;
                if (axisX.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour)
                {
                    axisX2.Title.Text = "Hour";
                }
                else if (axisX.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Day)
                {
                    axisX2.Title.Text = "Day";
                }
                axisX2.Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f);
                axisX2.Title.Alignment = StringAlignment.Center;
                axisX2.Title.Visible = true;

                //Set y Title properties
                axisY2.Title.Text = "Count";
                axisY2.Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f);
                axisY2.Title.Alignment = StringAlignment.Center;
                axisY2.Title.Visible = true;
            }
            axisY.Range.Auto = true;
            axisX.Range.Auto = true;
            axisX.Range.ScrollingRange.Auto = true;
            axisY.Range.ScrollingRange.Auto = true;

            // The chart's DataSource must be a DataTable or null; any other type makes this cast
            // throw, and there is no catch in this method.
            DataTable source = (DataTable)chart.DataSource;
                if ((source == null) || ((source != null) && (source.Rows.Count == 0)))
                {
                    if (axisX.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour)
                    {
                        axisX.Range.SetInternalMinMaxValues(DateTime.Now.Hour - 24, DateTime.Now.Hour);
                    }
                    else if (axisX.DateTimeMeasureUnit == DevExpress.XtraCharts.DateTimeMeasurementUnit.Day)
                    {
                        // An empty day chart spans ChartTimeRange days ending at 0.
                        axisX.Range.SetInternalMinMaxValues(-ChartTimeRange, 0);
                    }
                }
            if (logarithmicScale)
            {
                axisY.Logarithmic = true;
                axisY.LogarithmicBase = 10;
                // A log scale with a maximum under 100 would cover fewer than two decades, so the
                // maximum is raised to 100.
                if ((double)axisY.Range.MaxValue < 100)
                    axisY.Range.MaxValue = 100;
                axisY.GridSpacingAuto = true;
            }
            else
            {
                axisY.Logarithmic = false;
            }
            if (!logarithmicScale)
            {
                axisY.GridSpacingAuto = false;
                // Linear grid step: a maximum under 6 is raised to 7 with step 1, a maximum under
                // 20 gets step 3, and larger ones use a tenth of the maximum, for example 250
                // gives 25.
                if ((double)axisY.Range.MaxValue < 6)
                {
                    axisY.Range.MaxValue = 7;
                    axisY.GridSpacing = 1;
                }
                else if ((double)axisY.Range.MaxValue < 20)
                {
                    axisY.GridSpacing = 3;
                }
                else
                {
                    axisY.GridSpacing = (int)((double)axisY.Range.MaxValue / 10);
                }

            }
        }

        /// <summary>
        /// Point count seen at the last window reset; -1 forces the first timer call to reset.
        /// </summary>
        private int lastPointsNo = -1;
        /// <summary>
        /// Opens a scrollable window on the rotated check chart. Per the existing comments, yMin
        /// and yMax go to AxisX and xMin and xMax go to AxisY. The window shows at most 7 units of
        /// AxisX and 15 of AxisY from their minimums, and scrolling covers the full automatic
        /// range. Timer calls with an unchanged point count keep the caller's window, so the user's
        /// scroll position survives a refresh. chart.Series[0] must exist.
        /// </summary>
        public void SetChecksChartAjustments(ref ChartControl chart, double yMin, double yMax, double xMin, double xMax, bool fromTimer)
        {
            AxisBase axisY = ((XYDiagram)chart.Diagram).AxisY;
            AxisBase axisX = ((XYDiagram)chart.Diagram).AxisX;
            XYDiagram diagram = (XYDiagram)chart.Diagram;

            axisY = ((XYDiagram)chart.Diagram).AxisY;
            axisX = ((XYDiagram)chart.Diagram).AxisX;

            axisY.NumericOptions.Format = DevExpress.XtraCharts.NumericFormat.Number;
            axisY.NumericOptions.Precision = 0;

            // The automatic ranges are read before Auto is turned off, and they become the scroll
            // limits below.
            double axisXmin = axisX.Range.MinValueInternal;
            double axisXmax = axisX.Range.MaxValueInternal;
            double axisYmin = axisY.Range.MinValueInternal;
            double axisYmax = axisY.Range.MaxValueInternal;

            (chart.Diagram as XYDiagram2D).EnableScrolling = true;

            if ((!fromTimer) || (chart.Series[0].Points.Count != lastPointsNo))
            {
                yMin = axisXmin;
                // With AxisX running from 0 to 12, for example, the window is 0 to 7; a maximum
                // under 7 is shown whole.
                yMax = (axisXmax < 7) ? axisXmax : axisXmin + 7;
                xMin = axisYmin;
                // For date-time arguments the caller's xMax is kept instead of the 15-unit limit.
                if (chart.Series[0].ArgumentScaleType != DevExpress.XtraCharts.ScaleType.DateTime)
                    xMax = (axisYmax < 15) ? axisYmax : axisYmin + 15;
                lastPointsNo = chart.Series[0].Points.Count;
            }

            //y axis value            
            diagram.AxisX.Range.Auto = false;
            diagram.AxisX.Range.SetInternalMinMaxValues(yMin, yMax);
            //x axis value
            diagram.AxisY.Range.Auto = false;
            diagram.AxisY.Range.SetInternalMinMaxValues(xMin, xMax);
            //limit in the scroll
            diagram.AxisX.Range.ScrollingRange.Auto = false;
            diagram.AxisX.Range.ScrollingRange.SetInternalMinMaxValues(axisXmin, axisXmax);
            diagram.AxisY.Range.ScrollingRange.Auto = false;
            diagram.AxisY.Range.ScrollingRange.SetInternalMinMaxValues(axisYmin, axisYmax);
        }


        /// <summary>
        /// Shows the point's totals value followed by its first column, with "Z-Others" replaced by
        /// the localized others label; DatabaseFillUp charts show the total only. The point Tag
        /// must be a DataRowView. A null point hides the hint. Every exception is swallowed,
        /// including a missing totals column or a non-row Tag, and then nothing is shown.
        /// </summary>
        public void ShowToolTip(string chartName, SeriesPoint point)
        {
            try
            {
                if (point != null)
                {
                    DataRowView row = (point.Tag as DataRowView);
                    if (row["totals"] != null)
                    {
                        string _tooltip = row["totals"].ToString() + (!chartName.Equals("DatabaseFillUp") ? ", " + (row[0].ToString().Equals("Z-Others") ?
                            EventsManagerStatus.Properties.Resources.legendTextOthers : row[0].ToString()) : "");
                        ttPointValue.ShowHint(_tooltip);
                    }
                }
                else
                {
                    ttPointValue.HideHint();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same text as the two-argument overload. A non-empty extraInfo adds a second line that
        /// starts with the whoIs label.
        /// </summary>
        public void ShowToolTip(string chartName, SeriesPoint point, string extraInfo)
        {
            try
            {
                if (point != null)
                {
                    DataRowView row = (point.Tag as DataRowView);
                    if (row["totals"] != null)
                    {
                        string _tooltip = row["totals"].ToString() + (!chartName.Equals("DatabaseFillUp") ? ", " + (row[0].ToString().Equals("Z-Others") ? 
                            EventsManagerStatus.Properties.Resources.legendTextOthers : row[0].ToString()) : "");
                        _tooltip += extraInfo.Equals("") ? "" : "\n" + EventsManagerStatus.Properties.Resources.whoIs + extraInfo;
                        ttPointValue.ShowHint(_tooltip);
                    }
                }
                else
                {
                    ttPointValue.HideHint();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null when the gateway is not connected, the query is empty, data anonymization
        /// is on, the reader is null or the reader is already closed. Otherwise it builds columns
        /// from the reader's schema and copies every row into a table sorted by its first column.
        /// errorsOnLoad records the result, and the table is still returned when loading failed
        /// with no columns.
        /// </summary>
        public DataTable LoadData(string sqlQuery, bool reload)
        {
            DataTable sourceTable = new DataTable("Tablesource");

            if (SqlCEDatabaseGateway.IsConnected)
            {
                SqlCeDataReader sourceReader = null;
                string queryStr = sqlQuery;
                if (queryStr.Equals(""))
                {
                    this.errorsOnLoad = true;
                    LANDETROLog.LogWarning("load chart: empty query");
                    return null;
                }
                // Anonymized mode skips loading entirely and leaves errorsOnLoad unchanged.
                if (EncryptionSettings.AnonymizeData)
                {
                    LANDETROLog.LogInfo("anonymized data");
                    return null;
                }
                try
                {
                    sourceReader = SqlCEDatabaseGateway.GetData(queryStr, ChartTimeoutFilter);

                    if (sourceReader == null)
                    {
                        LANDETROLog.LogWarning("load chart: reader is null");
                        return null;
                    }

                    DataTable schemaTable = new DataTable();
                    schemaTable = sourceReader.GetSchemaTable();

                    // Checked after GetSchemaTable; per the log text, a closed reader here means
                    // the connection timed out.
                    if (sourceReader.IsClosed)
                    {
                        this.errorsOnLoad = true;
                        LANDETROLog.LogWarning("load chart: reader is closed. Connection timed out.");
                        return null;
                    }

                    for (int i = 0; i < schemaTable.Rows.Count; i++)
                    {
                        // The schema DataType value is a System.Type, and its full name is turned
                        // back into a Type so that each column keeps the reader's type.
                        sourceTable.Columns.Add(schemaTable.Rows[i]["ColumnName"].ToString(), System.Type.GetType(schemaTable.Rows[i]["DataType"].ToString()));
                    }
                    int columnCount = sourceReader.FieldCount;
                    while (sourceReader.Read())
                    {
                        DataRow dataRow;
                        dataRow = sourceTable.NewRow();
                        for (int i = 0; i < columnCount; i++)
                        {
                            dataRow[i] = sourceReader[i];
                        }
                        try
                        {
                            // A row that fails to add is logged and skipped, and loading goes on
                            // with the next one.
                            sourceTable.Rows.Add(dataRow);
                        }
                        catch (Exception e) { LANDETROLog.LogWarning("Exception: {0}", e.Message); }
                    }
                    sourceTable.AcceptChanges();
                    sourceReader.Close();
                }
                catch (Exception e)
                {
                    this.errorsOnLoad = true;
                    LANDETROLog.LogWarning("load chart: " + e.Message);
                }
                if (sourceTable == null)
                {
                    this.errorsOnLoad = true;
                    LANDETROLog.LogWarning("source table is null");
                }
                else if (sourceTable.Columns.Count == 0)
                {
                    // An exception before the columns were built leaves zero columns, so the
                    // failure is flagged here.
                    this.errorsOnLoad = true;
                    LANDETROLog.LogWarning("source table has 0 columns.");
                }
                else // we have all data -> get it
                {
                    this.errorsOnLoad = false;
                    // Sorting only the default view by the first column leaves the row order of
                    // the table itself unchanged.
                    sourceTable.DefaultView.Sort = sourceTable.Columns[0].ColumnName;
                }

                try
                {
                    // Second close for the path where an exception skipped the earlier Close.
                    if (sourceReader != null)
                        sourceReader.Close();

                }
                catch (Exception)
                {
                    LANDETROLog.LogWarning("Reader could not be closed");
                }
            }
            else
            {
                return null;
            }
            return sourceTable;
        }

        /// <summary>
        /// Builds a caption fragment. A parseable date gives " on dd.MMM.yyyy. ". Any other label
        /// gives " during the &lt;lowercased label&gt; (&lt;span&gt;). ". Last hour shows the date
        /// and HH:mm-HH:mm, for example 13:20-14:20 at 14:20. Last 24h shows yesterday-today, and
        /// every other label spans ChartTimeRange days back to today. Month names follow the
        /// current culture.
        /// </summary>
        public string GetDate(string timeRange)
        {
            DateTime today;
            // Parsing is culture-invariant, like FormattedSqlString, so the same strings count as
            // specific dates in both.
            bool isSpecificDay = DateTime.TryParse(timeRange, CultureInfo.InvariantCulture, DateTimeStyles.None, out today);
            if (!isSpecificDay)
                today = DateTime.Now;

            return (!isSpecificDay) ? " during the " + timeRange.ToLower(System.Globalization.CultureInfo.InvariantCulture) + " (" +
                (timeRange.Equals(EventsManagerStatus.Properties.Resources.filterLastHour) ?
                    string.Format("{0:dd.MMM.yyyy} ", today) + string.Format("{0:HH:mm}-", today.AddHours(-1)) + string.Format("{0:HH:mm}", today) :
                    (timeRange.Equals(EventsManagerStatus.Properties.Resources.filterLast24h) ? string.Format("{0:dd.MMM.yyyy}-", today.AddDays(-1)) +
                        string.Format("{0:dd.MMM.yyyy}", today) : string.Format("{0:dd.MMM.yyyy}-", today.AddDays(-ChartTimeRange)) + string.Format("{0:dd.MMM.yyyy}", today))) + "). " :
                " on " + string.Format("{0:dd.MMM.yyyy}", today) + ". ";
        }

        #region Drawing Methods
        /// <summary>
        /// Replaces AxisY tick labels on the check chart with the original extraArg text. It
        /// selects the row whose extraArgOrd equals the truncated tick value. Ticks with no
        /// matching row, such as the 0 and count+1 padding from SetChecksChartData, get an empty
        /// label. Nothing changes for tables without an extraArgOrd column, which exists only when
        /// SetChecksChartData numbered a column named extraArg.
        /// </summary>
        internal void CustomDrawAxisLabel(DataTable sourceTable, CustomDrawAxisLabelEventArgs e)
        {
            if (sourceTable == null || sourceTable.Columns.IndexOf("extraArgOrd") < 0)
                return;
            AxisBase axis = e.Item.Axis;
            if (axis is AxisY)
            {
                DataRow[] rows = sourceTable.Select("extraArgOrd=" + (int)e.Item.AxisValueInternal);
                if (rows.Length > 0)
                {
                    e.Item.Text = rows[0]["extraArg"].ToString();
                }
                else
                {
                    e.Item.Text = "";
                }
            }
        }
        #endregion

    }
}
