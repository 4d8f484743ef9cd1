/*
 * Keeps a static pool of open SQL Server Compact connections to the dashboard cache database and
 * hands them out for read queries. The static constructor creates the pool and fills it through
 * AddConnections. AddConnections opens connections up to maxPoolConnections; after the first
 * failure it replaces the database file with a blank copy and tries again. GetData takes a
 * connection from the queue, records it with a timestamp in pendingCommandsConnections, and
 * returns a reader that closes the connection; connections are never put back in the queue. When
 * setup fails, EmptyConnectionPool nulls the collections, and every later GetData call returns
 * null.
 */
namespace EventsManagerStatus.DatabaseModel
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.IO;
    using System.Data.SqlServerCe;
    using System.Collections.Generic;
    using selmcrmi;
    using GFILog=LANDETRO.Logger.LANDETROLog;

    internal class SqlCEDatabaseGateway
    {
        #region Constructors

        static SqlCEDatabaseGateway()
        {
            try
            {
                connectionPool = new Queue<SqlCeConnection>(maxPoolConnections);
                pendingCommandsConnections = new List<KeyValuePair<SqlCeConnection, DateTime>>();
                isConnected = false;
            }
            catch (Exception e)
            {
                GFILog.LogError("Could not create dashboard cache connection pool -- {0}", e.ToString());
                // Empty the connection pool so nothing is used.
                EmptyConnectionPool();
                return;
            }

            try
            {
                if (AddConnections())
                {
                    GFILog.LogInfo("{0} connection were created in the dashboard cache connection pool.", connectionPool.Count);
                }
                else
                {
                    GFILog.LogInfo("Problems encountered when creating the dashboard cache connection pool.");
                    // Empty the connection pool so nothing is used.
                    EmptyConnectionPool();
                }
            }
            catch (Exception exc)
            {
                GFILog.LogError("Could not create dashboard cache connection pool -- {0}", exc.ToString());
                // Empty the connection pool so nothing is used.
                EmptyConnectionPool();
            }
        }

        /// <summary>
        /// Null collections are the signal that every other method checks before doing any work.
        /// </summary>
        private static void EmptyConnectionPool()
        {
            connectionPool = null;
            pendingCommandsConnections = null;
            isConnected = false;
        }

        /// <summary>
        /// Loops until the queue holds maxPoolConnections connections. The first failed open
        /// triggers AttemptRecovery and another try; a second failure after recovery, or a failed
        /// recovery, ends the loop with whatever connections were opened.
        /// </summary>
        private static bool AddConnections()
        {
            if (connectionPool == null)
            {
                return false;
            }

            lock (connectionPool)
            {
                bool wasRecovered = false;
                do
                {
                    Boolean bSuccess;
                    try
                    {
                        SqlCeConnection newConnection = new SqlCeConnection(Config.DashboardCacheConnectionString);
                        newConnection.Open();
                        connectionPool.Enqueue(newConnection);
                        bSuccess = true;
                    }
                    catch (Exception e)
                    {
                        GFILog.LogError("Error opening dashboard cache database: {0}", e.ToString());
                        bSuccess = false;
                    }

                    if (!bSuccess)
                    {
                        if (wasRecovered)
                        {
                            GFILog.LogError("Dashboard cache recovery was performed, but a connection could still not be established.");
                            break;
                        }

                        if (AttemptRecovery())
                        {
                            GFILog.LogInfo("SQL Compact database file reinitialized.");
                        }
                        else
                        {
                            GFILog.LogError("SQL Compact database file could not be reinitialized.");
                            break;
                        }

                        wasRecovered = true;
                    }
                } while (connectionPool.Count < maxPoolConnections);    // Stop when we have added as many as we wanted.

                // One open connection is enough to count as connected, even if fewer than 20 were
                // opened.
                isConnected = connectionPool.Count > 0;
            }

            return isConnected;
        }

        /// <summary>
        /// Replaces the cache database file with a copy of the blank database, so any cached data
        /// is lost. Returns false if the delete or the copy fails.
        /// </summary>
        private static bool AttemptRecovery()
        {
            try
            {
                if (File.Exists(Config.DataFolder_OperationalDashboard + @"\" + Config.DashboardDbName))
                {
                    File.Delete(Config.DataFolder_OperationalDashboard + @"\" + Config.DashboardDbName);
                }

                File.Copy(Config.DataFolder_OperationalDashboard + @"\" + Config.DashboardBlankDbName,
                          Config.DataFolder_OperationalDashboard + @"\" + Config.DashboardDbName);
                return true;
            }
            catch (Exception e)
            {
                GFILog.LogError("Error opening cache database: {0}", e.ToString());
                return false;
            }
        }
        #endregion

        #region Public Properties

        public static bool IsConnected
        {
            get { return isConnected; }
        }
        #endregion

        #region Get Data

        private const int maxPoolConnections = 20;
        /// <summary>
        /// Pending entries this many seconds older than the newest entry are dropped from the list.
        /// </summary>
        private const double maxConnectionIdleTimeSeconds = 120;
        private static Queue<SqlCeConnection> connectionPool;
        private static bool isConnected;
        private static List<KeyValuePair<SqlCeConnection, DateTime>> pendingCommandsConnections;

        public static SqlCeDataReader GetData(string cmdText, int cmdTimeout)
        {
            if (connectionPool == null)
            {
                return null;
            }

            SqlCeDataReader sqlDataReader = null;

            SqlCeConnection conn = PopPooledConnection();
            if (IsConnected && conn != null)
            {
                try
                {
                    SqlCeCommand sqlCommand = new SqlCeCommand(cmdText, conn);
                    // The connection is recorded as pending before the command runs, so a failed
                    // command still leaves its entry in the list.
                    PushPendingConnection(conn);
                    // The reader closes the pooled connection when it is closed; the connection
                    // does not go back to the queue.
                    sqlDataReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
                }
                catch (Exception ex)
                {
                    GFILog.LogInfo("Exception in GetData - SQL ({0})", cmdText);
                    GFILog.LogInfo("Exception in GetData - Exc ({0})", ex.ToString());
                    conn.Close();
                    sqlDataReader = null;
                }
            }

            return sqlDataReader;
        }

        /// <summary>
        /// Takes one connection under the pool lock and refills the queue through AddConnections
        /// when it is empty. Returns null when no connection could be opened.
        /// </summary>
        private static SqlCeConnection PopPooledConnection()
        {
            if (connectionPool == null)
            {
                return null;
            }

            // For thread safety....we only want one thread at a time to go into the pool and remove a connection.
            lock (connectionPool)
            {
                if (connectionPool.Count == 0)
                {
                    // Add a connection if they were all used up (shouldn't happen, but just for safety's sake)
                    AddConnections();
                }

                if (isConnected)
                {
                    return connectionPool.Dequeue();
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the connection with the current time and then trims old entries from the front of
        /// the list. Entries are appended in time order, so the scan stops at the first entry
        /// younger than 120 seconds. With entries at 0, 50 and 130 seconds and a new one at 200,
        /// the ages are 200, 150 and 70, so the first two are removed.
        /// </summary>
        private static void PushPendingConnection(SqlCeConnection conn)
        {
            if (pendingCommandsConnections == null)
            {
                return;
            }

            lock (pendingCommandsConnections)
            {
                DateTime timeAdded = DateTime.Now;
                pendingCommandsConnections.Add(new KeyValuePair<SqlCeConnection, DateTime>(conn, timeAdded));
                if (pendingCommandsConnections.Count > 1)
                {
                    // Determine which older entries have been idle long enough to be dropped.
                    int lastConnectionTokenToClear = -1;
                    for (int i = 0; i < pendingCommandsConnections.Count; ++i)
                    {
                        Boolean bSuccess = ((timeAdded - pendingCommandsConnections[i].Value).TotalSeconds >= maxConnectionIdleTimeSeconds);
                        if (bSuccess)
                        {
                            lastConnectionTokenToClear = i;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (lastConnectionTokenToClear > -1)
                    {
                        // lastConnectionTokenToClear now contains the index of the most recent entry to clear out.
                        pendingCommandsConnections.RemoveRange(0, lastConnectionTokenToClear + 1);
                    }
                }
            }
        }
        #endregion

    }
}
