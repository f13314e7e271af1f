using System;
using System.Globalization;

namespace NetworkUtils
{
    /// <summary>
    /// Turns a Mifare serial number as written in a file into the card number: A/B read hex,
    /// a/b decimal; B and b first reverse the order of the four bytes.
    /// </summary>
    public static class CardNumberEncoder
    {
        public static int A(string hex)
        {
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        public static int B(string hex)
        {
            return Swap(uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        public static int a(string number)
        {
            return unchecked((int)uint.Parse(number, CultureInfo.InvariantCulture));
        }

        public static int b(string number)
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
