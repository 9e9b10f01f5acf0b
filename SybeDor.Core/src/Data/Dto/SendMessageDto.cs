/*
 * Body for a message about one pupil, identified by an integer id, sent to the listed receiver ids
 * at one school.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.Core.Data.Dto
{
    public class SendMessageDto
    {
        public Guid IdMessage { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public int PupilId { get; set; }
        public List<int> MessageReceiverIds { get; set; }
        public DateTime SentDate { get; set; }
        public Guid SchoolId { get; set; }
    }
}
