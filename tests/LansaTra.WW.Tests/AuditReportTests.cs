/*
 * Drives the SubmitBatch, ApprovalConsole and AuditReport controllers through SampleHost, as the
 * named sessions. The report tests first submit and approve batches, then generate the audit PDF,
 * turn it into text with the external pdftotext tool, and look for whole lines in that text. Other
 * tests round-trip the saved report options through the service and check that the audit right
 * decides the controller's access rights.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LansaTra.WW.Interfaces.Services;
using LansaTra.WW.Models;
using Microsoft.Practices.Unity;
using LansaTra.WW.Models.Enums;
using LansaTra.WW.Web.Areas.WW.Controllers;
using LansaTra.WW.Web.Areas.WW.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>The audit report through its controller: the PDF in the site's Logs folder, and the report options.</summary>
    public class AuditReportTests
    {
        private static AuditReportController<AuditReport> Controller(SampleHost host, string session)
        {
            return host.Controller<AuditReportController<AuditReport>>("AuditReport", session);
        }

        /// <summary>The text of the generated report (pdftotext -layout), one line each.</summary>
        private static string[] Generate(SampleHost host, AuditReport options)
        {
            // The report is always generated as the level-1 approver; the assertion message joins
            // any errors so a failure shows why.
            var answer = (AuditReportViewModel<AuditReport>)Controller(host, SampleHost.Approver1).GenerateReport(options).Data;
            Assert.True(answer.UserMessage.IsSuccess, string.Join(" ", answer.UserMessage.Errors.Select(e => e.Message)));
            Assert.StartsWith("AuditReport-", answer.Data.ReportFileName);
            // The file name returned by the controller is looked up in the Logs folder under the
            // host's data folder.
            var pdf = Path.Combine(host.DataFolder, "Logs", answer.Data.ReportFileName);
            // pdftotext has to be on the path; the trailing "-" makes it write the text to
            // standard output.
            var text = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            // Runs of spaces are collapsed to one, so the column layout turns into single-spaced
            // lines that the tests can match as exact strings.
            return text.StandardOutput.ReadToEnd().Split('\n').Select(l => string.Join(" ", l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))).ToArray();
        }

        /// <summary>Batches 1 and 2 submitted; batch 1 approved at level 1 by Anna Lee but for its payment 2.</summary>
        private static void Workflow(SampleHost host)
        {
            // Both batches are submitted by the submitter, so both are waiting at level 1.
            foreach (var batch in new[] { "1", "2" })
                host.Controller<SubmitBatchController<SubmitBatch>>("SubmitBatch", SampleHost.Submitter)
                    .Submit(new SubmitBatch { BatchNumber = batch, SubmitterEmail = "jsmith@sample.test" });
            var console = host.Controller<ApprovalConsoleController<ApprovalConsole>>("ApprovalConsole", SampleHost.Approver1);
            var model = ((ApprovalConsoleViewModel<ApprovalConsole>)console.GetData(new ApprovalConsole()).Data).Data;
            var entries = new List<ModifiedEntry> { new ModifiedEntry { EntryNumber = 2, IsApproved = false, Comment = "Wrong vendor" } };
            // Rejects payment 2 of batch 1; the model returned by SaveBatch, not the earlier one,
            // is passed to ApproveBatch.
            model = ((ApprovalConsoleViewModel<ApprovalConsole>)console.SaveBatch(model, "SAMLTD", 1, entries).Data).Data;
            console.ApproveBatch(model, "SAMLTD", 1);
        }

        [Fact]
        public void SummaryReportListsTheBatchesWithTheirApprovalStatus()
        {
            using (var host = new SampleHost())
            {
                Workflow(host);
                var text = Generate(host, new AuditReport());
                // Batch 1 is still pending after its level-1 step, because the workflow has more
                // levels or one payment was rejected.
                Assert.Contains("1 December supplier payments 12/01/2026 Entered Open SEC CAD Approval Pending John Smith", text);
                // Batch 3 was never submitted but is still listed, while the batch with the
                // November description does not appear with default options.
                Assert.Contains("3 Imported payments 12/08/2026 Imported Ready to Post SEC CAD Not Submitted", text);
                Assert.DoesNotContain(text, l => l.Contains("November payments"));
                Assert.Contains("3 batches listed", text);
            }
        }

        [Fact]
        public void DetailReportShowsTheLevelsApproversAndEntriesOfEachSubmittedBatch()
        {
            using (var host = new SampleHost())
            {
                Workflow(host);
                // Limits the detail report to batch 1, the batch with one approved and one
                // rejected payment.
                var text = Generate(host, new AuditReport { ReportType = AuditReportType.Detail, FromBatch = 1, ToBatch = 1 });
                Assert.Contains("1 Anna Lee", text);
                // The status section headings are found as exact lines, and the pending section
                // has to come first.
                var approved = Array.IndexOf(text, "--- Approval Pending ---");
                var notApproved = Array.IndexOf(text, "--- Not Approved ---");
                Assert.True(approved > 0 && notApproved > approved);
                // Payment 1 appears between the two headings, with its amount formatted with
                // thousands separators.
                Assert.Contains(text.Skip(approved).Take(notApproved - approved), l => l.StartsWith("1 12/01/2026 1200 Mr. Ronald Black 1,500.00"));
                // Payment 2 appears after the Not Approved heading, followed by its user id and
                // the rejection comment.
                Assert.Contains(text.Skip(notApproved), l => l.StartsWith("2 12/01/2026 1310 Ace Office Supplies 2,250.50 JSMITH Wrong vendor"));
                Assert.Contains("1 batch listed", text);
            }
        }

        [Fact]
        public void ARangeWithoutBatchesStillGivesTheReportWithItsCount()
        {
            using (var host = new SampleHost())
                Assert.Contains("0 batches listed", Generate(host, new AuditReport { FromBatch = 100, ToBatch = 200 }));
        }

        [Fact]
        public void OptionsSavedAreReadBackAndClearedOnesGiveTheDefaults()
        {
            using (var host = new SampleHost())
            {
                // Saves the options through the controller, then reads them back through the
                // service under the key WWAUDITREPORT, so the test checks storage and not the
                // returned model.
                var saved = (AuditReportViewModel<AuditReport>)Controller(host, SampleHost.Approver1)
                    .SaveUserPreferences(new AuditReport { FromBatch = 5, ReportType = AuditReportType.Detail, IncludeStatusPosted = true }).Data;
                Assert.Equal("The settings have been saved.", saved.UserMessage.Message);
                var service = host.Container.Resolve<IAuditReportService<AuditReport>>(new DependencyOverride<Context>(host.Context(SampleHost.Approver1)));
                var read = service.GetUserPreferences("WWAUDITREPORT");
                Assert.Equal(5, read.FromBatch);
                Assert.Equal(AuditReportType.Detail, read.ReportType);
                Assert.True(read.IncludeStatusPosted);

                // Clearing returns the defaults: batch from 1, a summary report and a fixed date
                // range.
                var cleared = ((AuditReportViewModel<AuditReport>)Controller(host, SampleHost.Approver1).ClearUserPreferences(new AuditReport()).Data).Data;
                Assert.Equal(1, cleared.FromBatch);
                Assert.Equal(AuditReportType.Summary, cleared.ReportType);
                Assert.Equal(new DateTime(2026, 12, 1), cleared.FromDate);
                Assert.Equal(new DateTime(2026, 12, 18), cleared.ToDate);
            }
        }

        [Fact]
        public void AUserWithoutTheAuditRightGetsNoAccessRights()
        {
            using (var host = new SampleHost())
            {
                // The second approver lacks the audit right and gets SecurityType.None, while the
                // first approver gets some other access.
                Assert.Equal(SecurityType.None, Controller(host, SampleHost.Approver2).ControllerInternal.GetAccessRights().SecurityType);
                Assert.NotEqual(SecurityType.None, Controller(host, SampleHost.Approver1).ControllerInternal.GetAccessRights().SecurityType);
            }
        }
    }
}
