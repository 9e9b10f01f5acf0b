/*
 * Integer ids for the main menu tabs; unlike the other tab sets, numbering starts at 1.
 */
namespace SybeDor.EmployeeApp.Core.Enums
{
    public class MenuItems
    {
        public const int MessageTabId = 1;
        public const int ProfilleTabId = 2;
        public const int AbsenceTabId = 3;
        public const int TimeTableTabId = 4;
    }
}
