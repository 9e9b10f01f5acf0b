using System;
using System.IO;
using System.Threading.Tasks;
using Android.Device;
using SybeDor.Common.Android.Services;
using SybeDor.Core.Data.Dto;
using Xunit;

namespace SybeDor.Tests.Android
{
    [Collection("Device")]
    public class AttachmentTests
    {
        private const string WordType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";

        [Fact]
        public void Api29_saves_to_Downloads_and_opens_the_viewer_with_the_type()
        {
            var activity = TestDevice.Start();
            var name = $"report-{Guid.NewGuid():N}.docx";
            var content = new AttachmentContentDto { FileContent = new byte[] { 1, 2, 3 }, ContentType = "application/octet-stream" };
            var service = new AttachmentServiceApi29();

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
                File.Delete(file);
            }
        }

        [Fact]
        public async Task Older_service_numbers_a_name_that_exists_and_gets_the_granted_permissions()
        {
            var activity = TestDevice.Start();
            var service = new AttachmentService();
            var name = $"a-{Guid.NewGuid():N}";
            var content = new AttachmentContentDto { FileContent = new byte[] { 7 } };

            service.SaveAttachment(activity, content, name + ".pdf");
            service.SaveAttachment(activity, content, name + ".pdf");
            try
            {
                Assert.True(File.Exists(service.GetPath(name + ".pdf")));
                Assert.True(File.Exists(service.GetPath(name + "(1).pdf")));
                Assert.True(await service.CheckAndWaitForPermissions(activity, new TaskCompletionSource<bool>()));
            }
            finally
            {
                File.Delete(service.GetPath(name + ".pdf"));
                File.Delete(service.GetPath(name + "(1).pdf"));
            }
        }
    }
}
