/*
 * Serves the license information page: Index builds the model through
 * LicenseInfoControllerInternal and adds the user's access rights before rendering the view.
 */
namespace LansaTra.WW.Web.Areas.WW.Controllers
{
    using Microsoft.Practices.Unity;
    using Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
    using Sage.CA.SBS.ERP.Sage300.Common.Web;
    using Sage.CA.SBS.ERP.Sage300.Core.Web;
    using System.Web.Mvc;
    using System.Web.Routing;
    using LansaTra.WW.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Resources;
    using LansaTra.WW.Resources.Forms;

    public class LicenseInfoController<T> : MultitenantControllerBase<LicenseInfoViewModel<T>> where T : LansaTra.WW.Models.LicenseInfo, new()
    {
        /// <summary>
        /// License Information controller internal property
        /// </summary>
        public LicenseInfoControllerInternal<T> ControllerInternal { get; set; }

        /// <summary>
        /// LicenseInfo controller constructor
        /// </summary>
        /// <param name="container"></param>
        public LicenseInfoController(IUnityContainer container) : base(container, "WWLicenseInfo") { }

        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);

            // Built after base.Initialize so that Context is available.
            ControllerInternal = new LicenseInfoControllerInternal<T>(this.Context);
        }

        public virtual ActionResult Index()
        {
            try
            {
                var model = ControllerInternal.OneTimeInitialization();
                model.UserAccess = this.ControllerInternal.GetAccessRights();
                return View(model);
            }
            catch (BusinessException bex)
            {
                // A BusinessException here does not lead to a view. It returns a JSON error model
                // carrying the page-initialization message and the entity name.
                var model = BuildErrorModelBase(SharedResx.PageInitialization, bex, LicenseInfoResx.Entity);
                return JsonNet(model);
            }
        }
    }
}
