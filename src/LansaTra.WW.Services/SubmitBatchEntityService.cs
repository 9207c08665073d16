/*
 * Delegates batch submission, general settings and user preferences to ISubmitBatchEntity<T>. Each
 * call resolves a repository inside a using block, so it is disposed on return or on an exception.
 * The repository's result is returned unchanged.
 */
namespace LansaTra.WW.Services
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Services.Base;

    using LansaTra.WW.Interfaces.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;

    public class SubmitBatchEntityService<T> : FlatService<T, ISubmitBatchEntity<T>>,
        ISubmitBatchService<T> where T : SubmitBatch, new()
    {
        public SubmitBatchEntityService(Context context) : base(context)
        {
        }

        public GeneralSettings GetSettings()
        {
            using (var repository = Resolve<ISubmitBatchEntity<T>>())
            {
                return repository.GetSettings();
            }
        }

        /// <summary>
        /// Submit forwards the model and returns the model the repository hands back, which need
        /// not be the same instance.
        /// </summary>
        public T Submit(T model)
        {
            using (var repository = Resolve<ISubmitBatchEntity<T>>())
            {
                return repository.Submit(model);
            }
        }

        /// <summary>
        /// Unlike the other preference services, these three methods take no key. They always work
        /// on whatever single preference set the repository chooses.
        /// </summary>
        public T GetUserPreferences()
        {
            using (var repository = Resolve<ISubmitBatchEntity<T>>())
            {
                return repository.GetUserPreferences();
            }
        }

        public bool SaveUserPreferences(T model)
        {
            using (var repository = Resolve<ISubmitBatchEntity<T>>())
            {
                return repository.SaveUserPreferences(model);
            }
        }

        public bool ClearUserPreferences()
        {
            using (var repository = Resolve<ISubmitBatchEntity<T>>())
            {
                return repository.ClearUserPreferences();
            }
        }
    }
}
