/*
 * Adds a strip above the General view's panels holding the chart type list, the logarithmic scale
 * box and the arrange link, and turns each user action into one of three events for the charts to
 * follow. The chart type list and viewTypes are parallel arrays, so the list's index both names a
 * chart type and is passed on with it. On load, the starting type and scale are read from
 * toolcfg_generalstatus.xml in the data folder, falling back to bars and a linear scale. Setting
 * them can raise the same events a user choice would.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraCharts;
using EventsManagerStatus.Properties;
using selmcrmi;
using LANDETROLog = LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.Views
{
    /// <summary>
    /// The General view: the backend, cache chart and event count panels, with the chart type,
    /// logarithmic scale and zoom window arrangement that apply to all of its charts.
    /// </summary>
    public class GeneralStatusView : StatusView
    {
        /// <summary>
        /// The handler receives both the chart type and the list index it was chosen at, so it can
        /// keep either one.
        /// </summary>
        public delegate void ViewTypeChangedHandler(ViewType viewType, int selectedViewTypeIndex);
        public delegate void LogarithmicScaleChangedHandler(bool check);
        public delegate void ArrangeZoomFormsHandler();

        public event ViewTypeChangedHandler OnViewTypeChanged;
        public event LogarithmicScaleChangedHandler OnLogarithmicScaleChanged;
        public event ArrangeZoomFormsHandler OnArrangeZoomForms;

        // The chart types in the order of the zoom window's list, whose index the panels share.
        private static readonly ViewType[] viewTypes = new ViewType[] {
            ViewType.Line, ViewType.StepLine, ViewType.Bar, ViewType.StackedBar, ViewType.StackedBar3D,
            ViewType.Area, ViewType.StackedArea, ViewType.FullStackedArea, ViewType.Line3D, ViewType.StepLine3D,
            ViewType.Area3D, ViewType.StackedArea3D, ViewType.FullStackedArea3D, ViewType.Bar3D,
            ViewType.ManhattanBar, ViewType.Spline, ViewType.SplineArea };

        private readonly ComboBox cbChartViewType = new ComboBox();
        private readonly CheckBox ckLogarithmic = new CheckBox();
        private readonly LinkLabel lnkArrange = new LinkLabel();

        public GeneralStatusView(IMonitorPanelsCreator panelsCreator)
        {
            this.panelsCreator = panelsCreator;
            Title = Resources.general;
            TitleDescription = Resources.generalDescription;

            Panel panelChartOptions = new Panel();
            panelChartOptions.Dock = DockStyle.Top;
            panelChartOptions.Height = 30;
            Label lblChartType = new Label();
            lblChartType.Text = Resources.chartType;
            lblChartType.AutoSize = true;
            lblChartType.Location = new Point(8, 8);
            cbChartViewType.Name = "cbChartViewType";
            cbChartViewType.DropDownStyle = ComboBoxStyle.DropDownList;
            // These 17 items are in the same order as viewTypes. Adding, removing or moving an
            // item here must be matched there, or ChartViewType returns the wrong type.
            cbChartViewType.Items.AddRange(new object[] {
                Resources.viewTypeLines, Resources.viewStepLines, Resources.viewBars, Resources.viewStackedBars,
                Resources.viewStackedBars3D, Resources.viewAreas, Resources.viewStackedAreas,
                Resources.viewFullStackedAreas, Resources.viewLines3D, Resources.viewStepLines3D,
                Resources.viewAreas3D, Resources.viewStackedAreas3D, Resources.viewFullStackedAreas3D,
                Resources.viewBars3D, Resources.viewManhattanBars3D, Resources.viewSpline, Resources.viewSplineArea });
            cbChartViewType.SetBounds(90, 4, 160, 21);
            cbChartViewType.SelectedIndexChanged += new EventHandler(cbChartViewType_SelectedIndexChanged);
            ckLogarithmic.Name = "ckLogarithmic";
            ckLogarithmic.Text = Resources.logarithmicScale;
            ckLogarithmic.AutoSize = true;
            ckLogarithmic.Location = new Point(270, 6);
            ckLogarithmic.CheckedChanged += new EventHandler(ckLogarithmic_CheckedChanged);
            lnkArrange.Name = "lnkArrange";
            lnkArrange.Text = Resources.arrangeZoomWindows;
            lnkArrange.AutoSize = true;
            lnkArrange.Location = new Point(420, 8);
            lnkArrange.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkArrange_LinkClicked);
            panelChartOptions.Controls.AddRange(new Control[] { lblChartType, cbChartViewType, ckLogarithmic, lnkArrange });
            panelMain.Controls.Add(panelChartOptions);

            ViewInfoId = "General";
        }

        public ViewType ChartViewType
        {
            // With no item chosen, SelectedIndex is -1, which Math.Max turns into 0, so Line is
            // returned.
            get { return viewTypes[Math.Max(0, cbChartViewType.SelectedIndex)]; }
        }

        /// <summary>Starts from the chart type and scale that toolcfg_generalstatus.xml holds.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Index 2 is Bar, the type used when the file gives none.
            int viewTypeIndex = 2;
            bool logarithmic = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Config.DataFolder + "\\toolcfg_generalstatus.xml");
                // A missing file or node, or a value that is not a number, throws and is logged.
                // Values already read are kept, so a valid view type still applies even if the
                // scale node is missing.
                viewTypeIndex = int.Parse(doc.SelectSingleNode("/generalstatus/viewtype").InnerText);
                // Only the exact text true turns the scale on; True or 1 leave it off.
                logarithmic = doc.SelectSingleNode("/generalstatus/logarithmicscale").InnerText == "true";
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
            // An index outside the list falls back to Bar. The list starts with nothing selected,
            // so on first load this raises SelectedIndexChanged, and with it OnViewTypeChanged if
            // it has a subscriber.
            cbChartViewType.SelectedIndex = viewTypeIndex >= 0 && viewTypeIndex < viewTypes.Length ? viewTypeIndex : 2;
            // CheckedChanged fires only when the value changes, so a stored false raises no
            // OnLogarithmicScaleChanged.
            ckLogarithmic.Checked = logarithmic;
        }

        private void cbChartViewType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (OnViewTypeChanged != null)
            {
                OnViewTypeChanged(ChartViewType, cbChartViewType.SelectedIndex);
            }
        }

        private void ckLogarithmic_CheckedChanged(object sender, EventArgs e)
        {
            if (OnLogarithmicScaleChanged != null)
            {
                OnLogarithmicScaleChanged(ckLogarithmic.Checked);
            }
        }

        private void lnkArrange_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Like the other two events, this one is raised only when it has a subscriber; with
            // none, the click does nothing.
            if (OnArrangeZoomForms != null)
            {
                OnArrangeZoomForms();
            }
        }
    }
}
