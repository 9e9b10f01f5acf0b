/*
 * One row of a group conversation list as received from the API: the id, title, last message text
 * and date, the pupils concerned as a single string, and the unread count.
 */
using System;

namespace SybeDor.Core.Models.GroupMessages
{
    public class ConversationOverviewItemDto
    {
        public Guid ConversationId { get; set; }
        public string Title { get; set; }
        public string LastMessage { get; set; }
        public string ConcerningPupils { get; set; }
        public DateTime LastMessageDate { get; set; }
        public int UnreadMessageCount { get; set; }
    }
}
