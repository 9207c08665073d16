/*
 * Holds site and contact details in public fields with no methods or validation, so any caller may
 * read or set each field directly.
 */
namespace LansaTra.AccpacAPI
{
    public class SiteConfig
    {
        public string orgID;       // for future AT
        public string clientID;    // AT siteConfigs.id
        public string clientName;  // AT siteConfigs.siteName
        public bool optIn;           // AT siteConfigs.ShowContactInformation
        public string dealerName;    // dealer or organization of contact
        public string consultantName;// sales consultant
        public string contactName;   // name of person responsible for entering code
    }
}
