// Stand-in for the host console framework's tool-strip look (LandetroAppFramework.UI.ToolStrips):
// the two renderers and the colour table the panels read.
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI.ToolStrips
{
    public class ContextMenuStripRenderer : ToolStripProfessionalRenderer
    {
    }

    public class SecondaryToolStripRendered : ToolStripProfessionalRenderer
    {
    }

    public static class DisplayInformation
    {
        public static readonly FrameworkColorTable ColorTable = new FrameworkColorTable();
    }

    public class FrameworkColorTable : ProfessionalColorTable
    {
        public Color TabStripBackground
        {
            get { return SystemColors.Control; }
        }
    }
}
