/*
 * One timetable lesson. Start and end are nullable longs, while SessionCommonHelper compares such
 * times as ticks since midnight.
 */
using System.Collections.Generic;
using SybeDor.Translations;

namespace SybeDor.Core.Data.Dto.TimeTable
{
    public class SessionDto
    {
        public string SubjectName { get; set; }
        public string SubjectGroupName { get; set; }
        public string RoomName { get; set; }
        public int SessionNr { get; set; }
        public List<string> SubjectTeachers { get; set; }
        public long? SessionStartTime { get; set; }
        public long? SessionEndTime { get; set; }
        public string Comment { get; set; }
    }
}
