namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// AS0020 - Record class for table ASORGS
    /// </summary>
    public class ASORGS
    {
        public const string ROTOID = "AS0020  ";

        #region Constants

        /// <summary>
        /// Key 1
        /// </summary>
        public const short KEY1 = 0;

        /// <summary>
        /// Idx of field ORGID
        /// </summary>
        public const int IDX_ORGID = 0;

        /// <summary>
        /// Idx of field DESC
        /// </summary>
        public const int IDX_DESC = 1;

        /// <summary>
        /// Idx of field ORGTYPE
        /// </summary>
        public const int IDX_ORGTYPE = 2;

        /// <summary>
        /// Idx of field SYSORGID
        /// </summary>
        public const int IDX_SYSORGID = 3;

        /// <summary>
        /// Idx of field DRIVERID
        /// </summary>
        public const int IDX_DRIVERID = 4;

        /// <summary>
        /// Idx of field DATABASE
        /// </summary>
        public const int IDX_DATABASE = 5;

        /// <summary>
        /// Idx of field SECLEVEL
        /// </summary>
        public const int IDX_SECLEVEL = 6;

        /// <summary>
        /// Idx of field SIGNONID
        /// </summary>
        public const int IDX_SIGNONID = 7;

        /// <summary>
        /// Idx of field SIGNONPW
        /// </summary>
        public const int IDX_SIGNONPW = 8;

        /// <summary>
        /// Idx of field SECENABLED
        /// </summary>
        public const int IDX_SECENABLED = 9;

        /// <summary>
        /// Idx of field STATUS
        /// </summary>
        public const int IDX_STATUS = 10;

        /// <summary>
        /// Length of field SIGNONPW
        /// </summary>
        public const ushort LEN_SIGNONPW = 64;

        /// <summary>
        /// Company organization
        /// </summary>
        public const ushort ORGTYPE_COMPANY = 1;

        #endregion
    }
}
