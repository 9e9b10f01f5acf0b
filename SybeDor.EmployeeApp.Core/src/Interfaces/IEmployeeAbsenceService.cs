using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;

namespace SybeDor.EmployeeApp.Core.Interfaces
{
    /// <summary>
    /// Manager for retrieval and sending/saving of absence operations from/to the API, and the
    /// adding/editing/deletion of absence operations, via the database and the API.
    /// </summary>
    public interface IEmployeeAbsenceService
    {
        /// <summary>
        /// Fetches all the members of the certain group, with the information that is needed to indicate metrics like:
        ///     # of pupils present, absent or expired hour absence
        ///     # of pupils present, absent or expired day absence
        ///     # data available, student has data, student has no data, no student found etc.
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        Task<List<AbsenceGroupMembersDto>> GetAbsenceGroupMembers(Guid groupId, DateTime selectedDate);
        Task<PupilAbsenceInformationDto> GetPupilInformation(int pupilId, DateTime selectedDay);
        Task<enumAbsenceOperationStatus> SendAbsence(SaveAbsenceDto saveAbsenceDto, bool dayAbsence);
        Task<enumAbsenceOperationStatus> RemoveAbsence(int pupilId, DateTime selectedDay, int? absenceId = null);
    }
}
