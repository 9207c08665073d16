/*
 * Lists the batch statuses stored in BATCHSTAT, with the values of APBTA's BATCHSTAT constants and
 * SharedResx labels; PaymentBatch casts the raw column into this type.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models.Enums
{
    public enum APPaymentBatchStatus
    {
        [EnumValue("BatchStatus_Open", typeof(SharedResx))]
        Open = 1,
        [EnumValue("BatchStatus_Posted", typeof(SharedResx))]
        Posted = 3,
        [EnumValue("BatchStatus_InProgress", typeof(SharedResx))]
        InProgress = 5,
        [EnumValue("BatchStatus_ReadyToPost", typeof(SharedResx))]
        ReadyToPost = 7
    }
}
