/*
 * Builds the Monday-to-Friday day strip for the timetable week view, makes its labels and picks
 * which day opens first. GetCurrentDay chooses a day from server or device time. CreateListOfDays
 * builds five models for that week with the chosen day selected, and UpdateListOfDays rewrites the
 * same five models in place when the week changes. Day names, month names and week numbers follow
 * the current culture that LanguageHelper sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Models;

namespace SybeDor.Core.Helper
{
    public static class DayPickerHelper
    {
        /// <summary>
        /// After this time of day the picker moves on to the next school day, unless the caller
        /// passes its own cutoff to GetCurrentDay.
        /// </summary>
        private static readonly TimeSpan TimeToSwitchNextDay = TimeSpan.FromHours(16);

        public static string GetYearMonthLabel(DateTime selectedDay)
        {
            var culture = CultureInfo.CurrentCulture;
            return $"{culture.TextInfo.ToTitleCase(culture.DateTimeFormat.GetMonthName(selectedDay.Date.Month))}, {selectedDay.Date.Year}";
        }

        public static string GetWeekNumberLabel(string resource, DateTime selectedDay)
        {
            // Monday to Wednesday are moved three days forward, to Thursday to Saturday of the
            // same Monday-based week, so the number follows the ISO 8601 rule that a week belongs
            // to the year of its Thursday. Without the shift, GetWeekOfYear with FirstFourDayWeek
            // can report week 53 for such days at year end.
            if (selectedDay.DayOfWeek >= DayOfWeek.Monday && selectedDay.DayOfWeek <= DayOfWeek.Wednesday)
                selectedDay = selectedDay.AddDays(3);
            return resource + " " +
                   CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(selectedDay, CalendarWeekRule.FirstFourDayWeek,
                       DayOfWeek.Monday);
        }

        /// <summary>
        /// listOfDays must already hold at least five models, as CreateListOfDays makes, or the
        /// indexing throws. Every entry is unselected, so the caller must set the selection again.
        /// </summary>
        public static void UpdateListOfDays(DateTime weekDay, List<DayPickerModel> listOfDays)
        {
            var mondayWeekDay = GetMonday(weekDay);
            for (var i = 0; i < 5; i++)
            {
                var dayName = GetDayName(mondayWeekDay);
                listOfDays[i].Name = dayName;
                listOfDays[i].Number = mondayWeekDay.Day;
                listOfDays[i].SelectedDateTime = mondayWeekDay.Date;
                listOfDays[i].Selected = false;
                mondayWeekDay = mondayWeekDay.AddDays(1);
            }
        }

        public static DateTime GetCurrentDay(DateTime? serverDateTime = null, TimeSpan? timeToSwitchNextDay = null) =>
            GetCorrectDayByServerTime(serverDateTime ?? DateTime.Now, timeToSwitchNextDay ?? TimeToSwitchNextDay);

        private static DateTime GetCorrectDayByServerTime(DateTime serverTime, TimeSpan timeToSwitchNextDay)
        {
            // Saturday plus seven days is the next Saturday, and its Monday is two days after the
            // original day. Friday 17:00 goes to the Monday three days later. The time of day is
            // kept, and the test is strict, so exactly 16:00 stays on the same day.
            if (serverTime.DayOfWeek == DayOfWeek.Friday && serverTime.TimeOfDay > timeToSwitchNextDay ||
                serverTime.DayOfWeek == DayOfWeek.Saturday || serverTime.DayOfWeek == DayOfWeek.Sunday)
            {
                serverTime = GetMonday(serverTime.AddDays(7));
            }
            else if (serverTime.TimeOfDay > timeToSwitchNextDay)
            {
                serverTime = serverTime.AddDays(1); // Show next day if time has passed time to switch
            }

            return serverTime;
        }
        
        public static List<DayPickerModel> CreateListOfDays(DateTime weekDay)
        {
            var mondayWeekDay = GetMonday(weekDay);
            var listOfDays = new List<DayPickerModel>();
            for (var i = 0; i < 5; i++)
            {
                var dayName = GetDayName(mondayWeekDay);
                // A weekend weekDay maps back to the Monday of its own week, so then no entry is
                // selected.
                var selected = mondayWeekDay.Date == weekDay.Date;
                listOfDays.Add(new DayPickerModel(mondayWeekDay.Date, dayName, mondayWeekDay.Day, selected));
                mondayWeekDay = mondayWeekDay.AddDays(1);
            }

            return listOfDays;
        }

        /// <summary>
        /// Steps one day at a time until it reaches Monday. By default it goes backwards, so a
        /// Sunday gives six days earlier. With upcoming it goes forwards, so a Sunday gives the
        /// next day. A Monday comes back unchanged, and the time of day is kept.
        /// </summary>
        public static DateTime GetMonday(DateTime day, bool upcoming = false)
        {
            var temp = day.DayOfWeek;
            var sign = 0;
            while (temp != DayOfWeek.Monday)
            {
                sign += upcoming ? +1 : -1;
                temp = day.AddDays(sign).DayOfWeek;
            }

            return day.AddDays(sign);
        }

        private static string GetDayName(DateTime day)
        {
            var culture = CultureInfo.CurrentCulture;
            var language = culture.Name;
            var dayName = culture.TextInfo.ToTitleCase(day.ToString("ddd"));
            if (language == Globals.LanguageNorwegian)
                return dayName.Remove(dayName.Length - 1); // get rid of day points in Norwegian

            return dayName;
        }

        public static string GetFullDayName(DateTime day)
        {
            var culture = CultureInfo.CurrentCulture;
            return culture.TextInfo
                .ToTitleCase(day.ToString(Globals.FullWeekDayInWordsFormat));
        }

        public static string ConvertDateToString(DateTime dateTime) => dateTime.ToString(Globals.BravitixDateFormatShort);

        public static bool IsWeekend(DateTime day) =>
            day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday;
    }
}
