using System.Text;

namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// Converts between strings and the multibyte (system code page) text of the a4wapi records.
    /// A record field that was never filled is null and reads as an empty string.
    /// </summary>
    public static class Encode
    {
        public static string MultiByteToString(byte[] bytes)
        {
            return bytes == null ? string.Empty : Encoding.Default.GetString(bytes);
        }

        public static byte[] StringToMultiByte(string value)
        {
            return Encoding.Default.GetBytes(value ?? string.Empty);
        }
    }
}
