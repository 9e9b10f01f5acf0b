/*
 * Callback through which a day picker reports the selected DayPickerModel.
 */
using SybeDor.Core.Models;

namespace SybeDor.EmployeeApp.Droid.Interfaces
{
    public interface IDayPickerListener
    {
        void OnDaySelected(DayPickerModel selectedDay);
    }
}
