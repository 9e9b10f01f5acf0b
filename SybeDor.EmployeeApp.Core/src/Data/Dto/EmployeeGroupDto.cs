/*
 * Server form of a group the employee can message, which GroupSelectionViewModel.MapToViewModels
 * maps.
 */
using System;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class EmployeeGroupDto
    {
        public Guid GroupId { get; set; }
        public string Name { get; set; }
        public enumGroupType GroupType { get; set; }
    }
}
