/*
 * Job 8 against the server: absence saved for a day and for an hour, seen by the group and pupil
 * calls, removed one and all, and the statuses that the server decides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Services;
using Xunit;

namespace SybeDor.Tests.Server
{
    /// <summary>
    /// The Server collection is defined in the fixture with parallelization disabled, so these
    /// tests never run alongside other tests that change the process-wide settings.
    /// </summary>
    [Collection("Server")]
    public class AbsenceTests : ServerFixture
    {
        /// <summary>
        /// Every save and read in the first test uses this day, and the theory's second case parses
        /// the same day from text.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2027, 1, 11);

        /// <summary>
        /// Builds a save for one pupil and one session. The school falls back to the fixture's
        /// first school, so only calls that pass a school id reach the second one.
        /// </summary>
        private static SaveHourAbsenceDto HourAbsence(int pupil, DateTime day, int session, int minutes, Guid? school = null) => new SaveHourAbsenceDto
        {
            SchoolId = school ?? ServerFixture.Fjellheim, PupilIds = new List<int> { pupil }, AbsenceDate = day,
            HourAbsences = { new HourAbsenceDto { SessionNumber = session, MinutesAbsent = minutes, Comment = "Tannlege. " } }
        };

        [Fact]
        public async Task SavedAbsenceIsSeenAndRemoved()
        {
            await SignIn();
            var absence = new EmployeeAbsenceService(Connection, Storage);
            var day = new SaveDayAbsenceDto
            {
                SchoolId = ServerFixture.Fjellheim, PupilIds = new List<int> { 11 }, AbsenceDate = Monday,
                DayAbsence = new DayAbsenceDto { Comment = "Sykdom. ", AbsenceDocumentation = enumAbsenceDocumentation.Documented }
            };

            // The boolean argument is true only for the day absence and false for each hour
            // absence.
            Assert.Equal(enumAbsenceOperationStatus.None, await absence.SendAbsence(day, true));
            Assert.Equal(enumAbsenceOperationStatus.None, await absence.SendAbsence(HourAbsence(10, Monday, 2, 30), false));
            // Passing the second school's id checks that HourAbsence uses the school given instead
            // of its default.
            Assert.Equal(enumAbsenceOperationStatus.None, await absence.SendAbsence(HourAbsence(13, Monday, 1, 20, ServerFixture.Sjoside), false));
            var members = await absence.GetAbsenceGroupMembers(ServerFixture.ClassGroup, Monday);
            var emma = await absence.GetPupilInformation(10, Monday);

            // The order is checked as well: pupil 10's hour absence comes first, pupil 11's day
            // absence second, and the third member has none.
            Assert.Equal(new[] { enumAbsenceType.Hour, enumAbsenceType.Day, enumAbsenceType.None }, members.Select(m => m.AbsenceType));
            Assert.Equal(enumAbsenceDocumentation.Documented, members[1].AbsenceDocumentation.Single());
            // Sessions maps each session number to its length in minutes, so two sessions of 45
            // minutes are expected that day.
            Assert.Equal(new Dictionary<int, int> { { 1, 45 }, { 2, 45 } }, emma.Sessions);
            // Assert.Single fails unless exactly one absence is registered, and it returns that
            // one so its Id can be passed to RemoveAbsence.
            var registered = Assert.Single(emma.RegisteredAbsences);
            Assert.Equal((2, 30, "Kari Nordmann"), (registered.SessionNumber, registered.MinutesAbsent, registered.LastModifiedBy));

            // Given an id, RemoveAbsence removes only that hour absence. Without one, it removes
            // the pupil's day absence.
            Assert.Equal(enumAbsenceOperationStatus.None, await absence.RemoveAbsence(10, Monday, registered.Id));
            Assert.Empty((await absence.GetPupilInformation(10, Monday)).RegisteredAbsences);
            Assert.Equal(enumAbsenceOperationStatus.None, await absence.RemoveAbsence(11, Monday));
            // A second removal of the same day absence finds nothing, so the status changes
            // instead of staying None.
            Assert.Equal(enumAbsenceOperationStatus.NoAbsenceFound, await absence.RemoveAbsence(11, Monday));
            // After both removals, every group member is expected back at None.
            Assert.All(await absence.GetAbsenceGroupMembers(ServerFixture.ClassGroup, Monday), m => Assert.Equal(enumAbsenceType.None, m.AbsenceType));
        }

        /// <summary>
        /// Each case pairs a day and a session with the status the server should return instead of
        /// None.
        /// </summary>
        [Theory]
        [InlineData("2027-07-05", 1, enumAbsenceOperationStatus.OutsideSchoolYear)] // summer holiday
        [InlineData("2027-01-11", 4, enumAbsenceOperationStatus.OutsideSchoolSchedule)] // no lesson in session 4 that Monday
        public async Task ServerDecidesTheStatus(string date, int session, enumAbsenceOperationStatus expected)
        {
            await SignIn();
            var absence = new EmployeeAbsenceService(Connection, Storage);

            Assert.Equal(expected, await absence.SendAbsence(HourAbsence(10, DateTime.Parse(date), session, 20), false));
            // A refused save must leave nothing registered for that pupil on that day.
            Assert.Empty((await absence.GetPupilInformation(10, DateTime.Parse(date))).RegisteredAbsences);
        }
    }
}
