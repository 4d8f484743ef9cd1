/*
 * Hosts the Status page in a window the way the console would. The constructor fills the
 * HostFramework's shared objects, subscribes to its status bar and request events, and only then
 * hands the framework to the page. OnShown selects the page, and closing the window leaves the
 * page and then closes it before the form itself closes. Framework events can be raised from any
 * thread, so both handlers go through RunOnUi, which writes to the status strip or the request log
 * on the window's thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonUtils;

namespace EventsManagerStatus.Example
{
    /// <summary>
    /// The console's window: it creates the Status page, hands it the framework, and selects,
    /// leaves and closes it as a console would. Requests to other pages show in the log below.
    /// </summary>
    public class HostWindow : Form
    {
        private readonly HostFramework framework = new HostFramework();
        private readonly EventsManagerStatusView page;
        private readonly TextBox requestsLog = new TextBox();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar statusProgress = new ToolStripProgressBar();

        public HostWindow(string dataFolder)
        {
            Text = "Events Manager - Status";
            Size = new Size(1440, 960);

            // These shared objects are stored before the framework is given to the page further
            // down.
            framework.SetSharedObject("loginUserRightsPolicy", new UserRightsPolicy(dataFolder));
            // The host has no licence, so it has no syslog licence either.
            framework.SetSharedObject("licHasSyslog", false);
            framework.StatusBarChanged += OnStatusBarChanged;
            framework.RequestSent += OnRequestSent;

            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusProgress.Visible = false;
            statusStrip.Items.Add(statusLabel);
            statusStrip.Items.Add(statusProgress);

            requestsLog.Name = "requestsLog";
            requestsLog.Multiline = true;
            requestsLog.ReadOnly = true;
            requestsLog.ScrollBars = ScrollBars.Vertical;
            requestsLog.Dock = DockStyle.Bottom;
            requestsLog.Height = 90;

            // The page is added to the window's controls before the log and the status strip.
            // Docking then lets those two take the bottom edge first, and the page fills only the
            // space that is left.
            page = new EventsManagerStatusView();
            page.Framework = framework;
            page.Dock = DockStyle.Fill;

            Controls.Add(page);
            Controls.Add(requestsLog);
            Controls.Add(statusStrip);
        }

        public HostFramework Framework
        {
            get { return framework; }
        }

        public EventsManagerStatusView Page
        {
            get { return page; }
        }

        public TextBox RequestsLog
        {
            get { return requestsLog; }
        }

        public string StatusText
        {
            get { return statusLabel.Text; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            page.OnSelect();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The page is left before it is closed, and both happen before the base class raises
            // FormClosing.
            page.OnLeave();
            page.OnClose();
            base.OnFormClosing(e);
        }

        private void OnStatusBarChanged(string text, int progress, bool showProgress)
        {
            RunOnUi(delegate
            {
                statusLabel.Text = text;
                statusProgress.Visible = showProgress;
                // The progress bar rejects values outside 0 to 100, so the value is clamped. A
                // progress of -1, meaning none, is stored as 0, and 150 is stored as 100.
                statusProgress.Value = Math.Max(0, Math.Min(100, progress));
            });
        }

        private void OnRequestSent(string line)
        {
            RunOnUi(delegate
            {
                requestsLog.AppendText(line + Environment.NewLine);
            });
        }

        /// <summary>
        /// Invoke is synchronous, so a background thread that raises a framework event waits until
        /// the control has been updated on the window's thread.
        /// </summary>
        private void RunOnUi(MethodInvoker action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
