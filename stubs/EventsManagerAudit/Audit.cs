// Stand-in for the console's audit log (EventsManagerAudit.Audit): appends each audited action as
// a line to audit.log in the data folder.
using System;
using System.IO;

namespace EventsManagerAudit
{
    public static class Audit
    {
        private static readonly object sync = new object();

        public static void LogInfo(string format, params object[] args)
        {
            Write(0, args != null && args.Length > 0 ? string.Format(format, args) : format);
        }

        /// <summary>Audits an action with its category.</summary>
        public static void LogInfoDB(int category, string text)
        {
            Write(category, text);
        }

        private static void Write(int category, string text)
        {
            lock (sync)
            {
                File.AppendAllText(Path.Combine(selmcrmi.Config.DataFolder, "audit.log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}{4}", DateTime.Now, category, Environment.UserName, text, Environment.NewLine));
            }
        }
    }
}
