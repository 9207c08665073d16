/*
 * Stand-in view engine: one open view of a company table, with the record buffer that the field
 * values go into, keyed Read, Browse with the Sage filter grammar ((FIELD op value) joined by AND and
 * OR, dates as yyyymmdd numbers) and Fetch, and Update of the current record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Sage300.StandIn
{
    public class ViewCursor
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private List<JObject> _browsed;
        private int _position;

        public ViewCursor(string company, string user, ViewDefinition definition)
        {
            Company = company;
            User = user;
            Definition = definition;
            Clear();
        }

        public string Company { get; private set; }
        /// <summary>The signed-on user the view works for.</summary>
        public string User { get; private set; }
        public ViewDefinition Definition { get; private set; }

        private void Clear()
        {
            foreach (var field in Definition.Fields)
                _values[field.Name] = field.Type == typeof(string) ? (object)string.Empty : Activator.CreateInstance(field.Type);
        }

        public object Get(int fieldId)
        {
            return _values[Definition.Field(fieldId).Name];
        }

        public void Put(int fieldId, object value)
        {
            var field = Definition.Field(fieldId);
            _values[field.Name] = field.Convert(value);
        }

        private void Load(JObject row)
        {
            foreach (var field in Definition.Fields)
                _values[field.Name] = field.Read(row);
        }

        private bool KeyMatches(JObject row)
        {
            return Definition.Fields.Where(f => f.IsKey).All(f => Equals(f.Read(row), _values[f.Name]));
        }

        /// <summary>Reads the record whose key is in the buffer.</summary>
        public bool Read()
        {
            var row = SampleData.Load(Company, Definition.Table).FirstOrDefault(KeyMatches);
            if (row == null)
                return false;
            Load(row);
            return true;
        }

        /// <summary>Writes the buffer back over the record with the same key.</summary>
        public void Update()
        {
            // This stub writes the buffered field values straight into the table file. A Sage 300
            // view runs its own validation and business logic on Update, and this stub skips all
            // of that.
            lock (SampleData.Lock)
            {
                var rows = SampleData.Load(Company, Definition.Table);
                var row = rows.FirstOrDefault(KeyMatches);
                if (row == null)
                    throw new InvalidOperationException(string.Format("Record not found in {0}.", Definition.ViewId));
                foreach (var field in Definition.Fields)
                {
                    var value = _values[field.Name];
                    row[field.Name] = value is DateTime ? JToken.FromObject(((DateTime)value).ToString("yyyy-MM-dd")) : JToken.FromObject(value);
                }
                SampleData.Save(Company, Definition.Table, rows);
            }
        }

        public void Browse(string filter, bool ascending)
        {
            var condition = new FilterParser(filter, Definition).Parse();
            var rows = SampleData.Load(Company, Definition.Table).Where(condition);
            var keys = Definition.Fields.Where(f => f.IsKey).ToList();
            var ordered = rows.OrderBy(r => 0);
            foreach (var key in keys)
            {
                var k = key;
                ordered = ascending ? ordered.ThenBy(r => k.Read(r)) : ordered.ThenByDescending(r => k.Read(r));
            }
            _browsed = ordered.ToList();
            _position = 0;
        }

        /// <summary>Goes to the first record of the whole view.</summary>
        public bool GoTop()
        {
            // This stub browses again with an empty filter, so GoTop drops any filter that an
            // earlier Browse set. The Sage 300 view keeps the current browse filter and goes to
            // the first record that matches it.
            Browse(string.Empty, true);
            return Fetch();
        }

        public bool Fetch()
        {
            if (_browsed == null || _position >= _browsed.Count)
                return false;
            Load(_browsed[_position++]);
            return true;
        }

        /// <summary>Parses a browse filter into a test of a row.</summary>
        private class FilterParser
        {
            private readonly List<string> _tokens;
            private readonly ViewDefinition _definition;
            private int _at;

            public FilterParser(string filter, ViewDefinition definition)
            {
                _definition = definition;
                _tokens = Regex.Matches(filter ?? string.Empty, "\"[^\"]*\"|<=|>=|!=|<>|[()=<>]|[^\\s()=<>!\"]+")
                    .Cast<Match>().Select(m => m.Value).ToList();
            }

            public Func<JObject, bool> Parse()
            {
                if (_tokens.Count == 0)
                    return row => true;
                var condition = Or();
                if (_at != _tokens.Count)
                    throw new FormatException("Unexpected " + _tokens[_at] + " in the filter.");
                return condition;
            }

            private string Next()
            {
                if (_at >= _tokens.Count)
                    throw new FormatException("The filter ends too early.");
                return _tokens[_at++];
            }

            private bool Peek(string word)
            {
                return _at < _tokens.Count && string.Equals(_tokens[_at], word, StringComparison.OrdinalIgnoreCase);
            }

            private Func<JObject, bool> Or()
            {
                var left = And();
                while (Peek("OR"))
                {
                    Next();
                    var l = left; var r = And();
                    left = row => l(row) || r(row);
                }
                return left;
            }

            private Func<JObject, bool> And()
            {
                var left = Term();
                while (Peek("AND"))
                {
                    Next();
                    var l = left; var r = Term();
                    left = row => l(row) && r(row);
                }
                return left;
            }

            private Func<JObject, bool> Term()
            {
                if (Peek("("))
                {
                    Next();
                    var inner = Or();
                    if (Next() != ")")
                        throw new FormatException("A ( of the filter is not closed.");
                    return inner;
                }
                var field = _definition.Field(Next());
                var op = Next();
                var literal = Next();
                IComparable wanted = literal.StartsWith("\"")
                    ? (IComparable)literal.Trim('"')
                    : decimal.Parse(literal, CultureInfo.InvariantCulture);
                return row => Compare(Value(field, row), wanted, op);
            }

            private static IComparable Value(FieldDefinition field, JObject row)
            {
                var value = field.Read(row);
                if (value is DateTime)
                    return (decimal)(((DateTime)value).Year * 10000 + ((DateTime)value).Month * 100 + ((DateTime)value).Day);
                if (value is string)
                    return ((string)value).TrimEnd();
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }

            private static bool Compare(IComparable value, IComparable wanted, string op)
            {
                var c = value.CompareTo(wanted);
                switch (op)
                {
                    case "=": return c == 0;
                    case "!=": case "<>": return c != 0;
                    case "<": return c < 0;
                    case "<=": return c <= 0;
                    case ">": return c > 0;
                    case ">=": return c >= 0;
                    default: throw new FormatException("Unknown operator " + op + " in the filter.");
                }
            }
        }
    }
}
