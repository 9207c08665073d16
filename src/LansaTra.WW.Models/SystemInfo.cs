/*
 * Holds the system's version as a Version and as text, plus its product series and name.
 */
using ACCPAC.Advantage;
using System;

namespace LansaTra.WW.Models
{
    public class SystemInfo
    {
        public Version SystemVersion { get; set; }
        public string SystemVersionString { get; set; }
        public ProductSeries SystemProductSeries { get; set; }
        public string SystemProductName { get; set; }
    }
}
