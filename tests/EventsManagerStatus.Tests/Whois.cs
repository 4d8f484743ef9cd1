using System;
using System.Diagnostics;
using System.IO;

namespace EventsManagerStatus.Tests
{
    /// <summary>
    /// A run of the WHOIS stand-in (mono Servers.exe whois) on port 43 of this machine for one test,
    /// answering from the test's whois.xml, after the lines of its whois.hosts that /etc/hosts lacks
    /// are added (the registry names point at this machine there, as the start command does).
    /// </summary>
    public sealed class Whois : IDisposable
    {
        private readonly Process process;

        public Whois(string dataFolder)
        {
            string hosts = File.ReadAllText("/etc/hosts");
            foreach (string line in File.ReadAllLines(Path.Combine(dataFolder, "whois.hosts")))
            {
                if (line.Length > 0 && !line.StartsWith("#") && Array.IndexOf(hosts.Split('\n'), line) < 0)
                {
                    File.AppendAllText("/etc/hosts", (hosts.EndsWith("\n") ? "" : "\n") + line + "\n");
                    hosts = File.ReadAllText("/etc/hosts");
                }
            }
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" whois \"{1}\"",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servers.exe"), dataFolder));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // The stand-in writes one line when it listens, and nothing when it can't (port 43 taken).
            if (process.StandardOutput.ReadLine() == null)
            {
                throw new InvalidOperationException("The WHOIS stand-in did not start");
            }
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
