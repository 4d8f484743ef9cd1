/*
 * Builds one CSV row per event source. It first loads the Windows log names from the database
 * structure, the computers and audited servers, and the statistics store's per-machine entries.
 * Then, for every source, it sums the matching entries per log kind and keeps their latest time
 * stamp. Rows go out through the base dialog's writer, with the source name and last activity
 * quoted by Field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using monitorop;
using monitorop.MonitorData;
using selmcrmi.ComputersSettings;
using selmcrmi.DbStructure;
using selmcrmi.SQLServerAudit;

namespace EventsManagerStatus.Dialogs
{
    /// <summary>
    /// Writes the activity overview to a file: each computer and audited SQL Server or Oracle
    /// server, its event counts per log kind and its last activity, from the statistics store.
    /// </summary>
    public class DialogExportActivityOverviewData : DialogExportData
    {
        // The log kinds after the Windows logs, named as the statistics store names them.
        private static readonly string[] kinds = new string[] { "text", "syslog", "snmp", "sql", "oracle" };

        public DialogExportActivityOverviewData()
            : base("ActivityOverview.csv")
        {
        }

        protected override void WriteData(TextWriter writer)
        {
            List<string> windowsLogs = new List<string>();
            foreach (LogType logType in new LogType[] { LogType.Event, LogType.Message })
            {
                foreach (LogTableInfo table in DbStructureInfo.GetLogTablesInfo(logType))
                {
                    // These names are lower-cased so they match the lower-cased log names of the
                    // statistics entries below.
                    windowsLogs.Add(table.LogName.ToLowerInvariant());
                }
            }
            List<string> sources = new ComputersManager().GetComputerNames();
            foreach (SQLGroupInfo group in SQLServerAuditSettingsMgr.LoadSettings().Groups)
            {
                foreach (SQLServerInfo server in group.Servers)
                {
                    sources.Add(server.Name);
                }
            }
            List<MachineStats> stats = new XMLStatisticsWriter(false).DeseralizeLogStats();

            writer.WriteLine("Source,Windows events,Text logs,Syslog messages,SNMP traps,SQL Server events,Oracle events,Last activity");
            foreach (string source in sources)
            {
                // Slot 0 holds Windows events, and slots 1 to 5 follow kinds in the same order as
                // the header's columns.
                long[] counts = new long[kinds.Length + 1];
                DateTime lastActivity = DateTime.MinValue;
                foreach (MachineStats item in stats)
                {
                    // Machine names are matched without regard to case.
                    if (string.Compare(item.Machine, source, true) != 0)
                    {
                        continue;
                    }
                    string logName = (item.LogName ?? "").ToLowerInvariant();
                    // A name not in kinds gives IndexOf -1 and so slot 0. For example, "syslog" is
                    // at index 1 and goes to slot 2, the Syslog messages column. A name that is
                    // neither in kinds nor a Windows log is not counted, but it still moves the
                    // last activity.
                    int kind = Array.IndexOf(kinds, logName) + 1;
                    if (kind > 0 || windowsLogs.Contains(logName))
                    {
                        counts[kind] += item.ScannedMessages;
                    }
                    if (item.TimeStamp > lastActivity)
                    {
                        lastActivity = item.TimeStamp;
                    }
                }
                List<string> fields = new List<string>();
                fields.Add(Field(source));
                foreach (long count in counts)
                {
                    fields.Add(count.ToString());
                }
                // A source with no entries in the store gets the not-scanned text instead of a
                // time.
                fields.Add(Field(lastActivity == DateTime.MinValue ? Properties.Resources.notScanned : lastActivity.ToString("yyyy-MM-dd HH:mm:ss")));
                writer.WriteLine(string.Join(",", fields));
            }
        }
    }
}
