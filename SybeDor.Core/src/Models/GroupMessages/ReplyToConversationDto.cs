/*
 * Request bodies for replying in a group conversation. The derived type adds the integer id of the
 * person the reply concerns.
 */
using System;

namespace SybeDor.Core.Models.GroupMessages
{
    public class ReplyToConversationDto
    {
        public Guid ConversationId { get; set; }

        public string Message { get; set; }

        public Guid OrganizationId { get; set; }
    }

    public class ReplyToConversationWithConcerningPupilDto : ReplyToConversationDto
    {                    
        public int ConcerningPersonId { get; set; } 
    }
}
