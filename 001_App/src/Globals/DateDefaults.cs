using System;

namespace Globals
{
    /// <summary>
    /// Dates used where a user's activation or expiry date is missing.
    /// </summary>
    public static class DateDefaults
    {
        public static DateTime MinDate()
        {
            return new DateTime(1900, 1, 1);
        }

        public static DateTime MaxDate()
        {
            return new DateTime(9999, 12, 31);
        }

        public static DateTime DefaultActivateDate()
        {
            return DateTime.Today;
        }

        public static DateTime DefaultExpiryDate()
        {
            return MaxDate();
        }
    }
}
