// Stand-in for the third-party check-box combo (namespace PresentationControls): the ComboBox
// base whose drop-down is a control of its own (CheckBoxComboBox fills it with check boxes)
// instead of the plain item list.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PresentationControls
{
    public class PopupComboBox : ComboBox
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        private readonly Panel dropDownPanel;
        private readonly ToolStripControlHost dropDownHost;
        private readonly ToolStripDropDown dropDown;
        // When the drop-down last closed: the click on the combo that closed it must not open
        // it again.
        private DateTime closedAt = DateTime.MinValue;

        /// <summary>Raised with the combo as sender when the drop-down closes.</summary>
        public event EventHandler OnPopupClosed;

        public PopupComboBox()
        {
            dropDownPanel = new Panel();
            dropDownPanel.AutoScroll = true;
            dropDownPanel.BackColor = SystemColors.Window;
            dropDownPanel.Margin = Padding.Empty;

            dropDownHost = new ToolStripControlHost(dropDownPanel);
            dropDownHost.AutoSize = false;
            dropDownHost.Margin = Padding.Empty;
            dropDownHost.Padding = Padding.Empty;
            dropDownHost.ControlAlign = ContentAlignment.TopLeft;

            dropDown = new ToolStripDropDown();
            dropDown.AutoSize = false;
            dropDown.Padding = Padding.Empty;
            dropDown.Items.Add(dropDownHost);
            dropDown.Closed += new ToolStripDropDownClosedEventHandler(dropDown_Closed);
        }

        /// <summary>The drop-down; Visible while it is open.</summary>
        public ToolStripDropDown DropDownControl
        {
            get { return dropDown; }
        }

        /// <summary>The panel shown in the drop-down, for the subclass to fill.</summary>
        protected Panel DropDownPanel
        {
            get { return dropDownPanel; }
        }

        /// <summary>Lays out DropDownPanel's content and returns the drop-down's size.</summary>
        protected virtual Size LayoutDropDown()
        {
            return new Size(Width, 100);
        }

        private void ShowDropDown()
        {
            if (dropDown.Visible)
                return;
            dropDownPanel.Font = Font;
            Size size = LayoutDropDown();
            dropDownPanel.Size = size;
            dropDownHost.Size = size;
            dropDown.Size = size;
            dropDown.Show(this, new Point(0, Height));
        }

        protected override void WndProc(ref Message m)
        {
            // A click on the combo itself (its button; the text part is an edit box of its own)
            // opens or closes the drop-down instead of the plain list.
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK)
            {
                if (!Focused)
                    Focus();
                if (dropDown.Visible)
                    dropDown.Close();
                else if ((DateTime.UtcNow - closedAt).TotalMilliseconds > 300)
                    ShowDropDown();
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnResize(EventArgs e)
        {
            // Mono keeps the text scrolled as it was when the box was narrower: a box anchored to
            // grow that got its text while one pixel wide shows none. Back to the start.
            base.OnResize(e);
            if (!Focused)
                Select(0, 0);
        }

        protected override void OnDropDown(EventArgs e)
        {
            // The plain list, opened from the keyboard or through DroppedDown, is swapped for the
            // drop-down.
            base.OnDropDown(e);
            BeginInvoke(new MethodInvoker(delegate
            {
                DroppedDown = false;
                ShowDropDown();
            }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                dropDown.Dispose();
            base.Dispose(disposing);
        }

        private void dropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            closedAt = DateTime.UtcNow;
            if (OnPopupClosed != null)
                OnPopupClosed(this, EventArgs.Empty);
        }
    }
}
