/*
 * Formats a minute count as hours and minutes, "h : mm", with hair spaces (U+200A) around the
 * colon. Special cases cover zero, infinity and values under one minute.
 */
using System.Text.RegularExpressions;

namespace WpfResultsViewModel
{
    internal class ValueToStringConverter
    {
        public static string shortWhiteSpace
        {
            get { return Regex.Unescape(@"\u200A"); }
        }

        public static string DoubleToHourMinuteWideString(double d)
        {
            return DoubleToHourMinuteString(d);
        }

        public static string DoubleToHourMinuteString(double d)
        {
            if (d == 0)
                return "0:00";
            if (double.IsInfinity(d))
                return "X";
            if (d > 0 && d < 1)
                return "0" + shortWhiteSpace + ":" + shortWhiteSpace + "01";
            // Truncating casts split the value; for example, 125 gives hr 2 and mn 5, shown as "2
            // : 05".
            int hr = (int)(d / 60), mn = (int)(d - hr * 60);
            return hr.ToString() + shortWhiteSpace + ":" + shortWhiteSpace + (mn < 10 ? "0" + mn : mn.ToString());
        }
    }
}
