/*
 * The employee app on the stand-in device against the school API stand-in (stubs/SchoolApi), for
 * the tests of the app's jobs, which derive from it: each test gets a fresh server on a free
 * loopback port and a device with its data in a temp folder, with SYBEDOR_SERVER pointing at the
 * server. The device runs in this process; each Start loads the app afresh, as a new process on a
 * phone. While Reply is set, the server gives each request whose path holds its text that reply (a
 * fault, another app version, another server time, a redirect to the body, or with status 0 a
 * dropped connection) instead. The collection runs alone: the device
 * and the settings are shared by the whole process.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Device;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.App
{
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection
    {
    }

    public abstract class AppFixture : IAsyncLifetime
    {
        private static readonly string[] Settings = { "SYBEDOR_SERVER", "SYBEDOR_DEVICE_DIR" };
        private readonly string[] _oldSettings = Settings.Select(Environment.GetEnvironmentVariable).ToArray();
        private WebApplication _server;

        public string ServerUrl { get; private set; }
        public string DeviceDir { get; } = Directory.CreateTempSubdirectory("sybedor-app-tests").FullName;
        public (string Path, int Status, string Body)? Reply { get; set; }

        /// <summary>The screen after the last command.</summary>
        public string Screen { get; private set; }

        public async Task InitializeAsync()
        {
            _server = SchoolApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            _server.Use(async (context, next) =>
            {
                if (Reply is not (string path, int status, string body) || !context.Request.Path.Value.Contains(path))
                {
                    await next();
                    return;
                }
                if (status == 0)
                {
                    context.Abort();
                    return;
                }
                context.Response.StatusCode = status;
                if (status / 100 == 3)
                    context.Response.Headers.Location = body;
                await context.Response.WriteAsync(body);
            });
            await _server.StartAsync();
            ServerUrl = _server.Urls.First();
            Environment.SetEnvironmentVariable(Settings[0], ServerUrl);
            Environment.SetEnvironmentVariable(Settings[1], DeviceDir);
        }

        public async Task DisposeAsync()
        {
            DeviceHost.Quit();
            await _server.DisposeAsync();
            for (var i = 0; i < Settings.Length; i++)
                Environment.SetEnvironmentVariable(Settings[i], _oldSettings[i]);
            Directory.Delete(DeviceDir, true);
        }

        /// <summary>A text of the app in its language at start, Norwegian.</summary>
        public static string Text(string name) => AppResources.ResourceManager.GetString(name, new CultureInfo("nb-NO"));

        /// <summary>Starts the app; clean wipes the device's data first, as a new install. Gives the first screen.</summary>
        public string Start(bool clean)
        {
            if (clean)
                File.Delete(Path.Combine(DeviceDir, "secure-storage.json"));
            return Screen = DeviceHost.Start(typeof(SybeDor.EmployeeApp.Droid.Resource).Assembly);
        }

        /// <summary>Runs device commands; gives the screen after the last. A crash or a command that finds nothing fails the test.</summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Screen = DeviceHost.Execute(command);
                Assert.False(Screen.Split('\n').Any(line => line.StartsWith("!")), command + "\n" + Screen);
            }
            return Screen;
        }

        public string Pin(string pin) => Do(pin.Select(digit => "tap " + digit).ToArray());

        /// <summary>The screen once it shows the text: a login ends on a background thread.</summary>
        public string Until(string text)
        {
            Do("screen");
            for (var i = 0; i < 50 && !Screen.Contains(text); i++)
            {
                Thread.Sleep(200);
                Do("screen");
            }
            return Screen;
        }

        /// <summary>A new install signed in through ID-porten, with a new PIN; gives the school list.</summary>
        public string SignIn(string pin = "123456")
        {
            Start(true);
            Do("tap login_button");
            Until("== PassCodeActivity");
            Pin(pin);
            Pin(pin);
            return Until("== SchoolsActivity");
        }

        public string Storage() => File.ReadAllText(Path.Combine(DeviceDir, "secure-storage.json"));

        /// <summary>The last line that holds the text.</summary>
        public string Line(string text) => Screen.Split('\n').Last(l => l.Contains(text));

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
    }
}
