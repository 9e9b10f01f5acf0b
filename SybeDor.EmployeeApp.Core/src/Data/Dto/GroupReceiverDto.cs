/*
 * Server form of a group member and their parents; mapping turns a null Parents into an empty
 * list.
 */
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class GroupReceiverDto
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public enumGroupMemberRole MemberRole { get; set; }
        public List<ParentReceiverDto> Parents { get; set; }
    }
}
