/*
 * A view model that carries a list of companies. The constructor sets the list to an empty one, so
 * callers can add to it without a null check.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Resource = LansaTra.WW.Resources;

namespace LansaTra.WW.Models
{
    public class ApprovalConsole : ModelBase
    {
        public ApprovalConsole()
        {
            this.Companies = new List<Company>();
        }

        [Display(Name = "Companies", ResourceType = typeof(Resource.SharedResx))]
        public List<Company> Companies { get; set; }
    }
}
