using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Bootstrap;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository.Menu;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Menu;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Bootstrap;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Menu;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Portal;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Resources;
using LansaTra.WW.Models;

namespace LansaTra.BusinessRepository.Menu
{
    [Export(typeof(IMenuModuleHelper))]
    [BootstrapMetadataExport("WW", new[] { BootstrapAppliesTo.Web }, 10)]
    class WWMenuModuleHelper : AbstractMenuModuleHelper
    {
        private Context context;

        /// <summary>
        /// Module id. override with your product module id.
        /// </summary>
        public override string Module
        {
            get
            {
                return "WW";
            }

        }
        /// <summary>
        /// MenuDetailFileName name. override with your product module menu file.
        /// </summary>
        public override string MenuDetailFileName
        {
            get
            {
                return "WWMenuDetails.xml";
            }
        }

        /// <summary>
        /// Gets a value indicating if this is a multicurrency module
        /// Only available once Initialize is called.
        /// </summary>
        public bool IsMultiCurrency { get; private set; }
        /// <summary>
        /// Initializes variables for this menu module helper
        /// </summary>
        /// <param name="company">company id</param>
        /// <param name="context">web api/web app context</param>
        public override void Initialize(string company, Context context)
        {
            this.context = context;

            base.PrepareDataFile(company);

        }

        public override List<NavigableMenu> GetFilteredMenuItems()
        {
            var filters = new List<Func<NavigableMenu, bool>>();

            // add any filters here if you want to filter the menu
            if (context.ApplicationUserId.Trim() != "ADMIN")
            {
                filters.Add(x => x.MenuId != "WW3901");
            }
        

            return base.GetApplyFilteredMenuItems(filters);
        }
        public override bool IsPlugInMenu
        {
            get
            {
                // defaults to false, CCC modules need this to be false
                // plugin modules need to be true
                return true;
            }
        }

    }
}
