// Stand-in for DevExpress XtraCharts (DevExpress.XtraCharts), a plain renderer: diagrams, axes and
// ranges. Axis values have an "internal" form: a number for numerical axes, the argument's index for
// qualitative ones, and for DateTime axes the count of DateTimeMeasureUnit units since today's
// midnight (so -7..0 in days is the last week). With Range.Auto, the range follows the data.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace DevExpress.XtraCharts
{
    public abstract class Diagram : ISupportInitialize
    {
        internal ChartControl Chart { get; set; }

        internal void Changed()
        {
            if (Chart != null)
            {
                Chart.Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A 2D diagram. It is its own default pane: DefaultPane returns the diagram, whose BackColor,
    /// BorderColor and Shadow are the plot area's. EnableScrolling lets the mouse drag the visible
    /// range within the scrolling range; EnableZooming lets the wheel zoom (raising Zoom).
    /// </summary>
    public class XYDiagram2D : Diagram
    {
        public bool EnableScrolling { get; set; }
        public bool EnableZooming { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public Color BorderColor { get; set; } = Color.Black;
        public Shadow Shadow { get; } = new Shadow();

        public XYDiagram2D DefaultPane
        {
            get { return this; }
        }
    }

    public class XYDiagram : XYDiagram2D
    {
        private bool rotated;

        public XYDiagram()
        {
            AxisX = new AxisX(this);
            AxisY = new AxisY(this);
        }

        public AxisX AxisX { get; }
        public AxisY AxisY { get; }

        /// <summary>
        /// True puts the argument axis (AxisX) upright and the value axis (AxisY) across.
        /// </summary>
        public bool Rotated
        {
            get { return rotated; }
            set
            {
                rotated = value;
                Changed();
            }
        }
    }

    public abstract class Diagram3D : Diagram
    {
        public int ZoomPercent { get; set; } = 100;
    }

    /// <summary>
    /// The diagram of 3D views; drawn flat, like XYDiagram.
    /// </summary>
    public class XYDiagram3D : Diagram3D
    {
        public XYDiagram3D()
        {
            AxisX = new AxisX(this);
            AxisY = new AxisY(this);
        }

        public AxisX AxisX { get; }
        public AxisY AxisY { get; }
    }

    public class AxisTitle
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 10f);
        public StringAlignment Alignment { get; set; } = StringAlignment.Center;
        public bool Visible { get; set; }
    }

    public class AxisLabel
    {
        public int Angle { get; set; }
        public bool Antialiasing { get; set; }
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8f);
        public bool Visible { get; set; } = true;
        public string EndText { get; set; } = "";
    }

    public class GridLines
    {
        public bool Visible { get; set; }
        public Color Color { get; set; } = Color.FromArgb(220, 220, 220);
    }

    public class Tickmarks
    {
        public bool Visible { get; set; } = true;
        public bool MinorVisible { get; set; } = true;
    }

    public class DateTimeOptions
    {
        public DateTimeFormat Format { get; set; }
        public string FormatString { get; set; } = "";
    }

    public abstract class AxisBase
    {
        private bool logarithmic;
        private double gridSpacing = 1;
        private DateTimeMeasurementUnit measureUnit = DateTimeMeasurementUnit.Day;

        internal AxisBase(Diagram diagram, bool isArgumentAxis)
        {
            Diagram = diagram;
            IsArgumentAxis = isArgumentAxis;
            Range = new AxisRange(this);
            GridLines = new GridLines { Visible = !isArgumentAxis };
        }

        internal Diagram Diagram { get; }
        internal bool IsArgumentAxis { get; }

        internal ChartControl Chart
        {
            get { return Diagram == null ? null : Diagram.Chart; }
        }

        public AxisRange Range { get; }
        public AxisTitle Title { get; } = new AxisTitle();
        public AxisLabel Label { get; } = new AxisLabel();
        public GridLines GridLines { get; }
        public Tickmarks Tickmarks { get; } = new Tickmarks();
        public NumericOptions NumericOptions { get; } = new NumericOptions { Precision = 0 };
        public DateTimeOptions DateTimeOptions { get; } = new DateTimeOptions();
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.Black;
        public Color InterlacedColor { get; set; } = Color.Empty;
        public RectangleFillStyle InterlacedFillStyle { get; } = new RectangleFillStyle();
        public int MinorCount { get; set; } = 2;
        public string VisibleInPanesSerializable { get; set; } = "";

        public bool Logarithmic
        {
            get { return logarithmic; }
            set
            {
                logarithmic = value;
                Changed();
            }
        }

        public double LogarithmicBase { get; set; } = 10;

        /// <summary>
        /// The step between labels, in internal units. Setting it turns GridSpacingAuto off.
        /// </summary>
        public double GridSpacing
        {
            get { return gridSpacing; }
            set
            {
                gridSpacing = value;
                GridSpacingAuto = false;
                Changed();
            }
        }

        public bool GridSpacingAuto { get; set; } = true;

        public DateTimeMeasurementUnit DateTimeMeasureUnit
        {
            get { return measureUnit; }
            set
            {
                measureUnit = value;
                Changed();
            }
        }

        public DateTimeMeasurementUnit DateTimeGridAlignment { get; set; } = DateTimeMeasurementUnit.Day;

        internal void Changed()
        {
            if (Chart != null)
            {
                Chart.Invalidate();
            }
        }

        /// <summary>
        /// The scale of the data on this axis: the arguments' for AxisX, the values' for AxisY.
        /// </summary>
        internal ScaleType ScaleType
        {
            get { return Chart == null ? ScaleType.Numerical : Chart.GetAxisScale(IsArgumentAxis); }
        }

        internal bool IsLogarithmic
        {
            get { return logarithmic && !IsArgumentAxis && ScaleType == ScaleType.Numerical; }
        }

        internal double ToInternal(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value - DateTime.Today).Ticks / (double)UnitTicks;
            }
            if (value is string)
            {
                return Chart == null ? -1 : Chart.GetQualitativeArguments().IndexOf((string)value);
            }
            return Convert.ToDouble(value, CultureInfo.CurrentCulture);
        }

        internal DateTime ToDateTime(double internalValue)
        {
            DateTime origin = DateTime.Today;
            double ticks = internalValue * UnitTicks;
            ticks = Math.Max(DateTime.MinValue.Ticks - origin.Ticks, Math.Min(DateTime.MaxValue.Ticks - origin.Ticks, ticks));
            return origin.AddTicks((long)ticks);
        }

        private long UnitTicks
        {
            get
            {
                switch (measureUnit)
                {
                    case DateTimeMeasurementUnit.Minute: return TimeSpan.TicksPerMinute;
                    case DateTimeMeasurementUnit.Hour: return TimeSpan.TicksPerHour;
                    default: return TimeSpan.TicksPerDay;
                }
            }
        }

        /// <summary>
        /// The public form of an internal value: a DateTime on DateTime axes, else the number.
        /// </summary>
        internal object FromInternal(double internalValue)
        {
            if (ScaleType == ScaleType.DateTime)
            {
                return ToDateTime(internalValue);
            }
            return internalValue;
        }

        /// <summary>
        /// The label text for an internal value, before CustomDrawAxisLabel.
        /// </summary>
        internal string FormatLabel(double internalValue)
        {
            string text;
            switch (ScaleType)
            {
                case ScaleType.Qualitative:
                    int index = (int)Math.Round(internalValue);
                    System.Collections.Generic.List<string> arguments = Chart.GetQualitativeArguments();
                    text = index >= 0 && index < arguments.Count ? arguments[index] : "";
                    break;
                case ScaleType.DateTime:
                    text = FormatDate(ToDateTime(internalValue));
                    break;
                default:
                    text = NumericOptions.FormatValue(internalValue);
                    break;
            }
            return text + Label.EndText;
        }

        private string FormatDate(DateTime date)
        {
            if (DateTimeOptions.Format == DateTimeFormat.Custom)
            {
                return date.ToString(DateTimeOptions.FormatString, CultureInfo.CurrentCulture);
            }
            // Short date: with a unit below a day the time of day is what tells labels apart.
            if (measureUnit <= DateTimeMeasurementUnit.Hour)
            {
                return date.ToString("HH:mm", CultureInfo.CurrentCulture);
            }
            return date.ToShortDateString();
        }
    }

    public class AxisX : AxisBase
    {
        internal AxisX(Diagram diagram)
            : base(diagram, true)
        {
        }
    }

    public class AxisY : AxisBase
    {
        internal AxisY(Diagram diagram)
            : base(diagram, false)
        {
        }
    }

    /// <summary>
    /// A range in internal values. Each bound follows the data until it is set (MinValue,
    /// MinValueInternal, SetInternalMinMaxValues); Auto = true lets both follow the data again, and
    /// Auto = false fixes both where they are.
    /// </summary>
    public abstract class RangeBase
    {
        private double? fixedMin;
        private double? fixedMax;

        internal RangeBase(AxisBase axis)
        {
            Axis = axis;
        }

        internal AxisBase Axis { get; }

        public bool SideMarginsEnabled { get; set; } = true;

        public bool Auto
        {
            get { return fixedMin == null && fixedMax == null; }
            set
            {
                if (value)
                {
                    fixedMin = null;
                    fixedMax = null;
                }
                else
                {
                    double min = MinValueInternal;
                    double max = MaxValueInternal;
                    fixedMin = min;
                    fixedMax = max;
                }
                Changed();
            }
        }

        public double MinValueInternal
        {
            get
            {
                if (fixedMin != null)
                {
                    return fixedMin.Value;
                }
                double min, max;
                GetAutoValues(out min, out max);
                return min;
            }
            set
            {
                fixedMin = value;
                Changed();
            }
        }

        public double MaxValueInternal
        {
            get
            {
                if (fixedMax != null)
                {
                    return fixedMax.Value;
                }
                double min, max;
                GetAutoValues(out min, out max);
                return max;
            }
            set
            {
                fixedMax = value;
                Changed();
            }
        }

        /// <summary>
        /// A DateTime on DateTime axes, else a double.
        /// </summary>
        public object MaxValue
        {
            get { return Axis == null ? (object)MaxValueInternal : Axis.FromInternal(MaxValueInternal); }
            set { MaxValueInternal = ToInternal(value); }
        }

        public void SetInternalMinMaxValues(double min, double max)
        {
            fixedMin = min;
            fixedMax = max;
            Changed();
        }

        private double ToInternal(object value)
        {
            return Axis == null ? Convert.ToDouble(value, CultureInfo.CurrentCulture) : Axis.ToInternal(value);
        }

        private void Changed()
        {
            if (Axis != null)
            {
                Axis.Changed();
            }
        }

        internal abstract void GetAutoValues(out double min, out double max);
    }

    public class AxisRange : RangeBase
    {
        internal AxisRange(AxisBase axis)
            : base(axis)
        {
            ScrollingRange = new ScrollingRange(axis, this);
        }

        public ScrollingRange ScrollingRange { get; private set; }

        public bool AlwaysShowZeroLevel { get; set; } = true;

        internal override void GetAutoValues(out double min, out double max)
        {
            if (Axis == null || Axis.Chart == null)
            {
                min = 0;
                max = 1;
                return;
            }
            Axis.Chart.GetDataRange(Axis, out min, out max);
        }

        /// <summary>
        /// A detached copy holding the current bounds (for ChartZoomEventArgs).
        /// </summary>
        internal AxisRange Snapshot()
        {
            AxisRange copy = new AxisRange(null);
            copy.SetInternalMinMaxValues(MinValueInternal, MaxValueInternal);
            copy.ScrollingRange.SetInternalMinMaxValues(ScrollingRange.MinValueInternal, ScrollingRange.MaxValueInternal);
            return copy;
        }
    }

    /// <summary>
    /// How far scrolling may go. Auto covers both the data and the visible range.
    /// </summary>
    public class ScrollingRange : RangeBase
    {
        private readonly AxisRange visible;

        internal ScrollingRange(AxisBase axis, AxisRange visible)
            : base(axis)
        {
            this.visible = visible;
        }

        internal override void GetAutoValues(out double min, out double max)
        {
            if (Axis == null || Axis.Chart == null)
            {
                min = 0;
                max = 1;
                return;
            }
            Axis.Chart.GetDataRange(Axis, out min, out max);
            min = Math.Min(min, visible.MinValueInternal);
            max = Math.Max(max, visible.MaxValueInternal);
        }
    }
}
