/*
 * Resolves the module's repositories from the Unity container with a session's Context as an
 * override. Through them it checks that SubmitBatch reads a batch and its bank through the views,
 * and that a missing batch gives a warning. It also checks that the submitter-email preference
 * survives save, read and clear. The audit report's private batch filter is taken through
 * reflection and run against view AP0030 to list which batch numbers it selects.
 */
using System.Linq;
using System.Reflection;
using LansaTra.WW.BusinessRepository;
using LansaTra.WW.Interfaces.BusinessRepository;
using LansaTra.WW.Models;
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>The host mechanisms the jobs rest on, through the module's repositories: views, preferences, browse filters.</summary>
    public class FrameworkTests
    {
        private static ISubmitBatchEntity<SubmitBatch> SubmitBatchRepository(SampleHost host, string session)
        {
            // The DependencyOverride hands the session's Context to the resolved repository, so
            // each call acts as that user.
            return host.Container.Resolve<ISubmitBatchEntity<SubmitBatch>>(new DependencyOverride<Context>(host.Context(session)));
        }

        [Fact]
        public void SubmitBatchReadsTheBatchAndItsBankThroughTheViews()
        {
            using (var host = new SampleHost())
            using (var repository = SubmitBatchRepository(host, SampleHost.Submitter))
            {
                var batch = repository.GetById("1");
                Assert.Empty(batch.Warnings);
                Assert.Equal("1", batch.BatchNumber);
                Assert.Equal("December supplier payments", batch.BatchDescription);
                Assert.Equal("Entered", batch.BatchType);
                Assert.Equal("Open", batch.BatchStatus);
                // The two payments of batch 1 add up to 4550.50.
                Assert.Equal(4550.50m, batch.Total);
                Assert.Equal("Security Bank - Operating Account", batch.BankDescription);
                Assert.Equal(2, batch.CurrencyDecimals);
                Assert.Equal("No", batch.Printed);
            }
        }

        [Fact]
        public void SubmitBatchWarnsOfABatchThatDoesNotExist()
        {
            using (var host = new SampleHost())
            using (var repository = SubmitBatchRepository(host, SampleHost.Submitter))
            {
                // Batch 99 does not exist, so GetById still returns a model, with one
                // high-priority warning and its currency filled in.
                var batch = repository.GetById("99");
                var warning = Assert.Single(batch.Warnings);
                Assert.Equal("Batch 99 does not exist.", warning.Message);
                Assert.Equal(Priority.High, warning.Priority);
                Assert.Equal("CAD", batch.Currency);
            }
        }

        [Fact]
        public void SubmitterEmailPreferenceIsSavedReadBackAndClearedToTheUsersOwn()
        {
            using (var host = new SampleHost())
            {
                // Each step uses a fresh repository, so the value read back must come from storage
                // and not from the instance.
                using (var repository = SubmitBatchRepository(host, SampleHost.Submitter))
                    Assert.True(repository.SaveUserPreferences(new SubmitBatch { SubmitterEmail = "payables@sample.test" }));
                using (var repository = SubmitBatchRepository(host, SampleHost.Submitter))
                    Assert.Equal("payables@sample.test", repository.GetUserPreferences().SubmitterEmail);
                using (var repository = SubmitBatchRepository(host, SampleHost.Submitter))
                {
                    Assert.True(repository.ClearUserPreferences());
                    // After clearing, the preference falls back to the submitter's own email
                    // address.
                    Assert.Equal("jsmith@sample.test", repository.GetUserPreferences().SubmitterEmail);
                }
            }
        }

        [Theory]
        [InlineData(1, 999999999, true, true, new[] { 1, 2, 3 })]
        [InlineData(2, 3, true, true, new[] { 2, 3 })]
        [InlineData(1, 999999999, false, true, new[] { 3 })]
        [InlineData(1, 999999999, true, false, new[] { 1, 2 })]
        public void AuditReportFilterSelectsTheBatchesOfItsOptions(int from, int to, bool entered, bool readyToPost, int[] expected)
        {
            using (var host = new SampleHost())
            {
                var context = host.Context(SampleHost.Approver1);
                var model = new AuditReport { FromBatch = from, ToBatch = to, IncludeTypeEntered = entered, IncludeStatusReadyToPost = readyToPost };
                var repository = new AuditReportRepository<AuditReport>(context);
                // GetAPBTAFilter is private, so it is found by name with NonPublic and Instance
                // flags; renaming it breaks this test.
                var filter = (string)typeof(AuditReportRepository<AuditReport>)
                    .GetMethod("GetAPBTAFilter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(repository, new object[] { model });

                // The view id keeps its trailing spaces as written.
                var view = new BusinessEntitySession(context).OpenView("AP0030  ", null, "test", context);
                view.Browse(filter, true);
                // Fetches until Fetch returns false, reading at most 10 rows; field 2 holds the
                // batch number as a decimal, cast to int for the comparison.
                var found = Enumerable.Range(0, 10).TakeWhile(i => view.Fetch(false)).Select(i => (int)(decimal)view.Fields.FieldByID(2).Value).ToArray();
                Assert.Equal(expected, found);
            }
        }
    }
}
