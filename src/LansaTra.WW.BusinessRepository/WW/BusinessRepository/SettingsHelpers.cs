/*
 * Builds the settings object that the approval workflow runs on. It gathers the settings from the
 * tenant's shared data directory, the product INI file, the approval SQL database and the Sage 300
 * user and company lists. GetSharedSettings runs the checks that must pass, and each failure adds
 * a high-priority EntityError to settings.Msgs and throws a BusinessException carrying them.
 * GetGeneralSettings calls it first, then adds users, companies with their per-company and
 * per-bank workflow settings, and company names. Failures in those later steps only add messages.
 * The INI reading is done by private helpers that fall back to defaults when a value is missing or
 * cannot be parsed.
 */
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Landlord;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using System;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using LansaTra.AccpacAPI;
using LansaTra.WW.Models;
using LansaTra.WW.Models.Enums;
using LansaTra.WW.Resources;
using LansaTra.WW.BusinessRepository.Properties;

namespace LansaTra.WW.BusinessRepository
{
    /// <summary>
    /// Static helpers only; it holds no state, so every call rebuilds a new GeneralSettings from
    /// disk, the INI file and the databases.
    /// </summary>
    public class SettingsHelpers
    {
        /// <summary>
        /// Resolves the landlord repository from the request's Unity container and asks it for the
        /// directory that belongs to the current tenant.
        /// </summary>
        public static string GetSharedDataDirectory(Context context)
        {
            ILandlordRepository LandlordRepository = context.Container.Resolve<ILandlordRepository>();
            return LandlordRepository.GetSharedDirectory(context.TenantId);
        }

        /// <summary>
        /// Returns the full settings, including users and companies. If any required check fails,
        /// GetSharedSettings throws before anything else is read.
        /// </summary>
        public static GeneralSettings GetGeneralSettings(Context context, IBusinessEntitySession session)
        {
            // Must run first: GetOrgs depends on IsEnterpriseLicense, and GetCompanyNames depends
            // on the approval database fields that this call fills in.
            GeneralSettings settings = GetSharedSettings(context, session);

            string sddPath = GetSharedDataDirectory(context);
            // Builds the same path that GetSharedSettings checked with File.Exists, so the file is
            // known to exist here.
            IniFile productIniFile = new IniFile(Path.Combine(sddPath, "COMPANY", Settings.Default.PRODUCT_INI_FILE));

            // Get User list from Sage 300
            if (!GetUsers(sddPath, settings))
            {
                // Missing users is not fatal; the message is returned with the settings rather
                // than thrown.
                settings.Msgs.Add(new EntityError()
                {
                    Message = "Unable to read list of Sage 300 users.",
                    Priority = Priority.High
                });
            }

            // Get Company Settings from Sage 300
            if (GetOrgs(productIniFile, settings))
            {
                // Reading succeeded but no database of company type had a section in the INI file,
                // so Orgs stayed empty.
                if (settings.Orgs.Count == 0)
                {
                    settings.Msgs.Add(new EntityError()
                    {
                        Message = "There are no companies defined in Sage 300.",
                        Priority = Priority.High
                    });
                }
            }
            else
            {
                settings.Msgs.Add(new EntityError()
                {
                    Message = "Unable to read list of Sage 300 companies.",
                    Priority = Priority.High
                });
            }

            // Runs after GetOrgs because it only renames companies already in Orgs. A failed
            // connection here still throws.
            GetCompanyNames(context, settings);

            return settings;
        }

        /// <summary>
        /// Runs each required check in a fixed order and stops at the first failure. Each step
        /// records its message in settings.Msgs and then throws a BusinessException holding all
        /// messages so far. Later steps rely on earlier ones, for example the database check needs
        /// the connection fields parsed from the INI file.
        /// </summary>
        public static GeneralSettings GetSharedSettings(Context context, IBusinessEntitySession session)
        {
            string sdd = GetSharedDataDirectory(context);
            GeneralSettings settings = new GeneralSettings();
            settings.SharedDataDirectory = sdd;
            settings.UserId = context.ApplicationUserId;

            // See if we have multicurrency license
            var version = session.GetVersion;
            // Builds the version tag for the license check from the session version. For example,
            // Major 6, Minor 5 and MajorRevision 0 give "6", "5" and 'A'+0, which is "65A". A
            // MajorRevision of 1 would give 'B'.
            string swversion = String.Format("{0}{1}{2}", version.Major, version.Minor, (char)(version.MajorRevision + 'A'));
            settings.HasMulticurrencyLicense = session.IsLicenseOk("CS", swversion);

            // Check if application is installed in the shared directory
            ActiveApplication app = session.GetActiveApplications().FirstOrDefault(a => a.Selector == "WW");
            // No active application with selector "WW" was found for this session, so nothing
            // after this point can be read.
            if (app == null)
            {
                settings.Msgs.Add(new EntityError()
                {
                    Message = SharedResx.Msg_NotActive,
                    Priority = Priority.High
                });
                throw new BusinessException(SharedResx.Msg_ApplicationProblem, settings.Msgs);
            }
            // The version is recorded before the minimum-version check, but it only reaches the
            // caller when every check passes.
            settings.AppVersion = app.AppVersion;
            settings.DataLevel = app.DataLevel;

            // Check if application is the right version
            if (app.AppVersion.CompareTo("65A") < 0)
            {
                // The version check is a string comparison against "65A". For example "64B" sorts
                // before it and is rejected, while "65A" and "66A" pass.
                settings.Msgs.Add(new EntityError()
                {
                    Message = SharedResx.Msg_NewerVersionRequired,
                    Priority = Priority.High
                });
                throw new BusinessException(SharedResx.Msg_ApplicationProblem, settings.Msgs);
            }
            if (!app.IsInstalled) // Check for installed/uninstalled
            {
                settings.Msgs.Add(new EntityError()
                {
                    Message = SharedResx.Msg_NotInstalled,
                    Priority = Priority.High
                });
                throw new BusinessException(SharedResx.Msg_ApplicationProblem, settings.Msgs);
            }

            // Read product configuration INI file
            string settingsFile = Path.Combine(sdd, "COMPANY", Settings.Default.PRODUCT_INI_FILE);
            // The INI file is expected under the COMPANY folder of the shared data directory, with
            // its name taken from the Settings.Default.PRODUCT_INI_FILE setting.
            if (!File.Exists(settingsFile))
            {
                settings.Msgs.Add(new EntityError()
                {
                    Message = SharedResx.Msg_SettingsFileNotFound,
                    Priority = Priority.High
                });
                throw new BusinessException(SharedResx.Msg_SettingsFileProblem, settings.Msgs);
            }
            IniFile iniFile = new IniFile(settingsFile);

            // Get Approval DB Settings
            if (GetApprovalDBSettings(iniFile, settings))
            {
                // GetApprovalDBSettings returns true whenever the connection entry exists, even if
                // some keys were missing from it. That is why each of the four fields is checked
                // for blanks here.
                if (string.IsNullOrWhiteSpace(settings.ApprovalDBServer) ||
                    string.IsNullOrWhiteSpace(settings.ApprovalDBDatabase) ||
                    string.IsNullOrWhiteSpace(settings.ApprovalDBLogin) ||
                    string.IsNullOrWhiteSpace(settings.ApprovalDBPassword))
                {
                    settings.Msgs.Add(new EntityError()
                    {
                        Message = SharedResx.Msg_ApprovalDB_Settings,
                        Priority = Priority.High
                    });
                    throw new BusinessException(SharedResx.Msg_SettingsFileProblem, settings.Msgs);
                }
            }
            else
            {
                // The connection entry is missing or blank in the INI file.
                settings.Msgs.Add(new EntityError() { Message = SharedResx.Msg_ApprovalDB_Settings, Priority = Priority.High });
                throw new BusinessException(SharedResx.Msg_SettingsFileProblem, settings.Msgs);
            }

            // Needs the server, database, login and password fields that were just validated,
            // because ApprovalDB is built from these settings.
            CheckApprovalDatabase(context, settings);

            // Read and decrypt Sage 300 user id/password
            string user = iniFile.IniReadValue(Settings.Default.INI_SECTION_SETTINGS, Settings.Default.INI_KEY_ADMIN_USER);
            // The stored value is encrypted. A blank entry becomes an empty string without calling
            // Decrypt, and the check below then rejects it.
            settings.Sage300UserID = string.IsNullOrWhiteSpace(user) ? string.Empty : LansaTra.AccpacAPI.ModSecurity.Decrypt(user);
            if (string.IsNullOrWhiteSpace(settings.Sage300UserID))
            {
                settings.Msgs.Add(new EntityError() { Message = SharedResx.Msg_SageProxyUserIdMissing, Priority = Priority.High });
                throw new BusinessException(SharedResx.Msg_SettingsFileProblem, settings.Msgs);
            }
            user = iniFile.IniReadValue(Settings.Default.INI_SECTION_SETTINGS, Settings.Default.INI_KEY_ADMIN_PASSWORD);
            // Unlike the user ID, an empty password is not rejected here. Only AccpacUser.Validate
            // decides whether the pair is usable, and any nonzero result is treated as failure.
            settings.Sage300Password = string.IsNullOrWhiteSpace(user) ? string.Empty : LansaTra.AccpacAPI.ModSecurity.Decrypt(user);

            // Validate user id and password
            if (AccpacUser.Validate(settings.Sage300UserID, settings.Sage300Password) != 0)
            {
                settings.Msgs.Add(new EntityError() { Message = SharedResx.Msg_SageProxyUserPassword, Priority = Priority.High });
                throw new BusinessException(SharedResx.Msg_SettingsFileProblem, settings.Msgs);
            }

            // Email settings are optional: missing values become empty strings or zero and never
            // throw.
            GetEmailSettings(iniFile, settings);

            // Get product code from license info
            string productCode = License.GetLicenseData(sdd).ProductCode;

            // The license product code drives two settings. For example "100056" is enterprise and
            // maps to OrchidDML, while "100045" maps to OrchidDML without being enterprise.
            settings.IsEnterpriseLicense = IsEnterpriseLicense(productCode);
            settings.DocMgmtOption = GetDocMgmtOption(productCode);

            // Get DocStar URL
            GetDocStarSettings(iniFile, settings);

            return settings;
        }

        /// <summary>
        /// Checks that the approval database can be reached and that its DATALEVEL parameter equals
        /// GeneralSettings.CURRENT_DATALEVEL. A newer level means the data is not compatible and an
        /// older one means it needs conversion. Both throw a BusinessException.
        /// </summary>
        private static void CheckApprovalDatabase(Context context, GeneralSettings settings)
        {
            SqlConnection conn = null;
            ApprovalDB approvalDB = new ApprovalDB(context, settings);

            try
            {
                conn = approvalDB.Connect();

                // -1 means the PARAMS row was not found (a null scalar). -2, set below, means the
                // query or the int.Parse failed. Both sentinels then go through the same
                // comparison as a real level.
                int iVersion = -1;
                try
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT [VALUE] FROM [PARAMS] WHERE [NAME]='DATALEVEL'";
                    string sVersion = (string)cmd.ExecuteScalar();
                    if (sVersion != null) iVersion = int.Parse(sVersion);
                }
                catch
                {
                    iVersion = -2;
                }

                // The connection is opened before this inner block, so a connection failure skips
                // it and goes straight to the outer catch.
                if (iVersion != GeneralSettings.CURRENT_DATALEVEL)
                {
                    if (iVersion > GeneralSettings.CURRENT_DATALEVEL)
                    {
                        settings.Msgs.Add(new EntityError()
                        {
                            Message = SharedResx.Msg_VersionNotCompatible,
                            Priority = Priority.High
                        });
                        throw new BusinessException(SharedResx.Msg_ApplicationProblem, settings.Msgs);
                    }

                    if (iVersion < GeneralSettings.CURRENT_DATALEVEL)
                    {
                        settings.Msgs.Add(new EntityError()
                        {
                            Message = SharedResx.Msg_VersionNeedsConversion,
                            Priority = Priority.High
                        });
                        throw new BusinessException(SharedResx.Msg_ApplicationProblem, settings.Msgs);
                    }
                }
            }
            catch (Exception ex) when (!(ex is BusinessException))
            {
                // The exception filter lets the version BusinessExceptions above pass through
                // unchanged. Any other failure, such as a failed Connect, is reported as a
                // connection error and wraps the original exception.
                settings.Msgs.Add(new EntityError()
                {
                    Message = SharedResx.Msg_ErrorConnectingToApprovalDb,
                    Priority = Priority.High
                });
                throw new BusinessException(SharedResx.Msg_SettingsFileProblem, ex, settings.Msgs);
            }

            finally
            {
                // Disconnect only runs if Connect returned a connection; when Connect throws, conn
                // stays null.
                if (conn != null)
                    approvalDB.Disconnect();
            }
        }

        /// <summary>
        /// Replaces each loaded company's name with the CONAME from the CSCOM table in the approval
        /// database. Rows whose AUDTORG is not already in Orgs are ignored. Errors while querying
        /// or reading are swallowed, but a failed connection adds a message and throws.
        /// </summary>
        private static void GetCompanyNames(Context context, GeneralSettings settings)
        {
            SqlConnection conn = null;
            ApprovalDB approvalDB = new ApprovalDB(context, settings);

            try
            {
                conn = approvalDB.Connect();
                SqlDataReader reader = null;

                try
                {
                    SqlCommand cmd = conn.CreateCommand();
                    // Both columns are read as strings and right-trimmed, because AUDTORG must
                    // match the keys GetOrgs added. For example "SAMLTD  " is matched as "SAMLTD".
                    cmd.CommandText = "SELECT [AUDTORG], [CONAME] FROM [CSCOM]";
                    reader = cmd.ExecuteReader();

                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            string sOrg = reader.GetString(reader.GetOrdinal("AUDTORG")).TrimEnd();
                            if (settings.Orgs.ContainsKey(sOrg))
                            {
                                settings.Orgs[sOrg].CompanyName = reader.GetString(reader.GetOrdinal("CONAME")).TrimEnd();
                            }
                        }
                    }
                }
                catch
                {
                    // We really don't care about errors here, because it's not super-important.
                }

                finally
                {
                    // The reader is closed even when reading stopped partway through, before the
                    // connection itself is released below.
                    if (reader != null)
                        reader.Close();
                }
            }
            catch (Exception ex)
            {
                settings.Msgs.Add(new EntityError()
                {
                    Message = SharedResx.Msg_ErrorConnectingToApprovalDb,
                    Priority = Priority.High
                });
                throw new BusinessException(SharedResx.Msg_SettingsFileProblem, ex, settings.Msgs);
            }

            finally
            {
                if (conn != null)
                    approvalDB.Disconnect();
            }
        }

        /// <summary>
        /// Reads the encrypted connection entry and decrypts it into a semicolon-separated list of
        /// key=value pairs. It fills only the server, database, UID and PWD fields. It returns
        /// false only when the entry is blank, so callers must still check each field for blanks.
        /// </summary>
        private static bool GetApprovalDBSettings(IniFile iniFile, GeneralSettings settings)
        {
            string connSetting = iniFile.IniReadValue(Settings.Default.INI_SECTION_SETTINGS, Settings.Default.INI_KEY_DATABASE_CONNECTION);
            if (string.IsNullOrWhiteSpace(connSetting)) return false;

            string conn = ModSecurity.Decrypt(connSetting);
            // Empty segments are dropped, so a trailing ';' or ";;" is harmless. Segments without
            // '=' are skipped below.
            string[] values = conn.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].Contains("="))
                {
                    // The split is limited to two parts, so an '=' inside a value survives. For
                    // example "PWD=a=b" gives key "PWD" and value "a=b". Keys are trimmed and
                    // compared in upper case, so " uid" also matches.
                    string[] keyValue = values[i].Split(new char[] { '=' }, 2);
                    if (keyValue.Length == 2)
                    {
                        switch (keyValue[0].Trim().ToUpper())
                        {
                            case "SERVER":
                                settings.ApprovalDBServer = keyValue[1].Trim();
                                break;
                            case "DATABASE":
                                settings.ApprovalDBDatabase = keyValue[1].Trim();
                                break;
                            case "UID":
                                settings.ApprovalDBLogin = keyValue[1].Trim();
                                break;
                            case "PWD":
                                settings.ApprovalDBPassword = keyValue[1].Trim();
                                break;
                        }
                    }
                }
            }

            // A missing or non-numeric timeout leaves iTimeout at 0, because TryParse sets its
            // output to 0 when it fails.
            string timeout = iniFile.IniReadValue(Settings.Default.INI_SECTION_SETTINGS, Settings.Default.INI_KEY_DATABASE_CONNECTION_TIMEOUT);
            int iTimeout = 0;
            int.TryParse(timeout, out iTimeout);
            settings.ApprovalDBConnectionTimeout = iTimeout;

            return true;
        }

        private static void GetDocStarSettings(IniFile iniFile, GeneralSettings settings)
        {
            settings.DocStarServer = iniFile.IniReadValue(Settings.Default.INI_SECTION_DOCSTAR, Settings.Default.INI_KEY_DOCSTAR_SERVER);
        }

        /// <summary>
        /// Each value falls back on its own: a bad port becomes 0, an SSL flag that is not
        /// recognized becomes false, and a blank password becomes an empty string instead of being
        /// decrypted.
        /// </summary>
        private static void GetEmailSettings(IniFile iniFile, GeneralSettings settings)
        {
            settings.EmailServer = iniFile.IniReadValue(Settings.Default.INI_SECTION_EMAIL, Settings.Default.INI_KEY_EMAIL_SERVER);

            string key = iniFile.IniReadValue(Settings.Default.INI_SECTION_EMAIL, Settings.Default.INI_KEY_EMAIL_PORT);
            int port = 0;
            int.TryParse(key, out port);
            settings.EmailPort = port;

            key = iniFile.IniReadValue(Settings.Default.INI_SECTION_EMAIL, Settings.Default.INI_KEY_EMAIL_ENABLESSL);
            settings.EmailEnableSSL = IniValueToBool(key, false);

            settings.EmailUser = iniFile.IniReadValue(Settings.Default.INI_SECTION_EMAIL, Settings.Default.INI_KEY_EMAIL_USER);

            key = iniFile.IniReadValue(Settings.Default.INI_SECTION_EMAIL, Settings.Default.INI_KEY_EMAIL_PASSWORD);
            settings.EmailPassword = string.IsNullOrWhiteSpace(key) ? string.Empty : ModSecurity.Decrypt(key);

            settings.EmailFrom = iniFile.IniReadValue(Settings.Default.INI_SECTION_EMAIL, Settings.Default.INI_KEY_EMAIL_FROM);
        }

        /// <summary>
        /// Null or empty returns bDefault. Otherwise only YES, TRUE or 1 count as true, in any case
        /// and with surrounding spaces. Any other text, including whitespace-only input that trims
        /// to "", returns false rather than the default.
        /// </summary>
        private static bool IniValueToBool(string sValue, bool bDefault = false)
        {
            if (string.IsNullOrEmpty(sValue)) return bDefault;

            string sTest = sValue.Trim().ToUpper();
            if (sTest == "YES" || sTest == "TRUE" || sTest == "1") return true;

            return false;
        }

        /// <summary>
        /// Returns iDefault for an empty value or one that Convert.ToInt32 rejects, for example
        /// "abc" or a number too large for an int.
        /// </summary>
        private static int IniValueToIntInt(string sValue, int iDefault = 0)
        {
            if (string.IsNullOrEmpty(sValue)) return iDefault;

            try
            {
                return Convert.ToInt32(sValue);
            }
            catch (Exception)
            {
            }

            return iDefault;
        }


        /// <summary>
        /// Decimal.TryParse does not throw on bad input; it sets rValue to 0 and returns false, and
        /// that 0 is returned.
        /// </summary>
        private static decimal IniValueToDecimal(string sValue, decimal dDefault = 0)
        {
            try
            {
                Decimal.TryParse(sValue, out decimal rValue);
                return rValue;
            }
            catch (Exception)
            {
            }

            return dDefault;
        }

        /// <summary>
        /// Exactly four product codes count as enterprise. Any other code, including null, returns
        /// false.
        /// </summary>
        public static bool IsEnterpriseLicense(string productCode)
        {
            if (productCode == "100055" ||
                productCode == "100056" ||
                productCode == "100057" ||
                productCode == "100058")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Each document-management option is mapped from two product codes, one of which is also
        /// an enterprise code. Unlisted or null codes give DocMgmtEnum.None.
        /// </summary>
        public static DocMgmtEnum GetDocMgmtOption(String productCode)
        {
            switch (productCode)
            {
                case "100045":
                case "100056":
                    return DocMgmtEnum.OrchidDML;
                case "100046":
                case "100057":
                    return DocMgmtEnum.DocLink;
                case "100048":
                case "100058":
                    return DocMgmtEnum.DocStar;
                default:
                    return DocMgmtEnum.None;
            }
        }


        /// <summary>
        /// Loads every Sage 300 user into settings.Users, keyed by user ID. Status 0 marks a user
        /// as active. It returns true only if the scan reaches end of file; an open failure, a read
        /// error or an exception returns false, and users added before the failure stay in the
        /// dictionary.
        /// </summary>
        private static bool GetUsers(string sdd, GeneralSettings settings)
        {
            AccpacUser userSource = new AccpacUser(sdd);
            try
            {
                if (userSource.Open() != (int)AccpacLinkResult.AccpacOk) return false;

                // GetGE with an empty key positions at the first record whose key is greater than
                // or equal to "", so the scan starts at the beginning and GetNext walks forward.
                int result = userSource.GetGE(String.Empty);
                while (result == (int)AccpacLinkResult.AccpacOk)
                {
                    User user = new User();
                    user.id = userSource.UserID;
                    user.name = userSource.UserName;
                    user.email = userSource.Email1;
                    user.active = userSource.Status == 0;
                    user.language = userSource.Language;
                    settings.Users.Add(user.id, user);

                    result = userSource.GetNext();
                }

                // A loop that ended on any result other than EOF is treated as a failed read.
                return result == (int)AccpacLinkResult.AccpacEOF;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Close runs on every path, including when Open itself failed.
                userSource.Close();
            }
        }

        /// <summary>
        /// Scans every Sage 300 database and keeps those of Type 1, adding them to settings.Orgs
        /// keyed by OrgID. Like GetUsers, it returns true only if the scan ends at EOF, and any
        /// exception returns false.
        /// </summary>
        private static bool GetOrgs(IniFile iniFile, GeneralSettings settings)
        {
            AccpacOrgs orgSource = new AccpacOrgs();
            try
            {
                if (orgSource.Open() != (int)AccpacLinkResult.AccpacOk) return false;

                int result = orgSource.GetGE(String.Empty);
                while (result == (int)AccpacLinkResult.AccpacOk)
                {
                    // Ignore databases that are not companies
                    if (orgSource.Type == 1)
                    {
                        // Returns null when the INI file has no section for this OrgID, so
                        // companies without configuration are left out of Orgs entirely.
                        CompanySettings companySettings = GetCompanySettings(settings, iniFile, orgSource.OrgID);
                        if (companySettings != null)
                        {
                            // The database description is only a fallback. GetCompanyNames may
                            // overwrite it later from the approval database.
                            if (string.IsNullOrWhiteSpace(companySettings.CompanyName))
                            {
                                companySettings.CompanyName = orgSource.Description;
                            }

                            settings.Orgs.Add(orgSource.OrgID, companySettings);
                        }
                    }

                    result = orgSource.GetNext();
                }

                return result == (int)AccpacLinkResult.AccpacEOF;
            }
            catch
            {
                return false;
            }
            finally
            {
                orgSource.Close();
            }
        }

        /// <summary>
        /// Opens view "CS0001" on the company link and reads only its first record. It returns null
        /// when the view is empty. The view is closed in the finally block even if reading a field
        /// throws.
        /// </summary>
        private static CSCOM GetCSCOM(AccpacLink lnk)
        {
            CSCOM rri = null;
            AccpacCOMAPI.AccpacView view = null;
            try
            {
                lnk.CompanyDbLink.OpenView("CS0001", out view);

                if (view.GoTop())
                {
                    rri = new CSCOM();
                    rri.CompanyName = view.Fields["CONAME"].Value.Trim();
                    rri.FunctionalCurrency = view.Fields["HOMECUR"].Value;
                    rri.IsMulticurrency = view.Fields["MULTICURSW"].Value;
                }
            }
            finally
            {
                if (view != null)
                {
                    view.Close();
                }
            }

            return rri;
        }

        /// <summary>
        /// Builds one company's settings from its INI section. The workflow is read from the
        /// section named by OrgID. When the enterprise license is set, each listed bank gets its
        /// own workflow from a section named "OrgID-bank".
        /// </summary>
        private static CompanySettings GetCompanySettings(GeneralSettings settings, IniFile iniFile, string OrgID)
        {
            string[] entries = iniFile.GetEntryNames(OrgID);
            if (entries == null || entries.Length == 0) return null;

            CompanySettings companySettings = new CompanySettings();
            companySettings.OrgId = OrgID;

            companySettings.CompanyWorkflowSettings = GetWorkflowSettings(iniFile, OrgID);

            // IsEnterpriseLicense was set earlier by GetSharedSettings, so bank workflows are only
            // loaded when GetOrgs is called after it, as GetGeneralSettings does.
            if (settings.IsEnterpriseLicense)
            {
                string[] bankCodes = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_BANK_CODES).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string bank in bankCodes)
                {
                    // For example OrgID "SAMLTD" and codes "B1, B2" give sections "SAMLTD-B1" and
                    // "SAMLTD-B2". A bank whose section is missing or empty is skipped.
                    string section = OrgID.Trim() + "-" + bank.Trim();
                    entries = iniFile.GetEntryNames(section);
                    if (entries != null && entries.Length > 0)
                    {
                        WorkflowSettings workflowSettings = GetWorkflowSettings(iniFile, section);
                        // A bank workflow with no approvers is dropped, so that bank does not get
                        // its own entry in BankWorkflowSettings.
                        if (workflowSettings.AnyApprovers)
                        {
                            companySettings.BankWorkflowSettings.Add(bank, workflowSettings);
                        }
                    }
                }
            }

            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_EMAIL_NOTIFICATION);
                companySettings.EmailNotification = IniValueToBool(val, false);
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_NOTIFY_SUBMITTER);
                companySettings.NotifySubmitter = IniValueToBool(val, false);
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_EMAIL_FINAL_APPROVAL);
                companySettings.EmailToFinal = val.Trim();
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_EMAIL_SUBJECT);
                companySettings.EmailSubject = val;
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_APPROVAL_CHKBOX);
                companySettings.ApprovalDefault = (DefaultApprovalStatus)IniValueToIntInt(val, 0);
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_APPROVAL_CHKBOX_AMT);
                companySettings.ApprovalAmount = IniValueToDecimal(val, 0);
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_PUT_REJECTED_IN_NEW_BATCH);
                companySettings.DeletedEntriesInNewBatch = IniValueToBool(val, false);
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_COMPANY_ALLOW_SYSTEM_BATCH_CHANGE);
                companySettings.AllowSystemBatchChange = IniValueToBool(val, false);
            }
            {
                string val = iniFile.IniReadValue(OrgID, Settings.Default.INI_KEY_SUBMITTER_CAN_APPROVE);
                // This is the only company flag whose default is true, so submitters may approve
                // unless the INI file says otherwise.
                companySettings.SubmitterCanApprove = IniValueToBool(val, true);
            }

            return companySettings;
        }

        /// <summary>
        /// Approver lists are filled for every level from 1 to MAX_APPROVAL_LEVELS, whatever
        /// ApprovalLevels is. Amount limits are loaded only for levels 1 to ApprovalLevels. If
        /// ApprovalLevels is 0 or negative, LevelLimits stays empty.
        /// </summary>
        private static WorkflowSettings GetWorkflowSettings(IniFile iniFile, string section)
        {
            WorkflowSettings settings = new WorkflowSettings();

            settings.ApprovalType = GetApprovalType(iniFile, section);
            settings.ApprovalLevels = GetApprovalLevels(iniFile, section);

            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
            {
                settings.Approvers.Add(i, GetApprovers(iniFile, section, i));
            }

            for (int i = 1; i <= settings.ApprovalLevels; i++)
            {
                settings.LevelLimits.Add(i, GetLevelLimit(iniFile, section, i));
            }

            return settings;
        }

        private static ApprovalTypeEnum GetApprovalType(IniFile iniFile, string section)
        {
            try
            {
                // A value that is missing or non-numeric throws in Convert.ToInt32 and falls back
                // to Sequential1. A number that is not defined in ApprovalTypeEnum still casts
                // without error.
                return (ApprovalTypeEnum)Convert.ToInt32(iniFile.IniReadValue(section, Settings.Default.INI_KEY_COMPANY_APPROVAL_TYPE));
            }
            catch (Exception)
            {
            }

            return ApprovalTypeEnum.Sequential1; // Default value
        }

        /// <summary>
        /// Any unreadable value gives 2 levels. A parsed value is returned as it is, with no range
        /// check against MAX_APPROVAL_LEVELS.
        /// </summary>
        private static int GetApprovalLevels(IniFile iniFile, string section)
        {
            try
            {
                int iLevels = Convert.ToInt32(iniFile.IniReadValue(section, Settings.Default.INI_KEY_COMPANY_APPROVAL_LEVELS));
                return iLevels;
            }
            catch (Exception)
            {
            }

            return 2; // Default value
        }

        /// <summary>
        /// The INI key is the approval-users key name with the level number appended. For example
        /// level 3 reads that name followed by "3".
        /// </summary>
        private static List<string> GetApprovers(IniFile iniFile, string Section, int Level)
        {
            List<string> list = new List<string>();

            string key = $"{Settings.Default.INI_KEY_COMPANY_APPROVAL_USERS}{Level}";
            string val = iniFile.IniReadValue(Section, key);
            // The stored list is encrypted. After it is decrypted, the user IDs are split on
            // commas, trimmed and de-duplicated in first-seen order. For example "ann, bob,ann"
            // gives [ann, bob].
            val = string.IsNullOrWhiteSpace(val) ? string.Empty : ModSecurity.Decrypt(val);

            string[] users = val.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string user in users)
            {
                var normalizedUser = user.Trim();
                if (!string.IsNullOrEmpty(normalizedUser) && !(list.Contains(normalizedUser)))
                {
                    list.Add(normalizedUser);
                }
            }

            return list;
        }

        /// <summary>
        /// The invariant culture means "1500.50" parses the same on every machine locale. A missing
        /// or invalid amount gives a limit of 0.
        /// </summary>
        private static decimal GetLevelLimit(IniFile iniFile, string Section, int Level)
        {
            try
            {
                return Convert.ToDecimal(iniFile.IniReadValue(Section, $"{Settings.Default.INI_KEY_COMPANY_APPROVAL_LEVEL_AMOUNT}{Level}"), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }

            return 0; // Default value
        }

        /// <summary>
        /// Holds the name, functional currency and multicurrency flag that GetCSCOM reads from the
        /// company view.
        /// </summary>
        private class CSCOM
        {
            public string CompanyName { get; set; }

            public string FunctionalCurrency { get; set; }

            public bool IsMulticurrency { get; set; }
        }
    }
}
