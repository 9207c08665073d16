/*
 * Describes a payment batch as shown to the user when submitting it for approval, with labels and
 * length rules taken from resource-backed data annotations. It derives from the common ModelBase,
 * and validation through the annotations rejects text longer than each StringLength limit, using
 * the shared MaxLength message.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using System;
using System.ComponentModel.DataAnnotations;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models
{
    public class SubmitBatch : ModelBase
    {
        /// <summary>
        /// Kept as text of at most 9 characters, whereas PaymentEntry holds the batch number as a
        /// decimal.
        /// </summary>
        [StringLength(9, ErrorMessageResourceName = "MaxLength", ErrorMessageResourceType = typeof(AnnotationsResx))]
        [Display(Name = "Batch", ResourceType = typeof(SharedResx))]
        public string BatchNumber { get; set; }

        [StringLength(256, ErrorMessageResourceName = "MaxLength", ErrorMessageResourceType = typeof(AnnotationsResx))]
        [Display(Name = "SubmitterEmail", ResourceType = typeof(SharedResx))]
        public string SubmitterEmail { get; set; }

        [StringLength(60, ErrorMessageResourceName = "MaxLength", ErrorMessageResourceType = typeof(AnnotationsResx))]
        [Display(Name = "BatchDescription", ResourceType = typeof(SharedResx))]
        public string BatchDescription { get; set; }

        /// <summary>
        /// Nullable, so a batch without a date keeps null rather than DateTime.MinValue; LastEdited
        /// behaves the same way.
        /// </summary>
        [Display(Name = "Date", ResourceType = typeof(SharedResx))]
        public DateTime? BatchDate { get; set; }

        [Display(Name = "Type", ResourceType = typeof(CommonResx))]
        public string BatchType { get; set; }

        [Display(Name = "Status", ResourceType = typeof(CommonResx))]
        public string BatchStatus { get; set; }

        /// <summary>
        /// A decimal count rather than an integer, matching the decimal entry numbers in
        /// PaymentEntry.
        /// </summary>
        [Display(Name = "Entries", ResourceType = typeof(SharedResx))]
        public decimal Entries { get; set; }

        [Display(Name = "TotalAmount", ResourceType = typeof(SharedResx))]
        public decimal Total { get; set; }

        [Display(Name = "Bank", ResourceType = typeof(SharedResx))]
        public string Bank { get; set; }

        [Display(Name = "BankDescription", ResourceType = typeof(SharedResx))]
        public string BankDescription { get; set; }

        [Display(Name = "BankCurrency", ResourceType = typeof(SharedResx))]
        public string Currency { get; set; }

        [Display(Name = "BankCurrencyDecimals", ResourceType = typeof(SharedResx))]
        public int CurrencyDecimals { get; set; }

        [Display(Name = "LastEdited", ResourceType = typeof(SharedResx))]
        public DateTime? LastEdited { get; set; }

        [Display(Name = "Printed", ResourceType = typeof(CommonResx))]
        public string Printed { get; set; }

        [Display(Name = "SourceApplication", ResourceType = typeof(SharedResx))]
        public string SourceApplication { get; set; }

        /// <summary>
        /// The only property without a Display attribute, so it carries no localized label.
        /// </summary>
        public bool IsMultiCurrency { get; set; }
    }
}
