/*
 * Save request with a list of hour absences, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class SaveHourAbsenceDto : SaveAbsenceDto
    {
        public List<HourAbsenceDto> HourAbsences { get; set; } = new List<HourAbsenceDto>();
    }
}
