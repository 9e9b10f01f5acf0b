/*
 * Base message shape for conversations and notifications; ConversationModel and
 * EmployeeConversationDto hold lists of it, and EmployeeAppMessageDto and NotificationDto extend
 * it.
 */
using System;
using System.Collections.Generic;
using SybeDor.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class MessageDto
    {
        public Guid IdMessage { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime SentDate { get; set; }
        public bool SentByMe { get; set; }
        public DateTime? ReadDate { get; set; }
        public List<AttachmentDto> Attachments { get; set; }
        public int ReceiversCount { get; set; }
    }
}
