/*
 * Reports the Sage 300 system that the repository's session runs on as a SystemInfo, built from
 * the session's version, product series and product name. It opens no business view and defines no
 * update rule, so both base-class hooks give null.
 */
using System;
using System.Linq.Expressions;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Base;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Interfaces.BusinessRepository;
using LansaTra.WW.Models;

namespace LansaTra.WW.BusinessRepository
{
    public class LicenseInfoRepository<T> : FlatRepository<T>, ILicenseInfoEntity<T>
        where T : LicenseInfo, new()
    {
        /// <summary>
        /// Passes no filter owner and no active filter to the base.
        /// </summary>
        public LicenseInfoRepository(Context context)
            : base(context, null, null)
        {
        }

        public LicenseInfoRepository(Context context, IBusinessEntitySession session)
            : base(context, null, null, session)
        {
        }

        protected override IBusinessEntity CreateBusinessEntities()
        {
            return null;
        }

        protected override Expression<Func<T, bool>> GetUpdateExpression(T model)
        {
            return null;
        }

        /// <summary>
        /// The version, product series and name of the Sage 300 system that the session runs on.
        /// </summary>
        public SystemInfo GetSystemInformation()
        {
            // The version is read once, so SystemVersion and SystemVersionString come from the
            // same value.
            Version version = Session.GetVersion;
            return new SystemInfo
            {
                SystemVersion = version,
                SystemVersionString = version.ToString(),
                SystemProductSeries = Session.ProductSeries,
                SystemProductName = Session.ProductName
            };
        }
    }
}
