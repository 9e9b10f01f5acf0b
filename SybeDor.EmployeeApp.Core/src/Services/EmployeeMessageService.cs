/*
 * Reads employee messages, notifications, conversations and group message receivers from the
 * mobile API, and posts messages, group messages and notification read marks. Most reads send the
 * selected school id from storage as a query parameter and let the client connection parse the
 * JSON reply. The send methods do not throw on ordinary failures; they throw a custom exception
 * only for 401 and otherwise return whether the status was a success. GetIfSmsIsActivatedInSchool
 * takes the school id as an argument instead of reading it from storage.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SybeDor.Core.Data;
using SybeDor.Core.Data.Dto;
using SybeDor.Core.Data.Exceptions;
using SybeDor.Core.Interface;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Interfaces;

namespace SybeDor.EmployeeApp.Core.Services
{
    public class EmployeeMessageService : IEmployeeMessageService
    {
        private readonly IBravitixMobileClientConnection _clientConnection;
        private readonly IStorageService _storageService;

        public EmployeeMessageService(IBravitixMobileClientConnection clientConnection, IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        public async Task<EmployeeMessagesDto> GetLatestMessages()
        {
            // Each call reads the school id again, so every request follows the current school
            // selection.
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);           
            var parameters = new Dictionary<string, string>
            {
                {"schoolId", schoolId}
            };           

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetLatestMessagesUrl(_storageService), parameters);
            return await _clientConnection.ParseJsonResponse<EmployeeMessagesDto>(response, $"Exception in EmployeeMessageService - GetLatestMessages: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<EmployeeMessagesDto> GetLatestParticipantsMessages()
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>
            {
                {"schoolId", schoolId},
            };

            // The request has the same shape as GetLatestMessages; only the endpoint differs.
            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetLatestParticipantsMessagesUrl(_storageService), parameters);
            return await _clientConnection.ParseJsonResponse<EmployeeMessagesDto>(response, $"Exception in EmployeeMessageService - GetLatestParticipantsMessages: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<List<NotificationDto>> GetLatestEmployeeNotifications()
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>
            {
                {"schoolId", schoolId},
            };

            // Starts as an empty list, so a null parse result reaches the caller as an empty list
            // rather than null.
            var returnList = new List<NotificationDto>();

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetLatestEmployeeNotifications(_storageService), parameters);

            var notificationDtos = await _clientConnection.ParseJsonResponse<List<NotificationDto>>(response, $"Exception in EmployeeMessageService - GetLatestEmployeeNotifications: {(int)response.StatusCode} {response.StatusCode}");

            if (notificationDtos != null)
            {
                returnList = notificationDtos;
            }
            return returnList;
        }

        public async Task<int> MarkNotificationAsRead(Guid notificationGuid)
        {
            var uri = AppData.BravitixMobileApiEmployees.MarkNotificationAsRead(_storageService);

            // The body is just the Guid serialized as a JSON string, with no wrapper object.
            HttpResponseMessage httpResponseMessage = await _clientConnection.PostRawResponse(uri, JsonConvert.SerializeObject(notificationGuid));

            // A failed status throws here, before the body is read.
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Exception in EmployeeMessageService - MarkNotificationAsRead: {(int)httpResponseMessage.StatusCode} {httpResponseMessage.StatusCode.ToString()}");
            }

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                // The reply body is read as a single JSON integer.
                return JsonConvert.DeserializeObject<int>(await httpResponseMessage.Content.ReadAsStringAsync());
            }

            return 0;
        }

        public async Task<EmployeeConversationDto> GetConversationWithParent(int pupilId, int parentId)
        {
            // The pupil and parent ids are sent together with the school id.
            var parameters = new Dictionary<string, string>
            {
                { "pupilId", pupilId.ToString() },
                { "parentId", parentId.ToString() },
                { "schoolId", _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId) },
            };

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetConversationWithParent(_storageService), parameters);

            return await _clientConnection.ParseJsonResponse<EmployeeConversationDto>(response, $"Exception in EmployeeMessageService - GetConversationWithParent: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<EmployeeConversationDto> GetConversationWithEmployee(int participantId)
        {
            // Only the participant id and the school id are sent.
            var parameters = new Dictionary<string, string>
            {
                { "participantId", participantId.ToString() },
                { "schoolId", _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId) },
            };

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetConversationWithEmployee(_storageService), parameters);

            return await _clientConnection.ParseJsonResponse<EmployeeConversationDto>(response, $"Exception in EmployeeMessageService - GetConversationWithEmployee: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<EmployeeNotificationDto> GetNotificationsFromParticipant(int participantId)
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>
            {
                {"schoolId", schoolId},
                {"participantId",  participantId.ToString()},
            };

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetNotificationsFromParticipant(_storageService), parameters);
            return await _clientConnection.ParseJsonResponse<EmployeeNotificationDto>(response, $"Exception in EmployeeMessageService - GetNotificationsFromParticipant: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<List<GroupMessageReceiverDto>> GetReceiversGroupList(Guid messageId)
        {
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>
            {
                {"messageId", messageId.ToString()},
                {"schoolId", schoolId }
            };

            // The message id identifies the group message whose receivers are listed.
            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetGroupMessageReceivers(_storageService), parameters);

            return await _clientConnection.ParseJsonResponse<List<GroupMessageReceiverDto>>(response, $"Exception in EmployeeMessageService - GetReceiversGroupList: {(int)response.StatusCode} {response.StatusCode}");
        }

        public async Task<bool> SendMessage(SendMessageDto sendMessageDto)
        {
            var httpResponseMessage = await _clientConnection.PostRawResponse(AppData.BravitixMobileApiEmployees.SendEmployeeMessageUrl(_storageService), JsonConvert.SerializeObject(sendMessageDto));

            // A 401 response throws BravitixWebApiCustomException instead of returning false, so
            // callers can tell an expired session apart from other failures.
            if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new BravitixWebApiCustomException();
            }

            // Any other non-success status returns false, and the response body is never read.
            return httpResponseMessage.IsSuccessStatusCode;
        }

        public async Task<bool> SendGroupMessage(SendGroupMessageDto messageDto)
        {
            var httpResponseMessage = await _clientConnection.PostRawResponse(AppData.BravitixMobileApiEmployees.SendEmployeeGroupMessageUrl(_storageService), JsonConvert.SerializeObject(messageDto));

            // Uses the same 401 handling as SendMessage, posted to the group message endpoint.
            if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new BravitixWebApiCustomException();
            }

            return httpResponseMessage.IsSuccessStatusCode;
        }

        public async Task<bool> GetIfSmsIsActivatedInSchool(Guid schoolId)
        {
            // The caller's schoolId is used here, which allows a school other than the stored one
            // to be queried.
            var parameters = new Dictionary<string, string>()
            {
                {"schoolId", schoolId.ToString()}
            };

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetIfSmsEnabledInSchool(_storageService), parameters);
            return await _clientConnection.ParseJsonResponse<bool>(response, $"Exception in EmployeeMessageService - GetIfSmsIsActivatedInSchool: {(int)response.StatusCode} {response.StatusCode}");
        }
    }
}
