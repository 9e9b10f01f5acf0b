/*
 * One run of the employee app on the stand-in device against a fresh school API stand-in: the
 * device user is signed in as the app's login leaves it (ServerFixture.SignIn, into the device's
 * storage) with the PIN 111111, then the app starts, takes the PIN and opens the school's main
 * tabs, whose first is the messages tab. Each start is a new app process on a phone, so the
 * process-wide LocalContext (the app's HTTP client) starts empty, and is left empty for the next
 * start. The collection runs alone: the device and the settings are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Device;
using SybeDor.Tests.Server;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.Messages
{
    [CollectionDefinition("Messages", DisableParallelization = true)]
    public class MessagesCollection
    {
    }

    public sealed class AppSession : IAsyncDisposable
    {
        public ServerFixture Server { get; } = new ServerFixture();

        /// <summary>The screen after the last command.</summary>
        public string Screen { get; private set; }

        public static async Task<AppSession> Start()
        {
            var session = new AppSession();
            await session.Server.InitializeAsync();
            await session.Server.SignIn();
            session.Server.Storage.SetStorageValue(AppData.Globals.UserPassCode, "111111");
            NewProcess();
            DeviceHost.Start(typeof(SybeDor.EmployeeApp.Droid.Resource).Assembly);
            session.Do(Enumerable.Repeat("pick passcode_gridview 0", 6).Append("tap Fjellheim skole").ToArray());
            return session;
        }

        /// <summary>A text of the app in its language at start, Norwegian.</summary>
        public static string Text(string name) => AppResources.ResourceManager.GetString(name, new CultureInfo(AppData.Globals.LanguageNorwegian));

        /// <summary>Runs the commands in turn and returns the screen after the last.</summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Screen = DeviceHost.Execute(command);
                Assert.DoesNotContain(Screen.Split('\n'), line => line.StartsWith("!"));
            }
            return Screen;
        }

        /// <summary>The lines of the list row (from its "[n]" line to the next row) that holds the text.</summary>
        public string Row(string text)
        {
            var lines = Screen.Split('\n');
            var at = Array.FindIndex(lines, l => l.Contains(text));
            var start = Array.FindLastIndex(lines, Math.Max(at, 0), l => l.TrimStart().StartsWith("["));
            Assert.True(at >= 0 && start >= 0, $"no row holds '{text}' on\n{Screen}");
            var indent = lines[start].Length - lines[start].TrimStart().Length;
            var end = Array.FindIndex(lines, start + 1, l => l.Length - l.TrimStart().Length <= indent);
            return string.Join("\n", lines[start..(end < 0 ? lines.Length : end)]);
        }

        private static void NewProcess() =>
            typeof(AppData.LocalContext).GetField("_storage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<object>());

        public async ValueTask DisposeAsync()
        {
            DeviceHost.Quit();
            NewProcess();
            await Server.DisposeAsync();
        }
    }
}
