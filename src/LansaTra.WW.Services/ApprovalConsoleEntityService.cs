/*
 * Exposes the approval console operations (settings, loading data, saving, approving and returning
 * a batch, and keyed user preferences) as a service over IApprovalConsoleEntity<T>. Every method
 * follows the same path: it resolves a repository, forwards its arguments unchanged and returns
 * the repository's result. The repository is disposed when the using block ends, even if it
 * throws. The class holds no fields of its own, so its methods need no particular call order.
 */
namespace LansaTra.WW.Services
{
    using System.Collections.Generic;
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Services.Base;

    using LansaTra.WW.Interfaces.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;

    public class ApprovalConsoleEntityService<T> : FlatService<T, IApprovalConsoleEntity<T>>,
        IApprovalConsoleService<T> where T : ApprovalConsole, new()
    {
        public ApprovalConsoleEntityService(Context context) : base(context)
        {
        }

        public GeneralSettings GetSettings()
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.GetSettings();
            }
        }

        public T GetData()
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.GetData();
            }
        }

        /// <summary>
        /// The entries list, orgId and batchNumber are passed through untouched. Any check for
        /// null, empty or unknown values happens in the repository, not here.
        /// </summary>
        public T SaveBatch(T model, string orgId, decimal batchNumber, List<ModifiedEntry> entries)
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.SaveBatch(model, orgId, batchNumber, entries);
            }
        }

        public T ApproveBatch(T model, string orgId, decimal batchNumber)
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.ApproveBatch(model, orgId, batchNumber);
            }
        }

        /// <summary>
        /// returnToLevel and comments are forwarded exactly as given. This layer does no range
        /// check on the level.
        /// </summary>
        public T ReturnBatch(T model, string orgId, decimal batchNumber, int returnToLevel, string comments)
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.ReturnBatch(model, orgId, batchNumber, returnToLevel, comments);
            }
        }

        /// <summary>
        /// Get, save and clear take the same key, which picks the stored preference set each of
        /// them works on. Use the same key across the three calls to reach the same preferences.
        /// </summary>
        public T GetUserPreferences(string key)
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.GetUserPreferences(key);
            }
        }

        public bool SaveUserPreferences(string key, T model)
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.SaveUserPreferences(key, model);
            }
        }

        public bool ClearUserPreferences(string key)
        {
            using (var repository = Resolve<IApprovalConsoleEntity<T>>())
            {
                return repository.ClearUserPreferences(key);
            }
        }
    }
}
