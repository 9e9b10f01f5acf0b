/*
 * The stand-in device's public face, in place of a phone and its user: starts the app's
 * [Application] class and its MainLauncher activity, runs the commands of the start program
 * (screen, tap, type, pick, swipe, scroll, seek, back, finger, network, home, quit) on the UI thread,
 * waits until the app is idle and prints the screen: the top activity, its toolbar title, each
 * visible view with its id name, type and state, list rows expanded, a dialog last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;

namespace Android.Device
{
    public static class DeviceHost
    {
        private static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(60);

        /// <summary>The activity on top of the stack, or null when the app is closed.</summary>
        public static Activity TopActivity => DeviceState.Top;

        /// <summary>The app's version as the device knows it (manifest versionName, else the assembly's version).</summary>
        public static string AppVersion => DeviceState.AppVersion;

        /// <summary>Whether the device's network is on (the `network` command).</summary>
        public static bool NetworkOn => DeviceState.NetworkOn;

        /// <summary>The device's data folder: SYBEDOR_DEVICE_DIR, else ./device-data.</summary>
        public static string DataDirectory => DeviceState.DataDirectory;

        /// <summary>
        /// Starts the app: creates the [Application] class of the assembly (by its (IntPtr,
        /// JniHandleOwnership) constructor), calls OnCreate, then starts the activity marked
        /// MainLauncher = true. A device already running is shut down first. Returns the screen.
        /// As Android starts each launch in a new process, an app with an [Application] class is
        /// loaded afresh each time, with the assemblies beside it (their static state starts anew);
        /// this platform stand-in is shared.
        /// </summary>
        public static string Start(Assembly app)
        {
            if (DeviceState.App != null)
                Quit();
            if (app.GetTypes().Any(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t)))
                app = new AppProcess(app.Location).LoadFromAssemblyPath(app.Location);
            DeviceState.Reset(app);
            var pool = DeviceState.BusyPoolThreads();
            DeviceState.Run(() =>
            {
                var type = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
                var handle = type?.GetConstructor(new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) });
                DeviceState.Application = type == null ? new Application()
                    : handle != null ? (Application)handle.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer })
                    : (Application)Activator.CreateInstance(type);
                DeviceState.Application.OnCreate();
                var launcher = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                               ?? throw new InvalidOperationException("The app has no activity with MainLauncher = true.");
                DeviceState.Launch(new Intent(DeviceState.Application, launcher) { Action = "android.intent.action.MAIN" }, null, null, -1);
            });
            DeviceState.WaitIdle(IdleTimeout, pool);
            return Screen();
        }

        /// <summary>Runs one command, waits until the app is idle and returns the screen (or why the command did nothing).</summary>
        public static string Execute(string command)
        {
            var parts = (command ?? string.Empty).Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return Screen();
            if (DeviceState.App == null) return "! the device has not started";
            var pool = DeviceState.BusyPoolThreads();
            string note;
            try
            {
                note = parts[0] switch
                {
                    "screen" => null,
                    "tap" when parts.Length >= 2 => OnUi(() => Tap(string.Join(' ', parts.Skip(1)))),
                    "type" when parts.Length >= 2 => OnUi(() => Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty)),
                    "pick" when parts.Length == 3 && int.TryParse(parts[2], out var n) => OnUi(() => Pick(parts[1], n)),
                    "swipe" when parts.Length == 3 && int.TryParse(parts[2], out var n) => OnUi(() => Swipe(parts[1], n)),
                    "scroll" when parts.Length == 2 => OnUi(() => Scroll(parts[1])),
                    "seek" when parts.Length == 3 && int.TryParse(parts[2], out var n) => OnUi(() => Seek(parts[1], n)),
                    "back" => OnUi(Back),
                    "finger" when parts.Length == 2 && (parts[1] == "ok" || parts[1] == "wrong") => OnUi(() => Finger(parts[1] == "ok")),
                    "network" when parts.Length == 2 && (parts[1] == "on" || parts[1] == "off") => Network(parts[1] == "on"),
                    "home" when parts.Length == 2 && int.TryParse(parts[1], out var seconds) && seconds >= 0 => Home(seconds),
                    "quit" => Quit(),
                    _ => "? commands: screen | tap <id or text> | type <id> <text> | pick <id> <n> | swipe <id> <n> | scroll <id> | seek <id> <value> | back | finger ok|wrong | network on|off | home <seconds> | quit"
                };
            }
            catch (CommandException e)
            {
                note = "! " + e.Message;
            }
            if (parts[0] == "quit" || note?.StartsWith("?") == true) return note;
            DeviceState.WaitIdle(IdleTimeout, pool);
            var screen = Screen();
            return note == null ? screen : note + "\n" + screen;
        }

        /// <summary>The screen as the device shows it now.</summary>
        public static string Screen()
        {
            if (DeviceState.App == null) return "== (the device has not started)";
            string text = null;
            DeviceState.Run(() => text = Snapshot.Take().Text);
            lock (DeviceState.Crashes)
            {
                if (DeviceState.Crashes.Count > 0)
                    text += string.Concat(DeviceState.Crashes.Select(c => "\n! crash: " + c));
                DeviceState.Crashes.Clear();
            }
            return text;
        }

        /// <summary>Closes the app: every activity is finished and destroyed.</summary>
        public static string Quit()
        {
            if (DeviceState.App == null) return "bye";
            DeviceState.Run(() =>
            {
                foreach (var activity in DeviceState.Stack.AsEnumerable().Reverse().ToList())
                    DeviceState.Destroy(activity, false);
            });
            DeviceState.WaitIdle(TimeSpan.FromSeconds(5), DeviceState.BusyPoolThreads());
            if (System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(DeviceState.App) is AppProcess process)
                process.Unload();
            DeviceState.App = null;
            return "bye";
        }

        /// <summary>The app's "process": its assembly and those beside it, loaded afresh; the runtime and this stand-in are shared.</summary>
        private sealed class AppProcess : System.Runtime.Loader.AssemblyLoadContext
        {
            private readonly string _folder;

            public AppProcess(string appPath) : base("app process", isCollectible: true) { _folder = System.IO.Path.GetDirectoryName(appPath); }

            protected override Assembly Load(AssemblyName name)
            {
                if (name.Name == typeof(DeviceHost).Assembly.GetName().Name
                    || System.IO.File.Exists(System.IO.Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), name.Name + ".dll")))
                    return null;
                var path = System.IO.Path.Combine(_folder, name.CultureName ?? string.Empty, name.Name + ".dll");
                return System.IO.File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>Runs a command on the UI thread; what the app throws there is a crash, printed with the screen.</summary>
        private static string OnUi(Func<string> action)
        {
            string note = null;
            DeviceState.Run(() =>
            {
                try { note = action(); }
                catch (CommandException) { throw; }
                catch (Exception e) { DeviceState.Crash(e); }
            });
            return note;
        }

        /// <summary>A command the screen can't carry out (no such view, not a list...).</summary>
        private sealed class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        private static string Tap(string target)
        {
            var snapshot = Snapshot.Take();
            var entry = snapshot.Find(target) ?? throw new CommandException($"nothing on the screen is '{target}'");
            if (entry.Tap != null)
            {
                entry.Tap();
                return null;
            }
            return Click(entry.View, snapshot);
        }

        /// <summary>A touch goes to the view or the nearest parent that listens for clicks, else to the list row it is in.</summary>
        private static string Click(View view, Snapshot snapshot)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (!v.Enabled) return $"{Snapshot.Name(view)} is disabled";
            if (view is CompoundButton button)
            {
                button.Checked = !button.Checked;
                button.RaiseClick();
                return null;
            }
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.HasClick)
                {
                    v.RaiseClick();
                    return null;
                }
                if (snapshot.RowOf(v) is Row row && row.Tap != null)
                {
                    row.Tap();
                    return null;
                }
                if (v is EditText)
                {
                    v.RequestFocus();
                    return null;
                }
            }
            return $"nothing happens on {Snapshot.Name(view)}";
        }

        private static View ById(Snapshot snapshot, string id) =>
            snapshot.Entries.FirstOrDefault(e => e.View != null && e.Id == id)?.View ?? throw new CommandException($"no view '{id}' on the screen");

        private static string Type(string id, string text)
        {
            var view = ById(Snapshot.Take(), id) as EditText ?? throw new CommandException($"'{id}' is no text field");
            if (!view.Enabled) return $"{id} is disabled";
            view.RequestFocus();
            view.Text = text;
            return null;
        }

        private static string Pick(string id, int n)
        {
            var snapshot = Snapshot.Take();
            var view = ById(snapshot, id);
            switch (view)
            {
                case TabLayout tabs:
                    (tabs.GetTabAt(n) ?? throw new CommandException($"{id} has no tab {n}")).Select();
                    return null;
                case BottomNavigationView navigation when n >= 0 && n < navigation.Items.Items.Count:
                    navigation.Select(navigation.Items.Items[n]);
                    return null;
                case RecyclerView list:
                    var holder = list.HolderAt(n) ?? throw new CommandException($"{id} has no row {n}");
                    var target = Snapshot.Descendants(holder.ItemView).FirstOrDefault(v => (v.HasClick || v is CompoundButton { HasCheckedChange: true }) && v.Visibility == ViewStates.Visible)
                                 ?? throw new CommandException($"row {n} of {id} does not listen for touches");
                    return Click(target, snapshot);
            }
            var rows = view.Rows() ?? throw new CommandException($"'{id}' is no list");
            var row = rows.Where(r => r.Tap != null).ElementAtOrDefault(n) ?? throw new CommandException($"{id} has no item {n}");
            row.Tap();
            return null;
        }

        private static string Swipe(string id, int n)
        {
            var list = ById(Snapshot.Take(), id) as RecyclerView ?? throw new CommandException($"'{id}' is no RecyclerView");
            var callback = list.TouchHelper?.TouchCallback ?? throw new CommandException($"the rows of {id} can't be swiped");
            var holder = list.HolderAt(n) ?? throw new CommandException($"{id} has no row {n}");
            var directions = (callback.GetMovementFlags(list, holder) >> 8) & 0xff;
            if (directions == 0) return $"row {n} of {id} can't be swiped";
            callback.OnSwiped(holder, (directions & ItemTouchHelper.Left) != 0 ? ItemTouchHelper.Left : directions & -directions);
            return null;
        }

        /// <summary>Scrolls the list down to its end, as its scroll listeners see it: a scroll down, then the list at rest.</summary>
        private static string Scroll(string id)
        {
            var list = ById(Snapshot.Take(), id) as RecyclerView ?? throw new CommandException($"'{id}' is no RecyclerView");
            foreach (var listener in list.ScrollListeners.ToList())
                listener.OnScrolled(list, 0, 1);
            foreach (var listener in list.ScrollListeners.ToList())
                listener.OnScrollStateChanged(list, RecyclerView.ScrollStateIdle);
            return null;
        }

        private static string Seek(string id, int value)
        {
            var bar = ById(Snapshot.Take(), id) as SeekBar ?? throw new CommandException($"'{id}' is no SeekBar");
            bar.Seek(value);
            return null;
        }

        private static string Back()
        {
            var top = DeviceState.Top;
            if (top == null) return "the app is closed";
            var dialog = top.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (!dialog.Cancelable) return "the dialog can't be cancelled";
                dialog.Cancel();
                return null;
            }
            top.OnBackPressed();
            return null;
        }

        private static string Finger(bool ok)
        {
            if (DeviceState.Fingerprint is not var (crypto, callback) || callback == null)
                return "no app is waiting for a fingerprint";
            if (ok)
            {
                DeviceState.Fingerprint = null;
                callback.OnAuthenticationSucceeded(new AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat.AuthenticationResult(crypto));
            }
            else
            {
                callback.OnAuthenticationFailed();
            }
            return null;
        }

        private static string Network(bool on)
        {
            DeviceState.NetworkOn = on;
            return null;
        }

        /// <summary>
        /// Leaves the app for a while: the top activity pauses, the application gets
        /// OnTrimMemory(UiHidden) and the activity stops; the device then waits that many seconds
        /// of real time (the app reads the clock itself) and brings the activity back.
        /// </summary>
        private static string Home(int seconds)
        {
            Activity top = null;
            DeviceState.Run(() =>
            {
                top = DeviceState.Top;
                if (top == null) return;
                DeviceState.Pause(top);
                DeviceState.Application.OnTrimMemory(TrimMemory.UiHidden);
                DeviceState.Stop(top);
            });
            if (top == null) return "the app is closed";
            DeviceState.WaitIdle(IdleTimeout, DeviceState.BusyPoolThreads());
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            DeviceState.Run(() =>
            {
                if (DeviceState.Top != null) DeviceState.Resume(DeviceState.Top);
            });
            return null;
        }
    }
}
