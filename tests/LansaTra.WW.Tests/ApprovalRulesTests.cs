/*
 * Builds WorkflowSettings and PaymentBatch objects in memory and checks the model rules without
 * any database. These rules are CompanySettings' approver lookup across the company and bank
 * workflows, the fallback from a bank to the company workflow, AnyApprovers, and
 * PaymentBatch.VerifyApprovalData.
 */
using System.Collections.Generic;
using LansaTra.WW.Models;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>The approval rules of the models: who approves, which workflow a bank takes, and whether a batch's approval data agree.</summary>
    public class ApprovalRulesTests
    {
        /// <summary>
        /// approvers[i] goes to level i + 1, so Approvers is indexed by level from 1 and slot 0
        /// stays unused.
        /// </summary>
        private static WorkflowSettings Workflow(int levels, params string[][] approvers)
        {
            var workflow = new WorkflowSettings { ApprovalLevels = levels };
            for (var i = 0; i < approvers.Length; i++)
                workflow.Approvers[i + 1] = new List<string>(approvers[i]);
            return workflow;
        }

        [Fact]
        public void ApproverIsFoundAtCompanyOrBankLevelsWithinTheLevelCount()
        {
            var company = new CompanySettings { CompanyWorkflowSettings = Workflow(2, new[] { "ANNA" }, new[] { "BEN" }, new[] { "CARL" }) };
            company.BankWorkflowSettings["SEC"] = Workflow(1, new[] { "DORA" });

            // BEN sits at level 2 of two levels in use, and DORA is found only through the bank's
            // own workflow.
            Assert.True(company.IsUserAnApprover("BEN"));
            Assert.True(company.IsUserAnApprover("DORA"));
            Assert.False(company.IsUserAnApprover("CARL"));   // level 3 is past the two levels in use
            Assert.False(company.IsUserAnApprover("EVE"));
        }

        [Fact]
        public void BankWithoutItsOwnWorkflowTakesTheCompanyWorkflow()
        {
            var company = new CompanySettings { CompanyWorkflowSettings = Workflow(1, new[] { "ANNA" }) };
            var bank = Workflow(2, new[] { "BEN" });
            company.BankWorkflowSettings["SEC"] = bank;

            // A bank with its own entry returns that object itself, while an unknown bank code
            // gets the company workflow object.
            Assert.Same(bank, company.GetBankWorkflowSettings("SEC"));
            Assert.Same(company.CompanyWorkflowSettings, company.GetBankWorkflowSettings("OTHER"));
        }

        [Fact]
        public void AnyApproversLooksAtTheFirstThreeLevelsOnly()
        {
            // Three levels with two empty approver lists gives false, so the level count alone
            // does not count as having approvers.
            Assert.False(Workflow(3, new string[0], new string[0]).AnyApprovers);
            // A level-3 approver counts even though ApprovalLevels is 1, unlike IsUserAnApprover,
            // which stops at the level count.
            Assert.True(Workflow(1, new string[0], new string[0], new[] { "CARL" }).AnyApprovers);
            var fourth = new WorkflowSettings();
            fourth.Approvers[4] = new List<string> { "DORA" };
            // A lone approver at level 4 is not looked at.
            Assert.False(fourth.AnyApprovers);
        }

        /// <summary>
        /// The arrays are indexed by level; slot 0 is true and empty in every case here.
        /// </summary>
        private static PaymentBatch Batch(short levels, bool[] approved, string[] approvedBy)
        {
            return new PaymentBatch { ApprovalLevels = levels, Approved = approved, ApprovedBy = approvedBy };
        }

        [Fact]
        public void ApprovalDataAgreeOnlyWhenEachApprovedLevelHasAnApproverWithinTheLevels()
        {
            // Level 1 approved with an approver id at index 1 agrees with two levels.
            Assert.True(Batch(2, new[] { true, true, false, false }, new[] { "", "ANNA", "", "" }).VerifyApprovalData());
            // Level 1 is approved but has no approver id, so the data disagree.
            Assert.False(Batch(2, new[] { true, true, false, false }, new[] { "", "", "", "" }).VerifyApprovalData());
            // Level 2 has an approver id but is not approved, and level 1 has none, so the data
            // disagree.
            Assert.False(Batch(2, new[] { true, false, false, false }, new[] { "", "", "BEN", "" }).VerifyApprovalData());
            // Level 2 is approved in a one-level batch, which is outside the levels, so the data
            // disagree.
            Assert.False(Batch(1, new[] { true, true, true, false }, new[] { "", "ANNA", "BEN", "" }).VerifyApprovalData());
        }
    }
}
