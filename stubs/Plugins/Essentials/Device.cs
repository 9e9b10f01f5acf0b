/*
 * Stand-in for Xamarin.Essentials' Connectivity, AppInfo and Platform on the stand-in device
 * (stubs/Android): the network is the device's (the `network on|off` command), the version is
 * the app's as the device reads it.
 */
using System;
using Android.Content.PM;
using Android.Device;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown = 0, None = 1, Local = 2, ConstrainedInternet = 3, Internet = 4 }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => DeviceHost.NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class AppInfo
    {
        /// <summary>The app's versionName (from its manifest, else its assembly's version).</summary>
        public static Version Version => Version.TryParse(VersionString, out var version) ? version : new Version(VersionString + ".0");

        public static string VersionString => DeviceHost.AppVersion;
    }

    public static class Platform
    {
        /// <summary>
        /// Essentials completes its own permission requests here. The project asks for none through
        /// Essentials (the device grants what activities ask for), so there is none to complete.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
