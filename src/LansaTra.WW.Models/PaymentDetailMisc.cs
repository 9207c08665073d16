/*
 * Maps one miscellaneous distribution line of a payment entry from the APTCN table. Like
 * PaymentDetail, it is identified by company, batch, entry and line number. Each line holds a
 * distribution code, a general ledger account, a reference, a description, and amounts in both the
 * source and the functional currency. GetData copies each column from a SqlDataReader row and
 * removes the trailing padding from strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlClient;

namespace LansaTra.WW.Models
{
    [Table("APTCN")]
    public class PaymentDetailMisc
    {
        /// <summary>
        /// The key uses the same four parts in the same Order as PaymentDetail, so a line here and
        /// a line there share the same key shape.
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

        [Column("IDDISTCODE")]
        public string DistributionCode { get; set; }

        [Column("IDDISTCODED")]
        public string DistributionCodeDescription { get; set; }

        [Column("IDACCT")]
        public string Account { get; set; }

        [Column("IDACCTD")]
        public string AccountDescription { get; set; }

        [Column("GLREF")]
        public string Reference { get; set; }

        [Column("GLDESC")]
        public string Description { get; set; }

        /// <summary>
        /// Both amounts are stored side by side. The model does not convert between them.
        /// </summary>
        [Column("AMTDISTTC")]
        public decimal SourceAmount { get; set; }

        [Column("AMTDISTHC")]
        public decimal FunctionalAmount { get; set; }

        /// <summary>
        /// The reader must be on a row that has all twelve columns. A NULL in any column makes the
        /// typed getter throw.
        /// </summary>
        public void GetData(SqlDataReader rdr)
        {
            this.OrgId = rdr.GetString(rdr.GetOrdinal("AUDTORG")).TrimEnd();
            this.BatchNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTBTCH"));
            this.EntryNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTRMIT"));
            this.LineNumber = rdr.GetDecimal(rdr.GetOrdinal("CNTLINE"));
            this.DistributionCode = rdr.GetString(rdr.GetOrdinal("IDDISTCODE")).TrimEnd();
            this.DistributionCodeDescription = rdr.GetString(rdr.GetOrdinal("IDDISTCODED")).TrimEnd();
            this.Account = rdr.GetString(rdr.GetOrdinal("IDACCT")).TrimEnd();
            this.AccountDescription = rdr.GetString(rdr.GetOrdinal("IDACCTD")).TrimEnd();
            this.Reference = rdr.GetString(rdr.GetOrdinal("GLREF")).TrimEnd();
            this.Description = rdr.GetString(rdr.GetOrdinal("GLDESC")).TrimEnd();
            this.SourceAmount = rdr.GetDecimal(rdr.GetOrdinal("AMTDISTTC"));
            this.FunctionalAmount = rdr.GetDecimal(rdr.GetOrdinal("AMTDISTHC"));
        }
    }
}
