/*
 * Lists the batch types, each with a label looked up by key in SharedResx through EnumValue;
 * numbering starts at 1, so default(APPaymentBatchType) is zero, which has no name.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models.Enums
{
    public enum APPaymentBatchType
    {
        [EnumValue("BatchType_Entered", typeof(SharedResx))]
        Entered = 1,

        [EnumValue("BatchType_Imported", typeof(SharedResx))]
        Imported = 2,
        
        [EnumValue("BatchGenerated_Generated", typeof(SharedResx))]
        Generated = 3,
        
        [EnumValue("BatchType_System", typeof(SharedResx))]
        System = 4,
        
        [EnumValue("BatchType_External", typeof(SharedResx))]
        External = 5
    }
}
