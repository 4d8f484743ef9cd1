// Stand-in for SQL Server Compact (System.Data.SqlServerCe), over SQLite: a forward-only reader
// over the rows of one query, read in full when the command runs. Column types, as
// GetSchemaTable reports them and the values come out:
// - a column that SQLite can trace to a declared table column takes that declaration:
//   bigint -> Int64, other *int* -> Int32, *date* or *time* -> DateTime, *char* or *text* ->
//   String, real/float/double -> Double;
// - any other column (an expression) is typed from its values: all integers -> Int32 (Int64 if
//   one does not fit), numbers -> Double, all text of the form "yyyy-MM-dd HH:mm:ss" (seconds may
//   have a fraction) -> DateTime, else String; a column with no value is String.
// NULL comes out as DBNull.Value.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataReader : IDisposable
    {
        private static readonly string[] dateFormats = { SqlCeSqlTranslator.DateFormat, "yyyy-MM-dd HH:mm:ss.FFFFFFF" };

        private readonly SqlCeConnection connectionToClose;
        private readonly string[] names;
        private readonly Type[] types;
        private readonly List<object[]> rows = new List<object[]>();
        private int current = -1;
        private bool closed;

        internal SqlCeDataReader(SqliteDataReader reader, SqlCeConnection connectionToClose)
        {
            this.connectionToClose = connectionToClose;
            int count = reader.FieldCount;
            names = new string[count];
            types = new Type[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = reader.GetName(i);
                types[i] = DeclaredType(reader.GetDataTypeName(i));
            }

            // Every row is read and converted here, when the reader is built, unlike SQL Server
            // Compact, whose reader fetches each row as Read moves to it. A conversion failure,
            // such as text that is not a date in a DateTime column, is therefore thrown by the
            // constructor and not by Read.
            while (reader.Read())
            {
                object[] row = new object[count];
                reader.GetValues(row);
                rows.Add(row);
            }

            for (int i = 0; i < count; i++)
            {
                if (types[i] == null)
                {
                    types[i] = ValueType(i);
                }
                foreach (object[] row in rows)
                {
                    row[i] = ConvertValue(row[i], types[i]);
                }
            }
        }

        public int FieldCount
        {
            get { return names.Length; }
        }

        public bool IsClosed
        {
            get { return closed; }
        }

        public object this[int ordinal]
        {
            get
            {
                if (closed || current < 0 || current >= rows.Count)
                {
                    throw new InvalidOperationException("No data exists for the row/column.");
                }
                return rows[current][ordinal];
            }
        }

        public bool Read()
        {
            if (closed)
            {
                throw new InvalidOperationException("The reader is closed.");
            }
            if (current < rows.Count)
            {
                current++;
            }
            return current < rows.Count;
        }

        /// <summary>
        /// One row per column, in order, with ColumnName, ColumnOrdinal and DataType (a Type).
        /// </summary>
        public DataTable GetSchemaTable()
        {
            // This table has only three columns, unlike SQL Server Compact, whose schema table
            // also reports column size, precision, key flags and more.
            DataTable schema = new DataTable("SchemaTable");
            schema.Columns.Add("ColumnName", typeof(string));
            schema.Columns.Add("ColumnOrdinal", typeof(int));
            schema.Columns.Add("DataType", typeof(Type));
            for (int i = 0; i < names.Length; i++)
            {
                schema.Rows.Add(names[i], i, types[i]);
            }
            return schema;
        }

        public void Close()
        {
            if (!closed)
            {
                closed = true;
                if (connectionToClose != null)
                {
                    connectionToClose.Close();
                }
            }
        }

        public void Dispose()
        {
            Close();
        }

        private static Type DeclaredType(string declared)
        {
            string type = (declared ?? "").ToLowerInvariant();
            if (type.Contains("bigint"))
            {
                return typeof(long);
            }
            if (type.Contains("int"))
            {
                return typeof(int);
            }
            if (type.Contains("date") || type.Contains("time"))
            {
                return typeof(DateTime);
            }
            if (type.Contains("char") || type.Contains("text"))
            {
                return typeof(string);
            }
            // A real column gives Double here, where SQL Server Compact gives Single. A bit
            // declaration matches nothing and falls through to typing by values, so its 0 and 1
            // come out as Int32 where SQL Server Compact gives Boolean.
            if (type.Contains("real") || type.Contains("float") || type.Contains("double"))
            {
                return typeof(double);
            }
            return null;
        }

        private Type ValueType(int ordinal)
        {
            bool any = false, allIntegers = true, allInt32 = true, allNumbers = true, allDates = true;
            foreach (object[] row in rows)
            {
                object value = row[ordinal];
                if (value == null || value is DBNull)
                {
                    continue;
                }
                any = true;
                bool isInteger = value is long || value is int;
                allIntegers &= isInteger;
                allInt32 &= isInteger && Convert.ToInt64(value) >= int.MinValue && Convert.ToInt64(value) <= int.MaxValue;
                allNumbers &= isInteger || value is double;
                DateTime date;
                allDates &= value is DateTime || (value is string && ParseDate((string)value, out date));
            }

            if (!any)
            {
                return typeof(string);
            }
            if (allIntegers)
            {
                return allInt32 ? typeof(int) : typeof(long);
            }
            if (allNumbers)
            {
                return typeof(double);
            }
            return allDates ? typeof(DateTime) : typeof(string);
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            if (type == typeof(DateTime))
            {
                DateTime date;
                if (value is DateTime)
                {
                    return value;
                }
                if (ParseDate(Convert.ToString(value, CultureInfo.InvariantCulture), out date))
                {
                    return date;
                }
                throw new FormatException("Not a date: " + value);
            }
            if (type == typeof(string))
            {
                return value is DateTime
                    ? ((DateTime)value).ToString(SqlCeSqlTranslator.DateFormat, CultureInfo.InvariantCulture)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static bool ParseDate(string text, out DateTime date)
        {
            return DateTime.TryParseExact(text, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }
}
