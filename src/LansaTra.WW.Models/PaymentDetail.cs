/*
 * Maps one detail line of a payment entry from the APTCP table. Each line is identified by
 * company, batch, entry and line number, and holds the vendor, invoice and payment amount and its
 * transaction and document types. GetData copies each column from a SqlDataReader row and removes
 * the trailing padding from strings. Null handling, ordering and how lines are grouped into
 * entries are left to the caller.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlClient;

namespace LansaTra.WW.Models
{
    [Table("APTCP")]
    public class PaymentDetail
    {
        /// <summary>
        /// The four key columns in Order 1 to 4 identify one line: company, batch, entry (CNTRMIT)
        /// and line.
        /// </summary>
        [Key]
        [Column("AUDTORG", Order = 1)]
        public string OrgId { get; set; }

        [Key]
        [Column("CNTBTCH", Order = 2)]
        public decimal BatchNumber { get; set; }

        [Key]
        [Column("CNTRMIT", Order = 3)]
        public decimal EntryNumber { get; set; }

        [Key]
        [Column("CNTLINE", Order = 4)]
        public decimal LineNumber { get; set; }

        [Column("IDVEND")]
        public string VendorNumber { get; set; }

        [Column("IDINVC")]
        public string InvoiceNumber { get; set; }

        [Column("CNTPAYM")]
        public decimal PaymentNumber { get; set; }

        [Column("AMTPAYM")]
        public decimal PaymentAmount { get; set; }

        [Column("DESCINVC")]
        public string InvoiceDescription { get; set; }

        /// <summary>
        /// Not nullable, and GetData reads it with GetDateTime, so a NULL in the column throws.
        /// </summary>
        [Column("DATEINVC")]
        public DateTime InvoiceDate { get; set; }

        /// <summary>
        /// Each type code is paired with a description column, and both the code and its text are
        /// loaded.
        /// </summary>
        [Column("IDTRXTYPE")]
        public Int16 TransactionType { get; set; }

        [Column("IDTRXTYPED")]
        public string TransactionTypeDescription { get; set; }

        [Column("TXTTRXTYPE")]
        public Int16 DocumentType { get; set; }

        [Column("TXTTRXTYPED")]
        public string DocumentTypeDescription { get; set; }

        /// <summary>
        /// The batch and entry numbers of the invoice document, kept apart from this line's own
        /// BatchNumber and EntryNumber keys.
        /// </summary>
        [Column("BATCH")]
        public decimal InvoiceBatchNumber { get; set; }

        [Column("ENTRY")]
        public decimal InvoiceEntryNumber { get; set; }

        [Column("PONBR")]
        public string PurchaseOrderNumber { get; set; }
        
        /// <summary>
        /// The reader must be on a row that has every column named here. A NULL in any column makes
        /// the typed getter throw. Strings are trimmed at the end only.
        /// </summary>
        public void GetData(SqlDataReader rdr)
        {
            this.OrgId = rdr.GetString(rdr.GetOrdinal("AUDTORG")).TrimEnd();
            this.BatchNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTBTCH"));
            this.EntryNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTRMIT"));
            this.LineNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTLINE"));
            this.VendorNumber = rdr.GetString(rdr.GetOrdinal("IDVEND")).TrimEnd();
            this.InvoiceNumber = rdr.GetString(rdr.GetOrdinal("IDINVC")).TrimEnd();
            this.PaymentNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTPAYM"));
            this.PaymentAmount = rdr.GetDecimal(rdr.GetOrdinal("AMTPAYM"));
            this.InvoiceDescription = rdr.GetString(rdr.GetOrdinal("DESCINVC")).TrimEnd();
            this.InvoiceDate = rdr.GetDateTime(rdr.GetOrdinal("DATEINVC"));
            this.TransactionType = rdr.GetInt16(rdr.GetOrdinal("IDTRXTYPE"));
            this.TransactionTypeDescription = rdr.GetString(rdr.GetOrdinal("IDTRXTYPED")).TrimEnd();
            this.DocumentType = rdr.GetInt16(rdr.GetOrdinal("TXTTRXTYPE"));
            this.DocumentTypeDescription = rdr.GetString(rdr.GetOrdinal("TXTTRXTYPED")).TrimEnd();
            this.InvoiceBatchNumber = rdr.GetDecimal(rdr.GetOrdinal("BATCH"));
            this.InvoiceEntryNumber = rdr.GetDecimal(rdr.GetOrdinal("ENTRY"));
            this.PurchaseOrderNumber = rdr.GetString(rdr.GetOrdinal("PONBR")).TrimEnd();
        }
    }
}
