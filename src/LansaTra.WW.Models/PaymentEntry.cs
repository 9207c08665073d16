/*
 * Holds one payables payment entry read from the APTCR table, together with per-level approval
 * flags and the approvers' user names. A caller positions a SqlDataReader on a row that carries
 * every mapped column plus APPROVED1 to APPROVED3 and AUSER1 to AUSER3, then calls GetData to fill
 * the scalar fields and the two approval arrays. The detail lists start empty from the constructor
 * and are not filled here, and IsApproved is left for other code to set.
 */
using ACCPAC.Advantage;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlClient;
using LansaTra.WW.Models.Enums;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models
{
    [Table("APTCR")]
    public class PaymentEntry
    {
        /// <summary>
        /// Starting both detail lists empty lets callers add or enumerate details without null
        /// checks; GetData leaves them untouched.
        /// </summary>
        public PaymentEntry()
        {
            PaymentDetails = new List<PaymentDetail>();
            MiscPaymentDetails = new List<PaymentDetailMisc>();
        }

        /// <summary>
        /// OrgId, BatchNumber and EntryNumber together form the composite key, in the column order
        /// given by Order 1 to 3.
        /// </summary>
        [Key]
        [Column("AUDTORG", Order = 1)]
        public string OrgId { get; set; }

        [Key]
        [Column("CNTBTCH", Order = 2)]
        public decimal BatchNumber { get; set; }

        [Key]
        [Column("CNTENTR", Order = 3)]
        public decimal EntryNumber { get; set; }

        [Column("IDRMIT")]
        public string CheckNumber { get; set; }

        [Column("IDVEND")]
        public string VendorNumber { get; set; }

        [Column("DATERMIT")]
        public DateTime Date { get; set; }

        [Column("TEXTRMIT")]
        public string Description { get; set; }

        [Column("NAMERMIT")]
        public string Payee { get; set; }

        [Column("AMTRMIT")]
        public decimal BankAmount { get; set; }

        [Column("AMTRMITTC")]
        public decimal VendorAmount { get; set; }

        [Column("RATEEXCHTC")]
        public decimal VendorExchangeRate { get; set; }

        [Column("PAYMCODE")]
        public string PaymentCode { get; set; }

        [Column("PAYMCODED")]
        public string PaymentCodeDescription { get; set; }

        [Column("CODECURN")]
        public string VendorCurrency { get; set; }

        [Column("CODECURNBC")]
        public string BankCurrency { get; set; }

        [Column("RATETYPEHC")]
        public string BankRateType { get; set; }

        [Column("RATEEXCHHC")]
        public decimal BankExchangeRate { get; set; }

        /// <summary>
        /// Filled by casting the raw short from RMITTYPE; the cast does not check the value, so a
        /// number other than 1, 2 or 4 yields an unnamed enum value.
        /// </summary>
        [Column("RMITTYPE")]
        public APPaymentRemitType PaymentType { get; set; }

        [Column("RMITTYPED")]
        public string PaymentTypeDescription { get; set; }

        [Column("DOCTYPE")]
        public short DocumentType { get; set; }

        [Column("AMTRMITHC")]
        public decimal FunctionalCheckAmount { get; set; }

        [Column("DOCNBR")]
        public string DocumentNumber { get; set; }

        [Column("TXTRMITREF")]
        public string Reference { get; set; }

        [Column("COMMENT")]
        public string Comment { get; set; }

        [Column("ENTEREDBY")]
        public string EnteredBy { get; set; }

        [Column("IDGRP")]
        public string VendorGroup { get; set; }

        [Column("IDGRPD")]
        public string VendorGroupDescription { get; set; }

        [Column("DECCURN")]
        public int VendorCurrencyDecimals { get; set; }

        /// <summary>
        /// Indexed by approval level: slot 0 is a filler that GetData fixes to true, and slots 1 to
        /// 3 hold levels 1 to 3.
        /// </summary>
        [NotMapped]
        public bool[] Approved { get; set; }

        [NotMapped]
        public string[] ApprovedBy { get; set; }

        /// <summary>
        /// Never set by GetData, so it stays false until other code assigns it.
        /// </summary>
        [NotMapped]
        public bool IsApproved { get; set; }

        [Display(Name = "PaymentDetails", ResourceType = typeof(SharedResx))]
        public List<PaymentDetail> PaymentDetails { get; set; }

        [Display(Name = "MiscPaymentDetails", ResourceType = typeof(SharedResx))]
        public List<PaymentDetailMisc> MiscPaymentDetails { get; set; }

        /// <summary>
        /// Gets the data from SQLDataReader and poulates the data in PaymentEntry
        /// </summary>
        /// <param name="rdr"></param>
        public void GetData(SqlDataReader rdr)
        {
            // Each column is looked up by name, so the query may return columns in any order, but
            // every named column must exist and be non-NULL or the reader's typed getter throws.
            // TrimEnd strips trailing padding from the text columns.
            OrgId = rdr.GetString(rdr.GetOrdinal("AUDTORG")).TrimEnd();
            BatchNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTBTCH"));
            EntryNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTENTR"));
            CheckNumber = rdr.GetString(rdr.GetOrdinal("IDRMIT")).TrimEnd();
            VendorNumber = rdr.GetString(rdr.GetOrdinal("IDVEND")).TrimEnd();
            Date = rdr.GetDateTime(rdr.GetOrdinal("DATERMIT"));
            Description = rdr.GetString(rdr.GetOrdinal("TEXTRMIT")).TrimEnd();
            Payee = rdr.GetString(rdr.GetOrdinal("NAMERMIT")).TrimEnd();
            BankAmount = rdr.GetDecimal(rdr.GetOrdinal("AMTRMIT"));
            VendorAmount = rdr.GetDecimal(rdr.GetOrdinal("AMTRMITTC"));
            VendorExchangeRate = rdr.GetDecimal(rdr.GetOrdinal("RATEEXCHTC"));
            PaymentCode = rdr.GetString(rdr.GetOrdinal("PAYMCODE")).TrimEnd();
            PaymentCodeDescription = rdr.GetString(rdr.GetOrdinal("PAYMCODED")).TrimEnd();
            VendorCurrency = rdr.GetString(rdr.GetOrdinal("CODECURN")).TrimEnd();
            BankCurrency = rdr.GetString(rdr.GetOrdinal("CODECURNBC")).TrimEnd();
            BankRateType = rdr.GetString(rdr.GetOrdinal("RATETYPEHC")).TrimEnd();
            BankExchangeRate = rdr.GetDecimal(rdr.GetOrdinal("RATEEXCHHC"));
            PaymentType = (APPaymentRemitType)rdr.GetInt16(rdr.GetOrdinal("RMITTYPE"));
            PaymentTypeDescription = rdr.GetString(rdr.GetOrdinal("RMITTYPED")).TrimEnd();
            DocumentType = rdr.GetInt16(rdr.GetOrdinal("DOCTYPE"));
            FunctionalCheckAmount = rdr.GetDecimal(rdr.GetOrdinal("AMTRMITHC"));
            DocumentNumber = rdr.GetString(rdr.GetOrdinal("DOCNBR")).TrimEnd();
            Reference = rdr.GetString(rdr.GetOrdinal("TXTRMITREF")).TrimEnd();
            Comment = rdr.GetString(rdr.GetOrdinal("COMMENT")).TrimEnd();
            EnteredBy = rdr.GetString(rdr.GetOrdinal("ENTEREDBY")).TrimEnd();
            VendorGroup = rdr.GetString(rdr.GetOrdinal("IDGRP")).TrimEnd();
            VendorGroupDescription = rdr.GetString(rdr.GetOrdinal("IDGRPD")).TrimEnd();
            // DECCURN is read as a 16-bit integer and widened to int.
            VendorCurrencyDecimals = rdr.GetInt16(rdr.GetOrdinal("DECCURN"));

            // Four slots keep array indices equal to level numbers, with slot 0 treated as already
            // approved. For example APPROVED1 = 1, APPROVED2 = 0, APPROVED3 = 0 gives [true, true,
            // false, false].
            Approved = new bool[GeneralSettings.MAX_APPROVAL_LEVELS + 1];
            Approved[0] = true;
            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
            {
                // Any non-zero value counts as approved, not just 1.
                Approved[i] = rdr.GetInt16(rdr.GetOrdinal(string.Format("APPROVED{0}", i))) != 0;
            }
            ApprovedBy = new string[GeneralSettings.MAX_APPROVAL_LEVELS + 1];
            // Slot 0 has no approver, matching the filler slot in Approved; AUSER1 to AUSER3 fill
            // levels 1 to 3.
            ApprovedBy[0] = string.Empty;
            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
            {
                ApprovedBy[i] = rdr.GetString(rdr.GetOrdinal(string.Format("AUSER{0}", i))).TrimEnd();
            }
        }
    }
}
