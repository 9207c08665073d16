/*
 * Builds view models for the audit report screen from IAuditReportService<T>. Page setup starts
 * from the user's saved preferences when the service returns any, otherwise from a blank model,
 * and attaches license warnings and settings messages. Report generation and preference save and
 * clear use the service and wrap the result. CreateUserMessage moves the warnings into the
 * UserMessage, leaving the model's list empty.
 */
namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    using Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
    using Sage.CA.SBS.ERP.Sage300.Common.Interfaces;
    using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.QueryDefinition;
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;
    using Sage.CA.SBS.ERP.Sage300.Common.Utilities;
    using Sage.CA.SBS.ERP.Sage300.Common.Web;
    using Sage.CA.SBS.ERP.Sage300.Common.Web.Controllers.ExportImport;
    using Sage.CA.SBS.ERP.Sage300.Core.Logging;
    using Sage.CA.SBS.ERP.Sage300.Core.Web;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using LansaTra.WW.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;
    using LansaTra.WW.Resources;
    using LansaTra.WW.Resources.Forms;

    /// <summary>
    /// AuditReport controller
    /// </summary>
    public class AuditReportControllerInternal<T> : BaseExportImportControllerInternal<T, IAuditReportService<T>> where T : LansaTra.WW.Models.AuditReport, new()
    {
        #region Fields

        private readonly string _settingsCacheKey;
        private readonly string USERPREF_PROP_KEY; //user preference property key

        #endregion Fields

        #region Constructor

        public AuditReportControllerInternal(Context context) : base(context)
        {
            // Save, Clear and Get preference calls all use this key, so saved, cleared and loaded
            // settings refer to the same entry.
            this.USERPREF_PROP_KEY = "WWAUDITREPORT";
            // Set the cache session key
            _settingsCacheKey = CreateSessionKey<T>("Settings");
        }

        #endregion Constructor

        #region Methods

        internal AuditReportViewModel<T> OneTimeInitialization()
        {
            // get license warnings
            List<EntityError> warnings = new List<EntityError>();
            // License warnings come first and settings messages follow.
            warnings.AddRange(LansaTra.WW.BusinessRepository.License.CheckLicense(this.Context, false));

            LansaTra.WW.Models.GeneralSettings settings = this.Service.GetSettings();
            warnings.AddRange(settings.Msgs);

            var model = new T();

            // If saved preferences exist, they replace the blank model, so the screen opens with
            // the last saved report options.
            var userPreferences = this.Service.GetUserPreferences(USERPREF_PROP_KEY);

            //If there are Preferences then use them
            if (userPreferences != null)
            {
                model = userPreferences;
            }

            // Warnings are assigned after the preference swap, so any warnings stored with the
            // preferences are replaced by the current license and settings messages.
            model.Warnings = warnings;
            return new AuditReportViewModel<T>
            {
                Data = model,
                UserMessage = this.CreateUserMessage(model, null)
            };
        }

        internal AuditReportViewModel<T> GenerateReport(T model)
        {
            // The posted model is replaced by the service result, so the view model carries what
            // the service produced.
            model = this.Service.GenerateReport(model);

            UserMessage userMessage = this.CreateUserMessage(model, null);
            return GetViewModel(model, userMessage);
        }

        #region User preferences

        internal AuditReportViewModel<T> SaveUserPreferences(T model)
        {
            // The whole posted model is stored under the screen key. Any exception from the
            // service propagates.
            this.Service.SaveUserPreferences(USERPREF_PROP_KEY, model);
            return new AuditReportViewModel<T>
            {
                Data = model,
                UserMessage = new UserMessage
                {
                    IsSuccess = true,
                    Message = CommonResx.SavePreferenceMessage,
                }
            };
        }

        internal AuditReportViewModel<T> ClearUserPreferences(T model)
        {
            this.Service.ClearUserPreferences(USERPREF_PROP_KEY);
            // After clearing, the preferences are read again, and Data becomes that result instead
            // of the posted model.
            model = this.Service.GetUserPreferences(USERPREF_PROP_KEY);
            return new AuditReportViewModel<T>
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
        /// Every caller here passes null for statusMsg. The message is built from the model before
        /// the model's warnings are replaced by a new empty list.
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
        /// Only Data and UserMessage are set on the view model.
        /// </summary>
        private AuditReportViewModel<T> GetViewModel(T model, UserMessage userMessage)
        {
            return new AuditReportViewModel<T>
            {
                Data = model,
                UserMessage = userMessage
            };
        }
        #endregion Private methods
    }
}
