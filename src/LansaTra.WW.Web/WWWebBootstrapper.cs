/*
 * Registers the WW area's page controllers in the Unity container at startup. The MEF Export as
 * IBootstrapperTask, with the bootstrap metadata naming "WW" and applying to Web, lets the host
 * find this class and call Execute with its container. Each controller is registered as
 * IController under a name that joins the area name and the controller name, and is closed over
 * its data model.
 */
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Bootstrap;
using Sage.CA.SBS.ERP.Sage300.Common.Utilities;
using System.ComponentModel.Composition;
using System.Web.Mvc;

namespace LansaTra.WW.Web
{

    /// <summary>
    /// This class is used to do all of the initialization work required by the module.
    /// </summary>
    [BootstrapMetadataExport("WW", new[] { Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Bootstrap.BootstrapAppliesTo.Web }, 20)]
    [Export(typeof(Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Bootstrap.IBootstrapperTask))]
    public class WWWebBootstrapper : IBootstrapperTask
    {
        /// <summary>
        /// WW implementation.
        /// </summary>
        /// <param name="container">Current or child container.</param>
        public void Execute(Microsoft.Practices.Unity.IUnityContainer container)
        {
            RegisterController(container);
            RegisterExportImportController(container);
        }
        private void RegisterController(IUnityContainer container)
        {
            // The registration name must match the name a controller passes to its base.
            // ApprovalConsoleController passes "WWApprovalConsole", the same string used here, so
            // renaming one without the other breaks the link.
            UnityUtil.RegisterType<IController, LansaTra.WW.Web.Areas.WW.Controllers.LicenseInfoController<LansaTra.WW.Models.LicenseInfo>>(container, "WWLicenseInfo");
            UnityUtil.RegisterType<IController, LansaTra.WW.Web.Areas.WW.Controllers.ApprovalConsoleController<LansaTra.WW.Models.ApprovalConsole>>(container, "WWApprovalConsole");
            UnityUtil.RegisterType<IController, LansaTra.WW.Web.Areas.WW.Controllers.ApprovalStatusController<LansaTra.WW.Models.ApprovalStatus>>(container, "WWApprovalStatus");
            UnityUtil.RegisterType<IController, LansaTra.WW.Web.Areas.WW.Controllers.AuditReportController<LansaTra.WW.Models.AuditReport>>(container, "WWAuditReport");
            UnityUtil.RegisterType<IController, LansaTra.WW.Web.Areas.WW.Controllers.SubmitBatchController<LansaTra.WW.Models.SubmitBatch>>(container, "WWSubmitBatch");

        }

        private void RegisterExportImportController(IUnityContainer container)
        {

        }
    }
}
