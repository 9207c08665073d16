/*
 * Runs batch 1 of company SAMLTD through the approval workflow by calling the controllers as the
 * host resolves them, each under one sample user's session. Helpers submit a batch as the
 * submitter, read the approval console as a given user, and unwrap each JsonNetResult into its
 * view model. The tests then check the console data, the approval SQL tables, the company's
 * APBTA.json and the mail files in MailFolder. Each SampleHost empties those tables and the mail
 * folder, so a test sees only what its own steps produce. A batch shows in no console until it is
 * submitted, and level 2 sees it only after level 1 approves.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LansaTra.WW.Models;
using LansaTra.WW.Web.Areas.WW.Controllers;
using LansaTra.WW.Web.Areas.WW.Models;
using Newtonsoft.Json.Linq;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>The approval workflow through the controllers as the host resolves them, on the stand-ins.</summary>
    public class WorkflowTests
    {
        /// <summary>
        /// Reads the batch through Get, sets the typed e-mail on the model it returns, then posts
        /// it through a second, newly resolved controller, as a separate request would. The default
        /// address is the SubmitterEmail that later tests expect.
        /// </summary>
        private static SubmitBatchViewModel<SubmitBatch> Submit(SampleHost host, string batch, string email = "payables@sample.test")
        {
            var controller = host.Controller<SubmitBatchController<SubmitBatch>>("SubmitBatch", SampleHost.Submitter);
            // The JsonNetResult's Data is a view model, and that view model's Data is the
            // SubmitBatch being edited.
            var model = ((SubmitBatchViewModel<SubmitBatch>)controller.Get(batch).Data).Data;
            model.SubmitterEmail = email;
            return (SubmitBatchViewModel<SubmitBatch>)host.Controller<SubmitBatchController<SubmitBatch>>("SubmitBatch", SampleHost.Submitter).Submit(model).Data;
        }

        private static ApprovalConsoleController<ApprovalConsole> Console(SampleHost host, string session)
        {
            return host.Controller<ApprovalConsoleController<ApprovalConsole>>("ApprovalConsole", session);
        }

        private static ApprovalConsole Data(SampleHost host, string session)
        {
            // An empty ApprovalConsole asks for everything the session's user can act on, grouped
            // by company and then by batch.
            return ((ApprovalConsoleViewModel<ApprovalConsole>)Console(host, session).GetData(new ApprovalConsole()).Data).Data;
        }

        private static ApprovalConsoleViewModel<ApprovalConsole> Answer(Sage.CA.SBS.ERP.Sage300.Common.Web.JsonNetResult result)
        {
            return (ApprovalConsoleViewModel<ApprovalConsole>)result.Data;
        }

        /// <summary>
        /// Only Errors and Warnings are read, so the status texts these tests look for must come in
        /// those lists. ClearUserPreferences is checked through UserMessage.Message instead.
        /// </summary>
        private static string[] Messages(UserMessage message)
        {
            return message.Errors.Concat(message.Warnings).Select(m => m.Message).ToArray();
        }

        private static JObject CompanyBatch(SampleHost host, decimal number)
        {
            // This reads the company's batch file directly. SingleOrDefault returns null when no
            // batch has that number and throws when several do.
            return JArray.Parse(File.ReadAllText(Path.Combine(host.DataFolder, "Company", "SAMLTD", "APBTA.json")))
                .Cast<JObject>().SingleOrDefault(b => (decimal)b["CNTBTCH"] == number);
        }

        [Fact]
        public void SubmitCopiesTheBatchWithTheTypedEmailAndNotifiesTheFirstApprovers()
        {
            using (var host = new SampleHost())
            {
                var answer = Submit(host, "1");
                Assert.Contains("Batch 1 has been submitted for approval.", Messages(answer.UserMessage));
                Assert.Contains("The approvers have been notified.", Messages(answer.UserMessage));
                Assert.Equal("December supplier payments", answer.Data.BatchDescription);
                using (var db = SampleHost.ApprovalDatabase())
                    Assert.Equal("payables@sample.test", SampleHost.Sql(db, "SELECT [SUBEMAIL] FROM [APBTA] WHERE [CNTBTCH]=@batch", "@batch", 1));
                // Exactly one mail is sent, and it goes only to level 1's approver. The level 2
                // approver's address must be absent.
                var mail = Assert.Single(SampleHost.Mails());
                Assert.Contains("alee@sample.test", mail);
                Assert.DoesNotContain("bking@sample.test", mail);
            }
        }

        [Fact]
        public void SubmitOfABatchThatDoesNotExistAnswersWithItsWarning()
        {
            using (var host = new SampleHost())
            {
                var controller = host.Controller<SubmitBatchController<SubmitBatch>>("SubmitBatch", SampleHost.Submitter);
                // Batch 99 is not in the sample data, so the answer fails with exactly one message
                // and no mail is sent.
                var answer = (SubmitBatchViewModel<SubmitBatch>)controller.Submit(new SubmitBatch { BatchNumber = "99", SubmitterEmail = "jsmith@sample.test" }).Data;
                Assert.False(answer.UserMessage.IsSuccess);
                Assert.Equal(new[] { "Batch 99 does not exist." }, Messages(answer.UserMessage));
                Assert.Empty(SampleHost.Mails());
            }
        }

        [Fact]
        public void EachApproverSeesTheBatchOnlyAtTheirLevel()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                // The two Single() calls prove that the level 1 approver sees exactly one company
                // with exactly one batch.
                var batch = Data(host, SampleHost.Approver1).Companies.Single().PaymentBatches.Single();
                Assert.Equal(1, batch.UserApprovalLevel);
                Assert.Equal("payables@sample.test", batch.SubmitterEmail);
                Assert.Equal(3, batch.PaymentEntries.Count);
                Assert.Equal(4550.50m, batch.TotalApproved);
                // The level 2 approver sees nothing until level 1 approves, and the submitter is
                // no approver at all.
                Assert.Empty(Data(host, SampleHost.Approver2).Companies);
                Assert.Empty(Data(host, SampleHost.Submitter).Companies);
            }
        }

        [Fact]
        public void SaveBatchKeepsTheApprovalsAndCommentsOfTheLevel()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                var model = Data(host, SampleHost.Approver1);
                // Only entry 2 is changed, and the batch's other entries keep their state.
                var entries = new List<ModifiedEntry> { new ModifiedEntry { EntryNumber = 2, IsApproved = false, Comment = "Wrong vendor" } };
                var answer = Answer(Console(host, SampleHost.Approver1).SaveBatch(model, "SAMLTD", 1, entries));

                Assert.True(answer.UserMessage.IsSuccess);
                var batch = answer.Data.Companies.Single().PaymentBatches.Single();
                // 2250.50 is entry 2's amount; after final approval, the new batch 5 holds the
                // same amount.
                Assert.Equal(2250.50m, batch.TotalNotApproved);
                var entry = batch.PaymentEntries.Single(e => e.EntryNumber == 2);
                Assert.False(entry.IsApproved);
                Assert.Equal("Wrong vendor", entry.Comment);
            }
        }

        [Fact]
        public void IntermediateApprovalPassesTheBatchToTheNextLevelAndItsApprovers()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                var answer = Answer(Console(host, SampleHost.Approver1).ApproveBatch(Data(host, SampleHost.Approver1), "SAMLTD", 1));

                Assert.Contains("Batch 1 has been submitted to the next level of approval.", Messages(answer.UserMessage));
                // Once approved, the batch leaves the level 1 approver's console, because it now
                // waits at level 2.
                Assert.Empty(answer.Data.Companies);
                Assert.Equal(2, Data(host, SampleHost.Approver2).Companies.Single().PaymentBatches.Single().UserApprovalLevel);
                Assert.Contains("bking@sample.test", SampleHost.Mails().Last());
            }
        }

        [Fact]
        public void FinalApprovalReadiesTheBatchMovesThePaymentsNotApprovedAndTellsTheSubmitter()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                Console(host, SampleHost.Approver1).ApproveBatch(Data(host, SampleHost.Approver1), "SAMLTD", 1);
                var model = Data(host, SampleHost.Approver2);
                var entries = new List<ModifiedEntry> { new ModifiedEntry { EntryNumber = 2, IsApproved = false, Comment = "Not ordered" } };
                // The model that SaveBatch returns is passed on to ApproveBatch. Passing the model
                // read before the save would be rejected as changed by another user, as the
                // stale-data test below shows.
                model = Answer(Console(host, SampleHost.Approver2).SaveBatch(model, "SAMLTD", 1, entries)).Data;
                var answer = Answer(Console(host, SampleHost.Approver2).ApproveBatch(model, "SAMLTD", 1));

                Assert.Contains("Batch 1 has been approved.", Messages(answer.UserMessage));
                Assert.Equal(7, (int)CompanyBatch(host, 1)["BATCHSTAT"]);
                // Of the three entries, the one not approved leaves batch 1, so two remain, and
                // that payment is placed in batch 5.
                Assert.Equal(2, (int)CompanyBatch(host, 1)["CNTENTER"]);
                Assert.Equal(2250.50m, (decimal)CompanyBatch(host, 5)["AMTENTER"]);
                // The final mail is checked for two addresses, for the level 2 approver's name,
                // and for the number of the batch that received the payments not approved.
                var mail = SampleHost.Mails().Last();
                Assert.Contains("jsmith@sample.test", mail);
                Assert.Contains("accounts@sample.test", mail);
                Assert.Contains("approved by Ben King", mail);
                Assert.Contains("The payments of batch 1 that were not approved were placed in batch 5.", mail);
            }
        }

        [Fact]
        public void ReturnToAPriorLevelGivesTheBatchBackToThatLevel()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                Console(host, SampleHost.Approver1).ApproveBatch(Data(host, SampleHost.Approver1), "SAMLTD", 1);
                // The fourth argument is the level to return to, with a comment. Passing 0 instead
                // returns the batch to the submitter, as the next test does.
                var answer = Answer(Console(host, SampleHost.Approver2).ReturnBatch(Data(host, SampleHost.Approver2), "SAMLTD", 1, 1, "Check the rent"));

                Assert.Contains("Batch 1 has been returned to a prior level of approval.", Messages(answer.UserMessage));
                Assert.Equal(1, Data(host, SampleHost.Approver1).Companies.Single().PaymentBatches.Single().UserApprovalLevel);
                Assert.Contains("alee@sample.test", SampleHost.Mails().Last());
            }
        }

        [Fact]
        public void ReturnToTheSubmitterReopensTheBatchAndRemovesTheApprovalCopies()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                var answer = Answer(Console(host, SampleHost.Approver1).ReturnBatch(Data(host, SampleHost.Approver1), "SAMLTD", 1, 0, "Missing invoice"));

                Assert.Contains("Batch 1 has been returned to the submitter.", Messages(answer.UserMessage));
                // Returning to the submitter changes batch 1's status in the company file and
                // deletes the batch's APTCR rows from the approval database.
                Assert.Equal(1, (int)CompanyBatch(host, 1)["BATCHSTAT"]);
                using (var db = SampleHost.ApprovalDatabase())
                    Assert.Equal(0, SampleHost.Sql(db, "SELECT COUNT(*) FROM [APTCR] WHERE [CNTBTCH]=@batch", "@batch", 1));
                Assert.Contains("jsmith@sample.test", SampleHost.Mails().Last());
            }
        }

        [Fact]
        public void AnActionOnABatchChangedByAnotherUserAnswersBatchChanged()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                // The snapshot is read before a save, and even a save with no entries changes the
                // batch. Approving with this snapshot must then fail with exactly one message.
                var stale = Data(host, SampleHost.Approver1);
                Console(host, SampleHost.Approver1).SaveBatch(Data(host, SampleHost.Approver1), "SAMLTD", 1, new List<ModifiedEntry>());
                var answer = Answer(Console(host, SampleHost.Approver1).ApproveBatch(stale, "SAMLTD", 1));

                Assert.False(answer.UserMessage.IsSuccess);
                Assert.Equal(new[] { "Batch 1 has been changed by another user. Refresh and try again." }, Messages(answer.UserMessage));
            }
        }

        [Fact]
        public void ApprovalStatusShowsTheBatchWithItsLevelsAndEntries()
        {
            using (var host = new SampleHost())
            {
                Submit(host, "1");
                Console(host, SampleHost.Approver1).ApproveBatch(Data(host, SampleHost.Approver1), "SAMLTD", 1);
                // This controller is built directly from the submitter's context rather than
                // resolved. ApprovedBy and ApprovedByNames are indexed by level, and level 1 is
                // filled after level 1 approves.
                var status = new ApprovalStatusControllerInternal<ApprovalStatus>(host.Context(SampleHost.Submitter)).GetPaymentBatch("SAMLTD", 1);

                Assert.Equal("ALEE", status.Data.Batch.ApprovedBy[1]);
                Assert.Equal("Anna Lee", status.Data.Batch.ApprovedByNames[1]);
                Assert.Equal(3, status.Data.Batch.PaymentEntries.Count);
            }
        }

        [Fact]
        public void ClearUserPreferencesAnswersWithItsMessage()
        {
            using (var host = new SampleHost())
            {
                // An empty model is enough, and the result is checked through UserMessage.Message
                // rather than through its lists.
                var answer = Answer(Console(host, SampleHost.Approver1).ClearUserPreferences(new ApprovalConsole()));
                Assert.True(answer.UserMessage.IsSuccess);
                Assert.Equal("The saved settings have been cleared.", answer.UserMessage.Message);
            }
        }
    }
}
