/*
 * Extends MessageDto with the parent and pupil a message concerns, a participant id and an unread
 * count.
 */
namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class EmployeeAppMessageDto : MessageDto
    {
        public string ParentName { get; set; }
        public int ParticipantId { get; set; }
        public string PupilName { get; set; }
        public int PupilId { get; set; }
        public int UnreadMessageCount { get; set; }
    }
}
