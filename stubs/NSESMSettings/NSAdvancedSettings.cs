// Stand-in for the console's advanced settings (NSESMSettings.NSAdvancedSettings): the monitor
// client port and the syslog and SNMP trap listener settings, read from the Advanced section of
// settings.xml in the data folder.
namespace NSESMSettings
{
    public static class NSAdvancedSettings
    {
        private static string Get(string path)
        {
            return selmcrmi.Config.GetSetting("/Settings/Advanced/" + path);
        }

        public static class NSMonitor
        {
            public static class O_Monitor
            {
                public static string ClientPort
                {
                    get { return Get("Monitor/ClientPort"); }
                }
            }
        }

        public static class NSSyslogSettings
        {
            public static class O_SyslogSettings
            {
                public static string Enabled
                {
                    get { return Get("Syslog/Enabled"); }
                }

                public static string Port
                {
                    get { return Get("Syslog/Port"); }
                }

                public static bool TCPEnabled
                {
                    get { return Get("Syslog/TCPEnabled") == "1"; }
                }

                public static int TCPPort
                {
                    get { return int.Parse(Get("Syslog/TCPPort")); }
                }
            }
        }

        public static class NSSnmpTrapsSettings
        {
            public static class O_SnmpTrapsSettings
            {
                public static string Enabled
                {
                    get { return Get("Snmp/Enabled"); }
                }

                public static string Port
                {
                    get { return Get("Snmp/Port"); }
                }

                public static bool TcpEnabled
                {
                    get { return Get("Snmp/TcpEnabled") == "1"; }
                }

                public static int TcpPort
                {
                    get { return int.Parse(Get("Snmp/TcpPort")); }
                }
            }
        }
    }
}
