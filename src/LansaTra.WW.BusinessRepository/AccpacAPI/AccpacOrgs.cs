using System;
using System.Runtime.InteropServices;

using AccpacCOMAPI;
using LansaTra.AccpacAPI;
using System.Text.RegularExpressions;

namespace LansaTra.AccpacAPI
{
    // The Org aka Org being returned as a result of a get.
    public class Org
    {
        public string OrgID;           
        public string Description;      
        public string SystemOrgID;     
        public string ServerName;      
        public string DatabaseName;   
        public string SignonID;        
        public ushort OrgType;
    }

    // Accpac OrganizationData wrapper.
    public class AccpacOrgs
    {

        // structure to  handle interop with win32 DLL
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        internal struct AccpacOrg
        {
            public UInt16 wSizeOrg;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_ORGID)]
            public byte[] bOrgID;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_ORGDESC)]
            public byte[] bDesc;

            public UInt16 wOrgType;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_ORGID)]
            public byte[] bSystemOrgID;

            public UInt16 wDriverID;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_DB)]
            public byte[] bDatabase;

            public UInt16 wSecLevel;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_DBUSER)]
            public byte[] bSignonID;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_DBPWD)]
            public byte[] bSignonPW;

            public UInt16 fSecEnabled;

            public UInt16 wStatus;
        } // AccpacOrg

        public AccpacOrgs()
        {
            // Initialize the internal structure
            _org = new AccpacOrg();
            _handleOrg = IntPtr.Zero;
            _Server = string.Empty;

        } // AccpacOrgs

        // Opens the organization data collection database.
        public int Open()
        {
            // Do not allow nested opens
            if (_handleOrg != IntPtr.Zero)
            {
                return 0;
            }
            return orgOpen(0, out _handleOrg);

        }  // Open

        public int Close()
        {
            int l_nRetVal = 0;
            if (_handleOrg != IntPtr.Zero)
            {
                l_nRetVal = orgClose(_handleOrg);
                if (l_nRetVal == 0)
                {
                    _handleOrg = IntPtr.Zero;
                }
            }
            return l_nRetVal;
        } // Close

        private int Get()
        {
            _org.wSizeOrg = (ushort)(Marshal.SizeOf(typeof(AccpacOrg)));
            int l_nRetVal = orgGet(_handleOrg, ref _org);
            if (l_nRetVal == 0)
            {

                if (DriverID != AccpacOrgs.DBDRVR_ID_SQLS)
                {
                    return ERR_COULD_NOT_FIND_ORG_INFO;
                }

                // Unpack the database string    
                if (!UnpackDatabase())
                {
                    l_nRetVal = ERR_ASSERTION_FAILED;
                }
            }
            return l_nRetVal;

        } // Get

        public int Get(string sOrgID)
        {
            SetOrgID(sOrgID);
            return this.Get();
        }

        private int GetGE()
        {
            _org.wSizeOrg = (ushort)(Marshal.SizeOf(typeof(AccpacOrg)));
            int l_nRetVal = orgGetGE(_handleOrg, ref _org);
            while (l_nRetVal == 0)
            {
                // Currently only SQL server is supported.
                if (DriverID == AccpacOrgs.DBDRVR_ID_SQLS)
                    break;

                // otherwise, skip this database and call get next
                l_nRetVal = orgGetNext(_handleOrg, ref _org);
            }
            if ((0 == l_nRetVal) && (!UnpackDatabase()))
            {
                l_nRetVal = ERR_ASSERTION_FAILED;
            }
            return l_nRetVal;
        } // GetGE

        public int GetGE(string sOrgID)
        {
            this.SetOrgID(sOrgID);
            return GetGE();
        }

        public int GetNext()
        {
            _org.wSizeOrg = (ushort)(Marshal.SizeOf(typeof(AccpacOrg)));
            int l_nRetVal = orgGetNext(_handleOrg, ref _org);
            if ((0 == l_nRetVal) && (!UnpackDatabase()))
            {
                l_nRetVal = ERR_ASSERTION_FAILED;
            }
            return l_nRetVal;
        } // GetNext

        public int Insert()
        {
            if (!PackDatabase())
            {
                return ERR_ASSERTION_FAILED;
            }
            _org.wSizeOrg = (ushort)(Marshal.SizeOf(typeof(AccpacOrg)));
            return orgInsert(_handleOrg, ref _org);
        } // Insert

        public int Update()
        {
            if (!PackDatabase())
            {
                return ERR_ASSERTION_FAILED;
            }
            _org.wSizeOrg = (ushort)(Marshal.SizeOf(typeof(AccpacOrg)));
            return orgUpdate(_handleOrg, ref _org);
        } // Update

        public int Delete()
        {
            _org.wSizeOrg = (ushort)(Marshal.SizeOf(typeof(AccpacOrg)));
            return orgDelete(_handleOrg, ref _org);
        } // Delete

        //query/set/property section.
        private string GetOrgID()
        {
            string value = Encode.MultiByteToString(_org.bOrgID);
            return value.TrimEnd();
        } // GetOrgID

        private void SetOrgID(string value)
        {
            _org.bOrgID = Encode.StringToMultiByte(value + new string(' ', SIZEOF_ORGID - value.Length));
        } // SetOrgID

        public string OrgID
        {
            get { return GetOrgID(); }
            set { SetOrgID(value); }
        } // OrgID

        private string GetDescription()
        {
            return Encode.MultiByteToString(_org.bDesc).TrimEnd(' ');
        } // GetDescription

        private void SetDescription(string value)
        {
            _org.bDesc = Encode.StringToMultiByte(value.PadRight(SIZEOF_ORGDESC).Substring(0, SIZEOF_ORGDESC));
        } // SetDescription

        public string Description
        {
            get { return GetDescription(); }
            set { SetDescription(value); }
        } // Description

        public ushort Type
        {
            get { return _org.wOrgType; }
            set { _org.wOrgType = value; }
        } // Type

        private string GetSystemOrgID()
        {
            return Encode.MultiByteToString(_org.bSystemOrgID).TrimEnd(' ');
        } // GetSystemOrgID

        private void SetSystemOrgID(string value)
        {
            _org.bSystemOrgID = Encode.StringToMultiByte(value + new string(' ', SIZEOF_ORGID - value.Length));
        } // SetSystemOrgID

        public string SystemOrgID
        {
            get { return GetSystemOrgID(); }
            set { SetSystemOrgID(value); }
        } // SystemOrgID

        public ushort DriverID
        {
            get { return _org.wDriverID; }
            set { _org.wDriverID = value; }
        } // DriverID

        // If the server is local, then it may be referred to by a dot (.)
        // The DSN is not the server.
        // Unpacks the database string into the server,dsn,and database.
        private bool UnpackDatabase()
        {
            _Server = string.Empty;
            _DSN = string.Empty;
            _Database = string.Empty;

            string value = Encode.MultiByteToString(_org.bDatabase);
            int l_index = value.IndexOf('\0');
            if (l_index > -1)
            {
                value = value.Substring(0, l_index);
            }
            switch (_org.wDriverID)
            {
                case DBDRVR_ID_BTRV: //Pervasive.SQL

                    // Unpack the server and database
                    String[] l_tokens = value.Split('.');
                    if (l_tokens.Length != 2)
                        return false;

                    _Server = l_tokens[0];
                    _DSN = l_tokens[1];
                    _Database = _DSN; // same as dsn on pervasive

                    break;

                case DBDRVR_ID_SQLS: //Microsoft SQL Server

                    // at one time, db may have assumed same as dsn, 
                    // but with sql server 2000, db is always provided.


                    // Unpack the server and database
                    if (value.Contains(".."))
                    {
                        // using an ad-hoc connection "server..database"
                        string[] l_adhocTokens = Regex.Split(value, Regex.Escape(".."));
                        if (l_adhocTokens.Length != 2)
                            return false;

                        _Server = l_adhocTokens[0];
                        _Database = l_adhocTokens[1];
                    }
                    else
                    {
                        // using a dsn odbc style connection ".dsn.database"
                        String[] l_dsnTokens = value.Split('.');
                        if (l_dsnTokens.Length != 3)
                            return false;
                        _DSN = l_dsnTokens[1];
                        _Database = l_dsnTokens[2];
                    }

                    break;

                default:
                    return false;
            } // switch

            return true;

        } // UnpackDatabase

        // Packs server, dsn, and database into a database string
        // If server is empty, a .odbc connection is used through dsn
        private bool PackDatabase()
        {
            string value;
            switch (_org.wDriverID)
            {
                case AccpacOrgs.DBDRVR_ID_BTRV:

                    // Pack the server and dsn
                    value = string.Format("{0}.{1}", _Server, _DSN);
                    value += new string('\0', SIZEOF_DB - value.Length);
                    break;

                case AccpacOrgs.DBDRVR_ID_SQLS:

                    // pack the server and database
                    if (_Server.Length == 0)
                        // using an DSN connection ".dsn.database"
                        value = string.Format(".{0}.{1}", _DSN, _Database);
                    else
                        // use ad-hoc connection  "server..database"
                        value = string.Format("{0}..{1}", _Server, _Database);

                    value += new string('\0', SIZEOF_DB - value.Length);
                    break;

                default:
                    return false;
            }

            _org.bDatabase = Encode.StringToMultiByte(value);
            return true;
        } // PackDatabase

        // This class does not get the database port.  For security reasons.

        // Get/set the database server property
        public string DSN
        {
            get { return _DSN; }
            set { _DSN = value; }
        } // DSN

        public string Server
        {
            get { return _Server; }
            set { _Server = value; }
        } // Server

        public string Database
        {
            get { return _Database; }
            set { _Database = value; }
        } // Database

        public ushort SecurityLevel
        {
            get { return _org.wSecLevel; }
            set { _org.wSecLevel = value; }
        } // SecurityLevel

        private string GetSignonID()
        {
            return Encode.MultiByteToString(_org.bSignonID).TrimEnd(' ');
        } // GetSignonID

        private void SetSignonID(string value)
        {
            _org.bSignonID = Encode.StringToMultiByte(value + new string(' ', SIZEOF_DBUSER - value.Length));
        } // SetSignonID

        public string SignonID
        {
            get { return GetSignonID(); }
            set { SetSignonID(value); }
        } // SignonID

        private byte[] GetPassword()
        {
            return _org.bSignonPW;
        } // GetPassword

        private void SetPassword(byte[] value)
        {
            byte[] theBytes = new byte[SIZEOF_DBPWD];
            for (int i = 0; i < SIZEOF_DBPWD; i++)
            {
                if (i < value.Length)
                {
                    theBytes[i] = value[i];
                }
                else
                {
                    theBytes[i] = 0;
                }
            }
            _org.bSignonPW = theBytes;
        } // SetPassword

        public byte[] Password
        {
            get { return GetPassword(); }
            set { SetPassword(value); }
        } // Password

        public bool SecurityEnabled
        {
            get { return _org.fSecEnabled != 0; }
            set { _org.fSecEnabled = (ushort)(value ? 1 : 0); }
        } // SecurityEnabled

        public ushort Status
        {
            get { return _org.wStatus; }
            set { _org.wStatus = value; }
        } // Status

        public string ServerType
        {
            get
            {
                switch (_org.wDriverID)
                {
                    case AccpacOrgs.DBDRVR_ID_BTRV:
                        return "Pervasive.SQL";
                    case AccpacOrgs.DBDRVR_ID_SQLS:
                        return "Microsoft SQL Server";
                    default:
                        return "Unknown";
                }
            }


        } // ServerType

        ~AccpacOrgs()
        {
            // Do nothing if orgs close has been called properly.
            if (_handleOrg == IntPtr.Zero)
            {
                return;
            }
            orgClose(_handleOrg);
            _handleOrg = IntPtr.Zero;
        } //Destructor

        // Private members for AccpacOrgs

        // sizeof its in definitions
        public const ushort SIZEOF_ORGID = 6;
        public const ushort SIZEOF_ORGDESC = 60;
        public const ushort SIZEOF_DB = 260;
        public const ushort SIZEOF_DBUSER = 128;
        public const ushort SIZEOF_DBPWD = 64;

        // ORG KEYs for GetGE
        public const ushort SYSTEM = 0;
        public const ushort COMPANY = 1;

        // DBDRVRDB driver IDs
        private const ushort DBDRVR_ID_BTRV = 0x0000; //Pervasive.SQL
        private const ushort DBDRVR_ID_SQLS = 0x0002; //Microsoft SQL Server

        // Error codes returned by this wrapper
        private const int ERR_COULD_NOT_FIND_ORG_INFO = 51;
        private const int ERR_ASSERTION_FAILED = 8;

        AccpacOrg _org;   // Internal structure
        string _Server;   // SQL SERVER
        string _DSN;      // DATA SOURCE
        string _Database; // DATABASE NAME

        IntPtr _handleOrg;

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgOpen(int reserved, out IntPtr handle);    // Opens the data source
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgClose(IntPtr handle);                 // Closes  the organizationt  data source
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgGet(IntPtr handle, ref AccpacOrg org);      // Gets org
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgGetGE(IntPtr handle, ref AccpacOrg org);  // Greater than org
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgGetNext(IntPtr handle, ref AccpacOrg org);    // Gets next
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgInsert(IntPtr handle, ref AccpacOrg org);     // inserts org
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgUpdate(IntPtr handle, ref AccpacOrg org); // update org
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern int orgDelete(IntPtr handle, ref AccpacOrg org); // deletes org

    } // class AccpacOrgs
} // namespace LansaTra.AccpacAPI

// AccpacOrgs
