#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using Sage.CA.SBS.ERP.Sage300.Common.Web;
    using Sage.CA.SBS.ERP.Sage300.Common.Web.Helpers.Translation;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using LansaTra.WW.Resources;
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;
    
    /// <summary>
    /// The model type is object, and Execute never reads a model, so any model or none can be
    /// passed to this view.
    /// </summary>
    public class _Page_Areas_WW_Views__LansaTraShared_cshtml : System.Web.Mvc.WebViewPage<object>
    {
        public _Page_Areas_WW_Views__LansaTraShared_cshtml()
        {
        }
        /// <summary>
        /// Casts Context.ApplicationInstance to HttpApplication, which gives the page typed access
        /// to the running application object.
        /// </summary>
        protected System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return ((System.Web.HttpApplication)(Context.ApplicationInstance));
            }
        }
        /// <summary>
        /// The order of calls matters: each Write fills a value between the single quotes that the
        /// literal before it opens and the literal after it closes. Moving or dropping a literal
        /// breaks the JavaScript syntax. Write HTML-encodes its argument, and WriteLiteral outputs
        /// text as is.
        /// </summary>
        public override void Execute()
        {
WriteLiteral("\r\n\r\n");


WriteLiteral("\r\n<style");

WriteLiteral(" type=\"text/css\"");

// Each class sets a minimum of 100px and a maximum on the grid's content area, so its height
// tracks its rows within those limits. For example, under lansatra-h-100-250, twenty rows of 30px
// (600px) are held to 250px, and two rows (60px) still take 100px.
WriteLiteral(">\r\n    /* set the min and max height of specific grids */\r\n    /* See here " +
"http://docs.telerik.com/kendo-ui/controls/data-management/grid/appearance#let-" +
"the-height-vary-within-limits for an explanation */\r\n    .lansatra-h-100-150 .k-" +
"grid-content {\r\n        min-height: 100px;\r\n        max-height: 150px;\r\n    " +
"}\r\n\r\n    .lansatra-h-100-250 .k-grid-content {\r\n        min-height: 100px;\r\n      " +
"  max-height: 250px;\r\n    }\r\n</style>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

// The keys of lansatraSharedResources match the names of the resource entries, so script code can
// look up the same label the server resolved.
WriteLiteral(">\r\n    var lansatraSharedResources = {\r\n        AppMenu_About: \'");

            
            #line 36 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                  Write(LansaTra.WW.Resources.SharedResx.AppMenu_About);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n        AppMenu_LicenseInformation: \'");

            
            #line 37 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                                Write(LansaTra.WW.Resources.SharedResx.AppMenu_LicenseInformation);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n        AppMenu_LansaTraHomePage: \'");

            
            #line 38 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                            Write(LansaTra.WW.Resources.SharedResx.AppMenu_LansaTraHomePage);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n        AppMenu_LansaTraHomePageUrl: \'");

            
            #line 39 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                               Write(LansaTra.WW.Resources.SharedResx.AppMenu_LansaTraHomePageUrl);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n        AppMenu_UserGuide: \'");

            
            #line 40 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                        Write(LansaTra.WW.Resources.SharedResx.AppMenu_UserGuide);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n        AppMenu_ProductInfoPage: \'");

            
            #line 41 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                             Write(LansaTra.WW.Resources.SharedResx.AppMenu_ProductInfoPage);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n        AppMenu_ProductInfoPageUrl: \'");

            
            #line 42 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                                Write(LansaTra.WW.Resources.SharedResx.AppMenu_ProductInfoPageUrl);

            
            #line default
            #line hidden
// The separator is fixed markup and is not localized. The save and clear preference labels come
// from the shared CommonResx resources, not SharedResx.
WriteLiteral("\',\r\n        AppMenu_Separator: \'<hr style=\"margin:0px;\">\',\r\n        AppMen" +
"u_SaveUserPreferences: \'");

            
            #line 44 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                                  Write(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx.SaveSettings);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n        AppMenu_ClearUserPreferences: \'");

            
            #line 45 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                                  Write(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx.ClearSavedSettings);

            
            #line default
            #line hidden
// The user guide file name is read from resources, so it can differ for each culture like the
// labels above.
WriteLiteral("\',\r\n\r\n        UserGuideFilename: \'");

            
            #line 47 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                        Write(LansaTra.WW.Resources.SharedResx.UserGuideFilename);

            
            #line default
            #line hidden
WriteLiteral("\',\r\n    };\r\n\r\n    // Create a javascript variable that specifies the base url " +
"of the web app.\r\n    // This is used in the screens to reference files in Exter" +
"nalContent folder.\r\n    window.baseurl = \'");

            
            #line 51 "..\..\Areas\WW\Views\_LansaTraShared.cshtml"
                   // Url.Content("~/") turns the application root into a rooted path that includes
                   // any virtual directory. For example, an app hosted under /app yields "/app/",
                   // and the trailing slash lets client code append relative paths directly.
                   Write(Url.Content("~/"));

            
            #line default
            #line hidden
WriteLiteral("\';\r\n\r\n</script>\r\n");

        }
    }
}
namespace __ASP {
    /// <summary>
    ///FastObjectFactory_app_web__tairoxshared_cshtml_cb1afcc9 class.
    ///</summary>
    /// <remarks>
    /// This class provides methods to create instances of <see cref="ASP._Page_Areas_WW_Views__LansaTraShared_cshtml" />.
    /// </remarks>
    internal class FastObjectFactory_app_web__tairoxshared_cshtml_cb1afcc9 {
        private FastObjectFactory_app_web__tairoxshared_cshtml_cb1afcc9() {
        }
        
        /// <summary>
        /// The constructor is private, so no factory object is ever built. This static method
        /// returns a fresh page instance typed as object on each call.
        /// </summary>
        private static object Create_ASP__Page_Areas_WW_Views__LansaTraShared_cshtml() {
            return new ASP._Page_Areas_WW_Views__LansaTraShared_cshtml();
        }
    }
}
#pragma warning restore 1591
