using Sage.CA.SBS.ERP.Sage300.Common.Web;

namespace LansaTra.WW.Web.Areas.WW.Models
{
    /// <summary>
    /// ApprovalStatus view driven model.
    /// </summary>
    /// <typeparam name="T">T is a type of ApprovalStatus data model.</typeparam>
    public class ApprovalStatusViewModel<T> : ViewModelBase<T> where T : LansaTra.WW.Models.ApprovalStatus, new()
    {
        /// <summary>
        /// True if multicurrency license is on
        /// </summary>
        public bool HasMulticurrencyLicense { get; set; }

    }
}
