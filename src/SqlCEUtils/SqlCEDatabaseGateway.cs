using System;
using System.Collections.Generic;


using System.Data;
using System.Data.SqlServerCe;
using selmcrmi;
using GFILog=LANDETRO.Logger.LANDETROLog;

namespace SqlCEUtils
{
    public class SqlCEDatabaseGateway
    {
        /// <summary>
        /// Returns an open reader, or null on any failure. The caller owns the reader; closing it
        /// also closes the connection because of CloseConnection.
        /// </summary>
        public static SqlCeDataReader GetData(String cmdText, int cmdTimeout)
        {
            SqlCeDataReader temp = null;
            SqlCeConnection cnn = null;
            try
            {
                cnn = new SqlCeConnection(selmcrmi.Config.DashboardCacheConnectionString);
                cnn.Open();

                SqlCeCommand cm = new SqlCeCommand(cmdText, cnn);
                // CloseConnection ties the connection's lifetime to the reader; without it the
                // connection opened above would stay open after the reader is closed.
                temp = cm.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                GFILog.LogError("Exception in GetData - cmd {0} - error: {1}, {2}", cmdText, ex.Message, ex.InnerException != null ? ex.InnerException.Message : "");
                // Failures are logged and swallowed here, so callers must check for null rather
                // than catch. No reader owns the connection, so it is closed here.
                if (cnn != null)
                {
                    cnn.Close();
                }
                temp = null;
            }

            return temp;
        }

        /// <summary>
        /// Executes the query against the dashboard cache.
        /// The reader is iterated in the passed in callback function. The callback function allows 
        /// the caller to read the tables record fields and process them as appropriate. The call back
        /// will be called with the current reader, record count and the user data. the callback return value
        /// indicates whether to continue readion/interating through the tables records, if true, the iteration continues
        /// otherwise the iteration is terminated.
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="parameters"></param>
        /// <param name="callback"></param>
        /// <param name="endCallback"></param>
        /// <param name="userData"></param>
        public static void GetData(String sqlText, SqlCeParameter[] parameters, Func<SqlCeDataReader, int, object, bool> callback, Action endCallback, object userData)
        {
            SqlCeConnection cnn = null;
            try
            {
                cnn = new SqlCeConnection(selmcrmi.Config.DashboardCacheConnectionString);
                cnn.Open();

                using (var command = cnn.CreateCommand())
                {
                    if ((parameters != null) && (parameters.Length > 0))
                    {
                        command.Parameters.AddRange(parameters);
                    }

                    command.CommandType = System.Data.CommandType.Text;
                    command.CommandText = sqlText;
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        // Record count is 1-based: the callback sees 1 for the first row.
                        int records = 0;
                        while (reader.Read())
                        {
                            records++;
                            var result = callback(reader, records, userData);
                            // A false return stops reading; the end callback still runs
                            // afterwards.
                            if (!result)
                            {
                                break;
                            }
                        }
                    }
                }

                // Runs only after the reader has been disposed and the connection closed. It does
                // not run when an exception occurs.
                if (endCallback != null)
                {
                    endCallback();
                }
            }
            catch (Exception ex)
            {
                // Unlike the reader overload, this one logs and then rethrows, so exceptions
                // thrown by the callbacks also reach the caller.
                GFILog.LogError("Exception in GetData2 - cmd {0} - error: {1}, {2}", sqlText, ex.Message, ex.InnerException != null ? ex.InnerException.Message : "");
                // A failure before the reader exists leaves the connection open; closing it again
                // after the reader closed it does nothing.
                if (cnn != null)
                {
                    cnn.Close();
                }
                // re-throw since caller may want know about the exception
                throw;
            }
        }

    }
}
