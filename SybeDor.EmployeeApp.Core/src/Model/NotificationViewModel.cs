/*
 * Holds one notification row for display: the pupil and school it concerns, send and read times,
 * title, text, a read flag and an unread count. Unlike in MessageViewModel, MessageId here is
 * never null.
 */
using System;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class NotificationViewModel
    {
        public string PupilName { get; set; }
        public int PupilId { get; set; }
        public DateTime MessageSentDate { get; set; }
        public DateTime? MessageReadDate { get; set; }
        public string MessageText { get; set; }
        public string MessageTitle { get; set; }
        public bool IsRead { get; set; }
        public string SchoolName { get; set; }
        public Guid MessageId { get; set; }
        public int ParticipantId { get; set; }
        public int UnreadMessageCount { get; set; }
    }
}
