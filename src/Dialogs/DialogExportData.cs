/*
 * Shows a fixed dialog with a file name box prefilled to the user's documents folder, a Browse
 * button, and Export and Cancel buttons. Export opens the chosen file, hands the writer to the
 * subclass's WriteData, and closes the dialog with OK only after the writer has been disposed.
 * Subclasses build their fields with Field. Enter presses Export and Escape presses Cancel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LANDETROLog = LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.Dialogs
{
    /// <summary>
    /// A dialog that writes some of the page's data to a comma-separated file that the user picks.
    /// </summary>
    public abstract class DialogExportData : Form
    {
        private readonly TextBox txtFileName = new TextBox();
        private readonly Button btnBrowse = new Button();
        private readonly Button btnExport = new Button();
        private readonly Button btnCancel = new Button();

        protected DialogExportData(string defaultFileName)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(440, 90);

            Label lblFileName = new Label();
            lblFileName.Text = "Export to file:";
            lblFileName.AutoSize = true;
            lblFileName.Location = new Point(10, 14);
            txtFileName.Name = "txtFileName";
            txtFileName.SetBounds(100, 10, 240, 21);
            txtFileName.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), defaultFileName);
            btnBrowse.Text = "Browse...";
            btnBrowse.SetBounds(350, 9, 80, 23);
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            btnExport.Name = "btnExport";
            btnExport.Text = "Export";
            btnExport.SetBounds(270, 55, 75, 23);
            btnExport.Click += new EventHandler(btnExport_Click);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(355, 55, 75, 23);
            Controls.AddRange(new Control[] { lblFileName, txtFileName, btnBrowse, btnExport, btnCancel });
            AcceptButton = btnExport;
            CancelButton = btnCancel;
        }

        public string FileName
        {
            get { return txtFileName.Text; }
            set { txtFileName.Text = value; }
        }

        /// <summary>Writes the header line and one line per record.</summary>
        protected abstract void WriteData(TextWriter writer);

        /// <summary>Quotes a field for a comma-separated line.</summary>
        protected static string Field(object value)
        {
            // Every field is wrapped in quotes and inner quotes are doubled, so commas and quotes
            // in a value stay inside one field. For example, a"b becomes "a""b", and null becomes
            // an empty quoted field.
            return "\"" + Convert.ToString(value).Replace("\"", "\"\"") + "\"";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                // The save dialog starts from the current name; if the choice is cancelled, the
                // box keeps its text.
                dialog.FileName = txtFileName.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFileName.Text = dialog.FileName;
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The writer replaces any existing file, and it is disposed, which flushes it,
                // before the result is set.
                using (StreamWriter writer = new StreamWriter(txtFileName.Text))
                {
                    WriteData(writer);
                }
                // Setting DialogResult closes the modal dialog with OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failure in opening the file or in WriteData is logged and shown, and the
                // dialog stays open so another name can be tried. Whatever WriteData had written
                // before the failure stays in the file.
                LANDETROLog.LogError("Exception: {0}", ex.Message);
                CommonUtils.MsgBox.Show(this, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
