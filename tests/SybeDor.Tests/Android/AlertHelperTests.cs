/*
 * AlertHelper's dialogs on the stand-in device: the default alert and the delete confirmation call
 * back on their buttons, and nothing shows over a finishing activity.
 */
using Android.Device;
using SybeDor.Common.Android.Helper;
using Xunit;

namespace SybeDor.Tests.Android
{
    /// <summary>
    /// Uses the shared device, so these tests run one at a time with the other device tests.
    /// </summary>
    [Collection("Device")]
    public class AlertHelperTests
    {
        [Fact]
        public void DefaultAlertShowsAndItsOkCallsBack()
        {
            var activity = TestDevice.Start();
            var called = 0;

            // The alert is built on the UI thread, and OnUi gives back the screen once it shows.
            var screen = TestDevice.OnUi(() => AlertHelper.CreateDefaultAlertController(activity, "Title", "Message", () => called++));
            Assert.Contains("-- dialog \"Title\"", screen);
            Assert.Contains("\"Message\"", screen);

            // Tapping OK runs the callback exactly once and closes the dialog.
            screen = DeviceHost.Execute("tap OK");
            Assert.Equal(1, called);
            Assert.DoesNotContain("-- dialog", screen);
        }

        [Fact]
        public void DeleteConfirmationCallsBackOnDeleteOnly()
        {
            var activity = TestDevice.Start();
            var deleted = 0;
            // A local function, so the same confirmation can be shown again after the cancel.
            void Show() => AlertHelper.CreateDeleteConfirmationAlertController(activity, "Delete?", "Sure?", "Cancel", "Delete", () => deleted++);

            // Cancel comes before Delete, and cancelling does not call back.
            Assert.Contains("[Cancel] [Delete]", TestDevice.OnUi(Show));
            DeviceHost.Execute("tap Cancel");
            Assert.Equal(0, deleted);

            TestDevice.OnUi(Show);
            Assert.DoesNotContain("-- dialog", DeviceHost.Execute("tap Delete"));
            Assert.Equal(1, deleted);
        }

        [Fact]
        public void NothingIsShownOverAFinishingActivity()
        {
            var activity = TestDevice.Start();
            string screen = null;

            TestDevice.OnUi(() =>
            {
                // Finishing first, inside the same UI action, means both helpers see a finishing
                // activity. The screen is read before that action returns.
                activity.Finish();
                AlertHelper.CreateDefaultAlertController(activity, "Title", "Message");
                AlertHelper.CreateDeleteConfirmationAlertController(activity, "Delete?", "Sure?", "Cancel", "Delete");
                screen = DeviceHost.Screen();
            });

            // The test activity stays on top with no dialog over it.
            Assert.StartsWith("== TestActivity", screen);
            Assert.DoesNotContain("-- dialog", screen);
        }
    }
}
