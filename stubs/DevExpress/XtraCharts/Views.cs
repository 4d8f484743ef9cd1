// Stand-in for DevExpress XtraCharts (DevExpress.XtraCharts), a plain renderer: view types, series
// views, series labels and draw options. A view only says how its series is drawn (bars, lines,
// areas or points, stacked or not); 3D views are drawn as their 2D counterparts on a 3D diagram.
using System;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraCharts.Native
{
    public interface ITransparableView
    {
        byte Transparency { get; set; }
    }
}

namespace DevExpress.XtraCharts
{
    public enum ViewType
    {
        Bar,
        StackedBar,
        Point,
        Line,
        StepLine,
        Spline,
        Area,
        StackedArea,
        FullStackedArea,
        SplineArea,
        StackedSplineArea,
        FullStackedSplineArea,
        Bar3D,
        StackedBar3D,
        ManhattanBar,
        Line3D,
        StepLine3D,
        Spline3D,
        Area3D,
        StackedArea3D,
        FullStackedArea3D,
        SplineArea3D,
        StackedSplineArea3D,
        FullStackedSplineArea3D
    }

    /// <summary>
    /// How the renderer draws a view.
    /// </summary>
    internal enum ViewKind
    {
        SideBySideBar,
        StackedBar,
        Line,
        StepLine,
        Spline,
        Area,
        StackedArea,
        FullStackedArea,
        Point
    }

    public abstract class SeriesViewBase : ISupportInitialize
    {
        /// <summary>
        /// Empty means the palette colour of the series.
        /// </summary>
        public Color Color { get; set; } = Color.Empty;

        internal abstract ViewKind Kind { get; }

        internal virtual bool Is3D
        {
            get { return false; }
        }

        internal virtual SeriesViewBase Clone()
        {
            return (SeriesViewBase)MemberwiseClone();
        }

        /// <summary>
        /// Empty in this stub, as is the label's pair: a view set up between these calls behaves
        /// the same as one changed at any other time.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal static SeriesViewBase Create(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.Bar: return new SideBySideBarSeriesView();
                case ViewType.StackedBar: return new StackedBarSeriesView();
                case ViewType.Point: return new PointSeriesView();
                case ViewType.Line: return new LineSeriesView();
                case ViewType.StepLine: return new StepLineSeriesView();
                case ViewType.Spline: return new SplineSeriesView();
                case ViewType.Area: return new AreaSeriesView();
                case ViewType.StackedArea: return new StackedAreaSeriesView();
                case ViewType.FullStackedArea: return new FullStackedAreaSeriesView();
                case ViewType.SplineArea: return new SplineAreaSeriesView();
                case ViewType.StackedSplineArea: return new StackedSplineAreaSeriesView();
                case ViewType.FullStackedSplineArea: return new FullStackedSplineAreaSeriesView();
                case ViewType.Bar3D: return new SideBySideBar3DSeriesView();
                case ViewType.StackedBar3D: return new StackedBar3DSeriesView();
                case ViewType.ManhattanBar: return new ManhattanBarSeriesView();
                case ViewType.Line3D: return new Line3DSeriesView();
                case ViewType.StepLine3D: return new StepLine3DSeriesView();
                case ViewType.Spline3D: return new Spline3DSeriesView();
                case ViewType.Area3D: return new Area3DSeriesView();
                case ViewType.StackedArea3D: return new StackedArea3DSeriesView();
                case ViewType.FullStackedArea3D: return new FullStackedArea3DSeriesView();
                case ViewType.SplineArea3D: return new SplineArea3DSeriesView();
                case ViewType.StackedSplineArea3D: return new StackedSplineArea3DSeriesView();
                default: return new FullStackedSplineArea3DSeriesView();
            }
        }
    }

    public class PointMarkerOptions
    {
        public int Size { get; set; } = 8;
    }

    public class PointSeriesView : SeriesViewBase
    {
        public PointMarkerOptions PointMarkerOptions { get; private set; } = new PointMarkerOptions();

        internal override ViewKind Kind
        {
            get { return ViewKind.Point; }
        }

        internal override SeriesViewBase Clone()
        {
            PointSeriesView copy = (PointSeriesView)base.Clone();
            copy.PointMarkerOptions = new PointMarkerOptions { Size = PointMarkerOptions.Size };
            return copy;
        }
    }

    public abstract class BarSeriesView : SeriesViewBase
    {
        public Shadow Shadow { get; private set; } = new Shadow();
        public RectangleFillStyle FillStyle { get; private set; } = new RectangleFillStyle();

        internal override SeriesViewBase Clone()
        {
            BarSeriesView copy = (BarSeriesView)base.Clone();
            copy.Shadow = Shadow.Clone();
            copy.FillStyle = FillStyle.Clone();
            return copy;
        }
    }

    public class SideBySideBarSeriesView : BarSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.SideBySideBar; }
        }
    }

    public class StackedBarSeriesView : BarSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.StackedBar; }
        }
    }

    public class SideBySideBar3DSeriesView : SideBySideBarSeriesView
    {
        internal override bool Is3D
        {
            get { return true; }
        }
    }

    public class StackedBar3DSeriesView : StackedBarSeriesView
    {
        internal override bool Is3D
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Reports SideBySideBar, so its series are placed side by side on the 3D diagram. In
    /// DevExpress, a Manhattan bar view puts each series in its own row along the depth axis.
    /// </summary>
    public class ManhattanBarSeriesView : SideBySideBarSeriesView
    {
        internal override bool Is3D
        {
            get { return true; }
        }
    }

    public class LineSeriesView : SeriesViewBase
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.Line; }
        }
    }

    public class StepLineSeriesView : LineSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.StepLine; }
        }
    }

    public class SplineSeriesView : LineSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.Spline; }
        }
    }

    public class Line3DSeriesView : LineSeriesView
    {
        internal override bool Is3D
        {
            get { return true; }
        }
    }

    public class StepLine3DSeriesView : StepLineSeriesView
    {
        internal override bool Is3D
        {
            get { return true; }
        }
    }

    public class Spline3DSeriesView : SplineSeriesView
    {
        internal override bool Is3D
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Transparency 0 is opaque and 255 invisible.
    /// </summary>
    public class AreaSeriesView : SeriesViewBase, Native.ITransparableView
    {
        public byte Transparency { get; set; }

        internal override ViewKind Kind
        {
            get { return ViewKind.Area; }
        }
    }

    public class StackedAreaSeriesView : AreaSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.StackedArea; }
        }
    }

    public class FullStackedAreaSeriesView : StackedAreaSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.FullStackedArea; }
        }
    }

    /// <summary>
    /// Has no Kind override, so it reports ViewKind.Area like AreaSeriesView, and the renderer
    /// cannot tell it from a plain area. DevExpress draws a spline area as a smoothed curve.
    /// </summary>
    public class SplineAreaSeriesView : AreaSeriesView
    {
    }

    /// <summary>
    /// Reports ViewKind.StackedArea, with no smoothing, unlike the DevExpress stacked spline area.
    /// </summary>
    public class StackedSplineAreaSeriesView : StackedAreaSeriesView
    {
    }

    /// <summary>
    /// Reports ViewKind.FullStackedArea, with no smoothing, unlike the DevExpress full-stacked
    /// spline area.
    /// </summary>
    public class FullStackedSplineAreaSeriesView : FullStackedAreaSeriesView
    {
    }

    public class Area3DSeriesView : SeriesViewBase, Native.ITransparableView
    {
        public byte Transparency { get; set; }

        internal override ViewKind Kind
        {
            get { return ViewKind.Area; }
        }

        internal override bool Is3D
        {
            get { return true; }
        }
    }

    public class StackedArea3DSeriesView : Area3DSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.StackedArea; }
        }
    }

    public class FullStackedArea3DSeriesView : StackedArea3DSeriesView
    {
        internal override ViewKind Kind
        {
            get { return ViewKind.FullStackedArea; }
        }
    }

    /// <summary>
    /// Like SplineAreaSeriesView, this reports the plain area kind, so it gets no smoothing.
    /// </summary>
    public class SplineArea3DSeriesView : Area3DSeriesView
    {
    }

    /// <summary>
    /// Reports ViewKind.StackedArea from its base, so it gets no smoothing.
    /// </summary>
    public class StackedSplineArea3DSeriesView : StackedArea3DSeriesView
    {
    }

    /// <summary>
    /// Reports ViewKind.FullStackedArea from its base, so it gets no smoothing.
    /// </summary>
    public class FullStackedSplineArea3DSeriesView : FullStackedArea3DSeriesView
    {
    }

    /// <summary>
    /// A series label: when Visible, each point's value is written beside it.
    /// </summary>
    public class SeriesLabelBase : ISupportInitialize
    {
        public bool Visible { get; set; } = true;
        public bool LineVisible { get; set; }
        public bool ShowForZeroValues { get; set; }
        public Color BackColor { get; set; } = Color.Empty;

        internal SeriesLabelBase Clone()
        {
            return (SeriesLabelBase)MemberwiseClone();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class StackedBarSeriesLabel : SeriesLabelBase
    {
    }

    public class SideBySideBarSeriesLabel : SeriesLabelBase
    {
    }

    /// <summary>
    /// What CustomDrawSeries and CustomDrawSeriesPoint handlers may change: the colour, and for
    /// bars (BarDrawOptions) the fill and border.
    /// </summary>
    public class DrawOptions
    {
        public Color Color { get; set; }
    }

    public class BarDrawOptions : DrawOptions
    {
        public RectangleFillStyle FillStyle { get; internal set; } = new RectangleFillStyle();
        public RectangularBorder Border { get; } = new RectangularBorder();
    }
}
