// Stand-in for the console's view header strip (CommonUtils.Panels.HeaderPanelBorder): a thin bar
// with a help button and a console button.
using System;
using System.Windows.Forms;

namespace CommonUtils.Panels
{
    public class HeaderPanelBorder : Panel
    {
        private readonly Button btnHelp = new Button();
        private readonly Button btnConsole = new Button();

        public event EventHandler ShowHelpClick;
        public event EventHandler ShowQLConsoleClick;

        public HeaderPanelBorder()
        {
            Height = 28;
            btnHelp.Name = "btnHelp";
            btnHelp.Text = "Help";
            btnHelp.Dock = DockStyle.Right;
            btnHelp.Click += delegate(object sender, EventArgs e)
            {
                if (ShowHelpClick != null)
                {
                    ShowHelpClick(this, e);
                }
            };
            btnConsole.Name = "btnConsole";
            btnConsole.Text = "Computers";
            btnConsole.Dock = DockStyle.Right;
            btnConsole.AutoSize = true;
            btnConsole.Click += delegate(object sender, EventArgs e)
            {
                if (ShowQLConsoleClick != null)
                {
                    ShowQLConsoleClick(this, e);
                }
            };
            Controls.Add(btnConsole);
            Controls.Add(btnHelp);
        }
    }
}
