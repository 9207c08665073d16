using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LansaTra.AccpacAPI
{
    public class AccpacUser
    {
        #region Structures
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct UserStruct
        {
            public ushort wSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_USERID)]
            public byte[] bUserID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_USERNAME)]
            public byte[] bUserName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] bBufUnused; //8 bytes
            public ushort wAcctType;
            public ushort wAcctStatus;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_LANGID)]
            public byte[] bLanguageID;
        }
        #endregion

        #region Constants
        public const ushort SIZEOF_USERID = 8;
        public const ushort SIZEOF_USERNAME = 60;
        public const ushort SIZEOF_LANGID = 3;

        public const ushort SIZEOF_WINDOWS_USER = 256;
        public const ushort SIZEOF_WINDOWS_DOMAIN = 256;
        public const ushort SIZEOF_WINDOWS_PASSWORD = 256;

        public const ushort SIZEOF_PHONE_NUMBER = 30;
        public const ushort SIZEOF_EMAIL = 50;

        public const ushort USERTYPE_USER = 0;
        public const ushort USERTYPE_ADMIN = 1;
        public const ushort USERTYPE_TIMECARD = 2;

        public const ushort USERSSTATUS_ACTIVE = 0;
        public const ushort USERSSTATUS_INACTIVE = 1;

        public const int ISAM_FILENOTFOUND = 23;
        public const int ISAM_NOTFOUND = 28;

        public const int ISAM_EOF = 29;
        public const int ISAM_BUFFERSIZE = 37;
        #endregion

        #region Member Variables
        private UserStruct _user; //The buffer
        private User2Struct _user2; //The buffer
        private uint _handleUser; //user handle
        private const int MODE_SHARED = 0;
        private int _handleUser2; //second user file handle
        private string _sharedDataFolder;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sSharedDataFolder">The shared data folder of Sage ACCPAC.</param>
        public AccpacUser(string sSharedDataFolder)
        {
            _sharedDataFolder = sSharedDataFolder;
            _user = new UserStruct();
            _user2 = new User2Struct();
            _handleUser = 0;
            _handleUser2 = 0;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~AccpacUser()
        {
            if (_handleUser != 0)
            {
                usrClose(_handleUser);
                _handleUser = 0;
            }
            if (_handleUser2 != 0)
            {
                isamClose(_handleUser2);
                _handleUser2 = 0;
            }
        }
        #endregion

        #region Public API
        /// <summary>
        /// Open the AccpacUser object.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int Open()
        {
            try
            {
                int iRetVal = 0;

                if (_handleUser == 0)
                {
                    iRetVal = usrOpen(0, ref _handleUser);
                    if (iRetVal == 0)
                    {
                        iRetVal = isamOpen(Path.Combine(_sharedDataFolder, @"site\users2"), MODE_SHARED, ref _handleUser2);

                        if (iRetVal != 0)
                        {
                            usrClose(_handleUser);
                            _handleUser = 0;
                        }
                    }
                }

                return iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Close the AccpacUser object.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int Close()
        {
            try
            {
                int iRetVal = 0;

                if (_handleUser != 0)
                {
                    iRetVal = usrClose(_handleUser);
                    if (iRetVal == 0)
                    {
                        _handleUser = 0;
                    }
                }

                if (_handleUser2 != 0)
                {
                    iRetVal = isamClose(_handleUser2);

                    if (iRetVal == 0)
                    {
                        _handleUser2 = 0;
                    }
                }

                return iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of current record being viewed.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int Get()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                int iRetVal = usrGet(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of the specified record.
        /// </summary>
        /// <param name="sUserId">The User Id.</param>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int Get(string sUserId)
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                UserID = sUserId;
                int iRetVal = usrGet(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of the record whose key is equal to or greater then
        /// the user key.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int GetGE()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                int iRetVal = usrGetGE(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of the record whose key is equal to or greater then
        /// the specified user key.
        /// </summary>
        /// <param name="sUserId">The User Id.</param>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int GetGE(string sUserId)
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                UserID = sUserId;
                int iRetVal = usrGetGE(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of the record whose key is equal to or less then
        /// the user key.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int GetLE()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                int iRetVal = usrGetLE(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of the record whose key is equal to or less then
        /// the specified user key.
        /// </summary>
        /// <param name="sUserId">The User Id.</param>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int GetLE(string sUserId)
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                UserID = sUserId;
                int iRetVal = usrGetLE(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of the record whose key is greater than the user key.
        /// </summary>
        /// <returns>0 on success, non-zero on failure (e.g. EOF).</returns>
        public int GetNext()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                int iRetVal = usrGetNext(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the data of the record whose key is smaller than the user key.
        /// </summary>
        /// <returns>0 on success, non-zero on failure (e.g. BOF).</returns>
        public int GetPrev()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                int iRetVal = usrGetPrev(_handleUser, ref _user);
                return 0 == iRetVal ? User2Get() : iRetVal;
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Insert a new record.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int Insert()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                return usrInsert(_handleUser, ref _user);
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Change the contents of current record being viewed.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int Update()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                return usrUpdate(_handleUser, ref _user);
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Delete the contents of current record being viewed.
        /// </summary>
        /// <returns>0 on success, non-zero on failure.</returns>
        public int Delete()
        {
            try
            {
                _user.wSize = (ushort)Marshal.SizeOf(typeof(UserStruct));
                return usrDelete(_handleUser, ref _user);
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Validate UserId and password.
        /// </summary>
        /// <param name="sUserId">The User Id.</param>
        /// <param name="sPassword">The password.</param>
        /// <returns>0 on success, non-zero on failure (invalid password).</returns>
        public static int Validate(string sUserId, string sPassword)
        {
            byte[] byUserId = Encode.StringToMultiByte(sUserId + new string(' ', SIZEOF_USERID - sUserId.Length));
            byte[] byPassword = Encode.StringToMultiByte(sPassword + new string(' ', SIZEOF_USERID * 8 - sPassword.Length));

            IntPtr pUserId = Marshal.AllocHGlobal(byUserId.Length);
            IntPtr pPassword = Marshal.AllocHGlobal(byPassword.Length);

            try
            {
                Marshal.Copy(byUserId, 0, pUserId, byUserId.Length);
                Marshal.Copy(byPassword, 0, pPassword, byPassword.Length);
                return usrValidate(0, pUserId, pPassword);
            }
            catch
            {
                return -1;
            }
            finally
            {
                Marshal.FreeHGlobal(pUserId);
                Marshal.FreeHGlobal(pPassword);
            }
        }

        /// <summary>
        /// Validate Windows UserId and password.
        /// </summary>
        /// <param name="sDomain">The Windows Domain.</param>
        /// <param name="sWindowsUserId">The Windows User Id.</param>
        /// <param name="sPassword">The password.</param>
        /// <returns>0 on success, non-zero on failure (invalid password).</returns>
        public static int ValidateWinUser(string sDomain, string sWindowsUserId, string sPassword)
        {
            if (Environment.UserName.Equals(sWindowsUserId, StringComparison.CurrentCultureIgnoreCase) &&
                Environment.UserDomainName.Equals(sDomain, StringComparison.CurrentCultureIgnoreCase))
            {
                return 0;
            }

            byte[] byWindowsDomain = Encode.StringToMultiByte(sDomain + new string(' ', SIZEOF_WINDOWS_DOMAIN - sDomain.Length));
            byte[] byWindowsUserId = Encode.StringToMultiByte(sWindowsUserId + new string(' ', SIZEOF_WINDOWS_USER - sWindowsUserId.Length));
            byte[] byPassword = Encode.StringToMultiByte(sPassword + new string(' ', SIZEOF_WINDOWS_PASSWORD - sPassword.Length));

            IntPtr pDomain = Marshal.AllocHGlobal(byWindowsDomain.Length);
            IntPtr pWindowsUserId = Marshal.AllocHGlobal(byWindowsUserId.Length);
            IntPtr pPassword = Marshal.AllocHGlobal(byPassword.Length);

            try
            {
                Marshal.Copy(byWindowsDomain, 0, pDomain, byWindowsDomain.Length);
                Marshal.Copy(byWindowsUserId, 0, pWindowsUserId, byWindowsUserId.Length);
                Marshal.Copy(byPassword, 0, pPassword, byPassword.Length);
                return usrValidateWinUser(0, pDomain, pWindowsUserId, pPassword);
            }
            catch
            {
                return -1;
            }
            finally
            {
                Marshal.FreeHGlobal(pDomain);
                Marshal.FreeHGlobal(pWindowsUserId);
                Marshal.FreeHGlobal(pPassword);
            }
        }

        /// <summary>
        /// Gets the User Id mapped to a Windows user.
        /// </summary>
        /// <param name="sDomain">The Windows Domain.</param>
        /// <param name="sWindowsUserId">The Windows User Id.</param>
        /// <param name="sUserId">The User Id.</param>
        /// <returns>0 on success, non-zero on failure.</returns>
        public static int GetUserID(string sDomain, string sWindowsUserId, out string sUserId)
        {
            byte[] byWindowsDomain = Encode.StringToMultiByte(sDomain + new string(' ', SIZEOF_WINDOWS_DOMAIN - sDomain.Length));
            byte[] byWindowsUserId = Encode.StringToMultiByte(sWindowsUserId + new string(' ', SIZEOF_WINDOWS_USER - sWindowsUserId.Length));
            byte[] byUserId = Encode.StringToMultiByte(new string(' ', SIZEOF_USERID));

            IntPtr pDomain = Marshal.AllocHGlobal(byWindowsDomain.Length);
            IntPtr pWindowsUserId = Marshal.AllocHGlobal(byWindowsUserId.Length);
            IntPtr pUserId = Marshal.AllocHGlobal(byUserId.Length);

            try
            {
                Marshal.Copy(byWindowsDomain, 0, pDomain, byWindowsDomain.Length);
                Marshal.Copy(byWindowsUserId, 0, pWindowsUserId, byWindowsUserId.Length);
                Marshal.Copy(byUserId, 0, pUserId, byUserId.Length);
                int iRetVal = usrGetUserID(0, pDomain, pWindowsUserId, pUserId);
                if (0 == iRetVal)
                {
                    for (int i = 0; i < byUserId.Length; i++)
                    {
                        byUserId[i] = Marshal.ReadByte(pUserId, i);
                    }
                    sUserId = Encode.MultiByteToString(byUserId).TrimEnd();
                }
                else
                {
                    sUserId = string.Empty;
                }
                return iRetVal;
            }
            catch (DllNotFoundException)
            {
                sUserId = string.Empty;
                return -1;
            }
            finally
            {
                Marshal.FreeHGlobal(pDomain);
                Marshal.FreeHGlobal(pWindowsUserId);
                Marshal.FreeHGlobal(pUserId);
            }
        }

        /// <summary>
        /// Check if user is disabled
        /// </summary>
        /// <param name="sUserId">The User Id.</param>
        /// <returns>1 if disabled, 0 if not, -1 if the library is missing.</returns>
        public static int Disabled(string sUserId)
        {
            byte[] byUserId = Encode.StringToMultiByte(sUserId + new string(' ', SIZEOF_USERID - sUserId.Length));
            IntPtr pUserId = Marshal.AllocHGlobal(byUserId.Length);

            try
            {
                Marshal.Copy(byUserId, 0, pUserId, byUserId.Length);
                return usrDisabled(pUserId);
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
            finally
            {
                Marshal.FreeHGlobal(pUserId);
            }
        }
        #endregion

        #region Public API Properties
        /// <summary>
        /// Gets or sets the User Id.
        /// </summary>
        public string UserID
        {
            get { return Encode.MultiByteToString(_user.bUserID).TrimEnd(); }
            set { _user.bUserID = Encode.StringToMultiByte(value + new string(' ', SIZEOF_USERID - value.Length)); }
        }

        /// <summary>
        /// Gets the User Name.
        /// </summary>
        public string UserName
        {
            get { return Encode.MultiByteToString(_user.bUserName).TrimEnd(); }
        }

        /// <summary>
        /// Gets the Account Type.
        /// </summary>
        public ushort AccountType
        {
            get { return _user.wAcctType; }
        }

        /// <summary>
        /// Gets the Status.
        /// </summary>
        public ushort Status
        {
            get { return _user.wAcctStatus; }
        }

        /// <summary>
        /// Gets the Language.
        /// </summary>
        public string Language
        {
            get { return Encode.MultiByteToString(_user.bLanguageID).TrimEnd(); }
        }

        /// <summary>
        /// Gets the Phone Number.
        /// </summary>
        public string PhoneNumber
        {
            get { return Encode.MultiByteToString(_user2.bPhoneNumber).TrimEnd(); }
        }

        /// <summary>
        /// Gets whether user receives email.
        /// </summary>
        public bool ReceivesEmail
        {
            get { return _user2.wReceivesEmail != 0; }
        }

        /// <summary>
        /// Gets Email 1.
        /// </summary>
        public string Email1
        {
            get { return Encode.MultiByteToString(_user2.bEmail1).TrimEnd(); }
        }

        /// <summary>
        /// Gets Email 2.
        /// </summary>
        public string Email2
        {
            get { return Encode.MultiByteToString(_user2.bEmail2).TrimEnd(); }
        }

        /// <summary>
        /// Check if there are Windows users configured
        /// </summary>
        /// <param name="bWindowsUsersExist">Windows Users Exist flag.</param>
        /// <returns>0 on success, non-zero on failure.</returns>
        public static int WindowsUsersExist(out bool bWindowsUsersExist)
        {
            try
            {
                bWindowsUsersExist = usrWinUsersExist(0) != 0;
                return 0;
            }
            catch (DllNotFoundException)
            {
                bWindowsUsersExist = false;
                return -1;
            }
        }
        #endregion

        #region Unmanaged API Declarations
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrOpen(int reserved, ref uint handle);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrClose(uint handle);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrGet(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrGetGE(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrGetNext(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrGetLE(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrGetPrev(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrInsert(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrUpdate(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrDelete(uint handle, ref UserStruct user);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrValidate(int reserved, IntPtr userid, IntPtr pw);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrWinUsersExist(int reserved);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrValidateWinUser(int reserved, IntPtr domain, IntPtr winuserid, IntPtr pw);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrGetUserID(int reserved, IntPtr domain, IntPtr winuserid, IntPtr userid);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int usrDisabled(IntPtr userid);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int isamOpen(string filename, int mode, ref int handle);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int isamClose(int handle);

        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        private static extern int isamGet(int handle, ref User2Struct user2, short keyno, ref short len, ref short recno, short lockrec);

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct User2Struct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_USERID)]
            public byte[] bUserID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public byte[] bPhoneNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
            public byte[] bEmail1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
            public byte[] bEmail2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
            public byte[] bFiller;
            public ushort wRole;
            public ushort wReceivesEmail;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10240)]
            public byte[] bFiller2;
        }
        #endregion

        #region Private Routines

        #region Conversion
        /// <summary>
        /// Gets the data of the second user file for the current user.
        /// Called by the Get functions.
        /// </summary>
        /// <returns>0 on success, non-zero if there is a system error
        /// (e.g. file missing). A missing record is not treated as a
        /// failure.</returns>
        private int User2Get()
        {
            _user2.bUserID = _user.bUserID;

            short iSize = (short)Marshal.SizeOf(typeof(User2Struct));
            short index = 0;
            int iRetVal = isamGet(_handleUser2, ref _user2, 0, ref iSize, ref index, 0);

            if (iRetVal != 0)
            {
                _user2.bPhoneNumber = Encode.StringToMultiByte(new string(' ', SIZEOF_PHONE_NUMBER));
                _user2.bEmail1 = Encode.StringToMultiByte(new string(' ', SIZEOF_EMAIL));
                _user2.bEmail2 = Encode.StringToMultiByte(new string(' ', SIZEOF_EMAIL));
                _user2.wReceivesEmail = 0;
                _user2.wRole = 0;
            }

            if (iRetVal == ISAM_NOTFOUND)
            {
                iRetVal = 0; //The record simply didn't exist, that is okay, other
                //errors have to be returned.
            }

            return iRetVal;
        }
        #endregion
        #endregion
    }
}
