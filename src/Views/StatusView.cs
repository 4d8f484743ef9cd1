using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LandetroAppFramework;
using selmcrmi.PanelSettings;
using selmcrmi;

using System.Xml;
using EventsManagerStatus.MonitorPanels;
using Microsoft.Win32;
using CommonUtils.Panels;
using System.ServiceProcess;
using EventsManagerStatus.Properties;
using GFILog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.Views
{
    public partial class StatusView : UserControl
    {
        protected IMonitorPanelsCreator panelsCreator = null;
        private IFramework framework = null;

        protected List<MonitorPanel> panelsList = new List<MonitorPanel>();
        protected PanelManager panelsManager = new PanelManager();
        private string viewInfoId;

        #region Properties

        public IFramework Framework
        {
            get
            {
                return framework;
            }
            set
            {
                framework = value;
            }
        }

        protected string ViewInfoId
        {
            get
            {
                return viewInfoId;
            }
            set
            {
                viewInfoId = value;
                // Every assignment adds columns and panels to the dashboardControl without
                // removing existing ones. panelsCreator should be set before this runs, since each
                // panel copies it.
                AddPanels(viewInfoId);
            }
        }

        public List<MonitorPanel> PanelsList
        {
            get
            {
                return panelsList;
            }
            set
            {
                panelsList = value;
            }
        }

        #endregion

        // This value is not used
        private string helpTopicGeneral;
        
        // Contains the part of the path to the help file, not including the HomeFolder base path.
        // Set by LoadHelpTopicValue();
        private string helpFile;

        public StatusView()
        {
            InitializeComponent();
        }

        // Page header title, description, and image are exposed as properties
        public string Title
        {
            get { return pageHeader.Title; }
            set { pageHeader.Title = value; }
        }

        public string TitleDescription
        {
            get { return pageHeader.Description; }
            set { pageHeader.Description = value; }
        }

        public Bitmap TitleImage
        {
            get { return pageHeader.ImageMain; }
            set { pageHeader.ImageMain = value; }
        }

        ///////////// Methods /////////////

        // Open the help page with the appropriate topic pre-selected
        private void LaunchHelp(string topicId)
        {
            string attribVal = LoadHelpTopicValue(topicId);

            // It's unknown which style the topic will be, so use Topic ID by 
            // default and fall back to keyword if that fails
            bool useId = true;

            try
            {
                // Empty text or a value outside the Int32 range also throws, so those cases use
                // the keyword call.
                Convert.ToInt32(attribVal); // This will fail if value is alpha
            }
            catch
            {
                useId = false;
            }

            if (useId)
            {
                Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, attribVal);
            }
            else
            {
                Help.ShowHelp(this, helpFile, attribVal);
            }
        }

        // Open the XML file containing the Help Topic Ids and return the correct Id
        // string for a specific topic
        private string LoadHelpTopicValue(string topicID)
        {
            GlobalConfig helpFileLoc = new GlobalConfig();
            string helpTopicConfigFile = helpFileLoc.DataFolder + @"\toolcfg_helpTopics.xml";
            string attribVal = "";

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, no external DTDs or entities are fetched while loading.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(helpTopicConfigFile);
                // helpFile is assigned only when the file loads and both lookups succeed. If they
                // fail, it keeps its earlier value.
                helpFile = helpFileLoc.HomeFolder + GetHelpTopicValue(xmlDoc, "HelpFile");
                attribVal = GetHelpTopicValue(xmlDoc, topicID);
            }
            catch (Exception e)
            {
                GFILog.LogError(e.Message);
            }
            return attribVal;
        }

        // Searches for a specific node of the help topics file and
        // returns its innerText
        private string GetHelpTopicValue(XmlDocument xmlDoc, string name)
        {
            string searchString = "/HelpTopics/" + name;
            XmlNode selectedNode = xmlDoc.SelectSingleNode(searchString);
            if (selectedNode != null)
            {
                // A missing node yields an empty string, never null.
                return selectedNode.InnerText;
            }
            return "";
        }

        // This method is called from the ViewInfoId setter, and is responsible
        // for populating the dashboardControl on the window.
        protected void AddPanels(string viewInfoId)
        {
            try
            {
                GFILog.LogInfo("Adding pannels for view: {0}", viewInfoId);
                ViewInfo info = panelsManager.GetViewInfo(viewInfoId);
                for (int i = 0; i < info.Cols; i++)
                {
                    GFILog.LogInfo("Adding column");
                    // Integer division: 3 columns get 33 percent each, 99 in total. When Cols is 0
                    // the loop body never runs, so nothing is divided by zero.
                    dashboardControl.AddColumn(i.ToString(), SizeType.Percent, 100 / info.Cols);
                }
                List<PanelInfo> infos = panelsManager.GetPanelInfosForView(info.Id);
                Dictionary<Guid, MonitorPanel> dependenciesMapping = new Dictionary<Guid, MonitorPanel>();
                for (int i = 0; i < infos.Count; i++)
                {
                    GFILog.LogInfo("Adding pannel {0}", infos[i].Name);

                    PanelInfo panelInfo = infos[i];
                    try
                    {
                        GFILog.LogInfo("Creating pannel");
                        // MonitorPanel created with reflection for more generic and scaleable code
                        MonitorPanel panel = (MonitorPanel)Activator.CreateInstance(Type.GetType("EventsManagerStatus.MonitorPanels." + panelInfo.Name));
                        // This copies the value panelsCreator holds at this moment, so a later
                        // change to the field doesn't reach panels that already exist.
                        panel.PanelsCreator = panelsCreator;
                        panel.Tag = panelInfo;
                        panel.Expanded = panelInfo.Expanded;
                        panel.Height = panelInfo.Height;
                        panel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
                        panel.TabStop = false;
                        GFILog.LogInfo("Adding pannel");
                        // Column names are "0" to Cols-1 from the loop above, so panelInfo.Column
                        // must fall in that range.
                        dashboardControl.AddPanel(panelInfo.Column.ToString(), panel, panelInfo.Height, panelInfo.ColumnSpan);
                   
                        panelsList.Add(panel);

                        GFILog.LogInfo("Process dependencies");
                        // This if evaluates to false when the panel has its own Guid but
                        // is not dependent on another panel.
                        if (dependenciesMapping.ContainsKey(panelInfo.Id))
                        {
                            // Populate the previously created panel that is dependent
                            // with this panel
                            dependenciesMapping[panelInfo.Id].Dependencies.Add(panel);

                            dependenciesMapping.Remove(panelInfo.Id);
                        }

                        for (int j = 0; j < panelInfo.Dependencies.Count; j++)
                        {
                            // Dictionary.Add throws if two panels list the same Id. The inner
                            // catch then logs it, but this panel is already on the dashboard and
                            // in panelsList.
                            dependenciesMapping.Add(panelInfo.Dependencies[j], panel);
                        }

                    }
                    catch (Exception e)
                    {
                        GFILog.LogException(e);
                    }
                    GFILog.LogInfo("Finished adding pannel.");
                }
            }
            catch (Exception e)
            {
                GFILog.LogException(e);
            }
        }

        // Event handler for the show help click on the HeaderPanelBorder
        private void headerPanelBorder_ShowHelpClick(object sender, EventArgs e)
        {
            try
            {
                // View ids that don't match a case keep this general topic.
                string helpTopic = "GeneralMonitorTopicId";
                switch (viewInfoId)
                {
                    case "General":
                        helpTopic = "GeneralMonitorTopicId";
                        break;
                    case "Job Activity":
                        helpTopic = "JobActivityMonitorTopicId";
                        break;
                    case "Statistics":
                        helpTopic = "StatisticsMonitorTopicId";
                        break;
                    default:
                        break;
                }
                LaunchHelp(helpTopic);
            }
            catch
            {
                return;
            }
        }

        // Event handler for the headerPanelBorder which asks the framework to start the computer selection wizard
        private void headerPanelBorder_ShowQLConsoleClick(object sender, EventArgs e)
        {
            // Framework must be assigned before this button is clicked.
            Framework.SendRequest("idStatusView", "idComputers", "select", false, new object[] { "initWizard" });
        }

    }
}
