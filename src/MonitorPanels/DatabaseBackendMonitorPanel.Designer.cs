namespace EventsManagerStatus.MonitorPanels
{
    partial class DatabaseBackendMonitorPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label lblPlaceHolder;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.Label lblDatabaseValue;
        private System.Windows.Forms.Label lblServerValue;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRefreshData;
        private System.Windows.Forms.ToolTip ttBackendStatus;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseBackendMonitorPanel));
            this.panel = new System.Windows.Forms.Panel();
            this.lblDatabaseValue = new System.Windows.Forms.Label();
            this.lblServerValue = new System.Windows.Forms.Label();
            this.lblPlaceHolder = new System.Windows.Forms.Label();
            this.lblLoading = new System.Windows.Forms.Label();
            this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
            this.ttBackendStatus = new System.Windows.Forms.ToolTip(this.components);
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.lblDatabaseValue);
            this.panel.Controls.Add(this.lblServerValue);
            this.panel.Controls.Add(this.lblPlaceHolder);
            this.panel.Name = "panel";
            // 
            // lblDatabaseValue
            // 
            resources.ApplyResources(this.lblDatabaseValue, "lblDatabaseValue");
            this.lblDatabaseValue.AutoEllipsis = true;
            this.lblDatabaseValue.Name = "lblDatabaseValue";
            // 
            // lblServerValue
            // 
            resources.ApplyResources(this.lblServerValue, "lblServerValue");
            this.lblServerValue.AutoEllipsis = true;
            this.lblServerValue.Name = "lblServerValue";
            // 
            // lblPlaceHolder
            // 
            resources.ApplyResources(this.lblPlaceHolder, "lblPlaceHolder");
            this.lblPlaceHolder.Name = "lblPlaceHolder";
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // backgroundWorkerRefreshData
            // 
            this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
            // 
            // DatabaseBackendMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.lblLoading);
            this.Image = global::EventsManagerStatus.Properties.Resources.dbconfig;
            this.Name = "DatabaseBackendMonitorPanel";
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.Controls.SetChildIndex(this.lblLoading, 0);
            this.Controls.SetChildIndex(this.panel, 0);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
