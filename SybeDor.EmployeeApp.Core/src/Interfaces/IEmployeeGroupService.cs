using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SybeDor.EmployeeApp.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Interfaces
{
    public interface IEmployeeGroupService
    {
        /// <summary>
        /// Retrieves all the groups the employee can read absence data for.
        /// </summary>
        /// <returns></returns>
        Task<List<EmployeeGroupDto>> GetEmployeeGroups();
        Task<List<GroupReceiverDto>> GetGroupMembersForGroupMessage(Guid selectedGroupGroupId);
        Task<bool> IsGroupMessagesInEmployeeAppEnabled();
    }
}
