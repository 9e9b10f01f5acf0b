/*
 * Pairs a list of conversation messages with a count of how many are unread.
 */
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class ConversationModel
    {
        public List<MessageDto> MessagesList { get; set; }
        public int Unread { get; set; }
    }
}
