/*
 * Returns midnight of the chosen first weekday on or before the given date.
 */
using System;

namespace CalendarScreenSaver
{
    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                // A Sunday with a Monday start gives -1, which becomes 6 days back.
                diff += 7;
            }
            return dt.AddDays(-1 * diff).Date;
        }
    }
}
