// Stand-in for DevExpress XtraCharts (DevExpress.XtraCharts), a plain renderer: series, points and
// data binding. A series bound to a data source (its own, or the chart's when its data members are
// set) gets one point per row of the source's default view, with the DataRowView as the Tag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace DevExpress.XtraCharts
{
    public class NumericOptions
    {
        public NumericFormat Format { get; set; } = NumericFormat.General;
        public int Precision { get; set; } = 2;

        internal string FormatValue(double value)
        {
            switch (Format)
            {
                case NumericFormat.Percent: return value.ToString("P" + Precision, CultureInfo.CurrentCulture);
                case NumericFormat.FixedPoint: return value.ToString("F" + Precision, CultureInfo.CurrentCulture);
                case NumericFormat.Number: return value.ToString("N" + Precision, CultureInfo.CurrentCulture);
                default: return value.ToString("G", CultureInfo.CurrentCulture);
            }
        }

        internal NumericOptions Clone()
        {
            return (NumericOptions)MemberwiseClone();
        }
    }

    public class PointOptions
    {
        public NumericOptions ValueNumericOptions { get; private set; } = new NumericOptions();

        internal PointOptions Clone()
        {
            PointOptions copy = (PointOptions)MemberwiseClone();
            copy.ValueNumericOptions = ValueNumericOptions.Clone();
            return copy;
        }
    }

    public class ValueDataMemberCollection : Collection<string>
    {
        private readonly SeriesBase owner;

        internal ValueDataMemberCollection(SeriesBase owner)
        {
            this.owner = owner;
        }

        public void AddRange(string[] members)
        {
            foreach (string member in members)
            {
                Items.Add(member);
            }
            owner.DataMembersChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.DataMembersChanged();
        }
    }

    /// <summary>
    /// What a series and the chart's SeriesTemplate share. Changes to a template's view, label,
    /// visibility or point options are copied to the series it made; changes to its data members
    /// or scale types rebind them.
    /// </summary>
    public class SeriesBase
    {
        private SeriesViewBase view = new SideBySideBarSeriesView();
        private SeriesLabelBase label = new SideBySideBarSeriesLabel();
        private PointOptions pointOptions = new PointOptions();
        private bool visible = true;
        private string argumentDataMember = "";
        private ScaleType argumentScaleType = ScaleType.Auto;
        private ScaleType valueScaleType = ScaleType.Numerical;

        public SeriesBase()
        {
            ValueDataMembers = new ValueDataMemberCollection(this);
        }

        public SeriesViewBase View
        {
            get { return view; }
            set
            {
                view = value;
                TemplateChanged();
            }
        }

        public SeriesLabelBase Label
        {
            get { return label; }
            set
            {
                label = value;
                TemplateChanged();
            }
        }

        public PointOptions PointOptions
        {
            get { return pointOptions; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                TemplateChanged();
            }
        }

        public string ArgumentDataMember
        {
            get { return argumentDataMember; }
            set
            {
                argumentDataMember = value ?? "";
                DataMembersChanged();
            }
        }

        public ValueDataMemberCollection ValueDataMembers { get; private set; }

        /// <summary>
        /// The value members joined by ';'.
        /// </summary>
        public string ValueDataMembersSerializable
        {
            get { return string.Join(";", new List<string>(ValueDataMembers).ToArray()); }
            set
            {
                ValueDataMembers.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    ValueDataMembers.AddRange(value.Split(';'));
                }
            }
        }

        public ScaleType ArgumentScaleType
        {
            get { return argumentScaleType; }
            set
            {
                argumentScaleType = value;
                DataMembersChanged();
            }
        }

        public ScaleType ValueScaleType
        {
            get { return valueScaleType; }
            set
            {
                valueScaleType = value;
                DataMembersChanged();
            }
        }

        public void ChangeView(ViewType viewType)
        {
            View = SeriesViewBase.Create(viewType);
        }

        internal bool HasDataMembers
        {
            get { return argumentDataMember.Length > 0 && ValueDataMembers.Count > 0; }
        }

        /// <summary>
        /// Set by ChartControl on its SeriesTemplate.
        /// </summary>
        internal ChartControl TemplateOwner { get; set; }

        internal virtual void DataMembersChanged()
        {
            if (TemplateOwner != null)
            {
                TemplateOwner.Rebind();
            }
        }

        internal virtual void TemplateChanged()
        {
            if (TemplateOwner != null)
            {
                TemplateOwner.ApplyTemplate();
            }
        }

        /// <summary>
        /// Copies the look (not the data members) of a template onto a series it made.
        /// </summary>
        internal void CopyLookFrom(SeriesBase template)
        {
            view = template.view.Clone();
            label = template.label.Clone();
            pointOptions = template.pointOptions.Clone();
            visible = template.visible;
        }

        internal void CopyDataSettingsFrom(SeriesBase template)
        {
            argumentDataMember = template.argumentDataMember;
            argumentScaleType = template.argumentScaleType;
            valueScaleType = template.valueScaleType;
            ValueDataMembers = new ValueDataMemberCollection(this);
            foreach (string member in template.ValueDataMembers)
            {
                ValueDataMembers.AddRange(new string[] { member });
            }
        }
    }

    public class Series : SeriesBase, ISupportInitialize
    {
        private object dataSource;

        public Series()
        {
            Name = "";
            Points = new SeriesPointCollection(this);
        }

        public Series(string name, ViewType viewType)
            : this()
        {
            Name = name;
            View = SeriesViewBase.Create(viewType);
        }

        public string Name { get; set; }

        public SeriesPointCollection Points { get; private set; }

        /// <summary>
        /// The series' own source (a DataTable, DataView or other list). Setting it binds the
        /// points at once.
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Bind(value);
            }
        }

        internal ChartControl Owner { get; set; }

        /// <summary>
        /// True for the series that the chart made from its SeriesTemplate.
        /// </summary>
        internal bool FromTemplate { get; set; }

        internal override void DataMembersChanged()
        {
            if (dataSource != null)
            {
                Bind(dataSource);
            }
            else if (Owner != null && !FromTemplate && Owner.DataSource != null)
            {
                Bind(Owner.DataSource);
            }
        }

        internal override void TemplateChanged()
        {
            if (Owner != null)
            {
                Owner.Invalidate();
            }
        }

        /// <summary>
        /// Replaces the points with one per row of the source (rows whose argument or values are
        /// null are skipped). Without data members, or with no source, the points are cleared.
        /// </summary>
        internal void Bind(object source)
        {
            Points.Clear();
            IList rows = ChartControl.GetRows(source);
            if (rows != null && HasDataMembers)
            {
                foreach (object row in rows)
                {
                    SeriesPoint point = MakePoint(row);
                    if (point != null)
                    {
                        Points.Add(point);
                    }
                }
            }
            if (Owner != null)
            {
                Owner.Invalidate();
            }
        }

        internal SeriesPoint MakePoint(object row)
        {
            object argument = ChartControl.GetField(row, ArgumentDataMember);
            if (argument == null || argument is DBNull)
            {
                return null;
            }
            switch (ArgumentScaleType)
            {
                case ScaleType.DateTime:
                    argument = Convert.ToDateTime(argument, CultureInfo.CurrentCulture);
                    break;
                case ScaleType.Numerical:
                    argument = Convert.ToDouble(argument, CultureInfo.CurrentCulture);
                    break;
                case ScaleType.Qualitative:
                    argument = Convert.ToString(argument, CultureInfo.CurrentCulture);
                    break;
            }
            SeriesPoint point;
            if (ValueScaleType == ScaleType.DateTime)
            {
                DateTime[] values = new DateTime[ValueDataMembers.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    object value = ChartControl.GetField(row, ValueDataMembers[i]);
                    if (value == null || value is DBNull)
                    {
                        return null;
                    }
                    values[i] = Convert.ToDateTime(value, CultureInfo.CurrentCulture);
                }
                point = new SeriesPoint(argument, values);
            }
            else
            {
                double[] values = new double[ValueDataMembers.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    object value = ChartControl.GetField(row, ValueDataMembers[i]);
                    if (value == null || value is DBNull)
                    {
                        return null;
                    }
                    values[i] = Convert.ToDouble(value, CultureInfo.CurrentCulture);
                }
                point = new SeriesPoint(argument, values);
            }
            point.Tag = row;
            return point;
        }

        /// <summary>
        /// Empty in this stub, so nothing is held back between BeginInit and EndInit. Each
        /// DataMembers or look change made during initialization rebinds or repaints at once, as it
        /// does at any other time. ISupportInitialize exists so that a component can batch such
        /// work until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// Does nothing here, so ending initialization runs no deferred binding or layout.
        /// </summary>
        public void EndInit()
        {
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// One point: an argument (string, number or DateTime) and its values, numbers or DateTimes.
    /// </summary>
    public class SeriesPoint
    {
        private readonly object argument;

        public SeriesPoint(object argument, params double[] values)
        {
            this.argument = argument;
            Values = values ?? new double[0];
        }

        public SeriesPoint(object argument, params DateTime[] values)
        {
            this.argument = argument;
            DateTimeValues = values ?? new DateTime[0];
            Values = new double[DateTimeValues.Length];
            for (int i = 0; i < DateTimeValues.Length; i++)
            {
                Values[i] = DateTimeValues[i].ToOADate();
            }
        }

        public string Argument
        {
            get { return Convert.ToString(argument, CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// For DateTime values these are OLE Automation dates.
        /// </summary>
        public double[] Values { get; private set; }

        /// <summary>
        /// Null unless the point was made with DateTime values.
        /// </summary>
        public DateTime[] DateTimeValues { get; private set; }

        /// <summary>
        /// The bound row (a DataRowView for a DataTable source), or whatever the caller puts here.
        /// </summary>
        public object Tag { get; set; }

        public double this[int index]
        {
            get { return Values[index]; }
        }

        internal object RawArgument
        {
            get { return argument; }
        }

        internal static bool IsNumber(object value)
        {
            return value is double || value is float || value is int || value is long || value is short
                || value is byte || value is decimal || value is uint || value is ulong || value is ushort || value is sbyte;
        }
    }

    public class SeriesPointCollection : Collection<SeriesPoint>
    {
        private readonly Series owner;

        internal SeriesPointCollection(Series owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, SeriesPoint point)
        {
            base.InsertItem(index, point);
            if (owner.Owner != null)
            {
                owner.Owner.Invalidate();
            }
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        private readonly ChartControl owner;

        internal SeriesCollection(ChartControl owner)
            : base(new List<Series>())
        {
            this.owner = owner;
        }

        private List<Series> List
        {
            get { return (List<Series>)Items; }
        }

        public int Capacity
        {
            get { return List.Capacity; }
            set { List.Capacity = Math.Max(value, Count); }
        }

        /// <summary>
        /// The first series of that name, or null.
        /// </summary>
        public Series this[string name]
        {
            get { return List.Find(s => s.Name == name); }
        }

        /// <summary>
        /// A series with data members but no source of its own is bound to the chart's source.
        /// </summary>
        protected override void InsertItem(int index, Series series)
        {
            base.InsertItem(index, series);
            series.Owner = owner;
            if (!series.FromTemplate && series.DataSource == null && series.HasDataMembers && owner.DataSource != null)
            {
                series.Bind(owner.DataSource);
            }
            owner.Invalidate();
        }

        public void AddRange(Series[] series)
        {
            foreach (Series s in series)
            {
                Add(s);
            }
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            owner.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (Series s in Items)
            {
                s.Owner = null;
            }
            base.ClearItems();
            owner.Invalidate();
        }

        internal void RemoveTemplateSeries()
        {
            List.RemoveAll(s => s.FromTemplate);
        }
    }
}
