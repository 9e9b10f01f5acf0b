/*
 * A whole group conversation as received from the API, with its participants, title, concerned
 * persons and messages. GroupMessageViewModel.MapToViewModel turns it into display form and keeps
 * the messages in list order.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.Core.Models.GroupMessages
{
    public class ConversationWithMessagesDto
    {
        public Guid ConversationId { get; set; }
        public List<string> Participants { get; set; }
        public string Title { get; set; }
        public List<MessagesDto> Messages { get; set; }
        public List<string> ConcerningPersons { get; set; }

        /// <summary>
        /// One message. SentByMe marks whether the current user wrote it, and LastReadBy becomes
        /// the reader initials in the view model.
        /// </summary>
        public class MessagesDto
        {
            public Guid SenderId { get; set; }
            public DateTime SentOn { get; set; }
            public string SentBy { get; set; }
            public string SentByInitials { get; set; }
            public string Message { get; set; }
            public List<string> LastReadBy { get; set; }

            public bool SentByMe { get; set; }
        }
    }
}
