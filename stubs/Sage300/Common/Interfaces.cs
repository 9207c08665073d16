/*
 * Stand-in for the Sage 300 Web framework's interfaces (Sage.CA.SBS.ERP.Sage300.Common.Interfaces.*):
 * the business entity session and views, repositories and services, bootstrap tasks, the landlord
 * (tenant to shared data folder) and the menu helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ACCPAC.Advantage;
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.Models;

namespace Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity
{
    public interface IBusinessEntitySession : IDisposable
    {
        Version GetVersion { get; }
        ProductSeries ProductSeries { get; }
        string ProductName { get; }
        bool IsLicenseOk(string appId, string version);
        IEnumerable<ActiveApplication> GetActiveApplications();
        string CompanyName { get; }
        string HomeCurrency { get; }
        bool IsMultiCurrency { get; }
        Currency GetCurrency(string code);
        string GetUserPreference(string key, short type);
        bool SaveUserPreference(string key, string value, string type);
        bool DeleteUserPreference(string key, short type);
        IBusinessEntity OpenView(string viewId, IBusinessEntitySession session, string repositoryName, Context context);
        void RemoveViewFromCache(string viewId, string repositoryName);
    }

    public interface IBusinessEntity
    {
        ViewFields Fields { get; }
        bool CanInquire { get; }
        T GetValue<T>(int fieldIndex);
        void SetValue(int fieldIndex, object value, bool verify);
        bool Read(bool lockRecord);
        void Browse(string filter, bool ascending);
        bool Fetch(bool lockRecord);
        void Process();
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository
{
    public interface ISecurity
    {
        UserAccess GetAccessRights();
    }

    /// <summary>A screen's repository, registered under the screen's name.</summary>
    public interface IFlatRepository : ISecurity, IDisposable
    {
    }

    public interface IBusinessRepository<T> : ISecurity, IDisposable where T : ModelBase, new()
    {
        T GetById<TKey>(TKey key);
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Service
{
    public interface ISecurityService
    {
        UserAccess GetAccessRights();
    }

    public interface IEntityService<T> where T : ModelBase, new()
    {
        T GetById<TKey>(TKey key);
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Bootstrap
{
    public enum BootstrapAppliesTo
    {
        Web,
        Worker,
        WorkerConfiguration
    }

    /// <summary>A module's start-up task, found by MEF and run by the host with its container.</summary>
    public interface IBootstrapperTask
    {
        void Execute(IUnityContainer container);
    }

    /// <summary>MEF metadata of a module's exported bootstrap parts.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class BootstrapMetadataExportAttribute : Attribute
    {
        public BootstrapMetadataExportAttribute(string module, BootstrapAppliesTo[] appliesTo, int order)
        {
            Module = module;
            AppliesTo = appliesTo;
            Order = order;
        }

        public string Module { get; private set; }
        public BootstrapAppliesTo[] AppliesTo { get; private set; }
        public int Order { get; private set; }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Landlord
{
    public interface ILandlordRepository
    {
        string GetSharedDirectory(string tenantId);
    }

    /// <summary>The host's landlord: each tenant of the sample data shares one data folder.</summary>
    public class LandlordRepository : ILandlordRepository
    {
        public string GetSharedDirectory(string tenantId)
        {
            return global::Sage300.StandIn.SampleData.SharedDirectory(tenantId);
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository.Menu
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models.Menu;

    public interface IMenuModuleHelper
    {
        string Module { get; }
        bool IsPlugInMenu { get; }
        void Initialize(string company, Context context);
        List<NavigableMenu> GetFilteredMenuItems();
    }
}
