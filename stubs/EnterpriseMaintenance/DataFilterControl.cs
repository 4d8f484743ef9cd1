// Stand-in for the maintenance jobs' data filter (EnterpriseMaintenance.Controls.DataFilterControl):
// one check box per log kind that a job selects; LogTypes are the checked kinds (setting it, null
// included, checks those and unchecks the rest), JobFilters the job's filter lines, kept as given.
using System.Collections.Generic;
using System.Windows.Forms;
using Filtering;
using selmcrmi.DbStructure;

namespace EnterpriseMaintenance.Controls
{
    public class DataFilterControl : UserControl
    {
        private static readonly LogType[] kinds = { LogType.WINEVENT, LogType.W3C, LogType.SYSLOG, LogType.SNMP, LogType.MSSQL, LogType.ORACLESE };
        private static readonly string[] texts = { "Windows events", "Text logs (W3C)", "Syslog messages", "SNMP traps", "SQL Server messages", "Oracle server messages" };
        private readonly List<CheckBox> checkBoxes = new List<CheckBox>();

        public DataFilterControl()
        {
            GroupBox group = new GroupBox();
            group.Text = "Log types";
            group.Dock = DockStyle.Fill;
            for (int i = 0; i < kinds.Length; i++)
            {
                CheckBox box = new CheckBox();
                box.Name = "chk" + kinds[i];
                box.Text = texts[i];
                box.Tag = kinds[i];
                box.AutoSize = true;
                box.Location = new System.Drawing.Point(12 + 200 * (i % 2), 22 + 26 * (i / 2));
                checkBoxes.Add(box);
                group.Controls.Add(box);
            }
            Controls.Add(group);
        }

        public List<LogType> LogTypes
        {
            get
            {
                List<LogType> checkedKinds = new List<LogType>();
                foreach (CheckBox box in checkBoxes)
                {
                    if (box.Checked)
                    {
                        checkedKinds.Add((LogType)box.Tag);
                    }
                }
                return checkedKinds;
            }
            set
            {
                foreach (CheckBox box in checkBoxes)
                {
                    box.Checked = value != null && value.Contains((LogType)box.Tag);
                }
            }
        }

        public List<FilterLine> JobFilters { get; set; }
    }
}
