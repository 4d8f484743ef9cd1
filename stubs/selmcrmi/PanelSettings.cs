// Stand-in for the console's settings library (selmcrmi.PanelSettings): the dashboard views and the
// panels each one shows, read from settings_views.xml in the data folder.
using System;
using System.Collections.Generic;
using System.Xml;

namespace selmcrmi.PanelSettings
{
    /// <summary>
    /// Each call rereads settings_views.xml and picks the first View whose Id matches, or throws
    /// ArgumentException; panels keep document order, Expanded is true unless the attribute is
    /// exactly "false", and a missing number or Guid makes its parse throw.
    /// </summary>
    public class ViewInfo
    {
        public string Id { get; set; }
        public int Cols { get; set; }
    }

    public class PanelInfo
    {
        private readonly List<Guid> dependencies = new List<Guid>();

        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Column { get; set; }
        public int Height { get; set; }
        public int ColumnSpan { get; set; }
        public bool Expanded { get; set; }

        /// <summary>Ids of the panels that follow this one when it is collapsed or expanded.</summary>
        public List<Guid> Dependencies
        {
            get { return dependencies; }
        }
    }

    public class PanelManager
    {
        public ViewInfo GetViewInfo(string viewId)
        {
            XmlElement view = FindView(viewId);
            ViewInfo info = new ViewInfo();
            info.Id = view.GetAttribute("Id");
            info.Cols = int.Parse(view.GetAttribute("Cols"));
            return info;
        }

        public List<PanelInfo> GetPanelInfosForView(string viewId)
        {
            List<PanelInfo> infos = new List<PanelInfo>();
            foreach (XmlElement panel in FindView(viewId).SelectNodes("Panel"))
            {
                PanelInfo info = new PanelInfo();
                info.Id = new Guid(panel.GetAttribute("Id"));
                info.Name = panel.GetAttribute("Name");
                info.Column = int.Parse(panel.GetAttribute("Column"));
                info.Height = int.Parse(panel.GetAttribute("Height"));
                info.ColumnSpan = int.Parse(panel.GetAttribute("ColumnSpan"));
                info.Expanded = panel.GetAttribute("Expanded") != "false";
                foreach (XmlElement dependency in panel.SelectNodes("Dependency"))
                {
                    info.Dependencies.Add(new Guid(dependency.InnerText));
                }
                infos.Add(info);
            }
            return infos;
        }

        private static XmlElement FindView(string viewId)
        {
            foreach (XmlElement view in Config.LoadSettings("settings_views.xml").SelectNodes("/Views/View"))
            {
                if (view.GetAttribute("Id") == viewId)
                {
                    return view;
                }
            }
            throw new ArgumentException("No such view: " + viewId);
        }
    }
}
