/*
 * Adds a computer list above the Statistics view's panels. Its first item stands for all
 * computers, and the sources given through Computers follow it. A user's choice raises
 * OnComputerChanged with the chosen name, or an empty name for all computers. Refilling the list
 * through Computers keeps the chosen source if it is still listed and otherwise returns to all
 * computers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EventsManagerStatus.Properties;

namespace EventsManagerStatus.Views
{
    /// <summary>
    /// The Statistics view: the event count panels, for all computers or for the one chosen in its
    /// computers list.
    /// </summary>
    public class StatisticsStatusView : StatusView
    {
        public delegate void ComputerChangedHandler(string computerName);

        /// <summary>Raised with the chosen computer's name, or an empty name for all computers.</summary>
        public event ComputerChangedHandler OnComputerChanged;

        private readonly ComboBox computersCombo = new ComboBox();
        private List<EventSource> computers = new List<EventSource>();

        public StatisticsStatusView(IMonitorPanelsCreator panelsCreator)
        {
            this.panelsCreator = panelsCreator;
            Title = Resources.statistics;
            TitleDescription = Resources.statisticsDescription;

            Panel panelComputers = new Panel();
            panelComputers.Dock = DockStyle.Top;
            panelComputers.Height = 30;
            Label lblComputer = new Label();
            lblComputer.Text = Resources.computer;
            lblComputer.AutoSize = true;
            lblComputer.Location = new Point(8, 8);
            computersCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            computersCombo.SetBounds(90, 4, 220, 21);
            computersCombo.Items.Add(Resources.filterAllComputers);
            // Item 0, all computers, stays chosen until a source is picked.
            computersCombo.SelectedIndex = 0;
            computersCombo.SelectionChangeCommitted += new EventHandler(computersCombo_SelectionChangeCommitted);
            panelComputers.Controls.Add(lblComputer);
            panelComputers.Controls.Add(computersCombo);
            panelMain.Controls.Add(panelComputers);

            ViewInfoId = "Statistics";
        }

        public ComboBox ComputersCombo
        {
            get { return computersCombo; }
        }

        /// <summary>The sources the list offers after "all computers"; the choice is kept if still listed.</summary>
        public List<EventSource> Computers
        {
            get { return computers; }
            set
            {
                computers = value ?? new List<EventSource>();
                // Index 0 is all computers, so only a real choice is remembered, by the text the
                // list shows for it.
                string selected = computersCombo.SelectedIndex > 0 ? computersCombo.Text : null;
                // BeginUpdate and EndUpdate keep the list from redrawing once per added item.
                computersCombo.BeginUpdate();
                computersCombo.Items.Clear();
                computersCombo.Items.Add(Resources.filterAllComputers);
                foreach (EventSource source in computers)
                {
                    computersCombo.Items.Add(source);
                }
                computersCombo.EndUpdate();
                // FindStringExact matches on the shown text. A match on item 0 or no match (-1)
                // both select item 0. Setting SelectedIndex here does not raise
                // SelectionChangeCommitted, so falling back to all computers raises no
                // OnComputerChanged.
                int index = selected == null ? -1 : computersCombo.FindStringExact(selected);
                computersCombo.SelectedIndex = index > 0 ? index : 0;
            }
        }

        private void computersCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The list is disabled before the event is raised, and nothing in this class enables
            // it again.
            computersCombo.Enabled = false;
            if (OnComputerChanged != null)
            {
                OnComputerChanged(computersCombo.SelectedIndex > 0 ? computersCombo.Text : "");
            }
        }
    }
}
