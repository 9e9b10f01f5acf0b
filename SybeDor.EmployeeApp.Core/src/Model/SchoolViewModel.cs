/*
 * Combines a school and an employee into one object for display.
 */
using System;
using SybeDor.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class SchoolViewModel
    {
        public SchoolViewModel() { }

        /// <summary>
        /// Copies the id and name from the school, and the names and id from the employee; a null
        /// argument throws a NullReferenceException.
        /// </summary>
        public SchoolViewModel(SchoolModel school, PersonDto employee)
        {
            SchoolId = school.Id;
            SchoolName = school.Name;
            EmployeeFirstName = employee.FirstName;
            EmployeeLastName = employee.LastName;
            EmployeeId = employee.Id;
        }

        public Guid SchoolId { get; set; }
        public string SchoolName { get; set; }
        public string EmployeeFirstName { get; set; }
        public string EmployeeLastName { get; set; }
        public Guid EmployeeId { get; set; }
    }
}
