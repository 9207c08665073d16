/*
 * Supplies named constants and a small INI-file helper. Each of the seven constant classes pairs a
 * ROTOID string with integer IDX_ values, plus two LEN_ values and the RMITTYPE_ codes in APTCR,
 * so callers can use a name instead of a bare number. These classes hold no state, and their
 * constructors do nothing. IniFile keeps only a file path and passes every read, write, delete and
 * listing to the Windows profile-string functions in kernel32. Byte arrays are stored as Base64
 * text, and the name listings keep doubling their buffer until the whole list fits.
 */
namespace LansaTra.AccpacAPI {
    /// <summary>Class provinding some constants for ease of use with accpac</summary>
    public class APTCN {
        /// <summary>
        /// The value is kept exactly as written, trailing spaces included, so anything matching it
        /// must use all eight characters. The indexes below skip 5 and 10 to 12, so a number can't
        /// be worked out from a field's position in this list. Within each numbered series the
        /// values are consecutive: IDX_TAXCLASS1 = 13 gives IDX_TAXCLASS3 = 13 + 2 = 15.
        /// </summary>
        public const string ROTOID = "AP0032  ";
        
        /// <summary>
        /// Every class in this file starts its numbering at 1, not 0.
        /// </summary>
        public const int IDX_BATCHTYPE = 1;
        public const int IDX_CNTBTCH = 2;
        public const int IDX_CNTRMIT = 3;
        public const int IDX_CNTLINE = 4;
        public const int IDX_IDDISTCODE = 6;
        public const int IDX_IDACCT = 7;
        public const int IDX_GLREF = 8;
        public const int IDX_GLDESC = 9;
        public const int IDX_TAXCLASS1 = 13;
        public const int IDX_TAXCLASS2 = 14;
        public const int IDX_TAXCLASS3 = 15;
        public const int IDX_TAXCLASS4 = 16;
        public const int IDX_TAXCLASS5 = 17;
        public const int IDX_SWTAXINCL1 = 18;
        public const int IDX_SWTAXINCL2 = 19;
        public const int IDX_SWTAXINCL3 = 20;
        public const int IDX_SWTAXINCL4 = 21;
        public const int IDX_SWTAXINCL5 = 22;
        /// <summary>
        /// The five-member tax groups repeat under the TC, RC and HC suffixes at different offsets.
        /// For example, TXAMT1TC is 33, TXAMT1RC is 59 and TXAMT1HC is 81, so the suffix must match
        /// the group wanted. Within a group, member n is at the first value plus n - 1; for
        /// TXBSEnTC, n = 4 gives 23 + 3 = 26.
        /// </summary>
        public const int IDX_TXBSE1TC = 23;
        public const int IDX_TXBSE2TC = 24;
        public const int IDX_TXBSE3TC = 25;
        public const int IDX_TXBSE4TC = 26;
        public const int IDX_TXBSE5TC = 27;
        public const int IDX_RATETAX1 = 28;
        public const int IDX_RATETAX2 = 29;
        public const int IDX_RATETAX3 = 30;
        public const int IDX_RATETAX4 = 31;
        public const int IDX_RATETAX5 = 32;
        public const int IDX_TXAMT1TC = 33;
        public const int IDX_TXAMT2TC = 34;
        public const int IDX_TXAMT3TC = 35;
        public const int IDX_TXAMT4TC = 36;
        public const int IDX_TXAMT5TC = 37;
        public const int IDX_TXTOTTC = 38;
        public const int IDX_AMTDISTTC = 39;
        public const int IDX_AMTNETTC = 40;
        /// <summary>
        /// These two HC values (41 and 42) come right after their TC counterparts at 39 and 40. The
        /// HC tax series, by contrast, starts much later, at 76.
        /// </summary>
        public const int IDX_AMTDISTHC = 41;
        public const int IDX_AMTNETHC = 42;
        public const int IDX_TXALLTC = 43;
        public const int IDX_TXALL1TC = 44;
        public const int IDX_TXALL2TC = 45;
        public const int IDX_TXALL3TC = 46;
        public const int IDX_TXALL4TC = 47;
        public const int IDX_TXALL5TC = 48;
        public const int IDX_TXREC1TC = 49;
        public const int IDX_TXREC2TC = 50;
        public const int IDX_TXREC3TC = 51;
        public const int IDX_TXREC4TC = 52;
        public const int IDX_TXREC5TC = 53;
        public const int IDX_TXEXP1TC = 54;
        public const int IDX_TXEXP2TC = 55;
        public const int IDX_TXEXP3TC = 56;
        public const int IDX_TXEXP4TC = 57;
        public const int IDX_TXEXP5TC = 58;
        public const int IDX_TXAMT1RC = 59;
        public const int IDX_TXAMT2RC = 60;
        public const int IDX_TXAMT3RC = 61;
        public const int IDX_TXAMT4RC = 62;
        public const int IDX_TXAMT5RC = 63;
        public const int IDX_TXTOTRC = 64;
        public const int IDX_TXALLRC = 65;
        public const int IDX_TXREC1RC = 66;
        public const int IDX_TXREC2RC = 67;
        public const int IDX_TXREC3RC = 68;
        public const int IDX_TXREC4RC = 69;
        public const int IDX_TXREC5RC = 70;
        public const int IDX_TXEXP1RC = 71;
        public const int IDX_TXEXP2RC = 72;
        public const int IDX_TXEXP3RC = 73;
        public const int IDX_TXEXP4RC = 74;
        public const int IDX_TXEXP5RC = 75;
        public const int IDX_TXBSE1HC = 76;
        public const int IDX_TXBSE2HC = 77;
        public const int IDX_TXBSE3HC = 78;
        public const int IDX_TXBSE4HC = 79;
        public const int IDX_TXBSE5HC = 80;
        public const int IDX_TXAMT1HC = 81;
        public const int IDX_TXAMT2HC = 82;
        public const int IDX_TXAMT3HC = 83;
        public const int IDX_TXAMT4HC = 84;
        public const int IDX_TXAMT5HC = 85;
        public const int IDX_TXALLHC = 86;
        public const int IDX_TXALL1HC = 87;
        public const int IDX_TXALL2HC = 88;
        public const int IDX_TXALL3HC = 89;
        public const int IDX_TXALL4HC = 90;
        public const int IDX_TXALL5HC = 91;
        public const int IDX_TXREC1HC = 92;
        public const int IDX_TXREC2HC = 93;
        public const int IDX_TXREC3HC = 94;
        public const int IDX_TXREC4HC = 95;
        public const int IDX_TXREC5HC = 96;
        public const int IDX_TXEXP1HC = 97;
        public const int IDX_TXEXP2HC = 98;
        public const int IDX_TXEXP3HC = 99;
        public const int IDX_TXEXP4HC = 100;
        public const int IDX_TXEXP5HC = 101;
        public const int IDX_TXTOTHC = 102;
        /// <summary>
        /// The entries from 103 to 115 share names with entries in APTCU but have different
        /// numbers. CONTRACT is 103 here and 10 there, so an index from one class must not be used
        /// with the other class's ROTOID.
        /// </summary>
        public const int IDX_CONTRACT = 103;
        public const int IDX_PROJECT = 104;
        public const int IDX_CATEGORY = 105;
        public const int IDX_RESOURCE = 106;
        public const int IDX_COSTCLASS = 107;
        public const int IDX_BILLTYPE = 108;
        public const int IDX_IDITEM = 109;
        public const int IDX_UNITMEAS = 110;
        public const int IDX_QTYINVC = 111;
        public const int IDX_AMTCOST = 112;
        public const int IDX_BILLDATE = 113;
        public const int IDX_BILLRATE = 114;
        public const int IDX_BILLCURN = 115;
        /// <summary>Initializes a new instance of the APTCN class.</summary>
        public APTCN() {
        }
    }
    /// <summary>
    /// This index set is numbered without gaps from 1 to 56. Its ROTOID is padded to eight
    /// characters, like APTCN's.
    /// </summary>
    public class APTCP {
        public const string ROTOID = "AP0033  ";
        
        public const int IDX_BATCHTYPE = 1;
        public const int IDX_CNTBTCH = 2;
        public const int IDX_CNTRMIT = 3;
        public const int IDX_CNTLINE = 4;
        public const int IDX_IDVEND = 5;
        public const int IDX_IDINVC = 6;
        public const int IDX_CNTPAYM = 7;
        public const int IDX_TRXTYPE = 8;
        public const int IDX_PYMTRESL = 9;
        /// <summary>
        /// IDX_AMTPAYM is 10 here but 18 in APTCU, another case where the same field name has a
        /// different number in each class.
        /// </summary>
        public const int IDX_AMTPAYM = 10;
        public const int IDX_AMTERNDISC = 11;
        public const int IDX_CNTLASTSEQ = 12;
        public const int IDX_AMTADJTOT = 13;
        public const int IDX_CNTADJ = 14;
        public const int IDX_TEXTADJ = 15;
        public const int IDX_GLREF = 16;
        public const int IDX_IDPPD = 17;
        public const int IDX_IDDOCMTCH = 18;
        public const int IDX_CDAPPLYTO = 19;
        public const int IDX_DATEACTVPP = 20;
        public const int IDX_OBSPAYMAMT = 21;
        public const int IDX_OBSDISCAMT = 22;
        public const int IDX_OBSNETBAL = 23;
        public const int IDX_PNDPAYTOT = 24;
        public const int IDX_PNDDSCTOT = 25;
        public const int IDX_PNDADJTOT = 26;
        public const int IDX_ADJTOTDBTC = 27;
        public const int IDX_ADJTOTCRTC = 28;
        public const int IDX_SWJOB = 29;
        public const int IDX_AMTPAYMTOT = 30;
        public const int IDX_AMTDISCTOT = 31;
        public const int IDX_APPLYMETH = 32;
        public const int IDX_RTGTOTDBTC = 33;
        public const int IDX_RTGTOTCRTC = 34;
        public const int IDX_RTGAMT = 35;
        public const int IDX_RTGDATEDUE = 36;
        public const int IDX_RTGTERMS = 37;
        public const int IDX_SWRTGRATE = 38;
        public const int IDX_PROCESSCMD = 39;
        public const int IDX_UNAPLPAYM = 40;
        public const int IDX_UNAPLDISC = 41;
        public const int IDX_CODECURN = 42;
        public const int IDX_DATERMIT = 43;
        public const int IDX_DOCTYPE = 44;
        public const int IDX_RMITTYPE = 45;
        public const int IDX_SWRTG = 46;
        public const int IDX_RTGBAL = 47;
        public const int IDX_RTGAPPLYTO = 48;
        public const int IDX_AMTADJNET = 49;
        public const int IDX_EXCHRATEHC = 50;
        public const int IDX_DATEINVC = 51;
        public const int IDX_AMTPAYMHC = 52;
        public const int IDX_AMTDISCHC = 53;
        public const int IDX_AMTADJHC = 54;
        public const int IDX_RTGAMTHC = 55;
        public const int IDX_APVERSION = 56;
        /// <summary>Initializes a new instance of the APTCP class.</summary>
        public APTCP() {
        }
    }
    /// <summary>
    /// This is the largest AP set, with indexes from 1 to 154 and gaps at 38, 68 to 72, and 129.
    /// The first constant is named IDX_BTCHTYPE, not IDX_BATCHTYPE as in APTCN, APTCP, APTCT and
    /// APTCU, so code shared across these classes can't use one name for it.
    /// </summary>
    public class APTCR {
        public const string ROTOID = "AP0031  ";
        
        public const int IDX_BTCHTYPE = 1;
        public const int IDX_CNTBTCH = 2;
        public const int IDX_CNTENTR = 3;
        public const int IDX_IDRMIT = 4;
        public const int IDX_IDVEND = 5;
        public const int IDX_DATERMIT = 6;
        public const int IDX_TEXTRMIT = 7;
        public const int IDX_NAMERMIT = 8;
        public const int IDX_AMTRMIT = 9;
        public const int IDX_AMTRMITTC = 10;
        public const int IDX_RATEEXCHTC = 11;
        public const int IDX_SWRATETC = 12;
        public const int IDX_CNTPAYMENT = 13;
        public const int IDX_AMTPPAYTC = 14;
        public const int IDX_AMTDISCTC = 15;
        public const int IDX_PAYMCODE = 16;
        public const int IDX_CODECURN = 17;
        public const int IDX_RATETYPEHC = 18;
        public const int IDX_RATEEXCHHC = 19;
        public const int IDX_SWRATEHC = 20;
        public const int IDX_RMITTYPE = 21;
        public const int IDX_DOCTYPE = 22;
        public const int IDX_CNTLSTLINE = 23;
        public const int IDX_FISCYR = 24;
        public const int IDX_FISCPER = 25;
        public const int IDX_DATERATETC = 26;
        public const int IDX_RATETYPETC = 27;
        public const int IDX_AMTADJTCUR = 28;
        public const int IDX_DATERATEHC = 29;
        public const int IDX_REMREAPLTC = 30;
        public const int IDX_ADJTOTDBHC = 31;
        public const int IDX_AMTRMITHC = 32;
        public const int IDX_DOCNBR = 33;
        public const int IDX_PAYMSTTS = 34;
        public const int IDX_SWPRNTRMIT = 35;
        public const int IDX_IDRMITTO = 36;
        public const int IDX_TXTRMITREF = 37;
        /// <summary>
        /// Because 38 is skipped, IDX_ADJTOTCRHC is 39 instead of following IDX_TXTRMITREF (37)
        /// directly.
        /// </summary>
        public const int IDX_ADJTOTCRHC = 39;
        public const int IDX_AMTADJHCUR = 40;
        public const int IDX_CNTDEPSSEQ = 41;
        public const int IDX_SWPRINTED = 42;
        public const int IDX_TEXTSTRE1 = 43;
        public const int IDX_TEXTSTRE2 = 44;
        public const int IDX_TEXTSTRE3 = 45;
        public const int IDX_TEXTSTRE4 = 46;
        public const int IDX_NAMECITY = 47;
        public const int IDX_CODESTTE = 48;
        public const int IDX_CODEPSTL = 49;
        public const int IDX_CODECTRY = 50;
        public const int IDX_CHECKLANG = 51;
        public const int IDX_OPERBANK = 52;
        public const int IDX_OPERVEND = 53;
        public const int IDX_ADJTOTDBTC = 54;
        public const int IDX_ADJTOTCRTC = 55;
        public const int IDX_DATEACTVPP = 56;
        public const int IDX_SWJOB = 57;
        public const int IDX_APPLYMETH = 58;
        public const int IDX_ERRBATCH = 59;
        public const int IDX_ERRENTRY = 60;
        public const int IDX_IDINVCMTCH = 61;
        public const int IDX_VALUES = 62;
        public const int IDX_PROCESSCMD = 63;
        public const int IDX_SRCEAPPL = 64;
        public const int IDX_IDBANK = 65;
        public const int IDX_CODECURNBC = 66;
        public const int IDX_PAYMTYPE = 67;
        /// <summary>
        /// Numbering jumps from 67 to 73 here, so no constant in this class has a value from 68 to
        /// 72.
        /// </summary>
        public const int IDX_CASHACCT = 73;
        public const int IDX_DRILLAPP = 74;
        public const int IDX_DRILLTYPE = 75;
        public const int IDX_DRILLDWNLK = 76;
        public const int IDX_CODE1099 = 77;
        public const int IDX_AMT1099 = 78;
        public const int IDX_SWTXAMTCTL = 79;
        public const int IDX_SWTXBSECTL = 80;
        public const int IDX_CODETAXGRP = 81;
        public const int IDX_TAXVERSION = 82;
        public const int IDX_CODETAX1 = 83;
        public const int IDX_CODETAX2 = 84;
        public const int IDX_CODETAX3 = 85;
        public const int IDX_CODETAX4 = 86;
        public const int IDX_CODETAX5 = 87;
        public const int IDX_TAXCLASS1 = 88;
        public const int IDX_TAXCLASS2 = 89;
        public const int IDX_TAXCLASS3 = 90;
        public const int IDX_TAXCLASS4 = 91;
        public const int IDX_TAXCLASS5 = 92;
        public const int IDX_SWTAXINCL1 = 93;
        public const int IDX_SWTAXINCL2 = 94;
        public const int IDX_SWTAXINCL3 = 95;
        public const int IDX_SWTAXINCL4 = 96;
        public const int IDX_SWTAXINCL5 = 97;
        public const int IDX_TXBSE1TC = 98;
        public const int IDX_TXBSE2TC = 99;
        public const int IDX_TXBSE3TC = 100;
        public const int IDX_TXBSE4TC = 101;
        public const int IDX_TXBSE5TC = 102;
        public const int IDX_TXAMT1TC = 103;
        public const int IDX_TXAMT2TC = 104;
        public const int IDX_TXAMT3TC = 105;
        public const int IDX_TXAMT4TC = 106;
        public const int IDX_TXAMT5TC = 107;
        public const int IDX_TXTOTTC = 108;
        public const int IDX_AMTNETTC = 109;
        public const int IDX_TXALLTC = 110;
        public const int IDX_TXEXPTC = 111;
        public const int IDX_TXRECTC = 112;
        public const int IDX_CODECURNRC = 113;
        public const int IDX_SWTXCTLRC = 114;
        public const int IDX_RATERC = 115;
        public const int IDX_RATETYPERC = 116;
        public const int IDX_RATEDATERC = 117;
        public const int IDX_RATEOPRC = 118;
        public const int IDX_SWRATERC = 119;
        public const int IDX_TXAMT1RC = 120;
        public const int IDX_TXAMT2RC = 121;
        public const int IDX_TXAMT3RC = 122;
        public const int IDX_TXAMT4RC = 123;
        public const int IDX_TXAMT5RC = 124;
        public const int IDX_TXTOTRC = 125;
        public const int IDX_TXALLRC = 126;
        public const int IDX_TXEXPRC = 127;
        public const int IDX_TXRECRC = 128;
        /// <summary>
        /// The value 129 is unused, so the HC prepayment amount is 130, two past IDX_TXRECRC.
        /// </summary>
        public const int IDX_AMTPPAYHC = 130;
        public const int IDX_AMTDISCHC = 131;
        public const int IDX_REMREAPLHC = 132;
        public const int IDX_TXBSE1HC = 133;
        public const int IDX_TXBSE2HC = 134;
        public const int IDX_TXBSE3HC = 135;
        public const int IDX_TXBSE4HC = 136;
        public const int IDX_TXBSE5HC = 137;
        public const int IDX_TXAMT1HC = 138;
        public const int IDX_TXAMT2HC = 139;
        public const int IDX_TXAMT3HC = 140;
        public const int IDX_TXAMT4HC = 141;
        public const int IDX_TXAMT5HC = 142;
        public const int IDX_TXTOTHC = 143;
        public const int IDX_AMTNETHC = 144;
        public const int IDX_TXALLHC = 145;
        public const int IDX_TXEXPHC = 146;
        public const int IDX_TXRECHC = 147;
        public const int IDX_APVERSION = 148;
        public const int IDX_CNTACC = 149;
        public const int IDX_AMTACCTC = 150;
        public const int IDX_AMTACCHC = 151;
        public const int IDX_ENTEREDBY = 152;
        public const int IDX_DATEBUS = 153;
        public const int IDX_IDACCTSET = 154;
        /// <summary>
        /// LEN_CNTBTCH and LEN_CNTENTR are not part of the IDX_ sequence. Their values, 5 and 4,
        /// equal IDX_IDVEND and IDX_IDRMIT in this same class, so using the wrong group of
        /// constants would pick another number without any error.
        /// </summary>
        public const int LEN_CNTBTCH = 5;
        public const int LEN_CNTENTR = 4;
        /// <summary>
        /// The RMITTYPE_ codes are short, not int, and run from 1 to 5 with no zero member. A short
        /// left at its default of 0 therefore matches none of them.
        /// </summary>
        public const short RMITTYPE_PAYMENT = 1;
        public const short RMITTYPE_PREPAYMENT = 2;
        public const short RMITTYPE_APPLYDOC = 3;
        public const short RMITTYPE_MISCPAYMENT = 4;
        public const short RMITTYPE_ADJUSTMENT = 5;
        /// <summary>Initializes a new instance of the APTCR class.</summary>
        public APTCR() {
        }
    }
    /// <summary>
    /// Indexes 1 to 11 are consecutive, then the numbering jumps to 20 for IDX_VALINDEX. The VALIF
    /// entries and descriptions fill 21 to 29, and no constant here has a value from 12 to 19.
    /// </summary>
    public class APTCRO {
        public const string ROTOID = "AP0406  ";
        
        public const int IDX_BTCHTYPE = 1;
        public const int IDX_CNTBTCH = 2;
        public const int IDX_CNTENTR = 3;
        public const int IDX_OPTFIELD = 4;
        public const int IDX_VALUE = 5;
        public const int IDX_TYPE = 6;
        public const int IDX_LENGTH = 7;
        public const int IDX_DECIMALS = 8;
        public const int IDX_ALLOWNULL = 9;
        public const int IDX_VALIDATE = 10;
        public const int IDX_SWSET = 11;
        /// <summary>
        /// The typed value entries from 21 to 27 are ordered text, money, number, long, bool, date,
        /// time, so a type's index is 21 plus its place in that order, counting from zero; bool is
        /// 21 + 4 = 25.
        /// </summary>
        public const int IDX_VALINDEX = 20;
        public const int IDX_VALIFTEXT = 21;
        public const int IDX_VALIFMONEY = 22;
        public const int IDX_VALIFNUM = 23;
        public const int IDX_VALIFLONG = 24;
        public const int IDX_VALIFBOOL = 25;
        public const int IDX_VALIFDATE = 26;
        public const int IDX_VALIFTIME = 27;
        public const int IDX_FDESC = 28;
        public const int IDX_VDESC = 29;
        /// <summary>Initializes a new instance of the APTCRO class.</summary>
        public APTCRO() {
        }
    }
    /// <summary>
    /// Unlike the other AP classes, this ROTOID has no trailing spaces, so it is six characters
    /// long where those use eight.
    /// </summary>
    public class APTCT {
        public const string ROTOID = "AP0069";
        
        public const int IDX_BATCHTYPE = 1;
        public const int IDX_CNTBTCH = 2;
        public const int IDX_CNTENTR = 3;
        public const int IDX_AUTHORITY = 4;
        public const int IDX_AMTWHDTC = 5;
        public const int IDX_AMTWHDHC = 6;
        /// <summary>Initializes a new instance of the APTCT class.</summary>
        public APTCT() {
        }
    }
    /// <summary>
    /// This set is numbered 1 to 36 without gaps. It shares BATCHTYPE, CNTBTCH, CNTRMIT and CNTLINE
    /// at 1 to 4 with APTCN and APTCP, but most other shared names differ; IDX_IDACCT, for example,
    /// is 9 here and 7 in APTCN.
    /// </summary>
    public class APTCU {
        public const string ROTOID = "AP0034  ";
        
        public const int IDX_BATCHTYPE = 1;
        public const int IDX_CNTBTCH = 2;
        public const int IDX_CNTRMIT = 3;
        public const int IDX_CNTLINE = 4;
        public const int IDX_CNTSEQ = 5;
        public const int IDX_CODTRXTYPE = 6;
        public const int IDX_AMTDIST = 7;
        public const int IDX_IDDISTCODE = 8;
        public const int IDX_IDACCT = 9;
        public const int IDX_CONTRACT = 10;
        public const int IDX_PROJECT = 11;
        public const int IDX_CATEGORY = 12;
        public const int IDX_RESOURCE = 13;
        public const int IDX_TRANSNBR = 14;
        public const int IDX_COSTCLASS = 15;
        public const int IDX_BILLTYPE = 16;
        public const int IDX_AMTDISC = 17;
        public const int IDX_AMTPAYM = 18;
        public const int IDX_IDITEM = 19;
        public const int IDX_UNITMEAS = 20;
        public const int IDX_QTYINVC = 21;
        public const int IDX_AMTCOST = 22;
        public const int IDX_BILLDATE = 23;
        public const int IDX_BILLRATE = 24;
        public const int IDX_BILLCURN = 25;
        public const int IDX_RTGAMT = 26;
        public const int IDX_RTGDATEDUE = 27;
        public const int IDX_SWRTG = 28;
        public const int IDX_AMTDISTHC = 29;
        public const int IDX_AMTDISCHC = 30;
        public const int IDX_AMTPAYMHC = 31;
        public const int IDX_RTGAMTHC = 32;
        public const int IDX_TEXTDESC = 33;
        public const int IDX_TEXTREF = 34;
        public const int IDX_DOCLINE = 35;
        public const int IDX_AMTDUETC = 36;
        /// <summary>Initializes a new instance of the APTCU class.</summary>
        public APTCU() {
        }
    }
    /// <summary>Class containing the indexes for the BKACCT database.</summary>
    public class BKACCT {
        /// <summary>
        /// This ROTOID is six characters with no padding. The indexes skip 12 to 13, 22, 60 to 69
        /// and 109 to 149, so the highest value, 202, is much larger than the number of constants.
        /// </summary>
        public const string ROTOID = "BK0001";
        
        public const int IDX_BANK = 1;
        public const int IDX_NAME = 2;
        public const int IDX_ADDR1 = 3;
        public const int IDX_ADDR2 = 4;
        public const int IDX_ADDR3 = 5;
        public const int IDX_ADDR4 = 6;
        public const int IDX_CITY = 7;
        public const int IDX_STATE = 8;
        public const int IDX_COUNTRY = 9;
        public const int IDX_POSTAL = 10;
        public const int IDX_CONTACT = 11;
        public const int IDX_PHONE = 14;
        public const int IDX_FAX = 15;
        public const int IDX_TRANSIT = 16;
        public const int IDX_MULTICUR = 17;
        public const int IDX_CURNSTMT = 18;
        public const int IDX_INACTIVE = 19;
        public const int IDX_INACTDATE = 20;
        public const int IDX_BKACCT = 21;
        public const int IDX_IDACCT = 23;
        public const int IDX_IDACCTERR = 24;
        public const int IDX_ERRSPREAD = 25;
        public const int IDX_LSTMNTND = 26;
        public const int IDX_RECFY = 27;
        public const int IDX_RECFP = 28;
        public const int IDX_RECLSTFY = 29;
        public const int IDX_RECLSTFP = 30;
        public const int IDX_RECLSTDATE = 31;
        public const int IDX_RECLSTBAL = 32;
        public const int IDX_RECDATE = 33;
        public const int IDX_RECSTMTDAT = 34;
        public const int IDX_RECSTMTBAL = 35;
        public const int IDX_RECINTRANS = 36;
        public const int IDX_RECOUTSTND = 37;
        public const int IDX_RECBKERRPN = 38;
        public const int IDX_RECBKENT = 39;
        public const int IDX_RECBKERR = 40;
        public const int IDX_RECEXGAIN = 41;
        public const int IDX_RECEXLOSS = 42;
        public const int IDX_RECDEPOSIT = 43;
        public const int IDX_RECCHECK = 44;
        public const int IDX_RECFCDEP = 45;
        public const int IDX_RECFCCHK = 46;
        public const int IDX_RECFCDEPIT = 47;
        public const int IDX_RECFCCHKOS = 48;
        public const int IDX_RECRECALC = 49;
        public const int IDX_RECLSMDATE = 50;
        public const int IDX_RECFCBKENT = 51;
        public const int IDX_RECFCGAIN = 52;
        public const int IDX_RECFCLOSS = 53;
        public const int IDX_RECFCERRPN = 54;
        public const int IDX_RECFCERR = 55;
        public const int IDX_RECFCENTRE = 56;
        public const int IDX_IDACCTCCC = 57;
        public const int IDX_CCCSPREAD = 58;
        public const int IDX_EXSPREAD = 59;
        public const int IDX_ADJBOOKBAL = 70;
        public const int IDX_ADJSTMTBAL = 71;
        public const int IDX_BALANCES = 72;
        public const int IDX_ADJBALDIFF = 73;
        public const int IDX_CHKSERIAL = 74;
        public const int IDX_NXTDEPOSIT = 75;
        public const int IDX_DEPSERIAL = 76;
        public const int IDX_RECAVAIL = 77;
        public const int IDX_RECBOOKBAL = 78;
        public const int IDX_CURRTYPE = 79;
        public const int IDX_RECTWO = 80;
        public const int IDX_RECTCCC = 81;
        public const int IDX_RECPWO = 82;
        public const int IDX_RECPCCC = 83;
        public const int IDX_RECWTWOSUM = 84;
        public const int IDX_RECDTWOSUM = 85;
        public const int IDX_RECWPWOSUM = 86;
        public const int IDX_RECDPWOSUM = 87;
        public const int IDX_CURFUNC = 88;
        public const int IDX_RECWTREM = 89;
        public const int IDX_RECWPREM = 90;
        public const int IDX_RECDTREM = 91;
        public const int IDX_RECDPREM = 92;
        public const int IDX_RECWRCLR = 93;
        public const int IDX_RECDRCLR = 94;
        public const int IDX_TXGRPDESC = 95;
        /// <summary>
        /// TXAUTDESCn is 95 + n and TXCLSDESCn is 100 + n; n = 2 gives 97 and 102.
        /// </summary>
        public const int IDX_TXAUTDESC1 = 96;
        public const int IDX_TXAUTDESC2 = 97;
        public const int IDX_TXAUTDESC3 = 98;
        public const int IDX_TXAUTDESC4 = 99;
        public const int IDX_TXAUTDESC5 = 100;
        public const int IDX_TXCLSDESC1 = 101;
        public const int IDX_TXCLSDESC2 = 102;
        public const int IDX_TXCLSDESC3 = 103;
        public const int IDX_TXCLSDESC4 = 104;
        public const int IDX_TXCLSDESC5 = 105;
        public const int IDX_NEXTSERIAL = 106;
        public const int IDX_RECDEXDIFF = 107;
        public const int IDX_RECWEXDIFF = 108;
        /// <summary>
        /// From 150 to 177, seven suffixes (ERR, WO, GAIN, LOSS, CCC, CLR, FUNAM) repeat in four
        /// groups, WT, WP, DT and DP, each starting seven after the last. The group starts are 150,
        /// 157, 164 and 171, so RECDPCLR = 171 + 5 = 176.
        /// </summary>
        public const int IDX_RECWTERR = 150;
        public const int IDX_RECWTWO = 151;
        public const int IDX_RECWTGAIN = 152;
        public const int IDX_RECWTLOSS = 153;
        public const int IDX_RECWTCCC = 154;
        public const int IDX_RECWTCLR = 155;
        public const int IDX_RECWTFUNAM = 156;
        public const int IDX_RECWPERR = 157;
        public const int IDX_RECWPWO = 158;
        public const int IDX_RECWPGAIN = 159;
        public const int IDX_RECWPLOSS = 160;
        public const int IDX_RECWPCCC = 161;
        public const int IDX_RECWPCLR = 162;
        public const int IDX_RECWPFUNAM = 163;
        public const int IDX_RECDTERR = 164;
        public const int IDX_RECDTWO = 165;
        public const int IDX_RECDTGAIN = 166;
        public const int IDX_RECDTLOSS = 167;
        public const int IDX_RECDTCCC = 168;
        public const int IDX_RECDTCLR = 169;
        public const int IDX_RECDTFUNAM = 170;
        public const int IDX_RECDPERR = 171;
        public const int IDX_RECDPWO = 172;
        public const int IDX_RECDPGAIN = 173;
        public const int IDX_RECDPLOSS = 174;
        public const int IDX_RECDPCCC = 175;
        public const int IDX_RECDPCLR = 176;
        public const int IDX_RECDPFUNAM = 177;
        public const int IDX_RECWFCLR = 178;
        public const int IDX_RECDFCLR = 179;
        /// <summary>
        /// The four FUN amounts follow the same WT, WP, DT, DP order as the groups above, at 180 to
        /// 183.
        /// </summary>
        public const int IDX_FUNWTAMT = 180;
        public const int IDX_FUNWPAMT = 181;
        public const int IDX_FUNDTAMT = 182;
        public const int IDX_FUNDPAMT = 183;
        public const int IDX_CODETXGRP = 184;
        /// <summary>
        /// TAXAUTHn is 184 + n and TXVCLSSn is 189 + n; n = 3 gives 187 and 192.
        /// </summary>
        public const int IDX_TAXAUTH1 = 185;
        public const int IDX_TAXAUTH2 = 186;
        public const int IDX_TAXAUTH3 = 187;
        public const int IDX_TAXAUTH4 = 188;
        public const int IDX_TAXAUTH5 = 189;
        public const int IDX_TXVCLSS1 = 190;
        public const int IDX_TXVCLSS2 = 191;
        public const int IDX_TXVCLSS3 = 192;
        public const int IDX_TXVCLSS4 = 193;
        public const int IDX_TXVCLSS5 = 194;
        public const int IDX_AGEPURGE = 195;
        public const int IDX_POSTDATE = 196;
        public const int IDX_LSTPOSTDAT = 197;
        public const int IDX_LSTSTMTBAL = 198;
        public const int IDX_RECCOMMENT = 199;
        /// <summary>
        /// The three BC entries at 200 to 202 are the highest indexes in the class.
        /// </summary>
        public const int IDX_BCACCT = 200;
        public const int IDX_BCCONNECT = 201;
        public const int IDX_BCLSTIDX = 202;
        /// <summary>Initializes a new instance of the BKACCT class.</summary>
        public BKACCT() {
        }
    }
    /// <summary>
    /// Holds only a path. Every operation is a separate kernel32 call against that file, and no
    /// handle is kept between calls. Writing creates the file when it doesn't exist, and reading a
    /// missing file gives the default value.
    /// </summary>
    public class IniFile {
        /// <summary>
        /// This is the capacity, in characters, for single-value reads. The API needs one slot for
        /// the terminating null, so a stored value longer than 8191 characters comes back cut off.
        /// </summary>
        private const int BUFFER_SIZE = 8192;

        /// <summary>
        /// Passing null as val removes the key, and DeleteKey relies on this. Passing null as key
        /// removes the whole section.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(
                    string section,
                    string key,
                    string val,
                    string filePath
        );

        /// <summary>
        /// Fills retVal with the key's value, or with def when the key, section or file is missing.
        /// The int result is the number of characters copied, excluding the terminating null.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(
                    string section,
                    string key,
                    string def,
                    System.Text.StringBuilder retVal,
                    int size,
                    string filePath
        );

        /// <summary>
        /// This overload takes key as an int, so 0 can be passed where the API expects a null key
        /// name. With a null key, the API writes every key name in the section into the byte buffer
        /// as a null-separated list.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(
            string section,
            int key,
            string value,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] result,
            int size,
            string filePath
        );

        /// <summary>
        /// This overload takes section as an int, so 0 can be passed for a null section name. With
        /// a null section, the API writes the names of all sections in the file into the byte
        /// buffer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(
            int section,
            string key,
            string value,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] result,
            int size,
            string filePath
        );

        /// <summary>Constructor, accepting a filename</summary>
        /// <param name="sFile">The file to open.</param>
        public IniFile( string sFile) {
            // Only the path is stored here; the file is not opened or checked.
            File = sFile;
        }
        
        /// <summary>
        /// Can be changed after construction; each method reads File on every call, so later calls
        /// use the new path. A name without a directory is looked up by Windows in the Windows
        /// directory, not the working directory.
        /// </summary>
        public string File {
            get; set;
        }

        /// <summary>Write Data to the INI File</summary>
        /// <param name="section">Section name</param>
        /// <param name="key">Key Name</param>
        /// <param name="value">Value Name</param>
        public void IniWriteValue(string section, string key, string value) {
            // The write goes straight to the file and creates the section or file if it is absent.
            // A null value removes the key, the same as DeleteKey.
            WritePrivateProfileString(section, key, value, File);
        }

        public void IniWriteBytes(string section, string key, byte[] value) {
            // Base64 lets arbitrary bytes fit the text-only format; the bytes {1, 2, 3} are stored
            // as AQID. IniReadBytes reverses this. A null array makes ToBase64String throw before
            // anything is written.
            WritePrivateProfileString(section, key, System.Convert.ToBase64String(value), File);
        }

        /// <summary>Read Data Value From the Ini File</summary>
        /// <param name="section">Section name</param>
        /// <param name="key">Key Name</param>
        public string IniReadValue(string section, string key) {
            System.Text.StringBuilder temp = new System.Text.StringBuilder(BUFFER_SIZE);
            // Passing string.Empty as the default makes a missing key, section or file read back
            // as an empty string rather than null. The character count the API returns is not
            // used.
            GetPrivateProfileString(section, key, string.Empty, temp, BUFFER_SIZE, File);
            return temp.ToString();

        }
        public byte[] IniReadBytes(string section, string key) {
            System.Text.StringBuilder temp = new System.Text.StringBuilder(BUFFER_SIZE);
            GetPrivateProfileString(section, key, string.Empty, temp, BUFFER_SIZE, File);
            // If the stored text is not valid Base64, such as a plain value written by
            // IniWriteValue, FromBase64String throws a FormatException.
            return System.Convert.FromBase64String(temp.ToString());
        }

        /// <summary>
        /// Passing 0 as the section asks for all section names, not for one value.
        /// </summary>
        public string[] GetSectionNames() {
            // The starting size in bytes. It doubles on each retry (500, 1000, 2000, ...) until
            // the list fits.
            int MAX_BUFFER = 500;
            while (true) {
                byte[] buffer = new byte[MAX_BUFFER];
                int bytesReturned = GetPrivateProfileString(0, "", "", buffer, MAX_BUFFER, File);
                // When the list does not fit, the API returns the buffer size minus two. A result
                // at or above MAX_BUFFER - 2 is therefore treated as cut off, and the call is
                // repeated with a buffer twice as large. A list that needs exactly that many bytes
                // also causes one extra round.
                if (bytesReturned >= MAX_BUFFER - 2) {
                    MAX_BUFFER = MAX_BUFFER * 2;
                    continue;
                }
                // Each name is followed by a null, then one closing null that the count leaves
                // out, so dropping the last counted byte removes the final separator before the
                // split. For sections A and BC the buffer holds A\0BC\0\0 and the result is 5;
                // decoding 4 bytes gives A\0BC, which splits into A and BC. A result of 0 gives an
                // empty array, and ASCII decoding turns any byte above 127 into a question mark.
                return bytesReturned == 0 ? new string[0] : System.Text.Encoding.ASCII.GetString(buffer, 0, bytesReturned - (bytesReturned > 0 ? 1 : 0)).Split('\0');
            }
        }

        /// <summary>
        /// Uses the same grow-and-retry and split steps as GetSectionNames, but passes the section
        /// and a 0 key so the API returns every key name in that section.
        /// </summary>
        public string[] GetEntryNames(string section) {
            int MAX_BUFFER = 500;
            while (true) {
                byte[] buffer = new byte[MAX_BUFFER];
                int bytesReturned = GetPrivateProfileString(section, 0, "", buffer, MAX_BUFFER, File);

                // Uses the same size-minus-two rule as in GetSectionNames: a full buffer means the
                // key list was cut off, so the buffer doubles and the call repeats.
                if (bytesReturned >= MAX_BUFFER - 2) {
                    MAX_BUFFER *= 2;
                    continue;
                }
                // A missing section or file returns 0 and gives an empty array, the same result as
                // a section with no keys. Otherwise the final separator is dropped and the list is
                // split on nulls, as for section names.
                return bytesReturned == 0 ? new string[0] : System.Text.Encoding.ASCII.GetString(buffer, 0, bytesReturned - (bytesReturned > 0 ? 1 : 0)).Split('\0');
            }

        }

        /// <summary>delete a key from an INI file</summary>
        public void DeleteKey(string section, string key) {
            // A null value tells the API to remove the key from the section rather than write it.
            WritePrivateProfileString(section, key, null, File);
        }
    }
}
