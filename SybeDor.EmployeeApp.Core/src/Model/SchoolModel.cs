/*
 * Holds a school's name and id, with separate unread counts for messages, notifications and group
 * messages.
 */
using System;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class SchoolModel
    {
        public string Name { get; set; }
        public Guid Id { get; set; }
        public int UnreadMessagesCount { get; set; }
        public int UnreadNotificationsCount { get; set; }
        public int UnreadGroupMessagesCount { get; set; }
    }
}
