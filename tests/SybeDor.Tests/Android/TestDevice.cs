/*
 * The stand-in device for the tests of the shared Android library: this assembly is the app, with
 * one plain launcher activity. Tests that use the device run one at a time (collection "Device").
 */
using System;
using System.Threading;
using Android.App;
using Android.Device;
using Xunit;

namespace SybeDor.Tests.Android
{
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection { }

    [Activity(Label = "Test", MainLauncher = true)]
    public class TestActivity : Activity { }

    public static class TestDevice
    {
        /// <summary>Starts the device afresh with <see cref="TestActivity"/> on top.</summary>
        public static TestActivity Start()
        {
            DeviceHost.Start(typeof(TestActivity).Assembly);
            return (TestActivity)DeviceHost.TopActivity;
        }

        /// <summary>Runs the action on the device's UI thread, then returns the screen once the app is idle.</summary>
        public static string OnUi(Action action)
        {
            using var done = new ManualResetEventSlim();
            DeviceHost.TopActivity.RunOnUiThread(() =>
            {
                try { action(); }
                finally { done.Set(); }
            });
            done.Wait(TimeSpan.FromSeconds(10));
            return DeviceHost.Execute("screen");
        }
    }
}
