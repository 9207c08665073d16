/*
 * Builds approval status view models from an approval database service. Page setup combines
 * license warnings with the messages from the general settings. The batch lookup copies a payment
 * batch and its warnings into a new T. Both paths end in CreateUserMessage, which moves the
 * warnings from the model into the UserMessage and empties the model's list.
 */
namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    using Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;
    using Sage.CA.SBS.ERP.Sage300.Common.Web;
    using Sage.CA.SBS.ERP.Sage300.Core.Logging;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using LansaTra.WW.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;
    using LansaTra.WW.Resources;
    using LansaTra.WW.Resources.Forms;

    /// <summary>
    /// ApprovalStatus controller
    /// </summary>
    public class ApprovalStatusControllerInternal<T> : InternalControllerBase<IApprovalDatabaseService<ApprovalDatabase>> where T : LansaTra.WW.Models.ApprovalStatus, new()
    {
        #region Constructor

        public ApprovalStatusControllerInternal(Context context) : base(context) { }

        #endregion Constructor

        #region Methods

        internal ApprovalStatusViewModel<T> OneTimeInitialization()
        {
            // get license warnings
            List<EntityError> warnings = new List<EntityError>();
            warnings.AddRange(LansaTra.WW.BusinessRepository.License.CheckLicense(this.Context, false));

            // Of the settings, only the messages and the multicurrency flag are used here.
            LansaTra.WW.Models.GeneralSettings settings = this.Service.GetSettings(false);

            warnings.AddRange(settings.Msgs);

            var model = new T
            {
                Warnings = warnings
            };

            // UserAccess is left unset here; ApprovalStatusController attaches it after this
            // returns.
            return new ApprovalStatusViewModel<T>
            {
                Data = model,
                HasMulticurrencyLicense = settings.HasMulticurrencyLicense,
                UserMessage = this.CreateUserMessage(model, null)
            };
        }

        internal ApprovalStatusViewModel<T> GetPaymentBatch(string orgId, decimal batchNumber)
        {
            // Only Batch and Warnings are copied into the new model. Other fields of the returned
            // ApprovalDatabase are not carried over.
            ApprovalDatabase data = Service.GetPaymentBatch(orgId, batchNumber, true);

            var model = new T 
            {
                Batch = data.Batch,
                Warnings = data.Warnings
            };

            UserMessage userMessage = this.CreateUserMessage(model, null);
            return GetViewModel(model, userMessage);
        }
        #endregion Methods

        #region Private methods
        /// <summary>
        /// Callers in this class always pass null for statusMsg, so only warnings already on the
        /// model are reported. The model's list is emptied after the message is built.
        /// </summary>
        private UserMessage CreateUserMessage(T model, string statusMsg)
        {
            // assume that if created then must be a warning
            if (statusMsg != null)
            {
                model.Warnings = model.Warnings.Append(new EntityError { Priority = Priority.Medium, Message = statusMsg });
            }

            var userMessage = new UserMessage(model);

            // Clear All warnings
            model.Warnings = new List<EntityError>();
            return userMessage;
        }

        /// <summary>
        /// Pairs the model with its message and sets nothing else.
        /// </summary>
        private ApprovalStatusViewModel<T> GetViewModel(T model, UserMessage userMessage)
        {
            return new ApprovalStatusViewModel<T>
            {
                Data = model,
                UserMessage = userMessage
            };
        }
        #endregion Private methods
    }
}
