/*
 * Converts between DateTime and packed decimal forms: dates as yyyymmdd and times as hhmmss plus
 * hundredths. For example, 13:05:09.250 becomes 13050925, because milliseconds are divided by ten
 * with truncation.
 */
using System;

namespace LansaTra.AccpacAPI
{
    public class AccpacDateTime
    {
        public static DateTime DecimalDatetoDateTime(decimal date)
        {
            // Digits are split by integer truncation, so any fractional part of the input is
            // dropped.
            int yr = (int)(date / 10000m);
            int mn = (int)((date % 10000) / 100m);
            int day = (int)(date % 100);
            return new DateTime(yr, mn, day, 0, 0, 0, 0);
        }
        public static decimal DateTimeToDecimalDate(DateTime dt)
        {
            return dt.Year * 10000 + dt.Month * 100 + dt.Day;
        }
        public static decimal DateTimeToDecimalTime(DateTime dt)
        {
            return dt.Hour * 1000000 + dt.Minute * 10000 + dt.Second * 100 + dt.Millisecond / 10;
        }
        public static string DateToYYYYMMDD(DateTime dt)
        {
            return string.Format("{0:yyyyMMdd}", dt);
        }
        public static string TimeToHHMMSS(DateTime dt)
        {
            return string.Format("{0:HHmmss}", dt);
        }
    } // AccpacDateTime
} // LansaTra.AccpacAPI
