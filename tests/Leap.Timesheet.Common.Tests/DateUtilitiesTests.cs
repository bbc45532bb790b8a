/*
 * Pins DateUtilities' date arithmetic to fixed dates. It covers week, month and day bounds that
 * start at midnight and end at 23:59:59, relative-time wording at each scale, days counted from
 * the financial year's 1 July start, and day-level comparison of date strings.
 */
using System;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    public class DateUtilitiesTests
    {
        /// <summary>
        /// 17 January 2024 is a Wednesday and 21 January 2024 a Sunday, so both fall in the week
        /// that starts on Monday 15 January.
        /// </summary>
        private static readonly DateTime Wednesday = new DateTime(2024, 1, 17, 15, 30, 0);
        private static readonly DateTime Sunday = new DateTime(2024, 1, 21, 9, 0, 0);

        [Fact]
        public void WeeksRunMondayToSunday()
        {
            Assert.Equal(new DateTime(2024, 1, 15), DateUtilities.GetWeekStart(Wednesday));
            // Sunday belongs to the week that began the Monday before, not to a new week.
            Assert.Equal(new DateTime(2024, 1, 15), DateUtilities.GetWeekStart(Sunday));
            Assert.Equal(new DateTime(2024, 1, 21, 23, 59, 59), DateUtilities.GetWeekEnd(Wednesday));
            Assert.Equal(new DateTime(2024, 1, 21, 23, 59, 59), DateUtilities.GetWeekEnd(Sunday));
        }

        [Fact]
        public void MonthsAndDaysStartAtMidnightAndEndAt235959()
        {
            DateTime leapDay = new DateTime(2024, 2, 17, 15, 30, 0);
            Assert.Equal(new DateTime(2024, 2, 1), DateUtilities.GetMonthStart(leapDay));
            // 2024 is a leap year, so its February ends on the 29th, while 2023's ends on the
            // 28th.
            Assert.Equal(new DateTime(2024, 2, 29, 23, 59, 59), DateUtilities.GetMonthEnd(leapDay));
            Assert.Equal(new DateTime(2023, 2, 28, 23, 59, 59), DateUtilities.GetMonthEnd(new DateTime(2023, 2, 3)));
            Assert.Equal(new DateTime(2024, 1, 17), DateUtilities.GetDayStart(Wednesday));
            Assert.Equal(new DateTime(2024, 1, 17, 23, 59, 59), DateUtilities.GetDayEnd(Wednesday));
        }

        [Fact]
        public void RelativeTimeDescriptionInEachBranch()
        {
            DateTime now = DateTime.Now;
            Assert.Equal("30 mins ago", DateUtilities.GetRelativeTimeDescription(now.AddMinutes(-30)));
            // A time 30 minutes ahead gives a negative count with the same wording.
            Assert.Equal("-30 mins ago", DateUtilities.GetRelativeTimeDescription(now.AddMinutes(30)));
            Assert.Equal("5 hours ago", DateUtilities.GetRelativeTimeDescription(now.AddHours(-5)));
            Assert.Equal("3 days ago", DateUtilities.GetRelativeTimeDescription(now.AddDays(-3)));
            // 20 days gives 2 whole weeks, 100 days gives 3 months, and 800.7 days gives 2 years.
            Assert.Equal("2 weeks ago", DateUtilities.GetRelativeTimeDescription(now.AddDays(-20)));
            Assert.Equal("3 months ago", DateUtilities.GetRelativeTimeDescription(now.AddDays(-100)));
            Assert.Equal("2 years ago", DateUtilities.GetRelativeTimeDescription(now.AddDays(-800.7)));
        }

        [Fact]
        public void GetDayFromNowGoesBackWholeDays()
        {
            // The result must lie no more than 5 seconds before a point three days back from the
            // second reading of the clock.
            Assert.InRange(DateUtilities.GetDayFromNow(3), DateTime.Now.AddDays(-3).AddSeconds(-5), DateTime.Now.AddDays(-3));
        }

        [Fact]
        public void FinancialYearDaysCountFromJulyFirst()
        {
            // From 1 July to 9 October is 31 + 31 + 30 + 8 = 100 days. From 1 July 2023 to 1 March
            // 2024 is 244 days, counting February's 29. On 11 July and on 1 July itself, the 30
            // passed in comes back.
            Assert.Equal(30, DateUtilities.GetDaysForCurrentFinancialYear(new DateTime(2024, 7, 11), 30));
            Assert.Equal(100, DateUtilities.GetDaysForCurrentFinancialYear(new DateTime(2024, 10, 9, 18, 0, 0), 30));
            Assert.Equal(30, DateUtilities.GetDaysForCurrentFinancialYear(new DateTime(2024, 7, 1), 30));
            Assert.Equal(244, DateUtilities.GetDaysForCurrentFinancialYear(new DateTime(2024, 3, 1), 300));
        }

        [Fact]
        public void CompareDateStringComparesCalendarDays()
        {
            Assert.True(DateUtilities.CompareDateString("2009-09-15", "2009-09-15"));
            Assert.True(DateUtilities.CompareDateString(null, null));
            // Two formats of the same day compare equal, and two nulls are equal. A null, or an
            // unparseable string, compared against a date is not equal.
            Assert.True(DateUtilities.CompareDateString("2009-09-15", "09/15/2009 10:30"));
            Assert.False(DateUtilities.CompareDateString("2009-09-15", "2009-09-16"));
            Assert.False(DateUtilities.CompareDateString(null, "2009-09-15"));
            Assert.False(DateUtilities.CompareDateString("2009-09-15", "not a date"));
        }
    }
}
