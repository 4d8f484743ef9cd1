using CommonUtils;
using CommonUtils.Panels;
using LandetroAppFramework.UI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EventsManagerStatus.Views
{
    partial class StatusView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusView));
            this.pageHeader = new LandetroAppFramework.UI.PageHeader();
            this.dashboardControl = new LandetroAppFramework.UI.DashboardControl();
            this.panelMain = new System.Windows.Forms.Panel();
            this.headerPanelBorder = new CommonUtils.Panels.HeaderPanelBorder();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageHeader
            // 
            this.pageHeader.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pageHeader, "pageHeader");
            this.pageHeader.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeader.ImageMain = global::EventsManagerStatus.Properties.Resources.monitor32;
            this.pageHeader.MinimumSize = new System.Drawing.Size(100, 50);
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            // 
            // dashboardControl
            // 
            resources.ApplyResources(this.dashboardControl, "dashboardControl");
            this.dashboardControl.BackColor = System.Drawing.Color.White;
            this.dashboardControl.Name = "dashboardControl";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.dashboardControl);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // headerPanelBorder
            // 
            this.headerPanelBorder.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.headerPanelBorder, "headerPanelBorder");
            this.headerPanelBorder.Name = "headerPanelBorder";
            this.headerPanelBorder.ShowHelpClick += new System.EventHandler(this.headerPanelBorder_ShowHelpClick);
            this.headerPanelBorder.ShowQLConsoleClick += new System.EventHandler(this.headerPanelBorder_ShowQLConsoleClick);
            // 
            // StatusView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.pageHeader);
            this.Controls.Add(this.headerPanelBorder);
            this.Name = "StatusView";
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private PageHeader pageHeader;
        protected DashboardControl dashboardControl;
        protected Panel panelMain;
        private HeaderPanelBorder headerPanelBorder;
    }
}
