/*
 * Stand-in for the Sage 300 Web framework's business layer (Sage.CA.SBS.ERP.Sage300.Common.
 * BusinessRepository.*, .Services.Base, .Utilities): the business entity session over the sample
 * company, its views, the flat repository and service bases that resolve through Unity, the session
 * cache and the menu helper base.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using ACCPAC.Advantage;
using Microsoft.Practices.Unity;
using Newtonsoft.Json.Linq;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository.Menu;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Service;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.ExportImport;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Menu;
using Sage300.StandIn;

namespace Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository
{
    public enum SessionInitBehavior
    {
        OpenCompanyDatabase
    }

    /// <summary>A signed-on session of the context's user in the context's company.</summary>
    public class BusinessEntitySession : IBusinessEntitySession
    {
        private readonly Context _context;
        private readonly Dictionary<string, IBusinessEntity> _views = new Dictionary<string, IBusinessEntity>();

        public BusinessEntitySession(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// The link type, application, program and behaviour arguments are ignored here; the result
        /// is always a session over the context's company and user.
        /// </summary>
        public static BusinessEntitySession InitializeSession(Context context, DBLinkType linkType, string appId, string programId, SessionInitBehavior behavior)
        {
            return new BusinessEntitySession(context);
        }

        /// <summary>The companies of the site (site/orgs.txt: id, name, type, system org, database, security flag).</summary>
        public static List<Organization> GetCompanies(Context context)
        {
            return File.ReadAllLines(Path.Combine(SampleData.SharedDirectory(context.TenantId), "site", "orgs.txt"))
                .Select(line => line.Split('\t'))
                .Where(f => f.Length >= 6 && f[2] == "1")
                .Select(f => new Organization { Id = f[0], IsSecurityEnabled = f[5] == "1" })
                .ToList();
        }

        private JObject Profile
        {
            get { return SampleData.Load(_context.Company, "CSCOM").First(); }
        }

        public Version GetVersion
        {
            // The version is fixed at 6.5 in this stub, unlike a real session, which reports the
            // installed system's version.
            get { return new Version(6, 5, 0, 0); }
        }

        public ProductSeries ProductSeries
        {
            // Product series and name are fixed here rather than read from the system.
            get { return ProductSeries.Premium; }
        }

        public string ProductName
        {
            get { return "Sage 300"; }
        }

        public IEnumerable<ActiveApplication> GetActiveApplications()
        {
            return SampleData.Load(_context.Company, "CSAPP").Select(a => a.ToObject<ActiveApplication>()).ToList();
        }

        public bool IsLicenseOk(string appId, string version)
        {
            return SampleData.Load(_context.Company, "CSAPP")
                .Any(a => (string)a["Selector"] == appId && (string)a["AppVersion"] == version && (bool)a["Licensed"]);
        }

        public string CompanyName
        {
            get { return (string)Profile["CONAME"]; }
        }

        public string HomeCurrency
        {
            get { return (string)Profile["HOMECUR"]; }
        }

        public bool IsMultiCurrency
        {
            get { return (int)Profile["MULTICUR"] == 1; }
        }

        public Currency GetCurrency(string code)
        {
            var row = SampleData.Load(_context.Company, "CSCCD").FirstOrDefault(c => (string)c["CURID"] == code.Trim());
            return row == null ? null : new Currency { Decimals = (short)row["DECIMALS"] };
        }

        public string GetUserPreference(string key, short type)
        {
            return SampleData.GetPreference(_context.ApplicationUserId, _context.Company, key);
        }

        public bool SaveUserPreference(string key, string value, string type)
        {
            SampleData.SetPreference(_context.ApplicationUserId, _context.Company, key, value);
            return true;
        }

        public bool DeleteUserPreference(string key, short type)
        {
            SampleData.SetPreference(_context.ApplicationUserId, _context.Company, key, null);
            return true;
        }

        public IBusinessEntity OpenView(string viewId, IBusinessEntitySession session, string repositoryName, Context context)
        {
            var cacheKey = viewId.Trim() + "|" + repositoryName;
            IBusinessEntity view;
            if (!_views.TryGetValue(cacheKey, out view))
            {
                view = BusinessEntity.Open(viewId, context);
                _views[cacheKey] = view;
            }
            return view;
        }

        public void RemoveViewFromCache(string viewId, string repositoryName)
        {
            _views.Remove(viewId.Trim() + "|" + repositoryName);
        }

        public void Dispose()
        {
            _views.Clear();
        }
    }

    /// <summary>An open view of the sample company; the messages of its last operation are in Errors.</summary>
    public class BusinessEntity : IBusinessEntity
    {
        protected readonly ViewCursor Cursor;
        protected readonly Context Context;

        protected BusinessEntity(ViewCursor cursor, Context context)
        {
            Cursor = cursor;
            Context = context;
        }

        /// <summary>Opens a view: WW0990 is the approval view, the others read their company table.</summary>
        public static IBusinessEntity Open(string viewId, Context context)
        {
            var cursor = new ViewCursor(context.Company, context.ApplicationUserId, ViewDefinition.Get(viewId));
            return cursor.Definition.ViewId == "WW0990" ? new ApprovalView(cursor, context) : new BusinessEntity(cursor, context);
        }

        public List<EntityError> Errors = new List<EntityError>();

        public ViewFields Fields
        {
            get { return new ViewFields(Cursor); }
        }

        public bool CanInquire
        {
            get { return SampleData.HasRight(Context.ApplicationUserId, Cursor.Definition.ViewId); }
        }

        public T GetValue<T>(int fieldIndex)
        {
            var value = Cursor.Get(fieldIndex);
            if (typeof(T).IsEnum)
                return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value, CultureInfo.InvariantCulture));
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public void SetValue(int fieldIndex, object value, bool verify)
        {
            // The verify flag is ignored, so no field validation takes place, unlike a real view,
            // which verifies the value when the flag is true.
            Cursor.Put(fieldIndex, value);
        }

        public bool Read(bool lockRecord)
        {
            // lockRecord is ignored in this stub, so no record is locked.
            return Cursor.Read();
        }

        public void Browse(string filter, bool ascending)
        {
            Cursor.Browse(filter, ascending);
        }

        public bool Fetch(bool lockRecord)
        {
            return Cursor.Fetch();
        }

        public virtual void Process()
        {
            throw new NotSupportedException("View " + Cursor.Definition.ViewId + " has no process.");
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Base
{
    using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;

    /// <summary>A screen's repository: its context, its session (its own unless one is handed in) and the views it opens.</summary>
    public abstract class FlatRepository<T> : IFlatRepository, IBusinessRepository<T> where T : ModelBase, new()
    {
        private IBusinessEntitySession _session;
        private readonly bool _ownsSession;
        private readonly List<BusinessEntity> _entities = new List<BusinessEntity>();

        protected FlatRepository(Context context, object filterOwner, Expression<Func<T, bool>> activeFilter)
            : this(context, filterOwner, activeFilter, null)
        {
            _ownsSession = true;
        }

        /// <summary>
        /// filterOwner and activeFilter are ignored in this stub.
        /// </summary>
        protected FlatRepository(Context context, object filterOwner, Expression<Func<T, bool>> activeFilter, IBusinessEntitySession session)
        {
            Context = context;
            _session = session;
        }

        public Context Context { get; private set; }

        public IBusinessEntitySession Session
        {
            get { return _session ?? (_session = new BusinessEntitySession(Context)); }
        }

        protected Expression<Func<T, bool>> ValidRecordFilter { get; set; }

        /// <summary>All rights on the screen.</summary>
        public virtual UserAccess GetAccessRights()
        {
            // Every right is granted in this stub, whereas the real repository checks the user's
            // security for the screen.
            return new UserAccess
            {
                SecurityType = SecurityType.Inquire | SecurityType.Add | SecurityType.Change | SecurityType.Delete | SecurityType.AllowView | SecurityType.AllowUpdate
            };
        }

        protected abstract IBusinessEntity CreateBusinessEntities();

        protected abstract Expression<Func<T, bool>> GetUpdateExpression(T model);

        public virtual T GetById<TKey>(TKey key)
        {
            throw new NotSupportedException(GetType().Name + " reads no record by id.");
        }

        public virtual BusinessEntityProperty GetExportImportBusinessEntityProperty(string option = null, bool isExport = false)
        {
            return null;
        }

        protected IBusinessEntity OpenEntity(string viewId)
        {
            var entity = Session.OpenView(viewId, Session, GetType().FullName, Context);
            _entities.Add((BusinessEntity)entity);
            return entity;
        }

        protected bool SecurityCheck(string resourceId)
        {
            return SampleData.HasRight(Context.ApplicationUserId, resourceId);
        }

        /// <summary>The messages of the views this repository opened, taken from them.</summary>
        protected List<EntityError> GetExceptions()
        {
            var errors = _entities.SelectMany(e => e.Errors).ToList();
            _entities.ForEach(e => e.Errors.Clear());
            return errors;
        }

        public void Dispose()
        {
            if (_ownsSession && _session != null)
                _session.Dispose();
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Utilities
{
    /// <summary>The per-session cache; its keys carry the session token.</summary>
    public static class SessionUtility
    {
        private static readonly SessionCache Cache = new SessionCache();

        public static SessionCache Provider
        {
            get { return Cache; }
        }
    }

    public class SessionCache
    {
        private readonly ConcurrentDictionary<string, object> _items = new ConcurrentDictionary<string, object>();

        public T Get<T>(string key)
        {
            object value;
            return _items.TryGetValue(key, out value) ? (T)value : default(T);
        }

        public void Set<T>(string key, T value)
        {
            _items[key] = value;
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Menu
{
    /// <summary>A module's menu, read from its menu file (beside the module's assemblies):
    /// &lt;Menu MenuId= MenuName= ScreenUrl= /&gt; elements.</summary>
    public abstract class AbstractMenuModuleHelper : IMenuModuleHelper
    {
        private List<NavigableMenu> _items = new List<NavigableMenu>();

        public abstract string Module { get; }
        public abstract string MenuDetailFileName { get; }
        public virtual bool IsPlugInMenu { get { return false; } }

        public abstract void Initialize(string company, Context context);

        public virtual List<NavigableMenu> GetFilteredMenuItems()
        {
            return GetApplyFilteredMenuItems(new List<Func<NavigableMenu, bool>>());
        }

        protected void PrepareDataFile(string company)
        {
            var folder = Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath);
            _items = XDocument.Load(Path.Combine(folder, MenuDetailFileName)).Descendants("Menu")
                .Select(m => new NavigableMenu
                {
                    MenuId = (string)m.Attribute("MenuId"),
                    MenuName = (string)m.Attribute("MenuName"),
                    ScreenUrl = (string)m.Attribute("ScreenUrl")
                }).ToList();
        }

        protected List<NavigableMenu> GetApplyFilteredMenuItems(List<Func<NavigableMenu, bool>> filters)
        {
            return _items.Where(item => filters.All(f => f(item))).ToList();
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Services.Base
{
    /// <summary>A screen's service: resolves its repositories from the context's container.</summary>
    public abstract class FlatService<T, TRepository> : IEntityService<T>, ISecurityService
        where T : ModelBase, new()
        where TRepository : IBusinessRepository<T>
    {
        protected FlatService(Context context)
        {
            Context = context;
        }

        protected Context Context { get; private set; }

        protected TRepo Resolve<TRepo>()
        {
            return Context.Container.Resolve<TRepo>(new DependencyOverride<Context>(Context));
        }

        public virtual T GetById<TKey>(TKey key)
        {
            using (var repository = Resolve<TRepository>())
            {
                return repository.GetById(key);
            }
        }

        public virtual UserAccess GetAccessRights()
        {
            using (var repository = Resolve<TRepository>())
            {
                return repository.GetAccessRights();
            }
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Utilities
{
    public static class UnityUtil
    {
        public static void RegisterType<TFrom, TTo>(IUnityContainer container, params InjectionMember[] members) where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(members);
        }

        public static void RegisterType<TFrom, TTo>(IUnityContainer container, string name, params InjectionMember[] members) where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(name, members);
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Core.Logging
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models;

    public static class Logger
    {
        public static void Error(string message, string category, Context context)
        {
            // The stub writes to standard error instead of the framework's log.
            Console.Error.WriteLine("{0:u} ERROR [{1}] {2}: {3}", DateTime.Now, category, context == null ? "" : context.ApplicationUserId, message);
        }
    }
}
