/*
 * A pop-up form that shows an enlarged monitor chart and keeps reloading its data in the
 * background. The constructor decides how each reload is drawn: the general mode uses the parent
 * MonitorPanel's SetChartData and SetChartAjustments with the view type and log scale picked in
 * the top bar, and the checks mode hands tableZoom to ChartUtils and then sizes the window to fit
 * the labels. Once the form is shown, each timer tick starts the background worker, which calls
 * RefreshChart to replace tableZoom through the parent's LoadData. When the worker completes, the
 * chosen delegate runs through chart.Invoke, unless IsClosed has been set. The fields tableZoom,
 * firstTime, lastItemsNo, manualSelect and IsClosed carry state between these handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using CommonUtils;
using DevExpress.XtraCharts;
using DevExpress.Utils;
using System.Text;
using System.Xml;
using System.Data;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
    public class PopupChartWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Return whether logarithmic scale was selected.
        /// </summary>
        public bool LogarithmicScale
        {
            get { return this.logarithmicScale; }
            set { this.logarithmicScale = value; }
        }

        /// <summary>
        /// Set the query used to load the data in the chart.
        /// </summary>
        public string CommandText
        {
            get { return this.query; }
            set { this.query = value; }
        }

        /// <summary>
        /// Set to the window caption when the form is shown and again on export.
        /// </summary>
        public string Title = "";
        /// <summary>
        /// Source of the data loads, chart binding, chart adjustments and tooltips for this window.
        /// </summary>
        public MonitorPanel monitorPanelParent;

        /// <summary>
        /// Stays at the enum's default value until cbChartViewType_SelectedIndexChanged finds a
        /// matching entry.
        /// </summary>
        DevExpress.XtraCharts.ViewType viewType;
        bool logarithmicScale;
        /// <summary>
        /// Set by SetChartParams so that the combo box change it triggers only records viewType and
        /// does not apply adjustments a second time.
        /// </summary>
        bool manualSelect = false;
        string query = "";
        string timeRange;
        /// <summary>
        /// Replaced on every refresh by RefreshChart. In checks mode it also drives axis label
        /// drawing and window sizing.
        /// </summary>
        DataTable tableZoom = null;
        string seriesDataMember;
        string argumentDataMember;
        string argumentDataValue;
        /// <summary>
        /// Toggled by btnRefresh_Click. When true, the refresh timer is stopped.
        /// </summary>
        bool IsAutoRefreshDisabled;
        Dictionary<string, string> ipInfos;
        /// <summary>
        /// Points to SetChartData by default, and to SetChecksChartData when the checks constructor
        /// is used.
        /// </summary>
        DelegateShowNewData delegateShowNewData;
        ChartUtils chartUtils;
        ToolTipController ttPointValue = new ToolTipController();
        /// <summary>
        /// firstTime and lastItemsNo let SetChecksChartData resize the window on the first draw,
        /// and later only when the number of rows changes.
        /// </summary>
        bool firstTime = true;
        int lastItemsNo = -1;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel;
        private DevExpress.XtraCharts.ChartControl chart;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ComboBox cbChartViewType;
        private System.Windows.Forms.Label lblSelectChartType;
        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.CheckBox ckLogarithmic;
        private System.Windows.Forms.Button btnExportToImage;
        private System.Windows.Forms.Timer timerRefresh;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRefresh;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panelChart;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ToolTip toolTipButton;
                
        /// <summary>
        /// Create the initialization of popup chart window.
        /// </summary>
        /// <param name="monitorPanel">The monitor panel.</param>
        /// <param name="query">The query string.</param>
        public PopupChartWindow(MonitorPanel monitorPanel, string query)
        {
            // The designer controls must exist before the chart is named and its layout file is
            // loaded.
            InitializeComponent();

            this.monitorPanelParent = monitorPanel;
            chart.Name = "Zoomed Chart";

            this.query = query;
            // Loads the shared default chart layout from the data folder. Settings stored in that
            // file take the place of the designer values for the chart.
            chart.LoadFromFile(selmcrmi.Config.DataFolder + "\\toolcfg_chartdefaultlayout.xml");
            delegateShowNewData = new DelegateShowNewData(SetChartData);
        }

        /// <summary>
        /// Create the initialization of popup chart window for checks.
        /// </summary>
        /// <param name="monitorPanel">The monitor panel.</param>
        /// <param name="query">The query string.</param>
        /// <param name="timeRange">The time range before.</param>
        /// <param name="tableChecks">The table with the data.</param>
        public PopupChartWindow(MonitorPanel monitorPanel, string query, string timeRange, DataTable tableChecks, string argument, string value)
            : this(monitorPanel, query)
        {
            // Chaining to the basic constructor means the default layout is already loaded before
            // these checks-mode overrides are applied.
            this.timeRange = timeRange;
            this.argumentDataMember = argument;
            this.argumentDataValue = value;
            tableZoom = tableChecks;
            // In this mode ChartUtils builds the series, so the bound series template is hidden.
            this.chart.SeriesTemplate.Visible = false;
            delegateShowNewData = new DelegateShowNewData(SetChecksChartData);
            chartUtils = new ChartUtils();
            chart.CustomDrawAxisLabel += new CustomDrawAxisLabelEventHandler(chart_CustomDrawAxisLabel);
            // Checks mode does not use the view type and logarithmic controls, so they are hidden.
            cbChartViewType.Visible = false;
            lblSelectChartType.Visible = false;
            ckLogarithmic.Visible = false;
            lbInfo.Visible = false;
        }

        /// <summary>
        /// Label drawing is left to ChartUtils, which needs the current tableZoom. The handler
        /// therefore always sees the latest reloaded table.
        /// </summary>
        void chart_CustomDrawAxisLabel(object sender, CustomDrawAxisLabelEventArgs e)
        {
            chartUtils.CustomDrawAxisLabel(tableZoom, e);
        }

        /// <summary>
        /// Sets checks chart data.
        /// </summary>
        public void SetChecksChartData()
        {
            // The chart data is updated on every call. Only the window sizing below is skipped
            // when the row count has not changed since the last draw.
            this.chartUtils.SetChecksChartData(ref chart, tableZoom, argumentDataMember, argumentDataValue, timeRange);

            if (!firstTime && tableZoom.Rows.Count == this.lastItemsNo)
            {
                return;
            }

            int argMaxWidth = 0;
            int valueMaxWidth = 0;
            // The axis title fonts are used to measure label text, which gives the extra room
            // needed beside the plot.
            Font fontArgument = ((XYDiagram)this.chart.Diagram).AxisX.Title.Font;

            for (int i = 0; i < tableZoom.Rows.Count; i++)
            {
                // Finds the pixel width of the widest argument label. This width is added to the
                // chart width further down.
                Size argumentSize = TextRenderer.MeasureText(tableZoom.Rows[i][argumentDataMember].ToString(), fontArgument);
                if (argumentSize.Width > argMaxWidth)
                {
                    argMaxWidth = argumentSize.Width;
                }
            }

            Font fontValue = ((XYDiagram)this.chart.Diagram).AxisY.Title.Font;

            // Reads the first series, which ChartUtils creates. When its values are dates, a fixed
            // width of 50 px is used in place of measuring the raw cell text.
            Series s = chart.Series[0];
            if (s.ValueScaleType != ScaleType.DateTime)
            {
                for (int i = 0; i < tableZoom.Rows.Count; i++)
                {
                    Size valueSize = TextRenderer.MeasureText(tableZoom.Rows[i][this.argumentDataValue].ToString(), fontValue);
                    if (valueSize.Width > valueMaxWidth)
                    {
                        valueMaxWidth = valueSize.Width;
                    }
                }
            }
            else
            {
                valueMaxWidth = 50;
            }

            if (((XYDiagram)this.chart.Diagram).AxisY.Label.Angle != 0)
            {
                // A rotated value label takes less room, so the measured width is divided by the
                // square root of 2. For example, 100 px becomes 70 px.
                valueMaxWidth = (int)(valueMaxWidth / Math.Sqrt(2));
            }

            lastItemsNo = tableZoom.Rows.Count;

            // The height grows by 17 px per unit of X-axis span, and the width by 25 px per unit
            // of Y-axis span, plus the label sizes and 50 px of margin. For example, an X span of
            // 10 with 40 px value labels gives 10*17+40+50 = 260. A Y span of 20 with 120 px
            // arguments gives 20*25+120+50 = 670, which is then raised to 800.
            int chartHeight = (int)(((XYDiagram)this.chart.Diagram).AxisX.Range.MaxValueInternal - ((XYDiagram)this.chart.Diagram).AxisX.Range.MinValueInternal)
                * 17 + valueMaxWidth + 50;
            int chartWidth = (int)(((XYDiagram)this.chart.Diagram).AxisY.Range.MaxValueInternal - ((XYDiagram)this.chart.Diagram).AxisY.Range.MinValueInternal)
                * 25 + argMaxWidth + 50;

            if (chartWidth < 800)
                chartWidth = 800;

            // If the chart fits inside the screen's working area below the top panel, it is simply
            // docked to fill. The form is sized only on the first draw, with a width of at least
            // 1000.
            if (chartHeight < Screen.PrimaryScreen.WorkingArea.Height - panelTop.Height)
            {
                if (chartWidth < Screen.PrimaryScreen.WorkingArea.Width)
                {
                    if (firstTime)
                    {
                        this.Height = panelTop.Height + chartHeight;
                        if (chartWidth < 1000)

                            this.Width = 1000;

                        else
                            this.Width = chartWidth;
                        chart.Dock = DockStyle.Fill;
                    }
                    // On later calls that reach this point the form keeps whatever size the user
                    // gave it.
                    firstTime = false;
                    return;
                }
            }

            // The chart is too large for the screen in at least one direction, so it is undocked
            // and given explicit pixel sizes.
            this.chart.Dock = DockStyle.None;
            if (chartHeight < Screen.PrimaryScreen.WorkingArea.Height - panelTop.Height - 100)
            {
                // A chart that fits vertically is anchored to the bottom and the form is grown to
                // hold it. Otherwise the form is capped at 600 px high while the chart keeps its
                // full height.
                this.chart.Anchor = this.chart.Anchor | AnchorStyles.Bottom;
                this.Height = chartHeight + panelTop.Height + 50;
            }
            else
            {
                this.chart.Height = chartHeight;
                this.Height = 600;
            }

            if (chartWidth < Screen.PrimaryScreen.WorkingArea.Width)
            {
                // The same rule applies across: a chart that fits is stretched with a right
                // anchor, and a chart that is too wide keeps its width inside a form 800 px wide.
                this.chart.Anchor = this.chart.Anchor | AnchorStyles.Right;
                this.Width = chartWidth + 10;
            }
            else
            {
                this.chart.Width = chartWidth;
                this.Width = 800;
            }

            // Sets the final chart size. If the panel turned out larger than the chart, the form
            // is shrunk so no empty area is left below or to the right.
            this.chart.Height = chartHeight;
            if (panelChart.Height > chartHeight)
            {
                this.Height = chart.Height + panelTop.Height + 70;
            }
            this.chart.Width = chartWidth;
            if (panelChart.Width > chartWidth)
            {
                this.Width = chart.Width + 1;
            }
            // Cleared only after sizing, so a failure before this point leaves the next call still
            // treated as the first.
            firstTime = false;
        }

        /// <summary>
        /// Refresh the stored data.
        /// </summary>
        public void RefreshChart()
        {
            // Runs on the background worker's thread and only swaps the table. Drawing happens
            // afterwards through the delegate, once the worker has completed.
            this.tableZoom = this.monitorPanelParent.LoadData(query);
        }

        /// <summary>
        /// Set the chart data.
        /// </summary>
        protected void SetChartData()
        {
            // 3D diagrams have no XY axes. Only 2D diagrams get the zero level forced on the value
            // axis.
            Diagram3D diagram = this.chart.Diagram as Diagram3D;
            if (diagram == null)
            {
                AxisBase axisY = ((XYDiagram)this.chart.Diagram).AxisY;
                AxisBase axisX = ((XYDiagram)this.chart.Diagram).AxisX;
                double minValueX = axisX.Range.MinValueInternal;
                double minValueY = axisY.Range.MinValueInternal;
                double maxValueX = axisX.Range.MaxValueInternal;
                double maxValueY = axisY.Range.MaxValueInternal;

                double minX = axisX.Range.ScrollingRange.MinValueInternal;
                double minY = axisY.Range.ScrollingRange.MinValueInternal;
                double maxX = axisX.Range.ScrollingRange.MaxValueInternal;
                double maxY = axisY.Range.ScrollingRange.MaxValueInternal;
                axisY.Range.AlwaysShowZeroLevel = true;
            }
            // Binds the freshly loaded tableZoom, using the series and argument columns stored by
            // SetChartParams, and then reapplies the time range, view type and log scale.
            this.monitorPanelParent.SetChartData(ref this.chart, tableZoom, seriesDataMember, argumentDataMember);
            this.monitorPanelParent.SetChartAjustments
                (ref this.chart, timeRange, viewType, logarithmicScale);
        }

        /// <summary>
        /// Set characteristics for the chart.
        /// </summary>
        /// <param name="timeRange">The selected time range.</param>
        /// <param name="tableSource">The table source.</param>
        /// <param name="seriesDataMember">The series data member.</param>
        /// <param name="argumentDataMember">The arguments data member.</param>
        /// <param name="selectedViewTypeIndex">The selected view type.</param>
        /// <param name="logarithmicScale">The logarithmic scale.</param>
        public void SetChartParams
            (string timeRange,
            DataTable tableSource, string seriesDataMember, string argumentDataMember,
            int selectedViewTypeIndex, bool logarithmicScale)
        {
            // Setting SelectedIndex raises SelectedIndexChanged, which sets viewType. manualSelect
            // stops that handler from applying adjustments, because this method applies them
            // itself below.
            manualSelect = true;
            cbChartViewType.SelectedIndex = selectedViewTypeIndex;
            // Changing the check box can raise ckLogarithmic_CheckStateChanged, which applies the
            // log scale at once. The field is set explicitly as well, in case the state did not
            // change.
            ckLogarithmic.Checked = logarithmicScale;
            this.logarithmicScale = logarithmicScale;

            this.timeRange = timeRange;
            this.seriesDataMember = seriesDataMember;
            this.argumentDataMember = argumentDataMember;

            // The initial table is bound directly and is not stored. Later refreshes bind the
            // tableZoom that RefreshChart loads.
            this.monitorPanelParent.SetChartData(ref this.chart, tableSource, seriesDataMember, argumentDataMember);
            this.monitorPanelParent.SetChartAjustments
                (ref this.chart, timeRange, viewType, logarithmicScale);
        }

        private void cbChartViewType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Compares the selected text against the localized view names. A text that matches no
            // entry leaves viewType as it was.
            string selected = (string)cbChartViewType.SelectedItem;
            if (selected.Equals(EventsManagerStatus.Properties.Resources.viewTypeLines))
            {
                viewType = DevExpress.XtraCharts.ViewType.Line;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStepLines))
            {
                viewType = DevExpress.XtraCharts.ViewType.StepLine;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewBars))
            {
                viewType = DevExpress.XtraCharts.ViewType.Bar;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStackedBars))
            {
                viewType = DevExpress.XtraCharts.ViewType.StackedBar;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStackedBars3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.StackedBar3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewAreas))
            {
                viewType = DevExpress.XtraCharts.ViewType.Area;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStackedAreas))
            {
                viewType = DevExpress.XtraCharts.ViewType.StackedArea;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewFullStackedAreas))
            {
                viewType = DevExpress.XtraCharts.ViewType.FullStackedArea;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewLines3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.Line3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStepLines3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.StepLine3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewAreas3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.Area3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStackedAreas3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.StackedArea3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewFullStackedAreas3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.FullStackedArea3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewBars3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.Bar3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewManhattanBars3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.ManhattanBar;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewSpline))
            {
                viewType = DevExpress.XtraCharts.ViewType.Spline;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewSplineArea))
            {
                viewType = DevExpress.XtraCharts.ViewType.SplineArea;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStackedSpline))
            {
                viewType = DevExpress.XtraCharts.ViewType.StackedSplineArea;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewFullStackedSpline))
            {
                viewType = DevExpress.XtraCharts.ViewType.FullStackedSplineArea;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewSpline3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.Spline3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewSplineArea3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.SplineArea3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewStackedSpline3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.StackedSplineArea3D;
            }
            else if (selected.Equals(EventsManagerStatus.Properties.Resources.viewFullStackedSpline3D))
            {
                viewType = DevExpress.XtraCharts.ViewType.FullStackedSplineArea3D;
            }

            // A user selection applies the new view at once and returns focus to the chart. A
            // selection made by SetChartParams only clears the flag.
            if (!manualSelect)
            {
                monitorPanelParent.SetChartAjustments
                    (ref this.chart, timeRange, viewType, logarithmicScale);
                chart.Focus();
            }
            else
            {
                this.manualSelect = false;
            }
        }

        /// <summary>
        /// The tooltip for each point which is selected.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event.</param>
        private void chart_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            SeriesPoint point = e.AdditionalObject as SeriesPoint;
            string ipInfo = "";
            if (point != null)
            {
                // Each point's Tag holds its source row. The first column is used as the key for
                // the parent's GetIpInfo lookup.
                DataRowView data = (DataRowView)point.Tag;
                string nameData = data[0].ToString();
                ipInfo = this.monitorPanelParent.GetIpInfo(nameData);
            }
            // A null or empty lookup becomes "". When the pointer is not over a point, ShowToolTip
            // receives a null point.
            if (string.IsNullOrEmpty(ipInfo))
            {
                ipInfo = "";
            }

            //default value for set tooltip details is "".
            string ipInformation = "";
            monitorPanelParent.ShowToolTip(ipInformation, e.AdditionalObject as SeriesPoint, ipInfo);
        }

        /// <summary>
        /// Set the value for logarithmic scale.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event.</param>
        private void ckLogarithmic_CheckStateChanged(object sender, EventArgs e)
        {
            this.logarithmicScale = this.ckLogarithmic.Checked;

            // Uses the overload that takes only the log flag, so the view type and time range are
            // left alone.
            this.monitorPanelParent.SetChartAjustments
                (ref this.chart, this.logarithmicScale);
            this.chart.Focus();
        }

        private void btnExportToImage_Click(object sender, System.EventArgs e)
        {
            //export dialog;
            SaveFileDialog export = new SaveFileDialog();
            export.DefaultExt = "jpg";
            export.FileName = EventsManagerStatus.Properties.Resources.fileNameUntitled;
            export.Filter = "JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|All files (*.*)|*.*";
            export.AddExtension = true;
            export.RestoreDirectory = true;
            export.Title = EventsManagerStatus.Properties.Resources.exportToImage;
            // A file name containing ".gif" after its first character is written as GIF. Any other
            // name, such as chart.png, is written as JPEG.
            export.InitialDirectory = @"C:/";

            if (export.ShowDialog() == DialogResult.OK)
            {
                /* Title */
                ChartTitle chartTitle1 = new ChartTitle();
                chartTitle1.WordWrap = true;
                chartTitle1.MaximumLinesCount = 2;
                chartTitle1.Indent = 10;
                this.Title = this.Text;
                chartTitle1.Text = this.lblTitle.Text;
                chartTitle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
                chart.Titles.Add(chartTitle1);
                this.Height += lblTitle.Height;
                
                try
                {
                    if(export.FileName.IndexOf(".gif")>0)
                        chart.ExportToImage(export.FileName,System.Drawing.Imaging.ImageFormat.Gif);
                    else
                        chart.ExportToImage(export.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                catch (Exception ex)
                {
                    // An export failure is only logged. The title and height are still restored
                    // below, because those steps come after the catch.
                    LANDETROLog.LogException(ex);
                }
                this.Height -= lblTitle.Height;
                chart.Titles.Remove(chartTitle1);
            }
            export.Dispose();
            export = null;
        }

        private void PopupChartWindow_Shown(object sender, EventArgs e)
        {

            // The caller's full caption moves into lblTitle. The window caption keeps only the
            // text up to and including the word "events", so "X events for last hour" becomes "X
            // events".
            ChartTitle chartTitle1 = new ChartTitle();
            this.Title = this.Text;
            
            chartTitle1.Text = this.Text;
            chartTitle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            lblTitle.Text = this.Text;
            this.Text = chartTitle1.Text.Substring(0, chartTitle1.Text.IndexOf("events") + 6);
            chart.Visible = true;
            // The chart becomes visible and the loading label is hidden only once the form is on
            // screen.
            this.lblLoading.Hide();
            if (chart != null)
                chart.Focus();
            //start the timer refresh time
            this.timerRefresh.Start();
        }

        private void backgroundWorkerRefresh_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread and must not touch controls. Any exception here reaches
            // RunWorkerCompleted through e.Error.
            RefreshChart();
        }

        private void backgroundWorkerRefresh_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This hands the new table to the refresh routine chosen by the constructor:
            // SetChartData, or SetChecksChartData for checks. A failed load is logged and leaves
            // the chart as it is, and nothing is drawn once the window has closed during the load.
            if (e.Error != null)
            {
                LANDETROLog.LogError("Exception: {0}", e.Error.Message);
            }
            else if (chart != null && !IsClosed)
                chart.Invoke(delegateShowNewData);
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // A tick that arrives while a load is still running is dropped, so loads never
            // overlap.
            if (!backgroundWorkerRefresh.IsBusy)
            {
                backgroundWorkerRefresh.RunWorkerAsync();
            }

        }

        private void PopupChartWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Read by backgroundWorkerRefresh_RunWorkerCompleted, so a load that finishes after
            // closing does not draw on the closed form.
            IsClosed = true;
        }

        private void chart_Zoom(object sender, ChartZoomEventArgs e)
        {
            // Limits zooming in to three times, checked separately on each axis. For example, with
            // a scrolling range of 0–90, a new Y range of 0–20 gives 90 > 3*20, so the axis goes
            // back to its old range.
            if (e.Type == ChartZoomEventType.ZoomIn)
            {
                double currentNewZoom = e.NewAxisYRange.MaxValueInternal - e.NewAxisYRange.MinValueInternal;
                double scrollingZoom = e.NewAxisYRange.ScrollingRange.MaxValueInternal - e.NewAxisYRange.ScrollingRange.MinValueInternal;
                if (scrollingZoom > 3 * currentNewZoom)
                {
                    ((XYDiagram)this.chart.Diagram).AxisY.Range.MinValueInternal = e.OldAxisYRange.MinValueInternal;
                    ((XYDiagram)this.chart.Diagram).AxisY.Range.MaxValueInternal = e.OldAxisYRange.MaxValueInternal;
                }
                currentNewZoom = e.NewAxisXRange.MaxValueInternal - e.NewAxisXRange.MinValueInternal;
                scrollingZoom = e.NewAxisXRange.ScrollingRange.MaxValueInternal - e.NewAxisXRange.ScrollingRange.MinValueInternal;
                if (scrollingZoom > 3 * currentNewZoom)
                {
                    ((XYDiagram)this.chart.Diagram).AxisX.Range.MinValueInternal = e.OldAxisXRange.MinValueInternal;
                    ((XYDiagram)this.chart.Diagram).AxisX.Range.MaxValueInternal = e.OldAxisXRange.MaxValueInternal;
                }
            }
        }

        private void PopupChartWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only asks the worker to stop. Whether drawing is skipped afterwards depends on
            // IsClosed.
            if (backgroundWorkerRefresh.IsBusy)
                backgroundWorkerRefresh.CancelAsync();
        }

        private void chart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
        {
            // Caps the 3D zoom at 200 percent every time a series is drawn.
            XYDiagram3D diagram = this.chart.Diagram as XYDiagram3D;
            if (diagram != null && diagram.ZoomPercent > 200)
            {
                diagram.ZoomPercent = 200;
            }

            // Legend entries made of backslash-separated paths keep only the last segment, so
            // "A\B\C" becomes "C".
            if (e.LegendText.IndexOf('\\') > -1)
            {
                string[] finalVal = e.LegendText.Split('\\');
                e.LegendText = finalVal[finalVal.Length - 1];
            }
        }

        private void PopupChartWindow_Load(object sender, EventArgs e)
        {
            // The resource text stores line breaks as the two characters backslash and n. They are
            // turned into real newlines for the info tooltip.
            ttPointValue.SetToolTip(this.lbInfo, EventsManagerStatus.Properties.Resources.zoomChartInfo.Replace("\\n", "\n"));

            //Setting refresh timer interval from toolcfg_cachingoptions.xml
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(selmcrmi.Config.DataFolder + "\\toolcfg_cachingoptions.xml");
            // The setting is in seconds and is turned into milliseconds, so 30 becomes 30000. This
            // replaces the designer's 10000. A missing node or a value that is not an integer
            // throws during Load.
            timerRefresh.Interval = int.Parse(xmlDoc.SelectSingleNode("/Cache/ChartRefreshInterval").InnerText) * 1000;

            //Setting tooltip for btnRefresh.
            this.toolTipButton.SetToolTip(this.btnRefresh, EventsManagerStatus.Properties.Resources.disableAutorefresh);
        }

        private void PopupChartWindow_SizeChanged(object sender, EventArgs e)
        {
            // Applies only when maximized. A chart smaller than the panel in both directions is
            // docked to fill it.
            if (this.WindowState == FormWindowState.Maximized)
            {
                if (chart.Height < panelChart.Height && chart.Width < panelChart.Width)
                {
                    chart.Dock = DockStyle.Fill;
                    return;
                }
                // A chart smaller in only one direction is anchored so it stretches in that
                // direction and keeps its size in the other.
                if (chart.Height < panelChart.Height)
                {
                    chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                }
                if (chart.Width < panelChart.Width)
                {
                    chart.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                }
            }    
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Toggles auto-refresh. The button image and tooltip change to show the action the
            // next click will perform.
            if (IsAutoRefreshDisabled == false)
            {
                this.timerRefresh.Stop();
                this.btnRefresh.Image = EventsManagerStatus.Properties.Resources.refresh_cache;
                this.toolTipButton.SetToolTip(this.btnRefresh, EventsManagerStatus.Properties.Resources.enableAutorefresh);
                IsAutoRefreshDisabled = true;
            }
            else
            {
                this.timerRefresh.Start();
                this.btnRefresh.Image = EventsManagerStatus.Properties.Resources.stop_cache;
                this.toolTipButton.SetToolTip(this.btnRefresh, EventsManagerStatus.Properties.Resources.disableAutorefresh);
                IsAutoRefreshDisabled = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Also releases the timer and the button tooltip, which were added to components by
            // InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. It binds the series template to the RULE_NAME, event_date and RULES#
        /// columns with a stacked bar view and sets a 10 second timer, and the layout file and Load
        /// can change these values later.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupChartWindow));
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.StackedBarSeriesLabel stackedBarSeriesLabel3 = new DevExpress.XtraCharts.StackedBarSeriesLabel();
            DevExpress.XtraCharts.StackedBarSeriesView stackedBarSeriesView1 = new DevExpress.XtraCharts.StackedBarSeriesView();
            this.panel = new System.Windows.Forms.Panel();
            this.lbInfo = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnExportToImage = new System.Windows.Forms.Button();
            this.ckLogarithmic = new System.Windows.Forms.CheckBox();
            this.cbChartViewType = new System.Windows.Forms.ComboBox();
            this.lblSelectChartType = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panelChart = new System.Windows.Forms.Panel();
            this.lblLoading = new System.Windows.Forms.Label();
            this.chart = new DevExpress.XtraCharts.ChartControl();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerRefresh = new System.ComponentModel.BackgroundWorker();
            this.toolTipButton = new System.Windows.Forms.ToolTip(this.components);
            this.panel.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.White;
            this.panel.Controls.Add(this.panelTop);
            this.panel.Controls.Add(this.panelChart);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // lbInfo
            // 
            resources.ApplyResources(this.lbInfo, "lbInfo");
            this.lbInfo.BackColor = System.Drawing.Color.White;
            this.lbInfo.Image = EventsManagerStatus.Properties.Resources.info;
            this.lbInfo.Name = "lbInfo";
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.White;
            this.panelTop.Controls.Add(this.btnRefresh);
            this.panelTop.Controls.Add(this.btnExportToImage);
            this.panelTop.Controls.Add(this.ckLogarithmic);
            this.panelTop.Controls.Add(this.cbChartViewType);
            this.panelTop.Controls.Add(this.lblSelectChartType);
            this.panelTop.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnRefresh.Image = EventsManagerStatus.Properties.Resources.stop_cache;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Tag = "refresh";
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnExportToImage
            // 
            resources.ApplyResources(this.btnExportToImage, "btnExportToImage");
            this.btnExportToImage.Name = "btnExportToImage";
            this.btnExportToImage.UseVisualStyleBackColor = true;
            this.btnExportToImage.Click += new System.EventHandler(this.btnExportToImage_Click);
            // 
            // ckLogarithmic
            // 
            resources.ApplyResources(this.ckLogarithmic, "ckLogarithmic");
            this.ckLogarithmic.Name = "ckLogarithmic";
            this.ckLogarithmic.UseVisualStyleBackColor = true;
            this.ckLogarithmic.CheckStateChanged += new System.EventHandler(this.ckLogarithmic_CheckStateChanged);
            // 
            // cbChartViewType
            // 
            this.cbChartViewType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbChartViewType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChartViewType.FormattingEnabled = true;
            this.cbChartViewType.Items.AddRange(new object[] {
            resources.GetString("cbChartViewType.Items"),
            resources.GetString("cbChartViewType.Items1"),
            resources.GetString("cbChartViewType.Items2"),
            resources.GetString("cbChartViewType.Items3"),
            resources.GetString("cbChartViewType.Items4"),
            resources.GetString("cbChartViewType.Items5"),
            resources.GetString("cbChartViewType.Items6"),
            resources.GetString("cbChartViewType.Items7"),
            resources.GetString("cbChartViewType.Items8"),
            resources.GetString("cbChartViewType.Items9"),
            resources.GetString("cbChartViewType.Items10"),
            resources.GetString("cbChartViewType.Items11"),
            resources.GetString("cbChartViewType.Items12"),
            resources.GetString("cbChartViewType.Items13"),
            resources.GetString("cbChartViewType.Items14"),
            resources.GetString("cbChartViewType.Items15"),
            resources.GetString("cbChartViewType.Items16")});
            resources.ApplyResources(this.cbChartViewType, "cbChartViewType");
            this.cbChartViewType.Name = "cbChartViewType";
            this.cbChartViewType.SelectedIndexChanged += new System.EventHandler(this.cbChartViewType_SelectedIndexChanged);
            // 
            // lblSelectChartType
            // 
            resources.ApplyResources(this.lblSelectChartType, "lblSelectChartType");
            this.lblSelectChartType.Name = "lblSelectChartType";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.BackColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            // 
            // panelChart
            // 
            resources.ApplyResources(this.panelChart, "panelChart");
            this.panelChart.Controls.Add(this.lbInfo);
            this.panelChart.Controls.Add(this.lblLoading);
            this.panelChart.Controls.Add(this.chart);
            this.panelChart.Name = "panelChart";
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // chart
            // 
            this.chart.BorderOptions.Color = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(210)))), ((int)(((byte)(234)))));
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
            xyDiagram1.AxisY.InterlacedColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            xyDiagram1.AxisY.InterlacedFillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
            xyDiagram1.AxisY.Label.Antialiasing = true;
            xyDiagram1.AxisY.Label.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font1")));
            xyDiagram1.AxisY.NumericOptions.Format = DevExpress.XtraCharts.NumericFormat.Number;
            xyDiagram1.AxisY.NumericOptions.Precision = 0;
            xyDiagram1.AxisY.Range.ScrollingRange.SideMarginsEnabled = true;
            xyDiagram1.AxisY.Range.SideMarginsEnabled = true;
            xyDiagram1.AxisY.Tickmarks.MinorVisible = false;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.DefaultPane.BackColor = System.Drawing.Color.White;
            xyDiagram1.DefaultPane.BorderColor = System.Drawing.Color.Black;
            xyDiagram1.DefaultPane.Shadow.Visible = true;
            this.chart.Diagram = xyDiagram1;
            resources.ApplyResources(this.chart, "chart");
            this.chart.Legend.Antialiasing = true;
            this.chart.Legend.BackColor = System.Drawing.Color.White;
            this.chart.Legend.Border.Color = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(210)))), ((int)(((byte)(234)))));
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
            resources.ApplyResources(stackedBarSeriesLabel3, "stackedBarSeriesLabel3");
            stackedBarSeriesLabel3.Visible = false;
            this.chart.SeriesTemplate.Label = stackedBarSeriesLabel3;
            this.chart.SeriesTemplate.ValueDataMembersSerializable = "RULES#";
            stackedBarSeriesView1.Shadow.Visible = true;
            this.chart.SeriesTemplate.View = stackedBarSeriesView1;
            this.chart.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.chart_ObjectHotTracked);
            this.chart.CustomDrawSeries += new DevExpress.XtraCharts.CustomDrawSeriesEventHandler(this.chart_CustomDrawSeries);
            this.chart.Zoom += new DevExpress.XtraCharts.ChartZoomEventHandler(this.chart_Zoom);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 10000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // backgroundWorkerRefresh
            // 
            this.backgroundWorkerRefresh.WorkerSupportsCancellation = true;
            this.backgroundWorkerRefresh.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefresh_DoWork);
            this.backgroundWorkerRefresh.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefresh_RunWorkerCompleted);
            // 
            // toolTipButton
            // 
            this.toolTipButton.AutoPopDelay = 5000;
            this.toolTipButton.InitialDelay = 500;
            this.toolTipButton.ReshowDelay = 100;
            // 
            // PopupChartWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Name = "PopupChartWindow";
            this.Load += new System.EventHandler(this.PopupChartWindow_Load);
            this.SizeChanged += new System.EventHandler(this.PopupChartWindow_SizeChanged);
            this.Shown += new System.EventHandler(this.PopupChartWindow_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PopupChartWindow_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PopupChartWindow_FormClosing);
            this.panel.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Has no parameters and returns nothing. It is called through chart.Invoke, so the chosen
        /// drawing method runs on the chart's thread.
        /// </summary>
        private delegate void DelegateShowNewData();
        /// <summary>
        /// Public flag, set only when the form has closed.
        /// </summary>
        public bool IsClosed = false;
    }
}
