/*
 * Shows a bar chart of how many events the main "events" table holds for each log format. A
 * refresh request or a timer tick starts the background worker, which calls LoadData off the UI
 * thread. LoadData runs one "log format" query per format and stores each result count as a row of
 * a new tableFillUp. When the worker finishes, the completion handler hides the chart if loading
 * failed or gave no rows, and marshals SetChartData onto the chart's thread to bind that table and
 * set up the axes. While the chart draws, each bar is coloured green, yellow or red by its count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Data.SqlServerCe;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;
using MonitorData=monitorop.MonitorData;
using System.Data;
using monitorop;
using DLibConnector;
using CommonUtils;
using EventsManagerStatus.Charts;
using EventsManagerStatus.Properties;
using selmcrmi;
using Filtering;
using DLib.v2.Filter;

using DevExpress.Utils;
using DevExpress.XtraCharts;

namespace EventsManagerStatus.MonitorPanels
{
    public partial class EventsCountByDatabaseFillUp : MonitorPanel
    {
        #region Members

        string[] xval = new string[] { Resources.sqlEvents, Resources.snmpEvents, Resources.syslogEvents, Resources.textLogs, Resources.windowsEvents };
        double[] yval = new double[5];
        /// <summary>
        /// Shared by the worker and the UI side. LoadData replaces this object on each run that
        /// reaches the database, and SetChartData binds whichever instance is current.
        /// </summary>
        DataTable tableFillUp = new DataTable();
        /// <summary>
        /// Wraps SetChartData so the completion handler can pass it to Control.Invoke.
        /// </summary>
        private DelegateShowNewData delegateShowNewData;
        /// <summary>
        /// Delay in milliseconds before loading when a refresh is requested; timer ticks load with
        /// no delay.
        /// </summary>
        private const Int32 sleepTime = 500;
        private String machineName;
        private List<string> winLogs;
        private List<string> w3cLogs;
        private List<string> sysLogs;
        private List<string> snmpLogs;
        private List<string> sqlLogs;
        private List<MonitorData.MachineStats> newList;
        private bool listChanged = false;
        private UserRightsPolicy userRights;
        private DateTime latestRun = new DateTime(1900, 1, 1);
        /// <summary>
        /// Set from the user's rights in OnRequest.
        /// </summary>
        private bool writeRight = true;
        /// <summary>
        /// Written by LoadData and read by the completion handler. If the connection fails,
        /// LoadData returns before touching it, so it keeps its value from the previous run.
        /// </summary>
        private bool errorsOnLoad = false;
        /// <summary>
        /// Help topic, loaded on the first help click and cached after that.
        /// </summary>
        private String helpTopicGeneral;

        #endregion

        #region Constructors


        public EventsCountByDatabaseFillUp()
        {
            this.InitializeComponent();
            this.delegateShowNewData = new DelegateShowNewData(this.SetChartData);
        }

        #endregion

        #region Methods

        private delegate void DelegateShowNewData();

        /// <summary>
        /// Runs on the chart's thread through Invoke. It expects a series named "Count" and the
        /// EventType/totals columns that LoadData creates. Any exception is logged as a warning,
        /// leaving the chart set up only as far as it got.
        /// </summary>
        protected void SetChartData()
        {
            
            try
            {
              
                lblLoading.Hide();
                this.pnlChart.Parent = this.panel;
                this.chart.Legend.Visible = false;
                chart.PaletteBaseColorNumber = 0;
                chart.AppearanceName = "Gray";

                // The EventType strings become qualitative arguments, one bar each, and the totals
                // column gives the numeric bar length.
                Series series1 = this.chart.Series["Count"];
                series1.ArgumentScaleType = ScaleType.Qualitative;
                series1.ArgumentDataMember = "EventType";
                series1.ValueDataMembers.Clear();
                ValueDataMemberCollection value1 = series1.ValueDataMembers;
                value1.AddRange(new string[] { "totals" });
                series1.ValueScaleType = ScaleType.Numerical;

                SideBySideBarSeriesView sideBySideBarView1 = (SideBySideBarSeriesView)series1.View;
                sideBySideBarView1.Shadow.Size = 2;
                sideBySideBarView1.Shadow.Visible = false;

                // Rebinding here is what shows new data, because LoadData builds a fresh table
                // instead of refilling the old one.
                this.chart.DataSource = this.tableFillUp;

                XYDiagram diagram1 = (XYDiagram)this.chart.Diagram;
                DevExpress.XtraCharts.AxisY y = diagram1.AxisY;

                y.Range.Auto = true;
                y.Logarithmic = true;
                y.LogarithmicBase = 5; //so the different intervals are better visually represented

                // Raises the axis ceiling to at least 10^9 so bars are measured against a fixed
                // top. For example, an auto maximum of 5,000,000 becomes 1,000,000,000, while a
                // larger auto maximum is kept.
                if ((int)(double)y.Range.MaxValue < 1000000000) //the greatest number of events is in the order of 10^9 in our test cases
                {
                    y.Range.MaxValue = 1000000000;
                }

                // Rotating the diagram makes the bars horizontal, with the event types along the
                // vertical side.
                diagram1.Rotated = true;

                diagram1.AxisX.Label.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(1)), false);
                diagram1.AxisX.Label.Antialiasing = true;

                diagram1.AxisY.Label.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(1)), false);
                diagram1.AxisY.Label.Antialiasing = true;

                ((XYDiagram2D)diagram1).DefaultPane.BackColor = Color.White;

                // The panel stays hidden until the chart is configured.
                panel.Visible = true;

            }
            catch (Exception e)
            {
                LANDETROLog.LogWarning("Warning ", e.Message);
            }
        }

        /* starts the worker on each tick unless it is already running */
        private void timer_Tick(object sender, EventArgs e)
        {
            // The designer sets the timer to 60000 ms, so data reloads once a minute after the
            // first refresh request.
            RunWorker(false);
        }

        /// <summary>
        /// If a load is still running, the request is dropped, not queued. The argument is the
        /// delay the worker reads as Int32.
        /// </summary>
        private void RunWorker(Boolean sleep)
        {
            if (!backgroundWorker.IsBusy)
            {
                if (sleep)
                    backgroundWorker.RunWorkerAsync(sleepTime);
                else
                    backgroundWorker.RunWorkerAsync(0);
            }
        }

        /// <summary>
        /// Runs on the worker thread. If the database cannot be reached, it returns early and
        /// leaves both tableFillUp and errorsOnLoad unchanged.
        /// </summary>
        protected void LoadData()
        {
            
            DLib.v2.DTable table = null;

            try
            {
                table = DLibAPI.GetMainDBase().GetTable("events");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogExceptionEx("Cannot connect to DLib server:", ex);
                table = null;
            }

            if (table == null)
                return;

            try
            {
                // Assigned before the queries run, so a failure partway through leaves a partly
                // filled table in place. The completion handler then hides the chart because
                // errorsOnLoad is set.
                tableFillUp = new DataTable("FillUp");

                tableFillUp.Columns.Add("EventType", Type.GetType("System.String"));
                tableFillUp.Columns.Add("totals", Type.GetType("System.Int32"));


                // One filter line, "log format" equal to a string, is used for all six formats.
                // The same instance sits in dfl, and only its StringValue changes before each
                // DQuery is built.
                FilterLine query = new FilterLine();
                
                query.ClosedBracketsCount = 0;
                query.OpenedBracketsCount = 0;
                query.FieldName = "log format";
                query.FieldOperator = FieldOperator.Equal;
                query.FieldType = FieldType.String;

                List<FilterLine> dfl = new List<FilterLine>();
                dfl.Add(query);

                DQuery current_query = null;

                //oracle

                query.StringValue = "oracle";

                // Anded mode with a single filter line, so a row matches only if its log format
                // equals the current value.
                current_query = new DQuery(
                        dbTable: DLibAPI.GetMainDBaseTable("events"),
                        filterLines: dfl,
                        sorter: null,
                        queryMode: QueryCompileMode.Anded
                    );

                int id;
                string hash;

                // AddQuery returns a hash that identifies the query in the RunQuery and
                // GetResultsCountForQuery calls. The id and hash outputs are not used afterwards.
                string oracleQueryHash = DLibAPI.GetMainDBaseTable("events").AddQuery(current_query, out id, out hash);
                DLibAPI.GetMainDBaseTable("events").RunQuery(oracleQueryHash, true);

                // The row label is the display text, and the filter value above selects the
                // events. Each of the six blocks follows this pattern.
                tableFillUp.Rows.Add("Oracle Server Messages", DLibAPI.GetMainDBaseTable("events").GetResultsCountForQuery(oracleQueryHash));

                //sql

                query.StringValue = "sql";

                current_query = new DQuery(
                        dbTable: DLibAPI.GetMainDBaseTable("events"),
                        filterLines: dfl,
                        sorter: null,
                        queryMode: QueryCompileMode.Anded
                    );

                string sqlQueryHash = DLibAPI.GetMainDBaseTable("events").AddQuery(current_query, out id, out hash);
                DLibAPI.GetMainDBaseTable("events").RunQuery(sqlQueryHash, true);

                tableFillUp.Rows.Add("SQL Server Messages", DLibAPI.GetMainDBaseTable("events").GetResultsCountForQuery(sqlQueryHash));

                //snmp

                query.StringValue = "snmp";

                current_query = new DQuery(
                        dbTable: DLibAPI.GetMainDBaseTable("events"),
                        filterLines: dfl,
                        sorter: null,
                        queryMode: QueryCompileMode.Anded
                    );

                string snmpQueryHash = DLibAPI.GetMainDBaseTable("events").AddQuery(current_query, out id, out hash);
                DLibAPI.GetMainDBaseTable("events").RunQuery(snmpQueryHash, true);

                tableFillUp.Rows.Add("SNMP Traps Messages", DLibAPI.GetMainDBaseTable("events").GetResultsCountForQuery(snmpQueryHash));

                //syslog

                query.StringValue = "syslog";

                current_query = new DQuery(
                        dbTable: DLibAPI.GetMainDBaseTable("events"),
                        filterLines: dfl,
                        sorter: null,
                        queryMode: QueryCompileMode.Anded
                    );

                string syslogQueryHash = DLibAPI.GetMainDBaseTable("events").AddQuery(current_query, out id, out hash);
                DLibAPI.GetMainDBaseTable("events").RunQuery(syslogQueryHash, true);

                tableFillUp.Rows.Add("Syslog Messages", DLibAPI.GetMainDBaseTable("events").GetResultsCountForQuery(syslogQueryHash));

                //text

                query.StringValue = "text";

                current_query = new DQuery(
                        dbTable: DLibAPI.GetMainDBaseTable("events"),
                        filterLines: dfl,
                        sorter: null,
                        queryMode: QueryCompileMode.Anded
                    );

                string textQueryHash = DLibAPI.GetMainDBaseTable("events").AddQuery(current_query, out id, out hash);
                DLibAPI.GetMainDBaseTable("events").RunQuery(textQueryHash, true);

                tableFillUp.Rows.Add("Text Logs Events", DLibAPI.GetMainDBaseTable("events").GetResultsCountForQuery(textQueryHash));

                //windows

                query.StringValue = "windows";

                current_query = new DQuery(
                        dbTable: DLibAPI.GetMainDBaseTable("events"),
                        filterLines: dfl,
                        sorter: null,
                        queryMode: QueryCompileMode.Anded
                    );

                string windowsQueryHash = DLibAPI.GetMainDBaseTable("events").AddQuery(current_query, out id, out hash);
                DLibAPI.GetMainDBaseTable("events").RunQuery(windowsQueryHash, true);

                tableFillUp.Rows.Add("Windows Events", DLibAPI.GetMainDBaseTable("events").GetResultsCountForQuery(windowsQueryHash));


                tableFillUp.AcceptChanges();
                // Cleared only when all six queries have succeeded.
                errorsOnLoad = false;
            }
            catch(Exception ex)
            {
                errorsOnLoad = true;
                LANDETROLog.LogWarning("Exception: ", ex.Message);
            }
        }

        /// <summary>
        /// The argument is the delay set by RunWorker. Exceptions not caught inside LoadData, such
        /// as a failed cast of the argument, are logged as errors here.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Int32 sleepMs = (Int32)e.Argument;
                if (sleepMs > 0) Thread.Sleep(sleepMs);

                LoadData();
            }
            catch (System.Exception ex)
            {
                LANDETROLog.LogError("Could not load chart data", ex.Message);
            }
        }

        /// <summary>
        /// Raised back on the thread that started the worker. Without errors, a table with rows
        /// makes the chart visible, and an empty table hides it. Any error also hides it.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!errorsOnLoad)
            {
                if (this.tableFillUp.Rows.Count > 0)
                {
                    this.chart.Visible = true;

                    if (this.chart != null)
                        this.chart.Invoke(this.delegateShowNewData);
                }
                else
                    this.chart.Visible = false;
            }
            else
                this.chart.Visible = false;


            // Runs SetChartData after every load, including failed or empty ones, so the loading
            // label is hidden and the panel shown even while the chart itself stays hidden.
            if (this.chart != null)
                this.chart.Invoke(this.delegateShowNewData);
        }

        private void btnBackupNow_Click(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// SeriesPoint[0] is the point's first value, the totals count. The cast yields null for
        /// draw options that are not bar options, and CorrectDrawOptions handles that case.
        /// </summary>
        private void chart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            BarDrawOptions drawOptions = e.SeriesDrawOptions as BarDrawOptions;
            CorrectDrawOptions(drawOptions, e.SeriesPoint[0]);
          
        }

        /// <summary>
        /// Colours a bar by its value: under 330,000,000 it is green, under 660,000,000 yellow,
        /// otherwise red. For example, 500,000,000 fails the first test and passes the second, so
        /// it is yellow. The returned name is ignored by the caller.
        /// </summary>
        private string CorrectDrawOptions(BarDrawOptions drawOptions, double val)
        {
            
            if (drawOptions == null)
                return "";
                // Gradient mode is set first so the fill options can be read as rectangle gradient
                // options. If they are some other type, the method returns with gradient mode
                // already set.
                drawOptions.FillStyle.FillMode = FillMode.Gradient;
                RectangleGradientFillOptions fillOptions = drawOptions.FillStyle.Options as RectangleGradientFillOptions;
                if (fillOptions == null)
                    return "";
                
                if (val < 330000000)
                {
                    fillOptions.Color2 = Color.FromArgb(154, 196, 84);   
                    drawOptions.Color = Color.FromArgb(81, 137, 3);
                    drawOptions.Border.Color = Color.FromArgb(100, 39, 91, 1);
                    return "Green";
                }
                else
                {
                    if (val < 660000000)
                    {
                        fillOptions.Color2 = Color.FromArgb(254, 233, 124);   
                        drawOptions.Color = Color.FromArgb(249, 170, 15);
                        drawOptions.Border.Color = Color.FromArgb(60, 165, 73, 5);
                        return "Yellow";
                    }
                    else
                    {
                        fillOptions.Color2 = Color.FromArgb(242, 143, 112);
                        drawOptions.Color = Color.FromArgb(199, 57, 12);
                        drawOptions.Border.Color = Color.FromArgb(100, 155, 26, 0);
                        return "Red";
                    }
                }
        }

        #region MonitorPanel Members

        /// <summary>
        /// Both method names are matched case-insensitively. "refreshData" loads after a 500 ms
        /// delay and starts the one-minute timer. "updateUserRights" expects a UserRightsPolicy in
        /// list[0]. Any exception, such as an empty list or a wrong type, is logged, and the method
        /// always returns null.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            try
            {
                if (String.Compare(method, "refreshData", true) == 0)
                {
                    RunWorker(true);
                    timer.Start();
                }
                else if (String.Compare(method, "updateUserRights", true) == 0)
                {
                    userRights = (UserRightsPolicy)list[0];

                    // Tests only the Create bit. For example, a policy of Read plus Create keeps
                    // Create after masking, so writeRight becomes true, while Read alone clears
                    // it.
                    if ((userRights.GetRightPolicy("Options.DatabaseOperations") & AccessLevel.Create) != AccessLevel.Create)
                    {
                        writeRight = false;
                    }
                    else
                    {
                        writeRight = true;
                    }
                }
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Exception: {0}", e.Message);
            }

            return null;
        }

        #endregion

        private void chart_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            // AdditionalObject is not a SeriesPoint when something other than a bar is hovered, so
            // null is passed in that case.
            ShowToolTip("DatabaseFillUp", e.AdditionalObject as SeriesPoint);
        }

        #region Help

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // If loading or launching throws, the exception is swallowed, the click does
                // nothing, and a topic still null is loaded again on the next click.
                if (helpTopicGeneral == null)
                {
                    helpTopicGeneral = LoadHelpTopics("EventsCountByDatabaseFillUpTopicId");
                }
                LaunchHelp((string)helpTopicGeneral);

            }
            catch { }
        }

        #endregion

        private void EventsCountByDatabaseFillUp_Load(object sender, EventArgs e)
        {
            // Replaces the link colour set in the designer with the application's tab strip
            // background colour once the panel loads.
            lnkHelp.BackColor = LandetroAppFramework.UI.ToolStrips.DisplayInformation.ColorTable.TabStripBackground;
        }

   
    }
}
