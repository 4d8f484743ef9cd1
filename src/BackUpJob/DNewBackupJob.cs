/*
 * Lets the user choose log types and filters, then run an immediate backup-and-clean job. SetLogs
 * takes a table of per-category message counts and preselects only the categories that have
 * messages; the button builds a job from the filter control's selections, runs it in a modal
 * dialog, then closes the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CommonUtils.Wizard;
using CommonUtils;

using EnterpriseMaintenance;
using EnterpriseMaintenance.Controls;
using selmcrmi.DbStructure;
using selmcrmi.ImportExportSettings;


namespace EventsManagerStatus.BackUpJob
{
    public partial class DNewBackupJob : Form
    {

        public DNewBackupJob()
        {
            InitializeComponent();
        }

        int cSQLServer=0, cSNMP=0, cSys=0, cW3c=0, cWinEvents=0;

        private void btBackup_Click(object sender, EventArgs e)
        {
            // The job uses the CheckTrueBackup type and a SQL database destination with an empty
            // location name, and copies its log types and filters from the filter control.
            ImpExpJob newJob = new ImpExpJob();
            newJob.Enabled = true;
            newJob.JobType = JobType.CheckTrueBackup;
            newJob.DestinationLocation.LocationName = "";
            newJob.DestinationLocType = LocationType.SQLDatabase;
            newJob.LogTypes = dataFilter.LogTypes;
            newJob.Filters = dataFilter.JobFilters;

            DRunJob d = new DRunJob(newJob);
            d.StartPosition = FormStartPosition.CenterParent;
            // The form closes only after the run dialog has been dismissed and disposed.
            d.ShowDialog();
            d.Dispose();
            Close();
        }
        
        /// <summary>
        /// Column 0 holds a category label and column 1 a count. For example, the row ("Syslog
        /// Messages", "12") adds SYSLOG, while a count of 0 or an unknown label adds nothing. A
        /// count that is not an integer makes int.Parse throw.
        /// </summary>
        internal void SetLogs( DataTable tableFillUp  )
        {
            List < LogType > lg = new List < LogType > ();
            foreach ( DataRow row in tableFillUp.Rows )
            {
                switch ( row[0].ToString() )
                {
                    case "SQL Server Messages":
                        if ( int.Parse ( row[1].ToString()) > 0  )
                            lg.Add( LogType.MSSQL );
                        break;
                    case "Oracle Server Messages":
                        if ( int.Parse ( row[1].ToString()) > 0  )
                            lg.Add( LogType.ORACLESE );
                        break;                        
                    case "SNMP Traps Messages":
                        if ( int.Parse ( row[1].ToString()) > 0  )
                            lg.Add( LogType.SNMP );
                        break;
                    case "Syslog Messages":
                        if ( int.Parse ( row[1].ToString()) > 0  )
                            lg.Add( LogType.SYSLOG );
                        break;
                    case "Text Logs Events":
                        if ( int.Parse ( row[1].ToString()) > 0  )
                            lg.Add( LogType.W3C );
                        break;
                    case "Windows Events":
                        if ( int.Parse ( row[1].ToString()) > 0  )
                            lg.Add(  LogType.WINEVENT );
                        break;   
                }
                // The same list is reassigned on every row. With an empty table, the control keeps
                // its previous log types.
                dataFilter.LogTypes = lg;
            }
        }

        /// <summary>
        /// KeyPreview is on, so any key pressed in the form closes it.
        /// </summary>
        private void DNewBackupJob_KeyPress(object sender, KeyPressEventArgs e)
        {
            Close();
        }
    }
}
