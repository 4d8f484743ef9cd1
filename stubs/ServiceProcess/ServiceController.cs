// Stand-in for the Windows service manager (System.ServiceProcess), which Mono does not provide
// here: a service is Running while its stand-in process runs, that is while the pid file that
// the process writes into the data folder's services folder names a live process.
using System;
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
    /// <summary>The framework's service states, with the framework's numeric values.</summary>
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5
    }

    public class ServiceController
    {
        private readonly string serviceName;
        private ServiceControllerStatus status;

        public ServiceController(string name)
        {
            serviceName = name;
            Refresh();
        }

        /// <summary>The state read at construction or at the last Refresh.</summary>
        public ServiceControllerStatus Status
        {
            get { return status; }
        }

        public void Refresh()
        {
            status = IsRunning(serviceName) ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
        }

        /// <summary>Starting services is the console host's business, which this stand-in has not.</summary>
        public void Start()
        {
            throw new InvalidOperationException("Cannot start service " + serviceName + " on this computer.");
        }

        /// <summary>The file a stand-in service process writes its pid into while it runs.</summary>
        public static string PidFile(string name)
        {
            return Path.Combine(Path.Combine(selmcrmi.Config.DataFolder, "services"), name + ".pid");
        }

        /// <summary>Whether the pid file of that name names a live process.</summary>
        public static bool IsRunning(string name)
        {
            try
            {
                int pid = int.Parse(File.ReadAllText(PidFile(name)).Trim());
                return !Process.GetProcessById(pid).HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
