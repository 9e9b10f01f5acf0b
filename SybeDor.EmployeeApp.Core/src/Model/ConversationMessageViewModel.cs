/*
 * Holds one message of a conversation in the form the screens show it, with its read time,
 * attachments and how many receivers it went to. There are two ways to build one: the empty
 * constructor, which lets callers set properties one by one, and the full constructor. The full
 * constructor leaves the receiver count at zero, the notification flag false and Attachments null
 * when those arguments are left out.
 */
using System;
using System.Collections.Generic;
using SybeDor.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class ConversationMessageViewModel
    {
        public Guid MessageId { get; set; }
        public string Title { get; set; }
        public string MessageText { get; set; }
        public DateTime SentDate { get; set; }
        public DateTime? ReadDate { get; set; }
        public bool SentByMe { get; set; }
        public bool IsNotification { get; set; }
        public List<AttachmentDto> Attachments { get; set; }
        public int ReceiversCount { get; set; }

        public ConversationMessageViewModel()
        {
        }

        public ConversationMessageViewModel(Guid messageId, string title, string messageText, DateTime sentDate, DateTime? readDate, bool sentByMe,
                                            int receiversCount = 0, bool isNotification = false, List<AttachmentDto> attachments = null)
        {
            MessageId = messageId;
            Title = title;
            MessageText = messageText;
            SentDate = sentDate;
            ReadDate = readDate;
            SentByMe = sentByMe;
            IsNotification = isNotification;
            Attachments = attachments;
            ReceiversCount = receiversCount;
        }
    }

}
