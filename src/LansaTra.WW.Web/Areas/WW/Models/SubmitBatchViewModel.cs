using Sage.CA.SBS.ERP.Sage300.Common.Web;

namespace LansaTra.WW.Web.Areas.WW.Models
{
    /// <summary>
    /// SubmitBatch view driven model.
    /// </summary>
    /// <typeparam name="T">T is a type of SubmitBatch data model.</typeparam>
    public class SubmitBatchViewModel<T> : ViewModelBase<T> where T : LansaTra.WW.Models.SubmitBatch, new()
    {
    }
}
