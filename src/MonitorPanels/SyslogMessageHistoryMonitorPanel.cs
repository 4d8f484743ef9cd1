/*
 * Keeps a capped, newest-first list of server message records and shows it in a virtual-mode
 * DataGridView that reads every cell straight from that list. Batches arrive through
 * OnRequest("syslogMessageReceived"), are inserted under a lock on the list, and the grid is then
 * redrawn on the UI thread by invoking SetNewData, which resets RowCount so the grid pulls values
 * again through CellValueNeeded under the same lock. A license flag switches the view between the
 * grid and a not-available label. The "refreshData" request empties the list on a background
 * worker and redraws when it completes. A context menu clears the list when user rights allow.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using monitorop;
using monitorop.MonitorData;
using System.Globalization;
using EventsManagerStatus.Properties;
using LandetroAppFramework.UI.ToolStrips;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;

namespace EventsManagerStatus.MonitorPanels
{
	public class SyslogMessageHistoryMonitorPanel : MonitorPanel
	{
		/// <summary>
		/// Wraps SetNewData so it can be passed to Control.Invoke and run on the UI thread.
		/// </summary>
		delegate void DelegateSetNewData();
		DelegateSetNewData	delegateSetNewData;
		/// <summary>
		/// Set by the "updateUserRights" request and read when the context menu opens.
		/// </summary>
		private CommonUtils.UserRightsPolicy userRights;
		
		// Property used for number format
		NumberFormatInfo numberFormatInfo = new CultureInfo(CultureInfo.CurrentCulture.LCID, false).NumberFormat;
		private System.ComponentModel.IContainer components;
		private System.ComponentModel.BackgroundWorker backgroundWorkerRefreshData;
		private System.Windows.Forms.Label lblLoading;
		private System.Windows.Forms.Label lblEmptyList;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolStripMenuItem clearAllMessagesToolStripMenuItem;
		private System.Windows.Forms.DataGridViewImageColumn imageColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDateTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMessageType;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSourceIp;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMessageCount;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnArchivedCount;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRejectedCount;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;

		/// <summary>
		/// Upper bound on stored records; the trim step keeps at most this many, dropping the
		/// oldest.
		/// </summary>
		private int maxItemsCount							= 3000;
		private bool hasSyslogLicense = true;
		private System.Windows.Forms.Label lblNotAvailable;
		/// <summary>
		/// Shared between the caller's thread, the background worker and the UI thread; every
		/// access that changes it locks on the list object itself. Index 0 is the most recently
		/// inserted record.
		/// </summary>
		private List<ServerMessageInfo> syslogMessages		= new List<ServerMessageInfo>();
		
		public SyslogMessageHistoryMonitorPanel()
		{
			InitializeComponent();
			// Applies a custom renderer to the context menu.
			contextMenuStrip.Renderer = new ContextMenuStripRenderer();
			// Initialize delegate with the function name
			this.delegateSetNewData = new  DelegateSetNewData(SetNewData);
			// With zero decimal digits the "N" format prints grouped whole numbers, e.g. 12345
			// becomes "12,345" in an en-US culture.
			numberFormatInfo.NumberDecimalDigits				= 0;			
		}

		// This is a callback which update the status history list.
		// This function will run as a different thread.
		//
		private void ReceivedNewSyslogMessage(List<ServerMessageInfo> syslogMessage)
		{					
			// Runs on the caller's thread and ends with a blocking Invoke, so it returns only
			// after the grid has been updated on the UI thread.
			try
			{
				// Don't accept new messages if we have lost the license
				if (hasSyslogLicense)
				{
					// Uses the same lock as CellValueNeeded, so the grid never reads the list
					// while it is being changed.
					lock (syslogMessages)
					{
						for (int i = 0; i < syslogMessage.Count; i++)
						{
							// Each item goes to the front in turn, so a batch [a, b, c] ends up as
							// c, b, a ahead of the older records.
							syslogMessages.Insert(0, syslogMessage[i]);
						}

						// Only keep a certain amount of messages
						if (syslogMessages.Count >= maxItemsCount)
						{
							// Example: 2998 stored plus 5 new gives 3003, so 3 are removed from
							// the end, the oldest. At exactly 3000 the count to remove is 0.
							int itemsToRemove = syslogMessages.Count - maxItemsCount;

							for (int i = 0; i < itemsToRemove; i++)
							{
								syslogMessages.RemoveAt(syslogMessages.Count - 1);
							}
						}
					}
				
					// Call the delegate to update the list
					dataGridView.Invoke(this.delegateSetNewData);
				}
			}
			catch (Exception ex)
			{
				// Only the exception message is logged; the batch is not retried.
				LANDETROLog.LogError("Exception: {0}", ex.Message);
			}
		}


		/// <summary>
		/// Runs on the background worker thread and only empties the list; later batches fill it
		/// again.
		/// </summary>
		private void RefreshData()
		{
			try
			{
				lock (syslogMessages)
				{
					syslogMessages.Clear();
				}
			}
			catch(Exception ex)
			{
				LANDETROLog.LogError("Exception: {0}", ex.Message);
			}	
		}

		/// <summary>
		/// Touches controls, so it must run on the UI thread: it is reached through Invoke, the
		/// worker's completion event, the clear menu item and license changes.
		/// </summary>
		private void SetNewData()
		{
			try
			{
				// If the license is available
				if (hasSyslogLicense)
				{
					lblNotAvailable.Hide();
					lblLoading.Hide();
					dataGridView.Show();

					// Resize the RowCount will force the CellValueNeeded event to occur, so the grid will be refreshed.
					dataGridView.RowCount = syslogMessages.Count;
					
					// Show or hide 'The list is empty' text
					if (dataGridView.RowCount == 0)
					{
						// Bring it to the front so the rows don't hover over it
						lblEmptyList.BringToFront();
						lblEmptyList.Show();
					}
					else
					{
						lblEmptyList.Hide();
					}

					dataGridView.Refresh();
				}
				// Otherwise show the 'no longer available' text
				else
				{
					// Unlicensed view hides the grid and both other labels. The loading label is
					// hidden in both branches, so it disappears after the first update.
					lblLoading.Hide();
					lblEmptyList.Hide();
					dataGridView.Hide();
					lblNotAvailable.Show();
				}
			}
			catch(Exception ex)
			{
				LANDETROLog.LogError("Exception: {0}", ex.Message);
			}			
		}

		#region Context Menu methods
		/// <summary>
		/// Requires every bit of EnumRights.All for "Monitor.ClearMessages" and at least one grid
		/// row; a partial set of rights leaves the item disabled.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only enable the clear messages option if the user has the required rights
			clearAllMessagesToolStripMenuItem.Enabled	= (userRights.GetRightPolicy("Monitor.ClearMessages") & CommonUtils.EnumRights.All) == CommonUtils.EnumRights.All && dataGridView.RowCount > 0;
		}

		/// <summary>
		/// Clears under the list lock, writes an audit entry, then redraws directly because menu
		/// clicks already run on the UI thread.
		/// </summary>
		private void clearAllMessagesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				lock (syslogMessages)
				{
					syslogMessages.Clear();
				}
				EventsManagerAudit.Audit.LogInfo(Resources.AuditServerMessCleared, new object[0]);
				SetNewData();
			}
			catch (Exception ex)
			{
				LANDETROLog.LogError("Exception: {0}", ex.Message);
			}
		}
		#endregion

		// External request from app
		//
		public override object OnRequest(string senderId, string method, params object[] list)
		{
			// Refresh
			//
			if (string.Compare(method, "refreshData", true) == 0)
			{
				// Run the refreshData as a new thread
				if(!this.backgroundWorkerRefreshData.IsBusy)
				{
					// A refresh requested while the worker is busy is dropped, not queued.
					this.backgroundWorkerRefreshData.RunWorkerAsync();
				}
			}
			else if (string.Compare(method, "syslogMessageReceived", true) == 0)
			{
				// list[0] must be a List<ServerMessageInfo>; any other type makes the cast throw.
				ReceivedNewSyslogMessage((List<ServerMessageInfo>)list[0]);
			}
			// Has the product been licensed to do syslog?
			else if (string.Compare(method, "hasSyslogLicence", true) == 0)
			{
				// Null and unchanged values are ignored, so a redraw happens only on a real
				// change. While the flag is false, incoming batches are dropped and the stored
				// records stay in the list but hidden.
				if (list[0] != null && hasSyslogLicense != (bool)list[0])
				{
					hasSyslogLicense = (bool)list[0];

					// Update the display with the result
					SetNewData();
				}
			}
			// Cancel thread Worker
			//
			else if(string.Compare(method, "cancelWorker", true) == 0)
			{
				// If the background worker is running then cancel it
				if(this.backgroundWorkerRefreshData.IsBusy)
				{
					// Only asks the worker to cancel.
					this.backgroundWorkerRefreshData.CancelAsync();
				}
			}
			else if (string.Compare(method, "updateUserRights", true) == 0)
			{
				// Replaces the rights object used by the context menu check.
				userRights = (CommonUtils.UserRightsPolicy)list[0];
			}
			// Every request, known or not, returns null.
			return null;
		}


		// Refresh the active items with the background worker thread
		//
		private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a thread-pool thread, so it must not touch controls.
			RefreshData();
		}

		private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Raised on the thread that started the worker, so SetNewData can update the controls
			// directly here.
			SetNewData();
		}

		#region Grid events
		/// <summary>
		/// In virtual mode the grid requests each visible cell's value; row index maps directly to
		/// list index, so row 0 is the newest record.
		/// </summary>
		private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			try
			{
				lock (syslogMessages)
				{
					// First draw the syslog messages
					//
					if (e.RowIndex < syslogMessages.Count)
					{
						ServerMessageInfo serverMessageInfo = syslogMessages[e.RowIndex];

						switch(e.ColumnIndex)
						{
							// Icon
							case 0:
								// Image 0 (keyed "Warning.ico") when any message was rejected,
								// otherwise image 1 ("Information.ico").
								e.Value = imageList.Images[serverMessageInfo.MessagesRejected > 0 ? 0 : 1];
								break;
							// Date
							case 1:
								e.Value = serverMessageInfo.TimeStamp.ToString(selmcrmi.FormatUtils.DateFormatExtraLong);
								break;
							// Message type
							case 2:
								e.Value = GetMessageType(serverMessageInfo.Source);
								// Logs every time this cell is requested, which happens on each
								// repaint of it.
								LANDETROLog.LogInfo("Server message history. message.Source: {0} e.Value: {1} machine: {2} ", serverMessageInfo.Source, e.Value, serverMessageInfo.Machine);
								break;
							// Source string
							case 3:
								e.Value = serverMessageInfo.Machine;
								break;
							// Message count
							case 4:
								e.Value = serverMessageInfo.MessagesCount.ToString("N", numberFormatInfo);
								break;
							// Archived count
							case 5:
								e.Value = serverMessageInfo.ArchivedMessagesCount.ToString("N", numberFormatInfo);
								break;
							// Rejected count
							case 6:
								e.Value = serverMessageInfo.MessagesRejected.ToString("N", numberFormatInfo);
								break;
							// Column 7 is the fill column; its value is left unset, so it shows
							// blank.
							default:
								break;
						}
					}
					// Template other
					else
					{
						if (e.ColumnIndex == 0)
						{
							e.Value = Resources.Template;
						}
						else
						{
							e.Value = "";
						}
					}
				}
			}
			catch (Exception ex)
			{
				LANDETROLog.LogError("Exception: {0}", ex.Message);
				// On any failure the cell falls back to the same placeholder as rows past the list
				// end.
				if (e.ColumnIndex == 0)
				{
					e.Value = Resources.Template;
				}
				else
				{
					e.Value = "";
				}
			}	
		}

		private void dataGridView_Scroll(object sender, ScrollEventArgs e)
		{
			// When the scroll or header sell event occurs invalid the grid so that
			// the focus rect is removed correctly.
			if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				dataGridView.Invalidate();
			}
		}

		private void dataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			// Hide the focus rectangle to fix rendering problems when scrolling the DataGridView
			e.PaintParts &= ~DataGridViewPaintParts.Focus;
		}
		
		// Highlight cell when focused
		//
		private void dataGridView_Enter(object sender, EventArgs e)
		{
			// Selection is drawn in highlight colors only while the grid has focus; on leave it
			// uses control colors, so the selected row looks plain.
			dataGridView.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
			dataGridView.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
		}

		// Remove celll highlight when not focused
		//
		private void dataGridView_Leave(object sender, EventArgs e)
		{
			dataGridView.DefaultCellStyle.SelectionBackColor = SystemColors.Control;
			dataGridView.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
		}

		private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			// If the Column Width has changed then we need to update the place holder row and the message text, so it stays within the Message Type column
			if (e.Column.Index > 0 && e.Column.Index < (dataGridView.Columns.Count - 1) && this.lblEmptyList.Visible) 
			{
				// Reacts only to columns between the first and last and only while the empty-list
				// label is shown, keeping the label on top of the rows.
				this.lblEmptyList.BringToFront();
				this.lblEmptyList.Invalidate();
			}
		}

		#endregion

		#region Static methods
		/// <summary>
		/// Only Snmp, SqlServer, OracleServer and Syslog map to resource text; every other source,
		/// including unknown values, yields an empty string.
		/// </summary>
		private string GetMessageType(MessageSource source)
		{
			switch(source)
			{
				case MessageSource.MailStore:
					return "";
				case MessageSource.Archive:
					return "";
				case MessageSource.QueueManager:
					return "";
				case MessageSource.ServiceManager:
					return "";
				case MessageSource.Snmp:
					return Resources.snmp;
				case MessageSource.SqlServer:
					return Resources.sqlServer;
				case MessageSource.OracleServer:
					return Resources.oracleServer;
				case MessageSource.Syslog:
					return Resources.syslog;
				case MessageSource.Imap4:
					return "";
				default:
					return "";
			}
		}		
		#endregion


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the image list and context menu, which were created with it as their
			// container.
			if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyslogMessageHistoryMonitorPanel));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
			this.lblLoading = new System.Windows.Forms.Label();
			this.lblEmptyList = new System.Windows.Forms.Label();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.clearAllMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.lblNotAvailable = new System.Windows.Forms.Label();
			this.imageColumn = new System.Windows.Forms.DataGridViewImageColumn();
			this.ColumnDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnMessageType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnSourceIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnMessageCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnArchivedCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnRejectedCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnlClient.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlClient
			// 
			this.pnlClient.Controls.Add(this.lblEmptyList);
			this.pnlClient.Controls.Add(this.lblNotAvailable);
			this.pnlClient.Controls.Add(this.lblLoading);
			this.pnlClient.Controls.Add(this.dataGridView);
			resources.ApplyResources(this.pnlClient, "pnlClient");
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Warning.ico");
			this.imageList.Images.SetKeyName(1, "Information.ico");
			// 
			// backgroundWorkerRefreshData
			// 
			this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
			this.backgroundWorkerRefreshData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefreshData_DoWork);
			this.backgroundWorkerRefreshData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefreshData_RunWorkerCompleted);
			// 
			// lblLoading
			// 
			resources.ApplyResources(this.lblLoading, "lblLoading");
			this.lblLoading.Name = "lblLoading";
			// 
			// lblEmptyList
			// 
			resources.ApplyResources(this.lblEmptyList, "lblEmptyList");
			this.lblEmptyList.ContextMenuStrip = this.contextMenuStrip;
			this.lblEmptyList.Name = "lblEmptyList";
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllMessagesToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// clearAllMessagesToolStripMenuItem
			// 
			this.clearAllMessagesToolStripMenuItem.Name = "clearAllMessagesToolStripMenuItem";
			resources.ApplyResources(this.clearAllMessagesToolStripMenuItem, "clearAllMessagesToolStripMenuItem");
			this.clearAllMessagesToolStripMenuItem.Click += new System.EventHandler(this.clearAllMessagesToolStripMenuItem_Click);
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.dataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.imageColumn,
            this.ColumnDateTime,
            this.ColumnMessageType,
            this.ColumnSourceIp,
            this.ColumnMessageCount,
            this.ColumnArchivedCount,
            this.ColumnRejectedCount,
            this.Column1});
			this.dataGridView.ContextMenuStrip = this.contextMenuStrip;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView.DefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowTemplate.Height = 17;
			this.dataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.StandardTab = true;
			this.dataGridView.VirtualMode = true;
			this.dataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView_Scroll);
			this.dataGridView.Enter += new System.EventHandler(this.dataGridView_Enter);
			this.dataGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridView_RowPrePaint);
			this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
			this.dataGridView.Leave += new System.EventHandler(this.dataGridView_Leave);
			this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
			// 
			// lblNotAvailable
			// 
			resources.ApplyResources(this.lblNotAvailable, "lblNotAvailable");
			this.lblNotAvailable.Name = "lblNotAvailable";
			// 
			// imageColumn
			// 
			this.imageColumn.Name = "imageColumn";
			this.imageColumn.ReadOnly = true;
			this.imageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			resources.ApplyResources(this.imageColumn, "imageColumn");
			// 
			// ColumnDateTime
			// 
			this.ColumnDateTime.Name = "ColumnDateTime";
			this.ColumnDateTime.ReadOnly = true;
			resources.ApplyResources(this.ColumnDateTime, "ColumnDateTime");
			// 
			// ColumnMessageType
			// 
			this.ColumnMessageType.FillWeight = 80F;
			this.ColumnMessageType.Name = "ColumnMessageType";
			this.ColumnMessageType.ReadOnly = true;
			resources.ApplyResources(this.ColumnMessageType, "ColumnMessageType");
			// 
			// ColumnSourceIp
			// 
			this.ColumnSourceIp.Name = "ColumnSourceIp";
			this.ColumnSourceIp.ReadOnly = true;
			resources.ApplyResources(this.ColumnSourceIp, "ColumnSourceIp");
			// 
			// ColumnMessageCount
			// 
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.ColumnMessageCount.DefaultCellStyle = dataGridViewCellStyle5;
			this.ColumnMessageCount.Name = "ColumnMessageCount";
			this.ColumnMessageCount.ReadOnly = true;
			resources.ApplyResources(this.ColumnMessageCount, "ColumnMessageCount");
			// 
			// ColumnArchivedCount
			// 
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.ColumnArchivedCount.DefaultCellStyle = dataGridViewCellStyle6;
			this.ColumnArchivedCount.Name = "ColumnArchivedCount";
			this.ColumnArchivedCount.ReadOnly = true;
			resources.ApplyResources(this.ColumnArchivedCount, "ColumnArchivedCount");
			// 
			// ColumnRejectedCount
			// 
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.ColumnRejectedCount.DefaultCellStyle = dataGridViewCellStyle7;
			this.ColumnRejectedCount.Name = "ColumnRejectedCount";
			this.ColumnRejectedCount.ReadOnly = true;
			resources.ApplyResources(this.ColumnRejectedCount, "ColumnRejectedCount");
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			resources.ApplyResources(this.Column1, "Column1");
			// 
			// SyslogMessageHistoryMonitorPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "SyslogMessageHistoryMonitorPanel";
			this.Controls.SetChildIndex(this.pnlClient, 0);
			this.pnlClient.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
