// Stand-in for SQL Server Compact (System.Data.SqlServerCe), over SQLite through Mono.Data.Sqlite:
// a connection to one database file, named by "Data Source=<path>" in the connection string.
// Backslashes in the path become slashes, since SQLite's native open does not go through
// MONO_IOMAP. Like SQL Server Compact, Open throws for a missing file or one that is not a
// database (not SQLite, or holding no table), so the caller can put the blank cache in its place.
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        private readonly string connectionString;
        private SqliteConnection connection;

        public SqlCeConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public ConnectionState State
        {
            get { return connection != null ? ConnectionState.Open : ConnectionState.Closed; }
        }

        internal SqliteConnection Inner
        {
            get { return connection; }
        }

        public void Open()
        {
            if (connection != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }

            string path = DataSource().Replace('\\', '/');
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The database file cannot be found.", path);
            }

            SqliteConnection newConnection = new SqliteConnection("Data Source=" + path);
            try
            {
                newConnection.Open();
                using (SqliteCommand check = newConnection.CreateCommand())
                {
                    // Reading the schema fails on a file that is not SQLite; an empty file reads
                    // as a database without tables.
                    check.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table'";
                    if (Convert.ToInt64(check.ExecuteScalar()) == 0)
                    {
                        throw new InvalidDataException("The file " + path + " is not a database file.");
                    }
                }
            }
            catch
            {
                newConnection.Dispose();
                throw;
            }

            connection = newConnection;
        }

        public void Close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        private string DataSource()
        {
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(equals + 1).Trim();
                }
            }
            throw new ArgumentException("The connection string has no Data Source.");
        }
    }
}
