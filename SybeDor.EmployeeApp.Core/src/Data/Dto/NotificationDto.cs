/*
 * Adds pupil, participant and unread count to MessageDto, plus a MessageId of its own beside the
 * inherited IdMessage.
 */
using System;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class NotificationDto : MessageDto
    {
        public string PupilName { get; set; }
        public int PupilId { get; set; }
        public Guid MessageId { get; set; }
        public int ParticipantId { get; set; }
        public int UnreadMessageCount { get; set; }
    }
}
