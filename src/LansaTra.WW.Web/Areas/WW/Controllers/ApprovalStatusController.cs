/*
 * Serves the approval status page for one payment batch named by the Company and Batch request
 * values. Index first runs the one-time setup. If both values are present, it then loads that
 * batch through ApprovalStatusControllerInternal and merges the batch's data and messages into the
 * setup model. A BusinessException at any of these steps switches to the shared fatal error view.
 */
namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    using Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;
    using Sage.CA.SBS.ERP.Sage300.Common.Web;
    using Sage.CA.SBS.ERP.Sage300.Core.Logging;
    using Sage.CA.SBS.ERP.Sage300.Core.Web;
    using System;
    using System.Linq;
    using System.Web.Mvc;
    using System.Web.Routing;
    using LansaTra.WW.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;
    using LansaTra.WW.Resources;
    using LansaTra.WW.Resources.Forms;

    public class ApprovalStatusController<T> : MultitenantControllerBase<ApprovalStatusViewModel<T>> where T : LansaTra.WW.Models.ApprovalStatus, new()
    {
        /// <summary>
        /// Approval Status controller internal property
        /// </summary>
        public ApprovalStatusControllerInternal<T> ControllerInternal { get; set; }

        /// <summary>
        /// ApprovalStatus controller constructor
        /// </summary>
        /// <param name="container"></param>
        public ApprovalStatusController(Microsoft.Practices.Unity.IUnityContainer container) : base(container, "WWApprovalStatus") { }

        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);

            // The internal controller depends on the Context that base.Initialize prepares, so it
            // is created after that call, once per controller instance.
            ControllerInternal = new ApprovalStatusControllerInternal<T>(this.Context);
        }

        public virtual ActionResult Index(string Company, string Batch)
        {
            // The values are logged before any checks, so blank or malformed input is recorded
            // too.
            Logger.Error(string.Format("ApprovalStatus/Index: Company=[{0}], Batch=[{1}]", Company, Batch), "SOX Check Approval", this.Context);

            ApprovalStatusViewModel<T> model;
            try
            {
                model = ControllerInternal.OneTimeInitialization();

                // If the company or batch is missing, the page is shown without batch data, but
                // access rights are still attached.
                if (string.IsNullOrWhiteSpace(Company) || string.IsNullOrWhiteSpace(Batch))
                {
                    model.UserAccess = ControllerInternal.GetAccessRights();
                    return View(model);
                }

                decimal batchnbr;
                // The parse result is ignored. A non-numeric Batch leaves batchnbr at 0, and that
                // value is then looked up.
                decimal.TryParse(Batch, out batchnbr);

                ApprovalStatusViewModel<T> batchModel = ControllerInternal.GetPaymentBatch(Company, batchnbr);
                model.Data = batchModel.Data;
                // Messages from setup and from the batch lookup are combined, setup's first.
                // Errors and warnings are concatenated, and success holds only if both succeeded:
                // true from setup and false from the lookup gives false.
                model.UserMessage.Errors = model.UserMessage.Errors.Concat(batchModel.UserMessage.Errors).ToList();
                model.UserMessage.Warnings = model.UserMessage.Warnings.Concat(batchModel.UserMessage.Warnings).ToList();
                model.UserMessage.IsSuccess &= batchModel.UserMessage.IsSuccess;

                model.UserAccess = ControllerInternal.GetAccessRights();
            }
            catch (BusinessException bex)
            {
                // Only BusinessException is caught. Any other exception leaves the action
                // unhandled.
                return View("FatalError",
                                new FatalErrorViewModel
                                {
                                    ScreenName = ApprovalStatusResx.Entity,
                                    Title = SharedResx.FatalErrorTitle,
                                    Errors = bex.Errors
                                });
            }
            return View(model);
        }
    }
}
