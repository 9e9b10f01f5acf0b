/*
 * Saves attachments through MediaStore's Downloads collection, available from API 29, so no
 * storage permission is requested and the check returns true.
 */
#nullable enable
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Provider;
using SybeDor.Common.Android.Interfaces;
using SybeDor.Core.Data.Dto;
namespace SybeDor.Common.Android.Services
{
    public class AttachmentServiceApi29: AttachmentServiceBase, IAttachmentService
    {
        public async Task<bool> CheckAndWaitForPermissions(global::Android.App.Activity activity, TaskCompletionSource<bool> taskCompletionSource)
        {
            return await Task.FromResult(true);
        }

        public Uri? SaveAttachment(global::Android.App.Activity activity, AttachmentContentDto attachmentContent, string fileName)
        {
            var contentValues = new ContentValues();
            // These are the MediaStore column names for the new entry's display name and MIME
            // type.
            contentValues.Put("_display_name", fileName);
            contentValues.Put("mime_type", attachmentContent.ContentType);

            var contentUri = activity?.ContentResolver?.Insert(MediaStore.Downloads.ExternalContentUri, contentValues);

            // Null when the activity or its ContentResolver is null or the insert fails; then no
            // bytes are written.
            if (contentUri == null)
                return null;

            var stream = activity!.ContentResolver!.OpenOutputStream(contentUri);
            try
            {
                stream?.Write(attachmentContent.FileContent, 0 , attachmentContent.FileContent.Length);
            }
            finally
            {
                // The stream closes even if Write throws, and the new entry's content Uri is
                // returned for opening.
                stream?.Close();
            }
            
            return contentUri;
        }
    }
}
