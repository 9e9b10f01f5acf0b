/*
 * Carries the employee's message list together with the number still unread.
 */
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class EmployeeMessagesDto
    {
    	public List<EmployeeAppMessageDto> MessagesList { get; set; }
        public int UnreadMessages { get; set; }
    }
}
