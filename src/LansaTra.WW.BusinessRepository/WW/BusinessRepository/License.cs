/*
 * Checks whether a license key stored in an INI file in the shared data directory is activated for
 * this site's client ID and name, and how soon it expires. GetLicenseData reads the key, the
 * licensee and the client identity. CheckLicense then asks LicenseData whether the key is
 * activated and then whether it has expired, in that order. LicenseData splits the dash-free
 * 52-character key into product code, serial number, expiry date and unlocking code. It counts the
 * key as activated when a hash of the client identity and the first three fields matches the
 * even-position characters of the unlocking code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using LansaTra.AccpacAPI;
using LansaTra.WW.Models;
using LansaTra.WW.Resources;
using ACCPAC.Advantage;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Util;
using Sage.CA.SBS.ERP.Sage300.Common.Utilities;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Landlord;

namespace LansaTra.WW.BusinessRepository
{
    /// <summary>
    /// Holds the accepted product codes and the entry points that load and check license data.
    /// </summary>
    public class License
    {
        #region Constants
        /// <summary>
        /// Program product codes
        /// </summary>
        public const string PRODUCT_CODE = "100033";
        /// <summary>
        /// LicenseData accepts only the eight product code constants declared here.
        /// </summary>
        public const string PRODUCT_CODE_WITH_DML = "100045";
        public const string PRODUCT_CODE_WITH_DOCLINK = "100046";
        public const string PRODUCT_CODE_WITH_DOCSTAR = "100048";
        public const string PRODUCT_CODE_ENTERPRISE = "100055";
        public const string PRODUCT_CODE_ENTERPRISE_WITH_DML = "100056";
        public const string PRODUCT_CODE_ENTERPRISE_WITH_DOCLINK = "100057";
        public const string PRODUCT_CODE_ENTERPRISE_WITH_DOCSTAR = "100058";
        #endregion

        #region Public Methods

        /// <summary>
        /// Resolves the landlord repository from the context's Unity container to find this
        /// tenant's shared directory, then loads the license data from it.
        /// </summary>
        public static LicenseData GetLicenseData(Context context)
        {
            ILandlordRepository landlordRepository = context.Container.Resolve<ILandlordRepository>();
            string sdd = landlordRepository.GetSharedDirectory(context.TenantId);
            return GetLicenseData(sdd);
        }
        public static LicenseData GetLicenseData(string sdd)
        {
            var licData = new LicenseData();

            // The key and licensee come from the License section of an INI file under the
            // directory's Company folder.
            IniFile file = new IniFile(System.IO.Path.Combine(sdd, "Company", "LansaTraChqApproval.ini"));
            licData.LicenseKey = file.IniReadValue("License", "LicenseKey");
            licData.Licensee = file.IniReadValue("License", "Licensee");

            // If no site config is returned, the client name and ID stay null, and ActiveNewMethod
            // then reports the license as not activated.
            SiteConfig siteConfig = AccpacConfig.GetSiteConfig(sdd);
            if (siteConfig != null)
            {
                licData.SageClientName = siteConfig.clientName.TrimEnd();
                licData.SageClientID = siteConfig.clientID.TrimEnd();
            }

            return licData;
        }
        /// <summary>
        /// Outside the license screen, an inactive or expired license throws BusinessException with
        /// the error list. On the license screen the same errors are returned so they can be
        /// displayed. A license within 30 days of expiry adds only a Medium-priority warning and
        /// never throws.
        /// </summary>
        public static List<EntityError> CheckLicense(Context context, bool IsLicenseScreen)
        {
            List<EntityError> errors = new List<EntityError>();

            var licData = GetLicenseData(context);

            if (licData.Activated() == false)
            {
                errors.Add(new EntityError { Priority = Priority.High, Message = SharedResx.License_Invalid });
                if (!IsLicenseScreen)
                {
                    // don't return license errors, just throw an exception:
                    throw new BusinessException(SharedResx.Msg_ApplicationProblem, errors);
                }
                return errors;
            }

            // Expired sets this only when it returns false, so it stays 0 for an expired license.
            int iDaysToExpire = 0;
            if (licData.Expired(ref iDaysToExpire))
            {
                errors.Add(new EntityError { Priority = Priority.High, Message = SharedResx.License_Expired });
                if (!IsLicenseScreen)
                {
                    // don't return license errors, just throw an exception:
                    throw new BusinessException(SharedResx.Msg_ApplicationProblem, errors);
                }
                return errors;
            }
            else if (iDaysToExpire <= 30)
            {
                string sError = string.Empty;
                // 0 and 1 get dedicated wording, and other counts up to 30 go into the formatted
                // message; for example, an expiry nine days away produces the message with 9.
                switch (iDaysToExpire)
                {
                    case 0:
                        sError = SharedResx.License_ExpiresToday;
                        break;

                    case 1:
                        sError = SharedResx.License_ExpiresTomorrow;
                        break;

                    default:
                        sError = string.Format(SharedResx.License_ExpiresSoon, iDaysToExpire);
                        break;
                }
                errors.Add(new EntityError { Priority = Priority.Medium, Message = sError });
            }

            return errors;
        }

        #endregion

        #region LicenseData Class

        /// <summary>
        /// Parses and validates one license key. The key's layout is set by the offset and length
        /// constants, and its check depends on the hashing helpers at the end of this class.
        /// </summary>
        public class LicenseData
        {
            #region Constants
            private const string ACCPAC_DATE_FORMAT = "yyyyMMdd";
            private const long TEN_TO_16 = 10000000000000000;
            private const long TEN_TO_15 = 1000000000000000;
            private const long TEN_TO_8 = 100000000;
            private const long SEVEN = 9369319;
            private const long SIXTEEN = 1678540739916801;
            /// <summary>
            /// Fields are laid out back to back: product code at 0 through 5, serial at 6 through
            /// 11, expiry at 12 through 19 and unlocking code at 20 through 51.
            /// </summary>
            public const int PRODUCT_CODE_OFFSET = 0;
            public const int PRODUCT_CODE_LENGTH = 6;
            public const int SERIAL_NUMBER_OFFSET = 6;
            public const int SERIAL_NUMBER_LENGTH = 6;
            public const int EXPIRY_DATE_OFFSET = 12;
            public const int EXPIRY_DATE_LENGTH = 8;
            public const int UNLOCKING_CODE_OFFSET = 20;
            public const int UNLOCKING_CODE_LENGTH = 32;
            private const int LICENSE_KEY_LENGTH = 52; // 6 + 6 + 8 + 32
            #endregion

            #region Constructor

            private string _sActivationCode;
            /// <summary>
            /// Captured once at construction, so Expired and DateExpired use the same day even
            /// across midnight.
            /// </summary>
            private readonly DateTime _today;
            /// <summary>
            /// Used only as a lookup set, so key and value are the same code.
            /// </summary>
            private readonly Dictionary<string, string> _dctProductCodes = new Dictionary<string, string>();

            public LicenseData()
            {
                _today = DateTime.Today;
                _sActivationCode = string.Empty;

                _dctProductCodes.Add(PRODUCT_CODE, PRODUCT_CODE);
                _dctProductCodes.Add(PRODUCT_CODE_WITH_DML, PRODUCT_CODE_WITH_DML);
                _dctProductCodes.Add(PRODUCT_CODE_WITH_DOCLINK, PRODUCT_CODE_WITH_DOCLINK);
                _dctProductCodes.Add(PRODUCT_CODE_WITH_DOCSTAR, PRODUCT_CODE_WITH_DOCSTAR);
                _dctProductCodes.Add(PRODUCT_CODE_ENTERPRISE, PRODUCT_CODE_ENTERPRISE);
                _dctProductCodes.Add(PRODUCT_CODE_ENTERPRISE_WITH_DML, PRODUCT_CODE_ENTERPRISE_WITH_DML);
                _dctProductCodes.Add(PRODUCT_CODE_ENTERPRISE_WITH_DOCLINK, PRODUCT_CODE_ENTERPRISE_WITH_DOCLINK);
                _dctProductCodes.Add(PRODUCT_CODE_ENTERPRISE_WITH_DOCSTAR, PRODUCT_CODE_ENTERPRISE_WITH_DOCSTAR);
            }
        #endregion
            #region Public Properties

            public bool ActiveNewMethod
            {
                get
                {
                    // Any missing identity value, or a key too short to supply every field, fails
                    // here before hashing, since the field getters return null when Substring
                    // throws.
                    if (string.IsNullOrEmpty(SageClientID) || string.IsNullOrEmpty(SageClientName) || string.IsNullOrEmpty(LicenseKey) || ProductCode == null || SerialNumber == null || ExpiryDate == null || UnlockingCode == null)
                        return false;

                    if (!_dctProductCodes.ContainsKey(ProductCode))
                        return false;

                    // HashItLong interleaves the 16-digit hash with salt digits, and DeSalinate
                    // keeps only even positions, so this recovers the plain hash; the 32-character
                    // unlocking code shrinks the same way to 16 characters for comparison.
                    string sNamedCode = DeSalinate(HashItLong(SageClientID + SageClientName, ProductCode, SerialNumber, ExpiryDate));
                    string sUnlockingCode = DeSalinate(UnlockingCode);
                    return (sNamedCode.Equals(sUnlockingCode));
                }
            }
            #endregion

            #region Public Methods
            public bool Activated()
            {
                return ActiveNewMethod;
            }
            /// <summary>
            /// Returns true once today is past the expiry date, so a key is still valid on its
            /// expiry day itself, with 0 days left.
            /// </summary>
            public bool Expired(ref int iDaysToExpire)
            {
                if (_today > DateExpired)
                    return (true);

                TimeSpan ts = DateExpired - _today;
                iDaysToExpire = ts.Days;
                return (false);
            }
            #endregion

            #region Public Properties

            /// <summary>
            /// The expiry field is read as yyyyMMdd in the invariant culture.
            /// </summary>
            public DateTime DateExpired
            {
                get
                {
                    try
                    {
                        return DateTime.ParseExact(ExpiryDate, ACCPAC_DATE_FORMAT, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        // An unparsable or missing expiry counts as today, so Expired reports not
                        // expired with 0 days left.
                        return _today;
                    }
                }
            }

            #endregion

            #region Public Properties

            public string Licensee { get; set; }

            public string LicenseKey
            {
                get { return _sActivationCode; }
                // Dashes are removed on assignment, so a key entered as groups of 6-6-8-32 is
                // stored as 52 contiguous characters.
                set { _sActivationCode = value.Replace("-", "");  }
            }

            public string SageClientName { get; set; }
            public string SageClientID { get; set; }

            /// <summary>
            /// Like the other field getters, this turns a key too short for the field into null by
            /// catching the Substring exception.
            /// </summary>
            public string ProductCode
            {
                get
                {
                    try
                    {
                        return LicenseKey.Substring(0, PRODUCT_CODE_LENGTH);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            private string SerialNumber
            {
                get
                {
                    try
                    {
                        return LicenseKey.Substring(SERIAL_NUMBER_OFFSET, SERIAL_NUMBER_LENGTH);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            private string ExpiryDate
            {
                get
                {
                    try
                    {
                        return LicenseKey.Substring(EXPIRY_DATE_OFFSET, EXPIRY_DATE_LENGTH);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            private string UnlockingCode
            {
                get
                {
                    try
                    {
                        return LicenseKey.Substring(UNLOCKING_CODE_OFFSET, UNLOCKING_CODE_LENGTH);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Puts the dashes back between the four fields for display, and returns an empty
            /// string for keys shorter than 52 characters.
            /// </summary>
            public string FormattedLicenseKey
            {
                get
                {
                    if (LicenseKey.Length >= LICENSE_KEY_LENGTH)
                        return $"{ProductCode}-{SerialNumber}-{ExpiryDate}-{UnlockingCode}";

                    return string.Empty;
                }
            }
            #endregion

            #region NEW License Hashing Methods

            /// <summary>
            /// For each character, the running value is multiplied by 8 through a 3-bit left shift
            /// and the character code is added. Since the value is below 10^16 before each shift,
            /// the result is at most about 8×10^16 plus 65535, which fits in a long without
            /// overflow.
            /// </summary>
            private static string GetHash(string s)
            {
                long iX = SIXTEEN;
                foreach (char cX in s.ToCharArray())
                {
                    long iC = (long)cX;
                    iX = iX << 3;
                    iX += iC;

                    // Subtracting 10^15 until the value falls below 10^16 keeps it in the 16-digit
                    // range; for example, 12,000,000,000,000,000 loses 10^15 three times and
                    // becomes 9,000,000,000,000,000.
                    while (iX >= TEN_TO_16)
                        iX -= TEN_TO_15;
                }

                return Convert.ToString(iX);
            }

            /// <summary>
            /// Derived from the clock's tick count, so it differs from call to call; it always has
            /// 16 digits, matching the hash so the interleaving lines up.
            /// </summary>
            private static string GetSalt()
            {
                var lSalt = (DateTime.Now.Ticks % TEN_TO_8) * SEVEN + SIXTEEN;
                return Convert.ToString(lSalt);
            }
            /// <summary>
            /// Keeps the characters at indexes 0, 2, 4 and so on, so "a1b2c3" becomes "abc".
            /// </summary>
            private static string DeSalinate(string s)
            {
                string d = string.Empty;
                char[] a = s.ToCharArray();

                for (int i = 0; i < a.Length; i += 2)
                {
                    char c = a[i];
                    d += c.ToString();
                }

                return d;
            }

            /// <summary>
            /// Concatenates the client identity with the product, serial and expiry fields, hashes
            /// the result, and returns hash digit, salt digit, hash digit, salt digit and so on.
            /// </summary>
            private static string HashItLong(string sName, string sItem, string sSerial, string sExpiry)
            {
                string s = GetHash(sName + sItem + sSerial + sExpiry);
                string sSalt = GetSalt();
                char[] aX = s.ToCharArray();
                char[] aY = sSalt.ToCharArray();
                string s52 = string.Empty;

                // Each step reads aY at the same index as aX, so the salt is read up to the hash's
                // length.
                for (int i = 0; i < aX.Length; i++)
                {
                    char c;
                    c = aX[i];
                    s52 += c.ToString();
                    c = aY[i];
                    s52 += c.ToString();
                }

                return (s52);
            }

            #endregion
        }
        #endregion

    }

}
