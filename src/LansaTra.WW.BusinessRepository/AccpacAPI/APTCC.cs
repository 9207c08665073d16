using System;

namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// Defines the Accpac-AP Cheque master file (APTCC.KEY)
    /// </summary>
    public class APTCC
    {
        /// <summary>
        /// File name of this structure
        /// </summary>
        public const string ROTOID = "AP0170  ";

        /// <summary>
        /// Index to batch type
        /// </summary>
        public const int IDX_BTCHTYPE = 1;
        /// <summary>
        /// Index to batch number
        /// </summary>
        public const int IDX_CNTBTCH = 2;
        /// <summary>
        /// Index to entry number
        /// </summary>
        public const int IDX_CNTENTR = 3;
        /// <summary>
        /// Index to line number
        /// </summary>
        public const int IDX_CNTLINE = 4;
        /// <summary>
        /// Index to document number
        /// </summary>
        public const int IDX_DOCNBR = 5;
        /// <summary>
        /// Index to text description
        /// </summary>
        public const int IDX_TEXTDESC = 6;
        /// <summary>
        /// Index to cheque comment
        /// </summary>
        public const int IDX_TEXTREF = 7;
        /// <summary>
        /// Index to amount account company
        /// </summary>
        public const int IDX_AMTACCTC = 8;
        /// <summary>
        /// Index to amount account home
        /// </summary>
        public const int IDX_AMTACCHC = 9;
    }
}
