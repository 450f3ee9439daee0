using System;

namespace ArrangeV3.DBsX.Repos
{
    /// <summary>
    /// Converts values to and from the forms stored in columns: ticks for DateTime, 0 or 1 for
    /// bool, text for Guid.
    /// </summary>
    public static class BindValueExtensions
    {
        /// <summary>
        /// Gets the bind value (long) from DateTime.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns></returns>
        public static long GetBindValue(this DateTime dateTime)
        {
            // Ticks keep the full 100 ns precision; the DateTimeKind is not stored.
            return dateTime.Ticks;
        }

        /// <summary>
        /// Gets the bind value (int) from bool.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <returns></returns>
        public static int GetBindValue(this bool value)
        {
            return value ? 1 : 0;
        }

        /// <summary>
        /// Gets the bind value (string) from Guid.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string GetBindValue(this Guid value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Gets the bool from bind value (long).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static bool ParseBooleanBindValue(this long value)
        {
            // Any non-zero value reads as true, not just 1.
            return value == 0 ? false : true;
        }

        /// <summary>
        /// Gets the DateTime from bind value (long).
        /// </summary>
        /// <param name="dbValue">The database value.</param>
        /// <returns></returns>
        public static DateTime ParseDateTimeBindValue(this long dbValue)
        {
            // Stored ticks always come back with Kind set to Utc, whatever kind was written.
            return new DateTime(dbValue, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gets the Guid from bind value (string).
        /// </summary>
        /// <param name="dbValue">The database value.</param>
        /// <returns></returns>
        public static Guid ParseGuidBindValue(this string dbValue)
        {
            // Guid.Parse throws on null or text that is not a Guid.
            return Guid.Parse(dbValue);
        }
    }
}
