/*
 * Returns the week of the year in the current culture's calendar. Weeks start on Monday, and week
 * 1 is the week that holds the year's first day, so the number can differ from DayPickerHelper's
 * week label.
 */
using System;
using System.Globalization;
using System.Resources;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;
using SybeDor.Core.Models;
using SybeDor.Translations;

namespace SybeDor.Core.Helper
{
    public static class DateTimeHelper
    {
        public static int GetWeekNumber(DateTime day)
        {
            var curCulture = CultureInfo.CurrentCulture;
            return curCulture.Calendar.GetWeekOfYear(
                day,
                CalendarWeekRule.FirstDay,
                DayOfWeek.Monday);
        }
    }
}
