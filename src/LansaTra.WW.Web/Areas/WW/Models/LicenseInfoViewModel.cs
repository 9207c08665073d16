using Sage.CA.SBS.ERP.Sage300.Common.Web;

namespace LansaTra.WW.Web.Areas.WW.Models
{
    /// <summary>
    /// LicenseInfo view driven model.
    /// </summary>
    /// <typeparam name="T">T is a type of LicenseInfo data model.</typeparam>
    public class LicenseInfoViewModel<T> : ViewModelBase<T> where T : LansaTra.WW.Models.LicenseInfo, new()
    {
        /// <summary>
        /// True if security run time is installed.
        /// </summary>
        public bool SecurityIsOn { get; set; }

        /// <summary>
        /// SystemVersion 
        /// </summary>
        public System.Version SystemVersion { get; set; }

        /// <summary>
        /// SystemVersion string
        /// </summary>
        public string SystemVersionString { get; set; }

        /// <summary>
        /// SystemProductName 
        /// </summary>
        public string SystemProductName { get; set; }

    }
}
