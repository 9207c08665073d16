/*
 * Holds the fixed values for one operation: an identifier, column positions 1 to 5, two command
 * codes and flag bits.
 */
using AccpacCOMAPI;
using LansaTra.WW.Interfaces;

namespace LansaTra.AccpacAPI
{
    public class WWAPRV
    {
        //global constants

        public const string ROTOID = "WW0990";

        //column indexes
        public const int IDX_COMMAND = 1;
        public const int IDX_CNTBTCH = 2;
        public const int IDX_SUBEMAIL = 3;
        public const int IDX_FLAGS = 4;
        public const int IDX_NEWBTCH = 5;

        //COMMAND constants
        public const short COMMAND_SUBMIT = 1;
        public const short COMMAND_APPROVE = 2;


        //flag bitmasks
        public const int FLAGS_CHANGE_SYSTEM_BATCH = 0x1;
        public const int FLAGS_SUPPRESS_MESSAGES = 0x2;
        public const int FLAGS_SUPPRESS_EMAIL = 0x4;
    }
}
