// Stand-in for the console's settings library (selmcrmi.Common.UserManual): the user manual's
// topics, read from toolcfg_helpTopics.xml in the data folder (the help file relative to the home
// folder, then one keyword per topic name), opened with the help viewer.
using System.Windows.Forms;
using System.Xml;

namespace selmcrmi.Common
{
    public static class UserManual
    {
        private static string helpFile;

        /// <summary>The topic's keyword ("" when the file has no such topic); keeps the help file
        /// for LaunchHelp.</summary>
        public static string LoadHelpTopics(string topicId, bool reload)
        {
            XmlDocument topics = Config.LoadSettings("toolcfg_helpTopics.xml");
            helpFile = Config.HomeFolder + topics.SelectSingleNode("/HelpTopics/HelpFile").InnerText;
            XmlNode topic = topics.SelectSingleNode("/HelpTopics/" + topicId);
            return topic == null ? "" : topic.InnerText;
        }

        public static void LaunchHelp(string topic)
        {
            Help.ShowHelp(null, helpFile, topic);
        }
    }
}
