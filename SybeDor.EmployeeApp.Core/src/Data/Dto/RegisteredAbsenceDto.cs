/*
 * One absence already recorded: a whole-day flag, minutes absent, an optional session number, its
 * documentation state, a comment and who last changed it.
 */
using SybeDor.EmployeeApp.Core.Enums;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class RegisteredAbsenceDto
    {
        public int Id { get; set; }
        public string Comment { get; set; }
        public bool DayAbsence { get; set; }
        public int MinutesAbsent { get; set; }
        public int? SessionNumber { get; set; }
        public enumAbsenceDocumentation AbsenceDocumentation { get; set; }
        public string LastModifiedBy { get; set; }
    }
}
