/*
 * The attachment services: from Android 10 (API 29) a file goes to the Downloads through MediaStore
 * and opens in a viewer with its name's type; the older service numbers a name that is taken.
 */
using System;
using System.IO;
using Android.Device;
using SybeDor.Common.Android.Services;
using SybeDor.Core.Data.Dto;
using Xunit;

namespace SybeDor.Tests.Android
{
    [Collection("Device")]
    public class AttachmentTests
    {
        /// <summary>
        /// The MIME type for a name ending in .docx.
        /// </summary>
        private const string WordType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";

        [Fact]
        public void Api29SavesToDownloadsAndOpensTheViewerWithTheType()
        {
            var activity = TestDevice.Start();
            // A unique name, so a file left in the device's Downloads by another run cannot clash
            // with this one.
            var name = $"report-{Guid.NewGuid():N}.docx";
            // The content claims octet-stream, yet the viewer must receive the Word type taken
            // from the name's extension.
            var content = new AttachmentContentDto { FileContent = new byte[] { 1, 2, 3 }, ContentType = "application/octet-stream" };
            var service = new AttachmentServiceApi29();

            // SaveAttachment's result goes straight to OpenAttachment, and both run on the UI
            // thread.
            var screen = TestDevice.OnUi(() => service.OpenAttachment(activity, service.SaveAttachment(activity, content, name), content.ContentType));

            var file = Path.Combine(DeviceHost.DataDirectory, "Downloads", name);
            try
            {
                Assert.Equal(content.FileContent, File.ReadAllBytes(file));
                Assert.StartsWith("== Viewer", screen);
                Assert.Contains("action: android.intent.action.VIEW", screen);
                Assert.Contains("type: " + WordType, screen);
            }
            finally
            {
                // The file is removed even when an assertion fails, because the Downloads folder
                // outlives the test.
                File.Delete(file);
            }
        }

        [Fact]
        public void OlderServiceNumbersANameThatExists()
        {
            var activity = TestDevice.Start();
            var service = new AttachmentService();
            var name = $"a-{Guid.NewGuid():N}";
            var content = new AttachmentContentDto { FileContent = new byte[] { 7 } };

            service.SaveAttachment(activity, content, name + ".pdf");
            // A second save under the same name must not overwrite the first. It gets (1) inserted
            // before the extension.
            service.SaveAttachment(activity, content, name + ".pdf");
            try
            {
                Assert.True(File.Exists(service.GetPath(name + ".pdf")));
                Assert.True(File.Exists(service.GetPath(name + "(1).pdf")));
            }
            finally
            {
                File.Delete(service.GetPath(name + ".pdf"));
                File.Delete(service.GetPath(name + "(1).pdf"));
            }
        }
    }
}
