/*
 * One timetable day: its date, its sessions and its school events.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.Core.Data.Dto.TimeTable
{
    public class TimeTableDto
    {
        public DateTime Day { get; set; }
        public List<SessionDto> TimeTableDayModel { get; set; }
        public List<SchoolEventDto> SchoolEventModel { get; set; }
    }
}
