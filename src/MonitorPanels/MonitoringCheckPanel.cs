/*
 * A monitoring panel that, on load, finds a dashboard control by reflection in an assembly beside
 * its own, docks it in pnlClient and hooks a view-events handler onto it. When the dashboard
 * invokes that handler, the panel reads the sender's GetFilter property as a FilterLine list and
 * forwards it through PanelsCreator.SendRequest as "showNSMEvents". Any load failure is logged,
 * and the panel is then left without the dashboard. A help link opens the general monitor help
 * topic.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Drawing;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
    public class MonitoringCheckPanel : MonitorPanel
    {
        private IContainer components;
        private LinkLabel lnkHelp;

        #region Constructors

        public MonitoringCheckPanel()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            LANDETROLog.LogInfo("Loading landetro.NSM.WinForms.dll + landetro.NSM.WinForms.UIs.NSMDashboard control", new object[0]);
            try
            {
                // The DLL is looked up in the same folder as this panel's own assembly.
                string szFileName = this.GetType().Assembly.Location;

                FileInfo fi = new FileInfo(szFileName);
                szFileName = fi.DirectoryName;

                szFileName = Path.Combine(szFileName, "landetro.NSM2012.WinForms.dll");

                Assembly assembly = Assembly.LoadFrom(szFileName);
                Type type = assembly.GetType("landetro.NSM.WinForms.UIs.NSMDashboard");
                // If the type is missing, CreateInstance throws. If the object is not a Control,
                // ctrlUI is null and setting Dock throws. The catch below handles both cases.
                Control ctrlUI = Activator.CreateInstance(type) as Control;
                ctrlUI.Dock = DockStyle.Fill;

                pnlClient.Controls.Add(ctrlUI);

                PropertyInfo pi = type.GetProperty("ViewEventsClickHandler");
                // The dashboard must expose a settable ViewEventsClickHandler property of type
                // EventHandler, or the handler is never attached.
                pi.SetValue(ctrlUI, new EventHandler(btnViewEvents_Click), null);
            }
            catch (Exception ex)
            {
                LANDETROLog.LogException(ex);
            }


        }
        #region Events Handlers
        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                selmcrmi.Common.UserManual.LaunchHelp(selmcrmi.Common.UserManual.LoadHelpTopics("GeneralMonitorTopicId", false));
            }
            catch (Exception ex)
            {
                LANDETROLog.LogException(ex);
            }
        }
        private void btnViewEvents_Click(object sender, EventArgs e)
        {
            List<Filtering.FilterLine> filterLines = null;
            try
            {
                // The sender is expected to be the dashboard exposing GetFilter.
                PropertyInfo pi = sender.GetType().GetProperty("GetFilter");
                filterLines = pi.GetValue(sender, null) as List<Filtering.FilterLine>;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogException(ex);
            }
            // The request is sent even when reading the filter failed, with a null list in that
            // case.
            PanelsCreator.SendRequest("MonitoringCheckPanel", null, "showNSMEvents", new object[] { filterLines });
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lnkHelp = new LinkLabel();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Size = new Size(454, 272);
            // 
            // lnkHelp
            // 
            this.lnkHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lnkHelp.BackColor = Color.FromArgb(231, 235, 247);
            this.lnkHelp.Image = EventsManagerStatus.Properties.Resources.help;
            this.lnkHelp.ImeMode = ImeMode.NoControl;
            this.lnkHelp.LinkBehavior = LinkBehavior.NeverUnderline;
            this.lnkHelp.Location = new Point(420, 4);
            this.lnkHelp.Name = "lnkHelp";
            this.lnkHelp.Size = new Size(16, 16);
            this.lnkHelp.TabIndex = 59;
            this.lnkHelp.TabStop = true;
            this.lnkHelp.Text = "   ";
            this.lnkHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            // 
            // MonitoringCheckPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lnkHelp);
            this.Name = "MonitoringCheckPanel";
            this.Size = new Size(462, 305);
            this.Title = "Monitoring Statistics";
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.Controls.SetChildIndex(this.lnkHelp, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
