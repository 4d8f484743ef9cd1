// Stand-in for the event store API's query (DLib.v2.Filter.DQuery): the filter lines of a query,
// copied when the query is created (callers reuse and change their FilterLine objects). In the
// Anded mode, the only one there is, every line must match: brackets and link operators are not
// read.
using System.Collections.Generic;
using Filtering;

namespace DLib.v2.Filter
{
    public enum QueryCompileMode
    {
        Anded
    }

    public class DQuery
    {
        internal readonly List<FilterLine> FilterLines = new List<FilterLine>();

        public DQuery(DTable dbTable, List<FilterLine> filterLines, object sorter, QueryCompileMode queryMode)
        {
            foreach (FilterLine line in filterLines)
            {
                FilterLine copy = new FilterLine();
                copy.FieldName = line.FieldName;
                copy.FieldOperator = line.FieldOperator;
                copy.StringValue = line.StringValue;
                copy.ListValue = line.ListValue == null ? null : new List<string>(line.ListValue);
                FilterLines.Add(copy);
            }
        }
    }
}
