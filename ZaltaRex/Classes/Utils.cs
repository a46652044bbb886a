/*
 * Converts between characters, hex text and byte values.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace ZaltaRex.Classes
{
    public class Utils
    {
        /// <summary>
        /// Matches exactly one or two hex digits in either case. For example, "a" and "3F" match,
        /// while "ABC" and "0x1" do not.
        /// </summary>
        private static readonly Regex HexRegex = new Regex("^(?:[0-9A-Fa-f]|[0-9A-Fa-f]{2})$");

        public static byte ConvertHexToByte(string hex)
        {
            // A missing value counts as "00" and gives 0.
            if (hex == null || hex.Length == 0)
            {
                hex = "00";
            }

            if (!HexRegex.IsMatch(hex))
            {
                throw new FormatException("Invalid hex value");
            }

            if (hex.Length == 1)
            {
                hex = "0" + hex;
            }

            if (hex.Length > 2)
            {
                hex = hex.Substring(0, 2);
            }

            // Example: "f" is padded to "0f" and parses to 15.
            if (byte.TryParse(hex, NumberStyles.HexNumber, null, out byte result))
            {
                return result;
            }

            throw new FormatException("Invalid hex value");
        }

        public static string ConvertToHex(string str)
        {
            StringBuilder sb = new StringBuilder();
            // Writes each UTF-16 code as at least two uppercase hex digits, so "Hi" becomes
            // "4869". Characters above 0xFF give more digits, so the output cannot be split back
            // into fixed pairs.
            foreach (char c in str)
            {
                int value = Convert.ToInt32(c);
                sb.Append(value.ToString("X2"));
            }
            return sb.ToString();
        }

        public static string ConvertToAscii(string hexValue)
        {
            if (string.IsNullOrEmpty(hexValue))
            {
                return string.Empty;
            }
            // One or two hex digits, as ConvertHexToByte takes them; any other value stays as it is
            return HexRegex.IsMatch(hexValue) ? Convert.ToChar(ConvertHexToByte(hexValue)).ToString() : hexValue;
        }
    }
}
