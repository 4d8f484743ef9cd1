// Stand-in for DevExpress Utils (DevExpress.Utils.ToolTipController): ShowHint shows the text in a
// small borderless window beside the mouse pointer (a Form named "ToolTipControllerHint" whose Text
// is the hint, so it is listed in Application.OpenForms while shown); HideHint hides it.
// SetToolTip hands on to a WinForms ToolTip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipController : Component
    {
        private HintWindow hint;
        private ToolTip toolTip;

        public void ShowHint(string toolTip)
        {
            if (hint == null || hint.IsDisposed)
            {
                hint = new HintWindow();
            }
            hint.ShowText(toolTip ?? "", Cursor.Position);
        }

        public void HideHint()
        {
            if (hint != null && !hint.IsDisposed && hint.Visible)
            {
                hint.Hide();
            }
        }

        public void SetToolTip(Control control, string toolTip)
        {
            if (this.toolTip == null)
            {
                this.toolTip = new ToolTip();
            }
            this.toolTip.SetToolTip(control, toolTip);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (hint != null)
                {
                    hint.Dispose();
                }
                if (toolTip != null)
                {
                    toolTip.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private class HintWindow : Form
        {
            private readonly Label label;

            public HintWindow()
            {
                Name = "ToolTipControllerHint";
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
                BackColor = SystemColors.Info;
                label = new Label();
                label.AutoSize = true;
                label.ForeColor = SystemColors.InfoText;
                label.Location = new Point(3, 3);
                Controls.Add(label);
            }

            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }

            public void ShowText(string text, Point pointer)
            {
                Text = text;
                label.Text = text;
                Size preferred = label.PreferredSize;
                Bounds = new Rectangle(pointer.X + 12, pointer.Y + 18, preferred.Width + 6, preferred.Height + 6);
                if (!Visible)
                {
                    Show();
                }
            }
        }
    }
}
