using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace EventsManagerStatus.Tests
{
    /// <summary>
    /// A run of the SQL Server stand-in (mono Servers.exe sql) on a data folder, from its ready line
    /// until it is disposed; rows are written straight into its file, database.sqlite of the data folder.
    /// </summary>
    public sealed class Database : IDisposable
    {
        private readonly Process process;
        private readonly string file;

        public Database(string dataFolder)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" sql \"{1}\"",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servers.exe"), dataFolder));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            file = Path.Combine(dataFolder, "database.sqlite");
            string ready = process.StandardOutput.ReadLine();
            if (ready == null || !ready.Contains("ready"))
            {
                throw new InvalidOperationException("The SQL Server stand-in did not start on " + dataFolder);
            }
        }

        /// <summary>Points the data folder's connections at a free port of this machine, so that each test has a server of its own.</summary>
        public static void UseFreePort(string dataFolder)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string settings = Path.Combine(dataFolder, "settings_database.xml");
            File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), "Server=\"localhost,[0-9]+\"", "Server=\"localhost," + port + "\""));
        }

        /// <summary>Adds a row to a table of the stand-in's database, its columns taken from an anonymous object.</summary>
        public void Add(string table, object row)
        {
            CacheRows.Insert(file, table, CacheRows.Values(row));
        }

        /// <summary>The number of rows of a table of the stand-in's database.</summary>
        public long Count(string table)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                return (long)new SqliteCommand("SELECT COUNT(*) FROM " + table, connection).ExecuteScalar();
            }
        }

        /// <summary>Adds a LOG_STATS row: the scanned count and the six severity counts.</summary>
        public void LogStats(string machine, string logName, int scanned, params int[] severities)
        {
            int[] s = new int[6];
            severities.CopyTo(s, 0);
            Add("LOG_STATS", new { MACHINE = machine, LOG_NAME = logName, SCANNED_MESSAGES = scanned, CRITICAL_SEC_MSGS = s[0], HIGH_SEC_MSGS = s[1],
                MEDIUM_SEC_MSGS = s[2], LOW_SEC_MSGS = s[3], UNCLASSIFIED_MSGS = s[4], NOISE_MSGS = s[5], TIME_STAMP = "2026-01-05 10:00:00" });
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }
}
