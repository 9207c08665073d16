using Sage.CA.SBS.ERP.Sage300.Common.Web;

namespace LansaTra.WW.Web.Areas.WW.Models
{
    /// <summary>
    /// AuditReport view driven model.
    /// </summary>
    /// <typeparam name="T">T is a type of AuditReport data model.</typeparam>
    public class AuditReportViewModel<T> : ViewModelBase<T> where T : LansaTra.WW.Models.AuditReport, new()
    {
    }
}
