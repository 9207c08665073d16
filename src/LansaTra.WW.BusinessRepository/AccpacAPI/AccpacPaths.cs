/*
 * Locates the Accpac program folders from the local machine registry, once per process.
 * GetInstance lazily builds a single AccpacPaths under a lock. The private constructor reads the
 * Programs value and derives RuntimePath as its Runtime subfolder, setting IsInstalled to whether
 * that succeeded.
 */
using System;
using Microsoft.Win32;
using System.IO;


namespace LansaTra.AccpacAPI
{
    public sealed class AccpacPaths
    {
        private AccpacPaths()
        {
            IsInstalled = GetPaths();
        }


        public static AccpacPaths GetInstance()
        {
            // Double-checked locking: the volatile field lets the unlocked check see a fully built
            // instance, and the second check stops two threads from both constructing one.
            if (_instance == null)
            {
                lock (syncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = new AccpacPaths();
                    }
                }
            }
            return _instance;
        }


        public string RuntimePath { get; set; }
        public string ProgramsPath { get; set; }
        public bool IsInstalled { get; set; }

        string AccpacRegistryFolder(RegistryKey rkAccpac, string sFolder)
        {
            object l_regVal = rkAccpac.GetValue(sFolder);
            if (l_regVal != null)
                return l_regVal.ToString();
            return null;
        } // AccpacRegistryFolder

        bool GetPaths()
        {
            try
            {
                using (RegistryKey rkAccpac = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ACCPAC International, Inc.\ACCPAC\Configuration"))
                    ProgramsPath = AccpacRegistryFolder(rkAccpac, "Programs");
                // A missing value gives false. A missing key makes OpenSubKey return null, so
                // GetValue throws and the catch returns false.
                if (ProgramsPath == null)
                    return false;
                RuntimePath = Path.Combine(ProgramsPath, "Runtime");
                return true;
            }
            catch
            {
                return false;
            }
        } // GetPaths

        private static volatile AccpacPaths _instance;
        private static object syncRoot = new Object();

    }
} // LansaTra.AccpacAPI
