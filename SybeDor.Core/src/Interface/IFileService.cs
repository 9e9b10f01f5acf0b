/*
 * Fetches an attachment's content by file id and message id.
 */
using System;
using System.Threading.Tasks;
using SybeDor.Core.Data.Dto;

namespace SybeDor.Core.Interface
{
    public interface IFileService
    {
        Task<AttachmentContentDto> GetAttachmentContent(int fileId, Guid messageId);
    }
}
