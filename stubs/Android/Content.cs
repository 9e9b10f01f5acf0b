/*
 * Stand-in for Mono.Android's Android.Content, Android.Content.PM, Android.Content.Res, Android.Net,
 * Android.OS, Android.Provider, Android.Util and the Android.Manifest / Android.Resource constants.
 * Contexts hand their work to the device (Android.Device), which keeps the activities, the
 * resources and the data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Device;

namespace Android
{
    /// <summary>
    /// Contexts, intents and the content store keep their state in plain objects, or in files under
    /// the device's data folder. The screen, platform version and permission checks give fixed
    /// answers.
    /// </summary>
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string UseFingerprint = "android.permission.USE_FINGERPRINT";
        }
    }

    public static class Resource
    {
        /// <summary>The platform's own colours, which every device has.</summary>
        public static class Color
        {
            public const int White = 0x0106000b;
            public const int Black = 0x0106000c;
            public const int Transparent = 0x0106000d;
        }

        public static class Id
        {
            public const int Empty = 0x01020004;
            public const int Home = 0x0102002c;
            public const int List = 0x0102000a;
            public const int Text1 = 0x01020014;
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string KeyguardService = "keyguard";
        public const string InputMethodService = "input_method";

        /// <summary>
        /// Every context shares one resources object here, and its only content is the display
        /// metrics.
        /// </summary>
        public Res.Resources Resources => Res.Resources.System;
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();
        public string PackageName => DeviceState.PackageName;
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual void StartActivity(Intent intent) => DeviceState.StartActivity(intent, null, null, -1);

        public int GetColor(int id) => DeviceState.Color(id);

        public string GetString(int id) => DeviceState.String(id);

        public virtual Java.Lang.Object GetSystemService(string name) => name switch
        {
            LayoutInflaterService => new Android.Views.LayoutInflater(this, null),
            KeyguardService => new Android.App.KeyguardManager(),
            InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
            _ => null
        };
    }

    public class ContextWrapper : Context { }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000,
        ForwardResult = 0x2000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        private Android.OS.Bundle _extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        /// <summary>
        /// The context is ignored here and only the activity class is kept, so the intent carries
        /// no package name.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action, Android.Net.Uri uri, Context packageContext, Type type) { Action = action; Data = uri; Component = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public string Package { get; private set; }
        public ActivityFlags Flags { get; set; }
        /// <summary>The activity class the intent names; null for an implicit intent.</summary>
        public Type Component { get; }
        public Android.OS.Bundle Extras => _extras;

        public Intent PutExtra(string name, string value) { Bundle().PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { Bundle().PutInt(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Bundle().PutBoolean(name, value); return this; }

        public int GetIntExtra(string name, int defaultValue) => _extras?.GetInt(name, defaultValue) ?? defaultValue;
        public string GetStringExtra(string name) => _extras?.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras?.GetBoolean(name, defaultValue) ?? defaultValue;

        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }

        private Android.OS.Bundle Bundle() => _extras ??= new Android.OS.Bundle();
    }

    public class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public void Put(string key, string value) => Values[key] = value;
    }

    /// <summary>The media store of the device: rows are files in the Downloads folder of its data folder.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> Files = new Dictionary<string, string>();

        /// <summary>
        /// Only the _display_name value is read, and an empty file is made at once. A name already
        /// in the folder gets a number, so a second a.pdf becomes a (1).pdf. The row number counts
        /// inserts made by every resolver, since the map is static.
        /// </summary>
        public Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
        {
            values.Values.TryGetValue("_display_name", out var name);
            var folder = DeviceState.DownloadsDirectory;
            var baseName = Path.GetFileNameWithoutExtension(name ?? "download");
            var extension = Path.GetExtension(name ?? string.Empty);
            var path = Path.Combine(folder, baseName + extension);
            for (var n = 1; File.Exists(path); n++)
                path = Path.Combine(folder, $"{baseName} ({n}){extension}");
            File.WriteAllBytes(path, Array.Empty<byte>());
            lock (Files)
            {
                var row = Android.Net.Uri.Parse($"{uri}/{Files.Count + 1}");
                Files[row.ToString()] = path;
                return row;
            }
        }

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            lock (Files)
                return Files.TryGetValue(uri.ToString(), out var path)
                    ? new FileStream(path, FileMode.Create, FileAccess.Write)
                    : throw new FileNotFoundException("No content at " + uri);
        }

        /// <summary>The file behind a content row, for the viewer.</summary>
        internal static string PathOf(Android.Net.Uri uri)
        {
            lock (Files)
                return uri != null && Files.TryGetValue(uri.ToString(), out var path) ? path : null;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The device grants every permission the app asks for.</summary>
        public Permission CheckPermission(string permName, string packageName) => Permission.Granted;
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Util
{
    public enum DisplayMetricsDensity { Default = 160, Medium = 160, High = 240, Xhigh = 320 }

    /// <summary>The screen of the device: 1080 x 2160 pixels at 320 dpi.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi => DisplayMetricsDensity.Xhigh;
        public int WidthPixels => 1080;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;
        private readonly System.Uri _uri;

        private Uri(string text)
        {
            _text = text;
            System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => _uri?.Scheme ?? (_text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null);
        public string Host => _uri?.Host;
        public string Path => _uri?.AbsolutePath;
        /// <summary>
        /// With no query this gives an empty string, where Android gives null. Host, Path and Query
        /// are all null for text that System.Uri cannot read as absolute, which Android's Uri still
        /// splits.
        /// </summary>
        public string Query => _uri?.Query.TrimStart('?');

        public override string ToString() => _text;
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This always reports R here, whatever the caller expects.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutBoolean(string key, bool value) => _values[key] = value;

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value as string : null;
        public int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var value) && value is int i ? i : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => _values.TryGetValue(key, out var value) && value is bool b ? b : defaultValue;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Downloads";

        /// <summary>The device's data folder; its Downloads folder is made if missing.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                _ = DeviceState.DownloadsDirectory;
                return new Java.IO.File(DeviceState.DataDirectory);
            }
        }
    }

    public class Handler : Java.Lang.Object { }

    public class CancellationSignal : Java.Lang.Object
    {
        public event EventHandler CancelEvent;
        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            if (IsCanceled) return;
            IsCanceled = true;
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public interface IBinder { }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class Downloads
        {
            public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/downloads");
        }
    }
}
