/*
 * Display form of a group conversation, built from the API DTO.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.Core.Models.GroupMessages
{
    public class GroupMessageViewModel
    {
        public Guid ConversationId { get; set; }
        public List<string> Participants { get; set; }
        public List<SingleGroupMessageViewModel> Messages { get; set; }
        public List<string> ConcerningPersons { get; set; }

        /// <summary>
        /// Copies the id, participants and concerning persons and turns each message into a
        /// SingleGroupMessageViewModel in the same order. The Participants and ConcerningPersons
        /// lists are the same instances as the DTO's, so a change to one shows in the other, and a
        /// null Messages list throws NullReferenceException.
        /// </summary>
        public static GroupMessageViewModel MapToViewModel(ConversationWithMessagesDto conversationMessageDtos)
        {
            var returnObject = new GroupMessageViewModel
            {
                Participants = conversationMessageDtos.Participants,
                ConcerningPersons = conversationMessageDtos.ConcerningPersons,
                ConversationId = conversationMessageDtos.ConversationId,
                Messages = new List<SingleGroupMessageViewModel>()
            };
            foreach (var messageDto in conversationMessageDtos.Messages)
            {
                returnObject.Messages.Add(new SingleGroupMessageViewModel(messageDto.Message, messageDto.SentBy, messageDto.SentOn, messageDto.SentByMe, messageDto.SentByInitials, messageDto.LastReadBy));
            }

            return returnObject;

        }
    }
}
