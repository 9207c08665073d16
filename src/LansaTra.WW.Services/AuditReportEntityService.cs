/*
 * Serves audit report requests by delegating to IAuditReportEntity<T>: reading general settings,
 * generating a report from a model, and keyed user preferences. Every call resolves its own
 * repository inside a using block, so the repository is disposed even if it throws. The
 * repository's result is returned unchanged.
 */
namespace LansaTra.WW.Services
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Services.Base;

    using LansaTra.WW.Interfaces.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;

    public class AuditReportEntityService<T> : FlatService<T, IAuditReportEntity<T>>,
        IAuditReportService<T> where T : AuditReport, new()
    {
        public AuditReportEntityService(Context context) : base(context)
        {
        }

        public GeneralSettings GetSettings()
        {
            using (var repository = Resolve<IAuditReportEntity<T>>())
            {
                return repository.GetSettings();
            }
        }

        /// <summary>
        /// The model goes to the repository as it is. The caller gets back whatever model the
        /// repository returns, which need not be the instance that was passed in.
        /// </summary>
        public T GenerateReport(T model)
        {
            using (var repository = Resolve<IAuditReportEntity<T>>())
            {
                return repository.GenerateReport(model);
            }
        }

        /// <summary>
        /// Get, save and clear all take the same key, which selects the stored preferences each of
        /// them reads, writes or removes.
        /// </summary>
        public T GetUserPreferences(string key)
        {
            using (var repository = Resolve<IAuditReportEntity<T>>())
            {
                return repository.GetUserPreferences(key);
            }
        }

        public bool SaveUserPreferences(string key, T model)
        {
            using (var repository = Resolve<IAuditReportEntity<T>>())
            {
                return repository.SaveUserPreferences(key, model);
            }
        }

        public bool ClearUserPreferences(string key)
        {
            using (var repository = Resolve<IAuditReportEntity<T>>())
            {
                return repository.ClearUserPreferences(key);
            }
        }
    }
}
