/*
 * Fetches the content of one message attachment from the school platform API. The endpoint URL is
 * built from values held by the storage service. The file and message ids go as query parameters
 * through the shared client connection. A success body is parsed as JSON into an attachment
 * content DTO, and any other status throws.
 */
using SybeDor.Core.Interface;
using System.Collections.Generic;
using System.Threading.Tasks;
using SybeDor.Core.Data;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using SybeDor.Core.Data.Dto;

namespace SybeDor.Core.Service
{
    public class FileService : IFileService
    {
        private readonly IBravitixMobileClientConnection _clientConnection;
        private readonly IStorageService _storageService;

        public FileService(IBravitixMobileClientConnection clientConnection, IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        public async Task<AttachmentContentDto> GetAttachmentContent(int fileId, Guid messageId)
        {
            var param = new Dictionary<string, string>
            {
                { "fileId", fileId.ToString() },
                { "messageId", messageId.ToString() },
            };

            var rawResponse = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.GetAttachmentContentUrl(_storageService), param);
            if (rawResponse.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<AttachmentContentDto>(await rawResponse.Content.ReadAsStringAsync());
            }
            // Any non-success status is thrown with its numeric code and its name, e.g. 404
            // NotFound, so a failed call is never returned as empty content.
            throw new HttpRequestException($"Exception in {nameof(FileService)} - {nameof(GetAttachmentContent)}: {(int)rawResponse.StatusCode} {rawResponse.StatusCode}");
        }
    }
}
