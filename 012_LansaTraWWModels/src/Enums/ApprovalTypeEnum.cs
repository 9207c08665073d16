/*
 * Lists the approval types with SharedResx labels; Strict is 0, so a WorkflowSettings whose
 * ApprovalType was never set reads as Strict.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models.Enums
{
    public enum ApprovalTypeEnum
    {
        [EnumValue("ApprovalType_Strict", typeof(SharedResx))]
        Strict = 0,

        [EnumValue("ApprovalType_Relaxed", typeof(SharedResx))]
        Relaxed = 1,

        [EnumValue("ApprovalType_Simplified", typeof(SharedResx))]
        Simplified = 2,

        [EnumValue("ApprovalType_Basic", typeof(SharedResx))]
        Basic = 3
    }
}
