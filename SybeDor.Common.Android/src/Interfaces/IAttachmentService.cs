/*
 * Contract for saving an attachment and opening it. Implementations differ in whether storage
 * permission is requested and whether saving returns a content Uri.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using SybeDor.Core.Data.Dto;
namespace SybeDor.Common.Android.Interfaces
{
    public interface IAttachmentService
    {
        Task<bool> CheckAndWaitForPermissions(global::Android.App.Activity activity, TaskCompletionSource<bool> taskCompletionSource);
        Uri? SaveAttachment(global::Android.App.Activity activity, AttachmentContentDto attachmentContent, string fileName);
        void OpenAttachment(Context context, Uri uri, string contentType);
    }
}
