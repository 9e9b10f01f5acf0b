/*
 * Opens a saved attachment in another app through a view intent, shared by both attachment
 * services.
 */
using Android.Content;
using Android.Net;

namespace SybeDor.Common.Android.Services
{
    public abstract class AttachmentServiceBase
    {
        public void OpenAttachment(Context context, Uri uri, string contentType)
        {
            if (contentType == "application/octet-stream")
            {
                // Generic binary content is opened with the Word document type.
                contentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            }

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, contentType);
            // NewTask permits starting from a non-activity context; GrantReadUriPermission lets
            // the viewer read a content Uri.
            intent.SetFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            context.StartActivity(intent);
        }
    }
}
