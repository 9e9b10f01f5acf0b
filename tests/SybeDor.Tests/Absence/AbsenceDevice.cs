/*
 * The device of the absence and timetable tests: the school API stand-in in this process on a free
 * loopback port, the stand-in device running the app against it with its data in a temp folder.
 * Signs in once (Bergen, PIN 111111) and opens Fjellheim's main tabs. The collection runs alone: the device and the two settings belong to the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Device;
using Microsoft.AspNetCore.Builder;
using SybeDor.Core.Helper;
using Xunit;

namespace SybeDor.Tests.Absence
{
    [CollectionDefinition("Absence", DisableParallelization = true)]
    public class AbsenceCollection : ICollectionFixture<AbsenceDevice>
    {
    }

    public class AbsenceDevice : IAsyncLifetime
    {
        private static readonly System.Reflection.Assembly App = typeof(SybeDor.EmployeeApp.Droid.Resource).Assembly;
        private WebApplication _server;
        private string _dir, _oldServer, _oldDir;

        public string Screen { get; private set; }

        public async Task InitializeAsync()
        {
            _oldServer = Environment.GetEnvironmentVariable(ServerAddressHandler.ServerSetting);
            _oldDir = Environment.GetEnvironmentVariable("SYBEDOR_DEVICE_DIR");
            _dir = Directory.CreateTempSubdirectory("sybedor-absence-tests").FullName;
            Environment.SetEnvironmentVariable("SYBEDOR_DEVICE_DIR", _dir);
            _server = SchoolApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await _server.StartAsync();
            Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, _server.Urls.First());

            Screen = DeviceHost.Start(App);
            Do("tap login_button");
            for (var i = 0; i < 100 && !Screen.Contains("== PassCodeActivity"); i++)
            {
                await Task.Delay(200);
                Screen = DeviceHost.Screen();
            }
            for (var i = 0; i < 12; i++)
                Do("pick passcode_gridview 0");
            Do("pick schools_listview 0");
        }

        public async Task DisposeAsync()
        {
            DeviceHost.Quit();
            await _server.DisposeAsync();
            Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, _oldServer);
            Environment.SetEnvironmentVariable("SYBEDOR_DEVICE_DIR", _oldDir);
            Directory.Delete(_dir, true);
        }

        /// <summary>Runs a device command; a crash or a command that finds nothing fails the test.</summary>
        public string Do(string command)
        {
            Screen = DeviceHost.Execute(command);
            Assert.False(Screen.StartsWith("!") || Screen.Contains("! crash"), command + "\n" + Screen);
            return Screen;
        }

        /// <summary>
        /// Goes back to the main tabs of Fjellheim and opens tab n afresh (0: absence, 1: timetable,
        /// after the messages tab).
        /// The app runs on between tests: a second start in the same process finds its services disposed.
        /// </summary>
        public string Tab(int n)
        {
            while (!Screen.StartsWith("== BottomNavigationActivity"))
                Do("back");
            if (Screen.Contains("cancelSelect"))
                Do("tap cancelSelect");
            Do($"pick navigation {2 - n}");
            return Do($"pick navigation {n + 1}");
        }

        /// <summary>Moves the day picker, which starts on DayPickerHelper's current day, to a school day.</summary>
        public string PickDay(DateTime day)
        {
            var weeks = (DayPickerHelper.GetMonday(day.Date) - DayPickerHelper.GetMonday(DayPickerHelper.GetCurrentDay().Date)).Days / 7;
            for (var i = 0; i < Math.Abs(weeks); i++)
                Do(weeks > 0 ? "tap imgBtnNext" : "tap imgBtnPrevious");
            return Do($"pick gridOfDays {(int)day.DayOfWeek - 1}");
        }

        /// <summary>The lines of the screen from the first that contains the text (the screen itself when none does).</summary>
        public string From(string text) => Screen.Contains(text) ? Screen.Substring(Screen.IndexOf(text)) : Screen;
    }
}
