// Stand-in for the console's settings library (selmcrmi.DbStructure): the log tables of the event
// store, read from the LogTables section of settings.xml, in the order listed there.
using System.Collections.Generic;
using System.Xml;

namespace selmcrmi.DbStructure
{
    /// <summary>Kinds of log tables, and the log kinds that maintenance jobs select.</summary>
    public enum LogType
    {
        LT_WINDOWSEVENTLOG,
        LT_OSLOG,
        WINEVENT,
        W3C,
        SYSLOG,
        SNMP,
        MSSQL,
        ORACLESE,
        Event = LT_WINDOWSEVENTLOG,
        Message = LT_OSLOG
    }

    public class LogTableInfo
    {
        public string LogName { get; set; }
        public string TableName { get; set; }
    }

    public static class DbStructureInfo
    {
        public static List<LogTableInfo> GetLogTablesInfo(LogType logType)
        {
            List<LogTableInfo> tables = new List<LogTableInfo>();
            foreach (XmlElement table in Config.LoadSettings().SelectNodes("/Settings/LogTables/LogTable"))
            {
                if ((LogType)System.Enum.Parse(typeof(LogType), table.GetAttribute("Type")) == logType)
                {
                    LogTableInfo info = new LogTableInfo();
                    info.LogName = table.GetAttribute("LogName");
                    info.TableName = table.GetAttribute("TableName");
                    tables.Add(info);
                }
            }
            return tables;
        }
    }
}
