/*
 * Base request for saving absence, holding the school, the pupils it applies to and the date.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class SaveAbsenceDto
    {
        public Guid SchoolId { get; set; }
        public List<int> PupilIds { get; set; }
        public DateTime AbsenceDate { get; set; }
    }
}
