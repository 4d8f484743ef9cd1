// Stand-in for the console's settings library (selmcrmi.ImportExportSettings): the maintenance jobs
// (export, import, move, delete, backup), read from the MaintenanceJobs section of settings.xml.
using System;
using System.Collections.Generic;
using System.Xml;
using Filtering;
using selmcrmi.DbStructure;

namespace selmcrmi.ImportExportSettings
{
    /// <summary>
    /// GetJobs rereads settings.xml on each call and returns its Job elements in document order; a
    /// missing or unknown Id or type attribute makes the Guid constructor or Enum.Parse throw, and
    /// LogTypes and Filters are left null.
    /// </summary>
    public enum JobType
    {
        ExportEvents,
        ImportEvents,
        MoveEvents,
        Delete,
        CheckTrueBackup
    }

    public enum LocationType
    {
        SQLDatabase,
        Backup,
        File
    }

    public class JobLocation
    {
        public string LocationName { get; set; }
    }

    public class ImpExpJob
    {
        private JobLocation sourceLocation = new JobLocation();
        private JobLocation destinationLocation = new JobLocation();

        public ImpExpJob()
        {
            Id = Guid.NewGuid();
        }

        public Guid Id { get; set; }
        public bool Enabled { get; set; }
        public JobType JobType { get; set; }
        public LocationType SourceLocType { get; set; }
        public LocationType DestinationLocType { get; set; }
        public List<LogType> LogTypes { get; set; }
        public List<FilterLine> Filters { get; set; }

        public JobLocation SourceLocation
        {
            get { return sourceLocation; }
        }

        public JobLocation DestinationLocation
        {
            get { return destinationLocation; }
        }
    }

    public static class ImpExpSettingsMgr
    {
        /// <summary>The jobs in the order the settings list them.</summary>
        public static List<ImpExpJob> GetJobs()
        {
            List<ImpExpJob> jobs = new List<ImpExpJob>();
            foreach (XmlElement element in Config.LoadSettings().SelectNodes("/Settings/MaintenanceJobs/Job"))
            {
                ImpExpJob job = new ImpExpJob();
                job.Id = new Guid(element.GetAttribute("Id"));
                job.Enabled = element.GetAttribute("Enabled") == "true";
                job.JobType = (JobType)Enum.Parse(typeof(JobType), element.GetAttribute("JobType"));
                job.SourceLocType = (LocationType)Enum.Parse(typeof(LocationType), element.GetAttribute("SourceLocType"));
                job.DestinationLocType = (LocationType)Enum.Parse(typeof(LocationType), element.GetAttribute("DestinationLocType"));
                job.SourceLocation.LocationName = element.GetAttribute("SourceLocation");
                job.DestinationLocation.LocationName = element.GetAttribute("DestinationLocation");
                jobs.Add(job);
            }
            return jobs;
        }
    }
}
