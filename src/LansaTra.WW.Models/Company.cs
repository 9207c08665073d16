/*
 * Represents one company and the payment batches gathered for it. GetData fills the id and the
 * name from a row whose columns are AUDTORG and CONAME. If no usable name is stored, Name falls
 * back to OrgId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using Resource = LansaTra.WW.Resources.SharedResx;

namespace LansaTra.WW.Models
{
    public class Company
    {
        /// <summary>
        /// Starts as an empty string, so the Name getter returns OrgId until a non-blank name is
        /// set.
        /// </summary>
        private string _name = string.Empty;

        public Company()
        {
            this.CurrentUserIsApprover = false;
            this.PaymentBatches = new List<PaymentBatch>();
        }

        public string OrgId { get; set; }
        public string Name
        {
            get
            {
                // A null, empty or all-whitespace name is skipped. For example, a company whose
                // CONAME is blank shows its OrgId instead.
                if (!string.IsNullOrWhiteSpace(_name))
                    return _name;
                return this.OrgId;
            }
            set { _name = value; }
        }
        public bool CurrentUserIsApprover { get; set; }

        [Display(Name = "PaymentBatches", ResourceType = typeof(Resource))]
        public List<PaymentBatch> PaymentBatches { get; set; }


        /// <summary>
        /// The reader must be on a row. Both values have trailing padding removed, and a database
        /// NULL in either column makes GetString throw.
        /// </summary>
        public void GetData(SqlDataReader rdr)
        {
            this.OrgId = rdr.GetString(rdr.GetOrdinal("AUDTORG")).TrimEnd();
            this.Name = rdr.GetString(rdr.GetOrdinal("CONAME")).TrimEnd();
        }
    }
}
