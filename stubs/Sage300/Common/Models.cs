/*
 * Stand-in for the Sage 300 Web framework's common models (Sage.CA.SBS.ERP.Sage300.Common.Models):
 * the model base, entity messages and their priority, and enum labels read from resource classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Sage.CA.SBS.ERP.Sage300.Common.Models
{
    /// <summary>Level of a message; Info, Informational and Information are one level.</summary>
    public enum Priority
    {
        Error,
        High,
        Medium,
        Low,
        Warning,
        Info,
        Informational = Info,
        Information = Info
    }

    public class EntityError
    {
        public string Message { get; set; }
        public Priority Priority { get; set; }
    }

    public class ModelBase
    {
        public ModelBase()
        {
            Warnings = new List<EntityError>();
        }

        public IEnumerable<EntityError> Warnings { get; set; }
    }

    /// <summary>Names the resource key, and the resource class, of an enum member's label.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumValueAttribute : Attribute
    {
        public EnumValueAttribute(string resourceKey, Type resourceType)
        {
            ResourceKey = resourceKey;
            ResourceType = resourceType;
        }

        public string ResourceKey { get; private set; }
        public Type ResourceType { get; private set; }
    }

    public static class EnumUtility
    {
        /// <summary>The label of an enum value from its EnumValue resource; the member name where it has none
        /// and <paramref name="useNameWhenMissing"/> is set.</summary>
        public static string GetStringValue(Enum value, bool useNameWhenMissing)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : field.GetCustomAttributes(typeof(EnumValueAttribute), false).Cast<EnumValueAttribute>().FirstOrDefault();
            if (attribute != null)
            {
                var property = attribute.ResourceType.GetProperty(attribute.ResourceKey, BindingFlags.Public | BindingFlags.Static);
                var text = property == null ? null : property.GetValue(null) as string;
                if (text != null)
                    return text;
            }
            return useNameWhenMissing ? value.ToString() : string.Empty;
        }
    }
}
