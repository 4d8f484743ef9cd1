// Stand-in for SQL Server Compact (System.Data.SqlServerCe), over SQLite: turns the T-SQL forms
// that the dashboard cache queries use into SQLite forms that compute the same answer. Dates are
// text "yyyy-MM-dd HH:mm:ss" in SQLite.
// - WITH (nolock)                      -> removed
// - cast( <n> as datetime )            -> '<date>', n being a SQL Server datetime serial
//                                         (days since 1900-01-01, that is OLE date - 2)
// - DateAdd(unit, n, d)                -> datetime(d, (n) || ' hours'|' minutes'|' days')
//                                         unit: hour, hh, minute, mi, n, day, dd, d (quoted or not)
// - DATEPART(hour|minute, d)           -> CAST(strftime('%H'|'%M', d) AS INTEGER)
// - SELECT TOP (n) ... / SELECT TOP n  -> SELECT ... LIMIT n, at the end of that SELECT
// COUNT(0), upper, %, [name], | and LIKE are the same in SQLite and stay as they are.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeSqlTranslator
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private static readonly Regex NoLock = new Regex(@"\bwith\s*\(\s*nolock\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex CastDate = new Regex(@"\bcast\s*\(\s*(-?\d+(?:\.\d+)?)\s+as\s+datetime\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex DateCall = new Regex(@"\b(dateadd|datepart)\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex Top = new Regex(@"\bselect(\s+distinct)?\s+top\s*(?:\(\s*(\d+)\s*\)|(\d+))", RegexOptions.IgnoreCase);

        public static string Translate(string sql)
        {
            sql = NoLock.Replace(sql, " ");
            sql = CastDate.Replace(sql, m => "'" + FromSqlServerSerial(m.Groups[1].Value) + "'");
            sql = DateCalls(sql);
            return TopToLimit(sql);
        }

        private static string FromSqlServerSerial(string serial)
        {
            DateTime date = DateTime.FromOADate(double.Parse(serial, CultureInfo.InvariantCulture) + 2);
            long seconds = (date.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond;
            return new DateTime(seconds * TimeSpan.TicksPerSecond).ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        private static string DateCalls(string sql)
        {
            int position = 0;
            Match m;
            while ((m = DateCall.Match(sql, position)).Success)
            {
                int open = m.Index + m.Length - 1;
                int close = StatementEnd(sql, open + 1);
                List<string> args = SplitArguments(sql.Substring(open + 1, close - open - 1));
                string replacement = null;
                if (m.Groups[1].Value.Equals("dateadd", StringComparison.OrdinalIgnoreCase) && args.Count == 3)
                {
                    string unit = DateAddUnit(args[0]);
                    if (unit != null)
                    {
                        replacement = "datetime(" + DateCalls(args[2]) + ", (" + DateCalls(args[1]) + ") || ' " + unit + "')";
                    }
                }
                else if (args.Count == 2)
                {
                    string field = DatePartField(args[0]);
                    if (field != null)
                    {
                        replacement = "CAST(strftime('" + field + "', " + DateCalls(args[1]) + ") AS INTEGER)";
                    }
                }

                if (replacement == null || close >= sql.Length)
                {
                    // Left as written: SQLite reports it.
                    position = open + 1;
                    continue;
                }
                sql = sql.Substring(0, m.Index) + replacement + sql.Substring(close + 1);
                position = m.Index + replacement.Length;
            }
            return sql;
        }

        private static string Unit(string arg)
        {
            return arg.Trim().Trim('"', '\'').ToLowerInvariant();
        }

        private static string DateAddUnit(string arg)
        {
            switch (Unit(arg))
            {
                case "hour":
                case "hh":
                    return "hours";
                case "minute":
                case "mi":
                case "n":
                    return "minutes";
                case "day":
                case "dd":
                case "d":
                    return "days";
                default:
                    return null;
            }
        }

        private static string DatePartField(string arg)
        {
            switch (Unit(arg))
            {
                case "hour":
                case "hh":
                    return "%H";
                case "minute":
                case "mi":
                case "n":
                    return "%M";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Moves each TOP n to a LIMIT n at the end of its own SELECT: before the parenthesis that
        /// closes the subquery, or at the end of the text.
        /// </summary>
        private static string TopToLimit(string sql)
        {
            Match m;
            int position = 0;
            while ((m = Top.Match(sql, position)).Success)
            {
                string limit = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
                string select = "SELECT" + m.Groups[1].Value;
                int end = StatementEnd(sql, m.Index + m.Length);
                sql = sql.Substring(0, m.Index) + select + sql.Substring(m.Index + m.Length, end - m.Index - m.Length)
                    + " LIMIT " + limit + " " + sql.Substring(end);
                position = m.Index + select.Length;
            }
            return sql;
        }

        /// <summary>
        /// The index of the first ')' at depth 0 from start, or the text's length. Quoted text
        /// ('...', "...", [...]) is skipped.
        /// </summary>
        private static int StatementEnd(string sql, int start)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    i = SkipQuoted(sql, i);
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    if (depth == 0)
                    {
                        return i;
                    }
                    depth--;
                }
            }
            return sql.Length;
        }

        private static int SkipQuoted(string sql, int i)
        {
            char closing = sql[i] == '[' ? ']' : sql[i];
            int end = sql.IndexOf(closing, i + 1);
            return end < 0 ? sql.Length : end;
        }

        private static List<string> SplitArguments(string args)
        {
            List<string> result = new List<string>();
            int depth = 0, from = 0;
            for (int i = 0; i < args.Length; i++)
            {
                char c = args[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    i = SkipQuoted(args, i);
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                else if (c == ',' && depth == 0)
                {
                    result.Add(args.Substring(from, i - from));
                    from = i + 1;
                }
            }
            result.Add(args.Substring(from));
            return result;
        }
    }
}
