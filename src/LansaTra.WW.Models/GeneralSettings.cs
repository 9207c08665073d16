/*
 * Holds the settings for the whole installation: the connection details for the approval database,
 * the Sage 300 and email credentials, licence flags, and per-company settings and users held in
 * dictionaries keyed by their ids. CompanyName and UserName turn an id into a display name and
 * fall back to the id itself when it is not found. LookupUser returns null instead. The
 * constructor sets Msgs, Orgs and Users to empty collections, so lookups work before any data is
 * loaded.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Resource = LansaTra.WW.Resources.SharedResx;

namespace LansaTra.WW.Models
{
    public class GeneralSettings
    {
        public const int CURRENT_DATALEVEL = 4;
        /// <summary>
        /// Sets the size of the per-level approval arrays in PaymentBatch. Each array gets length
        /// MAX_APPROVAL_LEVELS + 1, which is 4, so levels 1 to 3 can be used as indexes.
        /// </summary>
        public const int MAX_APPROVAL_LEVELS = 3;

        public const string AUTOAPPROVE_USER = "*";

        public GeneralSettings()
        {
            this.Msgs = new List<EntityError>();
            this.Orgs = new Dictionary<string, CompanySettings>();
            this.Users = new Dictionary<string, User>();
        }

        public List<EntityError> Msgs { get; set; }
        public string ApprovalDBServer { get; set; }
        public string ApprovalDBDatabase { get; set; }
        public string ApprovalDBLogin { get; set; }
        public string ApprovalDBPassword { get; set; }
        public int ApprovalDBConnectionTimeout { get; set; }
        public string Sage300UserID { get; set; }
        public string Sage300Password { get; set; }
        public string EmailServer { get; set; }
        public int EmailPort { get; set; }
        public bool EmailEnableSSL { get; set; }
        public string EmailUser { get; set; }
        public string EmailPassword { get; set; }
        public string EmailFrom { get; set; }
        public bool IsEnterpriseLicense { get; set; }
        public Models.Enums.DocMgmtEnum DocMgmtOption { get; set; }
        public string DocStarServer { get; set; }
        /// <summary>
        /// Keyed by company id, and read by CompanyName.
        /// </summary>
        public Dictionary<string, CompanySettings> Orgs { get; set; }
        /// <summary>
        /// Keyed by user id, and read by UserName and LookupUser.
        /// </summary>
        public Dictionary<string, User> Users { get; set; }
        public string SharedDataDirectory { get; set; }
        public string UserId { get; set; }
        public bool HasMulticurrencyLicense { get; set; }
        public string AppVersion { get; set; }      // System version (ie 6.30.0.25)
        public int DataLevel { get; set; }          // The database schema level.

        /// <summary>
        /// A null companyId makes the Dictionary lookup throw ArgumentNullException.
        /// </summary>
        public string CompanyName(string companyId)
        {
            if (this.Orgs.ContainsKey(companyId))
                return this.Orgs[companyId].CompanyName;
            return companyId;
        }

        public string UserName(string userId)
        {
            if (this.Users.ContainsKey(userId))
                return this.Users[userId].name;
            return userId;
        }

        /// <summary>
        /// Returns null for an unknown id, so callers must check for null.
        /// </summary>
        public User LookupUser(string userId)
        {
            if (this.Users.ContainsKey(userId))
                return this.Users[userId];
            return null;
        }
    }
}
