using System;

namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// Defines the Accpac-AP Batch transaction header file (APBTA.KEY)
    /// </summary>
    public class APBTA
    {
        #region Public Constants
        /// <summary>
        /// File name of this structure
        /// </summary>
        public const string ROTOID = "AP0030  ";

        /// <summary>
        /// Index to payment type
        /// </summary>
        public const int IDX_PAYMTYPE = 1;
        /// <summary>
        /// Index to batch number
        /// </summary>
        public const int IDX_CNTBTCH = 2;
        /// <summary>
        ///  Index to batch date
        /// </summary>
        public const int IDX_DATEBTCH = 3;
        /// <summary>
        /// Index to batch description
        /// </summary>
        public const int IDX_BATCHDESC = 4;
        /// <summary>
        /// Index to number of entries
        /// </summary>
        public const int IDX_CNTENTER = 5;
        /// <summary>
        /// Index to amount entered
        /// </summary>
        public const int IDX_AMTENTER = 6;
        /// <summary>
        /// Index to batch type
        /// </summary>
        public const int IDX_BATCHTYPE = 7;
        /// <summary>
        /// Index to batch status
        /// </summary>
        public const int IDX_BATCHSTAT = 8;
        /// <summary>
        /// Index to bank ID
        /// </summary>
        public const int IDX_IDBANK = 9;
        /// <summary>
        /// Index to print deposit slip flag
        /// </summary>
        public const int IDX_SWPRTDEP = 10;
        /// <summary>
        /// Index to currency code
        /// </summary>
        public const int IDX_CODECURN = 11;
        /// <summary>
        /// Index to rate date
        /// </summary>
        public const int IDX_DATERATE = 12;
        /// <summary>
        /// Index to control listing for mit
        /// </summary>
        public const int IDX_CNTLSTRMIT = 13;
        /// <summary>
        /// Index to rate type
        /// </summary>
        public const int IDX_RATETYPE = 14;
        /// <summary>
        /// Index to exchange rate
        /// </summary>
        public const int IDX_RATEEXCHHC = 15;
        /// <summary>
        /// Index to highest deposit number
        /// </summary>
        public const int IDX_CNTDEPNBR = 16;
        /// <summary>
        /// Index to highest deposit sequence
        /// </summary>
        public const int IDX_CNTDEPSEQ = 17;
        /// <summary>
        /// Index to functional total amount
        /// </summary>
        public const int IDX_FUNCAMOUNT = 18;
        /// <summary>
        /// Index to posting sequence number
        /// </summary>
        public const int IDX_POSTSEQNBR = 19;
        /// <summary>
        /// Index to number of errors
        /// </summary>
        public const int IDX_NBRERRORS = 20;
        /// <summary>
        /// Index to date last edited
        /// </summary>
        public const int IDX_DATELSTEDT = 21;
        /// <summary>
        /// Index to cheque type
        /// </summary>
        public const int IDX_CODECHKTYP = 22;
        /// <summary>
        /// Index to payment form
        /// </summary>
        public const int IDX_PAYMFORM = 23;
        /// <summary>
        /// Index to batch editing flag
        /// </summary>
        public const int IDX_SWBTCHEDIT = 24;
        /// <summary>
        /// Index to pre-check register flag
        /// </summary>
        public const int IDX_SWPRECHKRG = 25;
        /// <summary>
        /// Index to number of checks to print
        /// </summary>
        public const int IDX_CNTCHKPRNT = 26;
        /// <summary>
        /// Index to number of reprints
        /// </summary>
        public const int IDX_CNTREAPPLY = 27;
        /// <summary>
        /// Index to printed flag
        /// </summary>
        public const int IDX_SWPRINTED = 28;
        /// <summary>
        /// Index to exchange operator
        /// </summary>
        public const int IDX_RATEOP = 29;
        /// <summary>
        /// Index to exchange rate flag
        /// </summary>
        public const int IDX_SWRATE = 30;
        /// <summary>
        /// Index to source application
        /// </summary>
        public const int IDX_SRCEAPPL = 31;
        /// <summary>
        /// Index to process command in view
        /// </summary>
        public const int IDX_PROCESSCMD = 32;

        /// <summary>
        /// Length of batch number
        /// </summary>
        public const int LEN_CNTBTCH = 5;
        #endregion

        #region Enumerated Types
        /// <summary>
        /// Table name
        /// </summary>
        public const string DBTABLE = "APBTA";

        /// <summary>
        /// Enumeration of payment type
        /// </summary>
        public const string PAYMTYPE_PAYMENT = "PY";
        /// <summary>
        /// Enumeration of payment type
        /// </summary>
        public const string PAYMTYPE_ADJUSTMENT = "AD";

        /// <summary>
        /// Enumeration of batch type, Entered record type
        /// </summary>
        public const short BATCHTYPE_ENTERED = 1;
        /// <summary>
        /// Enumeration of batch type, Imported record type
        /// </summary>
        public const short BATCHTYPE_IMPORTED = 2;
        /// <summary>
        /// Enumeration of batch type, Generated record type
        /// </summary>
        public const short BATCHTYPE_GENERATED = 3;
        /// <summary>
        /// Enumeration of batch type, System Check record type
        /// </summary>
        public const short BATCHTYPE_SYSTEMCHECK = 4;
        /// <summary>
        /// Enumeration of batch type, External record type
        /// </summary>
        public const short BATCHTYPE_EXTERNAL = 5;

        /// <summary>
        /// Enumeration of batch status, Open status
        /// </summary>
        public const short BATCHSTAT_OPEN = 1;
        /// <summary>
        /// Enumeration of batch status, Posted status
        /// </summary>
        public const short BATCHSTAT_POSTED = 3;
        /// <summary>
        /// Enumeration of batch status, Deleted status
        /// </summary>
        public const short BATCHSTAT_DELETED = 4;
        /// <summary>
        /// Enumeration of batch status, Post in Progress status
        /// </summary>
        public const short BATCHSTAT_POST_IN_PROGRESS = 5;
        /// <summary>
        /// Enumeration of batch status, Ready to Post status
        /// </summary>
        public const short BATCHSTAT_READY_TO_POST = 7;
        /// <summary>
        /// Enumeration of batch status, Check Creation in Progress status
        /// </summary>
        public const short BATCHSTAT_CHECK_CREATION_IN_PROGRESS = 8;

        /// <summary>
        /// Enumeration of process command, Unload batch from memory
        /// </summary>
        public const short PROCESSCMD_UNLOCK_BATCH = 0;
        /// <summary>
        /// Enumeration of process command, Lock batch in sharable mode
        /// </summary>
        public const short PROCESSCMD_LOCK_BATCH_SHARED = 1;
        /// <summary>
        /// Enumeration of process command, Lock batch in exclusive mode
        /// </summary>
        public const short PROCESSCMD_LOCK_BATCH_EXCLUSIVE = 2;
        #endregion
    }
}
