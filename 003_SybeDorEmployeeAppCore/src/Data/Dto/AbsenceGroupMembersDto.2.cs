using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class HourAbsenceDto : DayAbsenceDto
    {
        public int MinutesAbsent { get; set; }
        public int SessionNumber { get; set; }
    }

    public class DayAbsenceDto
    {
        public string Comment { get; set; }
        public enumAbsenceDocumentation AbsenceDocumentation { get; set; }
    }

    public class SchoolDayStartEndTimeDto
    {
        public long SchoolDayStartTime { get; set; }
        public long SchoolDayEndTime { get; set; }
    }
}
