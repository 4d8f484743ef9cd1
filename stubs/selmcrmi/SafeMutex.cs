// Stand-in for the console's settings library (selmcrmi.SafeMutex and ConfigMgr): the named
// mutexes that the listeners of the monitoring service hold while they run are answered from the
// stand-in service's state, a pid file per mutex in the data folder's services folder.
using System;
using System.IO;
using System.ServiceProcess;

namespace selmcrmi
{
    public static class SafeMutex
    {
        public const string SYSLOG_SERVER_TCP = "SyslogServerTcp";
        public const string SYSLOG_SERVER_UDP = "SyslogServerUdp";
        public const string SNMP_SERVER_TCP = "SnmpServerTcp";
        public const string SNMP_SERVER_UDP = "SnmpServerUdp";

        public static bool MutexExists(string name)
        {
            return ServiceController.IsRunning(name);
        }
    }

    public static class ConfigMgr
    {
        /// <summary>When the monitoring service last wrote its state.</summary>
        public static DateTime LastServiceActivity
        {
            get
            {
                string pidFile = ServiceController.PidFile(new Branding().GetProperty("ServiceName"));
                return File.Exists(pidFile) ? File.GetLastWriteTime(pidFile) : DateTime.MinValue;
            }
        }

        /// <summary>The settings are files that are written as they change, so there is nothing to flush.</summary>
        public static void FlushSettings()
        {
        }
    }
}
