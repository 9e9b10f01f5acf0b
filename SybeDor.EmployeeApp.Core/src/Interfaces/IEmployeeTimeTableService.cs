/*
 * Async contract returning an employee's timetable entries for one school on a given date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SybeDor.Core.Data.Dto.TimeTable;

namespace SybeDor.EmployeeApp.Core.Interfaces
{
    public interface IEmployeeTimeTableService
    {
        Task<List<TimeTableDto>> GetEmployeeTimeTable(Guid schoolId, DateTime date);
    }
}
