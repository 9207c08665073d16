/*
 * Names the integer status codes so callers can compare a returned int against a name instead of a
 * bare number; zero is success and every other value is a distinct failure kind.
 */
namespace LansaTra.AccpacAPI
{
   /// <summary>
   /// Values fall in separate ranges: 1 to 15 for file and record operations, 31 to 34 for
   /// password, buffer and resource limits, 50 to 51 for keys, and 70 to 77 for password policy.
   /// </summary>
   public static class Ecodes
    {
        public const int SUCCESS = 0;
        public const int OPEN = 1;
        public const int CLOSE = 2;
        public const int SEEK = 3;
        public const int READ = 4;
        public const int WRITE = 5;
        public const int EOF = 6;
        public const int DISK_FULL = 7;
        public const int BAD_DATA = 8;
        public const int NO_ACCESS = 9;
        public const int CREATE = 10;
        public const int DELETE = 11;
        public const int LOCK = 12;
        public const int BAD_HANDLE = 13;
        public const int BAD_FILE = 14;
        public const int BAD_PATH = 15;
        public const int BAD_PW = 31;
        public const int BUFFER_SIZE = 32;
        public const int NO_MEMORY = 33;
        public const int NO_HANDLES = 34;
        public const int DUPLICATE_KEY = 50;
        public const int NOT_FOUND = 51;
        public const int PW_MUSTCHANGE = 70;
        public const int PW_LOCKEDOUT = 71;
        public const int PW_DISABLED = 72;
        public const int PW_NOTCOMPLEX = 73;
        public const int PW_TOOSHORT = 74;
        public const int PW_NOTFORTODAY = 75;
        public const int PW_ALREADYUSED = 76;
        public const int PW_NOSETTIME = 77;
    }
}
