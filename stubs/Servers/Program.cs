// Stand-in servers for the outside servers that the Status page talks to, one mode per server:
//   mono Servers.exe sql <dataFolder>    SQL Server (TDS on loopback, over SQLite), see SqlServer.cs
//   mono Servers.exe whois <dataFolder> [port]    WHOIS on loopback, from whois.xml, see WhoisServer.cs
//   mono Servers.exe monitor <dataFolder> <inputFile>    the monitoring service, see MonitorService.cs
using System;

namespace Servers
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string mode = args.Length > 0 ? args[0] : "";
            switch (mode)
            {
                case "sql":
                    return SqlServer.Run(args);
                case "whois":
                    return WhoisServer.Run(args);
                case "monitor":
                    return MonitorService.Run(args);
                default:
                    Console.Error.WriteLine("usage: mono Servers.exe sql|whois|monitor <dataFolder>");
                    return 2;
            }
        }
    }
}
