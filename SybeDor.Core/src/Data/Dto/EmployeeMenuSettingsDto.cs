/*
 * Flags telling the employee app whether absence and timetable are available.
 */
namespace SybeDor.Core.Data.Dto
{
    public class EmployeeMenuSettingsDto
    {
        public bool IsAbsenceAvailable { get; set; }
        public bool IsTimeTableAvailable { get; set; }
    }
}
