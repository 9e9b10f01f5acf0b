using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SybeDor.Core.Data;
using SybeDor.Core.Interface;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Interfaces;

namespace SybeDor.EmployeeApp.Core.Services
{
    /// <summary>
    /// Reads absence data for a group or a pupil and posts absence changes to the mobile API, using
    /// the selected school id from storage. The reads send school, subject and day as query
    /// parameters and let the client connection parse the JSON reply. SendAbsence posts a
    /// caller-built DTO to a day or an hour endpoint and throws HttpRequestException on failure.
    /// RemoveAbsence posts an anonymous JSON object. All days are written in one fixed
    /// year-month-day format.
    /// </summary>
    public class EmployeeAbsenceService : IEmployeeAbsenceService
    {
        /// <summary>
        /// Four-digit year, then two-digit month and day joined by hyphens; the time of day is
        /// dropped, so any time on the same day gives the same text.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd";
        private readonly IBravitixMobileClientConnection _clientConnection;
        private readonly IStorageService _storageService;

        public EmployeeAbsenceService(IBravitixMobileClientConnection clientConnection,
                                      IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        public async Task<List<AbsenceGroupMembersDto>> GetAbsenceGroupMembers(Guid groupId, DateTime selectedDate)
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>()
            {
                { "schoolId", schoolId },
                { "groupId", groupId.ToString()},
                { "selectedDay", selectedDate.ToString(DateFormat)}   
            };

            // The group members are fetched for a single day; the time part of selectedDate is not
            // sent.
            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetAbsenceGroupMembers(_storageService),
                parameters);
            // The error text is built from the response status before parsing and is handed to
            // ParseJsonResponse.
            return await _clientConnection.ParseJsonResponse<List<AbsenceGroupMembersDto>>(response,
                                                                                           $"Exception in EmployeeAbsenceService - GetAbsenceGroupMembers: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<PupilAbsenceInformationDto> GetPupilInformation(int pupilId, DateTime selectedDay)
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>()
            {
                { "schoolId", schoolId },
                { "pupilId", pupilId.ToString()},
                { "selectedDay", selectedDay.ToString(DateFormat)}
            };

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetPupilInformation(_storageService),
                                                 parameters);
            return await _clientConnection.ParseJsonResponse<PupilAbsenceInformationDto>(response,
                                                                                         $"Exception in EmployeeAbsenceService - GetPupilInformation: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<enumAbsenceOperationStatus> SendAbsence(SaveAbsenceDto saveAbsenceDto, bool dayAbsence)
        {
            // The dayAbsence flag only chooses the endpoint; the same DTO is posted to either one
            // unchanged.
            var uri = dayAbsence ? AppData.BravitixMobileApiEmployees.SendDayAbsence(_storageService) : AppData.BravitixMobileApiEmployees.SendHourAbsence(_storageService);

            var httpResponseMessage = await _clientConnection.PostRawResponse(uri, JsonConvert.SerializeObject(saveAbsenceDto));

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                // The result is deserialized into enumAbsenceOperationStatus, so the caller gets
                // an outcome code rather than a plain success flag.
                return JsonConvert.DeserializeObject<enumAbsenceOperationStatus>(await httpResponseMessage.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException(string.Format("Exception in EmployeeAbsenceService - SendAbsence: {0} {1}", (int)httpResponseMessage.StatusCode, httpResponseMessage.StatusCode.ToString()));
        }

        public async Task<enumAbsenceOperationStatus> RemoveAbsence(int pupilId, DateTime selectedDay, int? absenceId = null)
        {
            // The values are posted as a JSON body under these property names, all as strings.
            // When absenceId is null, Nullable.ToString gives an empty string, so AbsenceId is
            // sent as "".
            var dto = new
            {
                SchoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId),
                PupilId = pupilId.ToString(),
                SelectedDay = selectedDay.ToString(DateFormat),
                AbsenceId = absenceId.ToString()
            };

            var httpResponseMessage = await _clientConnection.PostRawResponse(AppData.BravitixMobileApiEmployees.RemoveAbsence(_storageService),
                JsonConvert.SerializeObject(dto));

            // Unlike SendAbsence, which checks the status itself, this method leaves both the
            // status check and the parsing to the client connection.
            return await _clientConnection.ParseJsonResponse<enumAbsenceOperationStatus>(httpResponseMessage,
                $"Exception in EmployeeAbsenceService - RemoveAbsence: {(int)httpResponseMessage.StatusCode} {httpResponseMessage.StatusCode.ToString()}");
        }
    }
}
