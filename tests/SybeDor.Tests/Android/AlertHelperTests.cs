using Android.Device;
using SybeDor.Common.Android.Helper;
using Xunit;

namespace SybeDor.Tests.Android
{
    [Collection("Device")]
    public class AlertHelperTests
    {
        [Fact]
        public void Default_alert_shows_and_its_OK_calls_back()
        {
            var activity = TestDevice.Start();
            var called = 0;

            var screen = TestDevice.OnUi(() => AlertHelper.CreateDefaultAlertController(activity, "Title", "Message", () => called++));
            Assert.Contains("-- dialog \"Title\"", screen);
            Assert.Contains("\"Message\"", screen);

            screen = DeviceHost.Execute("tap OK");
            Assert.Equal(1, called);
            Assert.DoesNotContain("-- dialog", screen);
        }

        [Fact]
        public void Delete_confirmation_calls_back_on_delete_only()
        {
            var activity = TestDevice.Start();
            var deleted = 0;
            void Show() => AlertHelper.CreateDeleteConfirmationAlertController(activity, "Delete?", "Sure?", "Cancel", "Delete", () => deleted++);

            Assert.Contains("[Cancel] [Delete]", TestDevice.OnUi(Show));
            DeviceHost.Execute("tap Cancel");
            Assert.Equal(0, deleted);

            TestDevice.OnUi(Show);
            Assert.DoesNotContain("-- dialog", DeviceHost.Execute("tap Delete"));
            Assert.Equal(1, deleted);
        }

        [Fact]
        public void Nothing_is_shown_over_a_finishing_activity()
        {
            var activity = TestDevice.Start();
            string screen = null;

            TestDevice.OnUi(() =>
            {
                activity.Finish();
                AlertHelper.CreateDefaultAlertController(activity, "Title", "Message");
                AlertHelper.CreateDeleteConfirmationAlertController(activity, "Delete?", "Sure?", "Cancel", "Delete");
                screen = DeviceHost.Screen();
            });

            Assert.StartsWith("== TestActivity", screen);
            Assert.DoesNotContain("-- dialog", screen);
        }
    }
}
