/*
 * Body for a group message. MessageReceiversIdsDictionary maps an integer id to a list of receiver
 * ids, and the option for receivers without the app is an integer.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.Core.Data.Dto
{
    public class SendGroupMessageDto
    {
        public Guid SchoolId { get; set; }
        public Guid MessageId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime SentDate { get; set; }
        public int AlternativeForReceiversWithoutApp { get; set; }
        public Dictionary<int, List<int>> MessageReceiversIdsDictionary { get; set; }
    }
}
