// Stand-in for the third-party check-box combo (namespace PresentationControls): the look given
// to the check boxes of a CheckBoxComboBox. Only what the panels' designer code sets.
using System.Drawing;

namespace PresentationControls
{
    public class CheckBoxProperties
    {
        private Color foreColor = SystemColors.ControlText;

        /// <summary>Text colour of every check box in the drop-down.</summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
    }
}
