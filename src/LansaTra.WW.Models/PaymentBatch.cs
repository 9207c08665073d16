/*
 * Maps one payment batch row from the APBTA table, identified by the company id and the batch
 * number. GetData copies the columns from a SqlDataReader. It then builds arrays indexed by
 * approval level (slot 0 unused) from the APPROVED, AUSER and COUNT columns, and works out
 * LastLevelApproved and IsApproved from them. VerifyApprovalData checks that the flags and
 * approver ids loaded by GetData agree with each other, so GetData must run first. Properties
 * marked NotMapped are worked out or filled at run time and are not columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlClient;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Resource = LansaTra.WW.Resources.SharedResx;
using LansaTra.WW.Models.Enums;

namespace LansaTra.WW.Models
{
    [Table("APBTA")]
    public class PaymentBatch
    {
        public PaymentBatch()
        {
            this.PaymentEntries = new List<PaymentEntry>();
        }

        #region Database Fields

        /// <summary>
        /// The two key columns together identify one batch row. Order sets OrgId first and
        /// BatchNumber second.
        /// </summary>
        [Key]
        [Column("AUDTORG", Order = 1)]
        public string OrgId { get; set; }

        [Key]
        [Column("CNTBTCH", Order = 2)]
        public decimal BatchNumber { get; set; }

        /// <summary>
        /// Nullable here, but GetData reads it with GetDateTime, so a NULL in the column throws
        /// during loading.
        /// </summary>
        [Column("DATEBTCH")]
        public Nullable<DateTime> Date { get; set; }

        [Column("BATCHDESC")]
        public string Description { get; set; }                     // Batch description

        [Column("CNTENTER")]
        public decimal Entries { get; set; }

        [Column("AMTENTER")]
        public decimal Total { get; set; }

        [Column("BATCHSTAT")]
        public APPaymentBatchStatus Status { get; set; }

        [Column("IDBANK")]
        public string Bank { get; set; }

        [Column("BANKDESC")]
        public string BankDescription { get; set; }

        [Column("CODECURN")]
        [Display(Name = "BankCurrency", ResourceType = typeof(Resource))]
        public string Currency { get; set; }

        [Column("RATETYPE")]
        public string RateType { get; set; }

        [Column("RATEEXCHHC")]
        public decimal ExchangeRate { get; set; }

        [Column("DELETED")]
        public short Deleted { get; set; }

        [Column("ALEVEL")]
        public short ApprovalLevels { get; set; }

        [Column("AUDTUSER")]
        [Display(Name = "SubmittedBy", ResourceType = typeof(Resource))]
        public string SubmittedBy { get; set; }

        [Column("ATYPE")]
        public ApprovalTypeEnum ApprovalType { get; set; }

        [Column("DECCURN")]
        [Display(Name = "BankCurrencyDecimals", ResourceType = typeof(Resource))]
        public int CurrencyDecimals { get; set; }

        [Column("SUBNAME")]
        [Display(Name = "SubmitterName", ResourceType = typeof(Resource))]
        public string SubmitterName { get; set; }

        [Column("SUBEMAIL")]
        [Display(Name = "SubmitterEmail", ResourceType = typeof(Resource))]
        public string SubmitterEmail { get; set; }

        [Column("WRITECOUNT")]
        public int WriteCount { get; set; }
        #endregion

        #region Not Mapped Fields

        [NotMapped]
        public bool[] Approved { get; set; }        // 1-indexed
        [NotMapped]
        public string[] ApprovedBy { get; set; }    // 1-indexed
        [NotMapped]
        public short[] Count { get; set; }          // 1-indexed
        [NotMapped]
        public int LastLevelApproved { get; set; }
        [NotMapped]
        public bool IsApproved { get; private set; }
        [NotMapped]
        public string[] ApprovedByNames { get; set; }
        [NotMapped]
        public decimal TotalApproved { get; set; }
        [NotMapped]
        public decimal TotalNotApproved { get; set; }
        [NotMapped]
        public int NumPayments { get; set; }
        [NotMapped]
        public decimal TotalPayments { get; set; }      // Amount paid out in this batch
        [NotMapped]
        public int UserApprovalLevel { get; set; }
        [NotMapped]
        public decimal NewBatchNumber { get; set; }

        [Display(Name = "PaymentEntries", ResourceType = typeof(Resource))]
        public List<PaymentEntry> PaymentEntries { get; set; }

        #endregion

        #region Custom Properties

        public string StatusString
        {
            get
            {
                // Turns the numeric Status into its display text through the shared EnumUtility
                // helper.
                return Sage.CA.SBS.ERP.Sage300.Common.Models.EnumUtility.GetStringValue(Status, true);
            }
        }

        /// <summary>
        /// The reader must be on a row that contains every mapped column plus APPROVED1 to 3,
        /// AUSER1 to 3 and COUNT1 to 3. All string values have trailing padding removed. The
        /// short-integer columns are read with GetInt16 and then cast to their enum type or widened
        /// to int.
        /// </summary>
        public void GetData(SqlDataReader rdr)
        {
            OrgId = rdr.GetString(rdr.GetOrdinal("AUDTORG")).TrimEnd();
            BatchNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTBTCH"));
            Date = rdr.GetDateTime(rdr.GetOrdinal("DATEBTCH"));
            Description = rdr.GetString(rdr.GetOrdinal("BATCHDESC")).TrimEnd();
            Entries = rdr.GetDecimal(rdr.GetOrdinal("CNTENTER"));
            Total = rdr.GetDecimal(rdr.GetOrdinal("AMTENTER"));
            Status = (APPaymentBatchStatus)rdr.GetInt16(rdr.GetOrdinal("BATCHSTAT"));
            Bank = rdr.GetString(rdr.GetOrdinal("IDBANK")).TrimEnd();
            BankDescription = rdr.GetString(rdr.GetOrdinal("BANKDESC")).TrimEnd();
            Currency = rdr.GetString(rdr.GetOrdinal("CODECURN")).TrimEnd();
            RateType = rdr.GetString(rdr.GetOrdinal("RATETYPE")).TrimEnd();
            ExchangeRate = rdr.GetDecimal(rdr.GetOrdinal("RATEEXCHHC"));
            Deleted = rdr.GetInt16(rdr.GetOrdinal("DELETED"));
            ApprovalLevels = rdr.GetInt16(rdr.GetOrdinal("ALEVEL"));
            SubmittedBy = rdr.GetString(rdr.GetOrdinal("AUDTUSER")).TrimEnd();
            ApprovalType = (ApprovalTypeEnum)rdr.GetInt16(rdr.GetOrdinal("ATYPE"));
            CurrencyDecimals = rdr.GetInt16(rdr.GetOrdinal("DECCURN"));
            SubmitterName = rdr.GetString(rdr.GetOrdinal("SUBNAME")).TrimEnd();
            SubmitterEmail = rdr.GetString(rdr.GetOrdinal("SUBEMAIL")).TrimEnd();
            WriteCount = rdr.GetInt32(rdr.GetOrdinal("WRITECOUNT"));

            // Slot 0 is set to true, which marks "no level" as met. The loops that follow all
            // start at 1.
            Approved = new bool[GeneralSettings.MAX_APPROVAL_LEVELS + 1];
            Approved[0] = true;
            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
                Approved[i] = (rdr.GetInt16(rdr.GetOrdinal(string.Format("APPROVED{0}", i))) != 0);

            ApprovedBy = new string[GeneralSettings.MAX_APPROVAL_LEVELS + 1];
            ApprovedBy[0] = string.Empty;
            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
                ApprovedBy[i] = rdr.GetString(rdr.GetOrdinal(string.Format("AUSER{0}", i))).TrimEnd();

            ApprovedByNames = new string[GeneralSettings.MAX_APPROVAL_LEVELS + 1];
            ApprovedByNames[0] = string.Empty;
            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
                ApprovedByNames[i] = string.Empty;

            Count = new short[GeneralSettings.MAX_APPROVAL_LEVELS + 1];
            Count[0] = 0;
            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
                Count[i] = rdr.GetInt16(rdr.GetOrdinal(string.Format("COUNT{0}", i)));

            // Starts by assuming every required level is approved, then stops at the first
            // unapproved level. For example, with ApprovalLevels 3, level 1 approved and level 2
            // not, the result is 1 and IsApproved is false. With ApprovalLevels 0 the loop never
            // runs, the result is 0 and IsApproved is true.
            LastLevelApproved = this.ApprovalLevels;
            // Stops at ApprovalLevels, so approvals above the required levels do not change the
            // result.
            for (int i = 1; i <= this.ApprovalLevels; i++)
            {
                if (Approved[i] == false)
                {
                    LastLevelApproved = i - 1;
                    break;
                }
            }

            this.IsApproved = (this.LastLevelApproved >= this.ApprovalLevels);
        }

        /// <summary>
        /// Returns false when any level from 1 to MAX_APPROVAL_LEVELS has an approved flag that
        /// does not match its approver id, or when a level above ApprovalLevels is marked approved.
        /// For example, level 2 approved with a blank AUSER2 fails, and so does level 3 approved
        /// when ApprovalLevels is 2. The arrays are null until GetData runs.
        /// </summary>
        public bool VerifyApprovalData()
        {
            for (int level = 1; level <= GeneralSettings.MAX_APPROVAL_LEVELS; level++)
            {
                // The approved flag must be true exactly when the approver id is not blank.
                if (this.Approved[level] != !string.IsNullOrWhiteSpace(this.ApprovedBy[level]))
                    return false;
                if (this.Approved[level] == true && level > this.ApprovalLevels)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
