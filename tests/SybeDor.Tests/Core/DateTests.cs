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
            // UseCulture switches both the culture and the UI culture, and the using block
            // restores the old pair even when an assertion throws.
            using (DeviceStorage.UseCulture(language))
            {
                // A Wednesday at 10:00, the 4th, gives a strip that starts on that week's Monday,
                // the 2nd.
                var days = DayPickerHelper.CreateListOfDays(new DateTime(2026, 3, 4, 10, 0, 0));

                Assert.Equal(names, string.Join(",", days.Select(x => x.Name)));
                // Number is the day of the month, so Monday to Friday read 2 through 6.
                Assert.Equal(new[] { 2, 3, 4, 5, 6 }, days.Select(x => x.Number));
                // SelectedDateTime keeps the date only: the 10:00 of the input is dropped.
                Assert.Equal(new DateTime(2026, 3, 2), days[0].SelectedDateTime);
                Assert.Equal(new[] { false, false, true, false, false }, days.Select(x => x.Selected));

                // Updating to Sunday the 15th moves the strip to the week starting Monday the 9th;
                // since Sunday is not in the strip, no day stays selected.
                DayPickerHelper.UpdateListOfDays(new DateTime(2026, 3, 15), days);
                Assert.Equal(new[] { 9, 10, 11, 12, 13 }, days.Select(x => x.Number));
                Assert.DoesNotContain(days, x => x.Selected);
            }
        }

        [Theory]
        [InlineData("2026-03-06 17:00", "2026-03-09 17:00")] // Friday after the switch time
        [InlineData("2026-03-06 16:00", "2026-03-06 16:00")] // Friday at the switch time
        [InlineData("2026-03-07 09:00", "2026-03-09 09:00")] // Saturday
        [InlineData("2026-03-04 16:30", "2026-03-05 16:30")] // weekday after the switch time
        public void CurrentDayMovesPastTheWeekendToMonday(string serverTime, string expected)
        {
            // The cases put the switch at 16:00: on a Friday, 16:00 stays put and 17:00 moves to
            // Monday at the same hour; Saturday moves to Monday; on a weekday, 16:30 moves to the
            // next day.
            Assert.Equal(DateTime.Parse(expected), DayPickerHelper.GetCurrentDay(DateTime.Parse(serverTime)));
        }

        [Fact]
        public void LabelsGiveTheMonthAndTheIsoWeek()
        {
            using (DeviceStorage.UseCulture("nb-NO"))
            {
                Assert.Equal("Mars, 2026", DayPickerHelper.GetYearMonthLabel(new DateTime(2026, 3, 4)));
                // The caller supplies the word "Uke", and the helper adds only the ISO week
                // number, 10 here.
                Assert.Equal("Uke 10", DayPickerHelper.GetWeekNumberLabel("Uke", new DateTime(2026, 3, 4)));
                // Monday 30 December 2024 is in ISO week 1 of 2025.
                Assert.Equal("Uke 1", DayPickerHelper.GetWeekNumberLabel("Uke", new DateTime(2024, 12, 30)));
            }
        }

        [Fact]
        public void WeekNumberStartsWithTheYearsFirstDay()
        {
            // Sunday 4 January 2026 ends the week of Thursday 1 January.
            using (DeviceStorage.UseCulture("nb-NO"))
                Assert.Equal(1, DateTimeHelper.GetWeekNumber(new DateTime(2026, 1, 4)));
        }

        [Theory]
        [InlineData("2026-03-04 09:00", true)]
        [InlineData("2026-03-04 09:45", true)]
        [InlineData("2026-03-04 08:59", false)]
        [InlineData("2026-03-05 09:10", false)] // another day
        public void CurrentSessionIsTodayBetweenStartAndEnd(string serverTime, bool current)
        {
            // The session runs from 9:00 to 9:45, given as time-of-day ticks on the session date;
            // both ends count as current, and the same hour on another day does not.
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
            // A session counts as future when the server time is at or before its start on that
            // day, or on any earlier day; one minute past the start is already not future.
            Assert.Equal(future, SessionCommonHelper.IsFutureSession(TimeSpan.FromHours(9).Ticks,
                new DateTime(2026, 3, 4), DateTime.Parse(serverTime)));
        }
    }
}
