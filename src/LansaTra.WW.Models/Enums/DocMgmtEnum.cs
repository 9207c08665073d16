/*
 * Lists the document management choices with SharedResx labels; None is 0, so an unset value means
 * no document management.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models.Enums
{
    public enum DocMgmtEnum
    {
        [EnumValue("DocMgmt_None", typeof(SharedResx))]
        None = 0,

        [EnumValue("DocMgmt_OrchidDML", typeof(SharedResx))]
        OrchidDML = 1,

        [EnumValue("ApprovalType_DocLink", typeof(SharedResx))]
        DocLink = 2,

        [EnumValue("ApprovalType_DocStar", typeof(SharedResx))]
        DocStar = 3
    }
}
