/*
 * Integer ids for the message, notification and group conversation tabs, from zero.
 */
namespace SybeDor.EmployeeApp.Core.Enums
{
    public class MessageTabs
    {
        public const int MessageTabId = 0;
        public const int NotificationTabId = 1;
        public const int GroupConversationsTabId = 2;
    }
}
