/*
 * Defines one script bundle per WW page: license info, audit report, approval console, approval
 * status and submit batch. Each bundle takes the page's own behaviour, Knockout extension and
 * repository scripts and adds the shared Process script from the Core area. The area registration
 * calls RegisterBundles once with the global BundleTable collection.
 */
using System.Web.Optimization;

namespace LansaTra.WW.Web
{
    /// <summary>
    /// Module level class to register all bundles.
    /// </summary>
    internal static class BundleRegistration
    {
        /// <summary>
        /// Registers the bundles.
        /// </summary>
        /// <param name="bundles">The bundles.</param>
        internal static void RegisterBundles(BundleCollection bundles)
        {
            // A plain Bundle has no transforms, unlike ScriptBundle, so the files are joined
            // without minification. The virtual path is the key a page must use to render the
            // bundle.
            bundles.Add(new Bundle("~/bundles/LansaTraLicenseInfo").Include(
                  "~/Areas/WW/Scripts/LicenseInfo/LansaTraLicenseInfoBehaviour.js",
                "~/Areas/WW/Scripts/LicenseInfo/LansaTraLicenseInfoKoExtn.js",
                "~/Areas/WW/Scripts/LicenseInfo/LansaTraLicenseInfoRepository.js",
                      "~/Areas/Core/Scripts/Process/Sage.CA.SBS.Sage300.Common.Process.js"
            ));

            bundles.Add(new Bundle("~/bundles/LansaTraAuditReport").Include(
                  "~/Areas/WW/Scripts/AuditReport/LansaTraAuditReportBehaviour.js",
                "~/Areas/WW/Scripts/AuditReport/LansaTraAuditReportKoExtn.js",
                "~/Areas/WW/Scripts/AuditReport/LansaTraAuditReportRepository.js",
                      "~/Areas/Core/Scripts/Process/Sage.CA.SBS.Sage300.Common.Process.js"
            ));

            bundles.Add(new Bundle("~/bundles/LansaTraApprovalConsole").Include(
                  "~/Areas/WW/Scripts/ApprovalConsole/LansaTraApprovalConsoleBehaviour.js",
                "~/Areas/WW/Scripts/ApprovalConsole/LansaTraApprovalConsoleKoExtn.js",
                "~/Areas/WW/Scripts/ApprovalConsole/LansaTraApprovalConsoleRepository.js",
                      "~/Areas/Core/Scripts/Process/Sage.CA.SBS.Sage300.Common.Process.js"
            ));

            bundles.Add(new Bundle("~/bundles/LansaTraApprovalStatus").Include(
                  "~/Areas/WW/Scripts/ApprovalStatus/LansaTraApprovalStatusBehaviour.js",
                "~/Areas/WW/Scripts/ApprovalStatus/LansaTraApprovalStatusKoExtn.js",
                "~/Areas/WW/Scripts/ApprovalStatus/LansaTraApprovalStatusRepository.js",
                      "~/Areas/Core/Scripts/Process/Sage.CA.SBS.Sage300.Common.Process.js"
            ));

            // The shared Process script is listed in every bundle, so each page bundle carries it.
            bundles.Add(new Bundle("~/bundles/LansaTraSubmitBatch").Include(
                  "~/Areas/WW/Scripts/SubmitBatch/LansaTraSubmitBatchBehaviour.js",
                "~/Areas/WW/Scripts/SubmitBatch/LansaTraSubmitBatchKoExtn.js",
                "~/Areas/WW/Scripts/SubmitBatch/LansaTraSubmitBatchRepository.js",
                      "~/Areas/Core/Scripts/Process/Sage.CA.SBS.Sage300.Common.Process.js"
            ));

        }
    }
}
