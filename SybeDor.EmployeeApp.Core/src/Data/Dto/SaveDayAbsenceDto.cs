/*
 * Save request that adds a single day absence to the base fields.
 */
namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class SaveDayAbsenceDto : SaveAbsenceDto
    {
        public DayAbsenceDto DayAbsence { get; set; }
    }
}
