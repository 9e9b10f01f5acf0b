/*
 * Jobs 6, 7 and 9 against the server: the schools with their unread counts, the groups and their
 * members, and the timetable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SybeDor.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Core.Services;
using Xunit;

namespace SybeDor.Tests.Server
{
    [Collection("Server")]
    public class SchoolTests : ServerFixture
    {
        [Fact]
        public async Task SchoolsAreSortedWithUnreadCountsThatFollowReads()
        {
            // Signing in with the second school selected, this school's later calls act for it.
            await SignIn(ServerFixture.Sjoside);
            var schools = new SchoolService(Connection, Storage);
            var messages = new EmployeeMessageService(Connection, Storage);

            var before = await schools.GetSchools();
            // Opening the conversation with parent 23 about pupil 13 reads this school's one
            // unread message.
            await messages.GetConversationWithParent(13, 23);
            // Single requires exactly one notification at this school, and that one gets marked
            // read.
            await messages.MarkNotificationAsRead((await messages.GetLatestEmployeeNotifications()).Single().MessageId);
            // A group message of her own, to herself among 7B's staff, is not unread.
            Assert.True(await messages.SendGroupMessage(new SendGroupMessageDto
            {
                SchoolId = ServerFixture.Sjoside, Text = "Husk gymtoy.", MessageReceiversIdsDictionary = new Dictionary<int, List<int>> { { 1, new List<int>() } }
            }));
            var after = (await schools.GetSchools())[1];

            Assert.Equal(new[] { "Fjellheim skole", "Sjoside skole" }, before.Select(s => s.Name));
            Assert.Equal((1, 1), (before[1].UnreadMessagesCount, before[1].UnreadNotificationsCount));
            Assert.Equal((ServerFixture.Sjoside, 0, 0), (after.Id, after.UnreadMessagesCount, after.UnreadNotificationsCount));
        }

        [Fact]
        public async Task GroupsAndTheMembersAGroupMessageCanReach()
        {
            await SignIn();
            var service = new EmployeeGroupService(Connection, Storage);

            var groups = await service.GetEmployeeGroups();
            var members = await service.GetGroupMembersForGroupMessage(groups[0].GroupId);

            Assert.Equal(new[] { "5A", "Matematikk 5" }, groups.Select(g => g.Name)); // not SFO, where she does not work
            Assert.Equal(enumGroupType.ClassGroup, groups[0].GroupType);
            // Sofie has no parents and Ingrid is the group's responsible: both are left out.
            Assert.Equal(new[] { "Emma", "Jonas", "Kari" }, members.Select(m => m.FirstName));
            // The first member's parents are listed in id order, and the second of them hasn't
            // activated the app.
            Assert.Equal(new[] { 20, 21 }, members[0].Parents.Select(p => p.ParentId));
            Assert.True(members[0].Parents[1].AppNotActivated);
            Assert.True(await service.IsGroupMessagesInEmployeeAppEnabled());
            // The setting is changed straight in the server's data. The next call must see the
            // change, so the service can't reuse its first answer.
            Db.Schools.ForEach(s => s.GroupMessages = false);
            Assert.False(await service.IsGroupMessagesInEmployeeAppEnabled());
        }

        [Fact]
        public async Task TimeTableGivesTheWeekOfTheDate()
        {
            await SignIn();

            // The requested day is a Wednesday, and the answer should be its whole week, Monday to
            // Friday.
            var week = await new EmployeeTimeTableService(Connection, Storage).GetEmployeeTimeTable(ServerFixture.Fjellheim, new DateTime(2027, 1, 13));

            Assert.Equal(Enumerable.Range(11, 5).Select(d => new DateTime(2027, 1, d)), week.Select(d => d.Day));
            Assert.Equal(new[] { "Norsk", "Matematikk" }, week[0].TimeTableDayModel.Select(s => s.SubjectName));
            // SessionStartTime is a tick count for a time of day, so it is compared with the ticks
            // of a TimeSpan.
            Assert.Equal(new TimeSpan(8, 15, 0).Ticks, week[0].TimeTableDayModel[0].SessionStartTime);
            Assert.Equal(new[] { "Kari Nordmann", "Ingrid Berg" }, week[0].TimeTableDayModel[1].SubjectTeachers);
            Assert.Empty(week[1].TimeTableDayModel); // Tuesday's lesson is Ingrid's
            Assert.Equal(new[] { "5A", "Matematikk 5" }, week[2].TimeTableDayModel.Select(s => s.SubjectGroupName));
            // Assert.Single also checks that exactly one school event falls on that day.
            Assert.Equal("Skidag", Assert.Single(week[2].SchoolEventModel).EventName);
        }
    }
}
