// Stand-in for the host console framework (LandetroAppFramework.UI.PageControl): a page with its
// navigation column on the left, a splitter and the content panel.
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    public class PageControl : UserControl
    {
        protected Panel navigationControl;
        protected Panel panelPlaceHolder;
        protected Splitter splitter;
        protected Panel panelPageContent;

        private IFramework framework;

        public PageControl()
        {
            navigationControl = new Panel();
            panelPlaceHolder = new Panel();
            splitter = new Splitter();
            panelPageContent = new Panel();

            navigationControl.SuspendLayout();
            SuspendLayout();
            panelPlaceHolder.Dock = DockStyle.Fill;
            panelPlaceHolder.Name = "panelPlaceHolder";
            navigationControl.BackColor = SystemColors.Window;
            navigationControl.Dock = DockStyle.Left;
            navigationControl.Width = 200;
            navigationControl.Name = "navigationControl";
            navigationControl.Controls.Add(panelPlaceHolder);
            splitter.Dock = DockStyle.Left;
            splitter.Name = "splitter";
            panelPageContent.Dock = DockStyle.Fill;
            panelPageContent.Name = "panelPageContent";
            Controls.Add(panelPageContent);
            Controls.Add(splitter);
            Controls.Add(navigationControl);
            navigationControl.ResumeLayout(false);
            ResumeLayout(false);
        }

        public IFramework Framework
        {
            get { return framework; }
            set { framework = value; }
        }

        /// <summary>Width of the navigation column.</summary>
        public int SplitterPosition
        {
            get { return navigationControl.Width; }
            set { navigationControl.Width = value; }
        }

        public virtual void OnSelect()
        {
        }

        public virtual void OnLeave()
        {
        }

        public virtual void OnClose()
        {
        }

        public virtual object OnRequest(string senderId, string method, params object[] list)
        {
            return null;
        }
    }
}
