/*
 * Wraps an Accpac COM session for one user and password. Login creates and opens an AccpacSession
 * for a company; the company and system database links are then opened lazily on first property
 * access and cached until Release. Release runs from a failed Login, from Logoff or from the
 * finalizer. It closes the links before the session, frees each COM object and clears Session so
 * Login can run again. IsAppActive and IsAppInstalled scan the company link's active application
 * list for a program ID.
 */
using System;
using System.Runtime.InteropServices;

using AccpacCOMAPI;
using LansaTra.AccpacAPI;

namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// This class provides a link to the data in an Accpac database by creating an AccpacSession in
    /// Login and opening the company and system AccpacDBLinks on demand.
    /// 
    /// The following sample demonstrates creating an instance of this class and logging in:
    /// 
    /// AccpacLink accpacLink = new AccpacLink(User, Password);
    /// if(!accpacLink.Login(Company))
    /// {
    ///		// ERROR: see accpacLink.LastLoginError
    /// }
    /// else 
    /// {
    ///		// Use accpacLink.CompanyDbLink to open views
    /// }
    /// 
	///</summary>
    public class AccpacLink
    {
        /// <summary>
        /// Empty after a successful Login; after a failed one it holds the exception message or the
        /// already-logged-in text.
        /// </summary>
        public string LastLoginError { get; private set; }

        public AccpacLink(string UserId, string Password)
        {
            _UserId = UserId;
            _Password = Password;
            _companyDbLink = null;
            _systemDbLink = null;
        }

        ~AccpacLink()
        {
            Release();
        }

        #region Properties
        public AccpacSession Session { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false without touching the current session when Session is already set, so
        /// callers must Logoff first.
        /// </summary>
        public bool Login(string CompanyId)
        {
            // If already connected, return 
            if (Session != null)
            {
                LastLoginError = "Internal error.  Already logged in.";
                return false;
            }

            try
            {
                // Login into the Accpac ERP databases
                Session = new AccpacSession();

                Session.Init("", "XX", "XX9999", "56A");

                // Opens with the current time as the session date; an exception from Init or Open
                // lands in the catch below.
                Session.Open(_UserId, _Password, CompanyId, DateTime.Now, 1, "");
                LastLoginError = string.Empty;
            }

            catch (Exception Ex)
            {
                // Release clears the half-built Session; otherwise the null check above would
                // reject every later Login.
                Release();
                LastLoginError = Ex.Message;
                return false;
            }
            return true;
        }

        // Log off the current session
        public void Logoff()
        {
            Release();
        }

        #endregion // Methods

        #region Private Members
        private string _UserId;
        private string _Password;

        // Private members
        private AccpacDBLink _companyDbLink;
        public AccpacDBLink CompanyDbLink
        {
            get
            {
                // Opened at most once per session and only while it is open; returns null before
                // Login or after Logoff.
                if (_companyDbLink == null && Session != null && Session.IsOpened)
                {
                    _companyDbLink = Session.OpenDBLink(tagDBLinkTypeEnum.DBLINK_COMPANY, tagDBLinkFlagsEnum.DBLINK_FLG_READWRITE);
                }
                return _companyDbLink;
            }
        }

        private AccpacDBLink _systemDbLink;
        public AccpacDBLink SystemDbLink
        {
            get
            {
                if (_systemDbLink == null && Session != null && Session.IsOpened)
                {
                    _systemDbLink = Session.OpenDBLink(tagDBLinkTypeEnum.DBLINK_SYSTEM, tagDBLinkFlagsEnum.DBLINK_FLG_READWRITE);
                }
                return _systemDbLink;
            }
        }

        /// <summary>
        /// Links can only have been created while the session was open, so only the open branch
        /// closes them; a session that never opened is just freed. Clearing the fields lets the
        /// lazy getters reopen links after a new Login.
        /// </summary>
        private void Release()
        {
            // Release all the COM objects 
            if (Session != null && Session.IsOpened)
            {
                if (_companyDbLink != null)
                {
                    _companyDbLink.Close();
                    if (Marshal.IsComObject(_companyDbLink)) Marshal.FinalReleaseComObject(_companyDbLink);
                    _companyDbLink = null;
                }
                if (_systemDbLink != null)
                {
                    _systemDbLink.Close();
                    if (Marshal.IsComObject(_systemDbLink)) Marshal.FinalReleaseComObject(_systemDbLink);
                    _systemDbLink = null;
                }
                Session.Close();
                if (Marshal.IsComObject(Session)) Marshal.FinalReleaseComObject(Session);
            }
            else if (Session != null && Marshal.IsComObject(Session)) Marshal.FinalReleaseComObject(Session);
            Session = null;

        }
        #endregion // Private Members

        #region Applications

        public bool IsAppActive(string appid, string appVer = "")
        {
            if (Session == null)
            {
                return false;
            }
            // The first entry whose PgmID matches exactly (case-sensitive) and is installed
            // decides the result; later entries are not examined.
            AccpacActiveApp apps = CompanyDbLink.GetActiveApp();
            for (int i = 0; i < apps.Count; i++)
            {
                AccpacApplication app = apps.Item(i);
                if (app.PgmID.Equals(appid) && app.IsInstalled)
                {
                    // We found the app.
                    if (string.IsNullOrEmpty(appVer))
                        return true;  // no version to check

                    // Versions compare as case-insensitive strings, so with appVer "61A" an
                    // installed "62A" or "61A" returns true and "60A" returns false.
                    return string.Compare(app.PgmVer, appVer, StringComparison.InvariantCultureIgnoreCase) >= 0;
                }
            }
            // We obviously didn't find the app.
            return false;
        }
        /// <summary>
        /// Returns the same result as IsAppActive for every input, since a match already requires
        /// IsInstalled.
        /// </summary>
        public bool IsAppInstalled(string appid, string appVer = "")
        {
            if (Session == null)
            {
                return false;
            }
            AccpacActiveApp apps = CompanyDbLink.GetActiveApp();
            for (int i = 0; i < apps.Count; i++)
            {
                AccpacApplication app = apps.Item(i);
                if (app.PgmID.Equals(appid) && app.IsInstalled)
                {
                    if (string.IsNullOrEmpty(appVer))
                        return app.IsInstalled;

                    return app.IsInstalled && string.Compare(app.PgmVer, appVer, StringComparison.InvariantCultureIgnoreCase) >= 0;
                }
            }
            // We obviously didn't find the app.
            return false;
        }

        #endregion // Applications

    } // AccpacLink
} // LansaTra.AccpacAPI
