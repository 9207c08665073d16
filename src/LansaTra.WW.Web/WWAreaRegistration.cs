/*
 * Registers the WW area with MVC under the area name "WW". At startup RegisterArea first maps the
 * area's single tenant-scoped route and then adds the area's script bundles to the global bundle
 * table.
 */
using System.Web.Mvc;

namespace LansaTra.WW.Web
{
    public class WWAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "WW";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            RegisterRoutes(context);
            RegisterBundles();
        }

        /// <summary>
        /// MVC http routes.
        /// </summary>
        /// <param name="context">Area registration context which has mapping to managed routes.</param>
        private void RegisterRoutes(AreaRegistrationContext context)
        {
            // Every URL needs a tenant alias and session before the WW segment; for example
            // "t1/s1/WW/ApprovalConsole" resolves to controller ApprovalConsole with action Index
            // and no id.
            context.MapRoute("WW_Tenant", "{tenantAlias}/{session}/WW/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional });
        }

        /// <summary>
        /// Registers the bundles used by the module.
        /// </summary>
        private void RegisterBundles()
        {
            BundleRegistration.RegisterBundles(System.Web.Optimization.BundleTable.Bundles);
        }
    }
}
