/*
 * Integer ids for the four absence tabs, counted from zero.
 */
namespace SybeDor.EmployeeApp.Core.Enums
{
    public class AbsenceTabs
    {
        public const int AllTabId = 0;
        public const int DayTabId = 1;
        public const int HourTabId = 2;
        public const int PresentTabId = 3;
    }
}
