// Stand-in for the console's settings library (selmcrmi): where the data folder is, and the names
// of the dashboard cache files in it. The data folder is the one setting of a run: the
// STATUS_DATA_FOLDER environment variable, else the Data folder beside the program; a host or
// test may also set it.
using System;
using System.IO;
using System.Xml;

namespace selmcrmi
{
    public static class Config
    {
        private static string dataFolder;

        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Environment.GetEnvironmentVariable("STATUS_DATA_FOLDER");
                    if (string.IsNullOrEmpty(dataFolder))
                    {
                        dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
                    }
                }
                return dataFolder;
            }
            set { dataFolder = value; }
        }

        /// <summary>The folder that holds the help file.</summary>
        public static string HomeFolder
        {
            get { return DataFolder + "\\"; }
        }

        public static string DataFolder_OperationalDashboard
        {
            get { return DataFolder + "\\OperationalDashboard"; }
        }

        public static string DashboardDbName
        {
            get { return "dashboard.sdf"; }
        }

        public static string DashboardBlankDbName
        {
            get { return "dashboard_blank.sdf"; }
        }

        public static string DashboardCacheConnectionString
        {
            get { return "Data Source=" + DataFolder_OperationalDashboard + "\\" + DashboardDbName; }
        }

        /// <summary>Loads settings.xml, or another settings file, from the data folder.</summary>
        internal static XmlDocument LoadSettings(string fileName = "settings.xml")
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(Path.Combine(DataFolder, fileName));
            return doc;
        }

        internal static string GetSetting(string xpath, string defaultValue = "")
        {
            XmlNode node = LoadSettings().SelectSingleNode(xpath);
            return node == null ? defaultValue : node.InnerText;
        }
    }

    public class GlobalConfig
    {
        public string DataFolder
        {
            get { return Config.DataFolder; }
        }

        public string HomeFolder
        {
            get { return Config.HomeFolder; }
        }
    }

    /// <summary>Product names and service names, from the Branding section of settings.xml.</summary>
    public class Branding
    {
        public string GetProperty(string name)
        {
            return Config.GetSetting("/Settings/Branding/" + name);
        }
    }

    /// <summary>Whether the console hides event data, from settings.xml.</summary>
    public static class EncryptionSettings
    {
        public static bool AnonymizeData
        {
            get { return Config.GetSetting("/Settings/AnonymizeData", "false") == "true"; }
        }
    }

    public static class FormatUtils
    {
        public static string DateFormatShort
        {
            get { return "d"; }
        }

        public static string DateFormatLong
        {
            get { return "G"; }
        }

        public static string DateFormatExtraLong
        {
            get { return "dddd, dd MMMM yyyy HH:mm:ss"; }
        }
    }
}
