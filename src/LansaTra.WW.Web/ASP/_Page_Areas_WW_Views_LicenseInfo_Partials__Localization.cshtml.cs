/*
 * Emits an inline script block that defines a global JavaScript object, licenseInfoResources,
 * whose two properties hold localized labels from CommonResx, so client-side script on the page
 * can read them.
 */
#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Mvc;
    using Sage.CA.SBS.ERP.Sage300.Common.Resources;

    public class _Page_Areas_WW_Views_LicenseInfo_Partials__Localization_cshtml : System.Web.Mvc.WebViewPage<dynamic>
    {
        #pragma warning restore 1591

        /// <summary>
        /// Gets the <see cref="T:System.Web.HttpApplication" /> instance associated with the current <see cref="T:System.Web.HttpContext" />.
        /// </summary>
        protected global::System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// The output alternates literal fragments with resource writes, and their order matters
        /// because each literal opens or closes the quoted string around the value written next.
        /// </summary>
        public override void Execute()
        {
            WriteLiteral("\r\n\r\n\r\n<script");

            WriteLiteral(" type=\"text/javascript\">\r\n   var licenseInfoResources = {\r\n      SaveUserPreferen" +
            "ces: \'");

            Write(CommonResx.SaveSettings);

            WriteLiteral("\',\r\n      ClearUserPreferences: \'");

            Write(CommonResx.ClearSavedSettings);

            WriteLiteral("\',\r\n   };\r\n</script>");
        }
    }
}
#pragma warning restore 1591
