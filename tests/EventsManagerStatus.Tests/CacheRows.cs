using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;

namespace EventsManagerStatus.Tests
{
    /// <summary>
    /// Fills a test's copy of the dashboard cache, which nothing in the page writes: one row per
    /// call, its columns taken from an anonymous object. event_date is the day of event_time at
    /// noon, as the cache keeps it. Insert also writes the SQL Server stand-in's rows.
    /// </summary>
    public static class CacheRows
    {
        public static void Add(string dataFolder, string table, object row)
        {
            string folder = Path.Combine(dataFolder, "OperationalDashboard");
            string cache = Path.Combine(folder, "dashboard.sdf");
            if (!File.Exists(cache))
            {
                File.Copy(Path.Combine(folder, "dashboard_blank.sdf"), cache);
            }
            Dictionary<string, object> values = Values(row);
            if (!values.ContainsKey("event_date"))
            {
                values["event_date"] = ((DateTime)row.GetType().GetProperty("event_time").GetValue(row, null)).Date.AddHours(12).ToString("yyyy-MM-dd HH:mm:ss");
            }
            Insert(cache, table, values);
        }

        /// <summary>The columns of a row given as an anonymous object; a DateTime as the text the stores keep.</summary>
        public static Dictionary<string, object> Values(object row)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (PropertyInfo property in row.GetType().GetProperties())
            {
                object value = property.GetValue(row, null);
                values[property.Name] = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : value;
            }
            return values;
        }

        /// <summary>Inserts one row into a table of a SQLite file, each value a parameter.</summary>
        public static void Insert(string file, string table, Dictionary<string, object> values)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                List<string> names = new List<string>(values.Keys);
                command.CommandText = string.Format("insert into {0} ({1}) values (@{2})", table, string.Join(", ", names), string.Join(", @", names));
                foreach (string name in names)
                {
                    command.Parameters.AddWithValue("@" + name, values[name]);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
