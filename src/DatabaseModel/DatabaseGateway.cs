/*
 * Provides SQL Server access by building one connection string, held in static fields and shared
 * by all instances, from the main and backup connection settings. Each instance owns one
 * SqlConnection and one SqlCommand built from that cached string. Query methods either run the
 * instance's CmdText and CountCmdText or take SQL text directly, and they return readers, tables,
 * scalars or row counts. Readers are opened with CommandBehavior.CloseConnection, so closing the
 * reader closes its connection. Writes and deletes run inside transactions and report success as a
 * bool or -1. GetNewConnectionString or RefreshConnection rebuild the static string, and
 * SetNewConnection then rebuilds the instance objects from it.
 */
namespace EventsManagerStatus.DatabaseModel
{
    using System;
    using System.Xml;
    using System.Data;
    using System.Data.SqlClient;
    using System.ServiceProcess;
    using selmcrmi;
    using GFILog=LANDETRO.Logger.LANDETROLog;
   
    internal class DatabaseGateway
    {
        #region Module level variables
        private string cmdText;
        private string countCmdText;

        /// <summary>
        /// Upper limit on the value GetItemCount returns; ItemCount itself is not capped.
        /// </summary>
        private int recordsToShow = 3000;
        /// <summary>
        /// Last count read by GetItemCount; if a later count fails, the old value stays and is
        /// returned again.
        /// </summary>
        private int itemCount;

        /// <summary>
        /// Shared by all instances and filled as a side effect of GetDatabaseConnectionString.
        /// </summary>
        private static string serverName;
        private static string databaseName;
        private static string sqlConnectionString;
        private static string bkpDatabaseName;
        private static bool isDatabaseConfigured;

        private System.Data.SqlClient.SqlConnection sqlConnection;
        private SqlCommand sqlCommand;

        /// <summary>
        /// {0} is the server and {1} the database, with Windows integrated security;
        /// MultipleActiveResultSets lets several readers stay open on one connection.
        /// </summary>
        private static string sqlConnectionStringConst = "Data Source={0};Initial Catalog={1};Integrated Security=True;MultipleActiveResultSets=True";
        /// <summary>
        /// SQL login variant, with the user name in {2} and the password in {3}.
        /// </summary>
        private static string sqlConnectionStringPassConst = "Data Source={0};Initial Catalog={1};User ID={2};Password={3};MultipleActiveResultSets=True";

        /// <summary>
        /// Written only by TryConnect and by the public IsConnected setter.
        /// </summary>
        private static bool isConnected;
        /// <summary>
        /// -1 means the setting is not loaded yet, and ClearCache loads it on first use. The value
        /// goes unchanged to DATEADD as a day offset, so -30 deletes rows dated more than 30 days
        /// before now.
        /// </summary>
        private static int timeRangeDelete = -1;
        #endregion

        #region Public Properties

        #region Server Name, Database Name, IsDatabaseConfigured
        /// Server Name.
        public static string ServerName
        {
            get { return serverName; }

        }
        
        // Database Name.
        public static string DatabaseName
        {
            get { return databaseName; }

        }

        public static string BkpDatabaseName
        {
            get { return bkpDatabaseName; }
        }


        public static bool IsDatabaseConfigured
        {
            get { return isDatabaseConfigured; }
        }
        #endregion


        public string CmdText
        {
            get
            {
                return cmdText;
            }

            set
            {
                cmdText = value;
            }
        }

        public string CountCmdText
        {
            get
            {
                return countCmdText;
            }
            set
            {
                countCmdText = value;
            }
        }

        public int ItemCount
        {
            get
            {
                return itemCount;
            }
        }

        public int RecordsToShow
        {
            get
            {
                return recordsToShow;
            }
            set
            {
                recordsToShow = value;
            }
        }

        /// <summary>
        /// Reads the TimeRangeDays element from the caching options XML in the data folder. It
        /// throws if the file or node is missing (SelectSingleNode returns null) or if the text is
        /// not an integer; ClearCache catches this. Setting XmlResolver to null stops the document
        /// from fetching external DTDs or entities.
        /// </summary>
        public static void LoadDefaultCacheSettings()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(Config.DataFolder + "\\toolcfg_cachingoptions.xml");
            timeRangeDelete = int.Parse(doc.SelectSingleNode("/Cache/TimeRangeDays").InnerText);
            doc = null;
        }

        #endregion

        #region Constructors
        public DatabaseGateway()
        {

            // The string is built only once for all instances; an empty string, as returned after
            // a failed read, causes a retry on the next construction.
            if (string.IsNullOrEmpty(sqlConnectionString))
            {
                sqlConnectionString = GetDatabaseConnectionString();
            }

            // The connection is created but not opened; each query method opens it as needed.
            this.sqlConnection = new SqlConnection(sqlConnectionString);
            this.sqlCommand = new SqlCommand("", this.sqlConnection);
        }
        #endregion

        #region Private Methods


        #region SQL Server

        #region Connection String
        /// <summary>
        /// Fills the static server, database and backup database names as a side effect. Returns an
        /// empty string if reading the connection settings throws, and in that case
        /// isDatabaseConfigured is false.
        /// </summary>
        public static string GetDatabaseConnectionString()
        {
            serverName = "";
            databaseName = "";
            string uname = "";
            // Blank server or database names, or settings that can't be read, mark the database as
            // unconfigured.
            isDatabaseConfigured = true;
            try
            {
                selmcrmi.DbConnections.DbConnInfo MpConn = selmcrmi.DbConnections.DbConnsMgr.MainDatabaseConnection;
                selmcrmi.DbConnections.DbConnInfo BkMpConn = selmcrmi.DbConnections.DbConnsMgr.BackupDatabaseConnection;
                serverName = MpConn.Server;
                uname = MpConn.UserName;
                databaseName = MpConn.DbName;
                bkpDatabaseName = BkMpConn.DbName;
                string pwd = MpConn.Password;

                // Blank names still produce a connection string; only the configured flag is
                // cleared.
                if (serverName.Trim().Length == 0 || databaseName.Trim().Length == 0)
                {
                    isDatabaseConfigured = false;
                }

                // For server S and database D with Windows authentication, this yields "Data
                // Source=S;Initial Catalog=D;Integrated
                // Security=True;MultipleActiveResultSets=True".
                if (MpConn.UseWinAuth)
                {
                    return string.Format(DatabaseGateway.sqlConnectionStringConst, serverName, databaseName);
                }
                else
                {
                    return string.Format(DatabaseGateway.sqlConnectionStringPassConst, serverName, databaseName, uname, pwd);
                }
            }
            catch
            {
                isDatabaseConfigured = false;
            }

            return "";
        }
        #endregion


        /// <summary>
        /// Runs CountCmdText and returns the smaller of the count and RecordsToShow; a count of
        /// 5000 with the default limit returns 3000, while ItemCount reports 5000.
        /// </summary>
        public int GetItemCount()
        {
            try
            {
                // The shared connection is not opened here, so it must already be open, for
                // instance through OpenConnection; otherwise the error is logged and the previous
                // itemCount is used.
                sqlCommand.CommandText = this.countCmdText;
                // The unboxing cast needs an int scalar; a bigint or NULL result throws and is
                // logged.
                itemCount = (int)sqlCommand.ExecuteScalar();

                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
            }
            return (itemCount >= recordsToShow) ?  recordsToShow : itemCount ;
        }

        public SqlDataReader GetData()
        {
            try
            {
                // Opens only a closed connection. If the state is anything other than Open
                // afterwards, null is returned instead of a reader.
                if (this.sqlConnection.State == ConnectionState.Closed)
                {
                    this.sqlConnection.Open();
                }

                if (this.sqlConnection.State == ConnectionState.Open)
                {
                    this.sqlCommand.CommandText = this.cmdText;
                    // The reader owns the shared connection from here on, so disposing the reader
                    // closes it.
                    return this.sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                GFILog.LogWarning("Exception {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs cmdText on newConn when one is given, else on the shared connection. The timeout
        /// argument applies only to newConn; the shared connection always gets 15 seconds. On any
        /// failure it logs at most the first 100 characters of the SQL and returns null.
        /// </summary>
        public SqlDataReader GetData(string cmdText, System.Data.SqlClient.SqlConnection newConn, int timeout)
        {
            SqlDataReader sqlDataReader = null;

            System.Data.SqlClient.SqlConnection conn = this.sqlConnection;
            if (newConn != null)
            {
                conn = newConn;
            }
            try
            {
                
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // A local command is used, so the shared sqlCommand and its text are left
                // unchanged.
                System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(cmdText, conn);

                if(newConn == null)
                {
                    sqlCommand.CommandTimeout = 15;
                }
                else
                {
                    sqlCommand.CommandTimeout = timeout;
                }

                return sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception)
            {
                int stringLength = Math.Min(100, cmdText.Length);

                GFILog.LogInfo("Exception in GetData({0})", cmdText.Substring(0, stringLength));
                return sqlDataReader;
            }
        }


        /// <summary>
        /// Opens its own connection from a freshly read connection string, so it does not disturb
        /// the shared connection. Returns the affected row count, or -1 after rolling back on
        /// SqlException. Other exception types propagate; the connection is closed either way.
        /// </summary>
        public int ExecuteInsertUpdate(string cmdText)
        {

            System.Data.SqlClient.SqlConnection newConn = new System.Data.SqlClient.SqlConnection(DatabaseGateway.GetDatabaseConnectionString());
            if (newConn.State == ConnectionState.Closed)
            {
                newConn.Open();
            }

            SqlTransaction transaction = newConn.BeginTransaction();
            System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(cmdText, newConn, transaction);
            int result = 0;
            sqlCommand.CommandTimeout = 0; // No command timeout 
            
            try
            {
                result = sqlCommand.ExecuteNonQuery();
                transaction.Commit();
                newConn.Close();
                return result;
            }
            catch (SqlException sqlException)
            {
                string description = "caching query: {0} ...";
                GFILog.LogInfo(description, cmdText.Substring(0, Math.Min(40, cmdText.Length)));
                GFILog.LogException(sqlException);
                transaction.Rollback();
                newConn.Close();
                return -1;
            }
            finally
            {
                newConn.Close();
            }
        }
        
        /// <summary>
        /// tableName is placed directly into the SQL text, so it must be a valid table name. An
        /// empty table gives a NULL max, the cast throws, and the method closes the connection
        /// and returns 0.
        /// </summary>
        public int GetLastRecordFromCache(string tableName)
        {
            int lastRecord = 0;
            if (this.sqlConnection.State == ConnectionState.Closed)
            {
                this.sqlConnection.Open();
            }
            try
            {
                this.sqlCommand.CommandText = string.Format("select max(id) from {0}", tableName);
                // Rebinds the shared command to the current shared connection before running the
                // max(id) query.
                this.sqlCommand.Connection = this.sqlConnection;
                lastRecord = (int)this.sqlCommand.ExecuteScalar();
                this.sqlConnection.Close();
                GFILog.LogInfo("Get last record from Cache " + lastRecord.ToString());
            }
            catch (Exception ex)
            {
                this.sqlConnection.Close();
                GFILog.LogInfo("Get last record from Cache " + ex.Message);
            }
            return lastRecord;
        }

        #region get DATATables

        /// <summary>
        /// Fills a DataTable from CmdText through the shared command and closes the connection on
        /// both success and failure. Failures inside the try return null, but an error while
        /// opening the connection propagates to the caller.
        /// </summary>
        public DataTable GetDataTableObsolete()
        {
            if (this.sqlConnection.State == ConnectionState.Closed)
            {
                this.sqlConnection.Open();
            }
            try
            {
                this.sqlCommand.CommandText = this.cmdText;
                GFILog.LogInfo("Executing query {0}", this.cmdText);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(this.sqlCommand);

                DataTable tbl = new DataTable();
                sqlDataAdapter.Fill(tbl);
                this.sqlConnection.Close();
                return tbl;
            }
            catch (Exception)
            {
                this.sqlConnection.Close();
                return null;
            }

        }

        /// <summary>
        /// Despite its name, this returns a reader, not a table. Exceptions reach the caller, and
        /// the connection closes when the reader is closed.
        /// </summary>
        public SqlDataReader GetDataTable(string cmdText)
        {
            if (this.sqlConnection.State == ConnectionState.Closed)
            {
                this.sqlConnection.Open();
            }
            
            SqlCommand sqlCommand = new SqlCommand(cmdText, sqlConnection);
            GFILog.LogInfo("Executing query {0}", cmdText);
            return sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Fills a DataTable from the given SQL text. It returns null on failure, and only the
        /// success path closes the shared connection.
        /// </summary>
        public DataTable GetTable(string cmdText)
        {
            if (this.sqlConnection.State == ConnectionState.Closed)
            {
                this.sqlConnection.Open();
            }

            SqlCommand sqlCommand = new SqlCommand(cmdText, sqlConnection);
            GFILog.LogInfo("Executing query {0}", cmdText);

            try
            {
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

                DataTable tbl = new DataTable();

                sqlDataAdapter.Fill(tbl);

                this.sqlConnection.Close();

                return tbl;
            }
            catch (Exception)
            {
                return null;
            }

        }

        #endregion

        #endregion

        #endregion

        #region Public Methods

        #region Connection Related
        // Open connection to DB
        public bool OpenConnection()
        {
            try
            {
                // Closing first means every successful call leaves a freshly opened connection.
                if (sqlConnection.State != ConnectionState.Closed)
                    sqlConnection.Close();
                sqlConnection.Open();
                return true;
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The setter lets other code overwrite the flag that TryConnect maintains.
        /// </summary>
        public static bool IsConnected
        {
            get { return DatabaseGateway.isConnected; }
            set { DatabaseGateway.isConnected = value; }
        }

        // Closesconnection to DB
        public bool CloseConnection()
        {
            try
            {
                if (sqlConnection.State != ConnectionState.Closed)
                    sqlConnection.Close();
                return true;
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Uses whatever static string is current, so GetNewConnectionString must run first to pick
        /// up changed settings, as RefreshConnection does.
        /// </summary>
        public void SetNewConnection()
        {
            if (sqlConnection.State != ConnectionState.Closed)
            {
                sqlConnection.Close();
            }

            this.sqlConnection = new SqlConnection(sqlConnectionString);
            this.sqlCommand = new SqlCommand("", this.sqlConnection);
        }
        #endregion

        #region Clear ALL Statistics or Messages
        /// <summary>
        /// Clear Statistics data
        /// </summary>
        public bool ClearStatistics(String machine)
        {
            bool committed = true;
            if (sqlConnection.State == ConnectionState.Closed)
            {
                sqlConnection.Open();
            }
            SqlTransaction transaction = sqlConnection.BeginTransaction();
            SqlCommand sqlCmd = new SqlCommand("", sqlConnection, transaction);

            try
            {
                sqlCmd.CommandText = "DELETE FROM LOG_STATS";
                if (!string.IsNullOrEmpty(machine))
                {
                    sqlCmd.CommandText += " WHERE MACHINE = @machine";
                    sqlCmd.Parameters.AddWithValue("@machine", machine);
                }
                GFILog.LogInfo("Executing query {0}", sqlCmd.CommandText);
                sqlCmd.ExecuteNonQuery();

                sqlCmd.CommandText = "DELETE FROM LOG_STATS_RT";
                if(!string.IsNullOrEmpty(machine))
                {
                   // The @machine parameter added for the first statement stays on sqlCmd, so this
                   // statement reuses it without adding it again.
                   sqlCmd.CommandText += " WHERE MACHINE = @machine";
                }
                
                GFILog.LogInfo("Executing query {0}", sqlCmd.CommandText);
                sqlCmd.ExecuteNonQuery();

                transaction.Commit();

                GFILog.LogInfo("Transaction was commited");
            }
            catch
            {
                // Any failure in either delete undoes both deletes.
                transaction.Rollback();
                committed = false;
            }

            this.sqlConnection.Close();

            return committed;
        }

        /// <summary>
        /// Clear messages data
        /// </summary>
        public bool ClearMessages()
        {
            bool committed = true;
            if (sqlConnection.State == ConnectionState.Closed)
            {
                sqlConnection.Open();
            }
            SqlTransaction transaction = sqlConnection.BeginTransaction();
            SqlCommand sqlCmd = new SqlCommand("", sqlConnection, transaction);
            try
            {
                sqlCmd.CommandText = "DELETE FROM MESSAGES";
                GFILog.LogInfo("Executing query {0}", sqlCmd.CommandText);
                sqlCmd.ExecuteNonQuery();

                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                committed = false;
            }

            this.sqlConnection.Close();

            return committed;
        }

        /// <summary>
        /// Static, so it opens its own connection from the cached static string, which must already
        /// have been built by a constructor or GetNewConnectionString. Errors while opening or
        /// beginning the transaction happen outside the try and propagate to the caller.
        /// </summary>
        public static bool ClearCache(string tableName)
        {
            GFILog.LogInfo("Clear Cache >> ");
            bool committed = true;
            System.Data.SqlClient.SqlConnection myConn = new SqlConnection(sqlConnectionString);
            myConn.Open();
            SqlTransaction transaction = myConn.BeginTransaction();
            SqlCommand sqlCmd = new SqlCommand("", myConn, transaction);
            try
            {
                // If loading fails, timeRangeDelete stays -1, which deletes rows dated more than
                // one day before now.
                if (timeRangeDelete == -1)
                {
                    try
                    {
                        DatabaseGateway.LoadDefaultCacheSettings();
                    }
                    catch (Exception exc)
                    {
                        GFILog.LogError("Error while reading cache time " + exc.Message);
                    }
                }

                // With timeRangeDelete -7 this yields: where event_date < DATEADD("d",-7,GETDATE
                // ()).
                string condition = string.Format("where event_date < DATEADD(\"d\",{0},GETDATE ())", timeRangeDelete.ToString());

                // tableName goes directly into the SQL text and must name a table that has an
                // event_date column.
                sqlCmd.CommandText = string.Format("DELETE FROM {0} {1}  ", tableName, condition);
                GFILog.LogInfo("Executing query {0}", sqlCmd.CommandText);
                sqlCmd.ExecuteNonQuery();

                transaction.Commit();

            }
            catch
            {
                transaction.Rollback();
                committed = false;
            }

            myConn.Close();

            string str = (committed) ? " commited" : " NOT commited!";
            GFILog.LogInfo("clearing {0}...{1} ", tableName, str);
            GFILog.LogInfo("<< Clear Cache");
            return committed;
        }
        
        #endregion

        #region Try to Connect
        /// <summary>
        /// Tests the current connection string on a separate connection and records the result in
        /// the static isConnected flag. The COUNT query is sent through ExecuteNonQuery only to
        /// prove that LOG_STATS can be queried. The outer catch covers errors raised while creating
        /// the connection, such as a malformed string.
        /// </summary>
        public bool TryConnect()
        {
            bool result = false;
            try
            {
                using (System.Data.SqlClient.SqlConnection myConnection = new SqlConnection(sqlConnectionString))
                {
                    // Database comes from the connection string, since the connection is not open
                    // yet.
                    GFILog.LogInfo("Try connect to... " + myConnection.Database);
                    try
                    {
                        myConnection.Open();
                        SqlCommand myCommand = new SqlCommand("SELECT COUNT(0) FROM LOG_STATS", myConnection);
                        myCommand.ExecuteNonQuery();

                        GFILog.LogInfo("Connected to the database "+ databaseName);
                        result = true;

                        isConnected = true;
                    }
                    catch (Exception ex)
                    {
                        
                        isConnected = false;

                        result = false;
                        GFILog.LogError("Exception occurred while connecting to the database backend: {0}", ex.Message);

                    }
                    finally
                    {

                        // The using block would dispose the connection anyway; this closes it
                        // explicitly on both paths.
                        if (myConnection.State != ConnectionState.Closed)
                        {
                            myConnection.Close();
                        }

                    }
                }
            }
            catch(Exception exc)
            {
                GFILog.LogError("Exception: {0}", exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Get the new DB Connection(if client machine, server name has been changed)
        /// </summary>
        public static void GetNewConnectionString()
        {
            // Also refreshes the static server and database names and the configured flag.
            sqlConnectionString = DatabaseGateway.GetDatabaseConnectionString();
        }
        #endregion

        #region Refreh Connection
        /// <summary>
        /// Closes the previous connection and sets new connection
        /// </summary>
        public void RefreshConnection()
        {
            if (sqlConnection.State != ConnectionState.Closed)
            {
                sqlConnection.Close();
            }
            // The static string must be rebuilt before SetNewConnection reads it.
            DatabaseGateway.GetNewConnectionString();
            SetNewConnection();
        }

        #endregion

        #endregion
    }
}
