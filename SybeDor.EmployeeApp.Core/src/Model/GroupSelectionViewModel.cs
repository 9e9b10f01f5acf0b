/*
 * Lists one group an employee can message, with a count of the receivers picked in it.
 * MapToViewModels copies id, name and type from each server group, keeps their order and starts
 * every count at zero. MessageHelper.AddSelectedGroupReceivers later updates the count for groups
 * that were already chosen.
 */
using System;
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class GroupSelectionViewModel
    {
        public string GroupName { get; set; }
        public Guid GroupId { get; set; }
        public enumGroupType GroupType { get; set; }
        public int SelectedReceiversCount { get; set; }

        public static List<GroupSelectionViewModel> MapToViewModels(List<EmployeeGroupDto> groupDtos)
        {
            var groupViewModels = new List<GroupSelectionViewModel>();
            foreach (var employeeGroupDto in groupDtos)
            {
                groupViewModels.Add(new GroupSelectionViewModel
                {
                    GroupId = employeeGroupDto.GroupId,
                    GroupName = employeeGroupDto.Name,
                    GroupType = employeeGroupDto.GroupType,
                    SelectedReceiversCount = 0
                });
            }

            return groupViewModels;
        }
    }
}
