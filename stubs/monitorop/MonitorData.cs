// Stand-in for the monitoring library's data types (monitorop.MonitorData): what the monitoring
// service sends to its observers and keeps in the statistics store.
using System;

namespace monitorop.MonitorData
{
    /// <summary>Event counts of one log of one machine.</summary>
    [Serializable]
    public class MachineStats
    {
        public string Machine { get; set; }
        public string LogName { get; set; }
        public int ScannedMessages { get; set; }
        public int CriticalSecMessages { get; set; }
        public int HighSecMessages { get; set; }
        public int MediumSecMessages { get; set; }
        public int LowSecMessages { get; set; }
        public int UnclassifiedMessages { get; set; }
        public int NoiseMessages { get; set; }
        public DateTime LastScanDate { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool IsScanning { get; set; }
        public bool LastScanSucceded { get; set; }
        public int NoFailedScans { get; set; }
        public int NoSuccessfullScans { get; set; }
    }

    public enum MessageType
    {
        Information,
        Warning,
        Error
    }

    /// <summary>The part of the monitoring service, or the listener, that a record comes from.</summary>
    public enum MessageSource
    {
        DatabaseModel,
        EvtCollector,
        EwtProcessor,
        SyslogCollector,
        W3CCollector,
        Maintenance,
        SqlServerAuditCollector,
        OracleAuditCollector,
        SnmpTrapsCollector,
        MailStore,
        Archive,
        QueueManager,
        ServiceManager,
        Snmp,
        SqlServer,
        OracleServer,
        Syslog,
        Imap4,
        DatabaseModule = DatabaseModel,
        EventCollector = EvtCollector,
        ProcessorService = EwtProcessor
    }

    /// <summary>An operational message of the monitoring service.</summary>
    [Serializable]
    public class Message
    {
        public MessageType Type { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Machine { get; set; }
        public MessageSource Source { get; set; }
        public string JobId { get; set; }
        public string LogName { get; set; }
        public string MessageText { get; set; }
    }

    /// <summary>What a syslog or SNMP listener received from one machine.</summary>
    [Serializable]
    public class ServerMessageInfo
    {
        public DateTime TimeStamp { get; set; }
        public MessageSource Source { get; set; }
        public string Machine { get; set; }
        public int MessagesCount { get; set; }
        public int ArchivedMessagesCount { get; set; }
        public int MessagesRejected { get; set; }
    }

    public enum JobState
    {
        Queued,
        Running,
        Finished
    }

    /// <summary>Progress of a scanning job.</summary>
    [Serializable]
    public class JobInfo
    {
        public string JobId { get; set; }
        public string Machine { get; set; }
        public JobState State { get; set; }
        public DateTime StartTime { get; set; }
        public int PercentCompleted { get; set; }
    }

    /// <summary>Progress of a maintenance job from the settings.</summary>
    [Serializable]
    public class MaintenanceJobInfo
    {
        public Guid CrmiJobId { get; set; }
        public JobState State { get; set; }
        public DateTime StartTime { get; set; }
        public int PercentCompleted { get; set; }
    }
}
