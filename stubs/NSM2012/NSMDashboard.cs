// Stand-in for the NSM monitoring-checks dashboard (landetro.NSM.WinForms.UIs.NSMDashboard in
// landetro.NSM2012.WinForms.dll): a short text naming the check it shows and a "View events"
// button that raises ViewEventsClickHandler with the dashboard as sender; GetFilter is the
// filter of that check's events.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Filtering;

namespace landetro.NSM.WinForms.UIs
{
    public class NSMDashboard : UserControl
    {
        private readonly FilterLine checkFilter = new FilterLine();

        public NSMDashboard()
        {
            checkFilter.FieldName = "log format";
            checkFilter.FieldOperator = FieldOperator.Equal;
            checkFilter.FieldType = FieldType.String;
            checkFilter.StringValue = "windows";

            Label lblText = new Label();
            lblText.Dock = DockStyle.Fill;
            lblText.Text = "Stand-in for the monitoring-checks dashboard.\r\nCheck shown: " + checkFilter;

            Button btnViewEvents = new Button();
            btnViewEvents.Name = "btnViewEvents";
            btnViewEvents.Text = "View events";
            btnViewEvents.AutoSize = true;
            btnViewEvents.Dock = DockStyle.Bottom;
            btnViewEvents.Click += new EventHandler(btnViewEvents_Click);

            Controls.Add(lblText);
            Controls.Add(btnViewEvents);
        }

        public EventHandler ViewEventsClickHandler { get; set; }

        /// <summary>The filter of the shown check's events: one line, a new list on each read.</summary>
        public List<FilterLine> GetFilter
        {
            get { return new List<FilterLine> { checkFilter }; }
        }

        private void btnViewEvents_Click(object sender, EventArgs e)
        {
            if (ViewEventsClickHandler != null)
            {
                ViewEventsClickHandler(this, EventArgs.Empty);
            }
        }
    }
}
