/*
 * Stand-in for the Sage 300 Web framework's common models (Sage.CA.SBS.ERP.Sage300.Common.Models and
 * the namespaces beside it): the session context, the model base, entity messages and their
 * priority, access rights, and enum labels read from resource classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Unity;
using Sage300.StandIn;

namespace Sage.CA.SBS.ERP.Sage300.Common.Models
{
    /// <summary>Who works where: built from the tenant alias and the session token of the route.</summary>
    public class Context
    {
        public string TenantId { get; set; }
        public Guid ContextToken { get; set; }
        public string ApplicationUserId { get; set; }
        public string Company { get; set; }
        public DateTime SessionDate { get; set; }
        public IUnityContainer Container { get; set; }
        public string WebSitePath { get; set; }

        /// <summary>The context of a signed-on session of the sample data; null for an unknown tenant or token.</summary>
        public static Context FromSession(string tenantAlias, string sessionToken, IUnityContainer container, string webSitePath)
        {
            var session = SampleData.FindSession(tenantAlias, sessionToken);
            if (session == null)
                return null;
            return new Context
            {
                TenantId = session.Tenant,
                ContextToken = Guid.Parse(session.Token),
                ApplicationUserId = session.User,
                Company = session.Company,
                SessionDate = session.Date,
                Container = container,
                WebSitePath = webSitePath
            };
        }
    }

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

    /// <summary>The messages of a model as the page shows them: errors (Error and High) apart from the others.</summary>
    public class UserMessage
    {
        public UserMessage()
        {
            Errors = new List<EntityError>();
            Warnings = new List<EntityError>();
        }

        public UserMessage(ModelBase model)
        {
            var messages = (model.Warnings ?? new List<EntityError>()).ToList();
            Errors = messages.Where(IsError).ToList();
            Warnings = messages.Where(m => !IsError(m)).ToList();
            IsSuccess = !Errors.Any();
        }

        private static bool IsError(EntityError message)
        {
            return message.Priority == Priority.Error || message.Priority == Priority.High;
        }

        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public IEnumerable<EntityError> Errors { get; set; }
        public IEnumerable<EntityError> Warnings { get; set; }
    }

    [Flags]
    public enum SecurityType
    {
        None = 0,
        Inquire = 1,
        Add = 2,
        Change = 4,
        Delete = 8,
        AllowView = 16,
        AllowUpdate = 32
    }

    public class UserAccess
    {
        public SecurityType SecurityType { get; set; }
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

    public class Currency
    {
        public short Decimals { get; set; }
    }

    public class Organization
    {
        public string Id { get; set; }
        public bool IsSecurityEnabled { get; set; }
    }

    public class ActiveApplication
    {
        public string Selector { get; set; }
        public string AppVersion { get; set; }
        public int DataLevel { get; set; }
        public bool IsInstalled { get; set; }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Enums
{
    public enum UserPreferenceType : short
    {
        Form = 2
    }

    public enum YesNoEnum
    {
        [EnumValue("No", typeof(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx))]
        No = 0,
        [EnumValue("Yes", typeof(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx))]
        Yes = 1
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Enums.ExportImport
{
    public enum ViewKeyType
    {
        Default
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Models.ExportImport
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models.Enums.ExportImport;

    /// <summary>The view that an export or import of a screen goes through.</summary>
    public class BusinessEntityProperty
    {
        public BusinessEntityProperty(string viewId, ViewKeyType keyType, bool isHeader, bool isDetail, bool isComposite)
        {
            ViewId = viewId;
            KeyType = keyType;
        }

        public string ViewId { get; private set; }
        public ViewKeyType KeyType { get; private set; }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Menu
{
    /// <summary>One entry of a module's menu file.</summary>
    public class NavigableMenu
    {
        public string MenuId { get; set; }
        public string MenuName { get; set; }
        public string ScreenUrl { get; set; }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Exceptions
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models;

    public class BusinessException : Exception
    {
        public BusinessException(string message, List<EntityError> errors)
            : base(message)
        {
            Errors = errors ?? new List<EntityError>();
        }

        public BusinessException(string message, Exception inner, List<EntityError> errors)
            : base(message, inner)
        {
            Errors = errors ?? new List<EntityError>();
        }

        public List<EntityError> Errors { get; private set; }
    }
}
