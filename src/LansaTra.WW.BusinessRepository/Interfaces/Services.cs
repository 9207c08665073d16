/*
 * The services of the five screens, as the controllers call them; GetById and GetAccessRights come
 * from the host's service interfaces.
 */
using System.Collections.Generic;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Service;
using LansaTra.WW.Models;

namespace LansaTra.WW.Interfaces.Services
{
    /// <summary>
    /// Each service interface declares the same members, with the same signatures, as its
    /// repository counterpart in LansaTra.WW.Interfaces.BusinessRepository, so a service can hand
    /// each call straight through to its repository.
    /// </summary>
    public interface IApprovalConsoleService<T> : IEntityService<T>, ISecurityService where T : ApprovalConsole, new()
    {
        GeneralSettings GetSettings();
        T GetData();
        T SaveBatch(T model, string orgId, decimal batchNumber, List<ModifiedEntry> entries);
        T ApproveBatch(T model, string orgId, decimal batchNumber);
        T ReturnBatch(T model, string orgId, decimal batchNumber, int returnToLevel, string comments);
        T GetUserPreferences(string key);
        /// <summary>
        /// Keyed like the console repository's preference methods; ISubmitBatchService's preference
        /// methods take no key.
        /// </summary>
        bool SaveUserPreferences(string key, T model);
        bool ClearUserPreferences(string key);
    }

    public interface IApprovalDatabaseService<T> : IEntityService<T>, ISecurityService where T : ApprovalDatabase, new()
    {
        bool IsLicenseValid();
        /// <summary>
        /// When a caller holds an IApprovalDatabaseService reference and omits the argument, the
        /// compiler inserts this declaration's default, false, not the implementing class's.
        /// </summary>
        GeneralSettings GetSettings(bool Refresh = false);
        T GetPaymentBatch(string orgId, decimal batchNumber, bool getEntries);
    }

    public interface IAuditReportService<T> : IEntityService<T>, ISecurityService where T : AuditReport, new()
    {
        GeneralSettings GetSettings();
        T GenerateReport(T model);
        T GetUserPreferences(string key);
        bool SaveUserPreferences(string key, T model);
        bool ClearUserPreferences(string key);
    }

    public interface ILicenseInfoService<T> : IEntityService<T>, ISecurityService where T : LicenseInfo, new()
    {
        SystemInfo GetSystemInformation();
    }

    public interface ISubmitBatchService<T> : IEntityService<T>, ISecurityService where T : SubmitBatch, new()
    {
        GeneralSettings GetSettings();
        T Submit(T model);
        T GetUserPreferences();
        /// <summary>
        /// With no key, the service cannot choose the preference entry; the repository behind it
        /// decides where the model is stored.
        /// </summary>
        bool SaveUserPreferences(T model);
        bool ClearUserPreferences();
    }
}
