/*
 * Carries the data for the approval console page, built on the host framework's ViewModelBase for
 * an ApprovalConsole data model. It holds batch header fields (company, batch number, description
 * and date), bank fields (code, description, currency and currency decimals), payment totals,
 * submitter details, a comment and the document-management settings. All values are plain settable
 * properties with no checks; BatchDate is nullable, so it can be left empty.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Web;

namespace LansaTra.WW.Web.Areas.WW.Models
{
    /// <summary>
    /// ApprovalConsole view driven model.
    /// </summary>
    /// <typeparam name="T">T is a type of ApprovalConsole data model.</typeparam>
    public class ApprovalConsoleViewModel<T> : ViewModelBase<T> where T : LansaTra.WW.Models.ApprovalConsole, new()
    {
        /// <summary>
        /// DocMgmt
        /// </summary>
        public LansaTra.WW.Models.Enums.DocMgmtEnum DocMgmt { get; set; }

        /// <summary>
        /// DocStarServer
        /// </summary>
        public string DocStarServer { get; set; }        

        /// <summary>
        /// True if multicurrency license is on
        /// </summary>
        public bool HasMulticurrencyLicense { get; set; }

        /// <summary>
        /// CompanyID 
        /// </summary>
        public string CompanyID { get; set; }

        /// <summary>
        /// CompanyName 
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// BatchNumber 
        /// </summary>
        public int BatchNumber { get; set; }

        /// <summary>
        /// BatchDescription 
        /// </summary>
        public string BatchDescription { get; set; }

        /// <summary>
        /// BatchDate 
        /// </summary>
        public System.DateTime? BatchDate { get; set; }

        /// <summary>
        /// BankCode 
        /// </summary>
        public string BankCode { get; set; }

        /// <summary>
        /// BankDescription 
        /// </summary>
        public string BankDescription { get; set; }

        /// <summary>
        /// BankCurrency 
        /// </summary>
        public string BankCurrency { get; set; }

        /// <summary>
        /// BankCurrencyDecimals 
        /// </summary>
        public int BankCurrencyDecimals { get; set; }

        /// <summary>
        /// NumPayments 
        /// </summary>
        public decimal NumPayments { get; set; }

        /// <summary>
        /// TotalApproved 
        /// </summary>
        public decimal TotalApproved { get; set; }

        /// <summary>
        /// TotalNotApproved 
        /// </summary>
        public decimal TotalNotApproved { get; set; }

        /// <summary>
        /// TotalPayments 
        /// </summary>
        public decimal TotalPayments { get; set; }

        /// <summary>
        /// SubmittedBy
        /// </summary>
        public string SubmittedBy { get; set; }

        /// <summary>
        /// SubmitterName
        /// </summary>
        public string SubmitterName { get; set; }

        /// <summary>
        /// SubmitterEmail
        /// </summary>
        public string SubmitterEmail { get; set; }

        /// <summary>
        /// Comment
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Constructor for ApprovalConsoleViewModel.
        /// </summary>
        public ApprovalConsoleViewModel()
            : base()
        {
            // Until a caller sets a bank currency, the decimal count stays at 2 rather than the
            // int default of 0. A currency with a different number of decimals must overwrite this
            // value explicitly.
            BankCurrencyDecimals = 2;
        }

    }
}
