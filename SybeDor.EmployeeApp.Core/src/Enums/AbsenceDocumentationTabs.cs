/*
 * Integer ids for the documented and undocumented absence tabs, from zero.
 */
namespace SybeDor.EmployeeApp.Core.Enums
{
    public class AbsenceDocumentationTabs
    {
        public const int DocumentedId = 0;
        public const int UndocumentedId = 1;
    }
}
