/*
 * Registers the WW module's services and repositories in the Unity container. The Export and
 * BootstrapMetadataExport attributes make the class discoverable as an IBootstrapperTask, tagged
 * for the web, worker and worker-configuration hosts. Execute first maps each service interface to
 * its entity service, then registers each repository in three ways. The services resolve the
 * entity interfaces registered here, so the two lists must stay in step: a model type added to one
 * needs matching entries in the other.
 */
namespace LansaTra.WW.Services
{
    using System.ComponentModel.Composition;

    using Microsoft.Practices.Unity;
    using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Bootstrap;
    using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository;
    using Sage.CA.SBS.ERP.Sage300.Common.Utilities;
    
    using LansaTra.WW.BusinessRepository;
    using LansaTra.WW.Interfaces.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;

    [Export(typeof(IBootstrapperTask))]
    [BootstrapMetadataExport("WW", new[] { BootstrapAppliesTo.Web,
        BootstrapAppliesTo.Worker,
        BootstrapAppliesTo.WorkerConfiguration }, 10)]
    public class WWBootstrapper : IBootstrapperTask
    {
        // Unity registrations are only mappings, so nothing is constructed here. Objects are built
        // later, when something resolves them.
        public void Execute(IUnityContainer container)
        {
			RegisterService(container);
			RegisterRepositories(container);
        }

        // Each mapping is for one closed generic type. A service interface is resolvable through
        // these mappings only for the model type listed with it, because there is no open generic
        // registration.
        private void RegisterService(IUnityContainer container)
        {
			#region Register Services

			UnityUtil.RegisterType<ILicenseInfoService<LicenseInfo>, LicenseInfoEntityService<LicenseInfo>>(container);
			UnityUtil.RegisterType<IApprovalDatabaseService<ApprovalDatabase>, ApprovalDatabaseEntityService<ApprovalDatabase>>(container);
			UnityUtil.RegisterType<IApprovalConsoleService<ApprovalConsole>, ApprovalConsoleEntityService<ApprovalConsole>>(container);
			UnityUtil.RegisterType<IAuditReportService<AuditReport>, AuditReportEntityService<AuditReport>>(container);
			UnityUtil.RegisterType<ISubmitBatchService<SubmitBatch>, SubmitBatchEntityService<SubmitBatch>>(container);


			#endregion
        }

        // Each model gets three registrations. The first maps IFlatRepository under a WW-prefixed
        // name, which lets code pick a repository by that name. The second is unnamed and maps the
        // entity interface to a constructor that takes only Context; it is what a resolve without
        // a name returns. The third, named Session, maps the same interface to a constructor
        // taking Context and IBusinessEntitySession, so a session can be injected.
        private void RegisterRepositories(IUnityContainer container)
        {
			#region Register Repository(Flats)

			// InjectionConstructor tells Unity which constructor to call, matched by parameter
			// types. If the repository has no constructor with exactly these parameters, resolving
			// this registration fails.
			UnityUtil.RegisterType<IFlatRepository, LicenseInfoRepository<LicenseInfo>>(container, "WWLicenseInfo", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<ILicenseInfoEntity<LicenseInfo>, LicenseInfoRepository<LicenseInfo>>(container, new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			// Registering the same interface under a different name keeps both mappings. Reusing
			// an existing name, or registering twice without a name, replaces the earlier mapping.
			UnityUtil.RegisterType<ILicenseInfoEntity<LicenseInfo>, LicenseInfoRepository<LicenseInfo>>(container, "Session", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context), typeof(Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity.IBusinessEntitySession)));

			UnityUtil.RegisterType<IFlatRepository, ApprovalDatabaseRepository<ApprovalDatabase>>(container, "WWApprovalDatabase", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<IApprovalDatabaseEntity<ApprovalDatabase>, ApprovalDatabaseRepository<ApprovalDatabase>>(container, new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<IApprovalDatabaseEntity<ApprovalDatabase>, ApprovalDatabaseRepository<ApprovalDatabase>>(container, "Session", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context), typeof(Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity.IBusinessEntitySession)));

			UnityUtil.RegisterType<IFlatRepository, ApprovalConsoleRepository<ApprovalConsole>>(container, "WWApprovalConsole", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<IApprovalConsoleEntity<ApprovalConsole>, ApprovalConsoleRepository<ApprovalConsole>>(container, new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<IApprovalConsoleEntity<ApprovalConsole>, ApprovalConsoleRepository<ApprovalConsole>>(container, "Session", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context), typeof(Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity.IBusinessEntitySession)));

			UnityUtil.RegisterType<IFlatRepository, AuditReportRepository<AuditReport>>(container, "WWAuditReport", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<IAuditReportEntity<AuditReport>, AuditReportRepository<AuditReport>>(container, new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<IAuditReportEntity<AuditReport>, AuditReportRepository<AuditReport>>(container, "Session", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context), typeof(Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity.IBusinessEntitySession)));

			// The name strings are matched exactly. Changing one here requires the same change in
			// every resolve that uses it.
			UnityUtil.RegisterType<IFlatRepository, SubmitBatchRepository<SubmitBatch>>(container, "WWSubmitBatch", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<ISubmitBatchEntity<SubmitBatch>, SubmitBatchRepository<SubmitBatch>>(container, new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context)));
			UnityUtil.RegisterType<ISubmitBatchEntity<SubmitBatch>, SubmitBatchRepository<SubmitBatch>>(container, "Session", new InjectionConstructor(typeof(Sage.CA.SBS.ERP.Sage300.Common.Models.Context), typeof(Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity.IBusinessEntitySession)));


			#endregion
        }
    }
}
