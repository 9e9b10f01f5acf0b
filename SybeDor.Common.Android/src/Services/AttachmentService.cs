/*
 * Saves attachments by direct path into the public Downloads folder, after checking or requesting
 * external storage read and write permissions. Before writing, a clashing name is numbered, so an
 * existing download keeps its content.
 */
#nullable enable
using System.IO;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using SybeDor.Common.Android.Helper;
using SybeDor.Common.Android.Interfaces;
using SybeDor.Core.Data.Dto;
namespace SybeDor.Common.Android.Services
{
    public class AttachmentService : AttachmentServiceBase, IAttachmentService
    {
        private readonly string[] _permissions = { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };

        public async Task<bool> CheckAndWaitForPermissions(global::Android.App.Activity activity, TaskCompletionSource<bool> taskCompletionSource)
        {
            return await PermissionHelper.CheckAndWaitForPermissions(activity, taskCompletionSource, _permissions);
        }

        public Uri? SaveAttachment(global::Android.App.Activity activity, AttachmentContentDto attachmentContent, string fileName)
        {
            fileName = GetAttachmentName(fileName);
            File.WriteAllBytes(GetPath(fileName), attachmentContent.FileContent);
            return null;
        }

        public string GetPath(string fileName)
        {
            // Path.GetFileName drops any directory part of fileName, so the file lands directly in
            // Downloads.
            return Environment.ExternalStorageDirectory?.Path + "/" + Environment.DirectoryDownloads + "/" + Path.GetFileName(fileName);
        }

        private string GetAttachmentName(string fileName)
        {
            var count = 1;
            var result = fileName;

            while (File.Exists(GetPath(result)))
            {
                var extensionIndex = fileName.LastIndexOf('.');
                // Suffixes are built from the original name, not the last try: if report.pdf and
                // report(1).pdf exist, the result is report(2).pdf. A name without a dot becomes
                // notes(1), and only the last dot counts, so a.b.c gives a.b(1).c.
                result = extensionIndex < 0
                    ? $"{fileName}({count})"
                    : $"{fileName.Substring(0, extensionIndex)}({count}){fileName.Substring(extensionIndex)}";

                count++;
            }

            return result;
        }
    }
}
