/*
 * Builds a new batch with home-currency defaults or loads a stored one, gathers license and
 * settings messages for first display, and submits a batch through ISubmitBatchService. Each path
 * wraps its model in a SubmitBatchViewModel via GetViewModel, and the submitter email is filled
 * from, or saved to, the user's preferences.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Utilities;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Attributes;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using Sage.CA.SBS.ERP.Sage300.Common.Web.Controllers.ExportImport;
using Sage.CA.SBS.ERP.Sage300.Common.Web.Services.Interfaces;
using LansaTra.WW.BusinessRepository;
using LansaTra.WW.Interfaces.Services;
using LansaTra.WW.Models;
using LansaTra.WW.Web.Areas.WW.Models;

namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    public class SubmitBatchControllerInternal<T> :
        BaseExportImportControllerInternal<T, ISubmitBatchService<T>>
        where T : SubmitBatch, new()
    {
        public SubmitBatchControllerInternal(Context context) : base(context)
        {
        }

        /* BEGIN_MERGE_BLOCK_1 */         
        internal SubmitBatchViewModel<T> OneTimeInitialization(string id)
        {
            // Messages are gathered in a fixed order: license checks, then settings messages, then
            // the model's own warnings; the combined list replaces the model's warnings so all
            // show together.
            List<EntityError> entityErrors = new List<EntityError>();

            entityErrors.AddRange(License.CheckLicense(Context, false));

            GeneralSettings settings = Service.GetSettings();
            entityErrors.AddRange(settings.Msgs);

            SubmitBatchViewModel<T> viewModel = string.IsNullOrEmpty(id) ? Create() : GetById(id);
                        
            entityErrors.AddRange(viewModel.Data.Warnings);

            viewModel.Data.Warnings = entityErrors;

            return viewModel;
        }

        /// <summary>
        /// Create a new entity with default values
        /// </summary>
        internal SubmitBatchViewModel<T> Create()
        {
            // Two decimals and zero amounts are the defaults that remain when the home currency
            // cannot be found.
            T toRet = new T()
            {
                SubmitterEmail = Service.GetUserPreferences().SubmitterEmail,
                CurrencyDecimals = 2,
                Entries = 0.0M,
                Total = 0.0M
            };

            // The session is opened against the company database to read the home currency, its
            // decimals and the multi-currency flag.
            BusinessEntitySession session = BusinessEntitySession.InitializeSession(Context, ACCPAC.Advantage.DBLinkType.Company,
                "WX", "WX1000", SessionInitBehavior.OpenCompanyDatabase);
            
            toRet.Currency = session.HomeCurrency;
            Currency homeCurr = session.GetCurrency(toRet.Currency);
            // With no record for the home currency, CurrencyDecimals stays at 2; a currency with 0
            // decimals sets it to 0.
            if (homeCurr != null)
            {
                toRet.CurrencyDecimals = (int)homeCurr.Decimals;
            }

            toRet.IsMultiCurrency = session.IsMultiCurrency;

            return GetViewModel(toRet, null);
        }
        /// <summary>
        /// Load the associated entity
        /// </summary>
        internal SubmitBatchViewModel<T> GetById(string id)
        {
            T model = Service.GetById(id);
            // The user message is built from the loaded model before its submitter email is
            // replaced with the one from the user's preferences.
            UserMessage userMessage = new UserMessage(model);
            model.SubmitterEmail = Service.GetUserPreferences().SubmitterEmail;
            SubmitBatchViewModel<T> viewModel = GetViewModel(model, userMessage);
            
            // IsSuccess is recomputed only when an error list exists: any error makes it false, an
            // empty list makes it true.
            if (viewModel.UserMessage.Errors != null)
            {
                viewModel.UserMessage.IsSuccess = !viewModel.UserMessage.Errors.Any();
            }
            return viewModel;
        }

        internal SubmitBatchViewModel<T> Submit(T model)
        {
            // Preferences are saved before the submit runs, so the submitter email is already
            // stored even if the submit then fails.
            Service.SaveUserPreferences(model);
            string submitterEmail = model.SubmitterEmail;
            T resultModel = Service.Submit(model);
            UserMessage userMessage = new UserMessage(resultModel);
            // The email captured before the call is put back on the result, so the screen shows
            // what the user entered whatever the service returned for it.
            resultModel.SubmitterEmail = submitterEmail;
            return GetViewModel(resultModel, userMessage);
        }
        /// <summary>
        /// creates an instance of the SubmitBatchViewModel
        /// </summary>
        private SubmitBatchViewModel<T> GetViewModel(T model, UserMessage userMessage)
        {
            SubmitBatchViewModel<T> viewModel = new SubmitBatchViewModel<T>
            {
                Data = model,
                UserMessage = userMessage
            };
            return viewModel;
        }
        
    }
}
