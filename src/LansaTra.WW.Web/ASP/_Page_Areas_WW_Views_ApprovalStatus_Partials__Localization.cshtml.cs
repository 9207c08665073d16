/*
 * Renders a partial view as an inline script that defines a JavaScript object,
 * approvalStatusResources, mapping seven keys to localized labels read from SharedResx. Execute
 * writes literal markup and resource values in a fixed sequence, so each value falls between
 * single quotes in the object literal.
 */
using System.Web;
using System.Web.Mvc;
using LansaTra.WW.Resources;

namespace ASP
{
    public class _Page_Areas_WW_Views_ApprovalStatus_Partials__Localization_cshtml : WebViewPage<object>
    {
        public _Page_Areas_WW_Views_ApprovalStatus_Partials__Localization_cshtml()
        {
        }

        protected HttpApplication ApplicationInstance
        {
            get { return Context.ApplicationInstance; }
        }

        public override void Execute()
        {
            WriteLiteral("\r\n\r\n");
            WriteLiteral("\r\n<script type=\"text/javascript\">\r\n    var approvalStatusResources = {\r\n");

            WriteLiteral("        Amount: '");
            // Write HTML-encodes the resource text, while WriteLiteral emits the surrounding
            // quotes and markup unchanged.
            Write(SharedResx.Amount);
            WriteLiteral("',\r\n");

            WriteLiteral("        Comment: '");
            Write(SharedResx.Comment);
            WriteLiteral("',\r\n");

            WriteLiteral("        Date: '");
            Write(SharedResx.Date);
            WriteLiteral("',\r\n");

            WriteLiteral("        EnteredBy: '");
            Write(SharedResx.EnteredBy);
            WriteLiteral("',\r\n");

            WriteLiteral("        Entry: '");
            Write(SharedResx.Entry);
            WriteLiteral("',\r\n");

            WriteLiteral("        VendorNumber: '");
            Write(SharedResx.VendorNumber);
            WriteLiteral("',\r\n");

            WriteLiteral("        VendorPayeeName: '");
            Write(SharedResx.VendorPayeeName);
            WriteLiteral("',\r\n");

            // Closes the object literal and the script element opened above.
            WriteLiteral("    };\r\n</script>");
        }
    }
}
