/*
 * Parses a date string by current-culture rules and reformats it as yyyy-MM-dd.
 */
using System;

namespace PartsBin.Helpers
{
    public class DateTimeHelper
    {
        public static string DateTimeFormat(string date)
        {
            return Convert.ToDateTime(date).ToString("yyyy-MM-dd");
        }

    }
}
