/*
 * Gathers a pupil's absence data: whether hour absence is allowed, sessions, absence codes,
 * absences already registered and school day times.
 */
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class PupilAbsenceInformationDto
    {
        public bool IsHourAbsenceAvailable { get; set; }
        public Dictionary<int, int> Sessions { get; set; }
        public List<AbsenceCodeDto> AbsenceCodes { get; set; }
        public List<RegisteredAbsenceDto> RegisteredAbsences { get; set; }
        public SchoolDayStartEndTimeDto AbsenceStartEndTimeModel { get; set; }
    }
}
