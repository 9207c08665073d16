/*
 * A view model of licence and product details for display. Each property takes its label from the
 * shared resource class.
 */
using System.ComponentModel.DataAnnotations;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Resource = LansaTra.WW.Resources.SharedResx;

namespace LansaTra.WW.Models
{
    public class LicenseInfo : ModelBase
    {
        [Display(Name = "ProductName", ResourceType = typeof(Resource))]
        public string ProductName { get; set; }

        [Display(Name = "ProductVersion", ResourceType = typeof(Resource))]
        public string ProductVersion { get; set; }

        [Display(Name = "LicenseKey", ResourceType = typeof(Resource))]
        public string LicenseKey { get; set; }

        /// <summary>
        /// Kept as a string, so the model neither parses nor checks the date.
        /// </summary>
        [Display(Name = "LicenseExpiryDate", ResourceType = typeof(Resource))]
        public string ExpiryDate { get; set; }

        [Display(Name = "CopyrightNotice", ResourceType = typeof(Resource))]
        public string CopyrightNotice { get; set; }

        [Display(Name = "SageClientName", ResourceType = typeof(Resource))]
        public string SageClientName { get; set; }

        [Display(Name = "SageClientID", ResourceType = typeof(Resource))]
        public string SageClientID { get; set; }
    }
}
