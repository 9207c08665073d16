/*
 * Renders a script block that declares a JavaScript object named auditReportResources, whose
 * properties hold localized text: two settings labels from a common resource class and four
 * audit-report validation messages. Execute writes fixed markup with WriteLiteral and inserts each
 * resource value with Write, so the object text is built only by the order in which literals and
 * values are written.
 */
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using System.Web.Mvc.Html;
using System.Web.Routing;
using System.Web.Security;
using System.Web.UI;
using System.Web.WebPages;

namespace ASP
{
    public class _Page_Areas_WW_Views_AuditReport_Partials__Localization_cshtml : System.Web.Mvc.WebViewPage<dynamic>
    {
        #line hidden
        public _Page_Areas_WW_Views_AuditReport_Partials__Localization_cshtml()
        {
        }

        /// <summary>
        /// Casts the current context's application object to HttpApplication; Execute does not read
        /// it.
        /// </summary>
        protected System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return (System.Web.HttpApplication)Context.ApplicationInstance;
            }
        }

        #pragma warning disable 1998
        /// <summary>
        /// WriteLiteral emits its text unchanged, while Write HTML-encodes the resource value
        /// before output.
        /// </summary>
        public override void Execute()
        {
WriteLiteral("\r\n\r\n");

WriteLiteral("\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

// This literal ends with an opening single quote, and each following literal begins with the
// closing quote and a comma, so every resource value lands inside a quoted JavaScript string.
WriteLiteral(">\r\n    var auditReportResources = {\r\n        SaveUserPreferences: \'");

            
#line 10 "/Areas/WW/Views/AuditReport/Partials/_Localization.cshtml"
                        Write(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx.SaveSettings);

            
            #line default
            #line hidden
            
WriteLiteral("\',\r\n        ClearUserPreferences: \'");

            
#line 11 "/Areas/WW/Views/AuditReport/Partials/_Localization.cshtml"
                          Write(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx.ClearSavedSettings);

            
            #line default
            #line hidden
            
// The blank line separates the settings labels from the validation messages in the rendered
// script.
WriteLiteral("\',\r\n\r\n        Error_BatchNumberRange: \'");

            
#line 13 "/Areas/WW/Views/AuditReport/Partials/_Localization.cshtml"
                           Write(LansaTra.WW.Resources.Forms.AuditReportResx.Error_BatchNumberRange);

            
            #line default
            #line hidden
            
WriteLiteral("\',\r\n        Error_BatchDateRange: \'");

            
#line 14 "/Areas/WW/Views/AuditReport/Partials/_Localization.cshtml"
                          Write(LansaTra.WW.Resources.Forms.AuditReportResx.Error_BatchDateRange);

            
            #line default
            #line hidden
            
WriteLiteral("\',\r\n        Error_NoBatchTypeSelected: \'");

            
#line 15 "/Areas/WW/Views/AuditReport/Partials/_Localization.cshtml"
                             Write(LansaTra.WW.Resources.Forms.AuditReportResx.Error_NoBatchTypeSelected);

            
            #line default
            #line hidden
            
WriteLiteral("\',\r\n        Error_NoBatchStatusSelected: \'");

            
#line 16 "/Areas/WW/Views/AuditReport/Partials/_Localization.cshtml"
                               Write(LansaTra.WW.Resources.Forms.AuditReportResx.Error_NoBatchStatusSelected);

            
            #line default
            #line hidden
            
// Closes the last quoted string, the object literal and the script element.
WriteLiteral("\',\r\n    };\r\n</script>");

        }
        #pragma warning restore 1998
    }
}
