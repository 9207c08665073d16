/*
 * Holds the filter choices for an audit report on payment batches: a batch-number range, an
 * optional date range, one switch for each batch type and each batch status, the report layout,
 * and whether approved or unapproved items appear. The constructor sets defaults that select
 * nearly everything. The Display attributes take their labels from the audit report and shared
 * resource classes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Resource = LansaTra.WW.Resources.SharedResx;
using ResourceAudit = LansaTra.WW.Resources.Forms.AuditReportResx;
using LansaTra.WW.Models.Enums;

namespace LansaTra.WW.Models
{
    public class AuditReport : ModelBase
    {
        /// <summary>
        /// By default the range runs from batch 1 to batch 999999999, so every batch number in that
        /// span is included. The date bounds stay null, which leaves the dates open.
        /// </summary>
        public AuditReport()
        {
            this.FromBatch = 1;
            this.ToBatch = 999999999;
            this.IncludeTypeEntered = true;
            this.IncludeTypeImported = true;
            this.IncludeTypeGenerated = true;
            this.IncludeTypeSystem = true;
            this.IncludeTypeExternal = true;
            // Every status is included by default except Posted, which starts off.
            this.IncludeStatusOpen = true;
            this.IncludeStatusOpenAndApproved = true;
            this.IncludeStatusReadyToPost = true;
            this.IncludeStatusPosted = false;
            this.IncludeStatusInProgress = true;
            // The default layout is Summary, and both approved and unapproved items are shown.
            this.ReportType = AuditReportType.Summary;
            this.ShowApproved = true;
            this.ShowNotApproved = true;
        }

        [Display(Name = "FromBatchNumber", ResourceType = typeof(ResourceAudit))]
        public decimal FromBatch { get; set; }
        [Display(Name = "ToBatchNumber", ResourceType = typeof(ResourceAudit))]
        public decimal ToBatch { get; set; }

        /// <summary>
        /// Nullable, so a report can leave either end of the date range open.
        /// </summary>
        [Display(Name = "FromBatchDate", ResourceType = typeof(ResourceAudit))]
        public Nullable<DateTime> FromDate { get; set; }
        [Display(Name = "ToBatchDate", ResourceType = typeof(ResourceAudit))]
        public Nullable<DateTime> ToDate { get; set; }

        [Display(Name = "Entered", ResourceType = typeof(ResourceAudit))]
        public bool IncludeTypeEntered { get; set; }
        [Display(Name = "Imported", ResourceType = typeof(ResourceAudit))]
        public bool IncludeTypeImported { get; set; }
        [Display(Name = "Generated", ResourceType = typeof(ResourceAudit))]
        public bool IncludeTypeGenerated { get; set; }
        [Display(Name = "System", ResourceType = typeof(ResourceAudit))]
        public bool IncludeTypeSystem { get; set; }
        [Display(Name = "External", ResourceType = typeof(ResourceAudit))]
        public bool IncludeTypeExternal { get; set; }

        [Display(Name = "Open", ResourceType = typeof(ResourceAudit))]
        public bool IncludeStatusOpen { get; set; }
        [Display(Name = "OpenAndApproved", ResourceType = typeof(ResourceAudit))]
        public bool IncludeStatusOpenAndApproved { get; set; }
        [Display(Name = "ReadyToPost", ResourceType = typeof(ResourceAudit))]
        public bool IncludeStatusReadyToPost { get; set; }
        [Display(Name = "Posted", ResourceType = typeof(ResourceAudit))]
        public bool IncludeStatusPosted { get; set; }
        [Display(Name = "InProgress", ResourceType = typeof(ResourceAudit))]
        public bool IncludeStatusInProgress { get; set; }

        public AuditReportType ReportType { get; set; }
        public bool ShowApproved { get; set; }
        public bool ShowNotApproved { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public string ReportFileName { get; set; }
    }
}
