// Stand-in for the host console framework's dashboard (LandetroAppFramework.UI.DashboardControl):
// lays its panels out in columns whose widths are percents of its width, each column stacking
// its panels from the top; a panel may span several columns.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    public class DashboardControl : Panel
    {
        private const int Gap = 6;

        private readonly List<string> columns = new List<string>();
        private readonly List<float> widths = new List<float>();
        private readonly List<DashboardPanel> panels = new List<DashboardPanel>();
        private readonly Dictionary<DashboardPanel, int[]> placement = new Dictionary<DashboardPanel, int[]>();

        public DashboardControl()
        {
            AutoScroll = true;
        }

        public void AddColumn(string name, SizeType sizeType, float width)
        {
            columns.Add(name);
            widths.Add(width);
            PerformLayout();
        }

        public void AddPanel(string columnName, DashboardPanel panel, int height, int columnSpan)
        {
            int column = columns.IndexOf(columnName);
            if (column < 0)
            {
                throw new ArgumentException("No such column: " + columnName);
            }
            panel.Height = height;
            placement[panel] = new int[] { column, Math.Max(1, columnSpan) };
            panels.Add(panel);
            Controls.Add(panel);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (columns.Count == 0)
            {
                return;
            }
            int width = ClientSize.Width - Gap;
            int[] lefts = new int[columns.Count + 1];
            float total = 0;
            for (int i = 0; i < columns.Count; i++)
            {
                lefts[i] = Gap + (int)(width * total / 100f);
                total += widths[i];
            }
            lefts[columns.Count] = Gap + (int)(width * total / 100f);
            int[] tops = new int[columns.Count];
            for (int i = 0; i < tops.Length; i++)
            {
                tops[i] = Gap + AutoScrollPosition.Y;
            }
            foreach (DashboardPanel panel in panels)
            {
                int first = placement[panel][0];
                int last = Math.Min(columns.Count, first + placement[panel][1]) - 1;
                int top = 0;
                for (int i = first; i <= last; i++)
                {
                    top = Math.Max(top, tops[i]);
                }
                panel.SetBounds(lefts[first], top, lefts[last + 1] - lefts[first] - Gap, panel.Height);
                for (int i = first; i <= last; i++)
                {
                    tops[i] = top + panel.Height + Gap;
                }
            }
        }
    }
}
