// Stand-in for the console's settings library (selmcrmi.ComputersSettings and .SQLServerAudit): the
// computers and the audited SQL Server and Oracle servers, read from settings.xml.
using System.Collections.Generic;
using System.Xml;

namespace selmcrmi.ComputersSettings
{
    public class ComputersManager
    {
        public List<string> GetComputerNames()
        {
            List<string> names = new List<string>();
            foreach (XmlElement computer in Config.LoadSettings().SelectNodes("/Settings/Computers/Computer"))
            {
                names.Add(computer.GetAttribute("Name"));
            }
            return names;
        }
    }
}

namespace selmcrmi.SQLServerAudit
{
    public enum SQLServerType
    {
        MsSql,
        Oracle
    }

    public class SQLServerInfo
    {
        public string Name { get; set; }
    }

    public class SQLGroupInfo
    {
        private readonly List<SQLServerInfo> servers = new List<SQLServerInfo>();

        public SQLServerType SqlServerType { get; set; }

        public List<SQLServerInfo> Servers
        {
            get { return servers; }
        }
    }

    public class SQLServerAuditSettings
    {
        private readonly List<SQLGroupInfo> groups = new List<SQLGroupInfo>();

        public List<SQLGroupInfo> Groups
        {
            get { return groups; }
        }
    }

    public static class SQLServerAuditSettingsMgr
    {
        public static SQLServerAuditSettings LoadSettings()
        {
            SQLServerAuditSettings settings = new SQLServerAuditSettings();
            foreach (XmlElement group in Config.LoadSettings().SelectNodes("/Settings/SQLServerAudit/Group"))
            {
                SQLGroupInfo info = new SQLGroupInfo();
                info.SqlServerType = group.GetAttribute("Type") == "Oracle" ? SQLServerType.Oracle : SQLServerType.MsSql;
                foreach (XmlElement server in group.SelectNodes("Server"))
                {
                    SQLServerInfo serverInfo = new SQLServerInfo();
                    serverInfo.Name = server.GetAttribute("Name");
                    info.Servers.Add(serverInfo);
                }
                settings.Groups.Add(info);
            }
            return settings;
        }
    }
}
