/*
 * One school event on a timetable day. EventName is a public field, which Newtonsoft.Json still
 * serializes like a property.
 */
namespace SybeDor.Core.Data.Dto.TimeTable
{
    public class SchoolEventDto
    {
        public string EventName;
        public string EventDescription { get; set; }
        public bool SchoolDayPupils { get; set; }
        public bool SfoOpen { get; set; }
        public bool HasPupilActiveSfos { get; set; }
    }
}
