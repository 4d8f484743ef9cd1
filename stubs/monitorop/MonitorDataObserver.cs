// Stand-in for the monitoring library's remoting contract (monitorop): the observer that a page
// registers with the monitoring service, the provider that the service publishes over IPC, and
// where the provider is published.
using System;
using System.Collections.Generic;
using monitorop.MonitorData;

namespace monitorop
{
    public abstract class MonitorDataObserverBase : MarshalByRefObject
    {
        public abstract void OnMachineStats(MachineStats stats);
        public abstract void OnMessage(Message message);
        public abstract void OnJobInfo(JobInfo jobInfo);
        public abstract void OnSyslogMessagesInfo(ServerMessageInfo syslogMessagesInfo);
        public abstract void OnMaintenanceJobInfo(MaintenanceJobInfo jobInfo);
        public abstract void OnResetMonitorData(string machine);
        public abstract void OnStopMonitor();

        /// <summary>The observer lives as long as the page that registered it.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    public static class MonitorDataManager
    {
        public const string MONITOR_DATA_PROVIDER_URI = "MonitorDataProvider";
        public const int MONITOR_DATA_PROVIDER_PORT = 7789;
    }

    /// <summary>
    /// Published by the monitoring service; keeps the registered observers and hands each record
    /// to all of them.
    /// </summary>
    public class MonitorDataProvider : MarshalByRefObject
    {
        private readonly Dictionary<string, MonitorDataObserverBase> observers = new Dictionary<string, MonitorDataObserverBase>();

        public void RegisterObserver(string url)
        {
            lock (observers)
            {
                observers[url] = (MonitorDataObserverBase)Activator.GetObject(typeof(MonitorDataObserverBase), url);
            }
        }

        public void UnregisterObserver(string url)
        {
            lock (observers)
            {
                observers.Remove(url);
            }
        }

        public int ObserversCount
        {
            get { lock (observers) { return observers.Count; } }
        }

        /// <summary>Calls each observer; one that no longer answers is dropped.</summary>
        public void Notify(Action<MonitorDataObserverBase> call)
        {
            List<KeyValuePair<string, MonitorDataObserverBase>> current;
            lock (observers)
            {
                current = new List<KeyValuePair<string, MonitorDataObserverBase>>(observers);
            }
            foreach (KeyValuePair<string, MonitorDataObserverBase> observer in current)
            {
                try
                {
                    call(observer.Value);
                }
                catch (Exception)
                {
                    UnregisterObserver(observer.Key);
                }
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
