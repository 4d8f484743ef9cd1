// Stand-in for SQL Server Compact (System.Data.SqlServerCe), over SQLite: a named command
// parameter ("@name" or "name") and the command's parameter list.
using System;
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    public class SqlCeParameter
    {
        public string ParameterName { get; set; }

        public object Value { get; set; }
    }

    public class SqlCeParameterCollection
    {
        private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();

        internal List<SqlCeParameter> Items
        {
            get { return items; }
        }

        public void AddRange(SqlCeParameter[] values)
        {
            items.AddRange(values);
        }
    }
}
