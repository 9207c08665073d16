namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// AS0003 - Record class for table A4WUSER
    /// </summary>
    public class A4WUSER
    {
        public const string ROTOID = "AS0003  ";

        #region Constants

        /// <summary>
        /// Key 1
        /// </summary>
        public const short KEY1 = 0;

        /// <summary>
        /// Idx of field USERID
        /// </summary>
        public const int IDX_USERID = 0;

        /// <summary>
        /// Idx of field USERNAME
        /// </summary>
        public const int IDX_USERNAME = 1;

        /// <summary>
        /// Idx of field PASSWORD
        /// </summary>
        public const int IDX_PASSWORD = 2;

        /// <summary>
        /// Idx of field ACCTTYPE
        /// </summary>
        public const int IDX_ACCTTYPE = 3;

        /// <summary>
        /// Idx of field ACCTSTATUS
        /// </summary>
        public const int IDX_ACCTSTATUS = 4;

        /// <summary>
        /// Idx of field LANGUAGE
        /// </summary>
        public const int IDX_LANGUAGE = 5;

        /// <summary>
        /// Idx of field LANGLIST
        /// </summary>
        public const int IDX_LANGLIST = 6;

        /// <summary>
        /// Idx of field CHNGEPASS
        /// </summary>
        public const int IDX_CHNGEPASS = 7;

        /// <summary>
        /// Idx of field NOCHNGPASS
        /// </summary>
        public const int IDX_NOCHNGPASS = 8;

        /// <summary>
        /// Idx of field PASSNOEXP
        /// </summary>
        public const int IDX_PASSNOEXP = 9;

        /// <summary>
        /// Idx of field DISABLED
        /// </summary>
        public const int IDX_DISABLED = 10;

        /// <summary>
        /// Idx of field LOCKEDOUT
        /// </summary>
        public const int IDX_LOCKEDOUT = 11;

        /// <summary>
        /// Idx of field RESTRICTED
        /// </summary>
        public const int IDX_RESTRICTED = 12;

        /// <summary>
        /// Idx of field OKMONDAY
        /// </summary>
        public const int IDX_OKMONDAY = 13;

        /// <summary>
        /// Idx of field OKTUESDAY
        /// </summary>
        public const int IDX_OKTUESDAY = 14;

        /// <summary>
        /// Idx of field OKWEDNESDY
        /// </summary>
        public const int IDX_OKWEDNESDY = 15;

        /// <summary>
        /// Idx of field OKTHURSDAY
        /// </summary>
        public const int IDX_OKTHURSDAY = 16;

        /// <summary>
        /// Idx of field OKFRIDAY
        /// </summary>
        public const int IDX_OKFRIDAY = 17;

        /// <summary>
        /// Idx of field OKSATURDAY
        /// </summary>
        public const int IDX_OKSATURDAY = 18;

        /// <summary>
        /// Idx of field OKSUNDAY
        /// </summary>
        public const int IDX_OKSUNDAY = 19;

        /// <summary>
        /// Idx of field TIMEBEGIN
        /// </summary>
        public const int IDX_TIMEBEGIN = 20;

        /// <summary>
        /// Idx of field TIMEEND
        /// </summary>
        public const int IDX_TIMEEND = 21;

        /// <summary>
        /// Idx of field AUTHMETH
        /// </summary>
        public const int IDX_AUTHMETH = 22;

        /// <summary>
        /// Idx of field WINDOMAIN
        /// </summary>
        public const int IDX_WINDOMAIN = 23;

        /// <summary>
        /// Idx of field WINUSER
        /// </summary>
        public const int IDX_WINUSER = 24;

        /// <summary>
        /// Idx of field PHONE
        /// </summary>
        public const int IDX_PHONE = 25;

        /// <summary>
        /// Idx of field EMAIL1
        /// </summary>
        public const int IDX_EMAIL1 = 26;

        /// <summary>
        /// Idx of field EMAIL2
        /// </summary>
        public const int IDX_EMAIL2 = 27;

        /// <summary>
        /// Idx of field ROLE
        /// </summary>
        public const int IDX_ROLE = 28;

        /// <summary>
        /// Idx of field OPTIN
        /// </summary>
        public const int IDX_OPTIN = 29;

        /// <summary>
        /// Idx of field LOCALEID
        /// </summary>
        public const int IDX_LOCALEID = 30;

        /// <summary>
        /// Idx of field LOCALELIST
        /// </summary>
        public const int IDX_LOCALELIST = 31;

        /// <summary>
        /// Idx of field O365USRNAM
        /// </summary>
        public const int IDX_O365USRNAM = 32;

        /// <summary>
        /// Idx of field RESERVELP
        /// </summary>
        public const int IDX_RESERVELP = 33;

        /// <summary>
        /// User is active
        /// </summary>
        public const ushort ACCTSTATUS_ACTIVE = 0;

        #endregion
    }
}
