/*
 * Writes one CSV line per operational history message from the statistics store, with each of its
 * seven fields quoted and the time in yyyy-MM-dd HH:mm:ss form.
 */
using System.IO;
using monitorop;
using monitorop.MonitorData;

namespace EventsManagerStatus.Dialogs
{
    /// <summary>Writes the operational history messages of the statistics store to a file.</summary>
    public class DialogExportHistoryData : DialogExportData
    {
        public DialogExportHistoryData()
            : base("OperationalHistory.csv")
        {
            Text = "Export Operational History";
        }

        protected override void WriteData(TextWriter writer)
        {
            // The header's column order matches the order of the fields written below.
            writer.WriteLine("Type,Time,Computer,Source,Job,Log,Message");
            foreach (Message message in new XMLStatisticsWriter(false).DeseralizeMessages())
            {
                writer.WriteLine(string.Join(",", Field(message.Type), Field(message.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")),
                    Field(message.Machine), Field(message.Source), Field(message.JobId), Field(message.LogName), Field(message.MessageText)));
            }
        }
    }
}
