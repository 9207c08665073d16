/*
 * Runs before the views of the WW area: it sets which shared layout those views render into and
 * writes a shared partial view into the output between literal line breaks. Each write is wrapped
 * in a BeginContext/EndContext pair carrying the source path, an offset, a length and whether the
 * text is literal. A separate factory class builds a new page instance.
 */
namespace ASP
{
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;


    public class _Page_Areas_WW_Views__ViewStart_cshtml : System.Web.Mvc.ViewStartPage {
        public _Page_Areas_WW_Views__ViewStart_cshtml() {
        }
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }
        public override void Execute() {

            
            base.BeginContext("~/Areas/WW/Views/_ViewStart.cshtml", 71, 4, true);
            WriteLiteral("\r\n\r\n");
            base.EndContext("~/Areas/WW/Views/_ViewStart.cshtml", 71, 4, true);
            
    
    // Every view this runs before gets this layout unless the view assigns its own Layout
    // afterwards.
    Layout = "~/Areas/Shared/Views/Shared/_Layout.cshtml";

            
            base.BeginContext("~/Areas/WW/Views/_ViewStart.cshtml", 499, 4, true);
            WriteLiteral("\r\n\r\n");
            base.EndContext("~/Areas/WW/Views/_ViewStart.cshtml", 499, 4, true);
            base.BeginContext("~/Areas/WW/Views/_ViewStart.cshtml", 540, 2, true);
            WriteLiteral("\r\n");
            base.EndContext("~/Areas/WW/Views/_ViewStart.cshtml", 540, 2, true);
            base.BeginContext("~/Areas/WW/Views/_ViewStart.cshtml", 543, 53, false);
            // The partial is rendered to a string right away; the false flag marks this as written
            // output rather than literal text.
            Write(Html.Partial("~/Areas/WW/Views/_LansaTraShared.cshtml"));

            
            base.EndContext("~/Areas/WW/Views/_ViewStart.cshtml", 543, 53, false);
        }
    }
}
namespace __ASP {
    using ASP;
    
    
    // Factory
    internal class FastObjectFactory_app_web__viewstart_cshtml_cb1afcc9 {
        
        private FastObjectFactory_app_web__viewstart_cshtml_cb1afcc9() {
        }
        /// <summary>
        /// Each call returns a new page instance.
        /// </summary>
        private static object Create_ASP__Page_Areas_WW_Views__ViewStart_cshtml() {
            return new ASP._Page_Areas_WW_Views__ViewStart_cshtml();
        }
    }
}
