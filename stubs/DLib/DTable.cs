// Stand-in for the event store API's table (DLib.v2.DTable), over SQLite: a query added to the
// table gets a hash; running it counts, for real, the table's rows that match its filter lines
// (SELECT COUNT(*) ... WHERE, the field names quoted as SQLite column names, the values as
// parameters), and the count is kept for GetResultsCountForQuery.
using System;
using System.Collections.Generic;
using System.Text;
using DLib.v2.Filter;
using Filtering;
using Mono.Data.Sqlite;

namespace DLib.v2
{
    public class DTable
    {
        private readonly string name;
        private readonly Dictionary<string, DQuery> queries = new Dictionary<string, DQuery>();
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();
        private int lastId;

        internal DTable(string name)
        {
            this.name = name;
        }

        /// <summary>Adds the query and returns its hash (the same as the hash out parameter).</summary>
        public string AddQuery(DQuery query, out int id, out string hash)
        {
            id = ++lastId;
            hash = Guid.NewGuid().ToString("N");
            queries.Add(hash, query);
            return hash;
        }

        /// <summary>Runs the query to its end; the count is ready when this returns.</summary>
        public void RunQuery(string queryHash, bool wait)
        {
            DQuery query = queries[queryHash];

            using (SqliteConnection connection = new SqliteConnection("Data Source=" + DBase.StorePath + ";FailIfMissing=True"))
            using (SqliteCommand command = connection.CreateCommand())
            {
                StringBuilder sql = new StringBuilder("SELECT COUNT(*) FROM " + Quote(name));
                for (int i = 0; i < query.FilterLines.Count; i++)
                {
                    FilterLine line = query.FilterLines[i];
                    sql.Append(i == 0 ? " WHERE " : " AND ");
                    sql.Append(Quote(line.FieldName));
                    if (line.FieldOperator == FieldOperator.IN)
                    {
                        List<string> names = new List<string>();
                        for (int j = 0; j < line.ListValue.Count; j++)
                        {
                            names.Add("@p" + i + "_" + j);
                            command.Parameters.Add(new SqliteParameter(names[j], line.ListValue[j]));
                        }
                        sql.Append(" IN (" + string.Join(", ", names) + ")");
                    }
                    else
                    {
                        sql.Append(" = @p" + i);
                        command.Parameters.Add(new SqliteParameter("@p" + i, line.StringValue));
                    }
                }

                command.CommandText = sql.ToString();
                connection.Open();
                counts[queryHash] = Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public int GetResultsCountForQuery(string queryHash)
        {
            return counts[queryHash];
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }
}
