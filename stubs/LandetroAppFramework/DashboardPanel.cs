// Stand-in for the host console framework's dashboard panel (LandetroAppFramework.UI): a title
// bar with image, title and tool strip (whose first button collapses and expands the panel) over
// the client panel that the monitor panels fill.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    public class DashboardPanel : UserControl
    {
        public const int TitleHeight = 24;

        protected Panel pnlClient;
        protected ToolStrip toolStrip;

        private readonly Panel titleBar;
        private readonly PictureBox pictureBox;
        private readonly Label lblTitle;
        private readonly ToolStripButton btnExpand;
        private readonly List<DashboardPanel> dependencies = new List<DashboardPanel>();
        private bool expanded = true;
        private int expandedHeight;

        public DashboardPanel()
        {
            pnlClient = new Panel();
            toolStrip = new ToolStrip();
            titleBar = new Panel();
            pictureBox = new PictureBox();
            lblTitle = new Label();
            btnExpand = new ToolStripButton("-");

            SuspendLayout();
            pictureBox.Size = new Size(16, 16);
            pictureBox.Location = new Point(4, 4);
            pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            lblTitle.AutoSize = false;
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.Padding = new Padding(24, 0, 0, 0);
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            toolStrip.Dock = DockStyle.Right;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.AutoSize = true;
            toolStrip.BackColor = Color.Transparent;
            btnExpand.ToolTipText = "Collapse or expand";
            btnExpand.Click += delegate { Expanded = !Expanded; };
            toolStrip.Items.Add(btnExpand);
            titleBar.Dock = DockStyle.Top;
            titleBar.Height = TitleHeight;
            titleBar.BackColor = SystemColors.ControlLight;
            titleBar.Controls.Add(lblTitle);
            titleBar.Controls.Add(toolStrip);
            titleBar.Controls.Add(pictureBox);
            pictureBox.BringToFront();
            pnlClient.Dock = DockStyle.Fill;
            pnlClient.Name = "pnlClient";
            Controls.Add(pnlClient);
            Controls.Add(titleBar);
            BorderStyle = BorderStyle.FixedSingle;
            ResumeLayout(false);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public Image Image
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = value; }
        }

        /// <summary>Panels that follow this one when it is collapsed or expanded.</summary>
        public List<DashboardPanel> Dependencies
        {
            get { return dependencies; }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                {
                    return;
                }
                expanded = value;
                btnExpand.Text = expanded ? "-" : "+";
                pnlClient.Visible = expanded;
                Height = expanded ? Math.Max(expandedHeight, TitleHeight) : TitleHeight + 2;
                foreach (DashboardPanel panel in dependencies)
                {
                    panel.Expanded = value;
                }
                if (Parent != null)
                {
                    Parent.PerformLayout();
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (expanded)
            {
                expandedHeight = Height;
            }
            base.OnSizeChanged(e);
        }
    }
}
