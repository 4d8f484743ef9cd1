// Stand-in for the console's settings library (selmcrmi.DbConnections): the database connections,
// read from settings_database.xml in the data folder, and the event store's file storage, read from
// settings.xml.
using System.Xml;

namespace selmcrmi.DbConnections
{
    /// <summary>
    /// Each property reloads its XML file from the data folder on every read, so a changed file
    /// counts at once; MainFileStorage puts the data folder in place of %DATA% in the storage path.
    /// </summary>
    public class DbConnInfo
    {
        public string Server { get; set; }
        public string DbName { get; set; }
        public bool UseWinAuth { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class FileStorageInfo
    {
        public string Path { get; set; }
        public string DbName { get; set; }
    }

    public static class DbConnsMgr
    {
        public static DbConnInfo MainDatabaseConnection
        {
            get { return Read("Main"); }
        }

        public static DbConnInfo BackupDatabaseConnection
        {
            get { return Read("Backup"); }
        }

        public static FileStorageInfo MainFileStorage
        {
            get
            {
                XmlElement storage = (XmlElement)Config.LoadSettings().SelectSingleNode("/Settings/MainFileStorage");
                FileStorageInfo info = new FileStorageInfo();
                info.Path = storage.GetAttribute("Path").Replace("%DATA%", Config.DataFolder);
                info.DbName = storage.GetAttribute("DbName");
                return info;
            }
        }

        private static DbConnInfo Read(string name)
        {
            XmlElement conn = (XmlElement)Config.LoadSettings("settings_database.xml").SelectSingleNode("/DbConnections/" + name);
            DbConnInfo info = new DbConnInfo();
            info.Server = conn.GetAttribute("Server");
            info.DbName = conn.GetAttribute("DbName");
            info.UseWinAuth = conn.GetAttribute("UseWinAuth") == "true";
            info.UserName = conn.GetAttribute("UserName");
            info.Password = conn.GetAttribute("Password");
            return info;
        }
    }
}
