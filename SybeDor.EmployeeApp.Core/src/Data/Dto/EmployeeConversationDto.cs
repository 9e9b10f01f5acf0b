/*
 * Carries one conversation's messages, its unread count and whether the employee may reply.
 */
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class EmployeeConversationDto
    {
        public bool CanSendMessage { get; set; }
        public List<MessageDto> ParentMessages { get; set; }
        public int UnreadMesages { get; set; }
    }
}
