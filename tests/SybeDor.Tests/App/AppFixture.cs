/*
 * The employee app on the stand-in device against the school API stand-in (stubs/SchoolApi), for
 * the tests of the app's jobs. The server runs in this process on a free loopback port; the app
 * runs as the README says, in the start program stubs/Device, one process for each start (as on a
 * phone), with SYBEDOR_SERVER pointing at the server and its data in a temp folder. While Reply is
 * set, the server gives every request that reply (a fault, another app version) instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace SybeDor.Tests.App
{
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    public class AppFixture : IAsyncLifetime
    {
        private WebApplication _server;
        private Process _device;

        public string ServerUrl { get; private set; }
        public string DeviceDir { get; } = Directory.CreateTempSubdirectory("sybedor-app-tests").FullName;
        public (int Status, string Body)? Reply { get; set; }

        public async Task InitializeAsync()
        {
            _server = SchoolApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            _server.Use(async (context, next) =>
            {
                if (Reply is not (int status, string body))
                {
                    await next();
                    return;
                }
                context.Response.StatusCode = status;
                await context.Response.WriteAsync(body);
            });
            await _server.StartAsync();
            ServerUrl = _server.Urls.First();
        }

        public async Task DisposeAsync()
        {
            Stop();
            await _server.DisposeAsync();
            Directory.Delete(DeviceDir, true);
        }

        /// <summary>Starts the app; clean wipes the device's data first, as a new install. Gives the first screen.</summary>
        public string Start(bool clean)
        {
            Stop();
            if (clean)
                File.Delete(Path.Combine(DeviceDir, "secure-storage.json"));
            var start = new ProcessStartInfo("dotnet", "Device.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                UseShellExecute = false
            };
            start.Environment["SYBEDOR_SERVER"] = ServerUrl;
            start.Environment["SYBEDOR_DEVICE_DIR"] = DeviceDir;
            _device = Process.Start(start);
            return ReadScreen();
        }

        private void Stop()
        {
            if (_device == null)
                return;
            if (!_device.HasExited)
                Do("quit");
            _device.WaitForExit(10000);
            _device.Dispose();
            _device = null;
        }

        /// <summary>Runs device commands; gives the screen after the last.</summary>
        public string Do(params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
            {
                _device.StandardInput.WriteLine(command);
                screen = ReadScreen();
            }
            return screen;
        }

        public string Pin(string pin) => Do(pin.Select(digit => "tap " + digit).ToArray());

        /// <summary>The screen once it shows the text: a login ends on a background thread.</summary>
        public string Until(string text)
        {
            var screen = Do("screen");
            for (var i = 0; i < 50 && !screen.Contains(text); i++)
            {
                Thread.Sleep(200);
                screen = Do("screen");
            }
            return screen;
        }

        /// <summary>A new install signed in through ID-porten, with a new PIN; gives the school list.</summary>
        public string SignIn(string pin = "123456")
        {
            Reply = null;
            Start(true);
            Do("tap login_button");
            Until("== PassCodeActivity");
            Pin(pin);
            Pin(pin);
            return Until("== SchoolsActivity");
        }

        public string Storage() => File.ReadAllText(Path.Combine(DeviceDir, "secure-storage.json"));

        /// <summary>The device prints a screen and then an empty line; the end of its output ends it too.</summary>
        private string ReadScreen()
        {
            var screen = new StringBuilder();
            string line;
            while ((line = _device.StandardOutput.ReadLine()) != null && line.Length > 0)
                screen.AppendLine(line);
            return line == null ? screen + "(the device stopped)" : screen.ToString();
        }
    }
}
