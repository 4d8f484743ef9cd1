// Stand-in for DevExpress XtraCharts (DevExpress.XtraCharts), a plain renderer: the small chart
// elements (enums, borders, shadows, fill styles, legend, titles, palettes). They keep what is set;
// ChartRenderer reads them when it draws.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public enum ScaleType
    {
        Qualitative,
        Numerical,
        DateTime,
        Auto
    }

    public enum NumericFormat
    {
        General,
        Percent,
        FixedPoint,
        Number
    }

    /// <summary>
    /// The default (0) shows short dates; Custom uses the FormatString.
    /// </summary>
    public enum DateTimeFormat
    {
        Custom = 1
    }

    public enum DateTimeMeasurementUnit
    {
        Minute,
        Hour,
        Day
    }

    public enum FillMode
    {
        Solid,
        Gradient
    }

    public enum PaletteScaleMode
    {
        Repeat
    }

    public class Shadow
    {
        public bool Visible { get; set; }
        public int Size { get; set; } = 2;
        public Color Color { get; set; } = Color.FromArgb(80, 0, 0, 0);

        internal Shadow Clone()
        {
            return (Shadow)MemberwiseClone();
        }
    }

    /// <summary>
    /// A border: the chart's BorderOptions, the legend's border, a bar's draw options. An empty
    /// Color means the renderer's own choice.
    /// </summary>
    public class RectangularBorder
    {
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.Empty;
    }

    public class FillOptionsBase
    {
        internal virtual FillOptionsBase Clone()
        {
            return (FillOptionsBase)MemberwiseClone();
        }
    }

    /// <summary>
    /// The second colour of a gradient fill; the first is the element's Color.
    /// </summary>
    public class RectangleGradientFillOptions : FillOptionsBase
    {
        public Color Color2 { get; set; } = Color.White;
    }

    /// <summary>
    /// Setting FillMode to Gradient gives Options a RectangleGradientFillOptions.
    /// </summary>
    public class RectangleFillStyle
    {
        private FillMode fillMode = FillMode.Solid;

        public FillMode FillMode
        {
            get { return fillMode; }
            set
            {
                fillMode = value;
                if (value == FillMode.Gradient && !(Options is RectangleGradientFillOptions))
                {
                    Options = new RectangleGradientFillOptions();
                }
                else if (value != FillMode.Gradient)
                {
                    Options = null;
                }
            }
        }

        public FillOptionsBase Options { get; private set; }

        internal RectangleFillStyle Clone()
        {
            RectangleFillStyle copy = (RectangleFillStyle)MemberwiseClone();
            copy.Options = Options == null ? null : Options.Clone();
            return copy;
        }
    }

    public class Legend
    {
        public bool Visible { get; set; } = true;
        public Shadow Shadow { get; } = new Shadow();
        public bool Antialiasing { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public RectangularBorder Border { get; } = new RectangularBorder();
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8f);
    }

    public class ChartTitle
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 12f);
        public bool WordWrap { get; set; }
        public int MaximumLinesCount { get; set; }
        public int Indent { get; set; }
    }

    public class ChartTitleCollection : Collection<ChartTitle>
    {
        private readonly ChartControl owner;

        internal ChartTitleCollection(ChartControl owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, ChartTitle title)
        {
            base.InsertItem(index, title);
            owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.Invalidate();
        }
    }

    public class PaletteEntry
    {
        public PaletteEntry(Color color, Color color2)
        {
            Color = color;
            Color2 = color2;
        }

        public Color Color { get; set; }
        public Color Color2 { get; set; }
    }

    public class Palette
    {
        private readonly List<PaletteEntry> entries;

        /// <summary>
        /// Only the entries are kept in this stub: name and scaleMode are ignored, whereas a
        /// DevExpress Palette keeps its name and scale mode as properties.
        /// </summary>
        public Palette(string name, PaletteScaleMode scaleMode, PaletteEntry[] entries)
        {
            this.entries = new List<PaletteEntry>(entries);
        }

        public int Count
        {
            get { return entries.Count; }
        }

        public PaletteEntry this[int index]
        {
            get { return entries[index]; }
        }
    }

    public class PaletteRepository
    {
        private readonly Dictionary<string, Palette> palettes = new Dictionary<string, Palette>();

        public void Add(string name, Palette palette)
        {
            palettes[name] = palette;
        }

        /// <summary>
        /// Null when no palette of that name was added.
        /// </summary>
        public Palette this[string name]
        {
            get
            {
                Palette palette;
                return name != null && palettes.TryGetValue(name, out palette) ? palette : null;
            }
        }
    }
}
