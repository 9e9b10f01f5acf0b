/*
 * One message as shown in a group conversation view.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.Core.Models.GroupMessages
{
    public class SingleGroupMessageViewModel
    {
        public string Message { get; set; }
        public int SenderId { get; set; }
        public string SentBy { get; set; }
        public string SentByInitials { get; set; }
        public DateTime SentOn { get; set; }
        public List<string> LastReadByInitials { get; set; }
        public bool SentByMe { get; set; }


        /// <summary>
        /// Only the message, sender name and time are required. The others default to not sent by
        /// me and to null, SenderId is not set and stays 0, and the initials list is stored as
        /// given rather than copied.
        /// </summary>
        public SingleGroupMessageViewModel(string message, string sentBy, DateTime sentOn, bool sentByMe = false, string sentByInitials = null, List<string> initials = null)
        {
            Message = message;
            SentBy = sentBy;
            SentByMe = sentByMe;
            SentOn = sentOn;
            LastReadByInitials = initials;
            SentByInitials = sentByInitials;
        }
    }
}
