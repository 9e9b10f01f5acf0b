/*
 * One selectable day in a day picker, with its display name, number, selection flag, date and an
 * optional action.
 */
using System;

namespace SybeDor.Core.Models
{
    public class DayPickerModel
    {
        public DayPickerModel(DateTime date, string dayName, int dayNumber, bool selected)
        {
            Name = dayName;
            Number = dayNumber;
            Selected = selected;
            SelectedDateTime = date;
            // WeekDay has no setter and is taken from the date only here, so changing
            // SelectedDateTime later does not update it.
            WeekDay = date.DayOfWeek;
        }

        public string Name { get; set; }
        public int Number { get; set; }
        public bool Selected { get; set; }
        public DateTime SelectedDateTime { get; set; }
        public DayOfWeek WeekDay { get; }
        
        public Action Action { get; set; }
    }
}
