/*
 * Holds one row of the message list as shown to the employee: the sender, the pupil it concerns,
 * send and read times, title, text and an unread count. ConversationId and MessageId are nullable,
 * so a row can exist without either.
 */
using System;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class MessageViewModel
    {
        public string SenderName { get; set; }
        public int ParticipantId { get; set; }
        public string PupilName { get; set; }
        public int PupilId { get; set; }
        public DateTime MessageSentDate { get; set; }
        public string MessageText { get; set; }
        public DateTime? MessageReadDate { get; set; }
        public bool SentByMe { get; set; }
        public string MessageTitle { get; set; }
        public int UnreadMessageCount { get; set; }
        public Guid? ConversationId { get; set; }
        public bool IsRead { get; set; }
        public Guid? MessageId { get; set; }
    }
}
