// Stand-in for the monitoring service (a plain stand-in: it scans nothing).
//   mono Servers.exe monitor <dataFolder> <inputFile>
// publishes monitorop.MonitorDataProvider over .NET Remoting IPC at
// ipc://localhost:{MonitorDataManager.MONITOR_DATA_PROVIDER_PORT}/{MonitorDataManager.MONITOR_DATA_PROVIDER_URI},
// and while it runs writes its pid into <dataFolder>/services/<ServiceName>.pid and one pid file
// per listener that settings.xml enables (SyslogServerUdp/Tcp, SnmpServerUdp/Tcp), which the
// service-manager stand-in and selmcrmi.SafeMutex read.
// The input file holds one element per record, each with the second (At, counted from the first
// observer's registration) at which it is sent to every registered observer:
//   <MachineStats>, <Message>, <SyslogMessagesInfo>, <JobInfo>, <MaintenanceJobInfo>: the other
//     attributes are the properties of the monitorop.MonitorData type of that name; TimeStamp is
//     the time of sending unless given; a date given as "now" is the time of sending;
//   <Reset Machine="..."/>: OnResetMonitorData; <Stop/>: OnStopMonitor, then the service stops.
// Machine stats and messages go into the statistics store of the data folder as well. After the
// last record the service runs until it is stopped or killed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using monitorop;
using monitorop.MonitorData;
using NSESMSettings;

namespace Servers
{
    internal static class MonitorService
    {
        private static readonly List<string> pidFiles = new List<string>();

        public static int Run(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: mono Servers.exe monitor <dataFolder> <inputFile>");
                return 2;
            }
            selmcrmi.Config.DataFolder = Path.GetFullPath(args[1]);
            XmlDocument input = new XmlDocument();
            input.XmlResolver = null;
            input.Load(args[2]);

            IDictionary properties = new Hashtable();
            properties["portName"] = "localhost:" + MonitorDataManager.MONITOR_DATA_PROVIDER_PORT;
            ChannelServices.RegisterChannel(new IpcChannel(properties, null, null), false);
            MonitorDataProvider provider = new MonitorDataProvider();
            RemotingServices.Marshal(provider, MonitorDataManager.MONITOR_DATA_PROVIDER_URI);

            WritePidFile(new selmcrmi.Branding().GetProperty("ServiceName"));
            if (NSAdvancedSettings.NSSyslogSettings.O_SyslogSettings.Enabled == "1") WritePidFile(selmcrmi.SafeMutex.SYSLOG_SERVER_UDP);
            if (NSAdvancedSettings.NSSyslogSettings.O_SyslogSettings.TCPEnabled) WritePidFile(selmcrmi.SafeMutex.SYSLOG_SERVER_TCP);
            if (NSAdvancedSettings.NSSnmpTrapsSettings.O_SnmpTrapsSettings.Enabled == "1") WritePidFile(selmcrmi.SafeMutex.SNMP_SERVER_UDP);
            if (NSAdvancedSettings.NSSnmpTrapsSettings.O_SnmpTrapsSettings.TcpEnabled) WritePidFile(selmcrmi.SafeMutex.SNMP_SERVER_TCP);
            Console.WriteLine("Monitoring service stand-in ready (data {0}, input {1})", selmcrmi.Config.DataFolder, args[2]);

            while (provider.ObserversCount == 0)
            {
                Thread.Sleep(100);
            }
            XMLStatisticsWriter store = new XMLStatisticsWriter(true);
            Stopwatch clock = Stopwatch.StartNew();
            foreach (XmlElement record in input.DocumentElement.SelectNodes("*"))
            {
                double at = record.HasAttribute("At") ? double.Parse(record.GetAttribute("At"), System.Globalization.CultureInfo.InvariantCulture) : 0;
                while (clock.Elapsed.TotalSeconds < at)
                {
                    Thread.Sleep(50);
                }
                Send(provider, store, record);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void WritePidFile(string name)
        {
            string file = ServiceController.PidFile(name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, Process.GetCurrentProcess().Id.ToString());
            pidFiles.Add(file);
        }

        private static void Send(MonitorDataProvider provider, XMLStatisticsWriter store, XmlElement record)
        {
            switch (record.Name)
            {
                case "MachineStats":
                    MachineStats stats = Read<MachineStats>(record);
                    store.AddMachineStats(stats);
                    provider.Notify(observer => observer.OnMachineStats(stats));
                    break;
                case "Message":
                    Message message = Read<Message>(record);
                    List<Message> messages = store.DeseralizeMessages();
                    messages.Add(message);
                    store.SerializeMessages(messages);
                    provider.Notify(observer => observer.OnMessage(message));
                    break;
                case "SyslogMessagesInfo":
                    ServerMessageInfo info = Read<ServerMessageInfo>(record);
                    provider.Notify(observer => observer.OnSyslogMessagesInfo(info));
                    break;
                case "JobInfo":
                    JobInfo job = Read<JobInfo>(record);
                    provider.Notify(observer => observer.OnJobInfo(job));
                    break;
                case "MaintenanceJobInfo":
                    MaintenanceJobInfo maintenance = Read<MaintenanceJobInfo>(record);
                    provider.Notify(observer => observer.OnMaintenanceJobInfo(maintenance));
                    break;
                case "Reset":
                    provider.Notify(observer => observer.OnResetMonitorData(record.GetAttribute("Machine")));
                    break;
                case "Stop":
                    provider.Notify(observer => observer.OnStopMonitor());
                    foreach (string file in pidFiles)
                    {
                        File.Delete(file);
                    }
                    Console.WriteLine("Monitoring service stand-in stopped");
                    Environment.Exit(0);
                    break;
            }
        }

        /// <summary>A record of that type, its properties set from the element's attributes.</summary>
        private static T Read<T>(XmlElement record) where T : new()
        {
            T item = new T();
            PropertyInfo timeStamp = typeof(T).GetProperty("TimeStamp");
            if (timeStamp != null)
            {
                timeStamp.SetValue(item, DateTime.Now, null);
            }
            foreach (XmlAttribute attribute in record.Attributes)
            {
                PropertyInfo property = typeof(T).GetProperty(attribute.Name);
                if (property == null)
                {
                    continue;
                }
                Type type = property.PropertyType;
                object value;
                if (type.IsEnum)
                    value = Enum.Parse(type, attribute.Value);
                else if (type == typeof(Guid))
                    value = new Guid(attribute.Value);
                else if (type == typeof(DateTime))
                    value = attribute.Value == "now" ? DateTime.Now : DateTime.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture);
                else
                    value = Convert.ChangeType(attribute.Value, type, System.Globalization.CultureInfo.InvariantCulture);
                property.SetValue(item, value, null);
            }
            return item;
        }
    }
}
