using System;
using System.Globalization;

namespace OBLENIA
{
    public static class TextUtilities
    {
        /// <summary>
        /// Reads a date as the accounting program keeps it, "yyyyMMdd". A blank or unreadable
        /// date gives DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertDate(string pstrDate)
        {
            DateTime ldtDate;
            DateTime.TryParseExact((pstrDate ?? string.Empty).Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out ldtDate);
            return ldtDate;
        }
    }
}
