/*
 * Stand-in for the Sage 300 Web UI host, its start: the Unity container with the landlord, the
 * module's bootstrap tasks and menu helpers found through MEF in the site's bin folder, the areas
 * with their routes and bundles, the view lookup that serves the module's compiled pages, and a
 * controller factory that resolves each controller as "<area><controller>" from the container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.WebPages;
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Bootstrap;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Landlord;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository.Menu;

namespace Sage300Web
{
    public class Global : HttpApplication
    {
        public static IUnityContainer Container { get; private set; }
        public static List<IMenuModuleHelper> MenuHelpers { get; private set; }

        protected void Application_Start()
        {
            Sage300.StandIn.WindowsFonts.Install();
            Container = Start(HttpRuntime.BinDirectory, out var menuHelpers);
            MenuHelpers = menuHelpers;
            AreaRegistration.RegisterAllAreas();
            var pages = new CompiledPages(typeof(LansaTra.WW.Web.WWAreaRegistration).Assembly);
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(pages);
            VirtualPathFactoryManager.RegisterVirtualPathFactory(pages);
            ControllerBuilder.Current.SetControllerFactory(new ControllerFactory(Container));
        }

        /// <summary>The container, after the Web bootstrap tasks of the modules in the folder ran in their order.</summary>
        public static IUnityContainer Start(string binFolder, out List<IMenuModuleHelper> menuHelpers)
        {
            var container = new UnityContainer();
            container.RegisterType<ILandlordRepository, LandlordRepository>();
            var catalog = new AggregateCatalog(Directory.GetFiles(binFolder, "LansaTra.*.dll").Select(f => new AssemblyCatalog(f)));
            var mef = new CompositionContainer(catalog);
            var tasks = mef.GetExports<IBootstrapperTask, IDictionary<string, object>>()
                .Where(e => ((BootstrapAppliesTo[])e.Metadata["AppliesTo"]).Contains(BootstrapAppliesTo.Web))
                .OrderBy(e => (int)e.Metadata["Order"]);
            foreach (var task in tasks)
                task.Value.Execute(container);
            menuHelpers = mef.GetExportedValues<IMenuModuleHelper>().ToList();
            return container;
        }
    }

    /// <summary>Resolves a controller by its area and name, as the modules register them.</summary>
    public class ControllerFactory : DefaultControllerFactory
    {
        private readonly IUnityContainer _container;

        public ControllerFactory(IUnityContainer container)
        {
            _container = container;
        }

        public override IController CreateController(RequestContext requestContext, string controllerName)
        {
            var name = (requestContext.RouteData.DataTokens["area"] as string) + controllerName;
            if (!_container.IsRegistered<IController>(name))
                throw new HttpException(404, "No controller " + name);
            return _container.Resolve<IController>(name);
        }
    }
}
