// Stand-in for the monitoring library's statistics store (monitorop.XMLStatisticsWriter): the
// machine stats, today's real-time stats and the operational messages, kept as XML files in the
// data folder (statistics.xml, statistics_rt.xml, messages.xml). The monitoring service stand-in
// writes them through the same class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using monitorop.MonitorData;

namespace monitorop
{
    public class XMLStatisticsWriter
    {
        private static readonly object sync = new object();

        /// <summary>The flag is kept for the callers; the store behaves the same either way.</summary>
        public XMLStatisticsWriter(bool service)
        {
        }

        private static string PathOf(string fileName)
        {
            return Path.Combine(selmcrmi.Config.DataFolder, fileName);
        }

        private static List<T> Load<T>(string fileName)
        {
            lock (sync)
            {
                if (!File.Exists(PathOf(fileName)))
                {
                    return new List<T>();
                }
                using (FileStream stream = File.OpenRead(PathOf(fileName)))
                {
                    return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(stream);
                }
            }
        }

        private static void Save<T>(string fileName, List<T> items)
        {
            lock (sync)
            {
                // Written aside and then put in place, so that another process (the page, the
                // monitoring service stand-in) never reads a half-written file.
                string path = PathOf(fileName);
                using (FileStream stream = File.Create(path + ".new"))
                {
                    new XmlSerializer(typeof(List<T>)).Serialize(stream, items);
                }
                if (File.Exists(path))
                    File.Replace(path + ".new", path, null);
                else
                    File.Move(path + ".new", path);
            }
        }

        /// <summary>The totals of each log of each machine.</summary>
        public List<MachineStats> DeseralizeLogStats()
        {
            return Load<MachineStats>("statistics.xml");
        }

        /// <summary>Today's real-time stats, one entry per report of the service.</summary>
        public List<MachineStats> DeseralizeLogStatsRT()
        {
            return Load<MachineStats>("statistics_rt.xml").FindAll(delegate(MachineStats stats)
            {
                return stats.TimeStamp.Date == DateTime.Today;
            });
        }

        /// <summary>Forgets the stats of one machine, or of all machines for "%".</summary>
        public void ResetMachineStats(string machine)
        {
            Predicate<MachineStats> match = delegate(MachineStats stats)
            {
                return machine == "%" || string.Compare(stats.Machine, machine, true) == 0;
            };
            List<MachineStats> totals = DeseralizeLogStats();
            totals.RemoveAll(match);
            Save("statistics.xml", totals);
            List<MachineStats> realTime = Load<MachineStats>("statistics_rt.xml");
            realTime.RemoveAll(match);
            Save("statistics_rt.xml", realTime);
        }

        /// <summary>Adds a report of the service to the totals and to the real-time stats.</summary>
        public void AddMachineStats(MachineStats stats)
        {
            List<MachineStats> totals = DeseralizeLogStats();
            MachineStats total = totals.Find(delegate(MachineStats item)
            {
                return string.Compare(item.Machine, stats.Machine, true) == 0 && string.Compare(item.LogName, stats.LogName, true) == 0;
            });
            if (total == null)
            {
                total = new MachineStats();
                total.Machine = stats.Machine;
                total.LogName = stats.LogName;
                totals.Add(total);
            }
            total.ScannedMessages += stats.ScannedMessages;
            total.CriticalSecMessages += stats.CriticalSecMessages;
            total.HighSecMessages += stats.HighSecMessages;
            total.MediumSecMessages += stats.MediumSecMessages;
            total.LowSecMessages += stats.LowSecMessages;
            total.UnclassifiedMessages += stats.UnclassifiedMessages;
            total.NoiseMessages += stats.NoiseMessages;
            total.LastScanDate = stats.LastScanDate;
            total.TimeStamp = stats.TimeStamp;
            total.IsScanning = stats.IsScanning;
            total.LastScanSucceded = stats.LastScanSucceded;
            total.NoFailedScans = stats.NoFailedScans;
            total.NoSuccessfullScans = stats.NoSuccessfullScans;
            Save("statistics.xml", totals);
            List<MachineStats> realTime = Load<MachineStats>("statistics_rt.xml");
            realTime.Add(stats);
            Save("statistics_rt.xml", realTime);
        }

        public List<Message> DeseralizeMessages()
        {
            return Load<Message>("messages.xml");
        }

        public void SerializeMessages(List<Message> messages)
        {
            Save("messages.xml", messages);
        }
    }
}
