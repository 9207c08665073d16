/*
 * Renders a script element that defines a JavaScript object, submitBatchResources, whose five
 * properties hold localized text for the submit batch screen. Execute writes fixed markup and
 * resource values in a fixed order, so that together they form one valid object literal. Scripts
 * on the page can then read labels and messages from that object. The second namespace holds a
 * factory that builds new instances of the page class.
 */
namespace ASP
{
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;
    using Sage.CA.SBS.ERP.Sage300.Common.Web.HtmlHelperExtension;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Optimization;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using LansaTra.WW.Resources;
    using LansaTra.WW.Resources.Forms;

    /// <summary>
    /// Typed as object because the partial reads no model. All of its output comes from static
    /// resource classes and literal text.
    /// </summary>
    public class _Page_Areas_WW_Views_SubmitBatch_Partials__Localization_cshtml : System.Web.Mvc.WebViewPage<object>
    {
        public _Page_Areas_WW_Views_SubmitBatch_Partials__Localization_cshtml()
        {
        }

        /// <summary>
        /// Gives the page the application object of the current request through its HttpContext.
        /// </summary>
        protected System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Each write is wrapped in a BeginContext/EndContext pair that gives the view path, the
        /// character offset, the length and whether the text is literal. A pair must stay matched
        /// around its write. Moving text without updating these values leaves them out of step with
        /// the view.
        /// </summary>
        public override void Execute()
        {
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 50, 4, true);
            WriteLiteral("\r\n\r\n");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 50, 4, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 247, 9, true);
            WriteLiteral("\r\n<script");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 247, 9, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 256, 23, true);
            WriteLiteral(" type=\"text/javascript\"");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 256, 23, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 279, 59, true);
            // Each literal closes the previous quoted value and opens the next property's quote.
            // Adding, removing or reordering a property means editing the literal on each side of
            // it, or the emitted JavaScript will not parse.
            WriteLiteral(">\r\n    var submitBatchResources = {\r\n        FinderTitle: \'");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 279, 59, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 339, 17, false);
            // Write HTML-encodes a plain string. A single quote in a translation is therefore
            // emitted as an entity and cannot end the JavaScript string early.
            this.Write(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx.Select);
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 339, 17, false);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 356, 35, true);
            WriteLiteral("\',\r\n        ProcessFailedMessage: \'");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 356, 35, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 392, 31, false);
            this.Write(Sage.CA.SBS.ERP.Sage300.Common.Resources.CommonResx.ProcessFailedMessage);
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 392, 31, false);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 423, 26, true);
            WriteLiteral("\',\r\n        SubmitTitle: \'");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 423, 26, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 450, 22, false);
            this.Write(LansaTra.WW.Resources.Forms.SubmitBatchResx.Submit);
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 450, 22, false);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 472, 23, true);
            WriteLiteral("\',\r\n        KeyTitle: \'");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 472, 23, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 496, 30, false);
            // This value goes through Html.SageRaw before Write, unlike the other four. If the
            // result is an IHtmlString, Write emits it without encoding, so quotes in the Batch
            // text reach the script unchanged.
            this.Write(Html.SageRaw(LansaTra.WW.Resources.SharedResx.Batch));
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 496, 30, false);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 526, 35, true);
            WriteLiteral("\',\r\n        SubmitConfirmMessage: \'");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 526, 35, true);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 562, 36, false);
            this.Write(LansaTra.WW.Resources.Forms.SubmitBatchResx.SubmitConfirmMessage);
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 562, 36, false);
            BeginContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 598, 20, true);
            // Closes the last string, the object literal and the script element. No comma follows
            // the final property.
            WriteLiteral("\'\r\n    };\r\n</script>");
            EndContext("~/Areas/WW/Views/SubmitBatch/Partials/_Localization.cshtml", 598, 20, true);

        }
    }
}
namespace __ASP {
    /// <summary>
    /// Provides creation of the page without a public constructor call. The private constructor
    /// prevents instances of the factory itself.
    /// </summary>
    internal class FastObjectFactory_app_web__localization_cshtml_136c0174 {

        private FastObjectFactory_app_web__localization_cshtml_136c0174() {
        }

        /// <summary>
        /// Returns a new page object on every call. Instances are never reused, so each render
        /// starts with fresh page state.
        /// </summary>
        private static object Create_ASP__Page_Areas_WW_Views_SubmitBatch_Partials__Localization_cshtml() {
            return new ASP._Page_Areas_WW_Views_SubmitBatch_Partials__Localization_cshtml();
        }
    }
}
