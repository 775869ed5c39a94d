using System;
using System.Globalization;

namespace Utils
{
    /// <summary>
    /// A date.
    /// </summary>
    public class DTime
    {
        public DateTime Value;

        public DTime(DateTime value) { Value = value; }

        public static DTime Today { get { return new DTime(DateTime.Today); } }

        /// <summary>
        /// "MM", "dd" and "yy" joined by the separator as given, e.g. "12/13/26".
        /// </summary>
        public static string ToMMddyy(DTime t, string separator)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:MM}{1}{0:dd}{1}{0:yy}", t.Value, separator);
        }
    }
}
