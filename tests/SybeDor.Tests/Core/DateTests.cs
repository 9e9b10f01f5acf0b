/*
 * The timetable's day strip and week labels (DayPickerHelper), DateTimeHelper's week number and
 * SessionCommonHelper's current and future sessions.
 */
using System;
using System.Linq;
using SybeDor.Core.Helper;
using Xunit;

namespace SybeDor.Tests.Core
{
    public class DateTests
    {
        [Theory]
        [InlineData("en-US", "Mon,Tue,Wed,Thu,Fri")]
        [InlineData("nb-NO", "Man,Tir,Ons,Tor,Fre")]
        public void WeekOfDaysRunsMondayToFridayWithTheDaySelected(string language, string names)
        {
            using (DeviceStorage.UseCulture(language))
            {
                var days = DayPickerHelper.CreateListOfDays(new DateTime(2026, 3, 4, 10, 0, 0));

                Assert.Equal(names, string.Join(",", days.Select(x => x.Name)));
                Assert.Equal(new[] { 2, 3, 4, 5, 6 }, days.Select(x => x.Number));
                Assert.Equal(new DateTime(2026, 3, 2), days[0].SelectedDateTime);
                Assert.Equal(new[] { false, false, true, false, false }, days.Select(x => x.Selected));

                DayPickerHelper.UpdateListOfDays(new DateTime(2026, 3, 15), days);
                Assert.Equal(new[] { 9, 10, 11, 12, 13 }, days.Select(x => x.Number));
                Assert.DoesNotContain(days, x => x.Selected);
            }
        }

        [Theory]
        [InlineData("2026-03-06 17:00", "2026-03-09 17:00")] // Friday after the switch time
        [InlineData("2026-03-06 16:00", "2026-03-06 16:00")] // Friday at the switch time
        [InlineData("2026-03-07 09:00", "2026-03-09 09:00")] // Saturday
        [InlineData("2026-03-08 09:00", "2026-03-09 09:00")] // Sunday
        [InlineData("2026-03-04 16:30", "2026-03-05 16:30")] // weekday after the switch time
        [InlineData("2026-03-04 08:00", "2026-03-04 08:00")]
        public void CurrentDayMovesPastTheWeekendToMonday(string serverTime, string expected)
        {
            Assert.Equal(DateTime.Parse(expected), DayPickerHelper.GetCurrentDay(DateTime.Parse(serverTime)));
        }

        [Theory]
        [InlineData("en-US", "Week", "March, 2026")]
        [InlineData("nb-NO", "Uke", "Mars, 2026")]
        public void LabelsFollowTheLanguage(string language, string week, string month)
        {
            using (DeviceStorage.UseCulture(language))
            {
                Assert.Equal(month, DayPickerHelper.GetYearMonthLabel(new DateTime(2026, 3, 4)));
                Assert.Equal(week + " 10", DayPickerHelper.GetWeekNumberLabel(week, new DateTime(2026, 3, 4)));
                // Monday 30 December 2024 is in ISO week 1 of 2025.
                Assert.Equal(week + " 1", DayPickerHelper.GetWeekNumberLabel(week, new DateTime(2024, 12, 30)));
            }
        }

        [Theory]
        [InlineData("2026-01-01", 1)] // Thursday
        [InlineData("2026-01-04", 1)] // Sunday
        [InlineData("2026-01-05", 2)] // Monday
        public void WeekNumberStartsWithTheYearsFirstDay(string day, int week)
        {
            using (DeviceStorage.UseCulture("nb-NO"))
                Assert.Equal(week, DateTimeHelper.GetWeekNumber(DateTime.Parse(day)));
        }

        [Theory]
        [InlineData("2026-03-04 09:00", true)]
        [InlineData("2026-03-04 09:45", true)]
        [InlineData("2026-03-04 08:59", false)]
        [InlineData("2026-03-05 09:10", false)] // another day
        public void CurrentSessionIsTodayBetweenStartAndEnd(string serverTime, bool current)
        {
            Assert.Equal(current, SessionCommonHelper.IsCurrentSession(TimeSpan.FromHours(9).Ticks,
                new TimeSpan(9, 45, 0).Ticks, new DateTime(2026, 3, 4), DateTime.Parse(serverTime)));
        }

        [Theory]
        [InlineData("2026-03-03 15:00", true)] // the day before
        [InlineData("2026-03-04 09:00", true)]
        [InlineData("2026-03-04 09:01", false)]
        [InlineData("2026-03-05 07:00", false)] // the day after
        public void FutureSessionIsAheadOfTheServerTime(string serverTime, bool future)
        {
            Assert.Equal(future, SessionCommonHelper.IsFutureSession(TimeSpan.FromHours(9).Ticks,
                new DateTime(2026, 3, 4), DateTime.Parse(serverTime)));
        }
    }
}
