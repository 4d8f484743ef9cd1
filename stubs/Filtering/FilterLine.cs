// Stand-in for the event store's filter library (Filtering): one condition of an event filter.
using System;
using System.Collections.Generic;

namespace Filtering
{
    public enum LineLinkOperator
    {
        AND
    }

    public enum FieldOperator
    {
        eq,
        IN,
        Equal = eq
    }

    public enum FieldType
    {
        String
    }

    [Serializable]
    public class FilterLine
    {
        public string FieldName { get; set; }
        public int OpenedBracketsCount { get; set; }
        public int ClosedBracketsCount { get; set; }
        public LineLinkOperator LineLinkOperator { get; set; }
        public FieldOperator FieldOperator { get; set; }
        public FieldType FieldType { get; set; }
        public string StringValue { get; set; }
        public List<string> ListValue { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return FieldOperator == FieldOperator.IN
                ? FieldName + " in (" + string.Join(", ", ListValue) + ")"
                : FieldName + " = " + StringValue;
        }
    }
}
