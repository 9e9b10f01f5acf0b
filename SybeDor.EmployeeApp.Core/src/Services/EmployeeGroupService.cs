/*
 * Fetches the employee's groups, the members a group message can go to, and whether group messages
 * are enabled. The school id comes from storage. Each request is a GET, and the client connection
 * parses its JSON reply. Group members are filtered after parsing and returned as a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SybeDor.Core.Data;
using SybeDor.Core.Interface;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Interfaces;

namespace SybeDor.EmployeeApp.Core.Services
{
    public class EmployeeGroupService : IEmployeeGroupService
    {
        private readonly IBravitixMobileClientConnection _clientConnection;
        private readonly IStorageService _storageService;

        public EmployeeGroupService(IBravitixMobileClientConnection clientConnection, 
                                    IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        public async Task<List<EmployeeGroupDto>> GetEmployeeGroups()
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>()
            {
                { "schoolId", schoolId }
            };

            // Only the selected school is sent; the server decides which groups belong to the
            // signed-in employee.
            HttpResponseMessage response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetEmployeeGroups(_storageService), parameters);
            return await _clientConnection.ParseJsonResponse<List<EmployeeGroupDto>>(response, $"Exception in EmployeeGroupService - GetEmployeeGroups: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<List<GroupReceiverDto>> GetGroupMembersForGroupMessage(Guid selectedGroupGroupId)
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>()
            {
                { "schoolId", schoolId },
                { "groupId", selectedGroupGroupId.ToString() }
            };

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetEmployeeGroupMembers(_storageService), parameters);
            var allMembers =  await _clientConnection.ParseJsonResponse<List<GroupReceiverDto>>(response, $"Exception in EmployeeGroupService - GetGroupMembers: {(int)response.StatusCode} {response.StatusCode}");

            // Every member with the Responsible role is dropped. Pupils are kept only if they have
            // at least one parent, so a pupil with no parents is removed while a member with any
            // other role stays.
            var onlyValidMembers = allMembers.Where(x => x.MemberRole != enumGroupMemberRole.Responsible 
                                                         && (x.MemberRole != enumGroupMemberRole.Pupil || x.Parents.Any()));

            // ToList materializes the filter into a new list, detached from the parsed list.
            return onlyValidMembers.ToList();
        }

        public async Task<bool> IsGroupMessagesInEmployeeAppEnabled()
        {
            // This overload takes no parameter dictionary, so the request is the bare URL from
            // storage with no school id.
            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.IsGroupMessagesInEmployeeAppEnabled(_storageService));
            return await _clientConnection.ParseJsonResponse<bool>(response, $"Exception in EmployeeGroupService - IsGroupMessagesInEmployeeAppEnabled: {(int)response.StatusCode} {response.StatusCode}");
        }
    }
}
