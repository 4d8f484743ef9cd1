// Stand-in for the host console framework's navigation column controls
// (LandetroAppFramework.UI): a panel of action links and a plain navigation panel.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>A link in an actions panel; StartsGroup leaves a gap above it.</summary>
    public class ActionLinkLabel : LinkLabel
    {
        public bool StartsGroup { get; set; }
    }

    /// <summary>A panel that stacks its action links from the top.</summary>
    public class ActionsNavigationPanel : Panel
    {
        private readonly List<ActionLinkLabel> actionsList = new List<ActionLinkLabel>();

        public ActionsNavigationPanel()
        {
            Padding = new Padding(8, 6, 8, 6);
        }

        public List<ActionLinkLabel> ActionsList
        {
            get { return actionsList; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int top = Padding.Top;
            foreach (ActionLinkLabel link in actionsList)
            {
                if (link.Parent != this)
                {
                    Controls.Add(link);
                }
                if (link.StartsGroup)
                {
                    top += 8;
                }
                link.AutoSize = true;
                link.Location = new Point(Padding.Left, top);
                top += link.Height + 2;
            }
            base.OnLayout(levent);
        }
    }

    public class NavigationPanel : Panel
    {
    }
}
