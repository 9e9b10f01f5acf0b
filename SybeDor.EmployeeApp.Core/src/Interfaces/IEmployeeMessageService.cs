/*
 * Async contract for an employee's messaging with parents, other employees and groups, covering
 * notifications, conversations, sending, and SMS availability per school.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SybeDor.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Core.Interfaces
{
    /// <summary>
    /// Service manager for the communication between employee and parent.
    /// </summary>
    public interface IEmployeeMessageService
    {
        Task<List<NotificationDto>> GetLatestEmployeeNotifications();
        /// <summary>
        /// Returns an int rather than a bool, and the implementation decides what that number
        /// means.
        /// </summary>
        Task<int> MarkNotificationAsRead(Guid selectedNotificationMessageId);
        Task<EmployeeConversationDto> GetConversationWithParent(int pupilId, int parentId);
        Task<bool> SendMessage(SendMessageDto messageDto);
        Task<EmployeeMessagesDto> GetLatestMessages();
        Task<EmployeeMessagesDto> GetLatestParticipantsMessages();
        Task<bool> SendGroupMessage(SendGroupMessageDto messageDto);
        /// <summary>
        /// The only member keyed by school id; the others take pupil, participant or message
        /// identifiers.
        /// </summary>
        Task<bool> GetIfSmsIsActivatedInSchool(Guid schoolId);
        Task<EmployeeConversationDto> GetConversationWithEmployee(int participantId);
        Task<EmployeeNotificationDto> GetNotificationsFromParticipant(int participantId);
        /// <summary>
        /// Looks up who received one group message, by that message's id.
        /// </summary>
        Task<List<GroupMessageReceiverDto>> GetReceiversGroupList(Guid messageId);
    }
}
