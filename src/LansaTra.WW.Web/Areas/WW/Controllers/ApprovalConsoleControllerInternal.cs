/*
 * Builds the view models for the approval console screen by calling IApprovalConsoleService<T> and
 * pairing each result with a UserMessage. Page setup gathers license warnings and general
 * settings. The batch actions (save, approve, return) pass the posted model and batch keys to the
 * service and wrap the model it returns. Every path that returns data runs the model through
 * CreateUserMessage, which moves the model's warnings into the message and leaves the model with
 * an empty warning list. All user preference calls use the one fixed property key set in the
 * constructor.
 */
namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    using Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Interfaces;
    using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
    using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.QueryDefinition;
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;
    using Sage.CA.SBS.ERP.Sage300.Common.Utilities;
    using Sage.CA.SBS.ERP.Sage300.Common.Web;
    using Sage.CA.SBS.ERP.Sage300.Common.Web.Controllers.ExportImport;
    using Sage.CA.SBS.ERP.Sage300.Core.Logging;
    using Sage.CA.SBS.ERP.Sage300.Core.Web;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using LansaTra.WW.BusinessRepository;
    using LansaTra.WW.Interfaces;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;
    using LansaTra.WW.Resources;
    using LansaTra.WW.Resources.Forms;

    /// <summary>
    /// ApprovalConsole controller
    /// </summary>
    public class ApprovalConsoleControllerInternal<T> : BaseExportImportControllerInternal<T, IApprovalConsoleService<T>> where T : LansaTra.WW.Models.ApprovalConsole, new()
    {
        #region Fields

        private readonly string _settingsCacheKey;
        private readonly string USERPREF_PROP_KEY; //user preference property key

        #endregion Fields

        #region Constructor

        public ApprovalConsoleControllerInternal(Context context)
            : base(context)
        {
            // Save, Clear and Get preference calls all use this key, so every one of them must use
            // the same value for saved and cleared settings to match.
            this.USERPREF_PROP_KEY = "WWAPPROVALCONSOLE";
            // Set the cache session key
            _settingsCacheKey = CreateSessionKey<T>("Settings");
        }

        #endregion Constructor

        #region Methods

        internal ApprovalConsoleViewModel<T> OneTimeInitialization()
        {
            // get license warnings
            List<EntityError> warnings = new List<EntityError>();
            // License warnings go into the list first and settings messages after them, so the
            // page shows them in that order.
            warnings.AddRange(LansaTra.WW.BusinessRepository.License.CheckLicense(this.Context, false));

            LansaTra.WW.Models.GeneralSettings settings = this.Service.GetSettings();
            warnings.AddRange(settings.Msgs);

            var model = new T 
            {
                Warnings = warnings
            };

            model.Warnings = warnings;
            // The initializer assigns Data before it builds UserMessage, but both refer to the
            // same model. Data therefore ends up with the emptied warning list, and the warnings
            // travel only in the message. The document management and multicurrency values from
            // settings are set only here.
            return new ApprovalConsoleViewModel<T>
            {
                Data = model,
                DocMgmt = settings.DocMgmtOption, 
                DocStarServer = settings.DocStarServer, 
                HasMulticurrencyLicense = settings.HasMulticurrencyLicense,
                UserMessage = this.CreateUserMessage(model, null)
            };
        }

        internal ApprovalConsoleViewModel<T> GetData()
        {
            // The service is called with no arguments and decides what the console loads.
            T model = Service.GetData();            

            UserMessage userMessage = this.CreateUserMessage(model, null);
            return GetViewModel(model, userMessage);
        }

        internal ApprovalConsoleViewModel<T> SaveBatch(T model, string orgId, decimal batchNumber, List<ModifiedEntry> entries)
        {
            // The posted model is replaced by the service result, so the view model reflects what
            // the service returns after applying the modified entries, not the request values.
            model = this.Service.SaveBatch(model, orgId, batchNumber, entries);

            UserMessage userMessage = this.CreateUserMessage(model, null);
            return GetViewModel(model, userMessage);
        }

        internal ApprovalConsoleViewModel<T> ApproveBatch(T model, string orgId, decimal batchNumber)
        {
            // As with saving, the returned view model wraps the service result, not the posted
            // model.
            model = this.Service.ApproveBatch(model, orgId, batchNumber);

            UserMessage userMessage = this.CreateUserMessage(model, null);
            return GetViewModel(model, userMessage);
        }

        internal ApprovalConsoleViewModel<T> ReturnBatch(T model, string orgId, decimal batchNumber, Int32 returnToLevel, string comments)
        {
            // returnToLevel and comments go to the service unchanged, and its result replaces the
            // posted model.
            model = this.Service.ReturnBatch(model, orgId, batchNumber, returnToLevel, comments);

            UserMessage userMessage = this.CreateUserMessage(model, null);
            return GetViewModel(model, userMessage);
        }

        #region User preferences

        internal ApprovalConsoleViewModel<T> SaveUserPreferences(T model)
        {
            // Success is reported without reading the preferences back. Nothing here catches
            // exceptions, so a failing save propagates to the caller instead of producing an
            // unsuccessful message.
            this.Service.SaveUserPreferences(USERPREF_PROP_KEY, model);
            return new ApprovalConsoleViewModel<T>
            {
                Data = model,
                UserMessage = new UserMessage
                {
                    IsSuccess = true,
                    Message = CommonResx.SavePreferenceMessage,
                }
            };
        }

        internal ApprovalConsoleViewModel<T> ClearUserPreferences(T model)
        {
            // Clearing is followed by a fresh read, so Data becomes whatever the service now holds
            // for the key. The posted model is discarded.
            this.Service.ClearUserPreferences(USERPREF_PROP_KEY);
            model = this.Service.GetUserPreferences(USERPREF_PROP_KEY);
            return new ApprovalConsoleViewModel<T>
            {
                Data = model,
                UserMessage = new UserMessage
                {
                    IsSuccess = true,
                    Message = CommonResx.ClearPreferenceSaveMessage,
                }
            };
        }
        #endregion User preferences
        #endregion Methods

        #region Private methods
        /// <summary>
        /// A non-null statusMsg is appended as a medium-priority warning, but every caller in this
        /// class passes null. The UserMessage is built from the model, and the model's list is then
        /// replaced with a new empty one, so the returned model carries no warnings of its own.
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
        /// Only Data and UserMessage are set, so settings-derived fields such as DocMgmt stay unset
        /// on every view model except the one from OneTimeInitialization.
        /// </summary>
        private ApprovalConsoleViewModel<T> GetViewModel(T model, UserMessage userMessage)
        {
            return new ApprovalConsoleViewModel<T>
            {
                Data = model,
                UserMessage = userMessage
            };
        }
        #endregion Private methods
    }
}
