/*
 * Issue 6's jobs through the app's own screens on the stand-in device against the school API
 * stand-in: the absence overview, registering for one pupil and for several, editing and
 * deleting, and the timetable. Each job works on days of its own (data.json's school year).
 */
using System;
using System.Globalization;
using System.Linq;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.Absence
{
    [Collection("Absence")]
    public class AbsenceJobsTests
    {
        private readonly AbsenceDevice _d;

        public AbsenceJobsTests(AbsenceDevice device) => _d = device;

        private static string Text(string name) => AppResources.ResourceManager.GetString(name, new CultureInfo("nb-NO"));

        private string Line(string id) => _d.Screen.Split('\n').Last(l => l.Contains(id));

        private void OpenGroup5A(DateTime day)
        {
            _d.Tab(0);
            _d.Do("pick groupsListView 0");
            _d.PickDay(day);
        }

        [Fact]
        public void OverviewListsGroupsThenPupilsOfTheChosenDayInTabs()
        {
            _d.Tab(0);
            Assert.Contains("\"5A\"", _d.Screen);
            Assert.Contains("\"Matematikk 5\"", _d.Screen);
            Assert.DoesNotContain("\"SFO\"", _d.Screen);

            _d.Do("pick groupsListView 0");
            Assert.Contains("headerInfo TextView \"5A\"", _d.Screen);
            Assert.Matches(@"\(3\).*\(\d\).*\(\d\).*\(\d\)", Line("absenceStatusTabLayout"));

            _d.PickDay(new DateTime(2026, 12, 14));
            Assert.Matches(@"\(3\).*\(1\).*\(0\).*\(2\)", Line("absenceStatusTabLayout"));
            _d.Do("pick absenceStatusTabLayout 1");
            Assert.Contains("Dahl Jonas", _d.Screen);
            Assert.DoesNotContain("Larsen Emma", _d.Screen);

            _d.PickDay(new DateTime(2027, 1, 11));
            Assert.Contains("Uke 2", _d.Screen);
            Assert.Matches(@"\(3\).*\(0\).*\(0\).*\(3\)", Line("absenceStatusTabLayout"));
            Assert.DoesNotContain("Dahl Jonas", _d.Screen);
        }

        [Fact]
        public void RegisterDayAndHourAbsenceForOnePupil()
        {
            OpenGroup5A(new DateTime(2027, 1, 18));
            _d.Do("tap Larsen Emma");
            Assert.Contains("== AbsenceRegistrationActivity", _d.Screen);
            _d.Do("tap " + Text("Absence_Documented"));
            _d.Do("pick absence_code_spinner 1");
            _d.Do("type absence_comment Feber");
            _d.Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(1\).*\(0\).*\(2\)", Line("absenceStatusTabLayout"));

            _d.Do("tap Moe Sofie");
            _d.Do("tap " + Text("Absence_Hour"));
            Assert.DoesNotContain("send_absence", _d.Screen);
            _d.Do("tap 2");
            Assert.Contains("minutes_slider SeekBar 45/45", _d.Screen);
            _d.Do("seek minutes_slider 21");
            Assert.Contains("minutes_absent TextView \"20\"", _d.Screen);
            _d.Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(1\).*\(1\).*\(1\)", Line("absenceStatusTabLayout"));

            _d.Do("tap Larsen Emma");
            Assert.Contains("absence_comment EditText \"Permisjon. Feber\"", _d.Screen);
            _d.Do("back");
            _d.Do("tap Moe Sofie");
            _d.Do("tap 2");
            Assert.Contains("minutes_slider SeekBar 20/45", _d.Screen);
            _d.Do("back");

            _d.PickDay(new DateTime(2026, 8, 14));
            _d.Do("tap Dahl Jonas");
            _d.Do("type absence_comment Syk");
            _d.Do("tap send_absence");
            Assert.Contains(Text("Absence_OutsideSchoolYear"), _d.From("== AbsenceRegistrationActivity"));
        }

        [Fact]
        public void RegisterSeveralPupilsAtOnce()
        {
            OpenGroup5A(new DateTime(2027, 1, 12));
            _d.Do("tap enableSelect");
            Assert.Contains("markAsAbsentButton", _d.Screen);
            Assert.DoesNotContain("navigation", _d.Screen);
            Assert.Equal(2, _d.Screen.Split('\n').Count(l => l.Contains("CheckBox CheckBox")));
            _d.Do("pick absencePupilsListRecyclerView 1");
            _d.Do("pick absencePupilsListRecyclerView 2");
            _d.Do("tap markAsAbsentButton");
            Assert.Contains("== AbsenceMultiRegistrationActivity", _d.Screen);
            Assert.Contains("(2)", Line("absence_pupils"));
            _d.Do("type absence_comment Syk");
            _d.Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(2\).*\(0\).*\(1\)", Line("absenceStatusTabLayout"));
            Assert.Contains("navigation", _d.Screen);
        }

        [Fact]
        public void EditAndDeleteAbsence()
        {
            OpenGroup5A(new DateTime(2027, 1, 25));
            _d.Do("tap Dahl Jonas");
            _d.Do("tap " + Text("Absence_Hour"));
            _d.Do("tap 1");
            _d.Do("tap 2");
            _d.Do("type absence_comment Syk");
            _d.Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(0\).*\(1\).*\(2\)", Line("absenceStatusTabLayout"));

            _d.Do("tap Dahl Jonas");
            Assert.Contains("== AbsenceEditActivity", _d.Screen);
            _d.Do("tap 1");
            Assert.Contains("minutes_slider SeekBar 45/45", _d.Screen);
            _d.Do("seek minutes_slider 30");
            _d.Do("tap send_absence");
            _d.Do("tap Dahl Jonas");
            _d.Do("tap 1");
            Assert.Contains("minutes_slider SeekBar 30/45", _d.Screen);

            _d.Do("tap btnDeleteAbsence");
            _d.Do("tap " + Text("Common_Delete"));
            Assert.Contains("== AbsenceEditActivity", _d.Screen);
            Assert.Single(_d.Screen.Split('\n'), l => l.Contains("Indicator ImageView"));
            _d.Do("tap btnDeleteAllAbsence");
            _d.Do("tap " + Text("Common_DeleteAll"));
            Assert.Matches(@"\(3\).*\(0\).*\(0\).*\(3\)", Line("absenceStatusTabLayout"));
        }

        [Fact]
        public void TimetableShowsTheDaysSessionsAndEvents()
        {
            _d.Tab(1);
            Assert.Contains("tvSchoolName TextView \"Fjellheim skole\"", _d.Screen);
            var now = DateTime.Now;
            var session = new[] { (DayOfWeek.Monday, "08:15", "09:00"), (DayOfWeek.Monday, "09:10", "09:55"), (DayOfWeek.Wednesday, "08:15", "09:00"),
                (DayOfWeek.Wednesday, "10:10", "10:55"), (DayOfWeek.Thursday, "09:10", "09:55") }
                .Any(s => s.Item1 == now.DayOfWeek && now.TimeOfDay >= TimeSpan.Parse(s.Item2) && now.TimeOfDay <= TimeSpan.Parse(s.Item3));
            Assert.Equal(session, _d.Screen.Contains("ActiveSessionLayout"));

            _d.PickDay(new DateTime(2027, 1, 11));
            Assert.Contains("SessionTime TextView \"08:15 - 09:00\"", _d.Screen);
            Assert.Contains("SessionTime TextView \"09:10 - 09:55\"", _d.Screen);
            Assert.Contains("SubjectGroupName TextView \"5A\"", _d.Screen);
            Assert.DoesNotContain("ActiveSessionLayout", _d.Screen);

            _d.Do("pick gridOfDays 2");
            Assert.Contains("EventName TextView \"Skidag\"", _d.Screen);
            _d.Do("tap Skidag");
            Assert.Contains("Hele skolen drar til Kvamskogen.", _d.Screen);
        }
    }
}
