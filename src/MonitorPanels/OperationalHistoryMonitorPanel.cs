/*
 * Shows a live, virtual-mode grid of monitor messages that other panels push in through OnRequest,
 * with a per-computer filter, column sorting, a pause switch and a cap of 3000 entries.
 * ReceivedNewMessage places each incoming message in messages, or in newMessages while paused,
 * keeping new errors in a block at the front, then marshals SetNewData to the UI thread.
 * SetNewData copies the messages that pass the computer filter into filterMessages, sorts them by
 * the clicked column and sets the grid's row count, after which dataGridView_CellValueNeeded reads
 * cells straight from filterMessages. A refreshData request runs RefreshData on a background
 * worker, which replaces messages with the stored history sorted newest first, and SetNewData runs
 * again when that worker completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using CommonUtils;
using EventsManagerStatus.DatabaseModel;
using EventsManagerStatus.MonitorPanels;
using LandetroAppFramework.UI.ToolStrips;
using monitorop;
using LANDETROLog=LANDETRO.Logger.LANDETROLog;
using MonitorData=monitorop.MonitorData;

namespace EventsManagerStatus.MonitorPanels
{
    /// <summary>
    /// Derives from MonitorPanel, which supplies pnlClient, toolStrip and the OnRequest hook
    /// through which the page talks to this panel.
    /// </summary>
    public class OperationalHistoryMonitorPanel : MonitorPanel
    {
        /// <summary>
        /// Orders messages by the grid column in colIdx (1 time, 2 machine, 3 source, 4 job id, 5
        /// log name, 6 text), swapping the operands for a descending order. Column 0, any other
        /// index, or SortOrder.None gives 0 for every pair, so Sort then has no key to order by.
        /// </summary>
        class MessageComparer : IComparer<monitorop.MonitorData.Message>
        {

            public int colIdx { get; set; }
            public SortOrder sortOrder { get; set; }

            #region IComparer<Message> Members

            public int Compare(monitorop.MonitorData.Message x, monitorop.MonitorData.Message y)
            {
                switch (colIdx)
                {
                    case 1:
                        if (this.sortOrder == SortOrder.Ascending)
                            return x.TimeStamp.CompareTo(y.TimeStamp);
                        else if(this.sortOrder == SortOrder.Descending)
                            return y.TimeStamp.CompareTo(x.TimeStamp);
                        break;

                    case 2:
                        if (this.sortOrder == SortOrder.Ascending)
                            return x.Machine.CompareTo(y.Machine);
                        else if (this.sortOrder == SortOrder.Descending)
                            return y.Machine.CompareTo(x.Machine);
                        break;

                    case 3:
                        if (this.sortOrder == SortOrder.Ascending)
                            return x.Source.CompareTo(y.Source);
                        else if (this.sortOrder == SortOrder.Descending)
                            return y.Source.CompareTo(x.Source);
                        break;
                    case 4:
                        if (this.sortOrder == SortOrder.Ascending)
                            return x.JobId.CompareTo(y.JobId);
                        else if (this.sortOrder == SortOrder.Descending)
                            return y.JobId.CompareTo(x.JobId);
                        break;
                    case 5:
                        if (this.sortOrder == SortOrder.Ascending)
                            return x.LogName.CompareTo(y.LogName);
                        else if (this.sortOrder == SortOrder.Descending)
                            return y.LogName.CompareTo(x.LogName);
                        break;
                    case 6:
                        if (this.sortOrder == SortOrder.Ascending)
                            return x.MessageText.CompareTo(y.MessageText);
                        else if (this.sortOrder == SortOrder.Descending)
                            return y.MessageText.CompareTo(x.MessageText);
                        break;
                    
                }
                return 0;
            }

            #endregion
        }



        /// <summary>
        /// Format string: {0} is the row limit and {1} the lower timestamp bound, compared after
        /// casting TIMESTAMP to DECIMAL(20, 7); rows come back highest ID first.
        /// </summary>
        private const string query = "SELECT TOP {0} * FROM MESSAGES WHERE CAST([TIMESTAMP] AS DECIMAL( 20, 7 )) >= {1}  ORDER BY ID DESC";
        /// <summary>
        /// Live message list, newest first, with errors that arrive live kept in a block of
        /// noErrorMessages entries at the front. RefreshData replaces the whole list object, so a
        /// reference kept across a reload no longer sees changes.
        /// </summary>
        private List<monitorop.MonitorData.Message> messages = new List<monitorop.MonitorData.Message>();
        /// <summary>
        /// Limit RemoveItems trims messages to; newMessages is not trimmed while paused, only
        /// messages after the resume replay.
        /// </summary>
        private int maxItemsCount = 3000;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Wraps SetNewData so worker threads can run it on the UI thread through Invoke.
        /// </summary>
        private DelegateSetNewData delegateSetNewData;
        private monitorop.XMLStatisticsWriter xmlStats;
        /// <summary>
        /// One sort direction shared by all columns; the header click handler cycles it None,
        /// Ascending, Descending, Ascending and never sets it back to None.
        /// </summary>
        private SortOrder sortOrder = SortOrder.None;
        private string selectSql = "";
        private DatabaseGateway databaseGateway = new DatabaseGateway();
        /// <summary>
        /// Rows the grid shows: the filtered, sorted copy of messages that SetNewData builds and
        /// CellValueNeeded indexes by row.
        /// </summary>
        private List<monitorop.MonitorData.Message> filterMessages = new List<monitorop.MonitorData.Message>();
        public delegate void AddListItem(string computer);
        private delegate void DelegateSetNewData();
        /// <summary>
        /// Used with Invoke so ReceivedNewMessage can add a machine name to cbComputer from a
        /// non-UI thread.
        /// </summary>
        public AddListItem myAddItemDelegate;

        /// <summary>
        /// Digit groups of 9 and, in the constructor, seven decimals, the same scale as the
        /// DECIMAL(20, 7) cast in query.
        /// </summary>
        private int[] groupSizes = { 9 };
        private NumberFormatInfo formatInfo;
        /// <summary>
        /// Set by the pause toggle; while true, incoming messages go to newMessages and
        /// ReceivedNewMessage does not refresh the grid.
        /// </summary>
        private bool paused = false;
        /// <summary>
        /// Refilled by RefreshData with the names checked in cbComputer at the start of each
        /// reload.
        /// </summary>
        private List<string> oldComputers = new List<string>();
        /// <summary>
        /// Count of error messages at the head of messages; non-error messages are inserted at this
        /// index so they land just below the errors. Reset to 0 on reload and on clear.
        /// </summary>
        private int noErrorMessages = 0;
        /// <summary>
        /// Holds messages that arrive while paused, newest first, until the resume click replays
        /// them.
        /// </summary>
        private List<monitorop.MonitorData.Message> newMessages = new List<monitorop.MonitorData.Message>();
        /// <summary>
        /// Guards messages, newMessages, filterMessages and noErrorMessages: messages arrive on the
        /// page's queue worker, the reload runs on this panel's worker, and the grid reads them on
        /// the UI thread. It is never held across Invoke.
        /// </summary>
        private object messagesLock = new object();
        /// <summary>
        /// Set by the updateUserRights request and read when the context menu opens.
        /// </summary>
        private UserRightsPolicy userRights;
        /// <summary>
        /// Machine names checked in cbComputer; an empty list means no filter. They are matched
        /// against the upper-cased machine of each message, the same form ReceivedNewMessage adds
        /// to the combo.
        /// </summary>
        private List<string> filters = new List<string>();
        private System.Windows.Forms.ToolStripButton btnControlMessages;
        /// <summary>
        /// -1 means no column has been clicked; the old index lets SetNewData clear the sort glyph
        /// of the column sorted before.
        /// </summary>
        private int selectedColumnIdx = -1;
        private int selectedOldColumnIdx = -1;

        private System.Windows.Forms.Label lblLoading;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRefreshData;
        private System.Windows.Forms.Label lblEmptyList;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearAllMessagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        private System.Windows.Forms.LinkLabel lnkHelp;
        private PresentationControls.CheckBoxComboBox cbComputer;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.DataGridViewImageColumn imageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMachine;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnJobId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLogFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMessage;
        

        /// <summary>
        /// Builds the designer controls first, then adds the pause button to the inherited
        /// toolStrip, creates the delegates that worker threads pass to Invoke, and hooks
        /// cbComputer's popup-closed event, which InitializeComponent does not wire.
        /// </summary>
        public OperationalHistoryMonitorPanel()
        {
            InitializeComponent();
            AddExtraButton();
            contextMenuStrip.Renderer = new ContextMenuStripRenderer();
            this.delegateSetNewData = new DelegateSetNewData(SetNewData);
            this.myAddItemDelegate = new AddListItem(AddListItemMethod);

            this.formatInfo = new NumberFormatInfo();
            formatInfo.NumberGroupSizes = this.groupSizes;
            formatInfo.NumberDecimalDigits = 7;
            this.cbComputer.OnPopupClosed += new EventHandler(cbComputer_OnPopupClosed);
        }

        #region Manage data

        /// <summary>
        /// Replays buffered messages, oldest first, into the live list using the same rule as
        /// ReceivedNewMessage: errors at index 0, others right after the error block.
        /// </summary>
        private void AddNewMessages()
        {
            // newMessages is newest first, so reversing it replays oldest first. Example: with
            // messages [E1, I1] and a count of 1, arrivals A (info), B (error), C (info) leave
            // newMessages as [C, B, A]; replay gives [E1, A, I1], then [B, E1, A, I1] with count
            // 2, then [B, E1, C, A, I1]. The caller holds messagesLock and clears newMessages
            // afterwards, since Reverse changes it in place.
            newMessages.Reverse();
            foreach (monitorop.MonitorData.Message message in newMessages)
            {
                if (message.Type == monitorop.MonitorData.MessageType.Error)
                {
                    messages.Insert(0, message);
                    noErrorMessages++;
                }
                else
                {
                    if (noErrorMessages > 0)
                    {
                        messages.Insert(noErrorMessages, message);
                    }
                    else
                    {
                        messages.Insert(noErrorMessages, message);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the pause/resume button to the inherited toolStrip; btnControlMessages_Click swaps
        /// its image and tooltip on each toggle.
        /// </summary>
        private void AddExtraButton()
        {
            btnControlMessages = new ToolStripButton();
            btnControlMessages.Image = EventsManagerStatus.Properties.Resources.Pause16;
            btnControlMessages.ToolTipText = EventsManagerStatus.Properties.Resources.pauseToolTip;
            btnControlMessages.Click += new EventHandler(btnControlMessages_Click);
            toolStrip.Items.Add(btnControlMessages);
        }

        /// <summary>
        /// Drops entries from the end of the given list until at most maxItemsCount remain; at or
        /// under the limit nothing is removed. Example: 3005 entries lose the last 5, leaving 3000.
        /// Callers hold messagesLock.
        /// </summary>
        private void RemoveItems(List<monitorop.MonitorData.Message> messages)
        {
            if (messages.Count >= maxItemsCount)
            {
                int itemsCount = messages.Count - maxItemsCount;
                for (int index = 0; index < itemsCount; index++)
                {
                    messages.RemoveAt(messages.Count - 1);
                }
            }
        }

        /// <summary>
        /// Handles a batch from the messageReceived request. Each message is placed under its own
        /// short lock and its machine name is added to cbComputer on the UI thread when new; after
        /// the loop the list is trimmed once and, unless paused, SetNewData is marshalled to the UI
        /// thread. Since trimming follows the loop, a large batch can take messages past 3000 for a
        /// moment.
        /// </summary>
        private void ReceivedNewMessage(List<monitorop.MonitorData.Message> message)
        {
            try
            {
                for (int index = 0; index < message.Count; index++)
                {
                    lock (messagesLock)
                    {
                        // Chosen under the lock, so a resume or a reload in between cannot leave
                        // the message in a list that is no longer shown.
                        List<monitorop.MonitorData.Message> aux = paused ? newMessages : messages;
                        if (message[index].Type == monitorop.MonitorData.MessageType.Error)
                        {
                            aux.Insert(0, message[index]);
                            // Held errors are counted when AddNewMessages moves them into the
                            // list.
                            if (!paused)
                                noErrorMessages++;
                        }
                        else
                        {
                            // If the counter is not below the list size, the message goes to
                            // index 0 instead, so Insert is never given an index past the end.
                            // While paused it goes to index 0 too: newMessages holds the newest
                            // first.
                            if (!paused && noErrorMessages < aux.Count)
                            {
                                aux.Insert(noErrorMessages, message[index]);
                            }
                            else
                            {
                                aux.Insert(0, message[index]);
                            }
                        }
                    }

                    // Machine names are upper-cased here and in SetNewData's filter test, so one
                    // computer reported in different cases gets one combo entry.
                    if (!this.cbComputer.Items.Contains(message[index].Machine.ToUpperInvariant()))
                    {
                        try
                        {
                            object[] args = new Object[] { message[index].Machine.ToUpperInvariant() };
                            try
                            {
                                // Invoke waits for AddListItemMethod on the UI thread; a failure
                                // there is only logged as a warning and the message stays in the
                                // list.
                                this.Invoke(this.myAddItemDelegate, args);
                            }
                            catch (Exception exc)
                            {
                                LANDETROLog.LogWarning("Operational History: " + exc.Message);
                            }
                        }
                        catch (Exception exception)
                        {
                            LANDETROLog.LogException(exception);
                        }
                    }

                }

                lock (messagesLock)
                {
                    RemoveItems(messages);
                }

                // While paused the grid keeps its last rows; the resume click refreshes it.
                if (!paused)
                {
                    // Runs SetNewData synchronously on the UI thread. The lock is released before
                    // this call because SetNewData takes messagesLock itself and would otherwise
                    // wait on this thread.
                    dataGridView.Invoke(delegateSetNewData);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread through myAddItemDelegate; cbComputer is sorted, so new names take
        /// their place in order.
        /// </summary>
        public void AddListItemMethod(string computer)
        {
            this.cbComputer.Items.Add(computer);
        }

        

       
        /// <summary>
        /// Rebuilds filters from the checked items each time the drop-down closes, then calls
        /// SetNewData to apply the new filter.
        /// </summary>
        void cbComputer_OnPopupClosed(object sender, EventArgs e)
        {
            filters.Clear();

            foreach (PresentationControls.CheckBoxComboBoxItem item in cbComputer.CheckBoxItems)
            {
                if (item.Checked)
                {
                    filters.Add(item.Text);
                }
            }

            this.SetNewData();
        }

        /// <summary>
        /// Runs on backgroundWorkerRefreshData, off the UI thread. messages is emptied first, so if
        /// the backend panel reports no connection or loading throws, the grid is empty once the
        /// worker completes. When connected, the error count is reset and the stored history is
        /// sorted by timestamp, so errors are no longer grouped at the front; later non-error
        /// messages go to index 0 until a new error arrives.
        /// </summary>
        private void RefreshData()
        {
            oldComputers.Clear();

            try
            {
                lock (messagesLock)
                {
                    this.messages.Clear();
                }

                foreach (PresentationControls.CheckBoxComboBoxItem item in cbComputer.CheckBoxItems)
                {
                    if (item.Checked)
                    {
                        LANDETROLog.LogInfo(" add computer to oldComputers: " + item.Text);
                        oldComputers.Add(item.Text);
                    }
                }

                // Asks the panel named BackendStatusMonitorPanel for its connection state through
                // PanelsCreator and casts the reply to bool.
                if ((bool)PanelsCreator.SendRequest(this.Name, "BackendStatusMonitorPanel", "isConnected", null))
                {
                    lock (messagesLock)
                    {
                        noErrorMessages = 0;

                        if (this.xmlStats == null)
                        {
                            this.xmlStats = new XMLStatisticsWriter(false);
                        }

                        messages = xmlStats.DeseralizeMessages();
                        // colIdx 1 is the timestamp column, so this puts the newest message first.
                        MessageComparer cmparer = new MessageComparer();
                        cmparer.colIdx = 1;
                        cmparer.sortOrder = SortOrder.Descending;
                        messages.Sort(cmparer);
                    }

                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
            // filterMessages gets an unfiltered copy here; SetNewData, run when the worker
            // completes, rebuilds it with the computer filter and sort.
            lock (messagesLock)
            {
                filterMessages.Clear();
                if (messages.Count > 0)
                {
                    filterMessages.AddRange(this.messages);
                }
            }
        }

        /// <summary>
        /// Changes controls, so it runs on the UI thread; worker threads reach it through
        /// delegateSetNewData. Rebuilds filterMessages from messages under the lock, clears the
        /// glyph of a column sorted earlier, sorts by the chosen column and resets RowCount so the
        /// virtual grid asks CellValueNeeded for fresh values.
        /// </summary>
        private void SetNewData()
        {
            try
            {
                lock (messagesLock)
                {
                    filterMessages.Clear();

                    foreach (monitorop.MonitorData.Message message in messages)
                    {
                        // Keeps a message when no filter is set or its upper-cased machine name is
                        // checked. Example: filters [HOST1] keeps a message from host1 and drops
                        // one from HOST2.
                        if ((filters.Count > 0 && filters.Contains(message.Machine.ToUpperInvariant())) || filters.Count == 0)
                            filterMessages.Add(message);
                    }
                }

                if (selectedOldColumnIdx > -1 && selectedOldColumnIdx!=selectedColumnIdx)
                {
                    dataGridView.Columns[selectedOldColumnIdx].HeaderCell.SortGlyphDirection = System.Windows.Forms.SortOrder.None;
                }

                // sortOrder is still None if the first header click failed the button or sort-mode
                // test; the comparer then returns 0 for every pair.
                if (selectedColumnIdx > -1)
                {
                    MessageComparer cmparer = new MessageComparer();
                    cmparer.colIdx = selectedColumnIdx;
                    cmparer.sortOrder = this.sortOrder;
                    lock (messagesLock)
                    {
                        filterMessages.Sort(cmparer);
                    }
                }

                lblLoading.Hide();
                dataGridView.Show();
                // In virtual mode RowCount only sizes the grid; cell contents come from
                // dataGridView_CellValueNeeded, which reads filterMessages.
                dataGridView.RowCount = filterMessages.Count;

                // An empty result shows lblEmptyList in front of the grid instead of blank rows.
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
            catch (Exception ex)
            {
                LANDETROLog.LogError("Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Maps a message source to its display text from the resources; any value not listed shows
        /// as an empty string.
        /// </summary>
        private string GetSource(monitorop.MonitorData.MessageSource source)
        {
            switch (source)
            {
                case monitorop.MonitorData.MessageSource.DatabaseModel:
                    return EventsManagerStatus.Properties.Resources.databaseModule;
                case MonitorData.MessageSource.EvtCollector:
                    return EventsManagerStatus.Properties.Resources.evtCollector;
                case MonitorData.MessageSource.EwtProcessor:
                    return EventsManagerStatus.Properties.Resources.processorService;
                case MonitorData.MessageSource.SyslogCollector:
                    return EventsManagerStatus.Properties.Resources.syslogCollector;
                case MonitorData.MessageSource.W3CCollector:
                    return EventsManagerStatus.Properties.Resources.w3CCollector;
                case MonitorData.MessageSource.Maintenance:
                    return EventsManagerStatus.Properties.Resources.maintenance;
                
                case MonitorData.MessageSource.SqlServerAuditCollector:
                    return EventsManagerStatus.Properties.Resources.SqlServerAuditCollector;
                case MonitorData.MessageSource.OracleAuditCollector:
                    return EventsManagerStatus.Properties.Resources.OracleAuditCollector;
                case MonitorData.MessageSource.SnmpTrapsCollector:
                    return EventsManagerStatus.Properties.Resources.SnmpTrapsCollector;

            }

            return "";
        }


        #endregion

        #region Background Thread Events

        /// <summary>
        /// Runs RefreshData off the UI thread; the completed handler below shows the result.
        /// </summary>
        private void backgroundWorkerRefreshData_DoWork(object sender, DoWorkEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// RunWorkerCompleted is raised through the synchronization context captured by
        /// RunWorkerAsync, so SetNewData runs on the UI thread when the worker was started from it.
        /// </summary>
        private void backgroundWorkerRefreshData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetNewData();
        }

        #endregion

        #region DataGridView Events

        /// <summary>
        /// Supplies each visible cell from filterMessages by row and column index, holding
        /// messagesLock so a reload on the worker cannot change the list mid-read. Rows past the
        /// end of the list, as when RowCount was set before the list shrank, show the Template
        /// image in column 0 and empty text elsewhere; the catch block gives the same placeholders.
        /// </summary>
        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                lock (messagesLock)
                {
                    if (e.RowIndex < filterMessages.Count)
                    {
                        monitorop.MonitorData.Message message;
                        message = filterMessages[e.RowIndex];

                        switch (e.ColumnIndex)
                        {
                            case 0:
                                // The type's integer value indexes imageList, whose first three
                                // keys are Error, Warning and Information; a value not below the
                                // image count falls back to index 2. Example: with three images, a
                                // value of 3 shows image 2.
                                e.Value = imageList.Images[((int)message.Type) < imageList.Images.Count ? ((int)message.Type) : 2];
                                break;
                            case 1:
                                e.Value = message.TimeStamp.ToString(selmcrmi.FormatUtils.DateFormatExtraLong);
                                break;
                            case 2:
                                e.Value = message.Machine;
                                break;
                            case 3:
                                e.Value = GetSource(message.Source);
                                break;
                            case 4:
                                e.Value = message.JobId;
                                break;
                            case 5:
                                e.Value = message.LogName;
                                break;
                            case 6:
                                // Line breaks and tabs become spaces so each message fits on one
                                // non-wrapping 17-pixel row.
                                string messageText = message.MessageText.Replace("\n", " ");
                                // A CR LF pair ends up as two spaces, so a line break between "a"
                                // and "b" shows as "a  b".
                                messageText = messageText.Replace("\t", " ");
								messageText = messageText.Replace("\r", " ");
                                e.Value = messageText;
                                break;
                        }
                    }
                    else
                    {
                        if (e.ColumnIndex == 0)
                        {
                            e.Value = EventsManagerStatus.Properties.Resources.Template;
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
                if (e.ColumnIndex == 0)
                {
                    e.Value = EventsManagerStatus.Properties.Resources.Template;
                }
                else
                {
                    e.Value = "";
                }
            }
        }

        /// <summary>
        /// Repaints the whole grid after a horizontal scroll; vertical scrolls are left to the
        /// grid.
        /// </summary>
        private void dataGridView_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            if (e.ScrollOrientation == System.Windows.Forms.ScrollOrientation.HorizontalScroll)
            {
                dataGridView.Invalidate();
            }
        }
        /// <summary>
        /// Strips the focus rectangle from every row's painting.
        /// </summary>
        private void dataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            e.PaintParts &= ~DataGridViewPaintParts.Focus;
        }

        /// <summary>
        /// Selected rows use highlight colors only while the grid has focus; on leave they fall
        /// back to the Control colors the designer sets as the default cell style.
        /// </summary>
        private void dataGridView_Enter(object sender, EventArgs e)
        {
            dataGridView.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridView.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        }

        private void dataGridView_Leave(object sender, EventArgs e)
        {
            dataGridView.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridView.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        }

        /// <summary>
        /// For width changes of columns 1 to 5 (the image column and the fill-mode message column
        /// are excluded), keeps lblEmptyList in front and repainted while it is visible.
        /// </summary>
        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Index > 0 && e.Column.Index < dataGridView.Columns.Count - 1)
            {
                if (lblEmptyList.Visible)
                {
                    lblEmptyList.BringToFront();
                    lblEmptyList.Invalidate();
                }
            }
        }

        #endregion

        #region Context menu events

        /// <summary>
        /// Creates xmlStats on first use as RefreshData does and writes an empty list through it,
        /// then empties the in-memory lists, the held messages, the error count, the computer combo
        /// and the filters, and finally sends clearMessages through PanelsCreator.
        /// </summary>
        private void clearAllMessagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.xmlStats == null)
            {
                this.xmlStats = new XMLStatisticsWriter(false);
            }

            this.xmlStats.SerializeMessages(new List<monitorop.MonitorData.Message>());
            lock (messagesLock)
            {
                this.messages.Clear();
                // Messages held while paused and the error count go with the list, so none of
                // them comes back on resume or places later messages.
                this.newMessages.Clear();
                this.noErrorMessages = 0;
                this.cbComputer.Clear();
                this.cbComputer.Items.Clear();
                this.cbComputer.CheckBoxItems.Clear();
                this.cbComputer.Text = "";
                this.filters.Clear();
                filterMessages.Clear();
            }
            dataGridView.RowCount = 0;
            PanelsCreator.SendRequest(Name, "", "clearMessages");
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Clearing is enabled only when the policy for Monitor.ClearMessages includes all
            // ApplyAllow bits and the grid has rows; userRights comes from the updateUserRights
            // request.
            clearAllMessagesToolStripMenuItem.Enabled = ((userRights.GetRightPolicy("Monitor.ClearMessages") & UserRightsPolicy.Right.ApplyAllow) == UserRightsPolicy.Right.ApplyAllow && dataGridView.RowCount > 0);
        }

        


        #endregion      
        
        #region Buttons Events

        /// <summary>
        /// Toggles pause. On resume, held messages are replayed into messages under the lock, the
        /// buffer is emptied, the list is trimmed to maxItemsCount and the grid refreshed; pausing
        /// only swaps the button's image and tooltip.
        /// </summary>
        private void btnControlMessages_Click(object sender, EventArgs e)
        {
            paused = !paused;
            if (paused)
            {
                btnControlMessages.Image = EventsManagerStatus.Properties.Resources.run;
                btnControlMessages.ToolTipText = EventsManagerStatus.Properties.Resources.resumeToolTip;
            }
            else
            {
                btnControlMessages.Image = EventsManagerStatus.Properties.Resources.Pause16;
                btnControlMessages.ToolTipText = EventsManagerStatus.Properties.Resources.pauseToolTip;
                lock (messagesLock)
                {
                    this.AddNewMessages();
                    newMessages.Clear();
                    RemoveItems(messages);
                }
                SetNewData();
            }
        }

        /// <summary>
        /// The context menu entry shares the toolbar button's toggle, so both keep one paused state
        /// and one button image.
        /// </summary>
        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnControlMessages_Click(sender, e);
        }

        #endregion

       
        #region IMonitorPanel Members

        /// <summary>
        /// Dispatches by case-insensitive method name; unknown names are ignored and the method
        /// returns null. refreshData starts a reload unless one is already running, in which case
        /// the request is dropped; an optional first argument refreshConnection refreshes the
        /// database gateway first. messageReceived expects a list of messages in list[0],
        /// updateUserRights a UserRightsPolicy.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            if (string.Compare(method, "refreshData", true) == 0)
            {
                // Resets the error block count before the reload; RefreshData resets it again
                // under the lock when connected.
                this.noErrorMessages = 0;

                if (list.Length > 0 && string.Compare((string)list[0], "refreshConnection", true) == 0)
                {
                    this.databaseGateway.RefreshConnection();
                }

                if (backgroundWorkerRefreshData.IsBusy == false)
                {
                    backgroundWorkerRefreshData.RunWorkerAsync();
                }
            }
            else if (string.Compare(method, "messageReceived", true) == 0)
            {
                ReceivedNewMessage((List<monitorop.MonitorData.Message>)list[0]);
            }
            else if (string.Compare(method, "cancelWorker", true) == 0)
            {
                if (backgroundWorkerRefreshData.IsBusy)
                {
                    backgroundWorkerRefreshData.CancelAsync();
                }

            }
            else if (string.Compare(method, "updateUserRights", true) == 0)
            {
                userRights = (UserRightsPolicy)list[0];
            }
            return null;
        }

        #endregion

        #region Tell Me More

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LaunchOperationalHistoryTellMeMore();
        }

        /// <summary>
        /// Matches the help link's background to the framework's tab strip color, replacing the
        /// Window color set in the designer.
        /// </summary>
        private void OperationalHistoryMonitorPanel_Load(object sender, EventArgs e)
        {
            lnkHelp.BackColor = LandetroAppFramework.UI.ToolStrips.DisplayInformation.ColorTable.TabStripBackground;
        }

        #endregion

        /// <summary>
        /// Both column indexes are updated on every header click, before the button and sort-mode
        /// test. sortOrder is shared, so it continues from the last column: after sorting column 2
        /// ascending, a first click on column 3 sorts it descending.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            selectedOldColumnIdx = selectedColumnIdx;
            selectedColumnIdx = e.ColumnIndex;
            if (e.Button == MouseButtons.Left && dataGridView.Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
            {

                if (sortOrder == SortOrder.None)
                {
                    sortOrder = SortOrder.Ascending;
                }
                else if (sortOrder == SortOrder.Ascending)
                {
                    sortOrder = SortOrder.Descending;
                }
                else if (sortOrder == SortOrder.Descending)
                {
                    sortOrder = SortOrder.Ascending;
                }

                dataGridView.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = sortOrder;

                SetNewData();

            }
        }

        /// <summary>
        /// Shows the export dialog modally and disposes it once it closes.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            EventsManagerStatus.Dialogs.DialogExportHistoryData dlg = new Dialogs.DialogExportHistoryData();
            dlg.ShowDialog();
            dlg.Dispose();
        }

        /// <summary>
        /// Keeps the export button 30 pixels left of the help link, measured from the panel's right
        /// edge. Example: panel width 800, link 60 and button 90 wide give Left = 620.
        /// </summary>
        private void pnlClient_Resize(object sender, EventArgs e)
        {
            btnExport.Left = pnlClient.Width - lnkHelp.Width - btnExport.Width - 30;
        }

       
        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer components container, which owns the image list and context menu,
        /// before the base class disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationalHistoryMonitorPanel));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lblLoading = new System.Windows.Forms.Label();
            this.backgroundWorkerRefreshData = new System.ComponentModel.BackgroundWorker();
            this.lblEmptyList = new System.Windows.Forms.Label();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.lnkHelp = new System.Windows.Forms.LinkLabel();
            this.cbComputer = new PresentationControls.CheckBoxComboBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.imageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.ColumnDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMachine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnJobId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLogFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlClient.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.lblEmptyList);
            this.pnlClient.Controls.Add(this.lblLoading);
            this.pnlClient.Controls.Add(this.dataGridView);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Resize += new System.EventHandler(this.pnlClient_Resize);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Error.ico");
            this.imageList.Images.SetKeyName(1, "Warning.ico");
            this.imageList.Images.SetKeyName(2, "Information.ico");
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // backgroundWorkerRefreshData
            // 
            this.backgroundWorkerRefreshData.WorkerSupportsCancellation = true;
            this.backgroundWorkerRefreshData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefreshData_DoWork);
            this.backgroundWorkerRefreshData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefreshData_RunWorkerCompleted);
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
            this.clearAllMessagesToolStripMenuItem,
            this.pauseToolStripMenuItem});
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
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            resources.ApplyResources(this.pauseToolStripMenuItem, "pauseToolStripMenuItem");
            this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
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
            this.ColumnMachine,
            this.ColumnSource,
            this.ColumnJobId,
            this.ColumnLogFileName,
            this.ColumnMessage});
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
            this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
            this.dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
            this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
            this.dataGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridView_RowPrePaint);
            this.dataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView_Scroll);
            this.dataGridView.Enter += new System.EventHandler(this.dataGridView_Enter);
            this.dataGridView.Leave += new System.EventHandler(this.dataGridView_Leave);
            // 
            // lnkHelp
            // 
            resources.ApplyResources(this.lnkHelp, "lnkHelp");
            this.lnkHelp.BackColor = System.Drawing.SystemColors.Window;
            this.lnkHelp.Name = "lnkHelp";
            this.lnkHelp.TabStop = true;
            this.lnkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            // 
            // cbComputer
            // 
            this.cbComputer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbComputer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbComputer.CheckBoxProperties = checkBoxProperties1;
            this.cbComputer.DisplayMemberSingleItem = "";
            resources.ApplyResources(this.cbComputer, "cbComputer");
            this.cbComputer.FormattingEnabled = true;
            this.cbComputer.Name = "cbComputer";
            this.cbComputer.Sorted = true;
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::EventsManagerStatus.Properties.Resources.globe16;
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // imageColumn
            // 
            resources.ApplyResources(this.imageColumn, "imageColumn");
            this.imageColumn.Name = "imageColumn";
            this.imageColumn.ReadOnly = true;
            this.imageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ColumnDateTime
            // 
            resources.ApplyResources(this.ColumnDateTime, "ColumnDateTime");
            this.ColumnDateTime.Name = "ColumnDateTime";
            this.ColumnDateTime.ReadOnly = true;
            // 
            // ColumnMachine
            // 
            resources.ApplyResources(this.ColumnMachine, "ColumnMachine");
            this.ColumnMachine.Name = "ColumnMachine";
            this.ColumnMachine.ReadOnly = true;
            // 
            // ColumnSource
            // 
            resources.ApplyResources(this.ColumnSource, "ColumnSource");
            this.ColumnSource.Name = "ColumnSource";
            this.ColumnSource.ReadOnly = true;
            // 
            // ColumnJobId
            // 
            resources.ApplyResources(this.ColumnJobId, "ColumnJobId");
            this.ColumnJobId.Name = "ColumnJobId";
            this.ColumnJobId.ReadOnly = true;
            // 
            // ColumnLogFileName
            // 
            resources.ApplyResources(this.ColumnLogFileName, "ColumnLogFileName");
            this.ColumnLogFileName.Name = "ColumnLogFileName";
            this.ColumnLogFileName.ReadOnly = true;
            // 
            // ColumnMessage
            // 
            this.ColumnMessage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnMessage, "ColumnMessage");
            this.ColumnMessage.Name = "ColumnMessage";
            this.ColumnMessage.ReadOnly = true;
            // 
            // OperationalHistoryMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.cbComputer);
            this.Controls.Add(this.lnkHelp);
            this.Name = "OperationalHistoryMonitorPanel";
            this.Load += new System.EventHandler(this.OperationalHistoryMonitorPanel_Load);
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.Controls.SetChildIndex(this.lnkHelp, 0);
            this.Controls.SetChildIndex(this.cbComputer, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            this.pnlClient.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }       

        #endregion
    }
}
