// Stand-in for the console's message box (CommonUtils.MsgBox): a small modal window named "MsgBox"
// with the message in a label and the buttons asked for.
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils
{
    public static class MsgBox
    {
        public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form form = new Form())
            {
                form.Name = "MsgBox";
                form.Text = Application.ProductName;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(360, 110);
                Label label = new Label();
                label.Name = "lblMessage";
                label.Text = text;
                label.SetBounds(12, 12, 336, 56);
                form.Controls.Add(label);
                FlowLayoutPanel buttonsPanel = new FlowLayoutPanel();
                buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
                buttonsPanel.Dock = DockStyle.Bottom;
                buttonsPanel.Height = 36;
                form.Controls.Add(buttonsPanel);
                if (buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel)
                {
                    if (buttons == MessageBoxButtons.YesNoCancel)
                    {
                        AddButton(form, buttonsPanel, "Cancel", DialogResult.Cancel);
                    }
                    AddButton(form, buttonsPanel, "No", DialogResult.No);
                    AddButton(form, buttonsPanel, "Yes", DialogResult.Yes);
                }
                else
                {
                    if (buttons == MessageBoxButtons.OKCancel)
                    {
                        AddButton(form, buttonsPanel, "Cancel", DialogResult.Cancel);
                    }
                    form.AcceptButton = AddButton(form, buttonsPanel, "OK", DialogResult.OK);
                }
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }

        public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, buttons, icon);
        }

        private static Button AddButton(Form form, FlowLayoutPanel panel, string text, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            panel.Controls.Add(button);
            return button;
        }
    }
}
