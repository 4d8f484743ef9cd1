/*
 * Displays the maintenance jobs of the current run in a virtual-mode grid and keeps it in step
 * with job updates that arrive through OnRequest. The first update of a run builds the list from
 * the configured import/export jobs, starting at the job that update names and keeping only
 * enabled ones. Later updates replace each entry's runtime info, remove finished entries, and
 * clear the whole run once its last entry finishes. The grid holds no data of its own: every
 * redraw pulls cell values from the list under jobsLock, and SetNewData, run on the UI thread,
 * sets the row count and toggles the loading and empty-list labels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

using monitorop;
using CommonUtils;
using selmcrmi.ImportExportSettings;
using monitorop.MonitorData;
using EventsManagerStatus.Properties;
using GFILog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
  public class MaintenanceJobsMonitorPanel : MonitorPanel
  {
    /// <summary>
    /// Created once in the constructor, so every Invoke call reuses the same instance.
    /// </summary>
    private delegate void DelegateSetNewData();

    private DelegateSetNewData delegateSetNewData;

    /// <summary>
    /// True once a non-empty list has been built for the current run; while false, the next update
    /// rebuilds the list.
    /// </summary>
    private bool maintenanceStarted;

    /// <summary>
    /// Row i of the grid is entry i, in configured job order from the run's first job onward.
    /// </summary>
    private List<MaintenanceJob> maintenanceJobsList = new List<MaintenanceJob>();
    // Guards maintenanceJobsList and maintenanceStarted: updates come on the page's queue worker,
    // refreshes on this panel's worker, and the grid reads the list on the UI thread.
    private object jobsLock = new object();
    /// <summary>
    /// Pairs a configured job with its latest runtime info. Being a struct, an entry read from the
    /// list is a copy, so a changed entry must be written back whole.
    /// </summary>
    private struct MaintenanceJob
    {
      public ImpExpJob ImpExpJob;
      public MaintenanceJobInfo JobInfo;
    }

    public MaintenanceJobsMonitorPanel()
    {
      InitializeComponent();
      delegateSetNewData = new DelegateSetNewData(SetNewData);
    }

    private static string FormatJobId(ImpExpJob job)
    {
      // Shows the hash of the id in hexadecimal, not the id itself; a hash of 255 shows as FF.
      return job.Id.GetHashCode().ToString("X");
    }


    private static string BuildJobDescription(ImpExpJob job)
    {
      switch (job.JobType)
      {
        case JobType.ExportEvents:
          return String.Format(Resources.JobDescriptionExport, job.DestinationLocation.LocationName);
        case JobType.Delete:
          // For a delete, the source location type chooses between the backup and the main
          // database name.
          return
            String.Format(Resources.JobDescriptionDelete,
                          job.SourceLocType == LocationType.Backup
                            ? DatabaseModel.DatabaseGateway.BkpDatabaseName
                            : DatabaseModel.DatabaseGateway.DatabaseName);
        case JobType.ImportEvents:
          return String.Format(Resources.JobDescriptionImport, job.SourceLocation.LocationName);
        case JobType.MoveEvents:
          // For a move, a backup destination is named by the backup database name instead of the
          // location name.
          return String.Format(Resources.JobDescriptionMoveEvents,
                               job.DestinationLocType == LocationType.Backup
                                 ? DatabaseModel.DatabaseGateway.BkpDatabaseName
                                 : job.DestinationLocation.LocationName);
        default:
          return "";
      }
    }

    private int GetItemImageIndex(ImpExpJob job)
    {
      // Indices follow the order in which InitializeComponent names the images in imageList.
      switch (job.JobType)
      {
        case JobType.ExportEvents:
          return 1;
        case JobType.Delete:
          return 3;
        case JobType.ImportEvents:
          return 2;
        case JobType.MoveEvents:
          return 0;
        default:
          return 10;
      }
    }

    /// <summary>
    /// True when no entry is unfinished, which includes the empty list.
    /// </summary>
    private bool MaintenanceFinished()
    {
      for (int i = 0; i < maintenanceJobsList.Count; i++)
      {
        if (maintenanceJobsList[i].JobInfo.State != JobState.Finished)
          return false;
      }

      return true;
    }

    /// <summary>
    /// Caller holds jobsLock. Matches on the configured job id; an update whose id is not in the
    /// list is ignored. Finishing the last entry ends the run, whatever the state of the earlier
    /// entries.
    /// </summary>
    private void UpdateMaintenanceJob(MaintenanceJobInfo job)
    {
      for (int i = 0; i < maintenanceJobsList.Count; i++)
      {
        if (maintenanceJobsList[i].ImpExpJob.Id.Equals(job.CrmiJobId))
        {
          if (i == (maintenanceJobsList.Count - 1) && job.State == JobState.Finished)
          {
            maintenanceJobsList.Clear();
            maintenanceStarted = false;
            return;
          }

          if (job.State == JobState.Finished)
          {
            maintenanceJobsList.RemoveAt(i);
            return;
          }

          // Keeps the first real start time: if the entry already started at T1 and a later update
          // reports T2, the row still shows T1.
          MaintenanceJob newJob = new MaintenanceJob();
          newJob.ImpExpJob = maintenanceJobsList[i].ImpExpJob;
          DateTime oldStartTime = maintenanceJobsList[i].JobInfo.StartTime;
          newJob.JobInfo = job;
          if (oldStartTime != DateTime.MinValue)
            newJob.JobInfo.StartTime = oldStartTime;
          maintenanceJobsList[i] = newJob;

          return;
        }
      }
    }

    private void ReceivedNewMaintenanceJobInfo(List<MaintenanceJobInfo> jobInfo)
    {
      try
      {
        lock (jobsLock)
        {
          if (!maintenanceStarted)
          {
            // The list is built once per maintenance run and anchored on the first update's job
            // id. This assumes the first update names the earliest job in the run. An empty update
            // list throws here and is only logged. A run whose jobs could not be read is not
            // counted as started, so the next update reads them again.
            maintenanceJobsList = GetMaintenanceJobsList(jobInfo[0]);
            maintenanceStarted = maintenanceJobsList.Count > 0;
          }

          // Updates apply in order, so once one finishes the last entry and clears the list, the
          // rest of the batch finds no match and is ignored.
          for (int i = 0; i < jobInfo.Count; i++)
          {
            MaintenanceJobInfo job = jobInfo[i];
            UpdateMaintenanceJob(job);
          }
        }

        // Updates arrive off the UI thread, so the grid refresh is marshalled through Invoke. The
        // list itself is mutated on the caller's thread, under the lock.
        dataGridView.Invoke(delegateSetNewData);
      }
      catch (Exception exc)
      {
        GFILog.LogError("Exception: {0}", exc.Message);
      }
    }

    /// <summary>
    /// Runs on the refresh worker and only resets state; the grid is redrawn by the completion
    /// handler, and stays empty until the next job update.
    /// </summary>
    private void RefreshData()
    {
      try
      {
        lock (jobsLock)
        {
          maintenanceJobsList.Clear();
          maintenanceStarted = false;
        }
      }
      catch (Exception exc)
      {
        GFILog.LogError("Exception: {0}", exc.Message);
      }
    }

    private void SetNewData()
    {
      try
      {
        // The grid starts hidden behind the loading label, so the first call reveals it.
        lblLoading.Hide();
        dataGridView.Show();

        // Asks the backend status panel whether the service runs; when it does not, the run is
        // dropped. A non-bool reply throws and is only logged.
        if (!(bool) PanelsCreator.SendRequest(Name, "BackendStatusMonitorPanel", "isServiceRunning", null))
        {
          lock (jobsLock)
          {
            maintenanceJobsList.Clear();
            maintenanceStarted = false;
          }
        }

        // In virtual mode the row count alone drives how many CellValueNeeded calls the grid
        // makes.
        dataGridView.RowCount = maintenanceJobsList.Count;

        if (dataGridView.RowCount == 0)
        {
          lblEmptyList.BringToFront();
          lblEmptyList.Show();
        }
        else
        {
          lblEmptyList.Hide();
        }

        dataGridView.Refresh();
      }
      catch (Exception exc)
      {
        GFILog.LogError("Exception: {0}", exc.Message);
      }

    }

    private string GetJobStateString(JobState jobState)
    {
      switch (jobState)
      {
        case JobState.Finished:
          return Resources.Finished;
        case JobState.Queued:
          return Resources.Queued;
        case JobState.Running:
          return Resources.Running;
        default:
          return "";
      }
    }

    /// <summary>
    /// PercentCompleted -1 and StartTime MinValue are sentinels that the grid shows as not
    /// available until an update supplies real values.
    /// </summary>
    private MaintenanceJobInfo CreateJobInfo()
    {
      MaintenanceJobInfo info = new MaintenanceJobInfo();
      info.PercentCompleted = -1;
      info.StartTime = DateTime.MinValue;
      info.State = JobState.Queued;
      return info;
    }

    /// <summary>
    /// With configured jobs A, B (disabled), C, D and a first update naming B, the result is C and
    /// D. If no id matches, the list is empty; an exception is logged and whatever was gathered so
    /// far is returned.
    /// </summary>
    private List<MaintenanceJob> GetMaintenanceJobsList(MaintenanceJobInfo jobInfo)
    {
      List<MaintenanceJob> jobsList = new List<MaintenanceJob>();

      try
      {
        List<ImpExpJob> impExpJobList = ImpExpSettingsMgr.GetJobs();
        bool gotFirstJob = false;

        for (int i = 0; i < impExpJobList.Count; i++)
        {
          if (impExpJobList[i].Id.Equals(jobInfo.CrmiJobId))
            gotFirstJob = true;

          if (gotFirstJob && impExpJobList[i].Enabled)
          {
            MaintenanceJob job = new MaintenanceJob();
            job.ImpExpJob = impExpJobList[i];
            job.JobInfo = CreateJobInfo();
            jobsList.Add(job);
          }
        }
      }
      catch (Exception exc)
      {
        GFILog.LogError("Exception: {0}", exc.Message);
      }

      return jobsList;
    }

    private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
    {
      RefreshData();
    }

    private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // The completion handler is marshalled through Invoke onto the grid's thread before
      // SetNewData touches any control.
      dataGridView.Invoke(delegateSetNewData);
    }

    /// <summary>
    /// Column order matches the columns added in InitializeComponent: icon, id, description, start
    /// time, progress, state.
    /// </summary>
    private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
      try
      {
        lock (jobsLock)
        {
          if (e.RowIndex >= 0 && e.RowIndex < maintenanceJobsList.Count)
          {
            MaintenanceJob jobInfo = maintenanceJobsList[e.RowIndex];
            switch (e.ColumnIndex)
            {
              case 0:
                e.Value = imageList.Images[GetItemImageIndex(jobInfo.ImpExpJob)];
                break;
              case 1:
                e.Value = FormatJobId(jobInfo.ImpExpJob);
                break;
              case 2:
                e.Value = BuildJobDescription(jobInfo.ImpExpJob);
                break;
              case 3:
                e.Value = jobInfo.JobInfo.StartTime != DateTime.MinValue ? jobInfo.JobInfo.StartTime.ToString() : Resources.NA;
                break;
              case 4:
                e.Value = jobInfo.JobInfo.PercentCompleted >= 0 ? String.Format("{0}%", jobInfo.JobInfo.PercentCompleted) : Resources.NA;
                break;
              case 5:
                e.Value = GetJobStateString(jobInfo.JobInfo.State);
                break;
            }
          }
          else
          {
            // A row outside the list, possible while the list shrinks between row count updates,
            // gets the template image or blank text; the catch below uses the same fallback.
            if (e.ColumnIndex == 0)
              e.Value = Resources.Template;
            else
              e.Value = "";
          }
        }
      }
      catch (Exception exc)
      {
        GFILog.LogError("Exception: {0}", exc.Message);
        if (e.ColumnIndex == 0)
          e.Value = Resources.Template;
        else
          e.Value = "";
      }
    }

    private void dataGridView_Scroll(object sender, ScrollEventArgs e)
    {
      // Horizontal scrolling repaints the whole grid; vertical scrolling does not.
      if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
        dataGridView.Invalidate();
    }

    private void dataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
    {
      // Drops the focus rectangle from every row, leaving only the selection colors.
      e.PaintParts &= ~DataGridViewPaintParts.Focus;
    }

    private void dataGridView_Enter(object sender, EventArgs e)
    {
      // Selection is highlighted only while the grid has focus; Leave restores the plain control
      // colors the default style sets.
      dataGridView.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
      dataGridView.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
    }

    private void dataGridView_Leave(object sender, EventArgs e)
    {
      dataGridView.DefaultCellStyle.SelectionBackColor = SystemColors.Control;
      dataGridView.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
    }

    private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
    {
      // Resizing any column but the first or last while the empty-list label shows brings the
      // label to the front again and redraws it.
      if (e.Column.Index > 0 && e.Column.Index < dataGridView.Columns.Count - 1 && lblEmptyList.Visible)
      {
        lblEmptyList.BringToFront();
        lblEmptyList.Invalidate();
      }
    }

    private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
        dataGridView.Columns[e.ColumnIndex].SortMode.ToString();
    }

    /// <summary>
    /// Method names match case-insensitively and the result is null for every request. A refresh
    /// asked for while the worker is busy is dropped; a job update expects list[0] to be a List of
    /// MaintenanceJobInfo.
    /// </summary>
    public override object OnRequest(string senderId, string method, params object[] list)
    {
      if (String.Compare(method, "refreshData", true) == 0)
      {
        if (!backgroundWorkerRefreshData.IsBusy)
          backgroundWorkerRefreshData.RunWorkerAsync();
      }
      else if (String.Compare(method, "maintenanceJobInfoReceived", true) == 0)
      {
        ReceivedNewMaintenanceJobInfo((List<MaintenanceJobInfo>)list[0]);
      }
      else if (String.Compare(method, "cancelWorker", true) == 0)
      {
        if (backgroundWorkerRefreshData.IsBusy)
          backgroundWorkerRefreshData.CancelAsync();
      }

      return null;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the grid in virtual mode, read-only and initially hidden, with the loading label
    /// shown over it and the empty-list label hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceJobsMonitorPanel));
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.imageColumn = new System.Windows.Forms.DataGridViewImageColumn();
      this.ColumnJobId = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnJobDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnProgress = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnState = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.lblLoading = new System.Windows.Forms.Label();
      this.lblEmptyList = new System.Windows.Forms.Label();
      this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.pnlClient.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
      this.SuspendLayout();
      // 
      // pnlClient
      // 
      this.pnlClient.Controls.Add(this.lblLoading);
      this.pnlClient.Controls.Add(this.lblEmptyList);
      this.pnlClient.Controls.Add(this.dataGridView);
      this.pnlClient.Size = new System.Drawing.Size(321, 132);
      // 
      // dataGridView
      // 
      this.dataGridView.AllowUserToAddRows = false;
      this.dataGridView.AllowUserToDeleteRows = false;
      dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
      this.dataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
      this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
      this.dataGridView.ColumnHeadersHeight = 21;
      this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.imageColumn,
            this.ColumnJobId,
            this.ColumnJobDescription,
            this.ColumnStartTime,
            this.ColumnProgress,
            this.ColumnState});
      dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridView.DefaultCellStyle = dataGridViewCellStyle7;
      this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dataGridView.Location = new System.Drawing.Point(0, 0);
      this.dataGridView.MultiSelect = false;
      this.dataGridView.Name = "dataGridView";
      this.dataGridView.ReadOnly = true;
      dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
      this.dataGridView.RowHeadersVisible = false;
      this.dataGridView.RowTemplate.Height = 17;
      this.dataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView.Size = new System.Drawing.Size(321, 132);
      this.dataGridView.StandardTab = true;
      this.dataGridView.TabIndex = 50;
      this.dataGridView.VirtualMode = true;
      this.dataGridView.Visible = false;
      this.dataGridView.Enter += new System.EventHandler(this.dataGridView_Enter);
      this.dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
      this.dataGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridView_RowPrePaint);
      this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
      this.dataGridView.Leave += new System.EventHandler(this.dataGridView_Leave);
      this.dataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView_Scroll);
      this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
      // 
      // imageColumn
      // 
      this.imageColumn.HeaderText = "";
      this.imageColumn.Name = "imageColumn";
      this.imageColumn.ReadOnly = true;
      this.imageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.imageColumn.Width = 30;
      // 
      // ColumnJobId
      // 
      this.ColumnJobId.HeaderText = "Job Id";
      this.ColumnJobId.Name = "ColumnJobId";
      this.ColumnJobId.ReadOnly = true;
      // 
      // ColumnJobDescription
      // 
      this.ColumnJobDescription.HeaderText = "Description";
      this.ColumnJobDescription.Name = "ColumnJobDescription";
      this.ColumnJobDescription.ReadOnly = true;
      this.ColumnJobDescription.Width = 250;
      // 
      // ColumnStartTime
      // 
      this.ColumnStartTime.HeaderText = "Start Time";
      this.ColumnStartTime.Name = "ColumnStartTime";
      this.ColumnStartTime.ReadOnly = true;
      this.ColumnStartTime.Width = 130;
      // 
      // ColumnProgress
      // 
      this.ColumnProgress.HeaderText = "Progress";
      this.ColumnProgress.Name = "ColumnProgress";
      this.ColumnProgress.ReadOnly = true;
      // 
      // ColumnState
      // 
      this.ColumnState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.ColumnState.HeaderText = "State";
      this.ColumnState.Name = "ColumnState";
      this.ColumnState.ReadOnly = true;
      // 
      // lblLoading
      // 
      this.lblLoading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblLoading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblLoading.Location = new System.Drawing.Point(-1, 28);
      this.lblLoading.Name = "lblLoading";
      this.lblLoading.Size = new System.Drawing.Size(324, 22);
      this.lblLoading.TabIndex = 51;
      this.lblLoading.Text = "Loading...";
      this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblEmptyList
      // 
      this.lblEmptyList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblEmptyList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblEmptyList.Location = new System.Drawing.Point(-1, 28);
      this.lblEmptyList.Name = "lblEmptyList";
      this.lblEmptyList.Size = new System.Drawing.Size(321, 22);
      this.lblEmptyList.TabIndex = 52;
      this.lblEmptyList.Text = "There are no items to show in this view.";
      this.lblEmptyList.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.lblEmptyList.Visible = false;
      // 
      // backgroundWorkerRefreshData
      // 
      this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
      this.backgroundWorkerRefreshData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefreshData_DoWork);
      this.backgroundWorkerRefreshData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefreshData_RunWorkerCompleted);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "dbExportToDb16.ico");
      this.imageList.Images.SetKeyName(1, "dbExportToFile16.ico");
      this.imageList.Images.SetKeyName(2, "dbImportFromFile16.ico");
      this.imageList.Images.SetKeyName(3, "dbDelete16.ico");
      this.imageList.Images.SetKeyName(4, "dbExportToDb16disabled.ico");
      this.imageList.Images.SetKeyName(5, "dbExportToFile16disabled.ico");
      this.imageList.Images.SetKeyName(6, "dbImportFromFile16disabled.ico");
      this.imageList.Images.SetKeyName(7, "dbDelete16disabled.ico");
      this.imageList.Images.SetKeyName(8, "Icon17.ico");
      this.imageList.Images.SetKeyName(9, "Icon18.ico");
      // 
      // MaintenanceJobsMonitorPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "MaintenanceJobsMonitorPanel";
      this.Size = new System.Drawing.Size(325, 161);
      this.Title = "Maintenance Jobs";
      this.pnlClient.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.ComponentModel.IContainer components;
    private DataGridView dataGridView;
    private Label lblLoading;
    private Label lblEmptyList;
    private BackgroundWorker backgroundWorkerRefreshData;
    private DataGridViewImageColumn imageColumn;
    private DataGridViewTextBoxColumn ColumnJobId;
    private DataGridViewTextBoxColumn ColumnJobDescription;
    private DataGridViewTextBoxColumn ColumnStartTime;
    private DataGridViewTextBoxColumn ColumnProgress;
    private DataGridViewTextBoxColumn ColumnState;
    private ImageList imageList;

  }
}
