/*
 * Issue 6's jobs through the app's own screens on the stand-in device against the school API
 * stand-in: the absence overview, registering for one pupil and for several, editing and
 * deleting, and the timetable.
 */
using System;
using System.Linq;
using SybeDor.Core.Helper;
using SybeDor.Tests.App;
using Xunit;

namespace SybeDor.Tests.Absence
{
    /// <summary>
    /// Each test signs in as a new install, opens the first school and drives one of its tabs. The
    /// collection keeps these tests from running alongside the other app tests, since they share
    /// one device and process-wide settings.
    /// </summary>
    [Collection("App")]
    public class AbsenceJobsTests : AppFixture
    {
        /// <summary>
        /// Monday of the week the day picker shows. Open and PickDay keep it current so that
        /// PickDay knows how many week arrows to tap. A command that moves the picker outside
        /// PickDay leaves it behind.
        /// </summary>
        private DateTime _week;

        /// <summary>Signs in anew (PIN 111111) and opens tab n of Fjellheim (0: absence, 1: timetable).</summary>
        private void Open(int tab)
        {
            // A fresh sign-in wipes stored data, so nothing kept from an earlier start carries
            // over.
            SignIn("111111");
            Do("pick schools_listview 0");
            // It is taken from the same helper the picker starts from, so PickDay's week count
            // begins at the week on screen.
            _week = DayPickerHelper.GetMonday(DayPickerHelper.GetCurrentDay().Date);
            // The bottom bar puts messages at item 0, so tab 0 maps to item 1 and tab 1 maps to
            // item 2.
            Do($"pick navigation {tab + 1}");
        }

        /// <summary>Moves the day picker, which starts on DayPickerHelper's current day, to a school day.</summary>
        private void PickDay(DateTime day)
        {
            // Both sides are Mondays, so the difference is whole weeks. Going from the week of 11
            // January 2027 to 18 January 2027 gives 7 days, which is one tap on next. An earlier
            // day gives a negative count and taps previous.
            var weeks = (DayPickerHelper.GetMonday(day) - _week).Days / 7;
            _week = DayPickerHelper.GetMonday(day);
            for (var i = 0; i < Math.Abs(weeks); i++)
                Do(weeks > 0 ? "tap imgBtnNext" : "tap imgBtnPrevious");
            // DayOfWeek gives Monday as 1, so Monday picks cell 0 and Friday picks cell 4. A
            // Sunday would give -1, which is why the day must be a school day.
            Do($"pick gridOfDays {(int)day.DayOfWeek - 1}");
        }

        /// <summary>
        /// The day is picked after the group, so the list and the tab counts belong to that group
        /// on that day.
        /// </summary>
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
            Assert.Contains("\"5A\"", Screen);
            Assert.Contains("\"Matematikk 5\"", Screen);
            Assert.DoesNotContain("\"SFO\"", Screen);

            Do("pick groupsListView 0");
            Assert.Contains("headerInfo TextView \"5A\"", Screen);
            // The first count is the group's three pupils. The other three depend on today's data,
            // so any digit passes.
            Assert.Matches(@"\(3\).*\(\d\).*\(\d\).*\(\d\)", Line("absenceStatusTabLayout"));

            PickDay(new DateTime(2026, 12, 14));
            // On this day the three pupils split 1, 0 and 2 over the other tabs, and these add up
            // to the first count.
            Assert.Matches(@"\(3\).*\(1\).*\(0\).*\(2\)", Line("absenceStatusTabLayout"));
            Do("pick absenceStatusTabLayout 1");
            Assert.Contains("Dahl Jonas", Screen);
            Assert.DoesNotContain("Larsen Emma", Screen);
            // A short trip to the background must come back to the same filtered list.
            Assert.DoesNotContain("Larsen Emma", Do("home 1"));

            PickDay(new DateTime(2027, 1, 11));
            Assert.Contains("Uke 2", Screen);
            // In this week all three pupils fall in the last tab, so the tab chosen earlier lists
            // none.
            Assert.Matches(@"\(3\).*\(0\).*\(0\).*\(3\)", Line("absenceStatusTabLayout"));
            Assert.DoesNotContain("Dahl Jonas", Screen);
        }

        [Fact]
        public void RegisterDayAndHourAbsenceForOnePupil()
        {
            OpenGroup5A(new DateTime(2027, 1, 18));
            // While this reply is set, the pupil request gets an empty 500, so opening the pupil
            // must end in the error popup.
            Reply = ("GetPupilInformation", 500, "");
            Assert.Contains(Text("Error_popup_text"), Do("tap Larsen Emma"));
            Reply = null;
            Do("tap OK", "back", "tap Larsen Emma");
            Assert.Contains("== AbsenceRegistrationActivity", Screen);
            // A documented day absence with the second code and a comment moves this pupil from
            // the last tab into the second.
            Do("tap " + Text("Absence_Documented"));
            Do("pick absence_code_spinner 1");
            Do("type absence_comment Feber");
            Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(1\).*\(0\).*\(2\)", Line("absenceStatusTabLayout"));

            Do("tap Moe Sofie");
            Do("tap " + Text("Absence_Hour"));
            // For an hour absence, sending stays hidden until a session is chosen, and the session
            // starts at its full 45 minutes.
            Assert.DoesNotContain("send_absence", Screen);
            Do("tap 2");
            Assert.Contains("minutes_slider SeekBar 45/45", Screen);
            Do("seek minutes_slider 21");
            // The minutes shown are 20 while the slider sits at 21. The reopened session below
            // shows 20/45, so the shown minutes are what gets saved.
            Assert.Contains("minutes_absent TextView \"20\"", Screen);
            Do("tap send_absence");
            Assert.Matches(@"\(3\).*\(1\).*\(1\).*\(1\)", Line("absenceStatusTabLayout"));

            Do("tap Larsen Emma");
            // The reopened absence shows the saved comment with text ahead of the typed one.
            Assert.Contains("absence_comment EditText \"Permisjon. Feber\"", Screen);
            Do("back");
            Do("tap Moe Sofie");
            Do("tap 2");
            Assert.Contains("minutes_slider SeekBar 20/45", Screen);
            Do("back");

            PickDay(new DateTime(2026, 8, 14));
            Do("tap Dahl Jonas");
            Do("type absence_comment Syk");
            Do("tap send_absence");
            // Substring throws if the registration screen has gone. So this also checks that the
            // app stays on that screen and shows the error there.
            Assert.Contains(Text("Absence_OutsideSchoolYear"), Screen.Substring(Screen.IndexOf("== AbsenceRegistrationActivity")));
        }

        [Fact]
        public void RegisterSeveralPupilsAtOnce()
        {
            OpenGroup5A(new DateTime(2027, 1, 12));
            Do("tap enableSelect");
            Assert.Contains("markAsAbsentButton", Screen);
            Assert.DoesNotContain("navigation", Screen);
            // Only two of the three rows carry a check box on this day.
            Assert.Equal(2, Screen.Split('\n').Count(l => l.Contains("CheckBox CheckBox")));
            Do("pick absencePupilsListRecyclerView 1");
            Do("pick absencePupilsListRecyclerView 2");
            Do("tap markAsAbsentButton");
            Assert.Contains("== AbsenceMultiRegistrationActivity", Screen);
            Assert.Contains("(2)", Line("absence_pupils"));
            Do("type absence_comment Syk");
            Do("tap send_absence");
            // One comment registers both chosen pupils and moves them to the second tab. Select
            // mode then ends, and the bottom bar comes back.
            Assert.Matches(@"\(3\).*\(2\).*\(0\).*\(1\)", Line("absenceStatusTabLayout"));
            Assert.Contains("navigation", Screen);
        }

        [Fact]
        public void EditAndDeleteAbsence()
        {
            // On Wednesdays Jonas has session 1 (45 minutes) and session 3 (30 minutes).
            OpenGroup5A(new DateTime(2027, 1, 27));
            // A day absence is registered first, so the next tap opens the edit screen instead of
            // a new registration.
            Do("tap Dahl Jonas", "type absence_comment Syk", "tap send_absence");
            Do("tap Dahl Jonas");
            Assert.Contains("== AbsenceEditActivity", Screen);
            // The day absence becomes an hour absence for sessions 3 and 1, which moves the pupil
            // to the third tab.
            Do("tap " + Text("Absence_Hour"), "tap 3", "tap 1", "type absence_comment Syk", "tap send_absence");
            Assert.Matches(@"\(3\).*\(0\).*\(1\).*\(2\)", Line("absenceStatusTabLayout"));

            Do("tap Dahl Jonas");
            Assert.Contains("minutes_slider SeekBar 30/30", Do("tap 3"));
            Do("tap 1");
            Assert.Contains("minutes_slider SeekBar 45/45", Screen);
            // Session 1 is cut to 30 of its 45 minutes, and the reopened edit screen then shows
            // that.
            Do("seek minutes_slider 30");
            Do("tap send_absence");
            Do("tap Dahl Jonas");
            Do("tap 1");
            Assert.Contains("minutes_slider SeekBar 30/45", Screen);

            // Deleting one absence keeps the edit screen open with one indicator left, and the
            // list row also shows one.
            Do("tap btnDeleteAbsence");
            Do("tap " + Text("Common_Delete"));
            Assert.Contains("== AbsenceEditActivity", Screen);
            Assert.Single(Screen.Split('\n'), l => l.Contains("Indicator ImageView"));
            Do("back");
            Assert.Single(Row("Dahl Jonas").Split('\n'), l => l.Contains("ivAbsenceIndicator"));
            Do("tap Dahl Jonas");
            Do("tap btnDeleteAllAbsence");
            Do("tap " + Text("Common_DeleteAll"));
            // After delete all, the pupil is back in the last tab, where all three started.
            Assert.Matches(@"\(3\).*\(0\).*\(0\).*\(3\)", Line("absenceStatusTabLayout"));
        }

        [Fact]
        public void TimetableShowsTheDaysSessionsAndEvents()
        {
            // On Wednesday 16 December 2026 at 17:00 the timetable opens on Thursday, as the day picker does.
            Reply = ("GetServerDateTime", 200, "639330372000000000");
            Open(1);
            Assert.Contains("tvSchoolName TextView \"Fjellheim skole\"", Screen);
            Assert.Contains("SessionTime TextView \"09:10 - 09:55\"", Screen);
            Assert.DoesNotContain("SessionTime TextView \"08:15 - 09:00\"", Screen);

            PickDay(new DateTime(2027, 1, 11));
            Assert.Contains("SessionTime TextView \"08:15 - 09:00\"", Screen);
            Assert.Contains("SessionTime TextView \"09:10 - 09:55\"", Screen);
            Assert.Contains("SubjectGroupName TextView \"5A\"", Screen);
            Assert.DoesNotContain("ActiveSessionLayout", Screen);

            // Cell 2 is Wednesday of the same week, so no week change is needed and _week stays
            // right.
            Do("pick gridOfDays 2");
            Assert.Contains("EventName TextView \"Skidag\"", Screen);
            Do("tap Skidag");
            Assert.Contains("Hele skolen drar til Kvamskogen.", Screen);
            Do("tap OK");

            // A day with neither sessions nor events, then a week the server fails to give.
            Reply = ("GetEmployeeTimeTable", 200, "[{\"Day\":\"2027-01-18T00:00:00\"}]");
            PickDay(new DateTime(2027, 1, 18));
            Assert.DoesNotContain("SessionTime", Screen);
            Reply = ("GetEmployeeTimeTable", 500, "");
            // The next week's request fails. Do fails the test on a crash line, so the app must
            // take the 500 without crashing.
            Do("tap imgBtnNext");
        }
    }
}
