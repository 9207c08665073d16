/*
 * Seeds the approval database directly with one batch row, two entry rows, one payment-detail row
 * and one miscellaneous-detail row, then opens ApprovalDB under different sessions to check what
 * each user sees. The rows are always inserted and their connection disposed before ApprovalDB
 * connects. The tests also check that SaveBatch records an approval and refuses a second save made
 * with the same batch object. The last test shows that a database whose DATALEVEL parameter
 * differs makes loading the general settings throw.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using LansaTra.WW.BusinessRepository;
using LansaTra.WW.Models;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>ApprovalDB over the SQL Server stand-in, on approval copies that the tests insert.</summary>
    public class ApprovalDatabaseTests
    {
        /// <summary>
        /// Every test passes approved1 = 0, which leaves the level-1 approved flag at 0 and the
        /// level-1 approver id empty; with that, the tests expect the batch to wait at level 1.
        /// </summary>
        private static void InsertBatch(SqlConnection db, decimal batch, short approved1)
        {
            var date = new DateTime(2026, 12, 1);
            Insert(db, "CSCOM", "SAMLTD", "Sample Company Ltd.");
            // Values are positional in the table's column order, so adding or moving a column
            // means editing this list; the first test reads a WriteCount of 5 back from this row.
            Insert(db, "APBTA", "SAMLTD", batch, date, "Supplier payments", 2, 2300, 1, "SEC", "Operating", "CAD", "SP", 1, 0, 2, "JSMITH", 0, 2, "John Smith",
                "jsmith@sample.test", 5, approved1, 0, 0, approved1 == 1 ? "ALEE" : "", "", "", 2, 2, 0);
            foreach (var entry in new[] { 1, 2 })
            {
                // Entry 1 gets 1150.25 and entry 2 gets 2150.25, so the two add up to the 3300.50
                // the first test expects as TotalApproved.
                var amount = entry * 1000m + 150.25m;
                Insert(db, "APTCR", "SAMLTD", batch, entry, date, amount, amount, amount, 1, 1, 2, 1, entry == 1 ? 1 : 4, "CAD", "CAD", "", "PY1", "JSMITH", "TRADE",
                    "Trade", "", "V1", "Vendor", "CHECK", "Cheque", "SP", "Payment", "", "Ref", 1, 1, 0, "", "", "");
            }
            // Invoice-detail row for entry 1, with the same 1150.25 as that entry; it is read back
            // through GetPaymentDetails for entries[0].
            Insert(db, "APTCP", "SAMLTD", batch, batch, 1, 1, 1, 1, new DateTime(2026, 11, 15), 1150.25m, 12, 1, "Consulting", "IN-1", "Invoice", "V1", "PO-1", "Invoice");
            // Miscellaneous-detail row for entry 2, with its 2150.25 and account 6200; it is read
            // back through GetMiscPaymentDetails for entries[1].
            Insert(db, "APTCN", "SAMLTD", batch, 2, 1, 2150.25m, 2150.25m, "Water", "W-DEC", "6200", "Utilities", "UTIL", "Utilities");
        }

        /// <summary>Inserts a row with its values in the table's column order, each sent as a parameter.</summary>
        private static void Insert(SqlConnection db, string table, params object[] values)
        {
            // Produces @p0 to @pN-1, one name per value.
            var names = values.Select((value, i) => "@p" + i).ToArray();
            // Only the table name goes into the SQL text; the values are flattened into
            // alternating name and value items, the same shape used by the DATALEVEL update below.
            SampleHost.Sql(db, "INSERT INTO [" + table + "] VALUES (" + string.Join(", ", names) + ")",
                names.Zip(values, (name, value) => new[] { name, value }).SelectMany(pair => pair).ToArray());
        }

        /// <summary>
        /// Builds the general settings from the session's context before connecting; callers call
        /// Disconnect when they are done.
        /// </summary>
        private static ApprovalDB Open(SampleHost host, string session)
        {
            var context = host.Context(session);
            var db = new ApprovalDB(context, SettingsHelpers.GetGeneralSettings(context, new BusinessEntitySession(context)));
            db.Connect();
            return db;
        }

        [Fact]
        public void ApproverOfTheNextLevelSeesTheBatchWithItsEntriesAndDocuments()
        {
            using (var host = new SampleHost())
            {
                using (var sql = SampleHost.ApprovalDatabase())
                    InsertBatch(sql, 7, 0);
                // The level-1 approver should see the one company and the batch waiting at its
                // level.
                var db = Open(host, SampleHost.Approver1);
                var company = Assert.Single(db.GetCompanies());
                Assert.True(company.CurrentUserIsApprover);
                var batch = Assert.Single(db.GetBatches(company));
                Assert.Equal(1, batch.UserApprovalLevel);
                Assert.Equal("Supplier payments", batch.Description);
                Assert.Equal(new DateTime(2026, 12, 1), batch.Date);

                var entries = db.GetEntries(company, batch);
                Assert.Equal(new[] { 1m, 2m }, entries.Select(e => e.EntryNumber));
                // This assertion comes after GetEntries has read both entries.
                Assert.Equal(3300.50m, batch.TotalApproved);
                Assert.Equal("IN-1", Assert.Single(db.GetPaymentDetails(company, batch, entries[0])).InvoiceNumber);
                Assert.Equal("6200", Assert.Single(db.GetMiscPaymentDetails(company, batch, entries[1])).Account);
                db.Disconnect();

                // The second approver gets no batch in the list but can still read the batch copy
                // directly; batch 8 was never inserted, so its lookup gives null.
                db = Open(host, SampleHost.Approver2);
                Assert.Empty(db.GetBatches(db.GetCompanies().Single()));
                var copy = db.GetPaymentBatch("SAMLTD", 7);
                Assert.Equal(5, copy.WriteCount);
                Assert.Equal(2, db.GetPaymentEntries(copy).Count);
                Assert.Null(db.GetPaymentBatch("SAMLTD", 8));
                db.Disconnect();
            }
        }

        [Fact]
        public void AfterTheWorkflowChangesOnlyAnApproverOfTheNextLevelSeesTheBatch()
        {
            using (var host = new SampleHost())
            {
                using (var sql = SampleHost.ApprovalDatabase())
                    InsertBatch(sql, 7, 0);
                var ini = Path.Combine(host.DataFolder, "Company", "LansaTraChqApproval.ini");
                // Raises the company workflow from two levels to three before any ApprovalDB
                // opens, so the settings read afterwards see three levels.
                File.WriteAllText(ini, File.ReadAllText(ini).Replace("ApprovalLevels=2", "ApprovalLevels=3"));

                var db = Open(host, SampleHost.Approver1);
                Assert.Equal(1, Assert.Single(db.GetBatches(db.GetCompanies().Single())).UserApprovalLevel);
                db.Disconnect();
                db = Open(host, SampleHost.Admin);
                // After the change, the Admin session gets no batch at all.
                Assert.Empty(db.GetBatches(db.GetCompanies().Single()));
                db.Disconnect();
            }
        }

        [Fact]
        public void SaveBatchRecordsTheApprovalsAndRefusesABatchChangedMeanwhile()
        {
            using (var host = new SampleHost())
            {
                using (var sql = SampleHost.ApprovalDatabase())
                    InsertBatch(sql, 7, 0);
                var db = Open(host, SampleHost.Approver1);
                var company = db.GetCompanies().Single();
                var batch = db.GetBatches(company).Single();
                // Rejects entry 2 with a comment and leaves entry 1 unchanged.
                var changes = new List<ModifiedEntry> { new ModifiedEntry { EntryNumber = 2, IsApproved = false, Comment = "Wrong vendor" } };

                // An empty result means no errors; the assertions that follow read the saved entry
                // back from the database.
                Assert.Empty(db.SaveBatch(company, batch, changes));
                var entry = db.GetPaymentEntries(batch).Single(e => e.EntryNumber == 2);
                Assert.False(entry.Approved[1]);
                Assert.Equal("ALEE", entry.ApprovedBy[1]);
                Assert.Equal("Wrong vendor", entry.Comment);

                // The same batch object is saved again after the first save, and the test expects
                // exactly one refusal message.
                var refused = Assert.Single(db.SaveBatch(company, batch, changes));
                Assert.Equal("Batch 7 has been changed by another user. Refresh and try again.", refused.Message);
                db.Disconnect();
            }
        }

        [Fact]
        public void ApprovalDatabaseOfAnotherLevelIsRefused()
        {
            using (var host = new SampleHost())
            {
                var context = host.Context(SampleHost.Submitter);
                // Only DATALEVEL changes; no batch rows are needed, because the error comes while
                // the general settings load.
                using (var sql = SampleHost.ApprovalDatabase())
                    SampleHost.Sql(sql, "UPDATE [PARAMS] SET [VALUE]=@level WHERE [NAME]=@name", "@level", "3", "@name", "DATALEVEL");
                var error = Assert.Throws<BusinessException>(() => SettingsHelpers.GetGeneralSettings(context, new BusinessEntitySession(context)));
                Assert.Contains(error.Errors, e => e.Message == "The approval database needs to be converted to this version.");
            }
        }
    }
}
