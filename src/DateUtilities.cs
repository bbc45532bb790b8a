/*
 * Static date helpers for timesheet ranges and display. The week, month and day functions turn any
 * moment into the start or end of its period, with weeks running Monday to Sunday.
 * GetRelativeTimeDescription formats the age of a past time against the local clock, and
 * GetDaysForCurrentFinancialYear measures progress through the financial year. CompareDateString
 * compares two date strings by calendar day. Nothing is shared between calls except the local
 * clock.
 */
using System;
using System.Windows.Forms;
using Leap.Timesheet.Common;


namespace Leap.Timesheet.Common
{
    public static class DateUtilities
    {
        public static DateTime GetWeekStart(DateTime day)
        {
            // Example: a Wednesday at 15:30 gets offset -2 and becomes the Monday before it at
            // midnight. A Sunday goes back 6 days, so Sunday belongs to the week that began on the
            // previous Monday.
            int dayOffset = 0;
            switch (day.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    dayOffset = 0;
                    break;

                case DayOfWeek.Tuesday:
                    dayOffset = -1;
                    break;

                case DayOfWeek.Wednesday:
                    dayOffset = -2;
                    break;

                case DayOfWeek.Thursday:
                    dayOffset = -3;
                    break;

                case DayOfWeek.Friday:
                    dayOffset = -4;
                    break;

                case DayOfWeek.Saturday:
                    dayOffset = -5;
                    break;

                case DayOfWeek.Sunday:
                    dayOffset = -6;
                    break;
            }
            DateTime newDate = day.AddDays(dayOffset);
            return newDate.Date;
        }

        public static DateTime GetWeekEnd(DateTime day)
        {
            int dayOffset = 0;
            switch (day.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    dayOffset = 6;
                    break;

                case DayOfWeek.Tuesday:
                    dayOffset = 5;
                    break;

                case DayOfWeek.Wednesday:
                    dayOffset = 4;
                    break;

                case DayOfWeek.Thursday:
                    dayOffset = 3;
                    break;

                case DayOfWeek.Friday:
                    dayOffset = 2;
                    break;

                case DayOfWeek.Saturday:
                    dayOffset = 1;
                    break;

                case DayOfWeek.Sunday:
                    dayOffset = 0;
                    break;
            }
            // The offsets mirror GetWeekStart and land on Sunday, and the week ends at 23:59:59 on
            // that day: a Wednesday at 15:30 becomes Sunday at 23:59:59.
            return GetDayEnd(day.AddDays(dayOffset));
        }

        public static DateTime GetMonthStart(DateTime day)
        {
            int year = day.Year;
            int month = day.Month;
            // Midnight on day 1 of the input's month; the input's time of day is dropped.
            return new DateTime(year, month, 1);
        }

        public static DateTime GetMonthEnd(DateTime day)
        {
            int year = day.Year;
            int month = day.Month;
            System.Globalization.GregorianCalendar d = new System.Globalization.GregorianCalendar();
            // The day count includes leap years, so February gives 28 or 29, and the result ends
            // at 23:59:59 on that day.
            int numDaysInMonth = d.GetDaysInMonth(year, month);
            return new DateTime(year, month, numDaysInMonth, 23, 59, 59);
        }

        public static DateTime GetDayStart(DateTime day)
        {
            return day.Date;
        }

        public static DateTime GetDayEnd(DateTime day)
        {
            // Starting from midnight means any input time gives 23:59:59 on the same calendar day.
            return day.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
        }

        public static string GetRelativeTimeDescription(DateTime then)
        {
            DateTime now = DateTime.Now;
            // A future time gives a negative span, which lands in the minutes branch with a
            // negative count.
            TimeSpan span = now.Subtract(then);

            // Convert.ToInt32 rounds to the nearest whole number, with halves going to even. Forty
            // seconds gives "1 mins ago", and 90 minutes (TotalHours 1.5) gives "2 hours ago".
            if (span.TotalHours < 1)
            {
                int minutes = Convert.ToInt32(span.TotalMinutes);
                return string.Format(minutes.ToString() + " mins ago");
            }
            else if (span.TotalDays < 1)
            {
                int hours = Convert.ToInt32(span.TotalHours);
                return string.Format(hours.ToString() + " hours ago");
            }
            else if (span.TotalDays < 7)
            {
                int days = Convert.ToInt32(span.TotalDays);
                return string.Format(days.ToString() + " days ago");
            }
            else if (span.TotalDays <= 28)
            {
                int days = Convert.ToInt32(span.TotalDays);
                // Whole weeks by integer division: 10 days gives 1 and 28 days gives 4.
                int weeks = days / 7;
                return string.Format(weeks.ToString() + " weeks ago");
            }
            else if (span.TotalDays <= 365)
            {
                int days = Convert.ToInt32(span.TotalDays);
                // Months count as 30 days: 100 days gives 3.
                int months = days / 30;
                return string.Format(months.ToString() + " months ago");
            }
            else
            {
                // The cast truncates before dividing, so 800.7 days gives 800 / 365 = 2 years.
                return string.Format(((int)span.TotalDays / 365).ToString() + " years ago");
            }
        }

        public static DateTime GetDayFromNow(int days)
        {
            DateTime today = DateTime.Now;
            DateTime day = today.Subtract(new TimeSpan(days, 0, 0, 0));

            return day;
        }

        // Return days since July 1 for the current financial year
        public static int GetDaysForCurrentFinancialYear(DateTime today, int defaultDays)
        {
            // First day of financial year is July 1
            DateTime firstFYday = new DateTime(today.Year, 7, 1);

            // span.Days counts whole days, so time past midnight does not add a day.
            TimeSpan span = today.Subtract(firstFYday);
            if (span.Days >= 0)
            {
                // On or after July 1 the result is the larger of the elapsed days and defaultDays.
                // Ten days in with defaultDays 30 returns 30; 100 days in returns 100.
                if (span.Days > defaultDays)
                    return span.Days;
            }
            else
            {
                // Check if situation where today is still in prev FY period
                int prevFYyear = today.Year - 1;
                // Before July 1 the period began on July 1 of the previous year. A date in March
                // therefore returns well over 200 elapsed days, with no defaultDays floor applied.
                DateTime prevFYday = new DateTime(prevFYyear, 7, 1);
                TimeSpan span2 = today.Subtract(prevFYday);
                if (span2.Days > 0)
                    return span2.Days;

            }

            return defaultDays;
        }

        public static bool CompareDateString(string dateString1, string dateString2)
        {
            // Sep152009 - as we have a mismatch between correct_date (yyyy-mm-dd) and date created which is DateTime, we have to do
            // a conversion back to dd MM yyyy to do a comparison.
            // This code is not called very often so is acceptable.
            try
            {

                // Equal strings, including two nulls, match without parsing. A null or empty
                // string compared with a non-empty one never matches.
                if (string.Equals(dateString1, dateString2))
                    return true;

                if (string.IsNullOrEmpty(dateString1) || string.IsNullOrEmpty(dateString2))
                    return false;

                // Convert.ToDateTime parses with the current culture, and any parse failure is
                // caught below and reported as no match. Only the date parts are compared, so
                // times are ignored.
                DateTime day1 = Convert.ToDateTime(dateString1);
                DateTime day2 = Convert.ToDateTime(dateString2);

                return day1.Date.CompareTo(day2.Date) == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
