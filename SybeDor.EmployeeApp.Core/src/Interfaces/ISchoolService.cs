/*
 * Async contract for listing schools and reading the server's date and time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Core.Interfaces
{
    public interface ISchoolService
    {
        Task<List<SchoolModel>> GetSchools();
        Task<DateTime> GetServerDateTime();
    }
}
