/*
 * Loads the license data and the general settings that every page reads first, from each test's
 * own copy of the sample data. Two tests read the sample INI as shipped. Two others rewrite single
 * lines of the company INI, with values encrypted by the module's own routine, to check how values
 * are parsed and how a bad proxy password is reported. Every edit is written before host.Context
 * is called, and each SampleHost gives its context a new token, so no test sees another test's
 * cached settings.
 */
using System.IO;
using System.Linq;
using LansaTra.WW.BusinessRepository;
using LansaTra.WW.Models.Enums;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>The settings every page loads first, over the native and COM stand-ins and the sample data.</summary>
    public class SettingsTests
    {
        [Fact]
        public void LicenseDataComeFromTheSiteConfigurationAndTheSampleLicenseIsNotValid()
        {
            using (var host = new SampleHost())
            {
                var context = host.Context(SampleHost.Submitter);
                var data = License.GetLicenseData(context);
                Assert.Equal("Sample Client Ltd.", data.SageClientName);
                Assert.Equal("SAMPLE-CLIENT-01", data.SageClientID);
                Assert.False(data.Activated());
                // Single() makes the test fail if CheckLicense in screen mode returns no message
                // or more than one.
                Assert.Equal("The license of this product is not valid.", License.CheckLicense(context, true).Single().Message);
            }
        }
    
        [Fact]
        public void GeneralSettingsHoldTheUsersTheCompanyWorkflowAndTheDecryptedConnections()
        {
            using (var host = new SampleHost())
            {
                var context = host.Context(SampleHost.Submitter);
                // GetGeneralSettings takes both the context and a BusinessEntitySession built from
                // that same context.
                var settings = SettingsHelpers.GetGeneralSettings(context, new BusinessEntitySession(context));

                // An empty Msgs list means no settings problem was reported. A fatal problem comes
                // back as a BusinessException instead, as the last test shows.
                Assert.Empty(settings.Msgs);
                // The keys are sorted before they are compared, because the order of a
                // dictionary's keys is not fixed.
                Assert.Equal(new[] { "ADMIN", "ALEE", "BKING", "JSMITH" }, settings.Users.Keys.OrderBy(k => k).ToArray());
                Assert.Equal("alee@sample.test", settings.Users["ALEE"].email);
                // The server keeps its comma-and-port form, and together with the database it
                // matches the connection string SampleHost uses. The settings therefore point at
                // the database the workflow tests query.
                Assert.Equal("127.0.0.1,14330", settings.ApprovalDBServer);
                Assert.Equal("WWAPPROVAL", settings.ApprovalDBDatabase);
                Assert.Equal("ADMIN", settings.Sage300UserID);
                Assert.Equal("127.0.0.1", settings.EmailServer);
                var company = settings.Orgs["SAMLTD"];
                Assert.Equal("Sample Company Ltd.", company.CompanyName);
                Assert.Equal(ApprovalTypeEnum.Sequential1, company.CompanyWorkflowSettings.ApprovalType);
                Assert.Equal(2, company.CompanyWorkflowSettings.ApprovalLevels);
                // Approvers is indexed by level from 1, and each entry holds user IDs. With
                // ApprovalLevels at 2, levels 1 and 2 each have one approver here.
                Assert.Equal(new[] { "ALEE" }, company.CompanyWorkflowSettings.Approvers[1]);
                Assert.Equal(new[] { "BKING" }, company.CompanyWorkflowSettings.Approvers[2]);
                Assert.True(company.EmailNotification);
                Assert.False(company.SubmitterCanApprove);
            }
        }

        [Fact]
        public void ConnectionValuesKeepTheirEqualsSignsAndLevelAmountsTheirCents()
        {
            using (var host = new SampleHost())
            {
                var ini = Path.Combine(host.DataFolder, "Company", "LansaTraChqApproval.ini");
                // The password itself contains '=', so each key=value pair must be split only at
                // its first '='. "PWD=sam=ple" must give "sam=ple", not "sam".
                var connection = "Server=127.0.0.1,14330;Database=WWAPPROVAL;UID=ww;PWD=sam=ple";
                // Only two lines change: DatabaseConnection gets the encrypted string, and the
                // line that is exactly "ApprovalLevelAmount2=0" becomes 1500.50. Every other line
                // is kept as it was.
                var lines = File.ReadAllLines(ini).Select(l => l.StartsWith("DatabaseConnection=") ? "DatabaseConnection=" + SampleHost.Encrypt(connection)
                    : l == "ApprovalLevelAmount2=0" ? "ApprovalLevelAmount2=1500.50" : l);
                File.WriteAllLines(ini, lines);
                var context = host.Context(SampleHost.Submitter);
                var settings = SettingsHelpers.GetGeneralSettings(context, new BusinessEntitySession(context));

                Assert.Empty(settings.Msgs);
                Assert.Equal("sam=ple", settings.ApprovalDBPassword);
                // The level 2 limit must keep its cents: 1500.50, not 1500.
                Assert.Equal(1500.50m, settings.Orgs["SAMLTD"].CompanyWorkflowSettings.LevelLimits[2]);
            }
        }

        [Fact]
        public void AWrongProxyPasswordIsASettingsError()
        {
            using (var host = new SampleHost())
            {
                var ini = Path.Combine(host.DataFolder, "Company", "LansaTraChqApproval.ini");
                // "wrong" is encrypted the same way as a real password, so the value is read like
                // any other and only its content differs.
                var lines = File.ReadAllLines(ini).Select(l => l.StartsWith("AdminPassword=") ? "AdminPassword=" + SampleHost.Encrypt("wrong") : l);
                File.WriteAllLines(ini, lines);
                var context = host.Context(SampleHost.Submitter);

                var error = Assert.Throws<BusinessException>(() => SettingsHelpers.GetGeneralSettings(context, new BusinessEntitySession(context)));
                // The exception carries a general message, and the specific cause is the last
                // entry of Errors, which may have other entries before it.
                Assert.Equal("The approval settings cannot be used.", error.Message);
                Assert.Equal("The proxy user or its password in the approval settings is not valid.", error.Errors.Last().Message);
            }
        }
    }
}
