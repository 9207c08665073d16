using System.Linq;
using LansaTra.WW.BusinessRepository;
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
                Assert.Equal("The license of this product is not valid.", License.CheckLicense(context, true).Single().Message);
            }
        }
    }
}
