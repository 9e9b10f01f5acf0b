/*
 * Async contract for group-message conversations: checking whether the feature is active in the
 * employee app, then reading, replying to and starting them.
 */
using SybeDor.Core.Models.GroupMessages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SybeDor.EmployeeApp.Core.Interfaces
{
    public interface IConversationService
    {
        Task<bool> AreGroupMessagesActivatedInEmployeeApp();
        Task<List<ConversationOverviewItemDto>> GetConversationsByOrganizationId();
        Task<ConversationWithMessagesDto> GetConversationById(Guid conversationId);
        Task<bool> ReplyToConversation(ReplyToConversationDto replyToConversationDto);
        /// <summary>
        /// A new conversation concerns a pupil, and success comes back only as a bool.
        /// </summary>
        Task<bool> CreateConversation(CreateConversationFromEmployeeWithConcerningPupilDto conversationsDto);

    }
}
