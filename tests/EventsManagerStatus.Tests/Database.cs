using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using selmcrmi.DbConnections;

namespace EventsManagerStatus.Tests
{
    /// <summary>
    /// A run of the SQL Server stand-in (mono Servers.exe sql) on a data folder, from its ready line
    /// until it is disposed; its SQL runs through SqlClient with the data folder's Main connection.
    /// </summary>
    public sealed class Database : IDisposable
    {
        private readonly Process process;

        public Database(string dataFolder)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" sql \"{1}\"",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servers.exe"), dataFolder));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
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

        /// <summary>Runs the statements; returns the first column of the last one's first row.</summary>
        public object Execute(params string[] statements)
        {
            DbConnInfo main = DbConnsMgr.MainDatabaseConnection;
            using (SqlConnection connection = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3}",
                main.Server, main.DbName, main.UserName, main.Password)))
            {
                connection.Open();
                object result = null;
                foreach (string statement in statements)
                {
                    result = new SqlCommand(statement, connection).ExecuteScalar();
                }
                return result;
            }
        }

        /// <summary>Adds a LOG_STATS row: the scanned count and the six severity counts.</summary>
        public void LogStats(string machine, string logName, int scanned, params int[] severities)
        {
            int[] s = new int[6];
            severities.CopyTo(s, 0);
            Execute(string.Format("INSERT INTO LOG_STATS (MACHINE, LOG_NAME, SCANNED_MESSAGES, CRITICAL_SEC_MSGS, HIGH_SEC_MSGS, MEDIUM_SEC_MSGS, " +
                "LOW_SEC_MSGS, UNCLASSIFIED_MSGS, NOISE_MSGS, TIME_STAMP) VALUES (N'{0}', N'{1}', {2}, {3}, {4}, {5}, {6}, {7}, {8}, '2026-01-05 10:00:00')",
                machine, logName, scanned, s[0], s[1], s[2], s[3], s[4], s[5]));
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
