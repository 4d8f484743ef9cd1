// Stand-in for Dundas Chart for Windows Forms (Dundas.Charting.WinControl): data points and their
// collection, filled with DataBindXY or AddXY as the project's panels do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    public class DataPoint
    {
        public DataPoint()
        {
            YValues = new double[1];
        }

        public double XValue { get; set; }

        public double[] YValues { get; set; }

        /// <summary>
        /// The category text under the point; set from string X values by DataBindXY.
        /// </summary>
        public string AxisLabel { get; set; }

        /// <summary>
        /// Text drawn at the point instead of its value.
        /// </summary>
        public string Label { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        /// <summary>
        /// Replaces the points with one point per X value. String X values become axis labels at
        /// positions 1, 2, 3...; numbers and dates become X values. Each Y enumerable gives one
        /// Y value per point, in order (missing ones are 0).
        /// </summary>
        public void DataBindXY(IEnumerable xValues, params IEnumerable[] yValues)
        {
            List<List<double>> ys = new List<List<double>>();
            foreach (IEnumerable yValue in yValues)
            {
                List<double> list = new List<double>();
                foreach (object y in yValue)
                {
                    list.Add(ToDouble(y));
                }
                ys.Add(list);
            }

            Items.Clear();
            int index = 0;
            foreach (object x in xValues)
            {
                DataPoint point = new DataPoint();
                if (x is string)
                {
                    point.AxisLabel = (string)x;
                    point.XValue = index + 1;
                }
                else
                {
                    point.XValue = ToDouble(x);
                }
                point.YValues = new double[Math.Max(1, ys.Count)];
                for (int i = 0; i < ys.Count; i++)
                {
                    point.YValues[i] = index < ys[i].Count ? ys[i][index] : 0;
                }
                Items.Add(point);
                index++;
            }
            Changed();
        }

        /// <summary>
        /// Adds a point and returns its index.
        /// </summary>
        public int AddXY(double xValue, params double[] yValue)
        {
            DataPoint point = new DataPoint();
            point.XValue = xValue;
            point.YValues = yValue.Length > 0 ? (double[])yValue.Clone() : new double[1];
            Add(point);
            return Count - 1;
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed();
        }

        private void Changed()
        {
            if (series.Chart != null)
            {
                series.Chart.Invalidate();
            }
        }

        private static double ToDouble(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToOADate();
            }
            if (value == null || value is DBNull)
            {
                return 0;
            }
            return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
