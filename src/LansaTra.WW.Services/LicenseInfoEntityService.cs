/*
 * Provides system information through ILicenseInfoEntity<T>. GetSystemInformation resolves the
 * repository, returns its SystemInfo and disposes the repository when the using block ends. Beyond
 * that one method, the class relies on the FlatService base.
 */
namespace LansaTra.WW.Services
{
    using Sage.CA.SBS.ERP.Sage300.Common.Models;
    using Sage.CA.SBS.ERP.Sage300.Common.Services.Base;

    using LansaTra.WW.Interfaces.BusinessRepository;
    using LansaTra.WW.Interfaces.Services;
    using LansaTra.WW.Models;

    public class LicenseInfoEntityService<T> : FlatService<T, ILicenseInfoEntity<T>>,
        ILicenseInfoService<T> where T : LicenseInfo, new()
    {
        public LicenseInfoEntityService(Context context) : base(context)
        {
        }

        public SystemInfo GetSystemInformation()
        {
            using (var repository = Resolve<ILicenseInfoEntity<T>>())
            {
                return repository.GetSystemInformation();
            }
        }
    }
}
