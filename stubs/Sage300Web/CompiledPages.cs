/*
 * Stand-in for the Sage 300 Web UI host's view lookup: the module's pages that come compiled (class
 * ASP._Page_<virtual path>, such as _ViewStart and the _Localization partials) are served at their
 * virtual paths; every other view is a .cshtml file of the site.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using System.Web.WebPages;

namespace Sage300Web
{
    /// <summary>
    /// Render makes the page with Activator.CreateInstance from the type found by its name, unlike
    /// MVC's RazorView, which gets the compiled type from BuildManager by the view path and creates
    /// it through the view page activator.
    /// </summary>
    public class CompiledPages : RazorViewEngine, IVirtualPathFactory
    {
        private readonly Dictionary<string, Type> _pages;

        public CompiledPages(Assembly assembly)
        {
            _pages = assembly.GetTypes().Where(t => t.Name.StartsWith("_Page_") && typeof(WebPageExecutingBase).IsAssignableFrom(t))
                .ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase);
        }

        private Type Find(string virtualPath)
        {
            Type type;
            var name = "_Page_" + virtualPath.TrimStart('~', '/').Replace('/', '_').Replace('.', '_');
            return _pages.TryGetValue(name, out type) ? type : null;
        }

        public bool Exists(string virtualPath)
        {
            return Find(virtualPath) != null;
        }

        public object CreateInstance(string virtualPath)
        {
            return Activator.CreateInstance(Find(virtualPath));
        }

        protected override bool FileExists(ControllerContext controllerContext, string virtualPath)
        {
            return Exists(virtualPath) || base.FileExists(controllerContext, virtualPath);
        }

        protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
        {
            var type = Find(partialPath);
            return type == null ? base.CreatePartialView(controllerContext, partialPath) : new CompiledView(controllerContext, partialPath, null, false, type);
        }

        protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
        {
            var type = Find(viewPath);
            return type == null ? base.CreateView(controllerContext, viewPath, masterPath) : new CompiledView(controllerContext, viewPath, masterPath, true, type);
        }

        private class CompiledView : RazorView
        {
            private readonly Type _type;

            public CompiledView(ControllerContext context, string path, string layout, bool runViewStart, Type type)
                : base(context, path, layout, runViewStart, new[] { "cshtml" })
            {
                _type = type;
            }

            public override void Render(ViewContext viewContext, TextWriter writer)
            {
                RenderView(viewContext, writer, Activator.CreateInstance(_type));
            }
        }
    }
}
