/*
 * Lists the approval types with SharedResx labels; Sequential1 is 0, so a WorkflowSettings whose
 * ApprovalType was never set reads as Sequential1.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models.Enums
{
    public enum ApprovalTypeEnum
    {
        [EnumValue("ApprovalType_Strict", typeof(SharedResx))]
        Sequential1 = 0,

        [EnumValue("ApprovalType_Relaxed", typeof(SharedResx))]
        Sequential2 = 1,

        [EnumValue("ApprovalType_Simplified", typeof(SharedResx))]
        Sequential3 = 2,

        [EnumValue("ApprovalType_Basic", typeof(SharedResx))]
        Parallel = 3
    }
}
