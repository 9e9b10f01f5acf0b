/*
 * Calls the employee conversation endpoints of the mobile API. Each method builds its URL through
 * the storage service and sends a request through the client connection: a GET with query
 * parameters, or a POST with a JSON body serialized by Newtonsoft. It then deserializes the JSON
 * reply. Every method except the activation check reads the selected school id from storage and
 * sends it as the organization id, so a school must already be stored. A non-success status is
 * turned into an HttpRequestException whose message holds the numeric and named status code.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SybeDor.Core.Data;
using SybeDor.Core.Interface;
using SybeDor.Core.Models.GroupMessages;
using SybeDor.EmployeeApp.Core.Interfaces;

namespace SybeDor.EmployeeApp.Core.Services
{
    public class ConversationService : IConversationService
    {
        /// <summary>
        /// Sends the HTTP requests and returns the raw responses, which each method checks for
        /// success itself.
        /// </summary>
        private readonly IBravitixMobileClientConnection _clientConnection;

        /// <summary>
        /// Supplies the base data for every URL and the selected school id, which is read fresh on
        /// each call.
        /// </summary>
        private readonly IStorageService _storageService;

        public ConversationService(IBravitixMobileClientConnection clientConnection, 
                                   IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        public async Task<bool> AreGroupMessagesActivatedInEmployeeApp()
        {
            // An empty dictionary means no query parameters; the endpoint depends only on the URL
            // built from storage.
            HttpResponseMessage httpResponseMessage = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.AreGroupMessagesActivatedInEmployeeAppUrl(_storageService), new Dictionary<string, string>());

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<bool>(await httpResponseMessage.Content.ReadAsStringAsync());
            }
            // The status is written twice, as a number and as the enum name, for example "404
            // NotFound".
            throw new HttpRequestException(string.Format("Exception in EmployeeConversationService - AreGroupMessagesActivatedInEmployeeApp: {0} {1}", (int)httpResponseMessage.StatusCode, httpResponseMessage.StatusCode));
        }       
        
        public async Task<List<ConversationOverviewItemDto>> GetConversationsByOrganizationId()
        {
            // Read at call time, so after the user switches school the next request uses the new
            // id.
            string organizationId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>
            {
                {"organizationId", organizationId}
            };

            HttpResponseMessage httpResponseMessage = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetConversationsByOrganizationIdUrl(_storageService), parameters);

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ConversationOverviewItemDto>>(await httpResponseMessage.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException(string.Format("Exception in EmployeeGroupConversationService - GetConversationsByOrganizationId: {0} {1}", (int)httpResponseMessage.StatusCode, httpResponseMessage.StatusCode));
        }

        public async Task<ConversationWithMessagesDto> GetConversationById(Guid conversationId)
        {
            string organizationId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);

            var parameters = new Dictionary<string, string>
            {
                {"conversationId", conversationId.ToString()},
                {"organizationId", organizationId}
            };

            HttpResponseMessage httpResponseMessage = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetConversationUrl(_storageService), parameters);

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<ConversationWithMessagesDto>(await httpResponseMessage.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException(string.Format("Exception in EmployeeConversationService - GetConversationById: {0} {1}", (int)httpResponseMessage.StatusCode, httpResponseMessage.StatusCode));
        }

        public async Task<bool> ReplyToConversation(ReplyToConversationDto replyToConversationDto)
        {
            // Guid.Parse throws if the stored school id is not a valid GUID, and this overwrites
            // any OrganizationId the caller already set on the DTO.
            replyToConversationDto.OrganizationId = Guid.Parse(_storageService.GetStorageValue(AppData.Globals.SelectedSchoolId));

            // Serialization happens after OrganizationId is set, so the posted JSON always carries
            // the selected school.
            HttpResponseMessage httpResponseMessage = await _clientConnection.PostRawResponse(AppData.BravitixMobileApiEmployees.ReplyToConversationUrl(_storageService), JsonConvert.SerializeObject(replyToConversationDto));

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                // The server's JSON reply is read as a single boolean and returned to the caller
                // unchanged.
                return JsonConvert.DeserializeObject<bool>(await httpResponseMessage.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException(string.Format("Exception in EmployeeConversationService - ReplyToConversation: {0} {1}", (int)httpResponseMessage.StatusCode, httpResponseMessage.StatusCode.ToString()));
        }

        public async Task<bool> CreateConversation(CreateConversationFromEmployeeWithConcerningPupilDto conversationsDto)
        {
            // As with replies, the caller's DTO is changed in place before it is posted, and an
            // invalid stored id makes Guid.Parse throw here.
            conversationsDto.OrganizationId = Guid.Parse(_storageService.GetStorageValue(AppData.Globals.SelectedSchoolId));

            HttpResponseMessage httpResponseMessage = await _clientConnection.PostRawResponse(AppData.BravitixMobileApiEmployees.CreateConversationUrl(_storageService), JsonConvert.SerializeObject(conversationsDto));

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<bool>(await httpResponseMessage.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException(string.Format("Exception in EmployeeConversationService - CreateConversation: {0} {1}", (int)httpResponseMessage.StatusCode, httpResponseMessage.StatusCode.ToString()));
        }
    }
}
