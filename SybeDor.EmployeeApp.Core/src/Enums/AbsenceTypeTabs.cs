/*
 * Integer ids for the hour and day absence tabs; hour comes first.
 */
namespace SybeDor.EmployeeApp.Core.Enums
{
    public class AbsenceTypeTabs
    {
        public const int HourId = 0;
        public const int DayId = 1;
    }
}
