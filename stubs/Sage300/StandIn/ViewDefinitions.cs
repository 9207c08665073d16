/*
 * Stand-in view layouts of the Sage 300 views that the module opens: for each view id, the company
 * table it reads, and each field's id, column name, type and whether it is part of the key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Sage300.StandIn
{
    public class FieldDefinition
    {
        public int Id;
        public string Name;
        public Type Type;
        public bool IsKey;

        /// <summary>The value of this field in a row, boxed as the field's type.</summary>
        public object Read(JObject row)
        {
            var token = row[Name];
            if (token == null || token.Type == JTokenType.Null)
                return Type == typeof(string) ? (object)string.Empty : Activator.CreateInstance(Type);
            return Convert(token.ToObject<object>());
        }

        public object Convert(object value)
        {
            if (Type == typeof(DateTime) && value is string)
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(value, Type, CultureInfo.InvariantCulture);
        }
    }

    public class ViewDefinition
    {
        public string ViewId;
        public string Table;
        public List<FieldDefinition> Fields;

        public FieldDefinition Field(int id)
        {
            var field = Fields.FirstOrDefault(f => f.Id == id);
            if (field == null)
                throw new ArgumentException(string.Format("View {0} has no field {1}", ViewId, id));
            return field;
        }

        public FieldDefinition Field(string name)
        {
            var field = Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (field == null)
                throw new ArgumentException(string.Format("View {0} has no field {1}", ViewId, name));
            return field;
        }

        private static FieldDefinition F(int id, string name, Type type, bool isKey = false)
        {
            return new FieldDefinition { Id = id, Name = name, Type = type, IsKey = isKey };
        }

        /// <summary>
        /// Each listed view carries only a few fields. The Sage 300 views AP0030 and BK0001 have
        /// many more, but here a field id or name that is not listed throws ArgumentException from
        /// Field.
        /// </summary>
        private static readonly List<ViewDefinition> All = new List<ViewDefinition>
        {
            new ViewDefinition
            {
                ViewId = "AP0030", Table = "APBTA", Fields = new List<FieldDefinition>
                {
                    F(1, "PAYMTYPE", typeof(string), true), F(2, "CNTBTCH", typeof(decimal), true),
                    F(3, "DATEBTCH", typeof(DateTime)), F(4, "BATCHDESC", typeof(string)), F(5, "CNTENTER", typeof(decimal)),
                    F(6, "AMTENTER", typeof(decimal)), F(7, "BATCHTYPE", typeof(short)), F(8, "BATCHSTAT", typeof(short)),
                    F(9, "IDBANK", typeof(string)), F(11, "CODECURN", typeof(string)), F(14, "RATETYPE", typeof(string)),
                    F(15, "RATEEXCHHC", typeof(decimal)), F(21, "DATELSTEDT", typeof(DateTime)), F(28, "SWPRINTED", typeof(short)),
                    F(31, "SRCEAPPL", typeof(string))
                }
            },
            new ViewDefinition
            {
                ViewId = "BK0001", Table = "BKACCT", Fields = new List<FieldDefinition>
                {
                    F(1, "BANK", typeof(string), true), F(2, "NAME", typeof(string))
                }
            },
            new ViewDefinition
            {
                ViewId = "WW0990", Table = null, Fields = new List<FieldDefinition>
                {
                    F(1, "COMMAND", typeof(short)), F(2, "CNTBTCH", typeof(string)), F(3, "SUBEMAIL", typeof(string)),
                    F(4, "FLAGS", typeof(int)), F(5, "NEWBTCH", typeof(decimal))
                }
            }
        };

        public static ViewDefinition Get(string viewId)
        {
            var definition = All.FirstOrDefault(v => v.ViewId == viewId.Trim());
            if (definition == null)
                throw new ArgumentException("The stand-in has no view " + viewId);
            return definition;
        }
    }
}
