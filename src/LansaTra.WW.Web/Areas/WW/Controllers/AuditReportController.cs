/*
 * Exposes the audit report screen. Index renders the page, while GenerateReport,
 * SaveUserPreferences and ClearUserPreferences return JSON built by AuditReportControllerInternal.
 * Each action catches BusinessException: Index turns it into the fatal error view, and the JSON
 * actions turn it into an error model tagged with the action's name. Other exceptions are not
 * caught here.
 */
namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    using Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;
    using Sage.CA.SBS.ERP.Sage300.Common.Web;
    using Sage.CA.SBS.ERP.Sage300.Common.Web.Controllers.ExportImport;
    using Sage.CA.SBS.ERP.Sage300.Core.Logging;
    using Sage.CA.SBS.ERP.Sage300.Core.Web;
    using System;
    using System.Web.Mvc;
    using System.Web.Routing;
    using LansaTra.WW.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;
    using LansaTra.WW.Resources;
    using LansaTra.WW.Resources.Forms;

    public class AuditReportController<T> : MultitenantControllerBase<AuditReportViewModel<T>> where T : LansaTra.WW.Models.AuditReport, new()
    {
        /// <summary>
        /// Audit Report controller internal property
        /// </summary>
        public AuditReportControllerInternal<T> ControllerInternal { get; set; }

        /// <summary>
        /// AuditReport controller constructor
        /// </summary>
        /// <param name="container"></param>
        public AuditReportController(Microsoft.Practices.Unity.IUnityContainer container) : base(container, "WWAuditReport") { }

        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);

            // The internal controller is built after base.Initialize, which prepares the Context
            // it needs.
            ControllerInternal = new AuditReportControllerInternal<T>(this.Context);
        }

        public virtual ActionResult Index()
        {
            try
            {
                var model = ControllerInternal.OneTimeInitialization();
                // Access rights are added after setup succeeds. A BusinessException from either
                // call ends in the fatal error view.
                model.UserAccess = this.ControllerInternal.GetAccessRights();
                return View(model);
            }
            catch (BusinessException bex)
            {
                return View("FatalError",
                                new FatalErrorViewModel
                                {
                                    ScreenName = AuditReportResx.Entity,
                                    Title = SharedResx.FatalErrorTitle,
                                    Errors = bex.Errors
                                });
            }
        }

        public virtual JsonNetResult GenerateReport(T model)
        {
            try
            {
                // In the returned view model, warnings are in UserMessage, not in Data.
                return JsonNet(this.ControllerInternal.GenerateReport(model));
            }
            catch (BusinessException bex)
            {
                // nameof keeps the reported action name in line with the method if it is renamed.
                // All three JSON actions use the same GetFailedMessage text.
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, bex, nameof(GenerateReport)));
            }
        }

        public virtual JsonNetResult SaveUserPreferences(T model)
        {
            try
            {
                // Success is reported without reading the saved preferences back.
                return JsonNet(this.ControllerInternal.SaveUserPreferences(model));
            }
            catch (BusinessException bex)
            {
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, bex, nameof(SaveUserPreferences)));
            }
        }

        public virtual JsonNetResult ClearUserPreferences(T model)
        {
            try
            {
                // The returned Data is the re-read preferences, not the posted model.
                return JsonNet(this.ControllerInternal.ClearUserPreferences(model));
            }
            catch (BusinessException bex)
            {
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, bex, nameof(ClearUserPreferences)));
            }
        }
    }
}
