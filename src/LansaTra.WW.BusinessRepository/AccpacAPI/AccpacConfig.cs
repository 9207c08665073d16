/*
 * Reads one site configuration record through the native a4wapi.dll library and returns it as a
 * SiteConfig. GetSiteConfig opens a handle on a shared data directory and fills a packed
 * SITECNFGREC struct with sitecnfgGet. It then copies the client, dealer, consultant and contact
 * strings and the opt-in flag, and closes the handle. A non-zero status from open or get, or any
 * exception, yields null rather than an error.
 */
using System;
using System.Runtime.InteropServices;

using LansaTra.AccpacAPI;

namespace LansaTra.AccpacAPI
{
    public static class AccpacConfig
    {
        /// <summary>
        /// Fixed character widths of the record's fields. They feed the SizeConst values, so
        /// changing one shifts every later field in the marshalled layout.
        /// </summary>
        private const int SIZEOF_ORGID = 6;
        private const int SIZEOF_CLIENTID = 60;
        private const int SIZEOF_CLIENTNAME = 60;
        private const int SIZEOF_CLIENTCONTACT = 35;
        private const int SIZEOF_DEALERNAME = 35;
        private const int SIZEOF_CONSULTANTNAME = 35;
        private const int SIZEOF_DBDATE = 5;

        /// <summary>
        /// Pack = 1 with sequential layout places the fields back to back with no padding, so field
        /// order and widths here set the byte offsets the native call writes into.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        private struct SITECNFGREC
        {

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_ORGID)]
            char[] arrOrgID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SIZEOF_CLIENTID)]
            public string bClientID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SIZEOF_CLIENTNAME)]
            public string bClientName;

            public UInt16 wOptIn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_DBDATE)]
            public byte[] bDateToCallHome;

            public UInt16 wCallHomeFailures;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SIZEOF_DBDATE)]
            public byte[] bLastCallHome;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SIZEOF_DEALERNAME)]
            public string bDealerName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SIZEOF_CONSULTANTNAME)]
            public string bConsultantName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SIZEOF_CLIENTCONTACT)]
            public string bClientContact;
            /// <summary>
            /// Eleven bytes (3 * 4 - 1) of trailing filler, counted into Marshal.SizeOf and so into
            /// the size passed to sitecnfgGet.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3 * 4 - 1)]
            public byte[] bFiller;

            /// <summary>
            /// Exposes the org ID char array as a string; the getter keeps any trailing spaces.
            /// </summary>
            public string bOrgID
            {
                get
                {
                    return new string(arrOrgID);
                }
                set
                {
                    arrOrgID = value.ToCharArray();
                }
            }

        }
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern Int32 sitecnfgOpen(ref Int32 handle, string shareddatadirectory);
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern Int32 sitecnfgClose(Int32 handle);
        [DllImport("a4wapi.dll", CharSet = CharSet.Ansi)]
        static extern Int32 sitecnfgGet(Int32 handle, ref SITECNFGREC rec, Int32 recsize);

        public static SiteConfig GetSiteConfig(string SharedDataDirectory)
        {
            SiteConfig config = null;
            try
            {
                Int32 handle = 0;
                if (sitecnfgOpen(ref handle, SharedDataDirectory) == 0)
                {
                    SITECNFGREC rec = new SITECNFGREC();
                    // Sets the org ID buffer to six spaces so the char array has its SizeConst
                    // length before the struct is marshalled.
                    rec.bOrgID = new string(' ', SIZEOF_ORGID);
                    UInt16 recSize = (UInt16)Marshal.SizeOf(typeof(SITECNFGREC));
                    if (sitecnfgGet(handle, ref rec, recSize) == 0)
                    {
                        config = new SiteConfig()
                        {
                            orgID = rec.bOrgID,
                            clientID = rec.bClientID,
                            clientName = rec.bClientName,
                            dealerName = rec.bDealerName,
                            consultantName = rec.bConsultantName,
                            contactName = rec.bClientContact,
                            optIn = rec.wOptIn != 0,
                        };
                    }
                    sitecnfgClose(handle);
                }
                // Still null here when sitecnfgGet returned non-zero; a failed open also falls
                // through to this null.
                return config;
            }
            catch
            {
                return null;
            }

        } // GetSiteConfig
    } // AccpacConfig
} // LansaTra.AccpacAPI
