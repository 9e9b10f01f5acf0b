/*
 * Carries notification messages, their unread count and whether the employee may send new ones.
 */
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class EmployeeNotificationDto
    {
        public List<EmployeeAppMessageDto> Messages { get; set; }
        public int UnreadMesagesCount { get; set; }
        public bool CanSendMessage { get; set; }
    }
}
