/*
 * The employee app on the stand-in device against the school API stand-in (stubs/SchoolApi), for
 * the tests of the app's jobs: starts the server in this process on a free loopback port, points
 * SYBEDOR_SERVER at it and keeps the device's data in a temp folder. The tests of the collection
 * "App" run one at a time, since the device and the two settings belong to the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Device;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using SybeDor.Core.Helper;
using Xunit;

namespace SybeDor.Tests.App
{
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    public class AppFixture : IAsyncLifetime
    {
        private const string DeviceDirSetting = "SYBEDOR_DEVICE_DIR";
        private WebApplication _server;
        private string _oldServer, _oldDeviceDir;

        public string ServerUrl { get; private set; }
        public string DeviceDir { get; private set; }

        public async Task InitializeAsync()
        {
            _oldServer = Environment.GetEnvironmentVariable(ServerAddressHandler.ServerSetting);
            _oldDeviceDir = Environment.GetEnvironmentVariable(DeviceDirSetting);
            DeviceDir = Directory.CreateTempSubdirectory("sybedor-app-tests").FullName;
            Environment.SetEnvironmentVariable(DeviceDirSetting, DeviceDir);

            _server = SchoolApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await _server.StartAsync();
            ServerUrl = _server.Urls.First();
            Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, ServerUrl);
        }

        public async Task DisposeAsync()
        {
            DeviceHost.Quit();
            await _server.DisposeAsync();
            Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, _oldServer);
            Environment.SetEnvironmentVariable(DeviceDirSetting, _oldDeviceDir);
            Directory.Delete(DeviceDir, true);
        }

        /// <summary>Starts the app as the launcher does; clean wipes the device's data first.</summary>
        public string Start(bool clean)
        {
            DeviceHost.Quit();
            if (clean)
                File.Delete(Path.Combine(DeviceDir, "secure-storage.json"));
            return DeviceHost.Start(typeof(SybeDor.EmployeeApp.Droid.Resource).Assembly);
        }

        /// <summary>Runs device commands; gives the screen after the last.</summary>
        public string Do(params string[] commands) => commands.Select(DeviceHost.Execute).Last();

        public string Pin(string pin) => Do(pin.Select(digit => "tap " + digit).ToArray());

        /// <summary>The screen once it shows the text: a login ends on a background thread.</summary>
        public string Until(string text)
        {
            var screen = DeviceHost.Screen();
            for (var i = 0; i < 100 && !screen.Contains(text); i++)
            {
                Thread.Sleep(200);
                screen = DeviceHost.Screen();
            }
            return screen;
        }

        /// <summary>A fresh app signed in through ID-porten with a new PIN; gives the school list.</summary>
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

        /// <summary>
        /// Sends the app to a server that gives every request the same reply (a fault, another app
        /// version) while the action runs, then back to the school API stand-in.
        /// </summary>
        public async Task<string> WithServerReply(int status, string body, Func<string> action)
        {
            var other = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            other.Run(context =>
            {
                context.Response.StatusCode = status;
                return context.Response.WriteAsync(body);
            });
            await other.StartAsync();
            Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, other.Urls.First());
            try
            {
                return action();
            }
            finally
            {
                Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, ServerUrl);
                await other.DisposeAsync();
            }
        }
    }
}
