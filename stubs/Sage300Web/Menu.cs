/*
 * Stand-in for the Sage 300 Web UI host's menu: the items each module's menu helper gives the
 * signed-on user of the request, with each screen's address.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Menu;

namespace Sage300Web
{
    public static class Menu
    {
        public static List<NavigableMenu> Items(ViewContext view)
        {
            var values = view.RouteData.Values;
            var context = Context.FromSession((string)values["tenantAlias"], (string)values["session"], Global.Container, view.HttpContext.Server.MapPath("~/"));
            var items = new List<NavigableMenu>();
            foreach (var helper in Global.MenuHelpers)
            {
                helper.Initialize(context.Company, context);
                items.AddRange(helper.GetFilteredMenuItems().Where(i => !string.IsNullOrEmpty(i.ScreenUrl)));
            }
            return items;
        }
    }
}
