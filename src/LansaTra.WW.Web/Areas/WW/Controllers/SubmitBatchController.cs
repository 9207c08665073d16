/*
 * Serves the WW submit-batch screen: Index renders the page, while Get and Submit answer AJAX
 * posts with JSON. Every action hands its work to a SubmitBatchControllerInternal built per
 * request in Initialize, so that step must run before any action. Business exceptions become a
 * fatal-error page for Index and error models for the JSON calls.
 */
using System;
using System.Web.Mvc;
using System.Web.Routing;
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Sage.CA.SBS.ERP.Sage300.Common.Extensions;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using Sage.CA.SBS.ERP.Sage300.Common.Web;
using Sage.CA.SBS.ERP.Sage300.Common.Websvcclient;
using LansaTra.WW.Interfaces.Services;
using LansaTra.WW.Web.Areas.WW.Models;
using LansaTra.WW.Models;
using LansaTra.WW.Resources.Forms;
using SharedResx = LansaTra.WW.Resources.SharedResx;

namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    public class SubmitBatchController<T> : MultitenantControllerBase<SubmitBatchViewModel<T>>
        where T : SubmitBatch, new()
    {
        /* BEGIN_MERGE_BLOCK_1 */
        public SubmitBatchControllerInternal<T> ControllerInternal { get; set; }

        public SubmitBatchController(IUnityContainer container)
            : base(container, "WWSubmitBatch")
        {
        }

        protected override void Initialize(RequestContext requestContext)
        {
            // The base call comes first, and only afterwards is the internal helper built from
            // Context; every action relies on ControllerInternal being set here.
            base.Initialize(requestContext);
            this.ControllerInternal = new SubmitBatchControllerInternal<T>(this.Context);
        }

        #region Initialization

        //
        // GET: /WW/SubmitBatch/
        public virtual ActionResult Index(string id) 
        { 
            SubmitBatchViewModel<T> viewModel; 
            try 
            { 
               // An empty or null id starts a new batch with defaults, otherwise the stored batch
               // is loaded; a BusinessException from either path or from the access check shows
               // the fatal-error page instead of the screen.
               viewModel = ControllerInternal.OneTimeInitialization(id); 
               viewModel.UserAccess = ControllerInternal.GetAccessRights(); 
            } 
            catch (BusinessException businessException) 
            { 
              return View("FatalError", new FatalErrorViewModel 
                { 
                    ScreenName = SubmitBatchResx.Entity, 
                    Title = SharedResx.FatalErrorTitle, 
                    Errors = businessException.Errors 
                });
            } 
        
            return View(viewModel); 
        }

        /* BEGIN_MERGE_BLOCK_2 */
        #endregion // Initialization

        #region AJAX Calls

        [HttpPost]
        public virtual JsonNetResult Get(string id)
        {  
            try 
            { 
               // An empty or null id skips the lookup and falls through to an empty view model
               // rather than an error.
               if (!string.IsNullOrEmpty(id)) 
               { 
                 return JsonNet(ControllerInternal.GetById(id)); 
               } 
            } catch (BusinessException exc) 
            { 
                return JsonNet(BuildErrorModelBase(CommonResx.GetFailedMessage, exc, SharedResx.BatchNumber)); 
            } 
            return JsonNet(new SubmitBatchViewModel<T>());
        }

        [HttpPost]
        public virtual JsonNetResult Submit(T model)
        {
            try
            {
                ViewModelBase<ModelBase> errorModelBase;
                // Binding and validation errors go back as an error model and the service is never
                // called, so nothing is saved or submitted for an invalid post.
                if (!ValidateModelState(ModelState, out errorModelBase))
                {
                    return JsonNet(errorModelBase);
                }
                return JsonNet(ControllerInternal.Submit(model));
            }
            catch (BusinessException exc)
            {
                // Failures anywhere in the submit, including the preference save done inside it,
                // are reported with the save-failed message.
                return JsonNet(BuildErrorModelBase(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx.SaveFailedMessage, exc));
            }
        }

        #endregion // AJAX Calls
        #region Methods
        #endregion // Methods

        /* END_MERGE_BLOCK_2 */
    }
}
