// Stand-in for the console's logging library (LANDETRO.Logger): one static class that appends
// each line to EventsManagerStatus.log in the data folder.
using System;
using System.IO;

namespace LANDETRO.Logger
{
    public static class LANDETROLog
    {
        private static readonly object sync = new object();

        public static void LogInfo(string format, params object[] args)
        {
            Write("INFO", format, args);
        }

        public static void LogWarning(string format, params object[] args)
        {
            Write("WARN", format, args);
        }

        public static void LogError(string format, params object[] args)
        {
            Write("ERROR", format, args);
        }

        public static void LogException(Exception ex)
        {
            Write("ERROR", "{0}", ex);
        }

        public static void LogExceptionEx(string message, Exception ex)
        {
            Write("ERROR", "{0} {1}", message, ex);
        }

        private static void Write(string level, string format, params object[] args)
        {
            string text = format;
            try
            {
                if (args != null && args.Length > 0)
                {
                    text = string.Format(format, args);
                }
            }
            catch (FormatException)
            {
                text = format + " " + string.Join(" ", args);
            }
            try
            {
                lock (sync)
                {
                    File.AppendAllText(Path.Combine(selmcrmi.Config.DataFolder, "EventsManagerStatus.log"),
                        string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, text, Environment.NewLine));
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
