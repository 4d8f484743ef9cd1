namespace EventsManagerStatus.BackUpJob
{
    partial class DNewBackupJob
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DNewBackupJob));
            this.header1 = new CommonUtils.Wizard.Header();
            this.dataFilter = new EnterpriseMaintenance.Controls.DataFilterControl();
            this.btBackup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // header1
            // 
            this.header1.BackColor = System.Drawing.SystemColors.Control;
            this.header1.CausesValidation = false;
            this.header1.Description = "Move data to backup database";
            this.header1.Image = ((System.Drawing.Image)(resources.GetObject("header1.Image")));
            this.header1.Location = new System.Drawing.Point(0, 0);
            this.header1.Name = "header1";
            this.header1.Size = new System.Drawing.Size(476, 64);
            this.header1.TabIndex = 0;
            this.header1.Title = "Backup logs";
            // 
            // dataFilter
            // 
            this.dataFilter.JobFilters = null;
            this.dataFilter.Location = new System.Drawing.Point(23, 81);
            this.dataFilter.LogTypes = ((System.Collections.Generic.List<selmcrmi.DbStructure.LogType>)(resources.GetObject("dataFilter.LogTypes")));
            this.dataFilter.Name = "dataFilter";
            this.dataFilter.Size = new System.Drawing.Size(431, 164);
            this.dataFilter.TabIndex = 1;
            // 
            // btBackup
            // 
            this.btBackup.Location = new System.Drawing.Point(324, 264);
            this.btBackup.Name = "btBackup";
            this.btBackup.Size = new System.Drawing.Size(130, 23);
            this.btBackup.TabIndex = 2;
            this.btBackup.Text = "Backup and clean now";
            this.btBackup.UseVisualStyleBackColor = true;
            this.btBackup.Click += new System.EventHandler(this.btBackup_Click);
            // 
            // DNewBackupJob
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 299);
            this.Controls.Add(this.btBackup);
            this.Controls.Add(this.dataFilter);
            this.Controls.Add(this.header1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DNewBackupJob";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Backup";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DNewBackupJob_KeyPress);
            this.ResumeLayout(false);
        }

        private CommonUtils.Wizard.Header header1;
        private EnterpriseMaintenance.Controls.DataFilterControl dataFilter;
        private System.Windows.Forms.Button btBackup;
    }
}
