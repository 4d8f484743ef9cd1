// Stand-in for SQL Server Compact (System.Data.SqlServerCe), over SQLite: a text command. Its
// SQL Server Compact text goes through SqlCeSqlTranslator before SQLite runs it; DateTime
// parameters are bound as text "yyyy-MM-dd HH:mm:ss", the form the cache stores dates in.
using System;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : IDisposable
    {
        private readonly SqlCeConnection connection;
        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            CommandType = CommandType.Text;
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// Runs the query and reads all of its rows. With CommandBehavior.CloseConnection, closing
        /// the reader closes the connection.
        /// </summary>
        public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            if (CommandType != CommandType.Text)
            {
                throw new NotSupportedException("Only text commands are supported.");
            }
            if (connection == null || connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("ExecuteReader requires an open connection.");
            }

            using (SqliteCommand command = connection.Inner.CreateCommand())
            {
                command.CommandText = SqlCeSqlTranslator.Translate(CommandText);
                foreach (SqlCeParameter parameter in parameters.Items)
                {
                    object value = parameter.Value;
                    if (value is DateTime)
                    {
                        value = ((DateTime)value).ToString(SqlCeSqlTranslator.DateFormat, CultureInfo.InvariantCulture);
                    }
                    command.Parameters.Add(new SqliteParameter(parameter.ParameterName, value ?? DBNull.Value));
                }

                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    bool closeConnection = (behavior & CommandBehavior.CloseConnection) != 0;
                    return new SqlCeDataReader(reader, closeConnection ? connection : null);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
