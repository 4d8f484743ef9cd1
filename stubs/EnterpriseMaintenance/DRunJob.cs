// Stand-in for the maintenance job runner window (EnterpriseMaintenance.DRunJob), a plain one: it
// runs nothing, and shows the job it is given (kind, destination, log types, filters) with a Close
// button.
using System.Collections.Generic;
using System.Windows.Forms;
using selmcrmi.ImportExportSettings;

namespace EnterpriseMaintenance
{
    public class DRunJob : Form
    {
        public DRunJob(ImpExpJob job)
        {
            Text = "Run job";
            ClientSize = new System.Drawing.Size(380, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            Label lblJob = new Label();
            lblJob.Name = "lblJob";
            lblJob.Dock = DockStyle.Fill;
            lblJob.Padding = new Padding(10);
            lblJob.Text = "Job: " + job.JobType + " to " + job.DestinationLocType + " \"" + job.DestinationLocation.LocationName + "\"\r\n"
                + "Log types: " + (job.LogTypes == null ? "none" : string.Join(", ", job.LogTypes)) + "\r\n"
                + "Filters: " + (job.Filters == null ? "none" : string.Join("; ", job.Filters));

            Button btnClose = new Button();
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.Dock = DockStyle.Bottom;
            btnClose.DialogResult = DialogResult.OK;
            AcceptButton = btnClose;

            Controls.Add(lblJob);
            Controls.Add(btnClose);
        }
    }
}
