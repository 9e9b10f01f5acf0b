/*
 * One receiver of a group message; the read date arrives as text.
 */
namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class GroupMessageReceiverDto
    {
        public string ReceiverFullName { get; set; }
        public string MessageReadDate { get; set; }
    }
}
