/*
 * Stand-in for the Sage 300 COM API (AccpacCOMAPI): a session signed on as a user of the sample data
 * (site/users.txt), its database links, active applications, errors, and views over the sample
 * company tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Sage300.StandIn;

namespace AccpacCOMAPI
{
    public class AccpacSession
    {
        public bool IsOpened { get; private set; }
        public string CompanyID { get; private set; }
        public string UserID { get; private set; }
        public AccpacErrors Errors { get; private set; }

        public AccpacSession()
        {
            Errors = new AccpacErrors();
        }

        /// <summary>
        /// Init ignores its arguments in this stub, whereas the real session takes the calling
        /// application's identity from them.
        /// </summary>
        public void Init(string objectHandle, string appId, string programName, string appVersion)
        {
        }

        /// <summary>Signs on: the user must exist, be active and have this password, and the company must exist.</summary>
        public void Open(string userId, string password, string companyId, DateTime sessionDate, int flags, string reserved)
        {
            // The session date and flags are ignored here, while the real session uses the date as
            // its session date.
            var user = SampleData.Users().FirstOrDefault(f => f[0] == userId.Trim().ToUpperInvariant());
            if (user == null || user[2] != "0" || user[5] != password)
                throw Errors.Raise("Invalid Signon. The user ID or password is not valid.");
            if (!Directory.Exists(Path.Combine(SampleData.Root, "Company", companyId.Trim())))
                throw Errors.Raise("Company " + companyId + " does not exist.");
            CompanyID = companyId.Trim();
            UserID = user[0];
            IsOpened = true;
        }

        public AccpacDBLink OpenDBLink(tagDBLinkTypeEnum linkType, tagDBLinkFlagsEnum flags)
        {
            if (!IsOpened)
                throw Errors.Raise("The session is not open.");
            return new AccpacDBLink(this);
        }

        public void Close()
        {
            IsOpened = false;
        }
    }

    public class AccpacErrors
    {
        private readonly List<Tuple<string, tagErrorPriority>> _errors = new List<Tuple<string, tagErrorPriority>>();

        public int Count
        {
            get { return _errors.Count; }
        }

        internal Exception Raise(string message)
        {
            _errors.Add(Tuple.Create(message, tagErrorPriority.ERRPRI_ERROR));
            return new InvalidOperationException(message);
        }

        public void Get(int index, out string text, out tagErrorPriority priority, out string class1, out string class2, out string classId, out int code)
        {
            text = _errors[index].Item1;
            priority = _errors[index].Item2;
            class1 = class2 = classId = string.Empty;
            code = 0;
        }

        public void Clear()
        {
            _errors.Clear();
        }
    }

    public class AccpacDBLink
    {
        private readonly AccpacSession _session;

        internal AccpacDBLink(AccpacSession session)
        {
            _session = session;
        }

        public void OpenView(string viewId, out AccpacView view)
        {
            view = new AccpacView(_session, new ViewCursor(_session.CompanyID, _session.UserID, ViewDefinition.Get(viewId)));
        }

        public AccpacActiveApp GetActiveApp()
        {
            return new AccpacActiveApp(SampleData.Load(_session.CompanyID, "CSAPP"));
        }

        /// <summary>
        /// Close does nothing here, unlike the real link, which releases the database link.
        /// </summary>
        public void Close()
        {
        }
    }

    public class AccpacActiveApp
    {
        private readonly List<JObject> _apps;

        internal AccpacActiveApp(List<JObject> apps)
        {
            _apps = apps;
        }

        public int Count
        {
            get { return _apps.Count; }
        }

        public AccpacApplication Item(int index)
        {
            return new AccpacApplication
            {
                PgmID = (string)_apps[index]["Selector"],
                PgmVer = (string)_apps[index]["AppVersion"],
                IsInstalled = (bool)_apps[index]["IsInstalled"]
            };
        }
    }

    public class AccpacApplication
    {
        public string PgmID { get; internal set; }
        public string PgmVer { get; internal set; }
        public bool IsInstalled { get; internal set; }
    }
}
