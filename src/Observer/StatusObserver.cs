/*
 * Relays monitor callbacks to static events so that other code can react to monitor data without
 * holding an observer instance. The base class calls each override, and each override raises its
 * matching event when at least one handler is attached, passing the received object through
 * unchanged.
 */
using System;
using monitorop;
using MonitorData=monitorop.MonitorData;
namespace EventsManagerStatus.Observer
{
	class StatusObserver : MonitorDataObserverBase
	{
		public delegate void MachineStatsReceived(MonitorData.MachineStats stats);
		public delegate void MessageReceived(MonitorData.Message message);
		public delegate void JobInfoReceived(MonitorData.JobInfo jobInfo);
		public delegate void SyslogMessagesInfoReceived(MonitorData.ServerMessageInfo syslogMessagesInfo);
		public delegate void MaintenanceJobInfoReceived(MonitorData.MaintenanceJobInfo jobInfo);
		public delegate void ResetMonitorDataReceived(String machine);
		public delegate void StopMonitorReceived();

		/// <summary>
		/// These events are static, so their handlers are shared by every StatusObserver instance
		/// and stay attached until removed.
		/// </summary>
		public static event MachineStatsReceived OnMachineStatsReceive;
		public static event MessageReceived OnMessageReceived;
		public static event JobInfoReceived OnJobInfoReceived;
		public static event SyslogMessagesInfoReceived OnSyslogMessagesInfoReceived;
		public static event MaintenanceJobInfoReceived OnMaintenanceJobInfoReceived;
		public static event ResetMonitorDataReceived OnResetMonitorDataReceived;
		public static event StopMonitorReceived OnStopMonitorReceived;

		public override void OnMachineStats(MonitorData.MachineStats stats)
		{
			// A null event has no handlers, and invoking it would throw NullReferenceException;
			// the check makes an unheard callback drop its data instead.
			if (OnMachineStatsReceive != null)
			{
				OnMachineStatsReceive(stats);
			}
		}


		public override void OnMessage(MonitorData.Message message)
		{

			if (OnMessageReceived != null)
			{
				OnMessageReceived(message);
			}
		}
		public override void OnJobInfo(MonitorData.JobInfo jobInfo)
		{

			if (OnJobInfoReceived != null)
			{
				OnJobInfoReceived(jobInfo);
			}
		}

		public override void OnSyslogMessagesInfo(MonitorData.ServerMessageInfo syslogMessagesInfo)
		{
			if (OnSyslogMessagesInfoReceived != null)
			{
				OnSyslogMessagesInfoReceived(syslogMessagesInfo);
			}
		}
		/// <summary>
		/// The machine string goes to handlers as received, null included.
		/// </summary>
		public override void OnResetMonitorData(String machine)
		{
			if (OnResetMonitorDataReceived != null)
			{
				OnResetMonitorDataReceived(machine);
			}
		}

		/// <summary>
		/// Carries no data, so handlers only learn that the callback happened.
		/// </summary>
		public override void OnStopMonitor()
		{
			if (OnStopMonitorReceived != null)
			{
				OnStopMonitorReceived();
			}
		}

		public override void OnMaintenanceJobInfo(MonitorData.MaintenanceJobInfo jobInfo)
		{
			if (OnMaintenanceJobInfoReceived!=null) {
				OnMaintenanceJobInfoReceived(jobInfo);
			}
		}
	}

}
