/*
 * Holds the approval settings for one company: one company-wide workflow, optional workflows for
 * each bank, email options, the approval default, and currency details. IsUserAnApprover searches
 * the company workflow and then every bank workflow for the user. GetBankWorkflowSettings picks
 * the bank's workflow when the bank has one and the company's workflow otherwise. The constructor
 * does not set CompanyWorkflowSettings, so it must be assigned before either method is called.
 */
using System;
using System.Collections.Generic;
using LansaTra.WW.Models.Enums;

namespace LansaTra.WW.Models
{
    public class CompanySettings
    {
        public string OrgId { get; set; }
        public string CompanyName { get; set; }
        public WorkflowSettings CompanyWorkflowSettings { get; set; }
        /// <summary>
        /// Keyed by bank code. A bank that has no entry uses CompanyWorkflowSettings, as
        /// GetBankWorkflowSettings shows.
        /// </summary>
        public Dictionary<string, WorkflowSettings> BankWorkflowSettings { get; set; }
        public bool EmailNotification { get; set; }
        public bool NotifySubmitter { get; set; }
        public string EmailToFinal { get; set; }
        public string EmailSubject { get; set; }
        public DefaultApprovalStatus ApprovalDefault { get; set; }
        public decimal ApprovalAmount { get; set; }
        public bool DeletedEntriesInNewBatch { get; set; }
        public string FunctionalCurrency { get; set; }
        public int FunctionalCurrencyDecimals { get; set; }
        public bool AllowSystemBatchChange { get; set; }
        public bool SubmitterCanApprove { get; set; }

        public CompanySettings()
        {
            this.BankWorkflowSettings = new Dictionary<string, WorkflowSettings>();
            this.ApprovalDefault = DefaultApprovalStatus.Approved;
            this.ApprovalAmount = 0;
            this.AllowSystemBatchChange = false;
            this.DeletedEntriesInNewBatch = false;
            this.SubmitterCanApprove = true;
            this.EmailNotification = false;
            this.NotifySubmitter = false;
            this.EmailToFinal = string.Empty;
            this.EmailSubject = string.Empty;
        }

        /// <summary>
        /// Checks levels 1 up to ApprovalLevels, first in the company workflow and then in each
        /// bank workflow, and returns true at the first match. A level with no entry in Approvers
        /// is skipped. For example, with ApprovalLevels 2 and only level 2 listing the user, level
        /// 1 is skipped and level 2 returns true. A null CompanyWorkflowSettings throws.
        /// </summary>
        public bool IsUserAnApprover(string UserID)
        {
            for (int i = 1; i <= this.CompanyWorkflowSettings.ApprovalLevels; i++)
            {
                if (this.CompanyWorkflowSettings.Approvers.ContainsKey(i) && 
                    this.CompanyWorkflowSettings.Approvers[i].Contains(UserID))
                    return true;
            }
            foreach (var bank in this.BankWorkflowSettings.Values)
            {
                for (int i = 1; i <= bank.ApprovalLevels; i++)
                {
                    if (bank.Approvers.ContainsKey(i) &&
                        bank.Approvers[i].Contains(UserID))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null BankCode makes the Dictionary lookup throw ArgumentNullException. An unknown code
        /// returns the company workflow, which is null if it was never assigned.
        /// </summary>
        public WorkflowSettings GetBankWorkflowSettings(string BankCode)
        {
            if (this.BankWorkflowSettings.ContainsKey(BankCode))
                return this.BankWorkflowSettings[BankCode];

            return this.CompanyWorkflowSettings;
        }
    }
}
