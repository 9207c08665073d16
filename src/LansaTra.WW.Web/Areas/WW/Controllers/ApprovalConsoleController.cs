/*
 * Serves the approval console page and its JSON actions. MVC calls Initialize for each request,
 * and Initialize builds an ApprovalConsoleControllerInternal over the controller's Context. Index
 * and every JSON action pass the work to that object and only shape the reply. Index returns the
 * full view, with the model and the user's access rights, or else a fatal-error view. The other
 * actions wrap the internal result with JsonNet. A BusinessException from the internal layer
 * becomes an error reply that names the failed action, while any other exception propagates.
 */
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using Sage.CA.SBS.ERP.Sage300.Common.Web;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using LansaTra.WW.Models;
using LansaTra.WW.Resources.Forms;
using LansaTra.WW.Web;

namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    /// <summary>
    ///  ApprovalConsole controller class.
    /// </summary>
    /// <typeparam name="T">T is a type of ApprovalConsole data model class.</typeparam>
    public class ApprovalConsoleController<T> : MultitenantControllerBase<Areas.WW.Models.ApprovalConsoleViewModel<T>>
        where T : LansaTra.WW.Models.ApprovalConsole, new()
    {
        

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="container">Instance of container.</param>
        public ApprovalConsoleController(IUnityContainer container) : base(container, "WWApprovalConsole") { }

        /// <summary>
        /// Initialize method called before all the actions get called.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);
            // MVC calls Initialize before it runs any action, so ControllerInternal is set for
            // every action below. Creating it after base.Initialize keeps the base controller's
            // request setup ahead of it.
            this.ControllerInternal = new ApprovalConsoleControllerInternal<T>(this.Context);
        }

        /// <summary>
        /// Controller internal instance.
        /// </summary>
        /// <remarks>In case there is a need to have public methods to be called by other controllers within the module.</remarks>
        public ApprovalConsoleControllerInternal<T> ControllerInternal { get; set; }

        /// <summary>
        /// One-time load gets called as part of the first entry.
        /// </summary>
        /// <returns>View result with top level view model populated.</returns>
        public virtual ActionResult Index()
        {
            Areas.WW.Models.ApprovalConsoleViewModel<T> approvalConsoleViewModel;

            // Both calls share one try block. A BusinessException from either the initialization
            // or the access-rights lookup therefore ends in the fatal-error view, and no partial
            // page is rendered.
            try
            {
                // get all the necessary items for the form
                approvalConsoleViewModel = this.ControllerInternal.OneTimeInitialization();

                // Access rights are set after initialization, so they overwrite any UserAccess
                // value in the returned model.
                approvalConsoleViewModel.UserAccess = this.ControllerInternal.GetAccessRights();
            }
            catch (BusinessException business)
            {
                // The view named "FatalError" receives the exception's Errors, the entity name as
                // the screen name and the shared fatal-error title. The normal view is never
                // rendered on this path.
                return View("FatalError", new Models.FatalErrorViewModel
                {
                    ScreenName = ApprovalConsoleResx.Entity,
                    Title = LansaTra.WW.Resources.SharedResx.FatalErrorTitle,
                    Errors = business.Errors
                });
            }

            return View(approvalConsoleViewModel);
        }

        /// <summary>
        /// Repository method for GetData.
        /// </summary>
        /// <param name="model">view model  bound from post</param>
        /// <returns>Json with error or view data.</returns>
        public virtual JsonNetResult GetData(T model)
        {
            try
            {
                return JsonNet(this.ControllerInternal.GetData());
            }
            catch (BusinessException business)
            {
                // The error reply is built from the generic get-failed message with the action
                // name, here "GetData", as its argument. The reply is JSON on both paths, so the
                // client must tell data from error by its content.
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, business,
                     new object[] { "GetData" }));
            }
        }

        /// <summary>
        /// Repository method for SaveBatch.
        /// </summary>
        /// <param name="model">view model  bound from post</param>
        /// <param name="orgId">orgId</param>
        /// <param name="batchNumber">batchNumber</param>
        /// <param name="entries">entries</param>
        /// <returns>Json with error or view data.</returns>
        public virtual JsonNetResult SaveBatch(T model, string orgId, decimal batchNumber, List<LansaTra.WW.Models.ModifiedEntry> entries)
        {
            try
            {
                // The batch is addressed by orgId and batchNumber, and entries holds the changed
                // rows. Whatever list arrives, empty or null, is forwarded as is.
                return JsonNet(this.ControllerInternal.SaveBatch(model, orgId, batchNumber, entries));
            }
            catch (BusinessException business)
            {
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, business,
                     new object[] { "SaveBatch" }));
            }
        }

        /// <summary>
        /// Repository method for ApproveBatch.
        /// </summary>
        /// <param name="model">view model  bound from post</param>
        /// <param name="orgId">orgId</param>
        /// <param name="batchNumber">batchNumber</param>
        /// <returns>Json with error or view data.</returns>
        public virtual JsonNetResult ApproveBatch(T model, string orgId, decimal batchNumber)
        {
            try
            {
                // Approval is addressed only by org and batch number; no comment or level is sent.
                return JsonNet(this.ControllerInternal.ApproveBatch(model, orgId, batchNumber));
            }
            catch (BusinessException business)
            {
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, business,
                     new object[] { "ApproveBatch" }));
            }
        }

        /// <summary>
        /// Repository method for ReturnBatch.
        /// </summary>
        /// <param name="model">view model  bound from post</param>
        /// <param name="orgId">orgId</param>
        /// <param name="batchNumber">batchNumber</param>
        /// <param name="returnToLevel">The return to level.</param>
        /// <param name="comments">The comments.</param>
        /// <returns>Json with error or view data.</returns>
        public virtual JsonNetResult ReturnBatch(T model, string orgId, decimal batchNumber, int returnToLevel, string comments)
        {
            try
            {
                // Before forwarding, this method checks neither the range of returnToLevel nor the
                // comments.
                return JsonNet(this.ControllerInternal.ReturnBatch(model, orgId, batchNumber, returnToLevel, comments));
            }
            catch (BusinessException business)
            {
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, business,
                     new object[] { "ReturnBatch" }));
            }
        }

        /// <summary>
        /// Repository method for SaveUserPreferences.
        /// </summary>
        /// <param name="model">view model  bound from post</param>
        /// <returns>Json with error or view data.</returns>
        public virtual JsonNetResult SaveUserPreferences(T model)
        {
            try
            {
                // The two preference actions send the bound model as is. They differ only in the
                // internal call and in the action name placed in the error message.
                return JsonNet(this.ControllerInternal.SaveUserPreferences(model));
            }
            catch (BusinessException business)
            {
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, business,
                     new object[] { "SaveUserPreferences" }));
            }
        }

        /// <summary>
        /// Repository method for ClearUserPreferences.
        /// </summary>
        /// <param name="model">view model  bound from post</param>
        /// <returns>Json with error or view data.</returns>
        public virtual JsonNetResult ClearUserPreferences(T model)
        {
            try
            {
                return JsonNet(this.ControllerInternal.ClearUserPreferences(model));
            }
            catch (BusinessException business)
            {
                // The error reply has the same shape as in the other actions and names
                // "ClearUserPreferences".
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, business,
                     new object[] { "ClearUserPreferences" }));
            }
        }

    }
}
