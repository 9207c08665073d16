/*
 * The names of the product INI file, its sections and its keys, as application settings.
 */
using System.Configuration;

namespace LansaTra.WW.BusinessRepository.Properties
{
    /// <summary>
    /// Typed, read-only access to application-scoped settings: each value comes from the
    /// application's configuration file or, where that gives none, from the property's
    /// DefaultSettingValue attribute. Every value is the name of a file, section or key to look up,
    /// not the setting's own value.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one instance so that concurrent reads through it are serialised;
        /// the static initializer builds it once, before the class is first used.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// All callers share this instance, so the settings are loaded once and then read from its
        /// cache.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Only getters exist because application-scoped settings cannot be saved by the program; a
        /// different name means editing the configuration file.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("LansaTraChqApproval.ini")]
        public string PRODUCT_INI_FILE
        {
            // The indexer key must match the property name exactly, or the first read throws
            // SettingsPropertyNotFoundException; the cast works because the property's declared
            // type, string, is what the base class converts the stored text to.
            get { return (string)this["PRODUCT_INI_FILE"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Settings")]
        public string INI_SECTION_SETTINGS
        {
            get { return (string)this["INI_SECTION_SETTINGS"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("DatabaseConnection")]
        public string INI_KEY_DATABASE_CONNECTION
        {
            get { return (string)this["INI_KEY_DATABASE_CONNECTION"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("DatabaseConnectionTimeout")]
        public string INI_KEY_DATABASE_CONNECTION_TIMEOUT
        {
            get { return (string)this["INI_KEY_DATABASE_CONNECTION_TIMEOUT"]; }
        }

        /// <summary>
        /// This and the next setting, like INI_KEY_EMAIL_USER and INI_KEY_EMAIL_PASSWORD, hold only
        /// key names; no user name or password is kept in these settings.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("AdminUser")]
        public string INI_KEY_ADMIN_USER
        {
            get { return (string)this["INI_KEY_ADMIN_USER"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("AdminPassword")]
        public string INI_KEY_ADMIN_PASSWORD
        {
            get { return (string)this["INI_KEY_ADMIN_PASSWORD"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Email")]
        public string INI_SECTION_EMAIL
        {
            get { return (string)this["INI_SECTION_EMAIL"]; }
        }

        /// <summary>
        /// The default, Server, is also INI_KEY_DOCSTAR_SERVER's default, so the key alone cannot
        /// tell the two apart; in an INI file keys are scoped by section, and the section named
        /// with the key decides which value is read.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Server")]
        public string INI_KEY_EMAIL_SERVER
        {
            get { return (string)this["INI_KEY_EMAIL_SERVER"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Port")]
        public string INI_KEY_EMAIL_PORT
        {
            get { return (string)this["INI_KEY_EMAIL_PORT"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("EnableSSL")]
        public string INI_KEY_EMAIL_ENABLESSL
        {
            get { return (string)this["INI_KEY_EMAIL_ENABLESSL"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("User")]
        public string INI_KEY_EMAIL_USER
        {
            get { return (string)this["INI_KEY_EMAIL_USER"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Password")]
        public string INI_KEY_EMAIL_PASSWORD
        {
            get { return (string)this["INI_KEY_EMAIL_PASSWORD"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("From")]
        public string INI_KEY_EMAIL_FROM
        {
            get { return (string)this["INI_KEY_EMAIL_FROM"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("DocStar")]
        public string INI_SECTION_DOCSTAR
        {
            get { return (string)this["INI_SECTION_DOCSTAR"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Server")]
        public string INI_KEY_DOCSTAR_SERVER
        {
            get { return (string)this["INI_KEY_DOCSTAR_SERVER"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("BankCodes")]
        public string INI_KEY_BANK_CODES
        {
            get { return (string)this["INI_KEY_BANK_CODES"]; }
        }

        /// <summary>
        /// None of these settings says which section a key belongs to; COMPANY in the setting names
        /// is not a section defined here, so the section each key is read from is chosen by the
        /// code that reads it.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("EmailNotification")]
        public string INI_KEY_COMPANY_EMAIL_NOTIFICATION
        {
            get { return (string)this["INI_KEY_COMPANY_EMAIL_NOTIFICATION"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("NotifySubmitter")]
        public string INI_KEY_COMPANY_NOTIFY_SUBMITTER
        {
            get { return (string)this["INI_KEY_COMPANY_NOTIFY_SUBMITTER"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("EmailFinalApproval")]
        public string INI_KEY_COMPANY_EMAIL_FINAL_APPROVAL
        {
            get { return (string)this["INI_KEY_COMPANY_EMAIL_FINAL_APPROVAL"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("EmailSubject")]
        public string INI_KEY_COMPANY_EMAIL_SUBJECT
        {
            get { return (string)this["INI_KEY_COMPANY_EMAIL_SUBJECT"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ApprovalDefault")]
        public string INI_KEY_COMPANY_APPROVAL_CHKBOX
        {
            get { return (string)this["INI_KEY_COMPANY_APPROVAL_CHKBOX"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ApprovalDefaultAmount")]
        public string INI_KEY_COMPANY_APPROVAL_CHKBOX_AMT
        {
            get { return (string)this["INI_KEY_COMPANY_APPROVAL_CHKBOX_AMT"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("PutRejectedInNewBatch")]
        public string INI_KEY_COMPANY_PUT_REJECTED_IN_NEW_BATCH
        {
            get { return (string)this["INI_KEY_COMPANY_PUT_REJECTED_IN_NEW_BATCH"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("AllowSystemBatchChange")]
        public string INI_KEY_COMPANY_ALLOW_SYSTEM_BATCH_CHANGE
        {
            get { return (string)this["INI_KEY_COMPANY_ALLOW_SYSTEM_BATCH_CHANGE"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("SubmitterCanApprove")]
        public string INI_KEY_SUBMITTER_CAN_APPROVE
        {
            get { return (string)this["INI_KEY_SUBMITTER_CAN_APPROVE"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ApprovalType")]
        public string INI_KEY_COMPANY_APPROVAL_TYPE
        {
            get { return (string)this["INI_KEY_COMPANY_APPROVAL_TYPE"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ApprovalLevels")]
        public string INI_KEY_COMPANY_APPROVAL_LEVELS
        {
            get { return (string)this["INI_KEY_COMPANY_APPROVAL_LEVELS"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ApprovalUsers")]
        public string INI_KEY_COMPANY_APPROVAL_USERS
        {
            get { return (string)this["INI_KEY_COMPANY_APPROVAL_USERS"]; }
        }

        /// <summary>
        /// To add a key, copy this pattern: a getter-only string property with both attributes and
        /// an indexer key equal to the property name.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("ApprovalLevelAmount")]
        public string INI_KEY_COMPANY_APPROVAL_LEVEL_AMOUNT
        {
            get { return (string)this["INI_KEY_COMPANY_APPROVAL_LEVEL_AMOUNT"]; }
        }
    }
}
