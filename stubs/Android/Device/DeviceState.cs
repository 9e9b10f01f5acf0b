/*
 * The stand-in device's inner state, in place of the Android OS: the app's resources (read by
 * reflection from its Resource class and from the Resources folder beside its assembly), the UI
 * thread with its SynchronizationContext, the activity stack with Android's lifecycle order, the
 * network switch, the fingerprint sensor and the data folder (SYBEDOR_DEVICE_DIR, else
 * ./device-data).
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using AndroidX.Core.Hardware.Fingerprint;

namespace Android.Device
{
    /// <summary>A list row as the device shows it: its label, its view and what a touch on it does.</summary>
    internal sealed class Row
    {
        public Row(string label, Android.Views.View view, Action tap)
        {
            Label = label;
            View = view;
            Tap = tap;
        }

        public string Label { get; }
        public Android.Views.View View { get; }
        public Action Tap { get; }
    }

    internal static class DeviceState
    {
        private static readonly string[] ReplacedHosts = { "school-api.example", "oidc.difi.no" };
        private static readonly ConcurrentDictionary<string, Dictionary<int, string>> Names = new ConcurrentDictionary<string, Dictionary<int, string>>();
        private static Dictionary<string, string> _colors, _strings;
        private static UiLoop _loop;
        private static int _work;
        private static MeterListener _http;

        internal static Assembly App;
        internal static Application Application;
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static volatile bool NetworkOn = true;
        internal static (FingerprintManagerCompat.CryptoObject Crypto, FingerprintManagerCompat.AuthenticationCallback Callback)? Fingerprint;
        internal static Android.Views.View Focus;
        internal static readonly List<string> Crashes = new List<string>();

        internal static Activity Top => Stack.Count > 0 ? Stack[^1] : null;

        internal static string DataDirectory =>
            Environment.GetEnvironmentVariable("SYBEDOR_DEVICE_DIR") is string dir && dir.Length > 0 ? dir : "device-data";

        internal static string DownloadsDirectory => Directory.CreateDirectory(Path.Combine(DataDirectory, Android.OS.Environment.DirectoryDownloads)).FullName;

        internal static string ResourcesDirectory => Path.Combine(Path.GetDirectoryName(App.Location) ?? ".", "Resources");

        private static XElement Manifest
        {
            get
            {
                var folder = Path.GetDirectoryName(App.Location) ?? ".";
                var file = new[] { "AndroidManifest.xml", Path.Combine("Properties", "AndroidManifest.xml") }
                    .Select(f => Path.Combine(folder, f)).FirstOrDefault(File.Exists);
                return file == null ? null : XDocument.Load(file).Root;
            }
        }

        internal static string PackageName => (string)Manifest?.Attribute("package") ?? App?.GetName().Name.ToLowerInvariant();

        /// <summary>The app's version: versionName of its manifest, else its assembly's version.</summary>
        internal static string AppVersion =>
            (string)Manifest?.Attribute(XNamespace.Get("http://schemas.android.com/apk/res/android") + "versionName")
            ?? App?.GetName().Version?.ToString() ?? "1.0";

        internal static void Reset(Assembly app)
        {
            App = app;
            Names.Clear();
            _colors = _strings = null;
            Stack.Clear();
            Application = null;
            Fingerprint = null;
            Focus = null;
            NetworkOn = true;
            lock (Crashes) Crashes.Clear();
            _loop ??= new UiLoop();
            if (_http == null)
            {
                _http = new MeterListener
                {
                    InstrumentPublished = (instrument, listener) =>
                    {
                        if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
                            listener.EnableMeasurementEvents(instrument);
                    }
                };
                _http.SetMeasurementEventCallback<long>((instrument, change, tags, state) => Interlocked.Add(ref _work, (int)change));
                _http.Start();
            }
        }

        // ---- resources ----

        /// <summary>The names of the app's Resource.&lt;kind&gt; class by value.</summary>
        private static Dictionary<int, string> Table(string kind) => Names.GetOrAdd(kind, k =>
        {
            var resource = App?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Length > 0);
            var nested = resource?.GetNestedType(k);
            var table = new Dictionary<int, string>();
            foreach (var field in nested?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? Array.Empty<FieldInfo>())
                if (field.FieldType == typeof(int))
                    table[(int)field.GetValue(null)] = field.Name;
            return table;
        });

        internal static int IdOf(string name, string layout)
        {
            foreach (var pair in Table("Id"))
                if (pair.Value == name)
                    return pair.Key;
            throw new InvalidOperationException($"layout {layout}: id '{name}' is not in the app's Resource.Id");
        }

        internal static string IdName(int id)
        {
            if (id == 0) return null;
            if (Table("Id").TryGetValue(id, out var name)) return name;
            var android = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id);
            return android != null ? "android:" + android.Name.ToLowerInvariant() : $"0x{id:x8}";
        }

        internal static string LayoutName(int id) =>
            Table("Layout").TryGetValue(id, out var name) ? name : throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x} is no layout of the app");

        internal static string ResourcePath(string folder, string file) => Path.Combine(ResourcesDirectory, folder, file);

        private static Dictionary<string, string> Values(string file, string tag)
        {
            var path = ResourcePath("values", file);
            return File.Exists(path)
                ? XDocument.Load(path).Root.Elements(tag).ToDictionary(e => (string)e.Attribute("name"), e => e.Value.Trim())
                : new Dictionary<string, string>();
        }

        internal static int Color(int id)
        {
            // Only the framework's white, black and transparent are known here. Android resolves
            // every framework colour id, while any other framework id falls through to the app's
            // own table in this stub and throws NotFoundException.
            switch (id)
            {
                case Android.Resource.Color.White: return unchecked((int)0xFFFFFFFF);
                case Android.Resource.Color.Black: return unchecked((int)0xFF000000);
                case Android.Resource.Color.Transparent: return 0;
            }
            if (!Table("Color").TryGetValue(id, out var name))
                throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x} is no colour of the app");
            return ColorValue("@color/" + name);
        }

        /// <summary>A colour from values/colors.xml: #RGB, #RRGGBB or #AARRGGBB, or a reference to another.</summary>
        internal static int ColorValue(string value)
        {
            _colors ??= Values("colors.xml", "color");
            for (var hops = 0; value.StartsWith("@color/") && hops < 10; hops++)
                value = _colors.TryGetValue(value.Substring(7), out var next) ? next
                    : throw new Android.Content.Res.Resources.NotFoundException($"colour '{value}' is not in values/colors.xml");
            var hex = value.TrimStart('#');
            if (hex.Length == 3) hex = string.Concat(hex.Select(c => $"{c}{c}"));
            if (hex.Length == 6) hex = "FF" + hex;
            return unchecked((int)Convert.ToUInt32(hex, 16));
        }

        internal static string String(int id) =>
            Table("String").TryGetValue(id, out var name) ? StringValue(name) : throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x} is no string of the app");

        internal static string StringValue(string name)
        {
            _strings ??= Values("strings.xml", "string");
            return _strings.TryGetValue(name, out var text) ? text : throw new Android.Content.Res.Resources.NotFoundException($"string '{name}' is not in values/strings.xml");
        }

        internal static Android.Graphics.Drawables.Drawable Drawable(int id) =>
            Table("Drawable").TryGetValue(id, out var name) ? DrawableNamed(name)
                : throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x} is no drawable of the app");

        /// <summary>A drawable of the app: a &lt;shape&gt; XML gives a GradientDrawable of its &lt;size&gt;, any other file a plain one.</summary>
        internal static Android.Graphics.Drawables.Drawable DrawableNamed(string name)
        {
            var path = ResourcePath("drawable", name + ".xml");
            var root = File.Exists(path) ? XDocument.Load(path).Root : null;
            // Only a <shape> file gives a sized GradientDrawable here. Vectors, bitmaps, selectors
            // and any other file all give a plain Drawable with nothing of the file in it, where
            // Android inflates each kind as its own drawable type.
            if (root?.Name.LocalName != "shape")
                return new Android.Graphics.Drawables.Drawable();
            var size = root.Element("size");
            return new Android.Graphics.Drawables.GradientDrawable(name,
                Layouts.Pixels((string)size?.Attribute(Layouts.A + "width")), Layouts.Pixels((string)size?.Attribute(Layouts.A + "height")));
        }

        // ---- network ----

        /// <summary>The same rewrite as the app's server address handler: the web API's and ID-porten's hosts go to SYBEDOR_SERVER.</summary>
        internal static Uri ServerAddress(Uri uri)
        {
            var server = Environment.GetEnvironmentVariable("SYBEDOR_SERVER");
            if (string.IsNullOrEmpty(server) || uri == null || Array.IndexOf(ReplacedHosts, uri.Host) < 0)
                return uri;
            return new Uri(server.TrimEnd('/') + uri.PathAndQuery);
        }

        internal static void BeginWork() => Interlocked.Increment(ref _work);

        internal static void EndWork() => Interlocked.Decrement(ref _work);

        // ---- UI thread ----

        internal static void Post(Action action) => _loop.Post(_ => action(), null);

        internal static void Run(Action action) => _loop.Send(_ => action(), null);

        /// <summary>
        /// Waits until the app has been quiet for a while: the UI thread idle, no request in flight
        /// and no more thread-pool threads busy than before the command (work that the app hands to
        /// the pool, such as the sign-in's token exchange, is busy before its first request).
        /// </summary>
        internal static void WaitIdle(TimeSpan timeout, int poolBefore)
        {
            var deadline = DateTime.UtcNow + timeout;
            var quietSince = DateTime.UtcNow;
            var poolQuietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(10);
                var now = DateTime.UtcNow;
                if (!_loop.Idle || Volatile.Read(ref _work) > 0)
                    quietSince = poolQuietSince = now;
                else if (BusyPoolThreads() > poolBefore || ThreadPool.PendingWorkItemCount > 0)
                    poolQuietSince = now;
                // Other work of the process (a test runner's) may take pool threads too: two seconds
                // with the UI thread idle and no request in flight are quiet enough then.
                if (now - poolQuietSince > TimeSpan.FromMilliseconds(150) || now - quietSince > TimeSpan.FromSeconds(2))
                    return;
            }
        }

        /// <summary>Thread-pool threads at work now, besides the caller.</summary>
        internal static int BusyPoolThreads()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }

        internal static void Crash(Exception e)
        {
            Console.Error.WriteLine("FATAL EXCEPTION: main\n" + e);
            lock (Crashes) Crashes.Add($"{e.GetType().Name}: {e.Message}");
        }

        private sealed class UiLoop : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
            private readonly Thread _thread;
            private int _pending;

            public UiLoop()
            {
                _thread = new Thread(Run) { IsBackground = true, Name = "main" };
                _thread.Start();
            }

            public bool Idle => Volatile.Read(ref _pending) == 0;
            public bool IsLoopThread => Thread.CurrentThread == _thread;

            private void Run()
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in _queue.GetConsumingEnumerable())
                {
                    try { callback(state); }
                    catch (Exception e) { Crash(e); }
                    finally { Interlocked.Decrement(ref _pending); }
                }
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref _pending);
                _queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsLoopThread)
                {
                    d(state);
                    return;
                }
                Exception error = null;
                using var done = new ManualResetEventSlim();
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
                if (error != null)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(error);
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        // ---- activities ----

        internal static void StartActivity(Intent intent, Context from, object resultTo, int requestCode) =>
            Post(() => Launch(intent, from as Activity, resultTo, requestCode));

        private static Type Resolve(Intent intent)
        {
            if (intent.Component != null) return intent.Component;
            // Intent resolution here searches only the app's own activities and matches just a
            // filter's action and data scheme. Categories, hosts, paths and MIME types are
            // ignored, unlike Android's resolver, which checks all of them for an implicit intent.
            return App.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
                f.Actions.Contains(intent.Action) && f.DataScheme != null && f.DataScheme == intent.Data?.Scheme));
        }

        internal static void Launch(Intent intent, Activity from, object resultTo, int requestCode)
        {
            if (intent.Flags.HasFlag(ActivityFlags.ForwardResult) && from != null && resultTo == null)
            {
                resultTo = from.ResultTo;
                requestCode = from.RequestCode;
                from.ResultTo = null;
            }
            var type = Resolve(intent);
            var flags = intent.Flags;
            if (type != null && flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask))
            {
                foreach (var old in Stack.AsEnumerable().Reverse().ToList())
                    Destroy(old, false);
            }
            else if (type != null && flags.HasFlag(ActivityFlags.ClearTop) && Stack.FindLastIndex(a => a.GetType() == type) is var index && index >= 0)
            {
                foreach (var above in Stack.Skip(index + 1).Reverse().ToList())
                    Destroy(above, false);
                if (flags.HasFlag(ActivityFlags.SingleTop))
                {
                    NewIntent(Stack[index], intent);
                    return;
                }
                Destroy(Stack[index], false);
            }
            else if (type != null && flags.HasFlag(ActivityFlags.SingleTop) && Top?.GetType() == type)
            {
                NewIntent(Top, intent);
                return;
            }

            var previous = Top;
            if (previous != null) Pause(previous);
            // An intent that no activity resolves opens the plain ViewerActivity here. Android
            // would hand it to another app's activity, or throw ActivityNotFoundException from
            // startActivity when none takes it.
            var activity = type == null ? new ViewerActivity() : (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Title ??= type?.GetCustomAttribute<ActivityAttribute>()?.Label;
            activity.ResultTo = resultTo;
            activity.RequestCode = requestCode;
            Stack.Add(activity);
            activity.PerformCreate();
            activity.PerformStart();
            if (Top == activity && !activity.IsFinishing)
                activity.PerformResume();
            if (previous != null && Stack.Contains(previous))
            {
                Stop(previous);
                var noHistory = previous.Intent?.Flags.HasFlag(ActivityFlags.NoHistory) == true
                                || previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
                if (noHistory) Destroy(previous, false);
            }
        }

        private static void NewIntent(Activity activity, Intent intent)
        {
            if (Top != activity) Pause(Top);
            Pause(activity);
            activity.PerformNewIntent(intent);
            Resume(activity);
        }

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() => Destroy(activity, true));
        }

        internal static void FinishAffinity(Activity activity)
        {
            var index = Stack.IndexOf(activity);
            // Every activity from the bottom of the stack up to this one is finished, whatever its
            // affinity. Android finishes only those immediately below it in the task that share
            // its affinity.
            var finishing = index < 0 ? new List<Activity> { activity } : Stack.Take(index + 1).Reverse().ToList();
            finishing.ForEach(a => a.IsFinishing = true);
            Post(() => finishing.ForEach(a => Destroy(a, false)));
        }

        /// <summary>Removes an activity from the stack; its result goes to the one that started it for a result.</summary>
        internal static void Destroy(Activity activity, bool resumeNext)
        {
            if (!Stack.Contains(activity)) return;
            var wasTop = Top == activity;
            activity.IsFinishing = true;
            Stop(activity);
            Stack.Remove(activity);
            foreach (var dialog in activity.Dialogs.ToList()) dialog.Dismiss();
            activity.FragmentHost?.MoveAll(AndroidX.Fragment.App.FragmentManager.StateNone);
            activity.PerformDestroy();
            if (Focus?.Context == activity) Focus = null;
            // The caller gets its result here while it is still stopped, before its restart and
            // start, and it is resumed afterwards only when resumeNext is true. Android calls
            // onActivityResult after the caller's onStart, just before its onResume.
            switch (activity.ResultTo)
            {
                case Activity caller when Stack.Contains(caller):
                    caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                    break;
                case AndroidX.Fragment.App.Fragment fragment when fragment.Manager != null:
                    fragment.OnActivityResult(activity.RequestCode, (int)activity.ResultCode, activity.ResultData);
                    break;
            }
            if (wasTop && resumeNext && Top != null)
                Resume(Top);
        }

        internal static void Pause(Activity activity)
        {
            if (activity.Resumed) activity.PerformPause();
        }

        internal static void Stop(Activity activity)
        {
            Pause(activity);
            if (activity.Stopped) return;
            activity.PerformStop();
            activity.Stopped = true;
        }

        internal static void Resume(Activity activity)
        {
            if (activity.Stopped)
            {
                activity.Stopped = false;
                activity.PerformRestart();
                activity.PerformStart();
            }
            if (!activity.Resumed) activity.PerformResume();
        }
    }

    /// <summary>The plain viewer the device opens for an intent no activity of the app takes (a file, market:, mailto:, tel:, a web page).</summary>
    internal sealed class ViewerActivity : Activity
    {
        internal IEnumerable<string> Lines()
        {
            yield return "action: " + Intent.Action;
            yield return "data: " + Intent.Data;
            if (Intent.Type != null) yield return "type: " + Intent.Type;
            if (ContentResolver.PathOf(Intent.Data) is string path)
                yield return $"file: {path} ({new FileInfo(path).Length} bytes)";
        }
    }
}
