// Stand-in for the SMS Provider's WQL: SELECT * or a column list (alias.* too), FROM one class or
// several with aliases, WHERE conditions joined by AND, each = or LIKE (with %) between properties,
// quoted strings (backslash escapes) and integers. Strings compare case-insensitively, as in WMI.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    internal static class Wql
    {
        class Source
        {
            public string Class;
            public string Alias;
        }

        class Condition
        {
            public string Left;
            public string Operator;
            public string Right;
        }

        public static List<XElement> Select(XElement site, string wql)
        {
            List<string> tokens = Regex.Matches(wql, @"'(?:\\.|[^'\\])*'|[\w.*]+|\S").Cast<Match>().Select(m => m.Value).ToList();
            int at = 0;
            Func<string, bool> take = word =>
            {
                bool found = at < tokens.Count && string.Equals(tokens[at], word, StringComparison.OrdinalIgnoreCase);
                at += found ? 1 : 0;
                return found;
            };
            Func<string> next = () =>
            {
                if (at >= tokens.Count)
                {
                    throw Invalid(wql);
                }
                return tokens[at++];
            };

            if (!take("SELECT"))
            {
                throw Invalid(wql);
            }
            List<string> columns = new List<string> { next() };
            while (take(","))
            {
                columns.Add(next());
            }
            if (!take("FROM"))
            {
                throw Invalid(wql);
            }
            List<Source> sources = new List<Source>();
            do
            {
                Source source = new Source { Class = next() };
                if (at < tokens.Count && tokens[at] != "," && !string.Equals(tokens[at], "WHERE", StringComparison.OrdinalIgnoreCase))
                {
                    source.Alias = next();
                }
                sources.Add(source);
            }
            while (take(","));
            List<Condition> conditions = new List<Condition>();
            if (take("WHERE"))
            {
                do
                {
                    Condition condition = new Condition { Left = next(), Operator = next().ToUpperInvariant(), Right = next() };
                    // Only = and LIKE are accepted, and conditions can be joined only by AND,
                    // whereas real WQL also has <>, <, >, IS NULL, OR and NOT.
                    if (condition.Operator != "=" && condition.Operator != "LIKE")
                    {
                        throw Invalid(wql);
                    }
                    conditions.Add(condition);
                }
                while (take("AND"));
            }
            if (at != tokens.Count)
            {
                throw Invalid(wql);
            }

            IEnumerable<XElement[]> rows = new[] { new XElement[0] };
            foreach (Source source in sources)
            {
                List<XElement> instances = site.Elements().Where(e => SmsSite.Is(e, source.Class)).ToList();
                rows = rows.SelectMany(row => instances.Select(instance => row.Concat(new[] { instance }).ToArray())).ToList();
            }
            return rows.Where(row => conditions.All(c => Matches(Operand(sources, row, c.Left), c.Operator, Operand(sources, row, c.Right))))
                .Select(row => Project(sources, row, columns, wql)).ToList();
        }

        static SmsException Invalid(string wql)
        {
            return new SmsException("Invalid query: " + wql, new InvalidOperationException("Invalid query"));
        }

        static int SourceIndex(List<Source> sources, string name)
        {
            int index = sources.FindIndex(s => string.Equals(s.Alias ?? s.Class, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(s.Class, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new SmsException("Unknown class or alias " + name, new InvalidOperationException("Invalid query"));
            }
            return index;
        }

        static string Operand(List<Source> sources, XElement[] row, string token)
        {
            if (token.StartsWith("'"))
            {
                return Regex.Replace(token.Substring(1, token.Length - 2), @"\\(.)", "$1");
            }
            if (Regex.IsMatch(token, @"^-?\d+$"))
            {
                return token;
            }
            int dot = token.IndexOf('.');
            XElement instance = dot < 0 ? row[0] : row[SourceIndex(sources, token.Substring(0, dot))];
            return SmsSite.Value(instance, token.Substring(dot + 1));
        }

        static bool Matches(string left, string op, string right)
        {
            if (left == null || right == null)
            {
                return false;
            }
            if (op == "=")
            {
                return string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
            }
            // Only % acts as a wildcard here, whereas WQL's LIKE also treats _ as any single
            // character and [ ] as a character set, both of which this pattern matches literally.
            string pattern = "^" + string.Join(".*", right.Split('%').Select(Regex.Escape)) + "$";
            return Regex.IsMatch(left, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        static XElement Project(List<Source> sources, XElement[] row, List<string> columns, string wql)
        {
            if (columns.Count == 1 && columns[0].EndsWith("*"))
            {
                return new XElement(columns[0] == "*" ? row[0] : row[SourceIndex(sources, columns[0].TrimEnd('*').TrimEnd('.'))]);
            }
            XElement result = new XElement(row[0].Name);
            foreach (string column in columns)
            {
                int dot = column.IndexOf('.');
                XElement instance = dot < 0 ? row[0] : row[SourceIndex(sources, column.Substring(0, dot))];
                XElement property = SmsSite.Property(instance, column.Substring(dot + 1));
                if (property == null)
                {
                    throw Invalid(wql);
                }
                result.Add(new XElement(property));
            }
            return result;
        }
    }
}
