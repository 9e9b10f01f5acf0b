/*
 * Issue 6's jobs through the app's own screens on the stand-in device against the school API
 * stand-in: the absence overview, registering for one pupil and for several, editing and
 * deleting, and the timetable. Each job works on days of its own (data.json's school year).
 */
using System;
using System.Globalization;
using System.Linq;
using SybeDor.Core.Helper;
using SybeDor.Tests.App;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.Absence
{
    [Collection("App")]
    public class AbsenceJobsTests
    {
        private readonly AppFixture _app;
        private string _screen;
        private DateTime _week;

        public AbsenceJobsTests(AppFixture app) => _app = app;

        private static string Text(string name) => AppResources.ResourceManager.GetString(name, new CultureInfo("nb-NO"));

        /// <summary>Runs a command; a crash or a command that finds nothing fails the test.</summary>
        private string Do(string command)
        {
            _screen = _app.Do(command);
            Assert.False(_screen.StartsWith("!") || _screen.Contains("! crash") || _screen.Contains("(the device stopped)"), command + "\n" + _screen);
            return _screen;
        }

        private string Line(string id) => _screen.Split('\n').Last(l => l.Contains(id));

        /// <summary>Signs in anew (PIN 111111) and opens tab n of Fjellheim (0: absence, 1: timetable).</summary>
        private void Open(int tab)
        {
            _app.SignIn("111111");
            Do("pick schools_listview 0");
            _week = DayPickerHelper.GetMonday(DayPickerHelper.GetCurrentDay().Date);
            Do($"pick navigation {tab + 1}");
        }

        /// <summary>Moves the day picker, which starts on DayPickerHelper's current day, to a school day.</summary>
        private void PickDay(DateTime day)
        {
            var weeks = (DayPickerHelper.GetMonday(day) - _week).Days / 7;
            _week = DayPickerHelper.GetMonday(day);
            for (var i = 0; i < Math.Abs(weeks); i++)
                Do(weeks > 0 ? "tap imgBtnNext" : "tap imgBtnPrevious");
            Do($"pick gridOfDays {(int)day.DayOfWeek - 1}");
        }

        private void OpenGroup5A(DateTime day)
        {
            Open(0);
            Do("pick groupsListView 0");
            PickDay(day);
        }

        [Fact]
        public void OverviewListsGroupsThenPupilsOfTheChosenDayInTabs()
        {
            Open(0);
            Assert.Contains("\"5A\"", _screen);
            Assert.Contains("\"Matematikk 5\"", _screen);
            Assert.DoesNotContain("\"SFO\"", _screen);

            Do("pick groupsListView 0");
            Assert.Contains("headerInfo TextView \"5A\"", _screen);
            Assert.Matches(@"\(3\).*\(\d\).*\(\d\).*\(\d\)", Line("absenceStatusTabLayout"));

            PickDay(new DateTime(2026, 12, 14));
            Assert.Matches(@"\(3\).*\(1\).*\(0\).*\(2\)", Line("absenceStatusTabLayout"));
            Do("pick absenceStatusTabLayout 1");
            Assert.Contains("Dahl Jonas", _screen);
            Assert.DoesNotContain("Larsen Emma", _screen);

            PickDay(new DateTime(2027, 1, 11));
            Assert.Contains("Uke 2", _screen);
            Assert.Matches(@"\(3\).*\(0\).*\(0\).*\(3\)", Line("absenceStatusTabLayout"));
            Assert.DoesNotContain("Dahl Jonas", _screen);
        }

        [Fact]
        public void RegisterDayAndHourAbsenceForOnePupil()
        {
            OpenGroup5A(new DateTime(2027, 1, 18));
            Do("tap Larsen Emma");
            Assert.Contains("== AbsenceRegistrationActivity", _screen);
            Do("tap " + Text("Absence_Documented"));
            Do("pick absence_code_spinner 1");
            Do("type absence_comment Feber");
            Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(1\).*\(0\).*\(2\)", Line("absenceStatusTabLayout"));

            Do("tap Moe Sofie");
            Do("tap " + Text("Absence_Hour"));
            Assert.DoesNotContain("send_absence", _screen);
            Do("tap 2");
            Assert.Contains("minutes_slider SeekBar 45/45", _screen);
            Do("seek minutes_slider 21");
            Assert.Contains("minutes_absent TextView \"20\"", _screen);
            Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(1\).*\(1\).*\(1\)", Line("absenceStatusTabLayout"));

            Do("tap Larsen Emma");
            Assert.Contains("absence_comment EditText \"Permisjon. Feber\"", _screen);
            Do("back");
            Do("tap Moe Sofie");
            Do("tap 2");
            Assert.Contains("minutes_slider SeekBar 20/45", _screen);
            Do("back");

            PickDay(new DateTime(2026, 8, 14));
            Do("tap Dahl Jonas");
            Do("type absence_comment Syk");
            Do("tap send_absence");
            Assert.Contains(Text("Absence_OutsideSchoolYear"), _screen.Substring(_screen.IndexOf("== AbsenceRegistrationActivity")));
        }

        [Fact]
        public void RegisterSeveralPupilsAtOnce()
        {
            OpenGroup5A(new DateTime(2027, 1, 12));
            Do("tap enableSelect");
            Assert.Contains("markAsAbsentButton", _screen);
            Assert.DoesNotContain("navigation", _screen);
            Assert.Equal(2, _screen.Split('\n').Count(l => l.Contains("CheckBox CheckBox")));
            Do("pick absencePupilsListRecyclerView 1");
            Do("pick absencePupilsListRecyclerView 2");
            Do("tap markAsAbsentButton");
            Assert.Contains("== AbsenceMultiRegistrationActivity", _screen);
            Assert.Contains("(2)", Line("absence_pupils"));
            Do("type absence_comment Syk");
            Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(2\).*\(0\).*\(1\)", Line("absenceStatusTabLayout"));
            Assert.Contains("navigation", _screen);
        }

        [Fact]
        public void EditAndDeleteAbsence()
        {
            OpenGroup5A(new DateTime(2027, 1, 25));
            Do("tap Dahl Jonas");
            Do("tap " + Text("Absence_Hour"));
            Do("tap 1");
            Do("tap 2");
            Do("type absence_comment Syk");
            Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(0\).*\(1\).*\(2\)", Line("absenceStatusTabLayout"));

            Do("tap Dahl Jonas");
            Assert.Contains("== AbsenceEditActivity", _screen);
            Do("tap 1");
            Assert.Contains("minutes_slider SeekBar 45/45", _screen);
            Do("seek minutes_slider 30");
            Do("tap send_absence");
            Do("tap Dahl Jonas");
            Do("tap 1");
            Assert.Contains("minutes_slider SeekBar 30/45", _screen);

            Do("tap btnDeleteAbsence");
            Do("tap " + Text("Common_Delete"));
            Assert.Contains("== AbsenceEditActivity", _screen);
            Assert.Single(_screen.Split('\n'), l => l.Contains("Indicator ImageView"));
            Do("tap btnDeleteAllAbsence");
            Do("tap " + Text("Common_DeleteAll"));
            Assert.Matches(@"\(3\).*\(0\).*\(0\).*\(3\)", Line("absenceStatusTabLayout"));
        }

        [Fact]
        public void TimetableShowsTheDaysSessionsAndEvents()
        {
            Open(1);
            Assert.Contains("tvSchoolName TextView \"Fjellheim skole\"", _screen);
            var now = DateTime.Now;
            var session = new[] { (DayOfWeek.Monday, "08:15", "09:00"), (DayOfWeek.Monday, "09:10", "09:55"), (DayOfWeek.Wednesday, "08:15", "09:00"),
                (DayOfWeek.Wednesday, "10:10", "10:55"), (DayOfWeek.Thursday, "09:10", "09:55") }
                .Any(s => s.Item1 == now.DayOfWeek && now.TimeOfDay >= TimeSpan.Parse(s.Item2) && now.TimeOfDay <= TimeSpan.Parse(s.Item3));
            Assert.Equal(session, _screen.Contains("ActiveSessionLayout"));

            PickDay(new DateTime(2027, 1, 11));
            Assert.Contains("SessionTime TextView \"08:15 - 09:00\"", _screen);
            Assert.Contains("SessionTime TextView \"09:10 - 09:55\"", _screen);
            Assert.Contains("SubjectGroupName TextView \"5A\"", _screen);
            Assert.DoesNotContain("ActiveSessionLayout", _screen);

            Do("pick gridOfDays 2");
            Assert.Contains("EventName TextView \"Skidag\"", _screen);
            Do("tap Skidag");
            Assert.Contains("Hele skolen drar til Kvamskogen.", _screen);
        }
    }
}
