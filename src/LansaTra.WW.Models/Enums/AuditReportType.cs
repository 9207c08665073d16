/*
 * Chooses summary or detail output for the audit report, labelled from AuditReportResx.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Resources.Forms;

namespace LansaTra.WW.Models.Enums
{
    public enum AuditReportType : int
    {
        [EnumValue("Summary", typeof(AuditReportResx))]
        Summary = 1,

        [EnumValue("Detail", typeof(AuditReportResx))]
        Detail = 2
    }
}
