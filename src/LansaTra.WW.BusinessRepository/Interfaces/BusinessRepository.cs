/*
 * The repositories of the five screens, as their services call them; GetById and GetAccessRights
 * come from the host's repository interfaces.
 */
using System.Collections.Generic;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository;
using LansaTra.WW.Models;

namespace LansaTra.WW.Interfaces.BusinessRepository
{
    /// <summary>
    /// Each interface binds one model type to the host's repository and security interfaces, and
    /// the new() constraint lets an implementation create an empty model of that type.
    /// </summary>
    public interface IApprovalConsoleEntity<T> : IBusinessRepository<T>, ISecurity where T : ApprovalConsole, new()
    {
        GeneralSettings GetSettings();
        T GetData();
        T SaveBatch(T model, string orgId, decimal batchNumber, List<ModifiedEntry> entries);
        T ApproveBatch(T model, string orgId, decimal batchNumber);
        T ReturnBatch(T model, string orgId, decimal batchNumber, int returnToLevel, string comments);
        T GetUserPreferences(string key);
        /// <summary>
        /// Preferences here are read, saved and cleared under a key the caller chooses, unlike
        /// ISubmitBatchEntity, whose preference methods take no key.
        /// </summary>
        bool SaveUserPreferences(string key, T model);
        bool ClearUserPreferences(string key);
    }

    public interface IApprovalDatabaseEntity<T> : IBusinessRepository<T>, ISecurity where T : ApprovalDatabase, new()
    {
        bool IsLicenseValid();
        /// <summary>
        /// The default of Refresh is bound at the call site from the declared type, so a call
        /// through this interface without an argument passes false whatever default an
        /// implementation declares.
        /// </summary>
        GeneralSettings GetSettings(bool Refresh = false);
        T GetPaymentBatch(string orgId, decimal batchNumber, bool getEntries);
    }

    public interface IAuditReportEntity<T> : IBusinessRepository<T>, ISecurity where T : AuditReport, new()
    {
        GeneralSettings GetSettings();
        T GenerateReport(T model);
        T GetUserPreferences(string key);
        bool SaveUserPreferences(string key, T model);
        bool ClearUserPreferences(string key);
    }

    public interface ILicenseInfoEntity<T> : IBusinessRepository<T>, ISecurity where T : LicenseInfo, new()
    {
        SystemInfo GetSystemInformation();
    }

    public interface ISubmitBatchEntity<T> : IBusinessRepository<T>, ISecurity where T : SubmitBatch, new()
    {
        GeneralSettings GetSettings();
        T Submit(T model);
        /// <summary>
        /// No key is passed, so which preference entry is read, saved or cleared is left to the
        /// implementation.
        /// </summary>
        T GetUserPreferences();
        bool SaveUserPreferences(T model);
        bool ClearUserPreferences();
    }
}
