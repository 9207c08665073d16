/*
 * Wraps IApprovalDatabaseEntity<T> as a service for the license check, general settings and
 * loading a payment batch. Each method resolves the repository, forwards its arguments and returns
 * the repository's result. The repository is disposed when the call ends.
 */
namespace LansaTra.WW.Services
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Services.Base;

    using LansaTra.WW.Interfaces.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;

    public class ApprovalDatabaseEntityService<T> : FlatService<T, IApprovalDatabaseEntity<T>>
        , IApprovalDatabaseService<T> where T : ApprovalDatabase, new()
    {
        public ApprovalDatabaseEntityService(Context context) : base(context)
        {
        }

        public bool IsLicenseValid()
        {
            using (var repository = Resolve<IApprovalDatabaseEntity<T>>())
            {
                return repository.IsLicenseValid();
            }
        }

        /// <summary>
        /// Refresh defaults to false and is handed straight to the repository, which decides what a
        /// true value changes.
        /// </summary>
        public GeneralSettings GetSettings(bool Refresh = false)
        {
            using (var repository = Resolve<IApprovalDatabaseEntity<T>>())
            {
                return repository.GetSettings(Refresh);
            }
        }

        /// <summary>
        /// getEntries is forwarded as given. Whether the batch comes back with its entries is up to
        /// the repository.
        /// </summary>
        public T GetPaymentBatch(string orgId, decimal batchNumber, bool getEntries)
        {
            using (var repository = Resolve<IApprovalDatabaseEntity<T>>())
            {
                return repository.GetPaymentBatch(orgId, batchNumber, getEntries);
            }
        }
    }
}
