/*
 * Checks two module rules on their own: each enum member the module shows maps through
 * EnumUtility.GetStringValue to a fixed label, and a license key the module does not accept leaves
 * the product not activated. The license test writes its own license section into a fresh
 * SampleHost data folder. It then builds a submitter's context and calls License.GetLicenseData
 * and License.CheckLicense in both of its modes.
 */
using System;
using System.IO;
using LansaTra.WW.BusinessRepository;
using LansaTra.WW.Models.Enums;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>The module's own joins and rules: enum labels, the license.</summary>
    public class ModuleTests
    {
        /// <summary>
        /// Each row pairs a member of one of several enums with its label, and the Enum parameter
        /// lets one theory cover them all. The approval type labels differ from the member names:
        /// Sequential1 shows "Strict" and Parallel shows "Basic".
        /// </summary>
        [Theory]
        [InlineData(ApprovalTypeEnum.Sequential1, "Strict")]
        [InlineData(ApprovalTypeEnum.Sequential2, "Relaxed")]
        [InlineData(ApprovalTypeEnum.Sequential3, "Simplified")]
        [InlineData(ApprovalTypeEnum.Parallel, "Basic")]
        [InlineData(DocMgmtEnum.OrchidDML, "Document Management Link")]
        [InlineData(DocMgmtEnum.DocLink, "DocLink")]
        [InlineData(DocMgmtEnum.DocStar, "DocStar")]
        [InlineData(APPaymentRemitType.Payment, "Payment")]
        [InlineData(APPaymentRemitType.MiscPayment, "Misc. Payment")]
        [InlineData(APPaymentRemitType.Prepayment, "Prepayment")]
        [InlineData(APPaymentBatchType.Generated, "Generated")]
        [InlineData(APPaymentBatchStatus.InProgress, "Post in Progress")]
        [InlineData(APPaymentBatchStatus.ReadyToPost, "Ready to Post")]
        public void JoinedEnumMembersTakeTheLabelsOfTheirResourceKeys(Enum value, string label)
        {
            Assert.Equal(label, EnumUtility.GetStringValue(value, false));
        }

        [Fact]
        public void LicenseWithoutAValidKeyIsNotActivatedAndStopsEveryPageButTheLicenseScreen()
        {
            using (var host = new SampleHost())
            {
                // This replaces the company INI before the context is built, so the context reads
                // this key rather than the one in the sample data.
                File.WriteAllText(Path.Combine(host.DataFolder, "Company", "LansaTraChqApproval.ini"),
                    "[License]\r\nLicenseKey=100033-000001-20991231-0123456789ABCDEF0123456789ABCDEF\r\nLicensee=Sample Client Ltd.\r\n");
                var context = host.Context(SampleHost.Submitter);

                var data = License.GetLicenseData(context);
                // The product code read back is the first dash-separated field of the key written
                // above, even though the key is not accepted.
                Assert.Equal("100033", data.ProductCode);
                Assert.False(data.Activated());

                // With false, CheckLicense throws a BusinessException that holds exactly one
                // error. With true, it returns that message instead, at high priority, so the
                // license screen can still show it.
                var page = Assert.Throws<BusinessException>(() => License.CheckLicense(context, false));
                Assert.Equal("The license of this product is not valid.", Assert.Single(page.Errors).Message);
                var screen = Assert.Single(License.CheckLicense(context, true));
                Assert.Equal("The license of this product is not valid.", screen.Message);
                Assert.Equal(Priority.High, screen.Priority);
            }
        }
    }
}
