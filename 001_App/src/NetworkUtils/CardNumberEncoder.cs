using System;
using System.Globalization;

namespace NetworkUtils
{
    /// <summary>
    /// Turns a Mifare serial number as written in a file into the card number: the FromHex ones
    /// read hex, the FromDecimal ones decimal; the Swapped ones first reverse the order of the four
    /// bytes.
    /// </summary>
    public static class CardNumberEncoder
    {
        public static int FromHex(string hex)
        {
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        public static int FromHexSwapped(string hex)
        {
            return Swap(uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        public static int FromDecimal(string number)
        {
            return unchecked((int)uint.Parse(number, CultureInfo.InvariantCulture));
        }

        public static int FromDecimalSwapped(string number)
        {
            return Swap(uint.Parse(number, CultureInfo.InvariantCulture));
        }

        private static int Swap(uint value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
