/*
 * A view model that holds one payment batch. The constructor sets nothing, so Batch stays null
 * until a caller assigns it.
 */
using System.ComponentModel.DataAnnotations;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Resource = LansaTra.WW.Resources;

namespace LansaTra.WW.Models
{
    public class ApprovalStatus : ModelBase
    {
        public ApprovalStatus()
        {
        }
        
        public PaymentBatch Batch { get; set; }
    }
}
